/*
 * Chooses the IWiaDevice implementation for a device id by probing each type's IsSupportedDevice
 * in a fixed order and constructing the first one that accepts it.
 */
using System;

using PelreLin.Common.Log;
using PelreLin.Model.Wia.Device;

namespace PelreLin.Model.Wia
{
    public class WiaDeviceFactory
    {
        public static IWiaDevice Create(string deviceId)
        {
            Logger.WriteInfo("WiaDeviceFactory.create: Start (deviceId = {0})", deviceId);

            // The order settles overlaps, since WSD is probed before LAN and USB. Each probe and
            // each constructor opens the device separately.
            if (WsdWiaDevice.IsSupportedDevice(deviceId))
            {
                return new WsdWiaDevice(deviceId);
            }
            else if (LanWiaDevice.IsSupportedDevice(deviceId))
            {
                return new LanWiaDevice(deviceId);
            }
            else if (UsbWiaDevice.IsSupportedDevice(deviceId))
            {
                return new UsbWiaDevice(deviceId);
            }
            else
            {
                throw new NotSupportedException("WiaDeviceFactory.create: Unsupported device id");
            }
        }
    }
}
