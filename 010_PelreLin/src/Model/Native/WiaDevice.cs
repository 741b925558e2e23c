/*
 * Wraps a native WIA device handle created from a device id and reads string properties from it.
 * Both public readers use ReadPropertyString, which calls the native function into a 512-character
 * buffer and retries once with a larger buffer when the reported length exceeds it. The handle is
 * released once, through Dispose or the finalizer.
 */
using System;
using System.Text;

using PelreLin.Model.Native.Core;
using PelreLin.Common.Log;

namespace PelreLin.Model.Native
{
    public class WiaDevice : IDisposable
    {
        private IntPtr _device = IntPtr.Zero;

        public WiaDevice(String deviceId)
        {
            // The handle is opened here and held until disposal.
            _device = NativeMethods.WncWiaCreateDevice(deviceId);
        }

        #region IDisposeable
        private bool _disposed = false;

        // Destructor
        ~WiaDevice()
        {
            Dispose(false);
        }

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deletes the handle whether disposing is true or false, since it is unmanaged and the
        /// finalizer must release it too.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                NativeMethods.WncWiaDeleteDevice(_device);
                _disposed = true;
            }
        }
        #endregion

        public String ReadPropertyName(uint propId)
        {
            Logger.WriteInfo("WiaDevice.ReadPropertyName: Start (propId={0})", propId);

            // The two readers differ only in which native function fills the buffer.
            return ReadPropertyString(NativeMethods.WncWiaReadPropertyName, propId);
        }

        public String ReadPropertyBstr(uint propId)
        {
            Logger.WriteInfo("WiaDevice.ReadPropertyBstr: Start (propId={0})", propId);

            return ReadPropertyString(NativeMethods.WncWiaReadPropertyBstr, propId);
        }

        private String ReadPropertyString(Func<IntPtr, uint, StringBuilder, uint, int> func, uint propId)
        {
            // Initial buffer size in characters, passed to the native call as its size argument.
            uint defaultCapacity = 512;

            StringBuilder str = new StringBuilder((int)defaultCapacity);

            int len = func(_device, propId, str, defaultCapacity);
            // A negative length signals a native failure.
            if (len < 0)
            {
                throw new Exception("WiaDevice.ReadPropertyString: Exception1");
            }
            else if (len > defaultCapacity)
            {
                // A larger length is taken as the size needed. For example, a report of 700 grows
                // the capacity to 700, and the second call must return a value from 0 to 700.
                str.Capacity = len;

                int length = func(_device, propId, str, (uint)len);
                if (length < 0 || length > len)
                {
                    throw new Exception("WiaDevice.ReadPropertyString: Exception2");
                }
                else
                {
                    return str.ToString();
                }
            }

            // Lengths from 0 to 512 return the first call's text as it is.
            return str.ToString();
        }
    }
}
