/*
 * A WebClient whose HTTP requests use the CertificateValidation callback, when one is set, in
 * place of the default certificate check. It also holds a timeout value chosen at construction.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.Resources;

namespace TORDETEC.Common.Downloader
{
    [DesignerCategory("Code")]
    public class PIWebClient : WebClient
    {
        /// <summary>
        /// Starts as accessURLTimeout, but the parameterless constructor replaces it with
        /// accessBkupFileTimeout; only the int constructor keeps a caller's value.
        /// </summary>
        private int defaulTimeOut = AppSetting.gAppSetting.accessURLTimeout;
        public PIWebClient(int timeout)
        {
            defaulTimeOut = timeout;
        }

        public PIWebClient()
        {
            this.SetTimeoutBaseOnTimeoutType();
        }

        /// <summary>
        /// Certificate check of this client's requests; null keeps the default check.
        /// </summary>
        public RemoteCertificateValidationCallback CertificateValidation { get; set; }

        private void SetTimeoutBaseOnTimeoutType()
        {
            defaulTimeOut = AppSetting.gAppSetting.accessBkupFileTimeout;
        }
        
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                // Set on each HttpWebRequest separately, so other requests in the process are
                // unaffected; non-HTTP requests keep their default check.
                httpRequest.ServerCertificateValidationCallback = CertificateValidation;
            }
                       
            return request;
        }
    }
}
