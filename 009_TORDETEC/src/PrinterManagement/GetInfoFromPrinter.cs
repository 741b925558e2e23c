/*
 * Reads a printer's system values through a native call by address. It returns them in a new
 * PRINT_SETTING along with the port and credential fields copied from the given one.
 */
using System;
using System.Text;
using TORDETEC.Common;

namespace TORDETEC.PrinterManagement
{
    public static class GetInfoFromPrinter
    {
        #region Properties
        /// <summary>
        /// Holds the latest result. Each call replaces it and returns that same object, so an
        /// earlier caller's object is not changed by later calls.
        /// </summary>
        private static PRINT_SETTING PrinterInfo_Data;

        #endregion

        #region Methods
        public static PRINT_SETTING GetPrinterInfo(PRINT_SETTING printer)
        {
            // The builders passed to the native call are its output buffers, each with room for
            // 3100 characters.
            StringBuilder sysOID = new StringBuilder(3100);
            StringBuilder sysDescr = new StringBuilder(3100);
            StringBuilder sysName = new StringBuilder(3100);
            StringBuilder sysLocation = new StringBuilder(3100);

            StringBuilder hrDevicesDescr = new StringBuilder(3100);
            StringBuilder sysUptime = new StringBuilder(3100);

            StringBuilder cert_id = new StringBuilder(3100);
            StringBuilder cert_pass = new StringBuilder(3100);


            string FullAddress = "";
            FullAddress = printer.ipv4Address;

            // The IPv4 address is used when set. Otherwise the IPv6 address goes through
            // GetIpTypeUrl, and that converted form is both queried and stored.
            if (FullAddress == null || FullAddress.Length == 0)
                FullAddress = GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);

            NativeMethods.Printer_GetInfo_From_Address(FullAddress, AppSetting.gAppSetting.mibCommunity,
                    null, sysOID, sysDescr, sysName, sysLocation,
                    hrDevicesDescr, sysUptime);

            PrinterInfo_Data = new PRINT_SETTING();
            PrinterInfo_Data.sysOID = sysOID.ToString();
            // Every value except sysOID is trimmed.
            PrinterInfo_Data.sysDescr = sysDescr.ToString().Trim();
            PrinterInfo_Data.sysName = sysName.ToString().Trim();
            PrinterInfo_Data.sysLocation = sysLocation.ToString().Trim();
            PrinterInfo_Data.hrDeviceDescr = hrDevicesDescr.ToString().Trim();
            PrinterInfo_Data.sysUptime = sysUptime.ToString().Trim();
            if (!string.IsNullOrEmpty(printer.ipv4Address))
            {
                PrinterInfo_Data.ipv4Address = FullAddress;
            }
            else
            {
                PrinterInfo_Data.ipv6Address = FullAddress;
            }

            // Port and credentials come from the input unchanged; the native call does not supply
            // them.
            PrinterInfo_Data.PortName = printer.PortName;
            PrinterInfo_Data.cert_port = printer.cert_port;
            PrinterInfo_Data.cert_id = printer.cert_id;
            PrinterInfo_Data.cert_pass = printer.cert_pass;
            PrinterInfo_Data.cert_bSavePass = printer.cert_bSavePass;
            return PrinterInfo_Data;
        }
        #endregion
    }
}
