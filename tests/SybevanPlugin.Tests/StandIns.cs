using System;
using System.IO;
using Microsoft.Win32;

namespace SybevanPlugin.Tests
{
    /// <summary>
    /// As in tests/PelreLin.Tests: the registry value InstallFolder (HKLM, 32-bit view), where
    /// PelreLin finds DLDPHSBM.dll, names the test folder; the WIA device file of
    /// libWinNativeCore.so is named by WNC_DEVICE_FILE.
    /// </summary>
    internal static class StandIns
    {
        private const string HubKey = @"SOFTWARE\Torritix\Torritix Printer Hub";

        public const string UsbId = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0011";
        public const string LanId = "{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0012";

        static StandIns()
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (var hub = baseKey.CreateSubKey(HubKey))
            {
                hub.SetValue("InstallFolder", AppDomain.CurrentDomain.BaseDirectory);
            }

            string deviceFile = Path.Combine(Path.GetTempPath(), "sybevanplugin-tests-devices.txt");
            File.WriteAllLines(deviceFile, new[]
            {
                "# id\tdescription\tname\tmodel\tfriendly name",
                UsbId + "\tABC-100 (USB)\tABC-100 scanner\t\t",
                LanId + "\tABC-200 (NETWORK)\tABC-200 scanner\t\t",
            });
            Environment.SetEnvironmentVariable("WNC_DEVICE_FILE", deviceFile);
        }

        public static void Ensure()
        {
        }
    }
}
