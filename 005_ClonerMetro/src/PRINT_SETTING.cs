using System.Collections.Generic;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.JSon;

namespace ClonerMetro
{
    /// <summary>
    /// One printer's settings. A value type, so copies do not share changes; write it back after
    /// you modify it.
    /// </summary>
    public struct PRINT_SETTING
    {
        public string macAddress;
        public string sysOID;
        public string sysDescr;
        public string sysName;
        public string sysLocation;
        public string hrDeviceDescr;
        public string sysUptime;
        public string ipv4Address;
        public string ipv6Address;
        public string port;

        public string cert_id;
        public string cert_pass;
        public bool cert_bSavePass;
        public bool cert_bSavePort;

        /// <summary>
        /// SNMP: "v2" (community) or "v3" (user and passwords)
        /// </summary>
        public string SNMPCommunity;
        public string mibCommunity;
        public string v3UserName;
        public string v3AuthenticationPassWord;
        public string v3PrivacyPassWord;
        public string v3AuthenticationAlgorithm;
        public string v3PrivacyAlgorithm;

        public string printerModel;
        public string printerName;

        public AddStatus status;
        public PrinterInfo currentPrinterInfo;

        public bool isUpdating;
        public Dictionary<WidgetAppInfo, E_WOPS_CMD> listCommand;
        public string operationCommandFilePath;
        public long timeUpdate;

        /// <summary>
        /// Copies every field (currentPrinterInfo and listCommand are shared references).
        /// </summary>
        public PRINT_SETTING Clone()
        {
            return this;
        }
    }
}
