namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Security;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using ClonerMetro.HandleException.Exceptions;

    /// <summary>
    /// One step of a download chain. A step gets the url and credentials, and hands the ones it
    /// succeeded with to the next step.
    /// </summary>
    public abstract class BaseDownloadChain
    {
        /// <summary>
        /// Owner of the dialogs a step shows (login, proxy login, HTTP port).
        /// </summary>
        public static Form parrent;

        /// <summary>
        /// Set when the user cancelled the login dialog of a step.
        /// </summary>
        public static bool IsCancelAuthentical = false;

        protected TimeoutType timeoutType = TimeoutType.DefaultTimeout;
        protected ServerType serverType = ServerType.Repository;

        /// <summary>
        /// Timeout type of the requests of this step.
        /// </summary>
        public TimeoutType TimeoutType
        {
            set
            {
                timeoutType = value;
            }
        }

        /// <summary>
        /// Kind of server the requests of this step go to.
        /// </summary>
        public ServerType ServerType
        {
            set
            {
                serverType = value;
            }
        }

        /// <summary>
        /// User agent of every request ([GENERAL] ByPassProxyUserAgent).
        /// </summary>
        protected string defaultUserAgent
        {
            get
            {
                return AppSetting.gAppSetting.defaultUserAgent;
            }
        }

        /// <summary>
        /// The system proxy, with the proxy login the user gave (ProxySetting) when there is one.
        /// </summary>
        protected IWebProxy defaultProxy
        {
            get
            {
                IWebProxy proxy = WebRequest.GetSystemWebProxy();
                if (!string.IsNullOrEmpty(ProxySetting.PassProxyUserName))
                {
                    proxy.Credentials = new NetworkCredential(ProxySetting.PassProxyUserName, ProxySetting.PassProxyPassword);
                }
                else
                {
                    proxy.Credentials = CredentialCache.DefaultCredentials;
                }
                return proxy;
            }
        }

        /// <summary>
        /// Certificate callback: every server certificate is accepted.
        /// </summary>
        protected bool AcceptAllCertifications(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }

        /// <summary>
        /// Certificate check of this step's requests: the printer's own (self-signed) certificate is
        /// accepted; other servers get the default check (null).
        /// </summary>
        protected RemoteCertificateValidationCallback CertificateValidation
        {
            get
            {
                return serverType == ServerType.Printer ? new RemoteCertificateValidationCallback(AcceptAllCertifications) : null;
            }
        }

        /// <summary>
        /// Logs an error the step does not handle itself; the step rethrows it.
        /// </summary>
        protected void UnknownExceptionHandle(string methodName, Exception e, string url)
        {
            if (ClonerTimeOutException.IsClonerTimeOutException(e))
            {
                Trace.WriteLine(methodName + "->" + url + " : TIMEOUT");
            }
            ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(e, methodName + "->" + url);
        }

        /// <summary>
        /// Runs this step.
        /// </summary>
        /// <returns>True to go on with the next step.</returns>
        public abstract bool ProcessRequest(
            string url,
            string userName,
            string password,
            out DownloadResult currentStepStatus,
            out string outUrl,
            out string outUserName,
            out string outPassword);

        public abstract void CancelDownload();
    }
}
