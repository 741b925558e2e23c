/*
 * Runs a printer on loopback for tests: an snmpd process on one free UDP port and an HttpListener
 * on another. The constructor writes snmpd.conf into a per-instance temp folder, starts snmpd with
 * it, and publishes the SNMP port through DLDPHUTS_SNMP_PORT. It then starts the listener with a
 * background Serve thread and polls snmpd's log for up to about ten seconds. Dispose closes the
 * listener, which ends Serve, then kills snmpd and deletes the folder. Host answers the plug-in's
 * base requests from two dictionaries that the test fills.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DLDPHIF;

namespace TORDETEC.Tests
{
    /// <summary>
    /// A network printer on 127.0.0.1 for the tests: Debian's snmpd answers the SNMP values the
    /// plug-in reads (through the DLDPHUTS stand-in, DLDPHUTS_SNMP_PORT), and an HTTP listener
    /// gives /data/data0006.bin to the login admin/secret.
    /// </summary>
    public sealed class Printer : IDisposable
    {
        /// <summary>
        /// Written into snmpd.conf so that tests can compare what the plug-in reads against these
        /// constants.
        /// </summary>
        public const string SysOID = "1.3.6.1.4.1.99999.1.5";
        public const string SysName = "TestPrinter";
        /// <summary>
        /// The only Basic login that Serve accepts.
        /// </summary>
        public const string User = "admin";
        public const string Password = "secret";
        public static readonly byte[] Data0006 = { 0x00, 0x01, 0x1B, 0x40, 0x0D, 0x0A, 0xFF };

        /// <summary>
        /// The GUID gives each instance its own config, log and snmpd state files; Dispose deletes
        /// the folder recursively.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "TORDETEC.Tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so the port is known when the prefix
        /// is added.
        /// </summary>
        public readonly int HttpPort = FreePort();
        private readonly Process snmpd;
        private readonly HttpListener http = new HttpListener();

        public Printer()
        {
            Directory.CreateDirectory(Folder);
            int snmpPort = FreePort();
            string conf = Path.Combine(Folder, "snmpd.conf");
            File.WriteAllText(conf, string.Join("\n",
                "agentaddress udp:127.0.0.1:" + snmpPort,
                "rocommunity public 127.0.0.1",
                "sysName " + SysName,
                "sysLocation Office",
                "sysDescr Model X; Net 1.0, ESS 201501011200, IOT 1",
                "sysObjectID ." + SysOID,
                "override .1.3.6.1.2.1.2.2.1.6.1 octet_str 0x0080924A1001",
                "override .1.3.6.1.2.1.25.3.2.1.3.1 octet_str \"Model X\"", ""));
            // -f keeps snmpd in the foreground so the Process handle is the agent that Dispose
            // kills; -Lf sends its log to the file polled below; -C stops it from reading any
            // config but conf.
            var start = new ProcessStartInfo("/usr/sbin/snmpd", "-f -Lf " + Path.Combine(Folder, "snmpd.log") + " -C -c " + conf + " -I -interfaces,hrDevice")
            {
                UseShellExecute = false
            };
            // Keeps snmpd's persistent files inside the temp folder, which Dispose removes.
            start.EnvironmentVariables["SNMP_PERSISTENT_DIR"] = Folder;
            start.EnvironmentVariables["MIBS"] = "";
            snmpd = Process.Start(start);
            // This is process-wide, so it must be set before the plug-in queries SNMP, and a
            // second Printer overwrites it.
            Environment.SetEnvironmentVariable("DLDPHUTS_SNMP_PORT", snmpPort.ToString());

            http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            // Basic makes HttpListener decode the credentials into an HttpListenerBasicIdentity,
            // which Serve casts to; a request without them has a null User.
            http.AuthenticationSchemes = AuthenticationSchemes.Basic;
            http.Start();
            // Background, so a thread blocked in GetContext never keeps the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
            // snmpd logs its version once it listens.
            string log = Path.Combine(Folder, "snmpd.log");
            // Stops as soon as the log contains "NET-SNMP" or after 100 waits of 100 ms; if
            // neither happens, the constructor returns without an error.
            for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("NET-SNMP")); i++)
            {
                Thread.Sleep(100);
            }
        }

        private void Serve()
        {
            while (http.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; after Dispose closes the listener this
                    // throws, and the catch ends the thread.
                    context = http.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var login = context.User == null ? null : (HttpListenerBasicIdentity)context.User.Identity;
                // A missing or wrong login gets a 401 with a challenge, so clients retry with
                // credentials.
                if (login == null || login.Name != User || login.Password != Password)
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"printer\"");
                }
                else if (context.Request.Url.AbsolutePath != "/data/data0006.bin")
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.OutputStream.Write(Data0006, 0, Data0006.Length);
                }
                // Sends and releases the response on every branch.
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped so that the caller
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            http.Close();
            snmpd.Kill();
            // Waiting for exit before deleting ensures snmpd no longer writes into the folder.
            snmpd.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// The host's side: the base values and XML answers the plug-in asks for.
    /// </summary>
    public class Host : IBase
    {
        /// <summary>
        /// An unknown key makes GetObjectsFromBase throw KeyNotFoundException from the indexer.
        /// </summary>
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public readonly Dictionary<string, string> Xml = new Dictionary<string, string>();

        public List<object> GetObjectsFromBase(string key)
        {
            return new List<object> { Values[key] };
        }

        public string GetXMLFromBase(string request)
        {
            foreach (var pair in Xml)
            {
                if (request.Contains("<request>" + pair.Key + "</request>"))
                {
                    return "<" + pair.Key + ">" + pair.Value + "</" + pair.Key + ">";
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Every write from the plug-in is refused.
        /// </summary>
        public bool SetObjectsToBase(string request, List<object> objectData)
        {
            return false;
        }
    }
}
