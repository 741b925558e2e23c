using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ClonerMetro.Common;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.JSon;
using ClonerMetro.PrinterManagement;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.WidgetManagement;
using Xunit;

namespace ClonerMetro.Tests
{
    /// <summary>
    /// 005's jobs against the printer and repository stand-ins, through the classes the main form
    /// runs them with.
    /// </summary>
    public class PrinterJobTests : IClassFixture<StandIns>
    {
        /// <summary>
        /// IClassFixture shares one StandIns instance across all tests of this class.
        /// </summary>
        private readonly StandIns standIns;

        public PrinterJobTests(StandIns standIns)
        {
            this.standIns = standIns;
            // The address with a port, the form the -a option accepts.
            GetParameter.Address = "127.0.0.1:" + standIns.HttpPort;
            GetParameter.PrinterName = null;
            GetParameter.PrinterModel = "Kaiji";
            AppSetting.gAppSetting.mibCommunity = "public";
            // These dialog statics outlive a test; they are cleared so that no community or SNMP
            // version chosen earlier is used.
            DlgSetSNMP.CommunityName = null;
            DlgSetSNMP.EnableSNMPv2 = false;
            DlgSetSNMP.EnableSNMPv3 = false;
            // Emptied so that the INI write and read tests see only the printers they add.
            PrinterData.gPrinterList.Clear();
        }

        /// <summary>
        /// The start: the printer found over SNMP from -a, then its apps read over HTTP.
        /// </summary>
        private static PRINT_SETTING FindPrinter()
        {
            Assert.True(PrinterData.SearchPrinterInformation());
            // Each step takes the setting the previous one returns; the last step adds
            // currentPrinterInfo, which App searches.
            PRINT_SETTING printer = GetInfoFromPrinter.GetPrinterInfo(PrinterData.gPrinterSetting);
            return new GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
        }

        private static Widget App(PRINT_SETTING printer, string id)
        {
            // Returns null when no app has the ID, which the uninstall check relies on.
            return printer.currentPrinterInfo.Widget.FirstOrDefault(w => w.ID == id);
        }

        [Fact]
        public void PrinterIsFoundOverSnmpAndItsAppsAreRead()
        {
            PRINT_SETTING printer = FindPrinter();

            Assert.Equal("00-80-92-4A-10-01", printer.macAddress);
            Assert.Equal("1.3.6.1.4.1.99999.1.5", printer.sysOID);
            Assert.Equal("OfficePrinter", printer.sysName);
            Assert.Equal("127.0.0.1", printer.ipv4Address);
            Assert.Equal(standIns.HttpPort.ToString(), printer.port);
            // sysUptime is kept as a string and must parse to a positive count.
            Assert.True(long.Parse(printer.sysUptime) > 0);
            Assert.Equal("2", printer.currentPrinterInfo.DevicesInfo.Framework.Major);
            Assert.False(App(printer, "BUILTIN1").RemovableValue);
            Assert.Equal("Scan to Folder", App(printer, "WGT00002").TextName);
        }

        [Fact]
        public void CatalogueIsReadFromTheRepository()
        {
            // Read through the WidgetManager singleton from the catalogue URL, which a later test
            // sets back to the repository's widgetCatalogue.json.
            List<WidgetCatalogInfo> catalogue = WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo;

            Assert.Equal(new[] { "WGT00001", "WGT00002", "WGT00003", "WGT00004" }, catalogue.Select(c => c.ID));
            WidgetAppInfo clock = catalogue[0].WidgetAppInfo.WidgetAppInfo;
            Assert.Equal("Clock", clock.TextName);
            Assert.Equal("http://127.0.0.1:" + standIns.RepositoryPort + "/apps/WGT00001/package.zip", clock.Widget_URL);
            // Reading the catalogue also leaves the Clock package in a local file.
            Assert.True(System.IO.File.Exists(clock.Widget_LocalPath));
        }

        [Fact]
        public void InstallUpdateAndUninstallAreSeenAppliedAfterTheRestart()
        {
            PRINT_SETTING printer = FindPrinter();
            List<WidgetCatalogInfo> catalogue = WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo;
            // By catalogue order: WGT00001 is installed, WGT00002 upgraded and WGT00003 deleted.
            printer.listCommand = new Dictionary<WidgetAppInfo, E_WOPS_CMD>
            {
                { catalogue[0].WidgetAppInfo.WidgetAppInfo, E_WOPS_CMD.WOPS_CMD_INSTALL },
                { catalogue[1].WidgetAppInfo.WidgetAppInfo, E_WOPS_CMD.WOPS_CMD_UPGRADE },
                { catalogue[2].WidgetAppInfo.WidgetAppInfo, E_WOPS_CMD.WOPS_CMD_DELETE },
            };

            // Apply: the command file is made and sent to the raw port.
            var create = new CreateInstallUninstallUpdateCommandFile();
            Assert.True(create.ProcessRequest(printer));
            var send = new SendWidgetToPrinter();
            // Send works on the setting that holds the command file path; its result replaces
            // printer, so its timeUpdate is the value the poll is compared with.
            Assert.True(send.ProcessRequest(create.Printer));
            printer = send.Printer;

            // The poll of the main form: until SNMP tells of a new boot time.
            var stopwatch = Stopwatch.StartNew();
            GetPrinterInfoAfterInstallUninstallUpdateWidget poll;
            do
            {
                // Checked before each sleep, so the loop fails after about a minute instead of
                // running forever.
                Assert.True(stopwatch.Elapsed < TimeSpan.FromSeconds(60), "the printer did not restart");
                Thread.Sleep(1000);
                // A fresh poll object each round, so no earlier answer is read again.
                poll = new GetPrinterInfoAfterInstallUninstallUpdateWidget();
                poll.ProcessRequest(printer);
            }
            // Polling goes on while timeUpdate stays within 2000 of the sent value or no sysOID
            // comes back. With 10000 sent, 11500 keeps polling, while 12500 together with a sysOID
            // stops it.
            while (Math.Abs(poll.PrinterAfterInstallUninstallUpdateWidget.timeUpdate - printer.timeUpdate) <= 2000
                   || string.IsNullOrEmpty(poll.PrinterAfterInstallUninstallUpdateWidget.sysOID));

            // The apps are read again from the restarted printer.
            printer = new GetPrinterInfoFromDataFile().GetPrinterInfo(printer);
            Assert.Equal("1", App(printer, "WGT00001").Version.Major);
            Assert.Equal("Clock", App(printer, "WGT00001").TextName);
            Assert.Equal("1", App(printer, "WGT00002").Version.Minor);
            // The deleted app is gone, while the built-in one stays.
            Assert.Null(App(printer, "WGT00003"));
            Assert.NotNull(App(printer, "BUILTIN1"));
        }

        [Fact]
        public async Task LoginIsAskedWhenThePrinterAnswers401()
        {
            // A separate printer process on fresh ports, started with a login, so the shared
            // printer keeps running without one.
            int http = StandIns.FreePort();
            Process printer = standIns.StartPrinter(http, StandIns.FreePort(), StandIns.FreePort(), "--login admin:secret");
            try
            {
                // Registered before the call, so it is ready when GetPrinterInfo asks for a login.
                Task<bool> login = StandIns.Answer<DlgInputPasscode>(dialog =>
                {
                    StandIns.Type(dialog, "txt_UserID", "admin");
                    StandIns.Type(dialog, "txt_Passcode", "secret");
                    StandIns.Click(dialog, "btn_OK");
                });
                // Given directly, with no SNMP search; GetPrinterInfoFromDataFile reaches the
                // printer by ipv4Address and port.
                var setting = new PRINT_SETTING { ipv4Address = "127.0.0.1", port = http.ToString(), macAddress = "00-80-92-4A-10-02" };

                setting = new GetPrinterInfoFromDataFile().GetPrinterInfo(setting);

                Assert.True(await login);
                Assert.NotNull(setting.currentPrinterInfo);
                // The user ID typed into the dialog is kept as cert_id.
                Assert.Equal("admin", setting.cert_id);
            }
            finally
            {
                // Stopped even when an assertion fails, so the process does not outlive the test.
                StandIns.Stop(printer);
            }
        }

        [Fact]
        public async Task WrongCommunityLeadsToTheSnmpDialog()
        {
            // With this community the first search fails; a message box and then the SNMP dialog,
            // where public is typed, let it succeed.
            AppSetting.gAppSetting.mibCommunity = "wrong";
            Task<bool> message = StandIns.Answer<DlgMessageBox>(box => StandIns.Click(box, "btn_OK"));
            Task<bool> snmp = StandIns.Answer<DlgSetSNMP>(dialog =>
            {
                StandIns.Type(dialog, "txtComunityName", "public");
                StandIns.Click(dialog, "btn_OK");
            });

            Assert.True(PrinterData.SearchPrinterInformation());

            Assert.True(await message);
            Assert.True(await snmp);
            Assert.Equal("00-80-92-4A-10-01", PrinterData.gPrinterSetting.macAddress);
            // The community typed in the dialog is stored on the found setting.
            Assert.Equal("public", PrinterData.gPrinterSetting.mibCommunity);
        }

        [Fact]
        public void RememberedCommunityIsUsedWhenTheAddressHasAPort()
        {
            // As a start whose SNMP dialog had "public" typed and Remember ticked left it.
            DlgSetSNMP.IsRemember = DlgSetSNMP.EnableSNMPv2 = true;
            // The same MAC and address as the fixture's printer, with community public, written
            // while IsRemember and EnableSNMPv2 are set.
            PrinterData.gPrinterList.Add(new PRINT_SETTING { macAddress = "00-80-92-4A-10-01", ipv4Address = "127.0.0.1", mibCommunity = "public", SNMPCommunity = "v2" });
            Assert.True(PrinterData.WriteAllSettingToINI());
            // The flags are cleared and the global community made wrong, so only the written
            // setting can supply public.
            DlgSetSNMP.IsRemember = DlgSetSNMP.EnableSNMPv2 = false;
            AppSetting.gAppSetting.mibCommunity = "wrong";
            Task<bool> message = StandIns.Answer<DlgMessageBox>(box => StandIns.Click(box, "btn_OK"));
            Task<bool> snmp = StandIns.Answer<DlgSetSNMP>(dialog =>
            {
                StandIns.Type(dialog, "txtComunityName", "public");
                StandIns.Click(dialog, "btn_OK");
            });

            // The remembered community is found for an address with a port, so neither dialog
            // opens and both answers read as false.
            Assert.True(PrinterData.InitSettingParameter());

            // Waited for on this thread: resumed on another, the next tests would run away from
            // the thread Parent was made on, and a dialog over Parent would wait for it forever.
#pragma warning disable xUnit1031
            Assert.False(message.Result);
            Assert.False(snmp.Result);
#pragma warning restore xUnit1031
            Assert.Equal("public", PrinterData.gPrinterSetting.mibCommunity);
        }

        [Fact]
        public void PrintersSettingIsWrittenAndReadBack()
        {
            PRINT_SETTING printer = FindPrinter();
            // With cert_bSavePort set, the port is expected back after the round trip.
            printer.cert_bSavePort = true;
            PrinterData.gPrinterList.Add(printer);
            // Only an IPv6 address and a different model, to show that those fields survive too.
            var other = new PRINT_SETTING { macAddress = "00-80-92-4A-10-09", ipv6Address = "fd00::9", printerModel = "Zakuro", sysName = "Second printer" };
            PrinterData.gPrinterList.Add(other);

            Assert.True(PrinterData.WriteAllSettingToINI());
            // Emptied so that InitSetting rebuilds the list from the file alone, in the order
            // written.
            PrinterData.gPrinterList.Clear();
            Assert.True(PrinterData.InitSetting());

            Assert.Equal(2, PrinterData.gPrinterList.Count);
            PRINT_SETTING first = PrinterData.gPrinterList[0];
            Assert.Equal(printer.macAddress, first.macAddress);
            Assert.Equal(printer.sysOID, first.sysOID);
            Assert.Equal("127.0.0.1", first.ipv4Address);
            Assert.Equal(standIns.HttpPort.ToString(), first.port);
            Assert.Equal("Kaiji", first.printerModel);
            Assert.Equal("fd00::9", PrinterData.gPrinterList[1].ipv6Address);
            Assert.Equal("Second printer", PrinterData.gPrinterList[1].sysName);
        }

        [Fact]
        public void SettingsLoadWhenAnEarlierStartLeftItsDecodedCopies()
        {
            // A start that ended before its clean-up leaves both decoded copies in the data folder.
            System.IO.File.WriteAllText(AppSetting.gAppSettingFile, "[GENERAL]\n");
            System.IO.File.WriteAllText(AppSetting.gAppSettingPrinterIndenifire, "[Models]\n");
            try
            {
                Assert.True(AppSetting.InitSetting());
                Assert.Equal("KJSMRT-AIO-AG-B", AppSetting.ListPrinterIdentifier["Kaiji"]);
            }
            finally
            {
                // InitSetting can load a different catalogue URL; it is restored so that later
                // catalogue reads reach the fixture's repository.
                AppSetting.gAppSetting.urlWidgetCatalog = "http://127.0.0.1:" + standIns.RepositoryPort + "/widgetCatalogue.json";
            }
        }

        [Fact]
        public void ModelListedTwiceInPrinterIndentifireKeepsTheFirstName()
        {
            string file = System.IO.Path.Combine(standIns.DataHome, "PrinterIndentifireTwice.ini");
            // Kaiji appears under two sections; the first name read must win.
            System.IO.File.WriteAllText(file, "[Models]\nKaiji=KJSMRT-AIO-AG-B\n[Other]\nKaiji=OTHER-NAME\n");
            try
            {
                // TheFile chooses the file ListPrinterIdentifier is read from; the finally block
                // sets it back so that later tests use the program's own file.
                AppSetting.TheFile = file;
                Assert.Equal("KJSMRT-AIO-AG-B", AppSetting.ListPrinterIdentifier["Kaiji"]);
            }
            finally
            {
                AppSetting.TheFile = AppSetting.gAppSettingPrinterIndenifire;
            }
        }
    }
}
