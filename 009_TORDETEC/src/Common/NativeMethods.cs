using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TORDETEC.Common
{
    /// <summary>
    /// Entry points of the vendor's network utility DLL (declared as in DLF0S001) and of the
    /// Windows DLLs the plug-in calls.
    /// </summary>
    public static class NativeMethods
    {
        /*******************************************************************
         * System Definition.
         ******************************************************************/
        public const string DLL_MODULE_NET_UTILITY         = "DLDPHUTS.dll";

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

        /* Send a file to the printer's raw port 9100; 0 = fail */
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_SendData_ViaPort9100(
            string szIn_Address,
            string szIn_FilePath
                                     );

        /// <summary>
        /// Both paths go as UTF-16 strings. The output path is a plain string, so the DLL writes
        /// the readable file there, and only the int return comes back.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int DecodeXMLFile(
										 string szIn_EncryptedFile,			//ft_S_wchar				szIn_EncryptedFile[MAX_PATH],         /* Encrypted File */
										 string szOut_ReadableFile			//ft_S_wchar				szOut_ReadableFile[MAX_PATH]		 /* Readable File */
									  );

        /// <summary>
        /// This reverses DecodeXMLFile: the encrypted file is written at the second path.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int EncodeXMLFile(
										 string szIn_File,					//ft_S_wchar				szIn_File[MAX_PATH],                  /* Readable File */
										 string szOut_EncryptedFile			//ft_S_wchar				szOut_EncryptedFile[MAX_PATH]		 /* Encrypted File */
									  );

        /// <summary>
        /// With no CharSet given, the strings go as ANSI. size is the capacity of retVal in
        /// characters. The return is the count of characters copied, not counting the terminator,
        /// and def is copied when the key is missing.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// The strings go as ANSI. Returns false when the write fails. Passing null as val deletes
        /// the key.
        /// </summary>
        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        /* Compares two strings, runs of digits by their numeric value */
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);
    }
}
