/*
 * Represents a device on a WSD connection that is accepted only when its model name property
 * equals a fixed constant. The constructor checks the device, reads its friendly and model names
 * once and closes it, so the properties return cached values. IsSupportedDevice runs the same
 * check without throwing.
 */
using System;
using PelreLin.Common.Log;
using PelreLin.Model.Native;
using PelreLin.Model.Wia.Utils;

namespace PelreLin.Model.Wia.Device
{
    public class WsdWiaDevice : IWiaDevice
    {
        private string _wiaModelName;
        private string _wiaFriendlyName;
        private string _deviceId;

        public WsdWiaDevice(string deviceId)
        {
            using (var d = new WiaDevice(deviceId))
            {
                // An unsupported device throws NotSupportedException, so callers can check first
                // with IsSupportedDevice.
                if (!CheckDevice(d))
                {
                    throw new NotSupportedException("WsdWiaDevice.WsdWiaDevice: Unsupported device");
                }
                _wiaFriendlyName = d.ReadPropertyBstr(WiaConstant.WIAPROP_FRIENDLYNAME);
                _wiaModelName = d.ReadPropertyBstr(WiaConstant.WIAPROP_MODELNAME);
            }
            _deviceId = deviceId;
        }

        public string DeviceId
        {
            get { return _deviceId; }
        }

        public string Name
        {
            get { return _wiaFriendlyName; }
        }

        public string Model
        {
            get { return _wiaModelName; }
        }

        public WiaConnectionType Connection
        {
            get { return WiaConnectionType.WSD; }
        }

        public static bool IsSupportedDevice(string deviceId)
        {
            Logger.WriteInfo("WsdWiaDevice.IsSupportedDevice: Start");

            try
            {
                using (var d = new WiaDevice(deviceId))
                {
                    return CheckDevice(d);
                }
            }
            catch(Exception e)
            {
                // Any failure to open or read the device counts as unsupported. The property may
                // be absent on other devices, so the error is only logged and false is returned.
                Logger.WriteError(e, "Unsupported device. This may not be error because WIAPROP_MODELNAME is WIA Cusutom property");
                return false;
            }
        }

        private static bool CheckDevice(WiaDevice device)
        {
            string name = device.ReadPropertyName(WiaConstant.WIAPROP_MODELNAME);
            Logger.WriteInfo("WsdWiaDevice.CheckDevice: model = {0}", name ?? "");

            // Equals here is an ordinal, case-sensitive comparison.
            return !string.IsNullOrEmpty(name) && name.Equals(WiaConstant.WIAPROP_MODELNAME_STR);
        }
    }
}
