using System.IO;
using ClonerMetro.Common.Downloader;
using System.Diagnostics;

namespace ClonerMetro.PrinterManagement
{
    /// <summary>
    /// Static helpers for firmware update; one downloader instance is created when the class is
    /// first used.
    /// </summary>
    public static class UpdateFirmware
    {
        static IClonerDownloader downloader = (new DownloadFactory()).CreateDownloader();
        #region Private Method
        /// <summary>
        /// Get the file path follow by extension.
        /// </summary>
        /// <param name="dirPath">The dir path.</param>
        /// <param name="extension">The extension.</param>
        /// <returns>
        /// the file name (not its full path) in folder.
        /// if can nnot get the file, this is a empty.
        /// </returns>
        private static string GetFile(string dirPath, string extension)
        {
            // Stays empty when no file matches; if several match, the last one listed wins, and
            // only the name is returned, not the full path.
            string temp = string.Empty;
            DirectoryInfo info = new DirectoryInfo(dirPath);
            FileInfo[] allFiles = info.GetFiles("*.*");
            foreach (var item in allFiles)
            {
                // Extension includes the leading dot and the comparison is case-sensitive, so pass
                // for example ".bin", not "bin" or ".BIN".
                if (item.Extension == extension)
                {
                    temp = item.Name;
                }
            }
            return temp;
        }

        private static bool IsUpdaterRunning(string nameProcess)
        {
            // nameProcess takes the process name without the ".exe" extension.
            Process[] p1 = Process.GetProcessesByName(nameProcess);  //Get instance of all the "Processes" with the specific process name
            if (p1.Length > 0)   //If "Process" are found with the same process name
            {
                return true;
            }
            else
            {
                return false;
            }
        } 
        #endregion

        #region Public Method

        public static string filePath = string.Empty;
        public static string ip = string.Empty;
        #endregion
    }
}
