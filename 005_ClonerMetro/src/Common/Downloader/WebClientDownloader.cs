/*
 * Downloads a file through three handlers in a fixed order: a server connection check, a check of
 * whether the file needs downloading, and the download itself. DownloadFile validates and
 * normalizes its inputs, fills in missing credentials from saved server connections, stores them
 * in fields, builds the chain when it is empty and runs it under a lock. The chain is reused until
 * the target folder or file name changes. CancelDownload does nothing, isCancelDownload always
 * returns false, and both credential getters return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using ClonerMetro.HandleException.Exceptions;

namespace ClonerMetro.Common.Downloader
{
    internal class WebClientDownloader : IClonerDownloader
    {
        List<BaseDownloadChain> handlerChain = new List<BaseDownloadChain>();
        private String url;
        private String folderPath;
        private String fileName;
        private string username;
        private string password;
        private ServerType serverType;
        private TimeoutType timeoutType;

        public DownloadResult DownloadFile(string url, string folderPath, string fileName, String username = null, String password = null, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {

            // The lock keeps concurrent calls from overwriting each other's fields and chain.
            lock (this)
            {
                if (string.IsNullOrEmpty(url))
                {
                    throw new InvalidURLException("Input URL is null or empty");    
                }

                if (!url.Contains("http://") && !url.Contains("https://")) 
                {
                    url = "http://" + url;
                }

                if (string.IsNullOrEmpty(folderPath))
                {
                    throw new FileNotExistInLocalException("Folder path is null or empty");
                }
                if (string.IsNullOrEmpty(fileName))
                {
                    throw new FileNotExistInLocalException("File name is null or empty");
                }

                // A new target discards the old handlers, because each handler is bound to one
                // folder and file name. The first call always clears, since the stored paths start
                // as null.
                if (folderPath != this.folderPath || fileName != this.fileName)
                {
                    handlerChain.Clear();
                }

                // Only when neither credential was passed and the URL is well formed are the saved
                // credentials for that server used. A missing entry leaves them as passed.
                if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password) && Utilities.IsWellFormedUriString(url))
                {
                    ServerConnectionInfo serverConnectionInfo = ServersConnected.GetServerConnectionInfo(url, username, password);
                    if (serverConnectionInfo != null)
                    {
                        username = serverConnectionInfo.UserName;
                        password = serverConnectionInfo.Password;
                    }
                }

                this.username = username;
                this.password = password;

                this.url = url;
                this.folderPath = folderPath;
                this.fileName = fileName;
                this.serverType = serverType;
                this.timeoutType = timeoutType;

                BuildProcessChainManager();
                return ProcessRequest();
            }
        }

        private void BuildProcessChainManager()
        {
            // A chain that is not empty keeps its handlers, so a changed server type or timeout on
            // a later call for the same target does not reach them.
            if (handlerChain.Count <= 0)
            {

                // Only the connection check receives the server type. The other two handlers
                // receive just the timeout.
                InternalCheckSeverConnectionEnable checkServerConnection = new InternalCheckSeverConnectionEnable();
                 checkServerConnection.ServerType = serverType;
                 checkServerConnection.TimeoutType = timeoutType;

                InternalCheckFileNeedToBeDownload fileNeedDownload = new InternalCheckFileNeedToBeDownload(folderPath, fileName);
                fileNeedDownload.TimeoutType = timeoutType;

                InternalDownload download = new InternalDownload(folderPath, fileName);
                download.TimeoutType = timeoutType;

                // This order means an unreachable server, or a file that does not need
                // downloading, stops the run before the download step.
                handlerChain.Add(checkServerConnection);
                handlerChain.Add(fileNeedDownload);
                handlerChain.Add(download);
                
            }
        }

        private DownloadResult ProcessRequest()
        {
            DownloadResult downloadResult = DownloadResult.NotDefine;
            try
            {
                bool isSuccessfullyRequest = false;
                string out_url = string.Empty;
                string out_username = string.Empty;
                string out_password = string.Empty;
                foreach (BaseDownloadChain item in handlerChain)
                {                  
                    // Each handler's returned URL and credentials replace the stored ones and are
                    // passed to the next handler.
                    isSuccessfullyRequest = item.ProcessRequest(url, username, password, out downloadResult, out out_url, out out_username, out out_password);
                    if (isSuccessfullyRequest)
                    {
                        url = out_url;
                        username = out_username;
                        password = out_password;
                    }
                    else
                    {
                        // Any handler returning false makes the whole request False, and the
                        // remaining handlers are skipped.
                        downloadResult = DownloadResult.False;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions thrown by handlers are turned into False rather than propagated.
                downloadResult = DownloadResult.False;
            }
            // The trace shows the URL left by the last successful handler together with the final
            // result.
            Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + "->DOWNLOAD RESULT : " + downloadResult.ToString());
            return downloadResult;
        }

        public void CancelDownload()
        {
            
        }

        public bool isCancelDownload()
        {
            return false;
        }

        public string getUpdateUsername()
        {
            return null;
        }

        public string getUpdatePassword()
        {
            return null;
        }
    }
}
