/*
 * Runs the TORDETEC backup and restore controller against a local printer on 127.0.0.1. The
 * Plugged fixture does the host start-up once, and xUnit shares it across all tests of the class.
 * That start-up sets the host values, plugs in Path and Base, sends IsSupported and loads
 * AppManager.ini into the static fields of AppSetting. Each test then asks the fixture for a new
 * BackupRestoreCtrl, which rewrites PrintersSetting.xml and empties the backup root. Tests then
 * create folders named "device_yy_MM_dd HH_mm_ss$sysName" under that root. The listing, deletion,
 * download, restore and device ordering checks all rest on that naming.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TORDETEC.Common;
using TORDETEC.Common.Downloader;
using TORDETEC.PlugIn;
using TORDETEC.PrinterManagement;
using Xunit;

namespace TORDETEC.Tests
{
    /// <summary>
    /// The plug-in as the host starts it for a network printer: Path, Base, IsSupported (which
    /// keeps the printer's address), then what the view's constructor does: the settings of
    /// AppManager.ini, then the controller, which reads the printer over SNMP and the remembered
    /// login of PrintersSetting.xml.
    /// </summary>
    public sealed class Plugged : IDisposable
    {
        /// <summary>
        /// DeviceFolderID is the form of this id that backup folder names start with: ':' and '_'
        /// both appear as '-'.
        /// </summary>
        public const string DeviceID = "SN:0001_A";
        public const string DeviceFolderID = "SN-0001-A";
        public readonly Printer Printer = new Printer();
        public readonly Host Host = new Host();
        public readonly Plugin Plugin = new Plugin();
        /// <summary>
        /// A random folder name per fixture, handed to the host as AppDataFolder and deleted from
        /// LocalApplicationData in Dispose.
        /// </summary>
        private readonly string hostAppData = "TORDETEC.Tests-" + Guid.NewGuid().ToString("N");

        public Plugged()
        {
            Host.Values["AppDataFolder"] = hostAppData;
            Host.Values["PrinterCommunity"] = "public";
            Host.Values["PrinterPortName"] = "IP_127.0.0.1";
            Host.Xml["IPaddress"] = "127.0.0.1";
            Host.Xml["DeviceUniqueID"] = DeviceID;
            // The plug-in's folder, where the build puts TORDETEC.xml and AppManager.ini.
            Plugin.SetObjectsToPlugin("Path", new List<object> { AppDomain.CurrentDomain.BaseDirectory });
            Plugin.SetObjectsToPlugin("Base", new List<object> { Host });
            // The XML answer is discarded; only the call's effect on the plugin is used.
            Plugin.GetXMLFromPlugin("<get><request>IsSupported</request><iconname>P1</iconname></get>");
            string log;
            // The log from InitSetting is the assertion message, so a failed load shows its
            // reason.
            Assert.True(AppSetting.InitSetting(hostAppData, out log), log);
        }

        /// <summary>
        /// Writes the remembered login of this printer (and of another device), then makes the
        /// controller as the view does.
        /// </summary>
        public BackupRestoreCtrl Controller(string savePass = "1")
        {
            // The second PrinterItem, for device OTHER, supplies the sysName OtherPrinter that the
            // listing test expects on the backup it renames; savePass fills cert_bSavePass.
            File.WriteAllText(Path.Combine(AppSetting.gsAppDataFolder, "PrintersSetting.xml"),
                "<PrinterSetting><PrinterItem><deviceUniqueID>" + DeviceID + "</deviceUniqueID><sysName>" + Printer.SysName
                + "</sysName><macAddress>IP_127.0.0.1</macAddress><cert_id>" + Printer.User + "</cert_id><cert_pass>" + Printer.Password
                + "</cert_pass><cert_bSavePass>" + savePass + "</cert_bSavePass><cert_port>" + Printer.HttpPort + "</cert_port></PrinterItem>"
                + "<PrinterItem><deviceUniqueID>OTHER</deviceUniqueID><sysName>OtherPrinter</sysName></PrinterItem></PrinterSetting>");
            var ctrl = new BackupRestoreCtrl(Plugin);
            Assert.True(ctrl.m_IsInitCompleted);
            // The backup root is shared by every test through the fixture, so it is emptied here
            // and each test starts with no backups.
            if (Directory.Exists(ctrl.m_BackupRootFolder))
            {
                Directory.Delete(ctrl.m_BackupRootFolder, true);
            }
            return ctrl;
        }

        public void Dispose()
        {
            Printer.Dispose();
            // Deletes the whole host app-data folder recursively after the printer is disposed.
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), hostAppData), true);
        }
    }

    public class BackupRestoreTests : IClassFixture<Plugged>
    {
        private readonly Plugged plugged;

        public BackupRestoreTests(Plugged plugged)
        {
            this.plugged = plugged;
        }

        [Fact]
        public void SettingsComeFromAppManagerIniAndItsDecodedCopyIsRemoved()
        {
            // These numbers and the default user name come from the AppManager.ini that the build
            // copies next to the tests.
            Assert.Equal(60, AppSetting.gAppSetting.accessBkupFileTimeout);
            Assert.Equal(300, AppSetting.gAppSetting.accessRestoreTimeout);
            Assert.Equal(5, AppSetting.gAppSetting.bMaxNum_BackupPrinter);
            Assert.Equal(5, AppSetting.gAppSetting.bMaxNum_BackupDevice);
            Assert.Equal("admin", AppSetting.gsDefaultUsername);
            Assert.Equal(Path.Combine(AppSetting.gsAppDataFolder, "Bkup"), AppSetting.gsDataBkup);
            Assert.EndsWith("TORDETEC", AppSetting.gsAppDataFolder);
            Assert.False(File.Exists(AppSetting.gAppSettingFile));
            Assert.False(Directory.Exists(AppSetting.gAppLocalFolderIniTmpPath));
        }

        [Fact]
        public void OldLogFoldersAreClearedAndOtherFoldersEndingInLogKept()
        {
            // An old log folder is named date, LOG_SEPERATE, then gsLogFolder; with 20000101 it is
            // old enough to be cleared, while "PrinterLog" only ends in Log and has to stay.
            string old = Path.Combine(AppSetting.gsAppDataFolder, "20000101" + Constant.LOG_SEPERATE + AppSetting.gsLogFolder);
            string other = Path.Combine(AppSetting.gsAppDataFolder, "PrinterLog");
            Directory.CreateDirectory(old);
            Directory.CreateDirectory(other);

            LogCtrl.ClearOldLog();

            Assert.False(Directory.Exists(old));
            Assert.True(Directory.Exists(other));
            // The kept folder is removed by the test itself so it does not stay in the shared
            // app-data folder.
            Directory.Delete(other);
        }

        [Theory]
        [InlineData("1", Printer.Password)]
        [InlineData("0", "")]
        public void ThePrinterIsReadOverSnmpWithItsRememberedLogin(string savePass, string password)
        {
            // With savePass "0" the controller keeps the user but drops the stored password,
            // giving an empty cert_pass.
            BackupRestoreCtrl ctrl = plugged.Controller(savePass);

            PrinterInfo printer = ctrl.CurrentPrinterInfo;
            Assert.Equal(Plugged.DeviceID, printer.DeviceUniqueID);
            Assert.Equal("127.0.0.1", printer.Data.ipv4Address);
            Assert.Equal(Printer.SysName, printer.Data.sysName);
            // The backup root is gsDataBkup joined with the printer's SysOID as read from the
            // printer.
            Assert.Equal(Path.Combine(AppSetting.gsDataBkup, Printer.SysOID), ctrl.m_BackupRootFolder);
            Assert.Equal(Printer.User, printer.Data.cert_id);
            // A password that is not to be remembered has to be entered again.
            Assert.Equal(password, printer.Data.cert_pass);
            // The remembered cert_port ends up on the plugin as PrinterPort.
            Assert.Equal(plugged.Printer.HttpPort.ToString(), plugged.Plugin.PrinterPort);
        }

        /// <summary>
        /// What the view does on "Back up now" with the remembered login and port: download
        /// data0006.bin into a new backup folder, then wrap it as a PJL download job.
        /// </summary>
        [Fact]
        public void BackupWrapsThePrintersDataAsAPjlDownloadJob()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            PRINT_SETTING data = ctrl.CurrentPrinterInfo.Data;
            // For example, "SN-0001-A_24_03_05 14_30_00$" plus sysName marks a backup of this
            // device taken on 2024/03/05 at 14:30:00.
            string folder = Path.Combine(ctrl.m_BackupRootFolder, Plugged.DeviceFolderID + "_24_03_05 14_30_00$" + data.sysName);
            Directory.CreateDirectory(folder);
            // The URL has no scheme: address, colon, port, then the file path on the printer.
            string url = data.ipv4Address + ":" + plugged.Plugin.PrinterPort + "/data/data0006.bin";
            int totalStep;
            Assert.True(ctrl.BuildStepBackup(url, folder, "data0006.bin", out totalStep));
            // The firmware string is taken from sysDescr and hrDeviceDescr and set on the plugin
            // before the download.
            plugged.Plugin.PrinterFW = ExtractFWFromInfoMIB.GetFWFromInfoMIB(data.sysDescr, data.hrDeviceDescr);
            ctrl.UpdateUrl(url);

            Assert.Equal(DownloadResult.Successfully, ctrl.DowloadFile(0, data.cert_id, data.cert_pass));

            byte[] uel = Encoding.ASCII.GetBytes("\x1B%-12345X");
            // The expected file is a UEL (ESC %-12345X), the PJL line ENTER LANGUAGE=DOWNLOAD with
            // CRLF, the raw bytes of data0006, then a closing UEL.
            byte[] expected = uel.Concat(Encoding.ASCII.GetBytes("@PJL ENTER LANGUAGE=DOWNLOAD\r\n")).Concat(Printer.Data0006).Concat(uel).ToArray();
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(folder, AppSetting.BackupDataFile)));
            Assert.Equal("201501011200", File.ReadAllText(Path.Combine(folder, AppSetting.fwFileName)));
            // The downloaded .bin is not left in the folder once it has been wrapped.
            Assert.Empty(Directory.GetFiles(folder, "*.bin"));
        }

        /// <summary>
        /// A wrong login opens the login dialog, a wrong port the port dialog.
        /// </summary>
        [Theory]
        [InlineData("wrong", false, DownloadResult.UnAuthorized)]
        [InlineData(Printer.Password, true, DownloadResult.PortError)]
        public void AFailedDownloadSaysWhatToAskFor(string password, bool closedPort, DownloadResult result)
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            string folder = Path.Combine(ctrl.m_BackupRootFolder, Plugged.DeviceFolderID + "_24_03_05 14_30_00$" + Printer.SysName);
            // One above the printer's HTTP port, where nothing is expected to listen, gives
            // PortError; the wrong password on the right port gives UnAuthorized.
            string url = "127.0.0.1:" + (closedPort ? plugged.Printer.HttpPort + 1 : plugged.Printer.HttpPort) + "/data/data0006.bin";
            int totalStep;
            // The result of BuildStepBackup is not checked here; the failure under test comes from
            // DowloadFile.
            ctrl.BuildStepBackup(url, folder, "data0006.bin", out totalStep);

            Assert.Equal(result, ctrl.DowloadFile(0, Printer.User, password));
            // A failed download leaves no backup file behind.
            Assert.False(File.Exists(Path.Combine(folder, AppSetting.BackupDataFile)));
        }

        /// <summary>
        /// Makes a folder under the backup root; with withData false it stays empty, which the
        /// listing treats as a failed backup.
        /// </summary>
        private static string Backup(BackupRestoreCtrl ctrl, string name, bool withData = true)
        {
            string folder = Path.Combine(ctrl.m_BackupRootFolder, name);
            Directory.CreateDirectory(folder);
            if (withData)
            {
                File.WriteAllBytes(Path.Combine(folder, AppSetting.BackupDataFile), Printer.Data0006);
            }
            return folder;
        }

        [Fact]
        public void TheListTellsOwnBackupsFromOtherDevicesAndKeepsFiveOwn()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            // Six backups of this device, dated 1 to 6 March 2024, one more than the limit of five
            // read from AppManager.ini.
            for (int i = 1; i <= 6; i++)
            {
                Backup(ctrl, Plugged.DeviceFolderID + "_24_03_0" + i + " 14_30_00$" + Printer.SysName);
            }
            // A backup from before folders carried the model: renamed with the model remembered
            // for its device.
            string other = Backup(ctrl, "OTHER_24_02_01 09_00_00");
            // A folder without the backup data file is a failed backup and is expected to be
            // deleted by the listing.
            string failed = Backup(ctrl, Plugged.DeviceFolderID + "_24_01_01 09_00_00$" + Printer.SysName, false);

            // Listing has effects on disk: it trims own backups to five, renames the old-style
            // folder and deletes the empty one.
            ctrl.DisplayBackupData();

            ListBackupData list = ctrl.BackupRestoreData;
            Assert.Equal(5, list.ListData.Count);
            Assert.All(list.ListData, b => Assert.Equal(BackupDataType.BackupData, b.Type));
            // Own backups offer "Restore", while another device's backup is listed apart as a
            // duplicate offering "Copy now".
            Assert.All(list.ListData, b => Assert.Equal("Restore", b.Data_BtnName));
            Assert.Equal(5, Directory.GetDirectories(ctrl.m_BackupRootFolder, Plugged.DeviceFolderID + "*").Length);
            FileBackupData copy = Assert.Single(list.ListDuplicateData);
            Assert.Equal(BackupDataType.DuplicateData, copy.Type);
            Assert.Equal("Copy now", copy.Data_BtnName);
            Assert.Equal("2024/02/01 09:00", copy.Data_Date);
            Assert.Equal("OtherPrinter", copy.Data_PrinterName);
            Assert.Equal(other + "$OtherPrinter", copy.Folder_Path);
            Assert.True(Directory.Exists(copy.Folder_Path));
            Assert.False(Directory.Exists(failed));
        }

        [Fact]
        public void DeletingABackupRemovesItFromTheList()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            Backup(ctrl, Plugged.DeviceFolderID + "_24_03_01 14_30_00$" + Printer.SysName);
            Backup(ctrl, Plugged.DeviceFolderID + "_24_03_02 14_30_00$" + Printer.SysName);
            ctrl.DisplayBackupData();
            FileBackupData first = ctrl.BackupRestoreData.ListData.First(b => b.Data_Date == "2024/03/01 14:30");

            // A successful delete asks for no message.
            Assert.Equal(DELETION_RESPONSE.DELETION_SUCCEED_NO_MSG, ctrl.DeleteBackup(first));
            ctrl.DisplayBackupData();

            Assert.Equal("2024/03/02 14:30", Assert.Single(ctrl.BackupRestoreData.ListData).Data_Date);
        }

        [Fact]
        public void ABackupFolderThatCannotBeRemovedIsADeleteError()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            string folder = Backup(ctrl, Plugged.DeviceFolderID + "_24_03_01 14_30_00$" + Printer.SysName);
            // The extra subfolder makes removing the backup folder fail, and DeleteBackup reports
            // this as an error code instead of throwing.
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            ctrl.DisplayBackupData();

            Assert.Equal(APP_ERROR.APP_MSG_PRINTER_DELETE_ERROR, ctrl.DeleteBackup(ctrl.BackupRestoreData.ListData[0]));
        }

        /// <summary>
        /// Restore and copy send the backup file to the printer's raw port; the printer counts as
        /// back only once its start time (now less its SNMP uptime) has moved.
        /// </summary>
        [Fact]
        public void RestoreSendsTheBackupFileToTheRawPort()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            Backup(ctrl, Plugged.DeviceFolderID + "_24_03_01 14_30_00$" + Printer.SysName);
            ctrl.DisplayBackupData();
            FileBackupData backup = ctrl.BackupRestoreData.ListData[0];
            // Port 0 lets the system pick a free port, which the environment variable then names
            // as the raw port.
            var rawPort = new TcpListener(IPAddress.Loopback, 0);
            rawPort.Start();
            Environment.SetEnvironmentVariable("DLDPHUTS_RAW_PORT", ((IPEndPoint)rawPort.LocalEndpoint).Port.ToString());
            // Accepts one connection on a background task and reads until the sender closes, so
            // Result holds everything that was sent.
            Task<byte[]> received = Task.Run(() =>
            {
                using (TcpClient client = rawPort.AcceptTcpClient())
                {
                    var data = new MemoryStream();
                    client.GetStream().CopyTo(data);
                    return data.ToArray();
                }
            });

            Assert.Equal(APP_ERROR.APP_NO_ERROR, ctrl.RestoreOrCopy(backup));
            Assert.Equal(Printer.Data0006, received.Result);
            // Right after the send the printer does not count as accessible, since its start time
            // has not moved.
            Assert.False(ctrl.IsPrinterAccessable());

            rawPort.Stop();
            // With the listener stopped the connection fails, which RestoreOrCopy reports as
            // CANNOT_SEND_DATA.
            Assert.Equal(APP_ERROR.APP_BKP_RESTORE_CANNOT_SEND_DATA, ctrl.RestoreOrCopy(backup));
        }

        /// <summary>
        /// At the device limit the view deletes the backups of the first devices in this order.
        /// </summary>
        [Fact]
        public void DevicesAreOrderedByTheirOldestBackup()
        {
            BackupRestoreCtrl ctrl = plugged.Controller();
            Backup(ctrl, "B_24_03_05 10_00_00$P");
            Backup(ctrl, "B_24_03_01 10_00_00$P");
            Backup(ctrl, "A_24_03_03 10_00_00$P");
            // The oldest backups are C on 2023/12/31, B on 2024/03/01 and A on 2024/03/03, which
            // gives the order C, B, A; B has two backups.
            Backup(ctrl, "C_23_12_31 09_00_00$P");
            var devices = new List<MaximumDeviceBK>();

            // The list is filled through ref; modelName holds the part of the folder name before
            // '_'.
            Assert.True(ctrl.GetMaximumDeviceBackuped(ref devices));

            Assert.Equal(new[] { "C", "B", "A" }, devices.Select(d => d.modelName));
            Assert.Equal(2, devices[1].pathBackup.Count);
        }
    }
}
