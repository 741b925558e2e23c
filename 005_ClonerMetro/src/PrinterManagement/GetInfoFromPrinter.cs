/*
 * Queries a printer over SNMP and builds a new PRINT_SETTING from the answers, copying the
 * printer's stored connection and credential data into it. The printer is reached by its IPv4
 * address, or else by its converted IPv6 address. The global DlgSetSNMP.EnableSNMPv3 switch
 * decides between the SNMPv3 native call and the community-based native call. The community comes
 * from the printer, or else from the application settings. The last result built is also held in a
 * static field that every call overwrites.
 */
using System;
using System.Linq;
using System.Text;
using ClonerMetro;
using ClonerMetro.Common;

namespace ClonerMetro.PrinterManagement
{
    public static class GetInfoFromPrinter
    {
        #region private member

        /// <summary>
        /// Backing store for CancelGetInfo; it stays false until a caller sets it through the
        /// property.
        /// </summary>
        private static bool cancelGetInfo = false;

        /// <summary>
        /// Reassigned on each GetPrinterInfo(PRINT_SETTING) call, so it holds only the most recent
        /// result.
        /// </summary>
        private static PRINT_SETTING PrinterInfo_Data;

        #endregion

        #region Getter Setter Method

        /// <summary>
        /// Get set cancel (Cancel get information of a printer
        /// </summary>
        public static bool CancelGetInfo
        {
            get { return GetInfoFromPrinter.cancelGetInfo; }
            set { GetInfoFromPrinter.cancelGetInfo = value; }
        }

        #endregion

        #region Method

        /// <summary>
        /// Get the printer object by index in table
        /// </summary>
        /// <param name="index">Index printer in managed printer list</param>
        /// <returns>PRINT_SETTING object</returns>
        public static PRINT_SETTING GetPrinterInfo(int index)
        {
            // Looks the printer up in the shared PrinterData.gPrinterList, then queries it through
            // the overload below; an index outside that list throws.
            return GetPrinterInfo(PrinterData.gPrinterList[index]);
        }

        /// <summary>
        /// Get printer information from address ip 
        /// </summary>
        /// <param name="printer">Printer object</param>
        /// <returns>An object PRINT_SETTING</returns>
        public static PRINT_SETTING GetPrinterInfo(PRINT_SETTING printer)
        {
            // Each buffer has a capacity of 3100 characters, which is the room the native call
            // gets to write one value into.
            StringBuilder macAddress = new StringBuilder(3100);
            StringBuilder sysOID = new StringBuilder(3100);
            StringBuilder sysDescr = new StringBuilder(3100);
            StringBuilder sysName = new StringBuilder(3100);
            StringBuilder sysLocation = new StringBuilder(3100);
            StringBuilder hrDeviceDescr = new StringBuilder(3100);
            StringBuilder sysUptime = new StringBuilder(3100);

            // IPv4 is preferred; ipAddress keeps the form actually used for the query, and it is
            // stored back in the result further down.
            string ipAddress = printer.ipv4Address;
            if (string.IsNullOrEmpty(ipAddress))
            {
                // When no IPv4 address is stored, the IPv6 address is converted by GetIpTypeUrl
                // and used instead.
                ipAddress = Common.GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);
            }

            // The protocol choice is global rather than per printer: every printer is queried with
            // SNMPv3 while the dialog switch is on.
            if (DlgSetSNMP.EnableSNMPv3)
            {
                // The SNMPv3 call takes no sysUptime buffer (null is passed last), so in this
                // branch sysUptime stays empty and the result's sysUptime is an empty string.
                NativeMethods.PiGetInfoFromAddressSNMPv3(ipAddress,
                                                         printer.v3UserName,
                                                         printer.v3AuthenticationPassWord,
                                                         printer.v3PrivacyPassWord,
                                                         printer.v3AuthenticationAlgorithm,
                                                         printer.v3PrivacyAlgorithm,
                                                         macAddress,
                                                         sysOID,
                                                         sysDescr,
                                                         sysName,
                                                         sysLocation,
                                                         hrDeviceDescr,null);
            }
            else
            {

                // The printer's own community wins when it is non-empty; otherwise the
                // application-wide default from AppSetting.gAppSetting is used.
                if (!string.IsNullOrEmpty(printer.mibCommunity))
                {
                    NativeMethods.Printer_GetInfo_From_Address(ipAddress,
                                                               printer.mibCommunity,
                                                               macAddress,
                                                               sysOID,
                                                               sysDescr,
                                                               sysName,
                                                               sysLocation,
                                                               hrDeviceDescr,
                                                               sysUptime
                                                               );
                }
                else
                {
                    NativeMethods.Printer_GetInfo_From_Address(ipAddress,
                                                                AppSetting.gAppSetting.mibCommunity,
                                                                macAddress,
                                                                sysOID,
                                                                sysDescr,
                                                                sysName,
                                                                sysLocation,
                                                                hrDeviceDescr,
                                                                sysUptime
                                                                );
                }
            }

            // A fresh object is filled rather than the input, so fields not copied below keep the
            // defaults of new PRINT_SETTING().
            PrinterInfo_Data = new PRINT_SETTING();

            // MAC address and sysOID are stored as returned; the text fields after them are
            // trimmed of surrounding whitespace.
            PrinterInfo_Data.macAddress = macAddress.ToString();
            PrinterInfo_Data.sysOID = sysOID.ToString();
            PrinterInfo_Data.sysDescr = sysDescr.ToString().Trim();
            PrinterInfo_Data.sysName = sysName.ToString().Trim();
            PrinterInfo_Data.sysLocation = sysLocation.ToString().Trim();
            PrinterInfo_Data.hrDeviceDescr = hrDeviceDescr.ToString().Trim();
            PrinterInfo_Data.sysUptime = sysUptime.ToString().Trim();

            // Whichever address family was queried gets the address, so an IPv6 printer gets back
            // the converted form from GetIpTypeUrl, not its original ipv6Address.
            if (!string.IsNullOrEmpty(printer.ipv4Address))
            {
                PrinterInfo_Data.ipv4Address = ipAddress;
            }
            else
            {
                PrinterInfo_Data.ipv6Address = ipAddress;
            }
            // Connection, certificate and naming data are carried over from the input, so the
            // result can be used for later requests to the same printer.
            PrinterInfo_Data.port = printer.port;
            PrinterInfo_Data.cert_id = printer.cert_id;
            PrinterInfo_Data.cert_pass = printer.cert_pass;
            PrinterInfo_Data.cert_bSavePass = printer.cert_bSavePass;
            PrinterInfo_Data.printerModel = printer.printerModel;
            PrinterInfo_Data.printerName = printer.printerName;

            // SNMPv3 credentials and the community are copied so that the returned object can be
            // queried again with the same settings.
            PrinterInfo_Data.SNMPCommunity = printer.SNMPCommunity;
            PrinterInfo_Data.v3UserName = printer.v3UserName;
            PrinterInfo_Data.v3AuthenticationPassWord = printer.v3AuthenticationPassWord;
            PrinterInfo_Data.v3PrivacyPassWord = printer.v3PrivacyPassWord;
            PrinterInfo_Data.v3AuthenticationAlgorithm = printer.v3AuthenticationAlgorithm;
            PrinterInfo_Data.v3PrivacyAlgorithm = printer.v3PrivacyAlgorithm;

            // An empty community is not copied, so the result keeps the default value instead of
            // an empty string.
            if (!string.IsNullOrEmpty(printer.mibCommunity))
            {
                PrinterInfo_Data.mibCommunity = printer.mibCommunity;
            }
            return PrinterInfo_Data;
        }

        #endregion
    }



}
