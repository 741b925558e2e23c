/*
 * Reads and writes the scan folder as one string value under a fixed subkey of the current user's
 * registry hive, using the 32-bit view that RegistryIo defaults to.
 */
using PelreLin.Common.Log;
using PelreLin.Model.Io;

namespace PelreLin.Model.UserSetting
{
    public class SavePathUserSetting
    {
        private static string REGISTRY_SUBKEY = @"Software\Torritix\Torritix Printer Hub\Scan Button Manager";
        private static string REGISTRY_SCANFOLDER_NAME = "folder";

        private RegistryIo _io;

        public SavePathUserSetting()
        {
            _io = new RegistryIo(Microsoft.Win32.RegistryHive.CurrentUser, REGISTRY_SUBKEY);
        }

        public string ScanFolder { get; set; }

        public void Load()
        {
            Logger.WriteInfo("SavePathSetting.Load: Start");

            // The value is cast to string, so a missing value becomes null and a value of another
            // registry type throws.
            ScanFolder = (string)_io.Load(REGISTRY_SCANFOLDER_NAME);
        }

        public void Save()
        {
            Logger.WriteInfo("SavePathUserSetting.Save: Start");

            _io.Save(ScanFolder, REGISTRY_SCANFOLDER_NAME);
        }

        public bool HasLocalData
        {
            get { return _io.Exists(REGISTRY_SCANFOLDER_NAME); }
        }
    }
}
