/*
 * Loads the application's settings at startup into static fields that the rest of the program
 * reads. InitSetting takes one of two routes. In debug mode it reads a plain INI file beside the
 * executable. Otherwise it decodes the encoded settings and printer-identifier files into a
 * temporary folder, moves them into a per-application folder under local application data, and
 * reads them there through IniSetting. It then builds the working folder paths, fills gAppSetting
 * and deletes the decoded settings file outside debug mode. Last, it assigns TheFile, which parses
 * the printer-identifier file into ListPrinterIdentifier before that file is deleted, so
 * InitSetting must succeed before any of these fields are used.
 */
using ClonerMetro.Common;
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;

using System.Windows.Forms;
using System.Security.Cryptography;

namespace ClonerMetro
{
	public static class AppSetting
	{
		public const string _SETTING_FILE = "ClonerSetting.ini";
		public const string _SETTING_TEMP_FILE = "ClonerSettingTmp.ini";
		public const string _SETTING_PRINTER_IDENTIFIRE = "PrinterIndentifire.ini";
		public const string _SETTING_TEMP_PRINTER_IDENTIFIRE = "PrinterIndentifireTmp.ini";
		public const string _SETTING_FILE_DEBUG = "ClonerSettingDebug.ini";
		public const string _PROXY_SETTING_FILE = "Proxy.ini";
        public static string PRINTER_INFO_FILE_PATH = "/data/";
        public static string PRINTER_INFO_PRINTER_SETTING = "data0001.bin";
        public static string PRINTER_INFO_COLOR_TRACK = "data0002.bin";
        public static string PRINTER_INFO_ADDRESS_BOOK = "data0003.bin";
        public static string PRINTER_INFO_WIDGET_APP = "data0004.bin";
        public static string PRINTER_INFO_WIDGET_LIST = "data0005.bin";
        public static string PRINTER_INFO_DATA_BACKUP = "data0006.bin";		

        public const int _MAX_SETTING_SIZE = 512;
        public static int NUM_PANEL_ROW = 4; 
        public static int NUM_MNGPANEL_COL = 4;
        public static int DEFAULT_LANG_CODE = 1033;

        public static string initialSectionGeneral = "GENERAL";
   		public static string initialKeyAppDataFolder = "InitialKeyAppDataFolder";
        public static string initialSectionLanguage = "LANGUAGE";
        public static string initialSectionLatestVersion = "LatestVersion";
        public static string initialKeyOID1 = "sysOID_1";
        public static string initialKeyOID2 = "sysOID_2";
        public static string initialKeyOID3 = "sysOID_3";
        public static string initialSectionHTTPPORT = "HTTPPort";
        public static string initialKeyEnableUIPortNumber = "EnableUI";
        public static string initiaSectionSNMPv3 = "SNMPv3";
        public static string initiaKeyEnableSNMPv3 = "Enable";
        public static string initiaKeyUserName = "UserName";
        public static string initiaKeyAuthenticationPass = "AuthenticationPassword";
        public static string initiaKeyPolicyPasswordSNMPv3 = "PolicyPassword";
        public static string initiaSectionAuthenticationPassword = "AuthenticationPassword";
        public static string initialKeyPrivacy = "PrivacyPasswordAlgorithm";
        public static string initialKeyAuthentication = "AuthenticationPasswordAlgorithm";
        public static string initialKeyDefaultPrivacy = "PrivacyPasswordAlgorithmDefault";
        public static string initialKeyDefaultAuthentication = "AuthenticationPasswordAlgorithmDefault";

        public static string initialKeyTimeoutURL = "TimeoutAccessServer";
        public static string initialKeyTimeoutBkup = "TimeoutAccessBkupFile";
        public static string initialKeyTimeoutInfo = "TimeoutAccessPrinterWidgetInfo";
        public static string initialKeyTimeoutInstall = "TimeoutRespondInstallWidget";
        public static string initialKeyAppName = "AppName";
        public static string initialKeyWgCatalogue = "WidgetCatalog";
        public static string initialKeyMaxWidget = "MaxNum_SupportWidget";
        public static string initialKeyMibCommunity = "MibCommunity";
        public static string initialKeyAppLoggerFileName = "LogFileName";
        public static string initialKeyLogFileMaxSizeInMB = "LogFileMaxSizeInMB";
        public static string initialKeyTimeWaitActionWidget = "AfterInstallUninstallUpdateDelayTimeWait";
        public static string initialKeyBypassProxyUserAgent = "ByPassProxyUserAgent";
        public static string initialKeyDefaultUsername = "DefaultUsername";
        
        public static string initialKeyLang1 = "1033";
        public static string initialKeyLang2 = "1036";
        public static string initialKeyLang3 = "1040";
        public static string initialKeyLang4 = "1031";
        public static string initialKeyLang5 = "1034";
        public static string initialKeyLang6 = "1030";
        public static string initialKeyLang7 = "1043";
        public static string initialKeyLang8 = "1044";
        public static string initialKeyLang9 = "1053";
        public static string initialKeyLang10 = "1041";
        
		public static string initialKeyVersion = "version";
        public static string widgetCatalogName = "widgetCatalogue.json";
		public  static string versionUpdateName = "versionUpdate.json";


        /// <summary>
        /// These paths are fixed once, when the type is first touched, relative to the executable's
        /// folder. The two Encode paths are the decoding sources. The plain paths are later
        /// repointed by InitSetting into the application data folder.
        /// </summary>
        public static string gAppSettingFileEncode = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_FILE);
        public static string gAppSettingPrinterIndenifireEndcode = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_PRINTER_IDENTIFIRE);
        public static string gAppSettingFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_TEMP_FILE);
        public static string gAppSettingPrinterIndenifire = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_TEMP_PRINTER_IDENTIFIRE);       
        public static string gAppSettingFileDebug = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), _SETTING_FILE_DEBUG);
        public static string gAppLocalFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        /// <summary>
        /// These three stay empty until the non-debug branch of InitSetting sets them to a
        /// temporary folder and the decoded files inside it.
        /// </summary>
        public static string gAppLocalFolderIniTmpPath = string.Empty;
        public static string gAppLocalFileIniTmpPath = string.Empty;
        public static string gAppLocalPrinterIndentifireIniTmpPath = string.Empty;

        public static string gsAppFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public static string gsTempAppFolderPathToUpdate;
        public static string gsAppVersionUpdateInfoFolderPath;
        public static string gsAppVersionUpdateInfoFolderName = "VersionUpdate";
        public static string gsTempAppFolderNameToUpdate = "ClonerTempToUpdate";
        public static string gsNewVersionFilesFolderName = "tempAutoUpdate";

        public static string AppName;
        public static bool IsEnableUIPortNumber = false;
        public static bool IsEnableSNMPv3 = false;

        public static string PrivacyPasswordAlgorithmData = string.Empty;
        public static string AuthenticationPasswordAlgorithmData = string.Empty;

        public static string DefaultPrivacyAlgori = string.Empty;
        public static string DefaultAuthenticationAlgori = string.Empty;

        public static string gsAppDataFolder;
        public static string gsNewVersionFilesFolderPath;
        public static string gsTempAppDataFolder;
        public static string gsWidgetCatalogFolder;
        public static string gsWidgetsFolder;
        public static string gsDataBkup;
        public static string gsWidgetsFolderEmpty;
        public static string gsFilePathOfLoggerFile;
        public static string gProxySettingFilePath;

        public static string gsDefaultUsername = string.Empty;

        /// <summary>
        /// Holds the values InitSetting parses. A field whose INI value does not parse is left at
        /// whatever TryParse writes, which is 0 for the timeouts.
        /// </summary>
        public static APP_SETTING gAppSetting = new APP_SETTING();
        public static bool isFileDebug = false;

        /// <summary>
        /// Filled only by the TheFile setter, which clears the dictionary first, so it reflects the
        /// last file assigned.
        /// </summary>
        public static Dictionary<string, string> ListPrinterIdentifier = new Dictionary<string, string>();
		/// <summary>
		/// When this is null or empty, no line is skipped as a comment while TheFile parses.
		/// </summary>
		public static string CommentDelimiter { get; set; }

        /// <summary>
        /// Returns false as soon as a required file, folder or value is missing, or on any
        /// exception. The printer-identifier list is loaded only when every step succeeds.
        /// </summary>
        public static bool InitSetting()
        {
        	try
			{        
				// A debug INI beside the executable switches to debug mode. Settings are read
				// directly from that file, the data folder is local application data itself, and
				// nothing is decoded or deleted afterwards.
				if(File.Exists(gAppSettingFileDebug))
				{
					AppSetting.gAppSettingFile = AppSetting.gAppSettingFileDebug;
					AppSetting.gsAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					if(!Directory.Exists(AppSetting.gsAppDataFolder))
						Directory.CreateDirectory(AppSetting.gsAppDataFolder);
					if (string.IsNullOrEmpty(AppSetting.gsAppDataFolder))
						return false;
					AppSetting.isFileDebug = true;
				}
				else
				{
					// A folder named after the current time keeps the decoded files apart from any
					// earlier run.
					gAppLocalFolderIniTmpPath = Path.Combine(gAppLocalFolder, DateTime.Now.ToString("yyyyMMddhhmmss"));
					Directory.CreateDirectory(gAppLocalFolderIniTmpPath);
					if(Directory.Exists(gAppLocalFolderIniTmpPath))
					{
						gAppLocalFileIniTmpPath = Path.Combine(gAppLocalFolderIniTmpPath, _SETTING_TEMP_FILE);
                        gAppLocalPrinterIndentifireIniTmpPath = Path.Combine(gAppLocalFolderIniTmpPath, _SETTING_TEMP_PRINTER_IDENTIFIRE);
						// Each call takes an encoded source and writes a decoded target. The
						// existence checks that follow are how a failed decode is detected.
						ClonerMetro.NativeMethods.DecodeXMLFile(gAppSettingFileEncode, gAppLocalFileIniTmpPath);
                        ClonerMetro.NativeMethods.DecodeXMLFile(gAppSettingPrinterIndenifireEndcode, gAppLocalPrinterIndentifireIniTmpPath);				
					}
					if(!File.Exists(gAppLocalFileIniTmpPath))
						return false;
                    if (!File.Exists(gAppLocalPrinterIndentifireIniTmpPath))
                        return false;
					// The AppName value from the decoded settings names the data folder. For
					// example, AppName "MyApp" gives local application data\MyApp. Every later
					// derived path hangs off this folder.
					gsAppDataFolder = Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
					                                IniSetting.GetSetting(initialSectionGeneral, initialKeyAppName, gAppLocalFileIniTmpPath));
					if(!Directory.Exists(AppSetting.gsAppDataFolder))
						Directory.CreateDirectory(AppSetting.gsAppDataFolder);
					if (string.IsNullOrEmpty(AppSetting.gsAppDataFolder))
						return false;
					// Any stale copy is deleted first because File.Move will not overwrite an
					// existing file. Without this step, a second start would throw and InitSetting
					// would return false.
					gAppSettingFile = Path.Combine(AppSetting.gsAppDataFolder, _SETTING_TEMP_FILE);
                    gAppSettingPrinterIndenifire = Path.Combine(AppSetting.gsAppDataFolder, _SETTING_TEMP_PRINTER_IDENTIFIRE);
					if (File.Exists(gAppSettingFile))
						File.Delete(gAppSettingFile);
					File.Move(gAppLocalFileIniTmpPath, gAppSettingFile);
                    if (File.Exists(gAppSettingPrinterIndenifire))
                        File.Delete(gAppSettingPrinterIndenifire);
                    File.Move(gAppLocalPrinterIndentifireIniTmpPath, gAppSettingPrinterIndenifire);
					// Removes the timestamped folder once both files have been moved out of it.
					Directory.Delete(gAppLocalFolderIniTmpPath, true);
					AppSetting.isFileDebug = false;
				}
                // From here on, gAppSettingFile is either the debug file or the moved decoded
                // copy. The rest of the reads come from it.
                if (!File.Exists(AppSetting.gAppSettingFile))
                    return false;
				
				gAppSetting.printerName = ClonerMetro.Common.GetParameter.PrinterName;
                // Application Name
				AppSetting.AppName = IniSetting.GetSetting(initialSectionGeneral, initialKeyAppName, gAppSettingFile);
				if (string.IsNullOrEmpty(AppSetting.AppName))
					return false;
                // Only the exact string "1" enables the flag. Any other value, such as "true" or "
                // 1", leaves it false.
                if (IniSetting.GetSetting(initialSectionHTTPPORT, initialKeyEnableUIPortNumber, gAppSettingFile).Equals("1"))
                {
                    AppSetting.IsEnableUIPortNumber = true;
                }
                else
                {
                    AppSetting.IsEnableUIPortNumber = false;
                }
                if (IniSetting.GetSetting(initiaSectionSNMPv3, initiaKeyEnableSNMPv3, gAppSettingFile).Equals("1"))
                {
                    AppSetting.IsEnableSNMPv3 = true;
                }
                else
                {
                    AppSetting.IsEnableSNMPv3 = false;
                }

                AppSetting.PrivacyPasswordAlgorithmData = IniSetting.GetSetting(initiaSectionAuthenticationPassword, initialKeyPrivacy, gAppSettingFile);
                AppSetting.AuthenticationPasswordAlgorithmData = IniSetting.GetSetting(initiaSectionAuthenticationPassword, initialKeyAuthentication, gAppSettingFile);

                AppSetting.DefaultAuthenticationAlgori = IniSetting.GetSetting(initiaSectionAuthenticationPassword, initialKeyDefaultAuthentication, gAppSettingFile);
                AppSetting.DefaultPrivacyAlgori = IniSetting.GetSetting(initiaSectionAuthenticationPassword, initialKeyDefaultPrivacy, gAppSettingFile); 

				// The log file name comes from the settings file and is placed in the data folder.
				gsFilePathOfLoggerFile = Path.Combine(AppSetting.gsAppDataFolder,
											IniSetting.GetSetting(initialSectionGeneral, initialKeyAppLoggerFileName, AppSetting.gAppSettingFile));
				if (string.IsNullOrEmpty(gsFilePathOfLoggerFile))
					return false;
		
				// AutoUpdateHelper computes the same folder from gsAppDataFolder and
				// gsNewVersionFilesFolderName.
				gsNewVersionFilesFolderPath = Path.Combine(AppSetting.gsAppDataFolder, gsNewVersionFilesFolderName);
				if (string.IsNullOrEmpty(gsNewVersionFilesFolderPath))
					return false;
		
				gProxySettingFilePath = Path.Combine(AppSetting.gsAppDataFolder, _PROXY_SETTING_FILE);
				if (string.IsNullOrEmpty(gProxySettingFilePath))
					return false;
				

        		// These two update folders sit under the executable's folder, not the data folder.
        		gsTempAppFolderPathToUpdate = Path.Combine(AppSetting.gsAppFolder, gsTempAppFolderNameToUpdate);
				if (string.IsNullOrEmpty(gsTempAppFolderPathToUpdate))
					return false;

				gsAppVersionUpdateInfoFolderPath = Path.Combine(AppSetting.gsAppFolder, gsAppVersionUpdateInfoFolderName);
				if (string.IsNullOrEmpty(gsAppVersionUpdateInfoFolderPath))
					return false;

				
				gsTempAppDataFolder = Path.Combine(AppSetting.gsAppDataFolder, "Temp");
				if (string.IsNullOrEmpty(gsTempAppDataFolder))
					return false;

				gsWidgetCatalogFolder = Path.Combine(AppSetting.gsAppDataFolder, "WidgetCatalog");
				if (string.IsNullOrEmpty(gsWidgetCatalogFolder))
					return false;

				gsWidgetsFolder = Path.Combine(AppSetting.gsAppDataFolder, "Widgets");
				if (string.IsNullOrEmpty(gsWidgetsFolder))
					return false;

                gsDataBkup = Path.Combine(AppSetting.gsAppDataFolder, "Bkup");
                if (string.IsNullOrEmpty(gsDataBkup))
                    return false;

				// This is a file path to an icon, not a folder, despite the field name.
				gsWidgetsFolderEmpty = Path.Combine(AppSetting.gsAppDataFolder, "Widgets", "EmptyIcon", "EmptyIcon.ico");
				if (string.IsNullOrEmpty(gsWidgetsFolderEmpty))
					return false;
				
				string s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutURL, gAppSettingFile);
		       
                // TryParse ignores failure. A missing or non-numeric timeout leaves the field at 0
                // rather than aborting initialization.
                Int32.TryParse(s.Trim(), out AppSetting.gAppSetting.accessURLTimeout);
		       
		        s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutBkup, gAppSettingFile);
                Int32.TryParse(s.Trim(), out AppSetting.gAppSetting.accessBkupFileTimeout);
		       
		        s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutInfo, gAppSettingFile);
                Int32.TryParse(s.Trim(), out AppSetting.gAppSetting.accessPrinterWgInfoTimeout);
		       
		        s = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeoutInstall, gAppSettingFile);
                Int32.TryParse(s.Trim(), out AppSetting.gAppSetting.installWidgetTimeout);

                AppSetting.gAppSetting.urlWidgetCatalog = IniSetting.GetSetting(initialSectionGeneral, initialKeyWgCatalogue, gAppSettingFile);
				// The widget catalog URL is required, and an empty value fails initialization.
				if(AppSetting.gAppSetting.urlWidgetCatalog.Length == 0)
					return false;
		       
		        s = IniSetting.GetSetting(initialSectionGeneral, initialKeyMaxWidget, gAppSettingFile);
                // Unlike the timeouts, this uses Convert.ToInt16. A value that is empty or not a
                // 16-bit integer throws, and the catch below turns that into a false return.
                AppSetting.gAppSetting.bMaxNum_SupportWidget = Convert.ToInt16(s.Trim());
		       
                AppSetting.gAppSetting.mibCommunity = IniSetting.GetSetting(initialSectionGeneral, initialKeyMibCommunity, gAppSettingFile);
                if (AppSetting.gAppSetting.mibCommunity.Length == 0)
                    return false;

		        AppSetting.gAppSetting.clonerCurrentVersion = IniSetting.GetSetting(initialSectionLatestVersion, initialKeyVersion, gAppSettingFile);
		       
                AppSetting.gAppSetting.defaultUserAgent = IniSetting.GetSetting(initialSectionGeneral, initialKeyBypassProxyUserAgent, gAppSettingFile);
				
				// get default language 
		        AppSetting.gAppSetting.defaultLang = IniSetting.GetSetting(initialSectionLanguage, AppSetting.DEFAULT_LANG_CODE.ToString(), gAppSettingFile);
                AppSetting.gAppSetting.timeWaitActionWidget = IniSetting.GetSetting(initialSectionGeneral, initialKeyTimeWaitActionWidget, gAppSettingFile);

                AppSetting.gAppSetting.maxSizeFileLog = IniSetting.GetSetting(initialSectionGeneral, initialKeyLogFileMaxSizeInMB, gAppSettingFile);
                AppSetting.gsDefaultUsername = IniSetting.GetSetting(initialSectionGeneral, initialKeyDefaultUsername, gAppSettingFile);
        		
        		// Outside debug mode, the decoded settings are deleted once read, so they stay on
        		// disk only while InitSetting runs.
        		if(!AppSetting.isFileDebug)
                    if (File.Exists(AppSetting.gAppSettingFile))
                        File.Delete(AppSetting.gAppSettingFile);
			}
			catch(Exception)
			{
				// Any exception fails initialization. This covers IO errors and the Convert above,
				// and the printer-identifier list is then not loaded.
				return false;
			}

            // Parses the moved printer-identifier file into ListPrinterIdentifier. The file is
            // then deleted, so the dictionary is its only remaining copy.
            TheFile = AppSetting.gAppSettingPrinterIndenifire;
            if (File.Exists(gAppSettingPrinterIndenifire))
                File.Delete(gAppSettingPrinterIndenifire);
            return true;
        }
        private static string theFile = null;

        public static string TheFile
        {
            get
            {
                return theFile;
            }
            set
            {
                // The field and the dictionary are reset first. An assignment with a path that
                // does not exist therefore leaves TheFile null and the list empty.
                theFile = null;
                /// REMOVE ALL ITEM IN LIST...
                ListPrinterIdentifier.Clear();
                if (System.IO.File.Exists(value))
                {
                    theFile = value;
                    using (StreamReader sr = new StreamReader(theFile))
                    {
                        String temp;
                        String section = "";
                        // Parses the file line by line. Section headers set the current section,
                        // and key=value lines become entries. Lines that have neither are ignored.
                        while ((temp = sr.ReadLine()) != null)
                        {
                            // Clean up whitespace...
                            temp = temp.Trim();
                            if (temp.Length == 0)
                                continue;
                            if (!string.IsNullOrEmpty(CommentDelimiter))
                                if (temp.StartsWith(CommentDelimiter))
                                    continue;
                            if (temp.StartsWith("[") && temp.Contains("]"))
                            {
                                int indexEnd = temp.IndexOf(']');
                                // Takes the text between '[' and the first ']'. For example, "[
                                // Printer ] x" yields section "Printer".
                                section = temp.Substring(1, indexEnd - 1).Trim();
                            }
                            else if (temp.Contains("="))
                            {
                                int indexSplit = temp.IndexOf('=');
                                string key = temp.Substring(0, indexSplit).Trim();
                                // The line splits at the first '='. For example, "Model = \"A=B\""
                                // gives key "Model" and value "A=B" after the surrounding quotes
                                // are removed below.
                                string val = temp.Substring(indexSplit + 1).Trim();
                                // Section and key combined in lower case, such as
                                // "[printer]model". This form is used only to name repeated keys.
                                string newKey = string.Format("[{0}]{1}", section, key).ToLower();
                                // Remove 2 double quote at begin and end
                                if (val.StartsWith("\"") && val.EndsWith("\""))
                                    val = val.Substring(1, val.Length - 2);
                                // Chk contain key
                                if (ListPrinterIdentifier.ContainsKey(key))
                                {
                                    // A key already present is stored under a numbered name
                                    // instead of throwing. A second "Model" in section "Printer"
                                    // becomes "[printer]model~2", and a third becomes
                                    // "[printer]model~3".
                                    indexSplit = 1;
                                    string tmpKey;
                                    do
                                    {
                                        tmpKey = string.Format("{0}~{1}", newKey, ++indexSplit);
                                    } while (ListPrinterIdentifier.ContainsKey(tmpKey));
                                    ListPrinterIdentifier.Add(tmpKey, val);
                                }
                                else
                                {
                                    // A key's first occurrence is stored under the key exactly as
                                    // written, with no section and no case change.
                                    ListPrinterIdentifier.Add(key, val);
                                }
                            }
                        }
                    }
                }
            }
        }
	}
}
