/*
 * Shared string constants: log line formats and log file naming pieces, settings and data file
 * names, ini section and key names, URL scheme prefixes, and the characters treated as unusable in
 * generated names.
 */
namespace TORDETEC.Common
{
    public class Constant
    {
        // Short Messages
        public readonly static string LOG_FILE_TYPE = ".txt";
        public readonly static string LOG_SPACE = "   ";
        public readonly static string LOG_NEW_LINE = "\r\n";
        public readonly static string LOG_SEPERATE = "_";
        public readonly static string LOG_PLUGIN = "TORDETECLogfile";
        public readonly static string LOG_FORMAT_MESSAGE = "{0}/{1}/{2}/Line {3}";
        /// <summary>
        /// Unlike the readonly entries around it, this field can be reassigned at runtime, and
        /// every later use sees the new format.
        /// </summary>
        public static string FORMAT_DATETIME = "yyyyMMdd";
        /// <summary>
        /// Each of these four prefixes takes a single argument for string.Format.
        /// </summary>
        public readonly static string LOG_ERROR = "ERROR: {0}";
        public readonly static string LOG_DEBUG = "DEBUG: {0}";
        public readonly static string LOG_INFO = "INFO: {0}";
        public readonly static string LOG_WARNING = "WARNING: {0}";
        public readonly static string USER_SETTINGS_FILE = "UserSetting.xml";
        public readonly static string DEFAULT_SCAN_SETTINGS_FILE = "ScanDefault.xml";
        public readonly static string APP_SETTINGS_FILE = "setting.ini";
        public readonly static string APP_SETTINGS_CURRENT_PRINTER = "CurrentPrinter";
        /// <summary>
        /// These hold the same text as AppSetting.initialSectionVersion and initialSectionGeneral,
        /// so either pair names the same ini sections.
        /// </summary>
        public readonly static string APP_SETTINGS_LATEST_VERSION = "LatestVersion";
        public readonly static string APP_SETTINGS_GENERAL = "General";
        public readonly static string APP_SETTINGS_DEFAULT = "Default";
        public readonly static string APP_SETTINGS_COMMONUPDATE = "CommonUpdate";
        public readonly static string APP_SETTINGS_PRINTER201 = "Dell MFP H515w";
        public readonly static string APP_SETTINGS_PRINTER212 = "Docu Color MFC printer 212";
        public readonly static string PRINTER_STATUS_UPDATE_DURATION = "PrinterStatusUpdateDuration";
        public readonly static string PRINTER_STATUS_TIMER_CHECK = "PrinterStatusTimerCheck";
        public readonly static string SETTING_ALERT_WHEN_PRINTER_ERROR = "SettingAlertWhenPrinterError";
        public readonly static string SETTING_AUTOMATICALLY_CHECK_FOR_UPDATE = "SettingAutomaticallyCheckForUpdate";
        public readonly static string COMMUNITY_NAME = "CommunityName";
        public readonly static string NOTIFY = "NotifyWhenFirmwareUpdateAvailable";

        /// <summary>
        /// Scheme prefixes placed before a host; for IPv6 hosts, GetIPTypeUrl.GetIpTypeUrl supplies
        /// the bracketed form a URL needs.
        /// </summary>
        public readonly static string HTTP = "http://";
        public readonly static string HTTPS = "https://";

        public const string STR_IS_SUPPORTED = "IsSupported";

        public const string MYPRINTER_CONNECT_USB = "USB";
        public const string ADMIN = "admin";

        /// <summary>
        /// Can be passed to the array overload of Utilities.ReplaceSpecialCharacter. It also lists
        /// "_", which the two-argument overload leaves alone. The array itself is not readonly, so
        /// its entries can be changed at runtime.
        /// </summary>
        public static string[] SPECIAL_CHARACTER = new string[] { @"\", @"/", @":", @"*", @"?", "\"", @"<", @">", @"|", @"_" };
        public readonly static string MINUS_CHARACTER = "-";
    }

}
