using System.Runtime.InteropServices;
using System.Text;

namespace VELMEREN.Common
{
    /// <summary>
    /// Entry points of the vendor's native utility DLL: the settings file decoder and the PJL
    /// transport to the printer over USB or the network.
    /// </summary>
    public static class NativeMethods
    {
        public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll";

        /// <summary>
        /// Called once for each command echoed (bIsCommand true, data the command) and for each
        /// value line of command iIndex (bIsCommand false), then once with isFinish true.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void dlGetResultCommandNetwork(bool bIsCommand, int iIndex, string data, bool isFinish);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void dlGetResultCommandUSB(bool bIsCommand, int iIndex, string data, bool isFinish);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Unicode)]
        public static extern int DecodeXMLFile(
										 string szIn_EncryptedFile,			//ft_S_wchar				szIn_EncryptedFile[MAX_PATH],         /* Encrypted File */
										 string szOut_ReadableFile			//ft_S_wchar				szOut_ReadableFile[MAX_PATH]		 /* Readable File */
									  );

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool PiSetTargetPrinter(string printerName);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool PiIsSendPJL();

        /// <summary>
        /// Sends the query and waits for its reply; result receives the value only.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SendAndReceiveByUSB(StringBuilder port, StringBuilder query, StringBuilder result);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendAndReceiveByUSBNoWait(StringBuilder port, StringBuilder query);

        /// <summary>
        /// Sends CRLF-separated commands and reports the replies through the callback registered
        /// with GetResultCommandUSB.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendAndReceiveByUSBWait(StringBuilder port, StringBuilder query);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetResultCommandUSB(dlGetResultCommandUSB callback);

        /// <summary>
        /// port is the printer's IP address.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SendAndReceiveByNetwork(StringBuilder port, StringBuilder query, StringBuilder result);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendAndReceiveByNetworkNoWait(StringBuilder port, StringBuilder query);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendAndReceiveByNetworkWait(StringBuilder port, StringBuilder query);

        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void GetResultCommandNetwork(dlGetResultCommandNetwork callback);

        /// <summary>
        /// Encodes the panel password into output and returns the number of bytes written.
        /// </summary>
        [DllImport(DLL_MODULE_NET_UTILITY, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XSPEnc32AndBase64Enc(string password, byte[] output);
    }
}
