/*
 * Holds the texts the plugin writes through LogCtrl. Entries with {0} or {1} are composite format
 * strings to be filled by string.Format before logging. The caller must pass at least as many
 * arguments as the highest placeholder number plus one, or string.Format throws a FormatException.
 * Most entries begin with a slash-separated prefix.
 */
namespace TORDETEC.Common
{
    public class LogMessage
    {
        /// <summary>
        /// The constructor does nothing; all members are static, so no instance is needed.
        /// </summary>
        public LogMessage()
        {

        }

        public static readonly string TIME_PROC = "/TimerProc/Time download={0}";
        public static readonly string TIME_PROC_CANCEL = "/TimerProc/Cancel download";
        public static readonly string DISPLAY_ARERT_LIST = "/DisplayArertListDate/Display controller ={0}";

        public static readonly string EVENT_BACKUP = "/BackupResore/EventBackup/Start thread backup";
        /// <summary>
        /// Takes two arguments, filled in order into {0} and {1}.
        /// </summary>
        public static readonly string DISPLAY_DIALOG_INPUT_PASS = "/BackupResore/DisplayDialogInputPass/InitFirstData = {0}, cert_bSavePass= {1}";

        public static readonly string THREAD_BACKUP_RETURN = "/BackupResore/ThreadBackup/return thread";
        
        public static readonly string DOWNLOAD_FILE_START = "BackupResore/DownloadFile/Start download file backup";
        public static readonly string DOWNLOAD_FILE_FAILED = "BackupResore/DownloadFile/Download file backup failed. Error= {0}";
        public static readonly string DOWNLOAD_FILE_ERROR_USER = "BackupResore/DownloadFile/Show form input user. Error= {0}";
        public static readonly string DOWNLOAD_FILE_JOIN_THREAD = "BackupResore/DownloadFile/Join download.";

        public static readonly string DOWNLOAD_FILE_CANCEL = "BackupResore/DownloadFile/Cancel download.";

        public static readonly string INIT_DATA = "/BackupResoreCtrl/InitData/data folder= {0}";

        public static readonly string INIT_SETTINGS = "Plugin init app settings fail. Message = {0}";

        public static readonly string INIT_MODE = "Plugin init app settings fail. Mode = {0}";

        public static readonly string INIT_DEVICE_UNIQUE_ID = "Plugin get DeviceUniqueID fail. Step = {0}";

        public static readonly string INIT_LOCALIZE = "Plugin init localize fail";
    }
}
