/*
 * Plain holders for what the update XMLs announce: the cloner's latest version string and the
 * files to fetch, each a name and URL.
 */
using System.Collections.Generic;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// What the update XMLs announce (GetXmlVersionUpdateObject).
    /// </summary>
    public class VersionUpdate
    {
        public ClonerVersion ClonerVersion { get; set; }
    }

    public class ClonerVersion
    {
        /// <summary>
        /// Kept as a string; nothing in these classes parses or compares it.
        /// </summary>
        public string LatestVersion { get; set; }

        public List<FilesNeedToUpdate> FilesNeedToUpdate { get; set; }
    }

    public class FilesNeedToUpdate
    {
        public string FileName { get; set; }

        public string File_URL { get; set; }
    }
}
