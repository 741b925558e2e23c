/*
 * Loads the application's settings at startup. An encoded ini beside the plugin is decoded into a
 * time-stamped scratch folder under the local application-data folder, moved into the
 * per-application data folder, read into the static fields and the gAppSetting record, and then
 * deleted. InitSetting must succeed before gsLogFile, gsAppDataFolder, gsDataBkup,
 * gsDefaultUsername or the gAppSetting limits and timeouts hold usable values. The remaining
 * members are fixed file names, formats, ini section and key names, and size limits shared with
 * other code.
 */
using TORDETEC.Common;
using System;
using System.Windows;

namespace TORDETEC
{
    public static class AppSetting
    {
        public const String _SETTING_FILE = "AppManager.ini";
        public const String _SETTING_TEMP_FILE = "AppManagerTmp.ini";
        public const string stringDateFormatforFolder = "yy_MM_dd HH_mm_ss";
        public const string stringDateFormatforDisplay = "yyyy/MM/dd HH:mm";
        public const string BackupDataFile = "BackupData.data";
        /// <summary>
        /// Source of the encoded settings; InitSetting decodes it and never writes to it.
        /// </summary>
        public static string gAppSettingFileEncode = System.IO.Path.Combine(Plugin.Path, _SETTING_FILE);
        /// <summary>
        /// Starts out pointing beside the plugin. InitSetting repoints it to the plain-text copy
        /// inside gsAppDataFolder and deletes that copy before returning.
        /// </summary>
        public static string gAppSettingFile = System.IO.Path.Combine(Plugin.Path, _SETTING_TEMP_FILE);
        public const int accessURLTimeout = 300000;//5 min
        public const int MIB_MAX_STRING_SIZE = 3000;

        public const int _MAX_SETTING_SIZE = 512;
        public const int DEFAULT_LANG_CODE = 1033;
        public static string gAppLocalFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        public static string gAppLocalFolderIniTmpPath = string.Empty;
        public static string gAppLocalFileIniTmpPath = string.Empty;
        public static APP_SETTING gAppSetting = new APP_SETTING();

        public static string initialSectionVersion = "LatestVersion";
        public static string initialSectionGeneral = "General";
        public static string initialKeyTimeoutBkup = "TimeoutAccessBackupFile";
        public static string initialKeyTimeoutRestore = "TimeoutAccessRestore";
        public static string initialKeyAppDataFolder = "AppDataFolder";
        public static string initialKeyDefaultUsername = "DefaultUsername";
        public static string initialKeyMaxBkupFile = "MaxNum_BackupEachPrinter";
        public static string initialKeyMaxDeviceBackuped = "MaxNum_DeviceBackuped";
        public static string initialKeyAppLoggerFileName = "LogFileName";
        /// <summary>
        /// 524,288,000 bytes, a value in the form Utilities.CheckFreeDisk takes as its requireSpace
        /// argument.
        /// </summary>
        public const long requireSpace = 500 * 1024 * 1024;//= 1/2 gb        
        public const string PRINTER_INFO_DATA_BACKUP = "data0006.bin";
        public const string fwFileName = "firmware.txt";

        public static string gsLogFile;
        public static string gsLogFolder = "Log";
        public static string gsDataBkup;
        public static string gsAppDataFolder;
        private static string BKupDataFileName { get; set; }
        public static string gsDefaultUsername;

        public static bool InitSetting(string appDataFolder, out string log)
        {
            log = string.Empty;
            string strNumber;
            int result;
            try
            {
                // The time-stamped name keeps this scratch folder apart from other runs; the
                // finally block removes the whole folder.
                gAppLocalFolderIniTmpPath = System.IO.Path.Combine(gAppLocalFolder, System.DateTime.Now.ToString("yyyyMMddhhmmss"));
                System.IO.Directory.CreateDirectory(gAppLocalFolderIniTmpPath);
                if (System.IO.Directory.Exists(gAppLocalFolderIniTmpPath))
                {
                    gAppLocalFileIniTmpPath = System.IO.Path.Combine(gAppLocalFolderIniTmpPath, _SETTING_TEMP_FILE);
                    // A result of 0 is only logged here. The existence check below decides whether
                    // to go on, and it returns false if no decoded file appeared.
                    result = NativeMethods.DecodeXMLFile(gAppSettingFileEncode, gAppLocalFileIniTmpPath);
                    if(result == 0)
                    {
                        log = "Decode ini file fail" + gAppLocalFileIniTmpPath;
                    }
                }
                if (!System.IO.File.Exists(gAppLocalFileIniTmpPath))
                {
                    log = "Do not exist temp ini path =" + gAppLocalFileIniTmpPath;
                    return false;
                }

                // The folder is LocalApplicationData, then the caller's appDataFolder, then the
                // AppDataFolder value from the decoded ini. Path.Combine drops earlier parts when
                // a later one is an absolute path.
                gsAppDataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appDataFolder, IniSetting.GetSetting(initialSectionGeneral, initialKeyAppDataFolder, gAppLocalFileIniTmpPath));
                if (!System.IO.Directory.Exists(gsAppDataFolder))
                {
                    System.IO.Directory.CreateDirectory(gsAppDataFolder);
                }

                if (string.IsNullOrEmpty(gsAppDataFolder))
                {
                    log = "Do not exist temp AppdataFolder path=" + gsAppDataFolder;
                    return false;
                }

                gAppSettingFile = System.IO.Path.Combine(gsAppDataFolder, _SETTING_TEMP_FILE);
                // When a copy already exists at the destination, it is kept and read instead of
                // the freshly decoded one. The temp file then goes away with its folder in the
                // finally block.
                if (!System.IO.File.Exists(gAppSettingFile))
                {
                    System.IO.File.Move(gAppLocalFileIniTmpPath, gAppSettingFile);
                    log = "move temp file to path=" + gsAppDataFolder;
                }

                if (!System.IO.File.Exists(gAppSettingFile))
                {
                    log = "Do not exist gAppSettingFile path="  + gsAppDataFolder;
                    return false;
                }

                // The log file name is the only ini value whose absence stops initialization.
                gsLogFile = IniSetting.GetSetting(initialSectionGeneral, initialKeyAppLoggerFileName, gAppSettingFile);
                if (string.IsNullOrEmpty(gsLogFile))
                {
                    log = "Do not exist gsLogFile";
                    return false;
                }

                gsDataBkup = System.IO.Path.Combine(gsAppDataFolder, "Bkup");
                if (string.IsNullOrEmpty(gsDataBkup))
                {
                    log = "Do not exist gsDataBkup";
                    return false;
                }

                strNumber = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutBkup, gAppSettingFile);
                // When a value is missing or not a number, TryParse writes 0 into the target
                // field. Each of these four settings therefore falls back to 0 rather than
                // failing.
                Int32.TryParse(strNumber.Trim(), out gAppSetting.accessBkupFileTimeout);

                strNumber = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutRestore, gAppSettingFile);
                Int32.TryParse(strNumber.Trim(), out gAppSetting.accessRestoreTimeout);

                strNumber = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxBkupFile, gAppSettingFile);
                Int32.TryParse(strNumber.Trim(), out gAppSetting.bMaxNum_BackupPrinter);

                strNumber = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxDeviceBackuped, gAppSettingFile);
                Int32.TryParse(strNumber.Trim(), out gAppSetting.bMaxNum_BackupDevice);

                gsDefaultUsername = IniSetting.GetSetting(initialSectionGeneral, initialKeyDefaultUsername, gAppSettingFile);

            }
            catch (Exception ex)
            {
                // Any exception, including one from the folder creation, the file move or the ini
                // reads, ends with false and its message in log; the finally block still runs.
                log = ex.Message;
                LogCtrl.WritelogError(ex);
                return false;
            }
            finally
            {
                // This runs on success and failure alike, so the decoded settings exist on disk
                // only during this call. If the method stops before gAppSettingFile is repointed,
                // the file checked here is the one beside the plugin.
                if (System.IO.File.Exists(gAppSettingFile))
                    System.IO.File.Delete(gAppSettingFile);

                if(System.IO.Directory.Exists(gAppLocalFolderIniTmpPath))
                    System.IO.Directory.Delete(gAppLocalFolderIniTmpPath, true);
            }
            return true;
        }

    }
}
