/*
 * Declares entry points in a native library for writing and reading a scanner's scan password by
 * device ID. Both pass text as Unicode StringBuilder buffers with the Cdecl calling convention and
 * return a bool.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace DORRATIA.Common
{
     static class Utils
    {
        public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll"; 

        [DllImport(Utils.DLL_MODULE_NET_UTILITY, EntryPoint = "WriteScanPassWord", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]        
        public static extern bool WriteScanPassWord(StringBuilder deviceID, StringBuilder password);

        [DllImport(Utils.DLL_MODULE_NET_UTILITY, EntryPoint = "ReadScanPassWord", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]        
        public static extern bool ReadScanPassWord(StringBuilder deviceID, StringBuilder password);
    }
}
