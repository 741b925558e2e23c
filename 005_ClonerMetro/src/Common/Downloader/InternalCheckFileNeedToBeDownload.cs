namespace ClonerMetro.Common.Downloader
{
    using ClonerMetro.Common.Downloader;
    using ClonerMetro.Common.Extension;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Security;
    using System.Reflection;

    /// <summary>
    /// Class implements checking file status before downloading.
    /// </summary>
    [DesignerCategory("Code")]
    public class InternalCheckFileNeedToBeDownload : BaseDownloadChain
    {
        /// <summary>
        /// Combined with fileName to give the local copy whose write time is compared with the
        /// server.
        /// </summary>
        private string folderPath;
        private string fileName;

        /// <summary>
        /// Initializes a new instance of the class <see cref="InternalCheckFileNeedToBeDownload"/>.
        /// </summary>
        /// <param name="folderPath">Path to location will be saved any downloaded files.</param>
        /// <param name="fileName">The file name will be downloaded.</param>
        public InternalCheckFileNeedToBeDownload(string folderPath, string fileName)
        {
            lock (this)
            {
                this.folderPath = folderPath;
                this.fileName = fileName;
            }
        }

        /// <summary>
        /// Override method with body on client side.
        /// </summary>
        /// <param name="url">Location of downloaded file.</param>
        /// <param name="userName">The user name of account which will be used to authentication when downloading is required.</param>
        /// <param name="password">The password of account which will be used to authentication when downloading is required.</param>
        /// <param name="currentStepStatus">The status of detail working step.</param>
        /// <param name="outUrl">URL of successful downloaded file.</param>
        /// <param name="outUserName">The user name which will be used to authentication with above successful URL.</param>
        /// <param name="outPassword">The password which will be used to authentication with above successful URL.</param>
        /// <returns>Returns true if be success, otherwise return false.</returns>
        public override bool ProcessRequest(
            string url, 
            string userName, 
            string password, 
            out DownloadResult currentStepStatus,
            out string outUrl, 
            out string outUserName, 
            out string outPassword)
        {
            lock (this)
            {
                try
                {
                    bool success = false;

                    // Placeholder only; IsNeedToDownLoad always overwrites it.
                    currentStepStatus = DownloadResult.NotDefine;

                    //set out value
                    outUrl = url;
                    // This step never changes the URL or the credentials, so the out values echo
                    // the inputs.
                    outUserName = userName;
                    outPassword = password;

                    ICredentials credential = null;
                    // Credentials are sent only if the name or the password is non-empty. With
                    // both empty the request goes anonymously.
                    if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    {
                        credential = new NetworkCredential(userName, password);
                    }

                    success = IsNeedToDownLoad(url, credential, out currentStepStatus);
                    return success;
                }
                catch (Exception ex)
                {                   
                    throw ex;
                }
            }
        }
        
        /// <summary>
        /// Returns true when there is no local file, or when the local file is not strictly newer
        /// than the server's Last-Modified.
        /// </summary>
        private bool IsNeedToDownLoad(string url, ICredentials credential, out DownloadResult isNeedToDownloadStatus)
        {
            lock (this)
            {
                bool isNeedToDownLoad = false;            
                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                string filePath = Path.Combine(folderPath, fileName);
                // Read before the existence check. For a missing file .NET returns a fixed early
                // date, but that value is unused because the request branch is skipped.
                DateTime downloadedFileDate = File.GetLastWriteTime(filePath);

                try
                {
                    // Downloading is the default; only a newer local copy turns it off.
                    isNeedToDownLoad = true;
                    isNeedToDownloadStatus = DownloadResult.FileNeedToBeDownload;

                    if (File.Exists(filePath))
                    {
                        GetHttpWebRequest getWebRequest = new GetHttpWebRequest(url, credential, defaultUserAgent, defaultProxy);
                        getWebRequest.TimeoutType = timeoutType;
                        WebRequest req = getWebRequest.ResultHttpWebRequest;
                        
                        using (HttpWebResponse hrep = req.BetterGetResponse() as HttpWebResponse)
                        {
                            // Strictly newer only. Local 10:05 against server 10:00 skips the
                            // download. Equal times of 10:00 download again.
                            if (DateTime.Compare(downloadedFileDate, hrep.LastModified) > 0)
                            {
                                isNeedToDownLoad = false;
                                isNeedToDownloadStatus = DownloadResult.FileNotNeedToBeDownload;
                            }
                        }
                    }

                    Trace.WriteLine(
                        MethodBase.GetCurrentMethod().Name + "->" + url + "->" + "IS NEED TO DOWNLOAD : " + isNeedToDownLoad);

                    return isNeedToDownLoad;
                }
                catch (Exception exp)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + exp.Message);                
                    // Logged together with the URL and then passed on, so the caller decides how
                    // to handle the failure.
                    throw exp;
                }
            }
        }

        /// <summary>
        /// Nothing to cancel: the request exists only inside IsNeedToDownLoad.
        /// </summary>
        public override void CancelDownload()
        {
        }
    }
}
