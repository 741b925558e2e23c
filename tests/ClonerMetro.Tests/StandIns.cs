using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClonerMetro.Common.Downloader;
using Xunit;

namespace ClonerMetro.Tests
{
    /// <summary>
    /// Starts the printer and repository stand-ins on free ports, points the native stand-ins at
    /// them, and loads the program's settings as Program.Main does, with its data in a temporary
    /// folder. The stand-ins end when this process closes their standard input.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        public readonly string Root;
        public readonly string DataHome;
        public readonly int HttpPort = FreePort(), RawPort = FreePort(), SnmpPort = FreePort(), RepositoryPort = FreePort();
        public readonly Form Parent;
        private readonly Process printer, repository;
        private readonly IntPtr display;

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        public StandIns()
        {
            string bin = Path.GetDirectoryName(new Uri(typeof(StandIns).Assembly.CodeBase).LocalPath);
            Root = bin;
            while (!File.Exists(Path.Combine(Root, "stubs", "printer", "printer.py")))
            {
                Root = Path.GetDirectoryName(Root);
            }
            DataHome = Path.Combine(Path.GetTempPath(), "ClonerMetro.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataHome);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            Environment.SetEnvironmentVariable("DLDPHUTS_SNMP_PORT", SnmpPort.ToString());
            Environment.SetEnvironmentVariable("DLDPHUTS_RAW_PORT", RawPort.ToString());

            printer = StartPrinter(HttpPort, RawPort, SnmpPort);
            repository = Start("stubs/repository/repository.py", "--port " + RepositoryPort, RepositoryPort);

            // The settings files beside the program (here: beside the tests).
            AppSetting.gAppSettingFileEncode = Path.Combine(bin, "ClonerSetting.ini");
            AppSetting.gAppSettingPrinterIndenifireEndcode = Path.Combine(bin, "PrinterIndentifire.ini");
            Assert.True(AppSetting.InitSetting());
            AppSetting.gAppSetting.urlWidgetCatalog = "http://127.0.0.1:" + RepositoryPort + "/widgetCatalogue.json";
            Assert.True(PrinterData.InitSetting());

            // Xvfb resets whenever its last client leaves, and refuses connections meanwhile (other
            // test runs come and go): one connection held from here on keeps it up for the forms.
            for (int i = 0; i < 100 && display == IntPtr.Zero; i++)
            {
                display = XOpenDisplay(IntPtr.Zero);
                Thread.Sleep(display == IntPtr.Zero ? 100 : 0);
            }
            Parent = new Form();
            Parent.Show();
            BaseDownloadChain.parrent = Parent;
            PrinterData.Parent = Parent;
            new Thread(CloseForgottenDialogs) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A dialog no test answers would wait forever: it is closed (cancelled) after a minute.
        /// </summary>
        private void CloseForgottenDialogs()
        {
            var seen = new System.Collections.Generic.Dictionary<Form, DateTime>();
            while (!Parent.IsDisposed)
            {
                Thread.Sleep(1000);
                try
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Parent && f.Visible && f.Modal).ToList())
                    {
                        if (!seen.ContainsKey(form))
                        {
                            seen[form] = DateTime.Now;
                        }
                        else if (DateTime.Now - seen[form] > TimeSpan.FromMinutes(1))
                        {
                            form.BeginInvoke((Action)form.Close);
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// A printer stand-in with its own state; extra arguments as printer.py takes them.
        /// </summary>
        public Process StartPrinter(int http, int raw, int snmp, string extra = "")
        {
            return Start("stubs/printer/printer.py",
                string.Format("--http-port {0} --raw-port {1} --snmp-port {2} --state-dir \"{3}\" {4}",
                    http, raw, snmp, Path.Combine(DataHome, "printer-" + http), extra), http);
        }

        private Process Start(string script, string arguments, int port)
        {
            var info = new ProcessStartInfo("python3", "\"" + Path.Combine(Root, script) + "\" --stop-at-stdin-end " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
            };
            Process process = Process.Start(info);
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        // The printer starts its SNMP agent before its HTTP port.
                        Thread.Sleep(500);
                        return process;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException(script + " did not start");
        }

        public static void Stop(Process process)
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(10000))
            {
                process.Kill();
            }
        }

        /// <summary>
        /// Waits on another thread for a shown dialog of type T and acts on it on its own thread,
        /// as a user would. The task is false when none came.
        /// </summary>
        public static Task<bool> Answer<T>(Action<T> act) where T : Form
        {
            return Task.Run(() =>
            {
                for (int i = 0; i < 300; i++)
                {
                    T form = null;
                    try
                    {
                        form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.IsHandleCreated);
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    if (form != null)
                    {
                        Thread.Sleep(300);
                        form.Invoke((Action)(() => act(form)));
                        return true;
                    }
                    Thread.Sleep(100);
                }
                return false;
            });
        }

        public static void Type(Form form, string control, string text)
        {
            form.Controls.Find(control, true).Single().Text = text;
        }

        public static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true).Single()).PerformClick();
        }

        public static int FreePort()
        {
            // A TCP port whose UDP twin is free too (the SNMP agent takes UDP).
            while (true)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                try
                {
                    using (new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
                    {
                        return port;
                    }
                }
                catch (SocketException)
                {
                }
                finally
                {
                    listener.Stop();
                }
            }
        }

        public void Dispose()
        {
            Stop(printer);
            Stop(repository);
            Parent.Dispose();
            if (display != IntPtr.Zero)
            {
                XCloseDisplay(display);
            }
            try
            {
                Directory.Delete(DataHome, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
