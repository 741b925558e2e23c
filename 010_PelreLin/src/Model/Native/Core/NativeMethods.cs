/*
 * P/Invoke declarations for the native library, covering WIA device handles, reading device
 * properties into caller buffers, and encoding or decoding files. All functions use the stdcall
 * convention, and the string-taking ones marshal Unicode.
 */
using System.Runtime.InteropServices;
using System.Text;

/**
 * WinNativeCore.dll wrappring class
 */
namespace PelreLin.Model.Native.Core
{
    class NativeMethods
    {
        /// <summary>
        /// Resolved by name at the first call, so a missing DLL surfaces as DllNotFoundException
        /// there.
        /// </summary>
        private const string DLL_NAME = "WinNativeCore.dll";

        // WIA
        [DllImport(DLL_NAME, EntryPoint = "WncWiaCreateDevice", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern System.IntPtr WncWiaCreateDevice(string deviceId);

        /// <summary>
        /// The caller passes a StringBuilder and its capacity. WiaDevice treats a negative result
        /// as failure and one above size as the length needed.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "WncWiaReadPropertyName", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int WncWiaReadPropertyName(System.IntPtr device, uint propId, StringBuilder str, uint size);

        [DllImport(DLL_NAME, EntryPoint = "WncWiaReadPropertyBstr", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int WncWiaReadPropertyBstr(System.IntPtr device, uint propId, StringBuilder str, uint size);

        /// <summary>
        /// Releases a handle returned by WncWiaCreateDevice.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "WncWiaDeleteDevice", CallingConvention = CallingConvention.StdCall)]
        public static extern void WncWiaDeleteDevice(System.IntPtr device);

        // File
        [DllImport(DLL_NAME, EntryPoint = "WncEncodeFile", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void WncEncodeFile(string dst, string src);

        /// <summary>
        /// Both file functions take the destination path first and the source second.
        /// </summary>
        [DllImport(DLL_NAME, EntryPoint = "WncDecodeFile", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void WncDecodeFile(string dst, string src);
    }
}
