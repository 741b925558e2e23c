/*
 * Reads a version string from a native library given by path. It loads the library, looks up the
 * export named by ApiSiGetSwVersion, and calls it through a stdcall Unicode delegate with a
 * 1024-character buffer. The text is returned only when that call reports true. A failed load or
 * lookup, a false result or an exception (logged through LogCtrl) leaves the result empty, and the
 * finally block frees the library handle on each exit.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DLF0S001.Common
{
    public class LoadDynamicDll
    {
        public static string ApiSiGetSwVersion = "SiGetSWVersion";
        public static string ApiSiCompSwVersion = "SiCompSWVersion";

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public delegate bool SiGetSWVersion(ref string outVersionString, ref int ioVersionString);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate bool SiGetSWVersionBuffer(StringBuilder outVersionString, ref int ioVersionString);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public delegate bool SiCompSWVersion(string inCompVersionString, ref int outResultCode);

        public static string GetSWVersion(string dllPath)
        {
            string value = string.Empty;
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Utility.LoadLibrary(dllPath);
                if (ptr == IntPtr.Zero)
                {
                    return value;
                }
                IntPtr func = Utility.GetProcAddress(ptr, Common.LoadDynamicDll.ApiSiGetSwVersion);
                if (func == IntPtr.Zero)
                {
                    return value;
                }
                // The private StringBuilder delegate gives the native side a writable buffer, and
                // its capacity, 1024, is also passed by reference; the length left in
                // lengthOfValue after the call is not read.
                SiGetSWVersionBuffer fnSiGetSWVersion = (SiGetSWVersionBuffer)Marshal.GetDelegateForFunctionPointer(func, typeof(SiGetSWVersionBuffer));
                int lengthOfValue = 1024;
                StringBuilder tmpValue = new StringBuilder(lengthOfValue);
                if (fnSiGetSWVersion(tmpValue, ref lengthOfValue))
                {
                    value = tmpValue.ToString();
                }
                return value;
            }
            catch (Exception ex)
            {
                Common.LogCtrl.WritelogError(ex);
                return value;
            }
            finally
            {
                Utility.FreeLibrary(ptr);
            }
        }
    }
}
