using System;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Class control list printer is stored in PrinterSetting.ini.
    /// </summary>
    public static class SaveIdPasscode
    {
        /// <summary>
        /// Set as a side effect of IsUrlPrinter and read by the save methods immediately after that
        /// call; -1 means no match.
        /// </summary>
        private static int index = -1;
        private static bool isUrlPrinter = false;

        /// <summary>
        /// Static class index of current printer.
        /// </summary>
        public static int IndexOfCurrentPrinter
        {
            get { return index; }
        }

        /// <summary>
        /// Method save info id and passcode chosen by user.
        /// </summary>
        /// <param name="url">string url of printer</param>
        /// <param name="id">string id - be chosen by user.</param>
        /// <param name="passCode">string passcode - be choosen by user.</param>
        /// <param name="isSavePasscode">if true --> save passcode. if false --> passcode field is kept unchanged</param>
        public static void SaveInfoIdPasscode(String url, String id, String passCode, Boolean isSavePasscode)
        {
            // This call also refreshes index, so it must run before index is read below.
            bool isKnownPrinter = IsUrlPrinter(url);
            if (!isKnownPrinter)
            {
                return;
            }

            // If printer not found --> exit
            if (index == -1)
            {
                return;
            }

            // Clone object printer via index --> change info id, passcode.
            PRINT_SETTING printer = PrinterData.gPrinterList[index].Clone();
            printer.cert_id = id;

            // If user select remember passcode --> save passcode
            if (isSavePasscode)
            {
                printer.cert_pass = passCode;
            }
            // The passcode is left as stored when not saving, while the flag is always updated.
            printer.cert_bSavePass = isSavePasscode;

            // Replace printer in gPrinter --> then save file Printer Setting.ini
            PrinterData.Replace(printer, index);
        }

        public static void SavePortNumber(String url, String portNumber, Boolean isSavePort)
        {
            bool isKnownPrinter = IsUrlPrinter(new UriBuilder(url) { Port = -1 }.Uri.ToString());
            if (!isKnownPrinter)
            {
                return;
            }

            // If printer not found --> exit
            if (index == -1)
            {
                return;
            }

            // Clone object printer via index --> change port.
            PRINT_SETTING printer = PrinterData.gPrinterList[index].Clone();

            if (isSavePort)
            {
                printer.port = portNumber;
            }
            printer.cert_bSavePort = isSavePort;

            // Replace printer in gPrinter --> then save file Printer Setting.ini
            PrinterData.Replace(printer, index);
        }

        /// <summary>
        ///  Method check url exists in printer setting file.
        /// </summary>
        /// <param name="url">string url of printer.</param>
        /// <returns>true -> exists url / false : not exists url</returns>
        public static Boolean IsUrlPrinter(String url)
        {
            try
            {
                String urlSub = url.Substring(url.IndexOf('/') + 2, url.Length - (url.IndexOf('/') + 2));
                String[] urlSub1 = urlSub.Split('/');
                String addressUrl = urlSub1[0];
                // The index is reset before the search so an earlier match cannot leak into a
                // failed lookup.
                index = -1;
                isUrlPrinter = false;

                for (Int32 i = 0; i < PrinterData.gPrinterList.Count; i++)
                {
                    if (PrinterData.gPrinterList[i].ipv4Address == addressUrl ||
                        ("[" + PrinterData.gPrinterList[i].ipv6Address + "]") == addressUrl)
                    {
                        index = i;
                        isUrlPrinter = true;
                        break;
                    }
                }

                return isUrlPrinter;
            }
            catch (Exception ex)
            {
                ClonerMetro.HandleException.HandleExceptionHelper.ProcessException(ex, "Error");
                return false;
            }
        }
    }
}
