/*
 * Holds the per-printer settings struct and a static helper that maps it to and from the
 * PrinterItem list in PrinterSettingUtils, keyed by DeviceUniqueID. GetSetting copies the saved
 * port, credentials and remember flag into a fresh struct. SetSetting writes these values back,
 * adding an item when none matches, and saves the XML file.
 */
using TORDETEC.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORDETEC
{
    /// <summary>
    /// A value type, so every assignment copies all fields. Clone copies each field except
    /// isUpdating, operationCommandFilePath and timeUpdate, which keep their default values in the
    /// copy.
    /// </summary>
    public struct PRINT_SETTING
    {
        public string PortName;
        public string sysOID;
        public string sysDescr;
        public string sysName;
        public string sysLocation;
        public string hrDeviceDescr;
        public string sysUptime;
        public string ipv4Address;
        public string ipv6Address;

        public string cert_port;
        public string cert_id;
        public string cert_pass;
        public bool cert_bSavePass;

        public bool isUpdating;
        public string operationCommandFilePath;

        public long timeUpdate;

        public PRINT_SETTING Clone()
        {
            PRINT_SETTING cloneData = new PRINT_SETTING();
            cloneData.PortName = this.PortName;
            cloneData.sysOID = this.sysOID;
            cloneData.sysDescr = this.sysDescr;
            cloneData.sysName = this.sysName;
            cloneData.sysLocation = this.sysLocation;
            cloneData.hrDeviceDescr = this.hrDeviceDescr;
            cloneData.sysUptime = this.sysUptime;
            cloneData.ipv4Address = this.ipv4Address;
            cloneData.ipv6Address = this.ipv6Address;
            cloneData.cert_port = this.cert_port;
            cloneData.cert_id = this.cert_id;
            cloneData.cert_pass = this.cert_pass;
            cloneData.cert_bSavePass = this.cert_bSavePass;
            return cloneData;
        }

    }
    internal static class PrinterData
    {
        public const int MIB_MAX_STRING_SIZE = 3000;

        /// <summary>
        /// The same file name that BackupRestoreCtrl loads from the app data folder.
        /// </summary>
        public const string SETTING_FILE_ENCODE = "PrintersSetting.xml"; 

        /// <summary>
        /// Returns false when no item has exactly this DeviceUniqueID or when the lookup throws,
        /// leaving printerLst as a default struct. The MacAddress column is read into PortName. An
        /// IsRemember of "1" becomes true; any other value becomes false.
        /// </summary>
        public static bool GetSetting(string deviceID, out PRINT_SETTING printerLst)
        {
            bool loadSuccessful = false;
            printerLst = new PRINT_SETTING();
            try
            {
                var xmlPrinters = PrinterSettingUtils.Instance.PrinterItems;
                // If IDs repeat, only the first matching item is used.
                var printer = xmlPrinters.Where(o => o.DeviceUniqueID.Equals(deviceID)).FirstOrDefault();
                if (printer != null)
                {
                    printerLst.PortName = printer.MacAddress;
                    printerLst.cert_port = printer.Port;
                    printerLst.cert_id = printer.UserName;
                    printerLst.cert_pass = printer.Pass;
                    printerLst.cert_bSavePass = printer.IsRemember.Equals("1") ? true : false;

                    loadSuccessful = true;
                }
            }
            catch
            {
                return loadSuccessful;
            }
            return loadSuccessful;
        }

        /// <summary>
        /// Updates the matching item, or appends a new one, then saves the file and returns
        /// SaveXMLFile's result; exceptions are logged and give false. Unlike GetSetting, it also
        /// writes sysName, which DisplayBackupData shows as the model name.
        /// </summary>
        public static bool SetSetting(string deviceID, PRINT_SETTING data)
        {
            bool saveSuccessful = false;
            try
            {
                List<PrinterItem> xmlPrinters = PrinterSettingUtils.Instance.PrinterItems;
                var printer = xmlPrinters.Where(o => o.DeviceUniqueID.Equals(deviceID)).FirstOrDefault();
                if (printer != null)
                {
                    printer.MacAddress = data.PortName;
                    printer.SysName = data.sysName;
                    printer.Port = data.cert_port;
                    printer.UserName = data.cert_id;
                    printer.Pass = data.cert_pass;
                    printer.IsRemember = data.cert_bSavePass ? "1" : "0";
                }
                else
                {
                    printer = new PrinterItem();
                    printer.DeviceUniqueID = deviceID;
                    printer.SysName = data.sysName;
                    printer.MacAddress = data.PortName;
                    printer.Port = data.cert_port;
                    printer.UserName = data.cert_id;
                    printer.Pass = data.cert_pass;
                    printer.IsRemember = data.cert_bSavePass ? "1" : "0";

                    PrinterSettingUtils.Instance.PrinterItems.Add(printer);
                }


                saveSuccessful=PrinterSettingUtils.SaveXMLFile();
            }
            catch(Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return saveSuccessful;
        }        
    }
}
