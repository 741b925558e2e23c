/*
 * Downloads one remote file into a local folder by running a chain of download handlers, which
 * here holds a single plain download step. DownloadFile checks and normalizes its inputs, fills in
 * missing credentials from saved server connections, stores everything in fields, builds the chain
 * if it is empty and then runs it. The chain is kept between calls and rebuilt only when the
 * target folder or file name changes. Cancelling does nothing here, and no updated credentials are
 * reported.
 */
using System;
using ClonerMetro.HandleException.Exceptions;
using System.Collections.Generic;

namespace ClonerMetro.Common.Downloader
{
    internal class BackupWebClientDownloader : IClonerDownloader
    {
        /// <summary>
        /// Handlers run in list order, and each one receives the URL and credentials produced by
        /// the one before it.
        /// </summary>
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
            
            // Locking the instance serializes calls, because the fields and the chain are shared
            // by every call.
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

                // On the first call the stored paths are null, so the chain is cleared. After
                // that, handlers are reused for the same target and keep the timeout they were
                // built with.
                if (folderPath != this.folderPath || fileName != this.fileName)
                {
                    handlerChain.Clear();
                }

                // Saved credentials are looked up only when the caller passed neither a username
                // nor a password. If no entry is found, both stay as passed.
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
            // The chain is built only when it is empty, so a cleared chain gets a new download
            // handler for the current folder, file and timeout.
            if (handlerChain.Count <= 0)
            {
                InternalDownload download = new InternalDownload(folderPath, fileName);
                download.TimeoutType = timeoutType;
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
                // The first handler that returns false ends the run with False. Otherwise the
                // result set by the last handler is returned.
                foreach (BaseDownloadChain item in handlerChain)
                {
                    isSuccessfullyRequest = item.ProcessRequest(url, username, password, out downloadResult, out out_url, out out_username, out out_password);
                    if (isSuccessfullyRequest)
                    {
                        url = out_url;
                        username = out_username;
                        password = out_password;
                    }
                    else
                    {
                        downloadResult = DownloadResult.False;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // An exception from any handler becomes False instead of reaching the caller.
                downloadResult = DownloadResult.False;
            }
           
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
