using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Printer information include printer ip address and printer port name.
    /// </summary>
    public class PrinterSetting
    {
        /// <summary>
        /// Printer name.
        /// </summary>
        public string printerName { get; set; }

        /// <summary>
        /// Printer driver name.
        /// </summary>
        public string printerDriverName { get; set; }

        /// <summary>
        /// Printer port name (ip address).
        /// </summary>
        public string printerPortName { get; set; }

        /// <summary>
        /// Ipv4 Address
        /// </summary>
        public string ipv4Address { get; set; }

        /// <summary>
        /// Ipv6 Address
        /// </summary>
        public string ipv6Address { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public PrinterSetting()
        {

        }
    }

    /// <summary>
    /// This class is used for: Decode PrinterSetting file, and read file content for maniputating.
    /// </summary>
    public class DecodeFileAndGetFileContent : IDisposable
    {
        private string fileEncodePath = string.Empty;

        private string fileDecodePath = string.Empty;

        private string fileContentString = string.Empty;

        /// <summary>
        /// Get path of Decode PrinterSetting.ini
        /// </summary>
        public string FileDecodePath
        {
            get { return this.fileDecodePath; }
        }

        /// <summary>
        /// get file content of Decode PrinterSetting.ini.
        /// </summary>
        public string FileContentString
        {
            get { return this.fileContentString; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folderPath">Folder that contains Encode file</param>
        /// <param name="fileName">Encode file name.</param>
        public DecodeFileAndGetFileContent(string folderPath, string fileName)
        {
            this.fileEncodePath = Path.Combine(folderPath, fileName);
            // The decoded copy sits beside the source as "Tmp" plus the file name and is deleted
            // by Dispose, so callers should wrap this object in using.
            this.fileDecodePath = Path.Combine(folderPath, "Tmp" + fileName);

            NativeMethods.DecodeXMLFile(this.fileEncodePath, this.fileDecodePath);
            // If decoding produced no file, FileContentString stays empty.
            if (File.Exists(this.fileDecodePath))
            {
                this.fileContentString = File.ReadAllText(this.fileDecodePath);
            }
        }

        /// <summary>
        /// Costructor
        /// </summary>
        /// <param name="filePath">Path of encoded file.</param>
        public DecodeFileAndGetFileContent(string filePath)
        {
            this.fileEncodePath = filePath;
            this.fileDecodePath = Path.Combine(Path.GetDirectoryName(filePath), "Tmp" + Path.GetFileName(filePath));

            NativeMethods.DecodeXMLFile(this.fileEncodePath, this.fileDecodePath);
            if (File.Exists(this.fileDecodePath))
            {
                this.fileContentString = File.ReadAllText(this.fileDecodePath);
            }
        }

        /// <summary>
        /// DIspose file after usage.
        /// </summary>
        public void Dispose()
        {
            if (File.Exists(this.fileDecodePath))
            {
                File.Delete(this.fileDecodePath);
            }
        }
    }
    
    /// <summary>
    /// Utility used everywhere.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Concatenate two arrays of bytes and return a new array
        /// </summary>
        /// <param name="first">first array of bytes</param>
        /// <param name="second">second array of bytes</param>
        /// <returns>appended array of bytes</returns>
        public static Byte[] AppendByteArray(Byte[] first, Byte[] second)
        {
            // Locks on the shared type object, so all Utilities helpers serialise against each
            // other.
            lock (typeof(Utilities))
            {
                Byte[] buffer = new Byte[first.Length + second.Length];
                first.CopyTo(buffer, 0);
                second.CopyTo(buffer, first.Length);
                return buffer;
            }
        }

        /// <summary>
        /// Concatenate a byte array and a byte and return a new array
        /// </summary>
        /// <param name="first">first array of bytes</param>
        /// <param name="second">second byte</param>
        /// <returns>appended array of bytes</returns>
        public static Byte[] AppendByteArray(Byte[] first, Byte second)
        {
            lock (typeof(Utilities))
            {
                Byte[] buffer = new Byte[first.Length + 1];
                first.CopyTo(buffer, 0);
                buffer[first.Length] = second;
                return buffer;
            }
        }

        /// <summary>
        /// Check input data a json string.
        /// </summary>
        /// <param name="input">Input json data.</param>
        /// <returns>True - is json string, false - is not json string.</returns>
        public static bool IsJson(string input)
        {
            lock (typeof(Utilities))
            {
                input = input.Trim();
                return input.StartsWith("{") && input.EndsWith("}") //For object 
                    || input.StartsWith("[") && input.EndsWith("]"); //For array
            }
        }

        /// <summary>
        /// Check Url type.
        /// </summary>
        /// <param name="url">Input url.</param>
        /// <returns>True - valid url, false - invalid url.</returns>
        public static bool IsWellFormedUriString(string url)
        {
            lock (typeof(Utilities))
            {
                try
                {
                    // Relative strings fail here because Uri(string) requires an absolute URI,
                    // which getAbsoluteUrl relies on.
                    new Uri(url);
                    return true;

                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #region NETWORK

        /// <summary>
        /// Prepare input port number for url.
        /// 80 -> :80
        /// null - empty
        /// </summary>
        /// <param name="portString">Input port string</param>
        /// <returns>Re-formatted output port string</returns>
        public static string PreparePortStringForUrl(string portString)
        {
            string portOutString = string.Empty;
            if (!string.IsNullOrEmpty(portString))
            {
                portOutString = ":" + portString;
            }

            return portOutString;
        }

        /// <summary>
        /// Parse address and port number from string to IPEndPoint class.
        /// IPv6 format: [IPv6 address]:port number.
        /// IPv4 format: IPv4 address:port number.
        /// </summary>
        /// <param name="hostPort">Input string.</param>
        /// <returns>IPEndPoint class for access ip address and prot number.</returns>
        public static IPEndPoint ParseHostPort(string hostPort)
        {
            // If IPv6 address is only, then parse to [IPv6 address]
            IPAddress address;
            // A bare IPv6 such as "::1" is bracketed first, because the regex below accepts IPv6
            // only inside brackets.
            if (IPAddress.TryParse(hostPort, out address) &&
                address.AddressFamily == AddressFamily.InterNetworkV6 &&
                !hostPort.Contains(']'))
            {
                hostPort = GetIPTypeUrl.GetIpTypeUrl(hostPort, true);
            }
            Regex endpointRegex = new Regex(@"^(?<ip>(?:\[[\da-fA-F:]+\])|(?:\d{1,3}\.){3}\d{1,3})(?::(?<port>\d+))?$", RegexOptions.Compiled);

            var match = endpointRegex.Match(hostPort);
            if (!match.Success) return null;
            // A missing port yields port 0. Returns null for host names or malformed text.
            int port = 0;
            if (!IPAddress.TryParse(match.Groups["ip"].Value, out address)) return null;
            if (!string.IsNullOrEmpty(match.Groups["port"].Value) &&
                (!int.TryParse(match.Groups["port"].Value, out port) || !IsValidPort(port))) return null;
            return new IPEndPoint(
               address,
               port
            );
        }

        /// <summary>
        /// Check whether the input is a valid printer address:
        /// a host or domain name (with optional valid port), or an IPv4/IPv6 address (with optional valid port).
        /// </summary>
        /// <param name="s">printer address</param>
        /// <param name="sOut_IpV4">printer ipv4 address</param>
        /// <param name="sOut_IpV6">printer ipv6 address</param>
        /// <returns>Is a valid printer adress</returns>
        public static Boolean IsValidPrinterAddress(String s, out String sOut_IpV4, out String sOut_IpV6)
        {
            sOut_IpV4 = "";
            sOut_IpV6 = "";
            if (s == null || s.Length == 0)
            {
                return false;
            }
            String ipv4 = "";
            String ipv6 = "";
            Boolean isValid = false;
            try
            {
                if (!isValid)
                {
                    // Are there any port specified?
                    String checkAddress = s;
                    Boolean isDomainOrValidHost = true;
                    // The last ':' is treated as a port separator. For bare IPv6 this strips part
                    // of the address, so such input falls through to the IP check below.
                    int indexOfColon = s.LastIndexOf(':');
                    if (indexOfColon >= 0) // Not including indexOfColon == -1, i.e., no port.
                    {
                        checkAddress = s.Remove(indexOfColon); // Remove just the PORT (including the ':')
                        String port = s.Remove(0, indexOfColon + 1); // Remains just the port (the number only) 
                        if (!IsValidPort(port))
                        {
                            isDomainOrValidHost = false;
                        }
                    }
                    if (isDomainOrValidHost)
                    {
                        // Testing DOMAIN and HOST NAMEs
                        String regex = @"(?=^.{1,254}$)(^(?:(?!\d+\.)[a-zA-Z0-9_\-]{1,63}\.?)+(?:[a-zA-Z]{2,})$)";
                        isValid = Regex.IsMatch(checkAddress, regex);
                    }
                }
                if (!isValid)
                {
                    Uri uriTemp;
                    IPAddress ipTemp;
                    // Bare IPv6 is bracketed so that it can be embedded in the http URL built
                    // below.
                    if (IPAddress.TryParse(s, out ipTemp))
                    {
                        // In case IP is already valid IPV6 AND without [] characters like "::1"
                        if (ipTemp.AddressFamily == AddressFamily.InterNetworkV6 && !s.Contains(']'))
                        {
                            s = GetIPTypeUrl.GetIpTypeUrl(s, true);
                        }
                    }
                    // When no port is given, Uri supplies 80, which still passes IsValidPort.
                    if (Uri.TryCreate(String.Format("http://{0}", s), UriKind.Absolute, out uriTemp) &&
                    IPAddress.TryParse(uriTemp.Host, out ipTemp) && IsValidPort(uriTemp.Port))
                    {
                        if (ipTemp.AddressFamily == AddressFamily.InterNetwork) // Ipv4 TCP/IP
                        {
                            // A host name leaves both outputs empty while still returning true.
                            ipv4 = s;
                        }
                        else if (ipTemp.AddressFamily == AddressFamily.InterNetworkV6) // Ipv6 TCP/IP
                        {
                            ipv6 = s;
                        }

                        isValid = true;
                    }
                }
            }
            catch
            {
                isValid = false;
            }
            if (!isValid)
            {
                return false;
            }
            else
            {
                sOut_IpV4 = ipv4;
                sOut_IpV6 = ipv6;
                return true;
            }
        }

        /// <summary>
        /// Parse input port string to Check valid.
        /// </summary>
        /// <param name="sPort">Input port string</param>
        /// <returns>True - valid, false - invalid</returns>
        public static Boolean IsValidPort(String sPort)
        {
            int nPort;

            if (String.IsNullOrEmpty(sPort) || !Int32.TryParse(sPort, out nPort))
            {
                return false;
            }
            // TryParse accepts leading whitespace, so " 80" is rejected here explicitly.
            if (Char.IsWhiteSpace(sPort, 0))
            {
                return false;
            }

            return IsValidPort(nPort);
        }

        /// <summary>
        /// Check for valid port between 0 and 65535
        /// </summary>
        /// <param name="nPort">Port input integer</param>
        /// <returns>True - valid, false - invalid</returns>
        public static Boolean IsValidPort(int nPort) // 0 - 65535 for TCP/IP protocol
        {
            // Valid range is 0 to 65535 inclusive; 0 is accepted.
            double max = Math.Pow(2, 16) - 1;// 65535
            double min = 0;
            if (nPort < min || nPort > max)// Port (0~65535)            
            {
                return false;
            }
            return true;
        }

        #endregion // NETWORK

        /// <summary>
        /// Create "PrinterSetting.ini" file with an empty printer section, then encode it.<br/>
        /// Delete the file and return false when creating or encoding fails.<br/>
        /// </summary>
        /// <param name="fileName">Target file name</param>
        /// <returns>True - success, false - fail.</returns>
        public static Boolean CreatePrinterSettingFile(string fileName)
        {
            try
            {
                // Creates or truncates the file and releases the handle so the INI writes can open
                // it.
                File.Create(fileName).Dispose();

                /* Set value of certificate information */
                PRINT_SETTING Prt = new PRINT_SETTING();
                Prt.macAddress = "";
                Prt.sysOID = "";
                Prt.sysDescr = "";
                Prt.sysName = "";
                Prt.sysLocation = "";
                Prt.hrDeviceDescr = "";
                Prt.sysUptime = "";
                Prt.ipv4Address = "";
                Prt.ipv6Address = "";
                Prt.cert_id = "";
                Prt.cert_pass = "";
                Prt.cert_bSavePass = false;

                // A single "0_Printer" section is written with empty values, and the port is taken
                // from the default PRINT_SETTING.
                IniSetting.SetSetting("0_Printer", "macAddress", Prt.macAddress, fileName);
                IniSetting.SetSetting("0_Printer", "sysOID", Prt.sysOID, fileName);
                IniSetting.SetSetting("0_Printer", "sysDescr", Prt.sysDescr, fileName);
                IniSetting.SetSetting("0_Printer", "sysName", Prt.sysName, fileName);
                IniSetting.SetSetting("0_Printer", "sysLocation", Prt.sysLocation, fileName);
                IniSetting.SetSetting("0_Printer", "hrDeviceDescr", Prt.hrDeviceDescr, fileName);
                IniSetting.SetSetting("0_Printer", "sysUptime", Prt.sysUptime, fileName);
                IniSetting.SetSetting("0_Printer", "ipv4Address", Prt.ipv4Address, fileName);
                IniSetting.SetSetting("0_Printer", "ipv6Address", Prt.ipv6Address, fileName);
                IniSetting.SetSetting("0_Printer", "port", Prt.port, fileName);
                IniSetting.SetSetting("0_Printer", "cert_id", Prt.cert_id, fileName);
                IniSetting.SetSetting("0_Printer", "cert_pass", Prt.cert_pass, fileName);
                IniSetting.SetSetting("0_Printer", "cert_bSavePass", (Prt.cert_bSavePass ? "1" : "0"), fileName);

                // The file is encoded in place; a return value of 0 means failure, and the file is
                // then removed.
                int ret = NativeMethods.EncodeXMLFile(fileName, fileName);

                if (ret == 0)
                {
                    Trace.WriteLine("Can not encode file");
                    File.Delete(fileName);
                    return false;
                }
            }
            catch (ArgumentException e)
            {
                Trace.WriteLine("Can not create PrinterSetting.ini: " + e.Message);
                File.Delete(fileName);
                return false;
            }
            catch (IOException e)
            {
                Trace.WriteLine("Can not create PrinterSetting.ini: " + e.Message);
                File.Delete(fileName);
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                Trace.WriteLine("Can not create PrinterSetting.ini: " + e.Message);
                File.Delete(fileName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get printer ip address from printer object.
        /// </summary>
        /// <param name="strPrinterName">The name of printer.</param>
        /// <param name="printer">Printer object to store information.</param>
        /// <returns>True - success, false - fail.</returns>
        public static Boolean GetPrinterAddressFromPrinterName(string strPrinterName, PrinterSetting printer)
        {
            try
            {
                // strPrinterName is not used; the name is read from printer.printerName.
                if (GetAddressPrinter(printer))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": ERROR. "
                    + "CANNOT GET ADDRESS FROM PRINTERNAME: " + ex.Message);
                return false;
            }

            return false;
        }

        private static Boolean CompareValue(string valueFirst, string valueLast)
        {
            if (!string.IsNullOrEmpty(valueFirst) && !string.IsNullOrEmpty(valueLast))
            {
                valueFirst = valueFirst.Trim().ToLower();
                valueLast = valueLast.Trim().ToLower();

                return valueFirst.Equals(valueLast);
            }
            return false;
        }

        /// <summary>
        /// Get printer ip address from printer object. 
        /// Use PiGetIpAddress function in NAtive library to get information.
        /// </summary>
        /// <param name="printer">Printer object to store information.</param>
        /// <returns>True - success, false - fail.</returns>
        private static Boolean GetAddressPrinter(PrinterSetting printer)
        {
            try
            {
                string strPrinterName = printer.printerName;

                // Buffer capacity passed to the native call; a longer port name than this does not
                // fit.
                StringBuilder strBufPortName = new StringBuilder(3100);

                // Call function to get printer address
                Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ":Start call PiGetIpAddress with printerName: " + strPrinterName);

                Boolean bRet = NativeMethods.PiGetIpAddress(strPrinterName, strBufPortName);

                Trace.WriteLine("Result of PiGetIpAddress: " + bRet.ToString());

                if (bRet)
                {
                    printer.printerPortName = strBufPortName.ToString();
                    return true;
                }
            }
            catch (ArgumentException ex)
            {
                Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": ERROR. "
                + "CANNOT GET ADDRESS FROM WINDOWS REGISTRY: " + ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": ERROR. "
                    + "CANNOT GET ADDRESS FROM WINDOWS REGISTRY: " + ex.Message);
            }
            catch (System.Security.SecurityException ex)
            {
                Trace.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().Name + ": ERROR. "
                + "CANNOT GET ADDRESS FROM WINDOWS REGISTRY: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Get printer ip address from Printer name.
        /// </summary>
        /// <param name="portName">Printer port name or ip address.</param>
        /// <returns>Ip address if found, otherwise the input port name.</returns>
        private static string GetIPAddressPrinterDHCP(string portName)
        {
            try
            {
                // Get printer name(Pring port)
                IPAddress address;
                // Literal IP addresses are returned unchanged without pinging.
                if (IPAddress.TryParse(portName, out address))
                {
                    return portName;
                }

                string ipAddr = string.Empty;

                // Ping printer by printer name then get ipv4 address
                Ping pingSender = new Ping();
                // Send can block for its default timeout, and a failure falls back to the input
                // name.
                PingReply reply = pingSender.Send(portName);
                if (reply.Status == IPStatus.Success)
                {
                    ipAddr = reply.Address.ToString();
                }
                else
                {
                    ipAddr = portName;
                }

                return ipAddr;
            }
            catch (Exception)
            {
                return portName;
            }
        }

        /// <summary>
        /// Get absolute path from file path.
        /// </summary>
        /// <param name="basePath">Indicates the absolute path.</param>
        /// <param name="sFileName">Relative path or absolute path.</param>
        /// <returns>
        /// Returns the absolute path corresponding to the relative path. or parameter sFileName if parameter sFileName is an absolute path.
        /// </returns>
        public static String getAbsoluteUrl(String basePath, String sFileName)
        {
            // A basePath with no '/' or a null argument returns sFileName unchanged.
            if (sFileName == null || basePath == null || basePath.LastIndexOf("/") < 0)
            {
                return sFileName;
            }

            string absoluteUrl = string.Empty;

            if (!IsWellFormedUriString(sFileName))
            {
                string baseUrl = basePath.Substring(0, basePath.LastIndexOf("/"));
                if (sFileName.First() == '/')
                {
                    absoluteUrl = baseUrl + sFileName;
                }
                else
                {
                    absoluteUrl = baseUrl + '/' + sFileName;
                }

                return absoluteUrl;
            }

            return sFileName;
        }
    }
}
