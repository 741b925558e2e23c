/*
 * Builds devices with WiaDeviceFactory from ids listed in the device file that StandIns registers.
 * It checks the connection type, model and name each one reports. An id that is not in that file
 * is refused with NotSupportedException.
 */
using System;
using PelreLin.Model.Wia;
using Xunit;

namespace PelreLin.Tests
{
    /// <summary>
    /// WiaDeviceFactory tells the devices of the stand-in's device file apart by their WIA
    /// properties.
    /// </summary>
    public class WiaTests
    {
        public WiaTests()
        {
            // Ensure is empty; calling it runs the static constructor of StandIns first, which
            // sets WNC_DEVICE_FILE before any factory call.
            StandIns.Ensure();
        }

        [Fact]
        public void UsbLanAndWsdDevicesAreToldApart()
        {
            IWiaDevice usb = WiaDeviceFactory.Create(StandIns.UsbId);
            Assert.Equal(WiaConnectionType.USB, usb.Connection);
            // The model column of this line is empty, yet Model is ABC-100, the start of the
            // description "ABC-100 (USB)".
            Assert.Equal("ABC-100", usb.Model);
            Assert.Equal("ABC-100 scanner", usb.Name);

            IWiaDevice lan = WiaDeviceFactory.Create(StandIns.LanId);
            Assert.Equal(WiaConnectionType.LAN, lan.Connection);
            Assert.Equal("ABC-200", lan.Model);

            IWiaDevice wsd = WiaDeviceFactory.Create(StandIns.WsdId);
            Assert.Equal(WiaConnectionType.WSD, wsd.Connection);
            Assert.Equal("ABC-300", wsd.Model);
            // For the WSD device, Name is the friendly-name column rather than the name column
            // "WSD scanner".
            Assert.Equal("ABC-300 in the office", wsd.Name);
        }

        [Fact]
        public void AnUnknownDeviceIsRefused()
        {
            Assert.Throws<NotSupportedException>(() => WiaDeviceFactory.Create("{00000000-0000-0000-0000-000000000000}\\0009"));
        }
    }
}
