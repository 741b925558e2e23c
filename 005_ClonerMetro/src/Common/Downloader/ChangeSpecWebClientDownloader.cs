/*
 * Downloads a file through two handlers in order: one decides whether the file has to be
 * downloaded, and the other downloads it. Both get the current server type and timeout.
 * DownloadFile validates and normalizes its inputs, fills in missing credentials from saved server
 * connections, reuses a chain already built for the same folder and file, and runs it under a
 * lock. After a successful run, the credentials left by the handlers are kept for
 * getUpdateUsername and getUpdatePassword. CancelDownload and isCancelDownload act on the download
 * handler of the current chain.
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
    internal class ChangeSpecWebClientDownloader : IClonerDownloader
    {
        List<BaseDownloadChain> handlerChain = new List<BaseDownloadChain>();
        private String url;
        private String folderPath;
        private String fileName;
        private string username;
        private string password;
        private ServerType serverType;
        private TimeoutType timeoutType;

        /// <summary>
        /// These are set only after a Successfully result, so a failed call leaves the values from
        /// the last successful call in place.
        /// </summary>
        public string Out_username;
        public string Out_password;

        public DownloadResult DownloadFile(string url, string folderPath, string fileName, String username = null, String password = null, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout)
        {
           
            // The lock serializes calls, because the fields and the chain are shared state.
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

                // The saved connection lookup runs only when both username and password are empty
                // and the URL is well formed. If no entry exists, the credentials stay as passed.
                if (string.IsNullOrEmpty(username) && string.IsNullOrEmpty(password) && Utilities.IsWellFormedUriString(url))
                {
                    ServerConnectionInfo serverConnectionInfo = ServersConnected.GetServerConnectionInfo(url, username, password);
                    if (serverConnectionInfo != null)
                    {
                        username = serverConnectionInfo.UserName;
                        password = serverConnectionInfo.Password;
                    }
                }

                // On the first call the stored paths are null, so the chain is always cleared
                // then. A reused chain keeps the server type and timeout it was built with.
                if (folderPath != this.folderPath || fileName != this.fileName)
                {
                    handlerChain.Clear();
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
            // Building happens only on an empty chain, so both handlers are created together for
            // the current folder and file.
            if (handlerChain.Count <= 0)
            {

                InternalCheckFileNeedToBeDownloadChangeSpec fileNeedDownload = new InternalCheckFileNeedToBeDownloadChangeSpec(folderPath, fileName);
                fileNeedDownload.TimeoutType = timeoutType;
                fileNeedDownload.ServerType = serverType;

                InternalDownloadChangeSpec download = new InternalDownloadChangeSpec(folderPath, fileName);
                download.TimeoutType = timeoutType;
                download.ServerType = serverType;

                // The check handler runs first, so when it returns false the download handler is
                // never reached.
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
                    // Each successful handler's output URL and credentials become the input for
                    // the next handler.
                    isSuccessfullyRequest = item.ProcessRequest(url, username, password, out downloadResult, out out_url, out out_username, out out_password);
                    if (isSuccessfullyRequest)
                    {
                        url = out_url;
                        username = out_username;
                        password = out_password;
                    }
                    else
                    {
                        // A failed step is reported as CancelAuthentication when the static flag
                        // on BaseDownloadChain is set, and as False otherwise.
                        if (BaseDownloadChain.IsCancelAuthentical)
                        {
                            downloadResult = DownloadResult.CancelAuthentication;
                            break;
                        }
                        else
                        {
                            downloadResult = DownloadResult.False;
                            break;
                        }

                    }
                }
            }
            catch (Exception)
            {
                downloadResult = DownloadResult.False;
            }

            // Only a Successfully result copies the credentials that the handlers may have
            // replaced.
            if (downloadResult == DownloadResult.Successfully)
            {
                Out_username = username;
                Out_password = password;
            }

            // The logged URL is the one returned by the last successful handler, which may differ
            // from the URL that was passed in.
            Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + "->" + url + "->DOWNLOAD RESULT : " + downloadResult.ToString());
            return downloadResult;
        }


        public void CancelDownload()
        {
            // Before the first DownloadFile call the chain is empty, so there is nothing to
            // cancel.
            if (handlerChain.Count <= 0)
            {
                return;
            }

            foreach (BaseDownloadChain item in handlerChain)
            {

                // Only the first download handler found in the chain is asked to cancel.
                if (item is InternalDownloadChangeSpec)
                {

                    ((InternalDownloadChangeSpec)item).CancelDownload();
                    break;
                }
            }

        }

        public bool isCancelDownload()
        {
            if (handlerChain.Count <= 0)
            {
                // With no chain built yet, the download is reported as not cancelled.
                return false;
            }

            bool ret = false;

            foreach (BaseDownloadChain item in handlerChain)
            {

                if (item is InternalDownloadChangeSpec)
                {

                    // The cancel state is read from the download handler's web client.
                    ret = ((InternalDownloadChangeSpec)item).webClient.UserCanceled;
                    break;
                }
            }

            return ret;
        }

        public string getUpdateUsername()
        {
            return Out_username;
        }

        public string getUpdatePassword()
        {
            return Out_password;
        }
    }
}
