namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Net.Security;
    using System.Reflection;
    using System.Net;
    using ClonerMetro.Common.Downloader;

    /// <summary>
    /// Implement logic download a file from WebServer.
    /// </summary>
    [DesignerCategory("Code")]
    public class InternalDownload : BaseDownloadChain
    {       
        private string folderPath;
        private string fileName;

        /// <summary>
        /// Initializes a new instance of the class <see cref="InternalDownload"/>.
        /// </summary>
        /// <param name="folderPath">Location will be saved file downloaded.</param>
        /// <param name="fileName">The file name will be downloaded.</param>
        public InternalDownload(string folderPath, string fileName)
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

                    currentStepStatus = DownloadResult.NotDefine;

                    //set out value
                    outUrl = url;
                    outUserName = userName;
                    outPassword = password;

                    ICredentials credential = null;
                    if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    {
                        credential = new NetworkCredential(userName, password);
                    }

                    // A null credential means the download goes anonymously.
                    success = ProcessDownload(url, out currentStepStatus, credential);
                    if (success)
                    {
                        // Only successful connections are recorded. This step neither follows
                        // redirects nor prompts, so the out values always equal the inputs.
                        ServersConnected.AddServerConnectionInfo(outUrl, outUserName, outPassword, true);
                    }

                    return success;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns true or throws; a false return never happens, because every failure path
        /// rethrows.
        /// </summary>
        private bool ProcessDownload(string url, out DownloadResult downloadStatus, ICredentials credential = null)
        {
            lock (this)
            {
                //net_ssl_validation
                bool isSuccessfull = false;
                downloadStatus = DownloadResult.False;

                try
                {
                    if (!Directory.Exists(folderPath))
                    {
                        // The target folder is created first, because DownloadFile does not create
                        // missing directories.
                        Directory.CreateDirectory(folderPath);
                    }

                    // The timeout comes from the chain's timeoutType. The client is disposed after
                    // this single download.
                    using (ClonerWebClient client = new ClonerWebClient(timeoutType))
                    {
                        client.CertificateValidation = CertificateValidation;
                        client.Headers.Add("user-agent", defaultUserAgent);
                        // A case-sensitive substring test. Any URL that contains "https" anywhere
                        // goes without the configured proxy. A null defaultProxy leaves the
                        // client's default proxy in place.
                        if (!url.Contains("https") && defaultProxy != null)
                        {
                            client.Proxy = defaultProxy;
                        }

                        if (credential != null)
                        {
                            client.Credentials = credential;
                        }

                        // Synchronous; an existing file at this path is overwritten.
                        client.DownloadFile(new Uri(url), Path.Combine(folderPath, fileName));
                        isSuccessfull = true;
                        downloadStatus = DownloadResult.Successfully;
                    }
                }
                catch (Exception exp)
                {
                    UnknownExceptionHandle(MethodBase.GetCurrentMethod().Name, exp, url);
                    throw exp;
                }

                return isSuccessfull;
            }
        }

        public override void CancelDownload()
        {

        }
    }
}
