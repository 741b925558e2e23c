namespace ClonerMetro.Common.Downloader
{
    using System;
    using System.ComponentModel;
    using System.Net;
    using System.Net.Security;

    /// <summary>
    /// Represents for timeout type.
    /// </summary>
    public enum TimeoutType
    {
        /// <summary>
        /// one download file timeout.
        /// </summary>
        DefaultTimeout,

        /// <summary>
        /// backup setting (BackupSetting.ini) download timeout.
        /// </summary>
        BackupTimeout,

        /// <summary>
        /// getWG info from printer timeout.
        /// </summary>
        GetPrinterInfoTimeout,

        /// <summary>
        /// widget repository (catalogue, apps, update files) access timeout.
        /// </summary>
        WidgetRepositoryAccessTimeout
    }

    /// <summary>
    /// Class implements customization of WebClient.
    /// </summary>
    [DesignerCategory("Code")]
    public class ClonerWebClient : WebClient
    {
        private TimeoutType timeoutType;
        private bool userCanceled = false;
        /// <summary>
        /// Used as the request timeout when no TimeoutType is given; the parameterless constructor
        /// keeps this configured value.
        /// </summary>
        private int defaulTimeOut = AppSetting.gAppSetting.accessURLTimeout;

        /// <summary>
        /// Initializes a new instance of the class <see cref="ClonerWebClient"/>.
        /// </summary>
        public ClonerWebClient()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="ClonerWebClient"/> with setting timeout.
        /// </summary>
        /// <param name="timeout">Setting timeout for WebClient.</param>
        public ClonerWebClient(int timeout)
            : base()
        {
            // Applied as WebRequest.Timeout, so the value is in milliseconds.
            defaulTimeOut = timeout;
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="ClonerWebClient"/> with setting timeout type.
        /// </summary>
        /// <param name="timeoutType">Type of timeout (<see cref="TimeoutType"/>)</param>
        public ClonerWebClient(TimeoutType timeoutType)
            : base()
        {
            this.timeoutType = timeoutType;
            // Resolve the timeout now, because GetWebRequest only reads defaulTimeOut and never
            // looks at the type.
            SetTimeoutBaseOnTimeoutType();
        }

        /// <summary>
        /// Timout type of web client <see cref="TimeoutType"/>
        /// </summary>
        public TimeoutType TimeoutType
        {
            // Write-only. Each assignment re-derives the timeout at once, so requests created
            // after it use the new value.
            set
            {
                timeoutType = value;
                SetTimeoutBaseOnTimeoutType();
            }
        }

        /// <summary>
        /// Canceling state of user
        /// </summary>
        public bool UserCanceled
        {
            get
            {
                return userCanceled;
            }
            set
            {
                userCanceled = value;
            }
        }

        /// <summary>
        /// Certificate check of this client's requests; null keeps the default check.
        /// </summary>
        public RemoteCertificateValidationCallback CertificateValidation { get; set; }

        /// <summary>
        /// BackupTimeout and GetPrinterInfoTimeout each have their own setting. Every other type,
        /// DefaultTimeout included, falls back to accessURLTimeout.
        /// </summary>
        private void SetTimeoutBaseOnTimeoutType()
        {
            int timeout = AppSetting.gAppSetting.accessURLTimeout;
            if (timeoutType == TimeoutType.BackupTimeout)
            {
                timeout = AppSetting.gAppSetting.accessBkupFileTimeout;
            }
            else if (timeoutType == TimeoutType.GetPrinterInfoTimeout)
            {
                timeout = AppSetting.gAppSetting.accessPrinterWgInfoTimeout;
            }

            defaulTimeOut = timeout;
        }

        /// <summary>
        /// Override method to change default web client properties.
        /// </summary>
        /// <param name="address">Url to request.</param>
        /// <returns>Return new web request.</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // WebClient has no timeout of its own, so the timeout is set on each request. A change
            // of type only affects requests created afterwards.
            request.Timeout = defaulTimeOut;
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                // Only HTTP and HTTPS requests take a per-request certificate callback. Requests
                // with other schemes get none.
                httpRequest.ServerCertificateValidationCallback = CertificateValidation;
            }
            return request;
        }
    }
}
