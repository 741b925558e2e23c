using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace ClonerMetro.Common.Extension
{
    public static class ClonerExtensionMethods
    {
        #region Methods

        /// <summary>
        /// Copy all file and subfolder in source folder to destination folder. 
        /// </summary>
        /// <param name="sourceDirName"> Path of source folder. </param>
        /// <param name="destDirName"> Path of destination folder. </param>
        /// <param name="copySubDirs"> If subfolder is copied.<br>true - all files and subfolder is copied to destination folder.</br><br>false - only files is copied to destination folder.</br></param>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            // Subfolders are listed before the existence check, so a missing source fails here
            // with the framework exception.
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            string temppath;
            foreach (FileInfo file in files)
            {
                temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location. 
            if (copySubDirs)
            {
                string temppath2;
                foreach (DirectoryInfo subdir in dirs)
                {
                    temppath2 = Path.Combine(destDirName, subdir.Name);
                    // Goes one level deeper on each call and keeps the copySubDirs flag.
                    DirectoryCopy(subdir.FullName, temppath2, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Extension to access the properties from exception web' response
        /// </summary>
        /// <param name="request">Web requirement</param>
        /// <returns>Webresult</returns>
        public static WebResponse BetterGetResponse(this WebRequest request)
        {
            try
            {
                return request.GetResponse();
            }
            catch (WebException webEx)
            {
                if (webEx.Response != null)
                    return webEx.Response;

                throw;
            }
        }  
        #endregion

    }
}
