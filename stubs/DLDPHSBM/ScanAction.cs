// Stand-in for the vendor service's scan actions (DLDPHSBM), written from PelreLin's calls
// (ScanActionId, Execute with the parameters of Model/ImageAction/Actions/ActionParameterKey.cs).
// Each action does its work on the files in its parameters: ScanToExplorer checks the folder it
// would open; ScanToImage and ScanToEmail hand the images over by copying them into
// %TEMP%/DLDPHSBM/<action id>; ScanToDph copies them into each chosen save location's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DLDPHSBM
{
    public class ScanAction
    {
        public ScanAction(string scanActionId)
        {
            ScanActionId = scanActionId;
        }

        public string ScanActionId { get; private set; }

        public bool Execute(IDictionary<string, object> param, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return false;
            }
            object value;
            switch (ScanActionId)
            {
                case "ScanToExplorer":
                    return param.TryGetValue("Folder", out value) && Directory.Exists(value as string);
                case "ScanToImage":
                case "ScanToEmail":
                    return CopyImages(param, new[] { Path.Combine(Path.GetTempPath(), "DLDPHSBM", ScanActionId) }, token);
                case "ScanToDph":
                    if (!param.TryGetValue("SaveLocations", out value) || value == null)
                    {
                        return false;
                    }
                    var folders = ((System.Collections.IEnumerable)value).Cast<dynamic>().Select(location => (string)location.Path).ToList();
                    return CopyImages(param, folders, token);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Copies every image of ImagePathList into every folder; false when there is nothing to
        /// copy or a copy fails.
        /// </summary>
        private static bool CopyImages(IDictionary<string, object> param, IList<string> folders, CancellationToken token)
        {
            object value;
            var images = param.TryGetValue("ImagePathList", out value) ? value as IEnumerable<string> : null;
            if (images == null || !images.Any() || folders.Count == 0)
            {
                return false;
            }
            try
            {
                foreach (var folder in folders)
                {
                    Directory.CreateDirectory(folder);
                    foreach (var image in images)
                    {
                        token.ThrowIfCancellationRequested();
                        File.Copy(image, Path.Combine(folder, Path.GetFileName(image)), true);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
