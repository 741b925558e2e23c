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
                StringBuilder szOut_Model = new StringBuilder(3100);
                StringBuilder szOut_InstalledMemory = new StringBuilder(3100);
                StringBuilder szOut_FwVersion = new StringBuilder(3100);
                StringBuilder szOut_Location = new StringBuilder(3100);
                StringBuilder szOut_Contact = new StringBuilder(3100);
                StringBuilder szOut_HexSerialNumber = new StringBuilder(3100);
                StringBuilder szOut_MacAddress = new StringBuilder(3100);
                StringBuilder szOut_SSL = new StringBuilder(3100);
                StringBuilder szOut_MD5 = new StringBuilder(3100);

                int nRes = NativeMethods.Printer_GetInfo_From_Address(szIn_Address, AppSetting.gAppSetting.mibCommunity,
                    szOut_Model, szOut_InstalledMemory, szOut_FwVersion, szOut_Location, szOut_Contact,
                    szOut_HexSerialNumber, szOut_MacAddress);

                if (nRes == 0)
                {
                    bIs_Connect = false;
                    return bIs_Connect;
                }

                //Cache printer info
                Utilities.sysNamePrinter = szOut_Location.ToString().Trim();

                long nPageCount;

                long.TryParse(szOut_MacAddress.ToString().Trim(), out nPageCount);
                if (nPageCount > 0)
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
