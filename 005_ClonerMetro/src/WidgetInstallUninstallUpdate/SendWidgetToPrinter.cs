/*
 * Sends a widget command file to a printer as one step of an InstallUninstallUpdateWidgetHandler
 * chain. ProcessRequest checks that a file path and an address are given and stamps the printer
 * with an estimated start time from its uptime. It sends the file through
 * NativeMethods.Printer_SendData_ViaPort9100, then passes the stamped printer to the successor,
 * whose result replaces the send result. The last printer, address and file path stay in fields
 * guarded by the same lock as the Printer getter.
 */
using System;
using ClonerMetro.HandleException;
using ClonerMetro.Common;
using ClonerMetro.HandleException.Exceptions;
using System.Diagnostics;
using System.Windows.Forms;
using ClonerMetro.Common.JSon;
using ClonerMetro.PrinterManagement;
using System.Reflection;
using ClonerMetro.Common.Logger;
using ClonerMetro.Common.Logger.LogData;

namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    /// <summary>
    /// @brief Send Widget package to Printer
    /// </summary>
    /// 
    public class SendWidgetToPrinter : InstallUninstallUpdateWidgetHandler
    {
        #region method

        /// <summary>
        /// The printer as stamped by the last ProcessRequest, including its timeUpdate.
        /// </summary>
        public PRINT_SETTING Printer 
        {
            get
            {
                lock (this)
                {
                    return printer;
                }
            }
        }
        /// <summary>
        /// Request to send the Widget package to the printer
        /// </summary>
        /// <param name="printer">Printer information before process Widget</param>
        /// <returns>True: process is normal end/False: process is abnormal end</returns>
        public override Boolean ProcessRequest(PRINT_SETTING printer)
        {
            lock (this)
            {
                // Write log
                Trace.WriteLine(new WidgetInstallUninstallUpdateSendingFileStartLogData());
                // Result
                bool processResult = false;

                // Check if file path is empty
                if (string.IsNullOrEmpty(printer.operationCommandFilePath))
                {
                    // Only emptiness is checked; these throws come before any send and before the
                    // finish log line.
                    throw new FileNotExistInLocalException();
                }

                if(string.IsNullOrEmpty(printer.ipv4Address) && string.IsNullOrEmpty(printer.ipv6Address))
                {
                    throw new InvalidURLException();
                }

                //  ipv4Address
                if (!string.IsNullOrEmpty(printer.ipv4Address))
                {
                    // The IPv4 address is preferred; without one the IPv6 address (URL form) is used.
                    this.address = printer.ipv4Address;
                }
                // ipv6Address
                else if (!string.IsNullOrEmpty(printer.ipv6Address))
                {
                    printer.ipv6Address = Common.GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);
                    this.address = printer.ipv6Address;
                }

                this.filePath = printer.operationCommandFilePath;
                try
                {
                    //set time for check sysUptime
                    long sysUptime = 0;
                    long.TryParse(printer.sysUptime, out sysUptime);
                    DateTime now = DateTime.Now;
                    // Now in milliseconds minus sysUptime*10, e.g. now 1,000,000 and sysUptime
                    // 5000 give 950,000; an unparsable uptime gives the current time.
                    // GetPrinterInfoAfterInstallUninstallUpdateWidget compares this stamp with a
                    // fresh one.
                    printer.timeUpdate = (now.Ticks / 10000) - (sysUptime * 10);
                    // Stored before sending, so the Printer getter and the successor see the stamp
                    // whatever the send returns.
                    this.printer = printer;
                    // Send a file
                    if (NativeMethods.Printer_SendData_ViaPort9100(this.address, this.filePath) == 1)
                    {
                        processResult = true;
                    }
                    else
                    {
                        processResult = false;
                    }
                    if (successor != null)
                    {
                        processResult = successor.ProcessRequest(this.printer);
                    }

                    // Write log
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "->" + address + "->SENDING FILE RESULT : " + processResult.ToString());
                    // Reached only without an exception; a throw leaves just the start line in the
                    // trace.
                    Trace.WriteLine(new WidgetInstallUninstallUpdateSendingFileFinishLogData());
                    return processResult;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        #endregion method

        #region member

        /// <summary>
        /// Address and command file path of the last request.
        /// </summary>
        private string address, filePath;
        private PRINT_SETTING printer;

        #endregion member
    }
}
