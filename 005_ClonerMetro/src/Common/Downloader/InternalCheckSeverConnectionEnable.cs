namespace ClonerMetro.Common.Downloader
{
    using ClonerMetro.Common.Extension;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Security;
    using System.Reflection;

    /// <summary>
    /// Checks that the server of a url answers at all (any HTTP status counts); a connection
    /// failure, a name that does not resolve or a timeout mean it is not reachable.
    /// </summary>
    [DesignerCategory("Code")]
    public class InternalCheckSeverConnectionEnable : BaseDownloadChain
    {
        /// <summary>
        /// Whether the server of the url answers.
        /// </summary>
        public bool IsServerConnectionEnable(string url)
        {
            lock (this)
            {
                bool isEnable = false;
                try
                {
                    GetHttpWebRequest getWebRequest = new GetHttpWebRequest(url, null, defaultUserAgent, defaultProxy);
                    getWebRequest.TimeoutType = timeoutType;
                    WebRequest req = getWebRequest.ResultHttpWebRequest;
                    ((HttpWebRequest)req).ServerCertificateValidationCallback = CertificateValidation;
                    using (WebResponse response = req.BetterGetResponse())
                    {
                        isEnable = (response != null);
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + " : " + e.Message);
                    isEnable = false;
                }

                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + url + "->" + "SERVER CONNECTION ENABLE : " + isEnable);
                return isEnable;
            }
        }

        /// <summary>
        /// Chain step: goes on with the same url and login when the server answers.
        /// </summary>
        public override bool ProcessRequest(
            string url,
            string userName,
            string password,
            out DownloadResult currentStepStatus,
            out string outUrl,
            out string outUserName,
            out string outPassword)
        {
            outUrl = url;
            outUserName = userName;
            outPassword = password;
            bool success = IsServerConnectionEnable(url);
            currentStepStatus = success ? DownloadResult.NotDefine : DownloadResult.AccessError;
            return success;
        }

        public override void CancelDownload()
        {
        }
    }
}
