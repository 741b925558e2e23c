/*
 * Tests SoftwareVendorAPI through the IFApi interface against a registry tree that the constructor
 * rebuilds before each test and Dispose deletes afterwards, along with a temporary folder for the
 * XML files. The tree holds one software entry: its version, module id, launch command, names and
 * one printer model with a port type and a driver. The constructor then adds a link to the key
 * folder whose name matches the assembly's case. The tests call the list, check, launch-command,
 * info, verify and update methods and read the XML files those calls write or consume. The info
 * tests call SiGetSwInfo before SiGetVerify or SiSwUpdate, which then see the verify data from
 * that server answer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IF;
using Microsoft.Win32;
using Xunit;

namespace DLF0S001.Tests
{
    /// <summary>
    /// Calls SoftwareVendorAPI through IF.IFApi, as the hub host does, over a registry tree the
    /// test writes: SW DLL\DLF0S001\{software id} with its names, models and launch command.
    /// </summary>
    public class SoftwareVendorApiTests : IDisposable
    {
        /// <summary>
        /// The key under HKLM, in the 32-bit view, that holds one subtree per DLL; these tests only
        /// create and delete the DLF0S001 subtree.
        /// </summary>
        private const string DllRoot = "SOFTWARE\\Torritix\\Torritix Printer Hub\\SW DLL";
        // Mono's registry keeps key names in lower case, so software ids and model names are
        // written in lower case to match the code's ordinal comparisons.
        private const string SwId = "{aaaa0001-0000-0000-0000-000000000001}";
        /// <summary>
        /// Stored as a value, not a key name, so it keeps its upper case; the tests expect it back
        /// unchanged as module_id.
        /// </summary>
        private const string ModuleId = "{BBBB0001-0000-0000-0000-000000000001}";

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dlf0s001-" + Guid.NewGuid().ToString("N"));

        public SoftwareVendorApiTests()
        {
            Directory.CreateDirectory(_folder);
            // The 32-bit view is opened here and in Dispose, so the same tree is written and
            // removed.
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                // The false argument means no throw when the tree is missing, and a tree left by
                // an aborted run is cleared before this test writes its own.
                baseKey.DeleteSubKeyTree(DllRoot + "\\DLF0S001", false);
                using (var dll = baseKey.CreateSubKey(DllRoot + "\\DLF0S001"))
                {
                    dll.SetValue("TopReferenceURL", "http://127.0.0.1/top");
                    using (var sw = dll.CreateSubKey(SwId))
                    {
                        sw.SetValue("GetVersion", "VersionKey");
                        sw.SetValue("VersionKey", "HKEY_LOCAL_MACHINE\\" + DllRoot + "\\DLF0S001\\" + SwId + "\\version");
                        sw.SetValue("version", "1.0.0.0");
                        sw.SetValue("ModuleID", ModuleId);
                        // The $$model$$, $$address$$ and $$portname$$ placeholders are replaced
                        // from the launch file's device_info by SiGetLaunchCommand.
                        sw.CreateSubKey("Launch").SetValue("StartUp", "\"/opt/tool/tool.exe\" -m $$model$$ -a $$address$$ -p $$portname$$");
                        using (var name = sw.CreateSubKey("SWName"))
                        {
                            name.SetValue("DefaultName", "Tool");
                            name.SetValue("Description", "A tool");
                            // Names under LocalizedName are keyed by language id; the list test
                            // expects this one as a second sw_name after DefaultName, with its id
                            // in langID.
                            name.CreateSubKey("LocalizedName").SetValue("1036", "Outil");
                        }
                        sw.CreateSubKey("PackageName").SetValue("DefaultName", "Tool package");
                        // The model key is lower case to match the query "model one". Driver names
                        // are values, so "Driver One" keeps its case, and a query for "driver one"
                        // is expected to find nothing.
                        using (var model = sw.CreateSubKey("PrinterModels\\model one"))
                        {
                            model.CreateSubKey("PortType").SetValue("1", "USB");
                            model.CreateSubKey("DriverName").SetValue("1", "Driver One");
                        }
                    }
                }
            }
            // Runs after the tree is written because it looks for the lower-case dlf0s001 folder
            // that these writes create.
            MakeDllKeyNameMatchAssemblyName();
        }

        /// <summary>
        /// The DLL finds its key by its own file name, "DLF0S001", compared with case. Windows
        /// keeps a key name's case; Mono lower-cases it, so a link with the assembly's name is laid
        /// beside the lower-case key folder.
        /// </summary>
        private static void MakeDllKeyNameMatchAssemblyName()
        {
            // When MONO_REGISTRY_PATH is set, it takes the place of the machine store path. The
            // user's .mono/registry under the home folder is tried next.
            string store = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry";
            // First takes the first store that holds the lower-case key folder. It throws
            // InvalidOperationException when neither store has it, which fails the test before any
            // call is made.
            string parent = new[] { store, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono/registry") }
                .Select(s => Path.Combine(s, "LocalMachine/software/torritix/torritix printer hub/sw dll"))
                .First(p => Directory.Exists(Path.Combine(p, "dlf0s001")));
            // Directory.Exists follows an existing link, so ln is only run when no link or folder
            // of that name is there yet.
            if (!Directory.Exists(Path.Combine(parent, "DLF0S001")))
            {
                // The link target is relative, so it resolves inside parent. WaitForExit ensures
                // the link exists before the first API call.
                Process.Start(new ProcessStartInfo("ln", "-s dlf0s001 DLF0S001") { WorkingDirectory = parent, UseShellExecute = false }).WaitForExit();
            }
        }

        public void Dispose()
        {
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                baseKey.DeleteSubKeyTree(DllRoot + "\\DLF0S001", false);
            }
            Directory.Delete(_folder, true);
        }

        private string FilePath(string name)
        {
            return Path.Combine(_folder, name);
        }

        /// <summary>
        /// Returns null when SiGetSwList reports failure, and otherwise the swid of each sw
        /// element. An empty array means the call succeeded and found no match. The path goes by
        /// ref, and the file is read at whatever path comes back.
        /// </summary>
        private string[] ListedSoftware(IFApi api, string type, string name)
        {
            string file = FilePath("IF_SwList.xml");
            if (!api.SiGetSwList(ref file, type, name))
            {
                return null;
            }
            return XDocument.Load(file).Descendants("sw").Select(sw => sw.Element("swid").Value).ToArray();
        }

        [Fact]
        public void GetSwList_ListsSoftwareOfAModelOrDriver()
        {
            IFApi api = new SoftwareVendorAPI();

            string file = FilePath("IF_SwList.xml");
            // A succeeding call writes the list to the file path, and the assertions below read
            // that file.
            Assert.True(api.SiGetSwList(ref file, "ModelName", "model one"));
            XElement root = XDocument.Load(file).Root;
            Assert.Equal("http://127.0.0.1/top", root.Element("body").Element("top_ref_url").Value);
            XElement sw = root.Descendants("sw").Single();
            Assert.Equal(SwId, sw.Element("swid").Value);
            Assert.Equal(ModuleId, sw.Element("update").Element("module_id").Value);
            // The default name comes first, then the localized one.
            Assert.Equal(new[] { "Tool", "Outil" }, sw.Elements("sw_name").Select(n => n.Value));
            Assert.Equal("1036", (string)sw.Elements("sw_name").Last().Attribute("langID"));

            Assert.Equal(new[] { SwId }, ListedSoftware(api, "DriverName", "Driver One"));
            // Empty, not null: an unknown model or a driver name of different case succeeds with
            // no sw entries.
            Assert.Empty(ListedSoftware(api, "ModelName", "another model"));
            Assert.Empty(ListedSoftware(api, "DriverName", "driver one"));
        }

        [Fact]
        public void GetSwList_RefusesTheTypesThatGiveNoList()
        {
            IFApi api = new SoftwareVendorAPI();

            // ScannerName fails outright even for a name that exists as a model, while All with an
            // empty name lists every registered software.
            Assert.Null(ListedSoftware(api, "ScannerName", "model one"));
            // An unknown type parses to Others, which gives no list either.
            Assert.Null(ListedSoftware(api, "Unknown", "model one"));
            Assert.Equal(new[] { SwId }, ListedSoftware(api, "All", ""));
        }

        [Fact]
        public void CheckSw_MatchesOnlyTheSoftwareOfTheDevice()
        {
            IFApi api = new SoftwareVendorAPI();

            // True only when the id is the software registered for that model or driver; an
            // unknown id or type gives false.
            Assert.True(api.SiCheckSw(SwId, "ModelName", "model one"));
            Assert.True(api.SiCheckSw(SwId, "DriverName", "Driver One"));
            Assert.False(api.SiCheckSw(SwId, "ModelName", "another model"));
            Assert.False(api.SiCheckSw("{unknown}", "ModelName", "model one"));
            Assert.False(api.SiCheckSw(SwId, "Unknown", "model one"));
        }

        [Fact]
        public void GetLaunchCommand_ReplacesThePlaceholders_AndCutsToTheSize()
        {
            IFApi api = new SoftwareVendorAPI();
            // The launch file is a serialized SwLaunch; the API reads swid and device_info from
            // it.
            var launch = new SwLaunch();
            launch.Body.swid = SwId;
            launch.Body.device_info.model_name = "Model One";
            launch.Body.device_info.address = "127.0.0.1";
            launch.Body.device_info.port_name = "USB001";
            string launchFile = FilePath("IF_LaunchSw.xml");
            Assert.True(Common.Utility.ConvertObjectToXml(launchFile, launch));

            // size is both input and output. With 1024 the whole command fits, comes back with
            // "Model One" substituted as written, and size is left at 1024.
            string command = string.Empty;
            int size = 1024;
            Assert.True(api.SiGetLaunchCommand(launchFile, ref command, ref size));
            string whole = "\"/opt/tool/tool.exe\" -m Model One -a 127.0.0.1 -p USB001";
            Assert.Equal(whole, command);
            Assert.Equal(1024, size);

            // With size 10 the command is cut to 9 characters, the quote plus "/opt/too", and size
            // comes back as 56, the whole length, while the call still returns true.
            size = 10;
            Assert.True(api.SiGetLaunchCommand(launchFile, ref command, ref size));
            Assert.Equal("\"/opt/too", command);
            Assert.Equal(whole.Length, size);

            // A missing launch file makes both the command call and the launch call fail.
            Assert.False(api.SiGetLaunchCommand(FilePath("missing.xml"), ref command, ref size));
            Assert.False(api.SiLaunchSw(FilePath("missing.xml")));
        }

        /// <summary>
        /// Writes a format_version 2 server answer with one file: its URL, an English description,
        /// the version, the verify size (10 unless given) and an execution that self-extracts with
        /// "/x " and then runs setup.exe in bin with result.log as its log.
        /// </summary>
        private string WriteServerAnswer(string version, long size = 10)
        {
            string file = FilePath("server.xml");
            File.WriteAllText(file,
                "<root><header><format_version>2</format_version></header><body>" +
                "<file href=\"http://127.0.0.1/update.exe\">" +
                "<description lang=\"en\">Fixes</description>" +
                "<version name=\"v\">" + version + "</version>" +
                "<verify size=\"" + size + "\" />" +
                "<execution><extract type=\"self\" par=\"/x \" /><exec-command com=\"setup.exe\" par=\"/s\" dir=\"bin\" log=\"result.log\" /></execution>" +
                "</file></body></root>");
            return file;
        }

        [Fact]
        public void GetSwInfo_GivesTheUpdateOfANewerVersion_ThenItsVerifyData_WhichANewerAnswerReplaces()
        {
            IFApi api = new SoftwareVendorAPI();
            string serverFile = WriteServerAnswer("2.0.0.0");
            string outFile = FilePath("IF_SwInfo.xml");
            int rc = 99;

            // The server answer is consumed: after a successful call its file is expected to be
            // gone. rc starts at 99 so any value the call writes can be seen.
            Assert.True(api.SiGetSwInfo(ModuleId, serverFile, outFile, ref rc));
            Assert.False(File.Exists(serverFile));
            XElement swInfo = XDocument.Load(outFile).Root.Element("body").Element("sw_info");
            Assert.Equal(SwId, swInfo.Element("swid").Value);
            Assert.Equal("1.0.0.0", swInfo.Element("version").Element("current_version").Value);
            Assert.Equal("2.0.0.0", swInfo.Element("version").Element("server_version").Value);
            Assert.Equal("http://127.0.0.1/update.exe", swInfo.Element("file_url").Value);
            Assert.Equal("update_module", (string)swInfo.Element("file_url").Attribute("urlType"));
            Assert.Equal("Fixes", swInfo.Element("release_description").Value);

            // SiGetVerify gives the stored data for the module: the verify size as text, and the
            // exec command and folder.
            ModuleSw verify = api.SiGetVerify(ModuleId);
            Assert.Equal("10", verify.verify);
            Assert.Equal("setup.exe", verify.ExecCom);
            Assert.Equal("bin", verify.ExecDir);
            Assert.Null(api.SiGetVerify("{unknown}"));

            // A second answer with size 4242 replaces the stored verify data for the same module.
            Assert.True(api.SiGetSwInfo(ModuleId, WriteServerAnswer("3.0.0.0", 4242), outFile, ref rc));
            Assert.Equal("4242", api.SiGetVerify(ModuleId).verify);
        }

        [Fact]
        public void SwUpdate_RunsTheExtractedCommand_AndGivesTheCodeItWrote_LoggingInTheLogFolder()
        {
            IFApi api = new SoftwareVendorAPI();
            // The DLL's log file lives in LogCtrl's temp folder; the test expects it to mention
            // the test folder.
            string logFile = Path.Combine(Common.LogCtrl.m_pathTempFolder, "DLF0S001LogFile.txt");
            // A self-extracting download: "/x <folder>" writes <folder>/update/bin/setup.exe.
            string update = FilePath("update.exe");
            // The script takes its second argument as the target folder and writes
            // update/bin/setup.exe there, which in turn writes 7 to update/bin/result.log.
            File.WriteAllText(update, "#!/bin/sh\nmkdir -p $2/update/bin\nprintf '#!/bin/sh\\necho 7 >%s\\n' $2/update/bin/result.log >$2/update/bin/setup.exe\nchmod +x $2/update/bin/setup.exe\n");
            Process.Start("chmod", "+x " + update).WaitForExit();
            int rc = 0;
            // The verify size is set to the file's real length so the update sees a matching
            // download.
            Assert.True(api.SiGetSwInfo(ModuleId, WriteServerAnswer("2.0.0.0", new FileInfo(update).Length), FilePath("IF_SwInfo.xml"), ref rc));

            // rc is expected to be 7, the number setup.exe wrote to the log named by
            // exec-command's log attribute.
            Assert.True(api.SiSwUpdate(update, ModuleId, ref rc));
            Assert.Equal(7, rc);
            Assert.Contains(_folder, File.ReadAllText(logFile));
        }

        [Fact]
        public void GetSwInfo_GivesNoUpdateForTheSameVersion_AndFailsWithoutAnswer()
        {
            IFApi api = new SoftwareVendorAPI();
            string outFile = FilePath("IF_SwInfo.xml");
            int rc = 99;

            Assert.True(api.SiGetSwInfo(ModuleId, WriteServerAnswer("1.0.0.0"), outFile, ref rc));
            Assert.Equal(0, rc);
            Assert.False(File.Exists(outFile));

            // A missing server file gives false with rc -21, and an unknown module gives false
            // with rc -2.
            Assert.False(api.SiGetSwInfo(ModuleId, FilePath("missing.xml"), outFile, ref rc));
            Assert.Equal(-21, rc);
            Assert.False(api.SiGetSwInfo("{unknown}", WriteServerAnswer("2.0.0.0"), outFile, ref rc));
            Assert.Equal(-2, rc);
        }
    }
}
