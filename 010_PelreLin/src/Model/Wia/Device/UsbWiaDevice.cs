/*
 * Wraps a WIA device whose description ends in "(USB)" as an IWiaDevice whose connection type is
 * USB. Both the constructor and IsSupportedDevice open a temporary WiaDevice and apply CheckDevice
 * to its description property. Only the constructor keeps data: it stores the name and description
 * before the device is disposed. Model is derived on demand from that stored description, with no
 * further device access.
 */
using PelreLin.Common.Log;
using PelreLin.Model.Native;
using PelreLin.Model.Wia.Utils;
using System;
using System.Text.RegularExpressions;

namespace PelreLin.Model.Wia.Device
{
    /// <summary>
    /// Model class that represents new usb wia devices.
    /// </summary>
    public class UsbWiaDevice : IWiaDevice
    {
        private string _wiaDescr;

        public UsbWiaDevice(string deviceId)
        {
            using (var d = new WiaDevice(deviceId))
            {
                // Throws NotSupportedException for a non-matching description; read failures and a
                // null description, which Regex.IsMatch rejects, propagate as their own
                // exceptions.
                if (!CheckDevice(d))
                {
                    throw new NotSupportedException("UsbWiaDevice.UsbWiaDevice: Unsupported device");
                }

                _wiaName = d.ReadPropertyBstr(WiaConstant.WIAPROP_NAME);
                _wiaDescr = d.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            }

            // Reached only after both reads succeed and the device is released.
            _deviceId = deviceId;
        }

        #region Implement IWiaDevice
        private string _wiaName;
        public string DeviceId
        {
            get { return this._deviceId; }
        }

        public string Name
        {
            get { return this._wiaName; }
        }

        private string _deviceId;
        private static readonly string MODEL_CAPTURE_STR = "model";
        /// <summary>
        /// Example: "Foo 12 (USB)" captures "Foo 12". With several spaces before "(USB)", all but
        /// the last stay in the capture.
        /// </summary>
        private static readonly string USB_DEVICE_DESCR_PATTERN = @"(?<" + MODEL_CAPTURE_STR + @">.+)\s+\(USB\)$";
        private string _model;
        public string Model
        {
            get
            {
                if (string.IsNullOrEmpty(this._model))
                {
                    Logger.WriteInfo("WiaDevice.Model.get: Set _model");
                    // No IgnoreCase here, so a description such as "Foo (usb)" that CheckDevice
                    // accepted yields no match; Model then stays null and is retried on each get.
                    var match = Regex.Match(this._wiaDescr, USB_DEVICE_DESCR_PATTERN);
                    if (match.Success)
                    {
                        this._model = match.Groups[MODEL_CAPTURE_STR].Value;
                    }
                    else
                    {
                        Logger.WriteInfo("WiaDevice.Model.get: Unknwon model");
                    }
                }

                return this._model;
            }
        }

        public WiaConnectionType Connection
        {
            get { return WiaConnectionType.USB; }
        }
        #endregion
        #region PUBLIC STATIC
        public static bool IsSupportedDevice(string deviceId)
        {
            Logger.WriteInfo("UsbWiaDevice.IsSupportedDevice: Start");
            // Returns false instead of throwing for any failure, so the factory can move on to its
            // next probe.
            try
            {
                using (var d = new WiaDevice(deviceId))
                {
                    return CheckDevice(d);
                }
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "UsbWiaDevice.IsSupportedDevice: Exception");
                return false;
            }
        }
        #endregion
        #region PRIVATE METHODS
        private static bool CheckDevice(WiaDevice device)
        {
            var deviceDesc =
               device.ReadPropertyBstr(WiaConstant.WIAPROP_DESCRIPTION);
            Logger.WriteInfo("UsbWiaDevice.CheckDevice: desc = {0}", deviceDesc ?? "");

            return Regex.IsMatch(
                deviceDesc, USB_DEVICE_DESCR_PATTERN,
                RegexOptions.IgnoreCase);
        }
        #endregion
    }
}
