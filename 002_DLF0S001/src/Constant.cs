namespace DLF0S001
{
    /// <summary>
    /// Values shared across the program. Const fields are copied into calling code at compile time,
    /// so changing one needs dependent code rebuilt. EQ to GTEQ must stay const because
    /// EvaluateInclude uses them as switch labels. GetCurrentVersion compares Software.GetVersion
    /// against VersionKey, FileVersion, PrinterDriverVersion and CheckModule case-sensitively.
    /// FILE_EXE is matched with Contains against a lower-cased extension, so it must stay lower
    /// case. Static fields not marked readonly can be reassigned at run time.
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// Constant equal
        /// </summary>
        public const string EQ = "eq";

        /// <summary>
        /// Constant less
        /// </summary>
        public const string LT = "lt";

        /// <summary>
        /// Constant lesseq
        /// </summary>
        public const string LTEQ = "lteq";

        /// <summary>
        /// Constant greater
        /// </summary>
        public const string GT = "gt";

        /// <summary>
        /// Constant greatereq
        /// </summary>
        public const string GTEQ = "gteq";

        /// <summary>
        /// Constant usb
        /// </summary>
        public const string MYPRINTER_CONNECT_USB = "USB";

        /// <summary>
        /// Constant network
        /// </summary>
        public const string MYPRINTER_CONNECT_NETWORK = "TCP_IP";

        /// <summary>
        /// Constant wsd
        /// </summary>
        public const string MYPRINTER_CONNECT_WSD = "WSD";

        /// <summary>
        /// Constant other
        /// </summary>
        public const string MYPRINTER_CONNECT_OTHER = "Other";

        /// <summary>
        /// Constant HostBame
        /// </summary>
        public const string MYPRINTER_VALUE_HOSTNAME = "HostName";

        /// <summary>
        /// Constant IPAddress
        /// </summary>
        public const string MYPRINTER_VALUE_IPADDRESS = "IPAddress";

        /// <summary>
        /// Constant query
        /// </summary>
        public const string MYPRINTER_SELECT_PNPENTITY = "Select * From Win32_PnPEntity";

        //Find 32 bit version
        /// <summary>
        /// Constant 32 bit version
        /// </summary>
        public const string RegistryKeyRoot32 = @"SOFTWARE\Torritix\Torritix Printer Hub\SW DLL\";

        //Find 64 bit version
        /// <summary>
        /// Constant 64 bit version
        /// </summary>
        public const string RegistryKeyRoot64 = @"SOFTWARE\Wow6432Node\Torritix\Torritix Printer Hub\SW DLL\";

        /// <summary>
        /// Constant registry dll table
        /// </summary>
        public const string RegistryDllTable = @"SOFTWARE\Torritix\Torritix Printer Hub\SW DLL\DLL table";

        /// <summary>
        /// Constant dll table
        /// </summary>
        public const string DllTable = "DLL table";

        /// <summary>
        /// Constant top reference
        /// </summary>
        public const string TopReferenceUrl = "TopReferenceURL";

        /// <summary>
        /// Constant defaultname
        /// </summary>
        public const string DefaultName = "DefaultName";

        /// <summary>
        /// Constant description
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Constant getversion
        /// </summary>
        public const string GetVersion = "GetVersion";

        /// <summary>
        /// Constant moduleid
        /// </summary>
        public const string ModuleId = "ModuleID";

        /// <summary>
        /// Constant startup
        /// </summary>
        public const string StartUp = "StartUp";

        /// <summary>
        /// Constant versionkey
        /// </summary>
        public const string VersionKey = "VersionKey";

        /// <summary>
        /// Constant porttype
        /// </summary>
        public const string PortType = "PortType";

        /// <summary>
        /// Constant drivename
        /// </summary>
        public const string DriverName = "DriverName";

        /// <summary>
        /// Constant localizename
        /// </summary>
        public const string LocalizedName = "LocalizedName";

        /// <summary>
        /// Constant launch
        /// </summary>
        public const string Launch = "Launch";

        /// <summary>
        /// Constant packagename
        /// </summary>
        public const string PackageName = "PackageName";

        /// <summary>
        /// Constant swname
        /// </summary>
        public const string SwName = "SWName";

        /// <summary>
        /// Constant printermodels
        /// </summary>
        public const string PrinterModels = "PrinterModels";

        /// <summary>
        /// Used by StartProcess for dlact.exe. Wrapping the argument in double quotes keeps one
        /// that contains spaces as a single argument.
        /// </summary>
        public static readonly string FORMAT_ARGUMENTS = "\"{0}\"";

        /// <summary>
        ///  constant model string
        /// </summary>
        public static string Model = "$$model$$";
        /// <summary>
        /// constant printer string
        /// </summary>
        public static string Printer = "$$printer$$";
        /// <summary>
        /// constant scanner string
        /// </summary>
        public static string Scanner = " $$scanner$$";
        /// <summary>
        /// constant driver string
        /// </summary>
        public static string Driver = "$$driver$$";
        /// <summary>
        /// constant port
        /// </summary>
        public static string Port = "$$port$$";
        /// <summary>
        /// constant portname
        /// </summary>
        public static string PortConfigTool = "$$portname$$";
        /// <summary>
        /// constant address
        /// </summary>
        public static string Address = "$$address$$";
        /// <summary>
        /// constant extendexe
        /// </summary>
        public static string ExtensionExe = ".exe";
        /// <summary>
        /// constant file version
        /// </summary>
        public static string FileVersion = "FileVersion";
        /// <summary>
        /// constant printer driver version
        /// </summary>
        public static string PrinterDriverVersion = "PrinterDriverVersion";
        /// <summary>
        /// constant check module
        /// </summary>
        public static string CheckModule = "CheckModule";
        /// <summary>
        /// constant log error
        /// </summary>
        public static readonly string LOG_ERROR = "ERROR: {0}";
        /// <summary>
        /// constant log debug
        /// </summary>
        public static readonly string LOG_DEBUG = "DEBUG: {0}";
        /// <summary>
        /// constant log infomation
        /// </summary>
        public static readonly string LOG_INFO = "INFO: {0}";
        /// <summary>
        /// constant log warning
        /// </summary>
        public static readonly string LOG_WARNING = "WARNING: {0}";
        /// <summary>
        /// constant temp folder log
        /// </summary>
        public static string DATA_TEMP_FOLDER_LOG = @"Log\";
        /// <summary>
        /// constant DateTime
        /// </summary>
        public static string FORMAT_DATETIME = "yyyyMMdd";
        /// <summary>
        /// constant file type .txt
        /// </summary>
        public static readonly string LOG_FILE_TYPE = ".txt";
        /// <summary>
        /// constant char space
        /// </summary>
        public static readonly string LOG_SPACE = "   ";
        /// <summary>
        /// constant New line
        /// </summary>
        public static readonly string LOG_NEW_LINE = "\r\n";
        /// <summary>
        /// constant char seperate
        /// </summary>
        public static readonly string LOG_SEPERATE = "_";
        /// <summary>
        /// constant log file name prefix
        /// </summary>
        public static readonly string LOG_DASH = "DPHLogfile";
        /// <summary>
        /// constant {0}/{1}/{2}/Line {3}
        /// </summary>
        public static readonly string LOG_FORMAT_MESSAGE = "{0}/{1}/{2}/Line {3}";
        /// <summary>
        /// constant runas
        /// </summary>
        public static string RUNAS = "runas";
        /// <summary>
        /// constant exe
        /// </summary>
        public static string FILE_EXE = "exe";
        /// <summary>
        /// constant auto
        /// </summary>
        public static string FILE_ARGUMENTS = "/auto ";
    }
}
