using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ClonerMetro
{
    /// <summary>
    /// Entry points exported by the vendor's network utility DLL; it must be loadable from the
    /// process search path, or the first call throws DllNotFoundException.
    /// </summary>
    public static class NativeMethods
    {
        /*******************************************************************
         * System Definition.
         ******************************************************************/
        public const string DLL_MODULE_NET_UTILITY         = "DLDPHUTS.dll";

        /// <summary>
        /// Takes no arguments and returns nothing, so the character set chosen here marshals no
        /// data.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Auto)]
        public static extern void DllInit();

        /* SNMP get  Information of device*/
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetInfo_From_Address(
            string szIn_Address,
            string szIn_Community,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_macAddress,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysOID,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysDescr,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysName,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysLocation,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_hrDeviceDescr,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysUpTime
                                     );

        /* SNMPv3 get  Information of device*/
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int PiGetInfoFromAddressSNMPv3(
            string szIn_Address,
            string szIn_UserName,
            string szIn_AuthPassword,
            string szIn_PrivPassword,
            string szIn_AuthAlgorithm,
            string szIn_PrivAlgorithm,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_macAddress,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysOID,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysDescr,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysName,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysLocation,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_hrDeviceDescr,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_sysUpTime
                                     );

        /* Port address of a printer (print queue) name */
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PiGetIpAddress(
            string szIn_PrinterName,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_Address
                                     );

        /* Send a file to the raw port 9100 of the printer; 1 when sent */
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_SendData_ViaPort9100(
            string szIn_Address,
            string szIn_FilePath
                                     );

        /// <summary>
        /// Both paths go as UTF-16 strings, unlike the ANSI SNMP calls above. The output path is a
        /// plain string, not a StringBuilder, so nothing comes back through it. The DLL writes the
        /// readable file at that path, and the int return is the only result.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int DecodeXMLFile(
										 string szIn_EncryptedFile,			//ft_S_wchar				szIn_EncryptedFile[MAX_PATH],         /* Encrypted File */
										 string szOut_ReadableFile			//ft_S_wchar				szOut_ReadableFile[MAX_PATH]		 /* Readable File */
									  );

        /// <summary>
        /// This is the reverse of DecodeXMLFile, with the same marshalling. The DLL writes the
        /// encrypted file at the second path, and only the int return comes back to the caller.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int EncodeXMLFile(
										 string szIn_File,					//ft_S_wchar				szIn_File[MAX_PATH],                  /* Readable File */
										 string szOut_EncryptedFile			//ft_S_wchar				szOut_EncryptedFile[MAX_PATH]		 /* Encrypted File */
									  );
    }
}
