/*
 * Downloads the printer info for one printer into its currentPrinterInfo, then copies the user
 * name and password reported by the downloader into cert_id and cert_pass. The downloader of the
 * running call is kept in a field so CancelDownload and isCancelDownload can reach it; those two
 * take no lock, so they do not wait for GetPrinterInfo to finish. Errors go to
 * HandleExceptionHelper.ProcessException instead of being thrown, and the printer is returned
 * either way.
 */
using System;
using System.Linq;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException;
using ClonerMetro.HandleException.Exceptions;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common;
using ClonerMetro.Common.Logger;
using ClonerMetro.Common.Logger.LogData;
using ClonerMetro.WidgetManagement;

namespace ClonerMetro.WidgetInstallUninstallUpdate
{
    class GetPrinterInfoFromDataFile
    {
        #region method
        public PRINT_SETTING GetPrinterInfo(PRINT_SETTING printer)
        {
            lock (this)
            {
                PrinterInfo printerInfo = new PrinterInfo();
                // Clearing also makes isCancelDownload return false until this call creates its
                // downloader.
                getObjFromRepo = null;
                try
                {
                    // Get the URL of the server
                    string url = string.Empty;
                    string port = string.Empty;
                    port = Utilities.PreparePortStringForUrl(printer.port);

                    // With neither address set, the exception goes to the catch below and the
                    // printer comes back without new info or credentials.
                    if (string.IsNullOrEmpty(printer.ipv4Address) && string.IsNullOrEmpty(printer.ipv6Address))
                    {
                        throw new InvalidURLException();
                    }
                    if (!string.IsNullOrEmpty(printer.ipv4Address))
                    {
                        if (printer.ipv4Address.Contains("http://"))
                        {
                            url = printer.ipv4Address + port + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
                        }
                        else
                        {
                            url = "http://" + printer.ipv4Address + port + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
                        }
                    }
                    // IPv4 not in-use and IPv6 in-use
                    else if (!string.IsNullOrEmpty(printer.ipv6Address))
                    {
                        printer.ipv6Address = Common.GetIPTypeUrl.GetIpTypeUrl(printer.ipv6Address, true);
                        if (printer.ipv6Address.Contains("http://"))
                        {
                            url = printer.ipv6Address + port + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
                        }
                        else
                        {
                            url = "http://" + printer.ipv6Address + port + AppSetting.PRINTER_INFO_FILE_PATH + AppSetting.PRINTER_INFO_WIDGET_LIST;
                        }
                    }
                    // Download folder per MAC address; the file is saved there under the
                    // PRINTER_INFO_WIDGET_LIST name.
                    String subFolderPath = AppSetting.gsTempAppDataFolder + "\\" + printer.macAddress;
                    if (!System.IO.Directory.Exists(subFolderPath))
                    {
                        System.IO.Directory.CreateDirectory(subFolderPath);
                    }
                    getObjFromRepo = new GetObjectFromRepository<PrinterInfo>(url, subFolderPath, AppSetting.PRINTER_INFO_WIDGET_LIST, ServerType.Printer, TimeoutType.GetPrinterInfoTimeout);
                    printerInfo = getObjFromRepo.JsonObject;
                    // If the download throws, currentPrinterInfo keeps its earlier value.
                    printer.currentPrinterInfo = printerInfo;
                }
                catch (Exception e)
                {
                    HandleExceptionHelper.ProcessException(e, "Error");
                }
                // This runs even after an exception; the downloader is cleared at the start of each
                // call, so the credentials only come from a downloader created by this call.
                if (getObjFromRepo != null)
                {
                    printer.cert_id = getObjFromRepo.Out_username;
                    printer.cert_pass = getObjFromRepo.Out_password;
                }

                return printer;
            }
        }


        #endregion method
        #region member
        private GetObjectFromRepository<PrinterInfo> getObjFromRepo;
        /// <summary>
        /// Acts on the downloader of the current or last call; with none yet it does nothing.
        /// </summary>
        public void CancelDownload()
        {
            if (getObjFromRepo != null)
                getObjFromRepo.CancelDownload();
        }
        /// <summary>
        /// False when no downloader exists yet.
        /// </summary>
        public bool isCancelDownload()
        {
            if (getObjFromRepo != null)
                return getObjFromRepo.isCancelDownload();
            else
                return false;
        }
        #endregion member
    }
}
