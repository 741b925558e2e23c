/*
 * Parses command-line arguments into static address, printer model and printer name settings, and
 * records whether the program started with usable parameters. ParseParams reads flag/value pairs
 * and checks the address. When a printer name is given, it resolves that printer's address and
 * uses it if no address was passed. The settings are static and are not reset between calls, so
 * values from an earlier or failed parse stay visible through the properties.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace ClonerMetro.Common
{
    public static class GetParameter
    {
        # region Constants
        private const string ADDRESS_PARAM = "-a";
        private const string PRINTER_NAME_PARAM = "-n";
        private const string PRINTER_MODEL_PARAM = "-m";
        private const string PRE_PARAM_CHAR = "-";
        /// <summary>
        /// Six arguments are three flag/value pairs, and two arguments are one pair.
        /// </summary>
        private const int MAXIMUM_PARAMS = 6;
        private const int MINIMUM_PARAMS = 2;
        #endregion

        #region Fields
        private static bool bIsPassParameter = false;
        private static string szAddress = null;
        private static string szPrinterModel = null;
        private static string szPrinterName = null;
        #endregion

        #region Properties

        public static Boolean StartByCommandLine
        {
            get { return bIsPassParameter; }
            set { bIsPassParameter = value; }
        }

        public static String Address
        {
            get { return szAddress; }
            set { szAddress = value; }
        }

        public static String PrinterModel
        {
            get { return szPrinterModel; }
            set { szPrinterModel = value; }
        }


        public static String PrinterName
        {
            get { return szPrinterName; }
            set { szPrinterName = value; }
        }

        #endregion

        #region Methods
        public static Boolean ParseParams(String[] args)
        {
            string ipv4 = string.Empty;
            string ipv6 = string.Empty;

            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Start ParseParams _ number param: " + args.Length);

            int nParams;

            int totalParam = args.Length;

            // An out-of-range count only clears the flag and logs the problem. Parsing still
            // continues, and a later success sets the flag back to true.
            if (totalParam > MAXIMUM_PARAMS || totalParam < MINIMUM_PARAMS)
            {
                StartByCommandLine = false;
                Trace.WriteLine("Number of parameters is wrong");
            }

            // Arguments are read in flag and value pairs; a flag without a value stops parsing.
            for (nParams = 0; nParams < totalParam; nParams += 2)
            {
                if (nParams + 1 >= totalParam)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": ERROR. Parameter has no value: " + args[nParams].Trim());
                    return false;
                }
                // A value in a flag position, such as "abc", fails here before the switch is
                // reached.
                if (!args[nParams].Trim().StartsWith(PRE_PARAM_CHAR))
                {
                    Trace.WriteLine("Params start with wrong character.");
                    return false;
                }

                // Flags are matched exactly after trimming, so "-A" is unknown. A continue inside
                // a case moves on to the next pair, while a flag matching no case leaves the
                // switch and fails below.
                switch (args[nParams].Trim())
                {
                    case ADDRESS_PARAM:
                        Address = args[nParams + 1].Trim();
                        // Only the pass or fail result matters here. The IPv4 and IPv6 outputs are
                        // not used.
                        if (Utilities.IsValidPrinterAddress(Address, out ipv4, out ipv6) == true)
                            continue;
                        else
                        {
                            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": ERROR. ADDRESS_PARAM is WRONG.");
                            return false;
                        }
                    case PRINTER_MODEL_PARAM:
                        PrinterModel = args[nParams + 1].Trim();
                        // Trim never returns null, so this only ever replaces an empty model with
                        // an empty string.
                        if (string.IsNullOrEmpty(PrinterModel))
                            PrinterModel = "";

                        continue;
                    case PRINTER_NAME_PARAM:
                        PrinterName = args[nParams + 1].Trim();
                        if (string.IsNullOrEmpty(PrinterName))
                        {
                            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": PRINTER_NAME_PARAM is missing or blank. Set default value is blank string.");
                            PrinterName = "";
                        }

                        continue;
                }

                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Can not detect parameter start with : " + args[nParams].Trim().ToString());
                return false;

            }

            // At least one of address or printer name is required, so passing a model alone fails.
            if ((string.IsNullOrEmpty(Address))
                && (string.IsNullOrEmpty(PrinterName)))
            {
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": ERROR. PRINTER_MODEL_PARAM and PRINTER_MODEL_NAME is missing or blank.");
                return false;
            }

            #region Case: printer_name = Device Server Urn:clsp-net-device-server:device0001:1
            // The name lookup has to succeed even when an address was also given. A failed lookup
            // makes the whole parse false.
            if (!string.IsNullOrEmpty(PrinterName))
            {
                PrinterSetting printerSetting = new PrinterSetting();
                printerSetting.printerName = PrinterName;
                Boolean resultGetAddress = Utilities.GetPrinterAddressFromPrinterName(PrinterName, printerSetting);
                if (resultGetAddress == false)
                {
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": ERROR. GET ADDRESS FROM : " + PrinterName + " IS FAIL.");
                    return false;
                }

                if (string.IsNullOrEmpty(Address))
                {
                    // An address passed with -a is kept. Otherwise the printer's IPv4 address is
                    // used, or its IPv6 address when the IPv4 one is empty.
                    Address = !string.IsNullOrEmpty(printerSetting.ipv4Address) ? printerSetting.ipv4Address : printerSetting.ipv6Address;
                }
            }
            #endregion


            Trace.WriteLine("ParseParams success.");

            // The flag becomes true only here, after every check has passed.
            StartByCommandLine = true;

            return true;
        }

        #endregion
    }
}
