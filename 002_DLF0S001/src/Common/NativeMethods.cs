/*
 * Declares P/Invoke entry points into the one native library named by DLL_MODULE_NET_UTILITY: an
 * init call, three SNMP queries against a device address and community that fill buffers the
 * caller supplies, and two calls that turn an XML file into another file by path. All members are
 * static extern, so a missing library or entry point surfaces only at the first call, as
 * DllNotFoundException or EntryPointNotFoundException.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DLF0S001.Common
{
    public static class NativeMethods
    {
        /*******************************************************************
         * System Definition.
         ******************************************************************/
        public const string DLL_MODULE_NET_UTILITY         = "DLDPHUTS.dll";

        /// <summary>
        /// Takes no arguments and returns nothing, so CharSet.Auto has no effect here and managed
        /// code cannot check whether it succeeded.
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

        /// <summary>
        /// out_data is a blittable array, so it is pinned and the native side writes straight into
        /// it; the caller allocates it, and ref lets the native side overwrite szOut_Len. The int
        /// result is the native status.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetMib_From_Address(
            string szIn_Address,              
            string szIn_Community,				
            string szIn_OID,						
            Byte[] out_data,
            ref int szOut_Len
                                     );
        /// <summary>
        /// The StringBuilder output is marshalled as an ANSI buffer sized by its Capacity, so
        /// callers must set Capacity before the call; out_data and szOut_Len follow the same rules
        /// as Printer_GetMib_From_Address.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi)]
        public static extern int Printer_GetNextMib_From_Address(
            string szIn_Address,             
            string szIn_Community,				
            string szIn_OID,						
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOut_OID_next,
            Byte[] out_data,
            ref int szOut_Len
                                     );
        /// <summary>
        /// CharSet.Unicode passes both paths as UTF-16, unlike the ANSI SNMP calls; both arguments
        /// are inputs, and the result goes to the file named by the second.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int DecodeXMLFile(
										 string szIn_EncryptedFile,			//ft_S_wchar				szIn_EncryptedFile[MAX_PATH],         /* Encrypted File */
										 string szOut_ReadableFile			//ft_S_wchar				szOut_ReadableFile[MAX_PATH]		 /* Readable File */
									  );
        /// <summary>
        /// Arguments run the other way from DecodeXMLFile: the readable file comes first and the
        /// encrypted file second.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int EncodeXMLFile(
										 string szIn_File,					//ft_S_wchar				szIn_File[MAX_PATH],                  /* Readable File */
										 string szOut_EncryptedFile			//ft_S_wchar				szOut_EncryptedFile[MAX_PATH]		 /* Encrypted File */
									  );

    }
}
