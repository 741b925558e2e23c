/*
 * Checks for a newer version and, with the user's consent, downloads and installs it.
 * ProcessUpdate asks CheckNewVersion, confirms with the user, runs DownloadUpdateFiles on a worker
 * thread and waits for it. After a second confirmation it calls InstallUpdate and ends the
 * process. The worker reports through the shared isDownloadUpdateFileSuccess flag. Installation
 * runs downloaded executables as extractors, starts any setup.exe they produce, and copies other
 * files beside the executable. Because the folder paths are fixed when the class is first used,
 * AppSetting.InitSetting must have set gsAppDataFolder before then.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Timers;
using System.Threading;

namespace ClonerMetro.AutoUpdate
{
    public static class AutoUpdateHelper
    {
        private static ClonerMetro.Common.Downloader.IClonerDownloader downloader =
            new ClonerMetro.Common.Downloader.DownloadFactory().CreateDownloader();

        private static bool isDownloadUpdateFileSuccess = false;
        /// <summary>
        /// Both paths are computed once, at type initialization. If gsAppDataFolder were still null
        /// at that point, Path.Combine would throw.
        /// </summary>
        private static string updatedFileDownloadFolderPath = System.IO.Path.Combine(AppSetting.gsAppDataFolder, AppSetting.gsNewVersionFilesFolderName);
        private static string extractUpdatedFileFolderPath = System.IO.Path.Combine(AppSetting.gsAppDataFolder, AppSetting.gsTempAppFolderNameToUpdate);

        /// <summary>
        /// Shared with IsDownloadStillRunning and the install methods, which use it to tell whether
        /// a download is in progress.
        /// </summary>
        private static Thread downloadUpdateFileThread;

        /// <summary>
        /// Once the user accepts the second prompt, the process is killed whether or not
        /// installation succeeded. If no update is needed, any files left from an earlier download
        /// are deleted.
        /// </summary>
        public static void ProcessUpdate(Control parrent)
        {
            Dictionary<string, string> updateResults = new Dictionary<string, string>();
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateGetUpdatedFilesStartLogData());
            // Check new version from server
            if (CheckNewVersion.IsNeedToUpdate())
            {
                string msg = string.Format(Localize.GetLocalize("MSG_CONF_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                
                DialogResult result = DlgMessageBox.Show(msg, DlgMessageBox.enumMessageButton.OKDefaultCancel, parrent);
                if (result == DialogResult.OK)
                {
                   string currentLocation = Assembly.GetExecutingAssembly().Location;
                   string executableLocation = System.IO.Path.GetDirectoryName(currentLocation);
                   Trace.WriteLine("GET DATA FROM REPOSITORY");
                   downloadUpdateFileThread = new Thread(new ThreadStart(DownloadUpdateFiles));
                   downloadUpdateFileThread.Start();
                   // Join blocks the calling thread until every file is downloaded or one fails.
                   // The success flag is read only after the worker has finished.
                   downloadUpdateFileThread.Join();
                   if(isDownloadUpdateFileSuccess && Directory.Exists(updatedFileDownloadFolderPath))
                   {
                        string msg1 = string.Format(Localize.GetLocalize("MSG_CONF_CLOSE_APP_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                        DialogResult r = DlgMessageBox.Show(msg1, DlgMessageBox.enumMessageButton.OKDefaultCancel, parrent);
                        if (r == DialogResult.OK)
                        {
                            // InstallUpdate itself kills the process when installation succeeds.
                            // The Kill that follows ends it in the remaining cases.
                            InstallUpdate();
                            Process.GetCurrentProcess().Kill();
                        }
                   }
                   else
                   {
                        string msg1 = string.Format(Localize.GetLocalize("MSG_ERR_AUTO_UPDATE"), AppSetting.gAppSetting.printerName);
                        DlgMessageBox.Show(msg1, DlgMessageBox.enumMessageButton.OK, parrent);
                   }

                }
            }
            else
            {
                // if not need to update. We delete updated files that we've download before.
                if (Directory.Exists(updatedFileDownloadFolderPath))
                {
                    // If the user cancelled an earlier install, its downloaded files would
                    // otherwise remain until this cleanup.
                    Directory.Delete(updatedFileDownloadFolderPath, true);
                }
                if (Directory.Exists(extractUpdatedFileFolderPath))
                {
                    Directory.Delete(extractUpdatedFileFolderPath, true);
                }
            }
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateGetUpdatedFilesFinishLogData());
        }

        public static bool IsDownloadStillRunning()
        {
            bool b = false;
            if (downloadUpdateFileThread != null)
            {
                if (downloadUpdateFileThread.IsAlive)
                {
                    b = true;
                }
            }
            return b;
        }

        /// <summary>
        /// Stops at the first failed or cancelled file, leaving the flag false. With an empty file
        /// list, the loop is skipped and the flag is set to true.
        /// </summary>
        private static void DownloadUpdateFiles()
        {
            ClonerMetro.Common.Downloader.DownloadResult downloadResult = ClonerMetro.Common.Downloader.DownloadResult.NotDefine;
            foreach (ClonerMetro.Common.JSon.FilesNeedToUpdate update in CheckNewVersion.GetVersionUpdate().ClonerVersion.FilesNeedToUpdate)
            {
                downloadResult = downloader.DownloadFile(update.File_URL, 
                                                        updatedFileDownloadFolderPath, 
                                                        update.FileName, 
                                                        null, 
                                                        null, 
                                                        Common.Downloader.ServerType.Repository,
                                                        Common.Downloader.TimeoutType.WidgetRepositoryAccessTimeout);
                if(downloadResult != ClonerMetro.Common.Downloader.DownloadResult.Successfully || downloader.isCancelDownload())
                {
                    isDownloadUpdateFileSuccess = false;
                    return;
                }
            }
            isDownloadUpdateFileSuccess = true;
        }

        /// <summary>
        /// Installs only once a download thread exists and has finished. Otherwise it does nothing.
        /// </summary>
        private static void InstallUpdate()
        {
            if (downloadUpdateFileThread != null)
            {
                if (downloadUpdateFileThread.IsAlive == false)
                {
                    if (ProcessInstallUpdate())
                        Process.GetCurrentProcess().Kill();
                }
            }
        }
        /// <summary>
        /// Returns true if at least one file was copied or a setup program was started. An
        /// exception is logged, and the result reached so far is returned.
        /// </summary>
        private static bool ProcessInstallUpdate()
        {
            bool b = false;
            try
            {
                if (downloadUpdateFileThread != null)
                {
                    if (downloadUpdateFileThread.IsAlive) return b;
                }
                string[] updatedFile = Directory.GetFiles(updatedFileDownloadFolderPath);
                foreach (string file in updatedFile)
                {
                    // The check is a substring match on the extension, so ".exe" qualifies. Such a
                    // file runs hidden with "/auto <extract folder>", and the method waits for it
                    // before looking for setup.exe.
                    if (Path.GetExtension(file).ToLower().Contains("exe"))
                    {
                        using (Process installerExt = System.Diagnostics.Process.Start(new ProcessStartInfo()
                        {
                            FileName = file,
                            Arguments = "/auto " + extractUpdatedFileFolderPath,
                            WindowStyle = ProcessWindowStyle.Hidden
                        }))
                        {
                            installerExt.WaitForExit();
                        }
                        string setupExe = SearchFileFromFolder(extractUpdatedFileFolderPath,
                            "setup.exe");
                        if (File.Exists(setupExe))
                        {
                            Process.Start(setupExe);
                            b = true;
                        }
                        continue;
                    }
                    // Each non-executable file overwrites the file of the same name in the folder
                    // of the running assembly.
                    File.Copy(file, Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.GetFileName(file)), true);
                    b = true;
                }
            }
            catch (Exception ex)
            {
                ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(ex, "Error");
            }
            return b;
        }

        /// <summary>
        /// Searches only the subfolders of folder, skipping those marked System, and not files
        /// directly inside it. The break exits only the inner loop, so a match in a later subfolder
        /// replaces an earlier one. Returns an empty string when nothing is found.
        /// </summary>
        public static string SearchFileFromFolder(string folder, string searchFile)
        {
            string target = string.Empty;
            foreach (string folderEntry in Directory.GetDirectories(folder))
            {
                DirectoryInfo folderInfo = new DirectoryInfo(folderEntry);
                if ((folderInfo.Attributes & FileAttributes.System) != 0) continue;

                foreach (string searchFileDirectory in Directory.GetFiles(folderInfo.FullName, searchFile, SearchOption.AllDirectories))
                {
                    if (string.IsNullOrEmpty(searchFileDirectory))
                        continue;
                    target = searchFileDirectory;
                    break;
                }
            }
            return target;
        }
    }
}
