using System.Runtime.InteropServices;
using System.Text;

namespace BRIDAZA.Common
{
    static class NativeMethods
    {
        /// <summary>
        /// The library must be found at run time next to the plug-in or on the search path, or the
        /// call throws.
        /// </summary>
        public const string DLL_MODULE_NET_UTILITY = "DLDPHUTS.dll";

        /// <summary>
        /// Strings are marshalled as UTF-16 with the cdecl convention; the password buffer receives
        /// the stored value as hex.
        /// </summary>
        [DllImport(NativeMethods.DLL_MODULE_NET_UTILITY, EntryPoint = "ReadScanPassWord", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ReadScanPassWord(StringBuilder deviceID, StringBuilder password);
    }
}
