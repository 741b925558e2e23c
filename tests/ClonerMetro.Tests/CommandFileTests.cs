/*
 * Checks, byte by byte, the command file that CreateInstallUninstallUpdateCommandFile writes for a
 * printer's list of widget commands. The constructor gives each test its own temp and widget
 * folders through the AppSetting statics and maps the model Kaiji to its identifier. It also
 * serves one fixed 37-byte package over HTTP on a free loopback port, whatever path is asked.
 * Build runs the handler and reads the file back; Records, InstallRecord and EndRecord then check
 * it from the outside in, each returning the bytes left for the next. BE and Sum compute the
 * big-endian words and wrapping uint sums that the header's checksums are compared with.
 */
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common.JSon;
using ClonerMetro.WidgetInstallUninstallUpdate;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace ClonerMetro.Tests
{
    /// <summary>
    /// The command file Apply builds for the printer's raw port: UEL, PJL line, 64-byte header,
    /// WOPS records, UEL. The packages are fetched from a repository on 127.0.0.1 as the program
    /// fetches them.
    /// </summary>
    public class CommandFileTests : IDisposable
    {
        /// <summary>
        /// An escape byte and eight ASCII characters, 9 bytes in all; the same bytes both open and
        /// close the file.
        /// </summary>
        private static readonly byte[] UelBytes = Encoding.ASCII.GetBytes("\x1b%-12345X");
        /// <summary>
        /// 30 bytes; with the UEL before it, the 64-byte header starts at offset 39 and the WOPS
        /// part at 103.
        /// </summary>
        private static readonly byte[] PjlBytes = Encoding.ASCII.GetBytes("@PJL ENTER LANGUAGE=DOWNLOAD\r\n");
        // 37 bytes: the WOPS part then needs padding to a multiple of 4.
        private static readonly byte[] Package = Enumerable.Range(1, 37).Select(i => (byte)i).ToArray();

        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and
        /// listener, and Dispose removes both.
        /// </summary>
        private readonly string dir;
        private readonly HttpListener repository;
        private readonly string repositoryUrl;

        public CommandFileTests()
        {
            dir = Path.Combine(Path.GetTempPath(), "ClonerMetroTests", Guid.NewGuid().ToString("N"));
            // The handler writes its command file under this folder, named from the printer's
            // sysOID, as the last test checks.
            AppSetting.gsTempAppDataFolder = Path.Combine(dir, "Temp");
            AppSetting.gsWidgetsFolder = Path.Combine(dir, "Widgets");
            Directory.CreateDirectory(AppSetting.gsTempAppDataFolder);
            AppSetting.gAppSetting.accessURLTimeout = 10000;
            // Build passes printerModel Kaiji; this 15-character name plus a NUL fills exactly the
            // header's first 16 bytes.
            AppSetting.ListPrinterIdentifier["Kaiji"] = "KJSMRT-AIO-AG-B";

            // Port 0 lets the system pick a free port; the probe is stopped so that HttpListener
            // can bind the same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // HttpListener requires each prefix to end with a slash.
            repositoryUrl = "http://127.0.0.1:" + port + "/";
            repository = new HttpListener();
            repository.Prefixes.Add(repositoryUrl);
            repository.Start();
            // A background thread, so it does not keep the test process alive.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // GetContext blocks until a request comes; once Dispose closes the
                        // listener it throws, and the empty catch ends the thread.
                        HttpListenerContext context = repository.GetContext();
                        // The same bytes for any URL, so every Widget_URL built by App downloads
                        // Package.
                        context.Response.OutputStream.Write(Package, 0, Package.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Closing first stops the serving thread before the folder is deleted recursively.
            repository.Close();
            Directory.Delete(dir, true);
        }

        private WidgetAppInfo App(string id, string version)
        {
            // The version needs three dot-separated parts: 2.0.10 gives Major 2, Minor 0, Revision
            // 10, read back as words 2, 0, 10. The fixed Framework 2.0.1 is what InstallRecord
            // expects at offsets 28 to 36.
            string[] v = version.Split('.');
            return new WidgetAppInfo
            {
                ID = id,
                Version = new WidgetVersion { Major = v[0], Minor = v[1], Revision = v[2] },
                Framework = new Framework { Major = "2", Minor = "0", Revision = "1" },
                Widget_URL = repositoryUrl + "apps/" + id + "/package.zip"
            };
        }

        private static byte[] Build(Dictionary<WidgetAppInfo, E_WOPS_CMD> commands)
        {
            // ProcessRequest must succeed here; the test that expects a failure calls the handler
            // itself.
            PRINT_SETTING printer = new PRINT_SETTING { sysOID = ".1.3.6.1.4.1.99999.1.5", printerModel = "Kaiji", listCommand = commands };
            CreateInstallUninstallUpdateCommandFile handler = new CreateInstallUninstallUpdateCommandFile();
            Assert.True(handler.ProcessRequest(printer));
            return File.ReadAllBytes(handler.Printer.operationCommandFilePath);
        }

        private static int BE(byte[] b, int offset)
        {
            // Most significant byte first: bytes 00 00 00 14 give 20.
            return (b[offset] << 24) | (b[offset + 1] << 16) | (b[offset + 2] << 8) | b[offset + 3];
        }

        private static uint Sum(byte[] b, int offset, int count)
        {
            uint sum = 0;
            // Steps 4 bytes at a time, so count is taken to be a multiple of 4; the uint sum wraps
            // on overflow, since C# arithmetic is unchecked by default.
            for (int i = offset; i < offset + count; i += 4)
            {
                sum += (uint)BE(b, i);
            }
            return sum;
        }

        private static byte[] Slice(byte[] b, int offset, int count)
        {
            return b.Skip(offset).Take(count).ToArray();
        }

        /// <summary>
        /// Checks the envelope and the header and returns the WOPS records between the START and
        /// END records, with the padding after END.
        /// </summary>
        private static byte[] Records(byte[] file)
        {
            Assert.Equal(UelBytes, Slice(file, 0, UelBytes.Length));
            Assert.Equal(PjlBytes, Slice(file, UelBytes.Length, PjlBytes.Length));
            Assert.Equal(UelBytes, Slice(file, file.Length - UelBytes.Length, UelBytes.Length));
            int header = UelBytes.Length + PjlBytes.Length;
            int wops = header + 64;
            // Everything between the header and the closing UEL: the START, command and END
            // records plus padding.
            int wopsSize = file.Length - wops - UelBytes.Length;

            Assert.Equal(Encoding.ASCII.GetBytes("KJSMRT-AIO-AG-B\0"), Slice(file, header, 16));
            Assert.Equal(new byte[16], Slice(file, header + 16, 16));
            Assert.Equal(0x00100009, BE(file, header + 32));
            Assert.Equal(0, BE(file, header + 36));
            Assert.Equal(0, BE(file, header + 40));
            // The header's word at offset 44 holds the size of the WOPS part, which must be padded
            // to a multiple of 4.
            Assert.Equal(wopsSize, BE(file, header + 44));
            Assert.Equal(0, wopsSize % 4);
            // The word at 48 sums the WOPS part; the word at 60 sums the header's first 60 bytes,
            // that is, every header word before itself.
            Assert.Equal(Sum(file, wops, wopsSize), (uint)BE(file, header + 48));
            Assert.Equal(new byte[8], Slice(file, header + 52, 8));
            Assert.Equal(Sum(file, header, 60), (uint)BE(file, header + 60));

            // START is 20 bytes: its command word, then 16 zero bytes.
            byte[] start = Slice(file, wops, 20);
            Assert.Equal((int)E_WOPS_CMD.WOPS_CMD_START, BE(start, 0));
            Assert.Equal(new byte[16], Slice(start, 4, 16));
            // Left for the callers: the command records, END and any padding after it.
            return Slice(file, wops + 20, wopsSize - 20);
        }

        /// <summary>
        /// Checks one install or update record at the start of records and returns what follows
        /// it.
        /// </summary>
        private static byte[] InstallRecord(byte[] records, E_WOPS_CMD cmd, string id, int[] version)
        {
            // An install or update record is 64 bytes of fields, with words 40 and 44 holding 1
            // and 0 and the package length at 60, followed by the package itself.
            Assert.Equal((int)cmd, BE(records, 0));
            Assert.Equal((int)E_WOPS_DTYPE.WOPS_DTYPE_WIDGET, BE(records, 4));
            Assert.Equal(Encoding.UTF8.GetBytes(id), Slice(records, 8, 8));
            Assert.Equal(version, new[] { BE(records, 16), BE(records, 20), BE(records, 24) });
            Assert.Equal(new[] { 2, 0, 1 }, new[] { BE(records, 28), BE(records, 32), BE(records, 36) });
            Assert.Equal(1, BE(records, 40));
            Assert.Equal(0, BE(records, 44));
            Assert.Equal(new byte[12], Slice(records, 48, 12));
            Assert.Equal(Package.Length, BE(records, 60));
            Assert.Equal(Package, Slice(records, 64, Package.Length));
            // No padding follows the package, so after 37 bytes the next record starts off a
            // 4-byte boundary.
            return records.Skip(64 + Package.Length).ToArray();
        }

        private static void EndRecord(byte[] rest)
        {
            Assert.Equal((int)E_WOPS_CMD.WOPS_CMD_END, BE(rest, 0));
            Assert.Equal(new byte[rest.Length - 4], Slice(rest, 4, rest.Length - 4));
            // END is 20 bytes and the padding 0 to 3 bytes. For one install, 20 + 101 + 20 = 141
            // bytes pad to 144, leaving 23 here.
            Assert.True(rest.Length >= 20 && rest.Length < 24);
        }

        [Fact]
        public void InstallCarriesVersionFrameworkAndPackage()
        {
            byte[] file = Build(new Dictionary<WidgetAppInfo, E_WOPS_CMD> { { App("WGT00001", "1.2.3"), E_WOPS_CMD.WOPS_CMD_INSTALL } });
            EndRecord(InstallRecord(Records(file), E_WOPS_CMD.WOPS_CMD_INSTALL, "WGT00001", new[] { 1, 2, 3 }));
        }

        [Fact]
        public void UninstallCarriesTheIdOnly()
        {
            // A delete record is 28 bytes: command, data type, the 8-byte ID and 12 zero bytes; 20
            // + 28 + 20 = 68 is already a multiple of 4, so exactly 20 bytes follow.
            byte[] records = Records(Build(new Dictionary<WidgetAppInfo, E_WOPS_CMD> { { new WidgetAppInfo { ID = "WGT00002" }, E_WOPS_CMD.WOPS_CMD_DELETE } }));
            Assert.Equal((int)E_WOPS_CMD.WOPS_CMD_DELETE, BE(records, 0));
            Assert.Equal((int)E_WOPS_DTYPE.WOPS_DTYPE_WIDGET, BE(records, 4));
            Assert.Equal(Encoding.UTF8.GetBytes("WGT00002"), Slice(records, 8, 8));
            Assert.Equal(new byte[12], Slice(records, 16, 12));
            EndRecord(records.Skip(28).ToArray());
        }

        [Fact]
        public void UpdateKeepsOnlyValidCommands()
        {
            // An ID that is not 8 bytes fails validation and is left out of the file.
            byte[] file = Build(new Dictionary<WidgetAppInfo, E_WOPS_CMD>
            {
                { new WidgetAppInfo { ID = "WGT0003" }, E_WOPS_CMD.WOPS_CMD_DELETE },
                { App("WGT00004", "2.0.10"), E_WOPS_CMD.WOPS_CMD_UPGRADE }
            });
            // InstallRecord reads the upgrade right after START, so no delete record comes before
            // it.
            EndRecord(InstallRecord(Records(file), E_WOPS_CMD.WOPS_CMD_UPGRADE, "WGT00004", new[] { 2, 0, 10 }));

            // With no valid command no file is made and the request fails.
            PRINT_SETTING printer = new PRINT_SETTING { sysOID = ".1.3.6.1.4.1.99999.1.6", printerModel = "Kaiji",
                listCommand = new Dictionary<WidgetAppInfo, E_WOPS_CMD> { { new WidgetAppInfo { ID = "WGT0003" }, E_WOPS_CMD.WOPS_CMD_DELETE } } };
            // A sysOID that the first Build did not use gives a file name of its own, so the check
            // below cannot see the earlier file.
            Assert.False(new CreateInstallUninstallUpdateCommandFile().ProcessRequest(printer));
            Assert.False(File.Exists(Path.Combine(AppSetting.gsTempAppDataFolder, printer.sysOID + "_cmdFile.data")));
        }
    }
}
