/*
 * Manages printer configuration backups on disk and restores them to the printer. The constructor
 * asks the host plug-in for the device's unique ID and merges the saved settings with values read
 * from the printer into CurrentPrinterInfo. InitData then derives the backup root folder and
 * creates the downloader. A backup runs BuildStepBackup, which records the target folder, and then
 * DowloadFile for each step. Each successful step turns data0006.bin into BackupData.data and
 * firmware.txt. DisplayBackupData scans the root folder to build the shown list, and RestoreOrCopy
 * sends a chosen BackupData.data to port 9100 after refreshing the uptime record that
 * IsPrinterAccessable compares against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TORDETEC.Common;
using TORDETEC.Common.CommandFile;
using TORDETEC.Common.Downloader;
using System.Globalization;
using System.Threading;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.Xml.Serialization;

namespace TORDETEC.PlugIn
{
    /// <summary>
    /// Per-device state: the ID reported by the host, whether PrintersSetting.xml had no entry for
    /// that ID, and the merged printer settings.
    /// </summary>
    public class PrinterInfo
    {
        public string DeviceUniqueID = string.Empty;
        public bool InitFirstData = false;
        public PRINT_SETTING Data = new PRINT_SETTING();
    }
    

    public class BackupRestoreCtrl
    {
        private PrinterInfo currentPrinterInfo;
        /// <summary>
        /// Created on first access, so the getter never returns null; InitPrinterSetting fills it
        /// in during construction.
        /// </summary>
        public PrinterInfo CurrentPrinterInfo
        {
            get 
            {
                if (currentPrinterInfo == null)
                {
                    currentPrinterInfo = new PrinterInfo();
                    currentPrinterInfo.DeviceUniqueID = string.Empty;
                    currentPrinterInfo.InitFirstData = false;
                }

                return currentPrinterInfo; 
            }
        }

        /// <summary>
        /// Assigned by InitData once the address and sysOID checks pass; BuildStepBackup, UpdateUrl
        /// and DowloadFile all call through it.
        /// </summary>
        public IDownloader iDownloader;
        public bool m_IsInitCompleted = false;
        /// <summary>
        /// Set to the app data folder in InitData; CheckFreeDisk measures free space there.
        /// </summary>
        private string m_LocalData = string.Empty;
        /// <summary>
        /// Backup root, gsDataBkup combined with the printer's sysOID. Each backup is a subfolder
        /// named from the sanitized device ID, an underscore, the timestamp and optionally '$' plus
        /// the model name.
        /// </summary>
        public string m_BackupRootFolder = string.Empty;
        /// <summary>
        /// Folder of the backup being downloaded, set by BuildStepBackup and used by DowloadFile
        /// and DeleteBackupFolder.
        /// </summary>
        private string m_BackupFolder = string.Empty;
        private string m_BackupFileName = string.Empty;
        public ListBackupData BackupRestoreData = new ListBackupData();
        public Plugin m_Plugin;

        /// <summary>
        /// Characters replaced by m_MinusCharacter when a DeviceUniqueID is turned into a
        /// folder-name prefix, so every comparison against folder names sanitizes the ID the same
        /// way.
        /// </summary>
        public string[] m_SpecialCharacter = Constant.SPECIAL_CHARACTER;
        public string m_MinusCharacter = Constant.MINUS_CHARACTER;

        public BackupRestoreCtrl(Plugin iPlugin)
        {
            try
            {
                m_Plugin = iPlugin;

                // InitPrinterSetting must run first because InitData reads the address, sysOID and
                // credentials it stores in CurrentPrinterInfo.Data. Any exception is logged and
                // leaves m_IsInitCompleted false.
                InitPrinterSetting();

                m_IsInitCompleted = InitData();
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Publishes the printer address to the static CheckPrinterConnection, preferring IPv4.
        /// Returns false without throwing when neither address is set, when sysOID is empty, or
        /// when any exception occurs.
        /// </summary>
        public bool InitData()
        {
            try
            {
                CheckPrinterConnection.ipAddress = !string.IsNullOrEmpty(CurrentPrinterInfo.Data.ipv4Address)
                                                       ? CurrentPrinterInfo.Data.ipv4Address
                                                       : CurrentPrinterInfo.Data.ipv6Address;
                if (string.IsNullOrEmpty(CheckPrinterConnection.ipAddress))
                {
                    return false;
                }

                // An empty saved user name falls back to the application default.
                if (string.IsNullOrEmpty(CurrentPrinterInfo.Data.cert_id))
                {
                    CurrentPrinterInfo.Data.cert_id = AppSetting.gsDefaultUsername;
                }

                // When the password is not to be remembered, the in-memory copy is cleared, so it
                // must be entered again.
                if (!CurrentPrinterInfo.Data.cert_bSavePass)
                {
                    CurrentPrinterInfo.Data.cert_pass = "";
                }

                m_LocalData = AppSetting.gsAppDataFolder;

                if (string.IsNullOrEmpty(CurrentPrinterInfo.Data.sysOID))
                {
                    return false;
                }
                // Backups are grouped by model OID, so devices sharing a sysOID share one root
                // folder and are told apart by the device-ID prefix of each subfolder.
                m_BackupRootFolder = Path.Combine(AppSetting.gsDataBkup, CurrentPrinterInfo.Data.sysOID);

                LogCtrl.WritelogDebug(string.Format(LogMessage.INIT_DATA, m_BackupRootFolder));

                iDownloader = new WebClientDownloader();                

                m_Plugin.PrinterPort = CurrentPrinterInfo.Data.cert_port;
            }
            catch (Exception exInit)
            {
                LogCtrl.WritelogError(exInit);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Measures free space at m_LocalData, which stays empty until InitData has run.
        /// </summary>
        public bool CheckFreeDisk()
        {
            return Utilities.CheckFreeDisk(m_LocalData, AppSetting.requireSpace);
        }

        /// <summary>
        /// Serializes a RequestData asking for "DeviceUniqueID" into an XML string. On failure it
        /// logs and returns null, which InitPrinterSetting turns into an exception.
        /// </summary>
        private string CreateRequestDeviceUniqueID()
        {
            try
            {
                RequestData requestData = new RequestData()
                {
                    Request = "DeviceUniqueID"
                };
                return Utilities.ConvertObjectToStringXml<RequestData>(requestData);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return null;
        }
       
        /// <summary>
        /// Throws when the ID request cannot be built or the host answers with an empty value; the
        /// constructor catches these exceptions.
        /// </summary>
        private void InitPrinterSetting()
        {
            string ip = m_Plugin.IPAddress;
            string request = CreateRequestDeviceUniqueID();
            if (string.IsNullOrEmpty(request))
            {
                throw new Exception(string.Format(LogMessage.INIT_DEVICE_UNIQUE_ID, "CreateRequestDeviceUniqueID"));
            }
            // The host plug-in answers the XML request, and the reply is parsed as a
            // DeviceUniqueID element whose text is the ID.
            string response = m_Plugin.DPHBase.GetXMLFromBase(request);
            ResponseDeviceUniqueID responseData = Utilities.ConvertStringXmlToObject<ResponseDeviceUniqueID>(response);
            if(responseData != null && string.IsNullOrEmpty(responseData.Value))
            {
                throw new Exception(string.Format(LogMessage.INIT_DEVICE_UNIQUE_ID, "Value empty"));
            }
           
            CurrentPrinterInfo.DeviceUniqueID = responseData.Value;

            // Loads the saved per-device settings so GetSetting can look up this ID. When no entry
            // exists, printerData is a fresh struct and only the fields set below and by
            // GetPrinterInfo carry values.
            PrinterSettingUtils.Instance.ReadXMLFile(AppSetting.gsAppDataFolder, "PrintersSetting.xml");
            PRINT_SETTING printerData = new PRINT_SETTING();
            if (!PrinterData.GetSetting(CurrentPrinterInfo.DeviceUniqueID, out printerData))
            {
                currentPrinterInfo.InitFirstData = true;
            }

            // An address containing a colon is taken as IPv6. The other address field is blanked
            // so that later code preferring IPv4 picks the right one.
            if(ip.Contains(":"))
            {
                printerData.ipv6Address = ip;
                printerData.ipv4Address = string.Empty;
            }
            else
            {
                printerData.ipv4Address = ip;
                printerData.ipv6Address = string.Empty;
            }

            // Only the first element of each list returned by the host is used. The community
            // string goes into the global setting that the native uptime queries below pass to the
            // printer.
            AppSetting.gAppSetting.mibCommunity = (string)((List<object>)m_Plugin.DPHBase.GetObjectsFromBase("PrinterCommunity"))[0];
            printerData.PortName = (string)((List<object>)m_Plugin.DPHBase.GetObjectsFromBase("PrinterPortName"))[0];

            // Fills the remaining fields from the device itself. The struct is assigned back as a
            // whole because PRINT_SETTING is a value type.
            printerData = PrinterManagement.GetInfoFromPrinter.GetPrinterInfo(printerData);

            CurrentPrinterInfo.Data = printerData;
        }

        /// <summary>
        /// Removes the folder of the backup in progress, as recorded by BuildStepBackup.
        /// </summary>
        public void DeleteBackupFolder()
        {
            DeleteFolder(new DirectoryInfo(m_BackupFolder));
        }

        /// <summary>
        /// Deletes each top-level file, waiting while it is locked, then the directory itself. The
        /// directory delete is not recursive, so a folder with subfolders ends in a logged
        /// exception and false. A folder that does not exist counts as success.
        /// </summary>
        public bool DeleteFolder(DirectoryInfo directoryInfo)
        {
            bool result = false;
            try
            {
                if (directoryInfo.Exists)
                {
                    FileInfo[] files = directoryInfo.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        if (file.Exists)
                        {
                            while (isFileLocked(file)) ;
                            //While file is use by other object
                            file.Delete();
                        }
                    }
                    directoryInfo.Delete();
                }
                result = true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Tests for a lock by opening the file with FileMode.Open, which requests read/write
        /// access. Only an IOException counts as locked; other exceptions, such as denied access,
        /// reach the caller.
        /// </summary>
        public bool isFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open);
            }
            catch (IOException ex)
            {
                LogCtrl.WritelogError(ex);
                return true;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both lists from the subfolders of m_BackupRootFolder. Folders without
        /// BackupData.data are deleted. Folders lacking '$' are renamed to carry the model. Folders
        /// whose name contains the current device's sanitized ID become restorable backups; the
        /// rest become duplicate candidates. Errors are logged, and the display is refreshed in
        /// every case.
        /// </summary>
        public void DisplayBackupData()
        {
            try
            {
                BackupRestoreData.Clear(BackupDataType.BackupData);
                BackupRestoreData.Clear(BackupDataType.DuplicateData);

                if (Directory.Exists(m_BackupRootFolder))
                {
                    var folders = Directory.GetDirectories(m_BackupRootFolder);
                    if (folders.Length > 0)
                    {
                        FileBackupData data = new FileBackupData();
                        foreach (string fullPath in folders)
                        {
                            //if all file of backup failed thi not show data backup failed
                            data = new FileBackupData();
                            data.Folder_Path = fullPath;
                            data.File_Name = "BackupData.data";
                            data.Data_BtnDelete = LocalizeHelper.Instance.Content(LocalizeID.IDS_DELETE);
                            var currentPath = fullPath;
                            //Get folder have file data size different 0
                            if (File.Exists(fullPath + @"\BackupData.data"))
                            {
                                var folderName = new DirectoryInfo(fullPath).Name;
                                // The device ID is everything before the first underscore. The
                                // model is found by comparing it with each saved DeviceUniqueID
                                // sanitized the same way.
                                var deviceId = folderName.Substring(0, folderName.IndexOf("_"));

                                var model = string.Empty;
                                foreach (var printer in PrinterSettingUtils.Instance.PrinterItems)
                                {
                                    if (Utilities.ReplaceSpecialCharacter(printer.DeviceUniqueID, m_SpecialCharacter, m_MinusCharacter).Equals(deviceId))
                                    {
                                        model = printer.SysName;
                                        break;
                                    }
                                }

                                // The text after the first underscore holds the timestamp, then
                                // optionally '$' and the model name.
                                var dateAndPrinter = folderName.Substring(folderName.IndexOf("_") + 1, folderName.Length - (folderName.IndexOf("_") + 1)).Trim();

                                //Create new folder and rename with namepritner model
                                if (dateAndPrinter.IndexOf("$") <= -1)
                                {
                                    dateAndPrinter = dateAndPrinter + '$' + model;
                                    currentPath = fullPath + '$' + model;
                                    data.Folder_Path = currentPath;
                                    Directory.Move(fullPath, currentPath);
                                }

                                var printer1 = dateAndPrinter.Substring(dateAndPrinter.IndexOf("$") + 1, dateAndPrinter.Length - (dateAndPrinter.IndexOf("$") + 1)).Trim();
                                var date = dateAndPrinter.Substring(0, dateAndPrinter.IndexOf("$")).Trim();
                                // The timestamp uses the 'yy_MM_dd HH_mm_ss' layout and is shown
                                // as 'yyyy/MM/dd HH:mm', dropping the seconds. A name in another
                                // layout throws, which ends the whole scan through the catch
                                // below.
                                data.Data_Date = DateTime.ParseExact(date, "yy_MM_dd HH_mm_ss", CultureInfo.InvariantCulture).ToString("yyyy/MM/dd HH:mm");

                                bool isDuplicate = false;
                                data.Data_PrinterName = string.IsNullOrEmpty(printer1) ? "-" : printer1;
                                // A contains test on the whole folder name, not just the prefix,
                                // decides whether the backup belongs to the connected device.
                                if (folderName.IndexOf(Utilities.ReplaceSpecialCharacter(CurrentPrinterInfo.DeviceUniqueID, m_SpecialCharacter, m_MinusCharacter)) != -1)
                                {
                                    data.Data_BtnName = LocalizeHelper.Instance.Content(LocalizeID.IDS_RESTORE);
                                }
                                else
                                {
                                    data.Data_BtnName = LocalizeHelper.Instance.Content(LocalizeID.IDS_DUPLICATE_NOW);
                                    isDuplicate = true;
                                }

                                // firmware.txt is written by MergeBinToDataFile, and only its
                                // first line is shown.
                                if (File.Exists(currentPath + "\\firmware.txt"))
                                {
                                    using (TextReader firmware = new StreamReader(currentPath + "\\firmware.txt"))
                                    {
                                        var firmwareVersion = firmware.ReadLine();
                                        data.Data_FWversion = string.IsNullOrEmpty(firmwareVersion) ? "-" : firmwareVersion;
                                    }
                                }
                                else
                                {
                                    data.Data_FWversion = "-";
                                }

                                if (!isDuplicate)
                                {
                                    data.Type = BackupDataType.BackupData;
                                }
                                else
                                {
                                    data.Type = BackupDataType.DuplicateData;
                                }

                                // Once ListData holds five entries, any further own-device backup
                                // found in the scan is deleted from disk instead of listed. Which
                                // folders survive depends on the order Directory.GetDirectories
                                // returns them.
                                if (data.Type == BackupDataType.BackupData && BackupRestoreData.ListData.Count >= 5)
                                {
                                    DeleteFolder(new DirectoryInfo(currentPath));
                                }
                                else
                                {
                                    BackupRestoreData.Add(data);
                                }
                            }
                            else
                            {
                                DeleteFolder(new DirectoryInfo(currentPath));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            finally
            {
                BackupRestoreData.ReDisplayArert();
            }
        }

        /// <summary>
        /// When remembering is unchecked and credentials were saved, persists a copy of the
        /// settings with the user name, password and flag cleared. CurrentPrinterInfo.Data itself
        /// is left unchanged, and nothing is saved without a DeviceUniqueID.
        /// </summary>
        public void RemoveIdPasscode(bool isCheck)
        {
            if (!isCheck && CurrentPrinterInfo.Data.cert_bSavePass)
            {
                PRINT_SETTING printerData = CurrentPrinterInfo.Data.Clone();
                printerData.cert_id = string.Empty;
                printerData.cert_pass = string.Empty;
                printerData.cert_bSavePass = false;

                if (!string.IsNullOrEmpty(CurrentPrinterInfo.DeviceUniqueID))
                {
                    PrinterData.SetSetting(CurrentPrinterInfo.DeviceUniqueID, printerData);
                }
            }
        }

        /// <summary>
        /// Records the target folder and file name for DowloadFile and DeleteBackupFolder, then
        /// asks the downloader to plan the steps and returns their count through totalStep.
        /// </summary>
        public bool BuildStepBackup(string printerInfoFileUrl, string folderPath, string fileName, out int totalStep)
        {
            m_BackupFolder = folderPath;
            m_BackupFileName = fileName;
            return iDownloader.BuildProcessChainManager(printerInfoFileUrl, folderPath, fileName, out totalStep);
        }

        public void UpdateUrl(string newUrl)
        {
            iDownloader.UpdateUrl(newUrl);
        }

        /// <summary>
        /// Runs one download step. A successful step is reported as False if the folder then cannot
        /// be merged into BackupData.data.
        /// </summary>
        public DownloadResult DowloadFile(int index, string username, string password)
        {
            DownloadResult result = DownloadResult.NotDefine;
            result = iDownloader.ProcessRequest(index, username, password);
            if (result == DownloadResult.Successfully && !MergeBinToDataFile(new DirectoryInfo(m_BackupFolder), m_Plugin.PrinterFW))
            {
                result = DownloadResult.False;
            }
            return result;
        }

        /// <summary>
        /// Converts data0006.bin into BackupData.data through RESTORE_CMD_FILE and CreatorFile, and
        /// writes the firmware version to firmware.txt as UTF-8. It then deletes every .bin file,
        /// sleeping 500 ms between tries while one is locked. Any exception is logged and returns
        /// false.
        /// </summary>
        private bool MergeBinToDataFile(DirectoryInfo folderPath, string firmwareVersion)
        {
            try
            {
                //Get name of file .data
                var fileData = Path.Combine(folderPath.ToString());
                string firmWarefile = folderPath + @"\firmware.txt";
                // The file list is taken before the new files are written, and only its .bin
                // entries are deleted afterwards.
                var nameFileData = Directory.GetFiles(fileData.ToString());
                if (string.IsNullOrEmpty(folderPath + @"\data0006.bin")) return false;

                RESTORE_CMD_FILE cmdData = new RESTORE_CMD_FILE(folderPath + @"\data0006.bin");

                var dataCmd = cmdData.ToByteArray();

                Common.FileCreator.CreatorFile fileCreator = new Common.FileCreator.CreatorFile();

                fileCreator.CreateFile(dataCmd, folderPath + @"\BackupData.data");

                using (FileStream fs = File.Create(firmWarefile))
                {
                    Byte[] title = new UTF8Encoding(true).GetBytes(firmwareVersion);
                    fs.Write(title, 0, title.Length);
                    fs.Close();
                }
                for (int count = 0; count < nameFileData.Length; count++)
                {
                    var file = new FileInfo(nameFileData[count]);
                    if (file.Exists)
                    {
                        // The extension comparison is case-sensitive, so only lowercase '.bin'
                        // files are removed.
                        if (file.Extension.Equals(".bin"))
                        {
                            while (isFileLocked(file))
                            {
                                Thread.Sleep(500);
                            }
                            file.Delete();
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Refreshes the stored uptime record first, and sends nothing if the printer cannot be
        /// queried. The backup file goes to the IPv4 address, or to the IPv6 address when no IPv4
        /// is set. A native return of 0 maps to APP_BKP_RESTORE_CANNOT_SEND_DATA.
        /// </summary>
        public APP_ERROR RestoreOrCopy(FileBackupData dataBackup)
        {
            //Printer's sys time may be changed by another application
            //So we should update sys time before backup
            if (!UpdateSysTimeWhenBackUp())
            {
                return APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER;
            }
            //*************************************

            APP_ERROR result = APP_ERROR.APP_NO_ERROR;
            string printerAddress = currentPrinterInfo.Data.ipv4Address;
            
            if(string.IsNullOrEmpty(printerAddress))
            {
                printerAddress = currentPrinterInfo.Data.ipv6Address;
            }

            var returnValue = NativeMethods.Printer_SendData_ViaPort9100(printerAddress, dataBackup.Folder_Path+"\\" + dataBackup.File_Name);
            if (returnValue == 0)
            {
                result = APP_ERROR.APP_BKP_RESTORE_CANNOT_SEND_DATA;
            }
            return result;
        }

        /// <summary>
        /// Finds the listed backup with the earliest Data_Date by turning each date into a
        /// yyyyMMddHHmmss number, with seconds 00, and comparing. The search starts from the
        /// current time, so a backup dated in the future is never chosen, and at most one folder is
        /// deleted.
        /// </summary>
        public void DeleteOldestBackup()
        {
            string conditionDate = "yyyyMMddHHmmss";
            long oldestDate = 0;
            long.TryParse(DateTime.Now.ToString(conditionDate), out oldestDate);
            string oldestDateFolder = string.Empty;

            foreach (FileBackupData data in BackupRestoreData.ListData)
            {
                string date = data.Data_Date;
                long countDate = 0;
                long.TryParse(DateTime.ParseExact(date, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture).ToString(conditionDate), out countDate);
                if((countDate > 0) && (countDate < oldestDate)) 
                {
                    oldestDate = countDate;
                    oldestDateFolder = data.Folder_Path;
                }
            }
            
            if (!string.IsNullOrEmpty(oldestDateFolder))
            {
                DirectoryInfo dinfo = new DirectoryInfo(oldestDateFolder);
                DeleteFolder(dinfo);
            }
        }

        /// <summary>
        /// Compares the printer's estimated start time with the one UpdateSysTimeWhenBackUp
        /// recorded for the same port name. With no record, or when the two differ by more than
        /// 2000 ms, any record is removed and true is returned. If the query fails or the start
        /// time is unchanged, it returns false.
        /// </summary>
        public bool IsPrinterAccessable()
        {
            BTimeStamp timeStamp = new BTimeStamp();
            if (BKTimeStamp.dicBkTimeStamp.TryGetValue(currentPrinterInfo.Data.PortName, out timeStamp))
            {
                StringBuilder printerUpTime = new StringBuilder(3100);

                //Get address ipv4 or ipv6
                string printerAddress = currentPrinterInfo.Data.ipv4Address;
                if (string.IsNullOrEmpty(printerAddress))
                {
                    printerAddress = GetIPTypeUrl.GetIpTypeUrl(currentPrinterInfo.Data.ipv6Address, true);
                }
                //*********************************

                //Get printer's sys time from printer
                var returnValue = NativeMethods.Printer_GetInfo_From_Address(printerAddress, AppSetting.gAppSetting.mibCommunity, null, null, null, null, null, null, printerUpTime);
                if (returnValue == 0)
                {
                    return false;
                }
                //*******************************************
                long timeSinceLastStart = -1;
                long.TryParse(printerUpTime.ToString().Trim(), out timeSinceLastStart);

                //Calculate total time printer has running (ms) 
                timeSinceLastStart = DateTime.Now.Ticks/10000 - timeSinceLastStart*10;
                //*******************************************
                // compare total time difference before and after 2000ms (2s) 
                if (Math.Abs(timeSinceLastStart - timeStamp.BKSysUpTime) > 2000)
                {
                    BKTimeStamp.dicBkTimeStamp.Remove(currentPrinterInfo.Data.PortName);
                }
                else
                {
                    return false;
                }
                //*******************************************
            }

            return true;
        }

        /// <summary>
        /// Queries the printer's uptime and stores the raw value in Data.sysUptime. It then
        /// replaces the record for this port name with the computed start time and the current
        /// clock. Any failure returns false.
        /// </summary>
        public bool UpdateSysTimeWhenBackUp()
        {
            try
            {
                StringBuilder printerUpTime = new StringBuilder(3100);

                //Get address ipv4 or ipv6
                string printerAddress = currentPrinterInfo.Data.ipv4Address;
                if (string.IsNullOrEmpty(printerAddress))
                {
                    printerAddress = GetIPTypeUrl.GetIpTypeUrl(currentPrinterInfo.Data.ipv6Address, true);
                }
                //*********************************

                //Get printer's sys time from printer
                var returnValue = NativeMethods.Printer_GetInfo_From_Address(printerAddress, AppSetting.gAppSetting.mibCommunity, null, null, null, null, null, null, printerUpTime);
                if (returnValue == 0)
                {
                    return false;
                }
                //******************************************
                long currentSysUpTime = -1;
                // TryParse leaves 0 on failure, so an unparsable reply is stored as "0".
                long.TryParse(printerUpTime.ToString().Trim(), out currentSysUpTime);

                currentPrinterInfo.Data.sysUptime = currentSysUpTime.ToString();
                //Calculate total time printer have running
                DateTime time = DateTime.Now;
                currentSysUpTime = time.Ticks / 10000 - currentSysUpTime * 10;
                BTimeStamp timeStamp = new BTimeStamp();
                // The record is removed before Add because Dictionary.Add throws on an existing
                // key.
                if (BKTimeStamp.dicBkTimeStamp.TryGetValue(currentPrinterInfo.Data.PortName.ToString(), out timeStamp))
                {
                    BKTimeStamp.dicBkTimeStamp.Remove(currentPrinterInfo.Data.PortName.ToString());
                }
                timeStamp.BKSysUpTime = currentSysUpTime;
                timeStamp.BKDateTime = DateTime.Now;
                BKTimeStamp.dicBkTimeStamp.Add(currentPrinterInfo.Data.PortName.ToString(), timeStamp);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appends one entry per device ID found among folders holding BackupData.data, collecting
        /// every such path and keeping the earliest timestamp. It then sorts the whole list
        /// ascending by that timestamp in natural string order. Returns false only when an
        /// exception has been logged.
        /// </summary>
        public bool GetMaximumDeviceBackuped(ref List<MaximumDeviceBK> lstMaximum)
        {
            try
            {
                if (Directory.Exists(m_BackupRootFolder))
                {
                    var listFolder = Directory.GetDirectories(m_BackupRootFolder);
                    if (listFolder.Length > 0)
                    {
                        MaximumDeviceBK maxDevice;

                        foreach (string folderBackup in listFolder)
                        {
                            if (File.Exists(folderBackup + @"\BackupData.data"))
                            {
                                maxDevice = new MaximumDeviceBK();
                                #region 
                                var folderName = new DirectoryInfo(folderBackup).Name;
                                var deviceId = folderName.Substring(0, folderName.IndexOf("_"));
                                var dataBackup = folderName.Substring(folderName.IndexOf("_") + 1, folderName.Length - (folderName.IndexOf("_") + 1)).Trim();
                                var dataFileBackup = string.Empty;
                              

                                if (dataBackup.IndexOf("$") <= -1)
                                {
                                    dataFileBackup = dataBackup;
                                }
                                else
                                {
                                    dataFileBackup = dataBackup.Substring(0, dataBackup.IndexOf("$")).Trim();
                                }

                                // modelName receives the device-ID prefix, so entries are grouped
                                // per device.
                                maxDevice.modelName = deviceId;
                                // Underscores and spaces are stripped, so 'yy_MM_dd HH_mm_ss'
                                // becomes a 12-digit yyMMddHHmmss string that compares the same
                                // numerically and by natural sort.
                                maxDevice.dateBackup = dataFileBackup.Replace("_", "").Replace(" ", "");
                          
                                if (lstMaximum.Count > 0)
                                {
                                    bool isExist = false;
                                    foreach (var item in lstMaximum)
                                    {
                                        if (maxDevice.modelName == item.modelName)
                                        {
                                            item.pathBackup.Add(folderBackup);

                                            maxDevice.dateBackup = maxDevice.dateBackup.Replace("_", "").Replace(" ", "");
                                            item.dateBackup = item.dateBackup.Replace("_", "").Replace(" ", "");

                                            // A negative difference means this folder is older, so
                                            // the entry keeps the earlier of the two timestamps.
                                            double dbl=   Convert.ToDouble(maxDevice.dateBackup) - Convert.ToDouble(item.dateBackup);
                                            if(dbl<0)
                                                item.dateBackup = maxDevice.dateBackup;

                                            isExist = true;
                                            break;
                                        }
                                        else
                                        {
                                            isExist = false;
                                        }
                                    }

                                    // A device ID not yet in the list starts a new entry, with
                                    // this folder as its first path.
                                    if (!isExist)
                                    {
                                        maxDevice.pathBackup.Add(folderBackup);
                                        lstMaximum.Add(maxDevice);
                                    }
                                }
                                else
                                {
                                    maxDevice.pathBackup.Add(folderBackup);
                                    lstMaximum.Add(maxDevice);
                                }
                                #endregion
                            }
                        }
                    }
                }
                //Sort list data backup 
                Comparison<MaximumDeviceBK> comp = delegate(MaximumDeviceBK device1, MaximumDeviceBK device2)
                {
                    return NativeMethods.StrCmpLogicalW(device1.dateBackup, device2.dateBackup);
                };
                lstMaximum.Sort(comp);
                //*************************************

                return true;
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                return false;
            }
        }


        /// <summary>
        /// Deletes the chosen backup folder and reports APP_MSG_PRINTER_DELETE_ERROR when
        /// DeleteFolder returns false; DeleteFolder logs its own errors.
        /// </summary>
        public APP_ERROR DeleteBackup(FileBackupData dataBackup)
        {
            APP_ERROR result = APP_ERROR.APP_NO_ERROR;
            try
            {
                DirectoryInfo dinfo = new DirectoryInfo(dataBackup.Folder_Path);
                if(!DeleteFolder(dinfo))
                {
                    result = APP_ERROR.APP_MSG_PRINTER_DELETE_ERROR;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return result;
        }
    }
}
