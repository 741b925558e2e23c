/*
 * Reports whether the printer at the shared ipAddress answers, by querying it through a native
 * call each time IsConnected is read. Nothing is cached except one side effect: the printer's
 * sysName is stored in Utilities.sysNamePrinter. Set ipAddress before reading IsConnected.
 */
using System;
using System.Text;

namespace TORDETEC.Common
{
    public static class CheckPrinterConnection
    {
        public static string ipAddress = string.Empty;

        public static Boolean IsConnected
        {
            get { return IsPrinterConnectionEnable(ipAddress); }
        }

        private static Boolean IsPrinterConnectionEnable(String szIn_Address)
        {
            Boolean bIs_Connect = false;

            try
            {
                StringBuilder szOut_macAddress = new StringBuilder(3100);
                StringBuilder szOut_sysOID = new StringBuilder(3100);
                StringBuilder szOut_sysDescr = new StringBuilder(3100);
                StringBuilder szOut_sysName = new StringBuilder(3100);
                StringBuilder szOut_sysLocation = new StringBuilder(3100);
                StringBuilder szOut_hrDeviceDescr = new StringBuilder(3100);
                StringBuilder szOut_sysUpTime = new StringBuilder(3100);
                StringBuilder szOut_SSL = new StringBuilder(3100);
                StringBuilder szOut_MD5 = new StringBuilder(3100);

                // Each output buffer has room for 3100 characters. A zero return means the query
                // failed, and the printer counts as not connected.
                int nRes = NativeMethods.Printer_GetInfo_From_Address(szIn_Address, AppSetting.gAppSetting.mibCommunity,
                    szOut_macAddress, szOut_sysOID, szOut_sysDescr, szOut_sysName, szOut_sysLocation,
                    szOut_hrDeviceDescr, szOut_sysUpTime);

                if (nRes == 0)
                {
                    bIs_Connect = false;
                    return bIs_Connect;
                }

                //Cache printer info
                Utilities.sysNamePrinter = szOut_sysName.ToString().Trim();

                long nSysUpTime;

                // A sysUpTime that fails to parse leaves 0, so only a positive uptime counts as
                // connected: "4521" gives true, while "" or "abc" gives false.
                long.TryParse(szOut_sysUpTime.ToString().Trim(), out nSysUpTime);
                if (nSysUpTime > 0)
                {
                    bIs_Connect = true;
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                bIs_Connect = false;
            }
            return bIs_Connect;
        }
    }
}
