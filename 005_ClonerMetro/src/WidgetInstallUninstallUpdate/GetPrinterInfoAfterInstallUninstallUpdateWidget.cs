/*
 * Checks a printer's state after a widget operation, as one step of an
 * InstallUninstallUpdateWidgetHandler chain. ProcessRequest keeps the printer it is given as the
 * before state, reads a fresh state through GetInfoFromPrinter, and turns the fresh uptime into an
 * estimated start time. It downloads the printer info only when that start time has moved by more
 * than two seconds. It then hands the before state to the successor, whose result replaces its
 * own. Both states live in fields guarded by the same lock as the property getters.
 */
using System;
using System.Linq;
using ClonerMetro.Common;
using ClonerMetro.Common.Logger;
using ClonerMetro.Common.Logger.LogData;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException;
using ClonerMetro.HandleException.Exceptions;
using System.IO;
using ClonerMetro.Common.Downloader;
using ClonerMetro.PrinterManagement;

namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    /// <summary>
    /// @brief Get printer info after install/uninstall/update Widget
    /// </summary>
    class GetPrinterInfoAfterInstallUninstallUpdateWidget : InstallUninstallUpdateWidgetHandler
    {
        /// <summary>
        /// The printer as passed to the last ProcessRequest; the lock makes a reader wait while a
        /// request is running.
        /// </summary>
        public PRINT_SETTING PrinterBeforeInstallUninstallUpdateWidget
        {
            get
            {
                lock (this)
                {
                    return printerBeforeInstallUninstallUpdateWidget;
                }
            }
        }
        /// <summary>
        /// The state read back during the last ProcessRequest, with timeUpdate and
        /// currentPrinterInfo filled in when the checks below allow.
        /// </summary>
        public PRINT_SETTING PrinterAfterInstallUninstallUpdateWidget
        {
            get
            {
                lock (this)
                {
                    return printerAfterInstallUninstallUpdateWidget;
                }
            }
        }
        /// <summary>
        /// Request to process the printer information before/after has been updated Widget
        /// </summary>
        /// <param name="printer">Printer information before process Widget</param>
        /// <returns>True: process is normal end/False: process is abnormal end</returns>
        public override Boolean ProcessRequest(PRINT_SETTING printer)
        {
            lock (this)
            {
                try
                {
                    bool processResult = false;
                    printerBeforeInstallUninstallUpdateWidget = printer;
                    // This query comes before the address check, so it runs even when
                    // InvalidURLException follows.
                    printerAfterInstallUninstallUpdateWidget = GetInfoFromPrinter.GetPrinterInfo(printer);

                    // Get the URL of the server
                    string url = string.Empty;
                    string port = string.Empty;
                    port = Utilities.PreparePortStringForUrl(printer.port);

                    if (string.IsNullOrEmpty(printer.ipv4Address) && string.IsNullOrEmpty(printer.ipv6Address))
                    {
                        throw new InvalidURLException();
                    }
                    if (!string.IsNullOrEmpty(printer.ipv4Address))
                    {
                        if (printer.ipv4Address.Contains("http://"))
                        {
                            url = printer.ipv4Address + PRINTER_INFO_FILE_PATH;
                        }
                        else
                        {
                            url = "http://" + printer.ipv4Address + port + PRINTER_INFO_FILE_PATH;
                        }
                    }
                    // IPv4 not in-use and IPv6 in-use
                    else if (!string.IsNullOrEmpty(printer.ipv6Address))
                    {
                        printer.ipv6Address = Common.GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);
                        if (printer.ipv6Address.Contains("http://"))
                        {
                            url = printer.ipv6Address + PRINTER_INFO_FILE_PATH;
                        }
                        else
                        {
                            url = "http://" + printer.ipv6Address + port + PRINTER_INFO_FILE_PATH;
                        }
                    }
                    // Download folder per MAC address under the temp app data folder, created
                    // before the download writes to it.
                    String subFolderPath = AppSetting.gsTempAppDataFolder + "\\" + printer.macAddress;
                    if (!Directory.Exists(subFolderPath))
                    {
                        Directory.CreateDirectory(subFolderPath);
                    }

                    // Only a non-empty uptime sets processResult to true; otherwise timeUpdate
                    // keeps the value GetInfoFromPrinter returned.
                    if (!string.IsNullOrEmpty(printerAfterInstallUninstallUpdateWidget.sysUptime))
                    {
                        long sysUptime = 0;
                        long.TryParse(printerAfterInstallUninstallUpdateWidget.sysUptime, out sysUptime);
                        // Ticks / 10000 is the current time in milliseconds; sysUptime is taken as
                        // hundredths of a second, so *10 gives milliseconds and the difference is
                        // the estimated start moment. E.g. now 1,000,000 and sysUptime 5000 give
                        // 950,000; an unparsable uptime parses as 0 and gives the current time.
                        printerAfterInstallUninstallUpdateWidget.timeUpdate = (DateTime.Now.Ticks / 10000) - (sysUptime * 10);
                        processResult = true;
                    }

                    // SendWidgetToPrinter stamps timeUpdate the same way before sending; e.g.
                    // 950,000 before and 953,500 after differ by 3,500 and trigger the download,
                    // while a gap of 2000 or less, or an empty sysOID, skips it.
                    if (Math.Abs(printerAfterInstallUninstallUpdateWidget.timeUpdate - printerBeforeInstallUninstallUpdateWidget.timeUpdate) > 2000 && !string.IsNullOrEmpty(printerAfterInstallUninstallUpdateWidget.sysOID))
                    {
                        printerAfterInstallUninstallUpdateWidget.currentPrinterInfo = new GetObjectFromRepository<PrinterInfo>(url, subFolderPath, PRINTER_INFO_FILE_NAME, ServerType.Printer, TimeoutType.GetPrinterInfoTimeout).JsonObject;
                    }
                    // The successor receives the before state, not the fresh one, and its result
                    // replaces processResult.
                    if (successor != null)
                    {
                        processResult = successor.ProcessRequest(printerBeforeInstallUninstallUpdateWidget);
                    }
                    return processResult;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
        
        private const String PRINTER_INFO_FILE_PATH = "/data/data0005.bin";
        private const String PRINTER_INFO_FILE_NAME = "data0005.bin";
        /// <summary>
        /// Set only inside ProcessRequest under the lock.
        /// </summary>
        private PRINT_SETTING printerBeforeInstallUninstallUpdateWidget;
        private PRINT_SETTING printerAfterInstallUninstallUpdateWidget;
    }
}
