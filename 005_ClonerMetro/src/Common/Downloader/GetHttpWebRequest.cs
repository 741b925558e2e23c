namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.Net;

    /// <summary>
    /// Builds the HEAD request that asks a server about a file (its presence and Last-Modified)
    /// without downloading it. Redirects are not followed, so the caller sees them.
    /// </summary>
    public class GetHttpWebRequest
    {
        private readonly string url;
        private readonly ICredentials credential;
        private readonly string userAgent;
        private readonly IWebProxy proxy;
        private TimeoutType timeoutType = TimeoutType.DefaultTimeout;

        public GetHttpWebRequest(string url, ICredentials credential, string userAgent, IWebProxy proxy)
        {
            this.url = url;
            this.credential = credential;
            this.userAgent = userAgent;
            this.proxy = proxy;
        }

        /// <summary>
        /// Timeout type of the request, as for <see cref="ClonerWebClient"/>.
        /// </summary>
        public TimeoutType TimeoutType
        {
            set
            {
                timeoutType = value;
            }
        }

        /// <summary>
        /// A new request built from the values given.
        /// </summary>
        public WebRequest ResultHttpWebRequest
        {
            get
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.Method = "HEAD";
                request.AllowAutoRedirect = false;
                request.Timeout = GetTimeout(timeoutType);
                request.UserAgent = userAgent;
                if (proxy != null)
                {
                    request.Proxy = proxy;
                }
                if (credential != null)
                {
                    request.Credentials = credential;
                }
                return request;
            }
        }

        /// <summary>
        /// Same choice as ClonerWebClient: backup and printer timeouts have their own settings,
        /// every other type uses the server access timeout.
        /// </summary>
        private static int GetTimeout(TimeoutType type)
        {
            if (type == TimeoutType.BackupTimeout)
            {
                return AppSetting.gAppSetting.accessBkupFileTimeout;
            }
            if (type == TimeoutType.GetPrinterInfoTimeout)
            {
                return AppSetting.gAppSetting.accessPrinterWgInfoTimeout;
            }
            return AppSetting.gAppSetting.accessURLTimeout;
        }
    }
}
