 using System;

namespace VELMEREN.Entity
{
    /// <summary>
    /// Raw setting values read from the printer; Communication holds the security type value.
    /// </summary>
    public class PrinterInfo
    {
        /// <summary>
        /// SMTP Server
        /// </summary>
        public string SMTPGateway { get; set; }
        /// <summary>
        /// SMTP Port
        /// </summary>
        public string SMTPPortNumber { get; set; }
        /// <summary>
        /// Authentication
        /// </summary>
        public string Authentication { get; set; }
        /// <summary>
        /// Login name
        /// </summary>
        public string SMTPLoginUser { get; set; }
        /// <summary>
        /// Login password
        /// </summary>
        public string SMTPLoginPassword { get; set; }

        /// <summary>
        /// POP3 Server
        /// </summary>
        public string POP3ServerAddress { get; set; }
        /// <summary>
        /// Port number
        /// </summary>
        public string POP3PortNumber { get; set; }
        /// <summary>
        /// User name
        /// </summary>
        public string POP3UserName { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public string POP3UserPassword { get; set; }
        /// <summary>
        /// Reply address
        /// </summary>
        public string ReplyAddress { get; set; }
        /// <summary>
        /// Security Type
        /// </summary>
        public string Communication { get; set; }



    }
}
