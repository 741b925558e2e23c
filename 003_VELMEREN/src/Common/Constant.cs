 /*
  * Holds the static constants the application reads: connection-mode names, log formatting pieces,
  * GUI display texts paired with the setting values they stand for, PJL inquiry and update command
  * strings, image paths, mail server defaults, border colors and input validation patterns. Every
  * member is static, so values are read straight from the class without an instance. Most string
  * fields are readonly, but several, such as FORMAT_DATETIME, the mail server strings, the code
  * lists and the patterns, are plain static fields that any code can reassign at run time.
  */
 using System.Collections.Generic;
namespace VELMEREN.Common
{
    public class Constant
    {
        //==============================USB===============================================//
        public const string MODE_CONNECT_USB                = "USB";
        /// <summary>
        /// The network mode is spelled "NetWork" with a capital W, so an exact-case comparison has
        /// to use this casing.
        /// </summary>
        public const string MODE_CONNECT_NETWORK            = "NetWork";
        //==============================================================================//
        //==============================Log File===============================================//
        public static readonly string LOG_FILE_TYPE         = ".txt";
        /// <summary>
        /// Pieces for building log lines and file names: three spaces as a field gap, a Windows
        /// CRLF line end and an underscore separator.
        /// </summary>
        public static readonly string LOG_SPACE             = "   ";
        public static readonly string LOG_NEW_LINE          = "\r\n";
        public static readonly string LOG_SEPERATE          = "_";
        public static readonly string LOG_PLUGIN            = "TORDETECLogfile";
        public static readonly string LOG_FORMAT_MESSAGE    = "{0}/{1}/{2}/Line {3}";
        /// <summary>
        /// A custom DateTime format that gives an eight-digit year, month and day string with no
        /// separators. It is not readonly, so reassigning it changes the format for every later
        /// reader.
        /// </summary>
        public static string FORMAT_DATETIME                = "yyyyMMdd";

        /// <summary>
        /// Level prefixes with one {0} slot for the message text; string.Format(LOG_ERROR,
        /// "timeout") gives "ERROR: timeout".
        /// </summary>
        public static readonly string LOG_ERROR             = "ERROR: {0}";
        public static readonly string LOG_DEBUG             = "DEBUG: {0}";
        public static readonly string LOG_INFO              = "INFO: {0}";
        public static readonly string LOG_WARNING           = "WARNING: {0}";
        //==============================END Log File============================================//
        
        //==============================Encypt================================//
        public static byte[] KeyBlowFish = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        //==============================END Encypt============================//
        
        //==============================VALUE OF GUI================================//

        public static readonly string INVALID_VALUE            = "Invalid";
        /// <summary>
        /// Texts shown in the authentication drop-down. Each pairs by position with a setting value
        /// below: INVALID_VALUE with INVALID, POP_PLAIN_VALUE with POP_PLAIN, and so on down to
        /// SMTP_AUTO_VALUE with SMTP_AUTO. EmailSettingData lists them in this same order.
        /// </summary>
        public static readonly string POP_PLAIN_VALUE          = "POP before SMTP (Plain)";
        public static readonly string POP_APOP_VALUE           = "POP before SMTP (APOP)";
        public static readonly string SMTP_PLAIN_VALUE         = "SMTP Auth (Plain)";
        public static readonly string SMTP_LOGIN_VALUE         = "SMTP Auth (Login)";
        public static readonly string SMTP_CRAM_VALUE          = "SMTP Auth (CRAM-MD5)";
        public static readonly string SMTP_AUTO_VALUE          = "SMTP Auth (AUTO)";

        /// <summary>
        /// Setting values for the authentication texts above. The naming here runs the other way
        /// from the security block, where the *_VALUE names hold the setting values and not the
        /// shown text.
        /// </summary>
        public static readonly string INVALID                  = "NO" ;
        public static readonly string POP_PLAIN                = "POPBEFORESMTPPLAIN";
        public static readonly string POP_APOP                 = "POPBEFORESMTPAPOP";
        public static readonly string SMTP_PLAIN               = "PLAIN";
        public static readonly string SMTP_LOGIN               = "LOGIN";
        public static readonly string SMTP_CRAM                = "CRAMMD5";
        public static readonly string SMTP_AUTO                = "AUTO";

        /// <summary>
        /// Security-type texts shown in the GUI, in the same order that EmailSettingData lists
        /// them.
        /// </summary>
        public static readonly string DISABLE                  = "Disable";
        public static readonly string STARTTLS_IF_AVAI         = "StartTLS (If Available)";
        public static readonly string STARTTLS                 = "StartTLS";
        public static readonly string SSL                      = "SSL/TLS";

        /// <summary>
        /// Setting values for the security types, paired by position: Disable with OFF, StartTLS
        /// (If Available) with ONSTARTTLSIFAVAILABLE, StartTLS with ONSTARTTLSREQ, and SSL/TLS with
        /// ON.
        /// </summary>
        public static readonly string DISABLE_VALUE            = "OFF";
        public static readonly string STARTTLS_IF_AVAI_VALUE   = "ONSTARTTLSIFAVAILABLE";
        public static readonly string STARTTLS_VALUE           = "ONSTARTTLSREQ";
        public static readonly string SSL_VALUE                = "ON";

        //==============================END VALUE OF GUI================================//
        //============================PJL COMMAND CHECK PASS ======================//
        public static readonly string IMG_SUCCESS = "/Image/ico_check_success.png";
        public static readonly string IMG_ERROR = "/Image/Error_Dialog.png";
        /// <summary>
        /// DINQUIRE queries, one per mail setting, each a single line with no line end of its own.
        /// </summary>
        public static readonly string SELECT_IWASMTP_SERVER_NAME = "@PJL DINQUIRE IWASMTP_SERVER_NAME";
        public static readonly string SELECT_IWASMTP_PORT_NUM = "@PJL DINQUIRE IWASMTP_PORT_NUM";
        public static readonly string SELECT_IWASMTP_AUTH = "@PJL DINQUIRE IWASMTP_AUTH";
        public static readonly string SELECT_IWASMTP_USERNAME = "@PJL DINQUIRE IWASMTP_USERNAME";
        public static readonly string SELECT_IWASMTP_PASSWD = "@PJL DINQUIRE IWASMTP_PASSWD";
        public static readonly string SELECT_IWAPOP3_SERVER_NAME = "@PJL DINQUIRE IWAPOP3_SERVER_NAME";
        public static readonly string SELECT_IWAPOP3_PORT_NUM = "@PJL DINQUIRE IWAPOP3_PORT_NUM";
        public static readonly string SELECT_IWAPOP3_USERNAME = "@PJL DINQUIRE IWAPOP3_USERNAME";
        public static readonly string SELECT_IWAPOP3_PASSWD = "@PJL DINQUIRE IWAPOP3_PASSWD";
        public static readonly string SELECT_IWASMTP_FROM_MADRS = "@PJL DINQUIRE IWASMTP_FROM_MADRS";
        public static readonly string SELECT_IWASMTP_SSL = "@PJL DINQUIRE IWASMTP_SSL";

        /// <summary>
        /// The same text as SELECT_IWASMTP_PORT_NUM, but a separate field, so editing one does not
        /// change the other.
        /// </summary>
        public static readonly string COMMAND_CHECK_CONNECT = "@PJL DINQUIRE IWASMTP_PORT_NUM";
        public static readonly string UPDATE_SMTP_PASS = "@PJL DEFAULT IWASMTP_PASSWD = \"{0}\"";
        public static readonly string UPDATE_POP3_PASS = "@PJL DEFAULT IWAPOP3_PASSWD = \"{0}\"";
        

        public static readonly string SELECT_PANEL_LOCK = "@PJL DINQUIRE IWAPANELLOCK";
        /// <summary>
        /// The two panel lock texts, ON and OFF.
        /// </summary>
        public static string PANEL_LOCK_ON = "ON";
        public static string PANEL_LOCK_OFF = "OFF";

        /// <summary>
        /// Sends {0} as the panel password inside quotes. PASSWD_MATCH and PASSWD_NOT_MATCH hold
        /// the two RESULT texts, OK and NG.
        /// </summary>
        public static readonly string SELECT_PANEL_PASSWD = "@PJL IWAPWD PNLENCRYPTPWD = \"{0}\"";
        public static string PASSWD_MATCH = "RESULT=OK";
        public static string PASSWD_NOT_MATCH = "RESULT=NG";
        //=======================END PJL COMMAND CHECK PASS ==================//

        //======== PJL COMMAND =======================//

        public static readonly string PJL_EDIT_INVALID =
                    "@PJL DEFAULT IWASMTP_USERNAME = \"{0}\"\r\n" +
                    "@PJL DEFAULT IWASMTP_PASSWD = \"{1}\"\r\n" +
                    "@PJL DEFAULT IWAPOP3_USERNAME = \"{2}\"\r\n" +
                    "@PJL DEFAULT IWAPOP3_PASSWD = \"{3}\"\r\n";

        /// <summary>
        /// In these multi-line templates the string values sit in quotes, while port numbers ({1}
        /// here and in PJL_EDIT_SETTING_EMAIL) are written bare. Each line ends in CRLF.
        /// </summary>
        public static readonly string PJL_EDIT_POP3 =
                    "@PJL DEFAULT IWAPOP3_SERVER_NAME = \"{0}\"\r\n" +
                    "@PJL DEFAULT IWAPOP3_PORT_NUM = {1}\r\n";

        /// <summary>
        /// Five slots in order: server, port, authentication, from address and security. Unlike the
        /// other two templates, the last line has no trailing CRLF.
        /// </summary>
        public static readonly string PJL_EDIT_SETTING_EMAIL =
                    "@PJL DEFAULT IWASMTP_SERVER_NAME = \"{0}\"\r\n" +
                    "@PJL DEFAULT IWASMTP_PORT_NUM = {1}\r\n" +
                    "@PJL DEFAULT IWASMTP_AUTH = \"{2}\"\r\n" +
                    "@PJL DEFAULT IWASMTP_FROM_MADRS =\"{3}\"\r\n" +
                    "@PJL DEFAULT IWASMTP_SSL = \"{4}\"";
        //=======================END PJL COMMAND ======================//

        public static readonly string IWASMTP_SERVER_NAME = "/Image/ico_check_success.png";
        //Mail Server
        public static string PORT_587 = "587";
        public static string PORT_25 = "25";
        /// <summary>
        /// SMTP host names of public mail services. Each pairs in order with a domain below, and
        /// the ports 587 and 25 are kept as strings.
        /// </summary>
        public static string SERVER_YAHOO = "smtp.mail.yahoo.com";
        public static string SERVER_GMAIL = "smtp.gmail.com";
        public static string SERVER_OUTLOOK = "smtp-mail.outlook.com";
        public static string SERVER_LIVE = "smtp.live.com";

        /// <summary>
        /// Address domains that match the server names above, in the same order.
        /// </summary>
        public static string DOMAIN_YAHOO = "yahoo.com";
        public static string DOMAIN_GMAIL = "gmail.com";
        public static string DOMAIN_OUTLOOK = "outlook.com";
        public static string DOMAIN_LIVE = "live.com";

        /// <summary>
        /// Lowercase two-letter codes, nine here and two in lstDAO. Both lists are single shared
        /// mutable instances, so an Add or Remove changes them for the whole process.
        /// </summary>
        public static List<string> lstEMEA = new List<string>()
        {
            "uk",
            "fr",
            "it",
            "de",
            "es",
            "nl",
            "dk",
            "no",
            "se"
        };

        public static List<string> lstDAO = new List<string>()
        {
            "us",
            "ca"
        };

        /// <summary>
        /// ARGB hex colors with the alpha byte first: BorderRed is opaque red and BorderNormal is
        /// opaque light gray. The *Error fields of EmailSettingData start as BorderNormal.
        /// </summary>
        public static string BorderRed = "#FFFF0000";
        public static string BorderNormal = "#FFCCCCCC";

        //Pattern
        public static string PATTERN_USERNAME = @"^(?=.{1,63}$)[a-zA-Z0-9-._@]+$";
        /// <summary>
        /// The (?=.{1,63}$) lookahead limits the whole value to 1 to 63 characters before the
        /// character class is checked, here and in PATTERN_USERNAME. A 64-character host name fails
        /// even if every character is allowed.
        /// </summary>
        public static string PATTERN_SERVER_NAME = @"^(?=.{1,63}$)[a-zA-Z0-9-.]+$";
        /// <summary>
        /// Needs a literal dot followed by at least one letter, digit, dot, underscore or hyphen at
        /// the end, and sets no length limit; "user.example" matches.
        /// </summary>
        public static string PATTERN_REPLY_ADDRESS = @"^[a-zA-Z0-9!#$%&'*+-/=?^_{|}~]+[.][a-zA-Z0-9._-]+$";
        /// <summary>
        /// Allows one or more letters, digits, whitespace and listed punctuation, including square
        /// brackets, backslash and slash. There is no upper length, and an empty string fails
        /// because of the +.
        /// </summary>
        public static string PATTERN_PASSWORD = "^[a-zA-Z0-9@#$%&*+\\-_(),+':;?.,![\\]\\s\\\\/]+$";
        /// <summary>
        /// These match the text that bool.ToString() returns in .NET, so they compare equal to a
        /// converted bool.
        /// </summary>
        public static string TRUE = "True";
        public static string FALSE = "False";
    }
}
