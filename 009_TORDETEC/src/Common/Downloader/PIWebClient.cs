using System;
using System.ComponentModel;
using System.Net;
using System.Resources;

namespace TORDETEC.Common.Downloader
{
    [DesignerCategory("Code")]
    public class PIWebClient : WebClient
    {
        private int defaulTimeOut = AppSetting.gAppSetting.accessURLTimeout;
        public PIWebClient(int timeout)
        {
            defaulTimeOut = timeout;
        }

        public PIWebClient()
        {
            this.SetTimeoutBaseOnTimeoutType();
        }

        private void SetTimeoutBaseOnTimeoutType()
        {
            int timeout = AppSetting.gAppSetting.accessBkupFileTimeout;

            defaulTimeOut = timeout;
        }
        
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
                       
            return request;
        }
    }
}
