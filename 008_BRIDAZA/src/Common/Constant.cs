/*
 * Shared static constants: log text pieces, PJL command templates sent to the device, display
 * labels paired with device tokens for mail authentication and TLS modes, mail provider hosts and
 * ports, country code groups, border colours and input validation patterns. All members are
 * static, so every caller shares one copy. Some fields are const or readonly, but others are plain
 * static fields or mutable lists that any code can reassign or change at run time. Templates carry
 * {n} placeholders for composite formatting, so the number of arguments supplied must reach the
 * highest index used.
 */
using System.Collections.Generic;
using System.Windows;

namespace BRIDAZA.Common
{
    public class Constant
    {
        /// <summary>
        /// Connection mode tokens. "NetWork" keeps its mixed casing, so an exact string comparison
        /// against "Network" would not match.
        /// </summary>
        public const string MODE_CONNECT_USB = "USB";
        public const string MODE_CONNECT_NETWORK = "NetWork";

        /// <summary>
        /// Constant for LogCtrl
        /// </summary>
        public static readonly string LOG_FILE_TYPE = ".txt";
        /// <summary>
        /// Three spaces used as a field separator and a CR LF pair used as a line end in log text.
        /// </summary>
        public static readonly string LOG_SPACE = "   ";
        public static readonly string LOG_NEW_LINE = "\r\n";
        public static readonly string LOG_SEPERATE = "_";
        public static readonly string LOG_PLUGIN = "TORDETECLogfile";
        public static readonly string LOG_FORMAT_MESSAGE = "{0}/{1}/{2}/Line {3}";

        /// <summary>
        /// Custom date pattern that gives eight digits: year, then month, then day. Unlike the
        /// readonly fields around it, this field can be reassigned.
        /// </summary>
        public static string FORMAT_DATETIME = "yyyyMMdd";
        /// <summary>
        /// Level prefixes with one placeholder each; string.Format(LOG_ERROR, "x") yields "ERROR:
        /// x".
        /// </summary>
        public static readonly string LOG_ERROR = "ERROR: {0}";
        public static readonly string LOG_DEBUG = "DEBUG: {0}";
        public static readonly string LOG_INFO = "INFO: {0}";
        public static readonly string LOG_WARNING = "WARNING: {0}";

        /// <summary>
        /// Key bytes for the BlowFish instance in ScanPassword, which both decrypts the stored
        /// password for display and encrypts the new one, so a value stored under one key cannot be
        /// read back with another.
        /// </summary>
        public static byte[] KeyBlowFish = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Display labels for the authentication choices. Each pairs by name with a device token
        /// below: POP_PLAIN_VALUE with POP_PLAIN, SMTP_CRAM_VALUE with SMTP_CRAM, and INVALID_VALUE
        /// with INVALID.
        /// </summary>
        public static readonly string INVALID_VALUE = "Invalid";
        public static readonly string POP_PLAIN_VALUE = "POP before SMTP (Plain)";
        public static readonly string POP_APOP_VALUE = "POP before SMTP (APOP)";
        public static readonly string SMTP_PLAIN_VALUE = "SMTP Auth (Plain)";
        public static readonly string SMTP_LOGIN_VALUE = "SMTP Auth (Login)";
        public static readonly string SMTP_CRAM_VALUE = "SMTP Auth (CRAM-MD5)";
        public static readonly string SMTP_AUTO_VALUE = "SMTP Auth (AUTO)";

        public static readonly string INVALID = "NO";

        public static readonly string POP_PLAIN = "POPBEFORESMTPPLAIN";
        public static readonly string POP_APOP = "POPBEFORESMTPAPOP";
        public static readonly string SMTP_PLAIN = "PLAIN";
        public static readonly string SMTP_LOGIN = "LOGIN";
        public static readonly string SMTP_CRAM = "CRAMMD5";
        public static readonly string SMTP_AUTO = "AUTO";

        /// <summary>
        /// In the TLS group the naming is reversed: the unsuffixed fields hold the labels and the
        /// _VALUE fields hold the device tokens. For example, STARTTLS shows "StartTLS" while
        /// STARTTLS_VALUE is "ONSTARTTLSREQ".
        /// </summary>
        public static readonly string DISABLE = "Disable";
        public static readonly string STARTTLS_IF_AVAI = "StartTLS (If Avaiable)";
        public static readonly string STARTTLS = "StartTLS";
        public static readonly string SSL = "SSL/TLS";

        public static readonly string DISABLE_VALUE = "OFF";
        public static readonly string STARTTLS_IF_AVAI_VALUE = "ONSTARTTLSIFAVAILABLE";
        public static readonly string STARTTLS_VALUE = "ONSTARTTLSREQ";
        public static readonly string SSL_VALUE = "ON";

        /// <summary>
        /// Path image success, fail
        /// </summary>
        public static readonly string IMG_SUCCESS = "/Image/ico_check_success.png";
        public static readonly string IMG_ERROR = "/Image/Error_Dialog.png";


        /// <summary>
        /// PJL DINQUIRE queries each read the device's stored default for one variable.
        /// PJL_EDIT_SETTING_EMAIL below writes the same eleven variables back as CR LF separated
        /// DEFAULT commands with placeholders {0} to {10}; the two port values {1} and {6} are left
        /// unquoted and the rest are quoted.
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
        /// The connection check reuses the SMTP port query; its text is identical to
        /// SELECT_IWASMTP_PORT_NUM.
        /// </summary>
        public static readonly string COMMAND_CHECK_CONNECT = "@PJL DINQUIRE IWASMTP_PORT_NUM";

        public static readonly string UPDATE_SMTP_PASS = @"@PJL DEFAULT IWASMTP_PASSWD = ""{0}""";
        public static readonly string UPDATE_POP3_PASS = @"@PJL DEFAULT IWAPOP3_PASSWD = ""{0}""";
        public static readonly string SELECT_PANEL_LOCK = "@PJL DINQUIRE IWAPANELLOCK";
        public static string PANEL_LOCK_ON = "ON";
        public static string PANEL_LOCK_OFF = "OFF";
        public static readonly string SELECT_PANEL_PASSWD = @"@PJL IWAPWD PNLENCRYPTPWD = ""{0}""";
        /// <summary>
        /// Reply texts that tell an accepted panel password apart from a rejected one.
        /// </summary>
        public static string PASSWD_MATCH = "RESULT=OK";
        public static string PASSWD_NOT_MATCH = "RESULT=NG";

        /// <summary>
        /// Send PJL command for setting mail
        /// </summary>
        public static readonly string PJL_EDIT_SETTING_EMAIL = "@PJL DEFAULT IWASMTP_SERVER_NAME = \"{0}\"\r\n" +
                                                               "@PJL DEFAULT IWASMTP_PORT_NUM = {1}\r\n" +
                                                               "@PJL DEFAULT IWASMTP_AUTH = \"{2}\"\r\n" +
                                                               "@PJL DEFAULT IWASMTP_USERNAME = \"{3}\"\r\n" +
                                                               "@PJL DEFAULT IWASMTP_PASSWD = \"{4}\"\r\n" +
                                                               "@PJL DEFAULT IWAPOP3_SERVER_NAME = \"{5}\"\r\n" +
                                                               "@PJL DEFAULT IWAPOP3_PORT_NUM = {6}\r\n" +
                                                               "@PJL DEFAULT IWAPOP3_USERNAME = \"{7}\"\r\n" +
                                                               "@PJL DEFAULT IWAPOP3_PASSWD = \"{8}\"\r\n" +
                                                               "@PJL DEFAULT IWASMTP_FROM_MADRS =\"{9}\"\r\n" +
                                                               "@PJL DEFAULT IWASMTP_SSL = \"{10}\"";


        public static readonly string IWASMTP_SERVER_NAME = "/Image/ico_check_success.png";

        
        /// <summary>
        /// Port using for connecting
        /// </summary>
        /// <remarks>There are two port 587 & port 25</remarks>
        public static string PORT_587 = "587";
        /// <summary>
        /// Ports are held as strings, not numbers.
        /// </summary>
        public static string PORT_25 = "25";

        /// <summary>
        /// Server using with diffrence email
        /// </summary>
        public static string SERVER_YAHOO = "smtp.mail.yahoo.com";
        /// <summary>
        /// Each SERVER_ host pairs by name with a DOMAIN_ entry below.
        /// </summary>
        public static string SERVER_GMAIL = "smtp.gmail.com";
        public static string SERVER_OUTLOOK = "smtp-mail.outlook.com";
        public static string SERVER_LIVE = "smtp.live.com";

        /// <summary>
        /// Email to automatic provide server address and port number
        /// </summary>
        public static string DOMAIN_YAHOO = "yahoo.com";
        public static string DOMAIN_GMAIL = "gmail.com";
        public static string DOMAIN_OUTLOOK = "outlook.com";
        public static string DOMAIN_LIVE = "live.com";

        /// <summary>
        /// EMEA, POP & APOP, number port
        /// </summary>
        public static List<string> lstEMEA = new List<string>() { "uk", "fr", "it", "de", "es", "nl", "dk", "no", "se" };

        /// <summary>
        /// DAO, SMTP & POP port
        /// </summary>
        public static List<string> lstDAO = new List<string>() { "us", "ca" };

        /// <summary>
        /// Boder with over 65 character
        /// </summary>
        public static string BorderRed = "#FFFF0000";
        /// <summary>
        /// Colours in #AARRGGBB form at full opacity: pure red and a light grey.
        /// </summary>
        public static string BorderNormal = "#FFCCCCCC";

        /// <summary>
        /// Anchored patterns whose lookahead caps the whole input at 1 to 63 characters. A
        /// 64-character name fails even when every character is in the allowed set.
        /// </summary>
        public static string PATTERN_USERNAME = "^(?=.{1,63}$)[a-zA-Z0-9-._@]+$";
        public static string PATTERN_SERVER_NAME = "^(?=.{1,63}$)[a-zA-Z0-9-.]+$";
        /// <summary>
        /// No length cap here. The pattern needs at least one allowed character, a literal dot,
        /// then further characters up to the end, so "a.b" matches and "ab" fails.
        /// </summary>
        public static string PATTERN_REPLY_ADDRESS = "^[a-zA-Z0-9!#$%&'*+-/=?^_{|}~]+[.][a-zA-Z0-9._-]+$";
        
        /// <summary>
        /// These match bool.ToString() output, so comparisons against them are case-sensitive text
        /// matches.
        /// </summary>
        public static string TRUE = "True";
        public static string FALSE = "False";
    }
}
