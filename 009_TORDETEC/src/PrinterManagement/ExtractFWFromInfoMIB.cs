/*
 * Pulls a firmware version out of two description strings. It looks only at the second
 * semicolon-separated segment of each and splits that segment on commas.
 */
using System;
using System.Linq;

namespace TORDETEC.PrinterManagement
{
    public static class ExtractFWFromInfoMIB
    {
        private const string KEY_ESS = "ESS";
        private const string KEY_CONTROLLER = "Controller";
        /// <summary>
        /// Tries sysDescr first, taking the first item that contains "ESS" or "Controller". It
        /// falls back to hrDevicesDescr, where only "ESS" counts, and returns an empty string when
        /// nothing matches.
        /// </summary>
        public static string GetFWFromInfoMIB(string sysDescr, string hrDevicesDescr)
        {
            string FW = string.Empty;
            string[] arr_sysDescr = sysDescr.Split(';');
            string str_str;
            if (arr_sysDescr.Length > 1)
            {
                string str = arr_sysDescr[1];
                string[] arr_str = str.Split(',');
                foreach (string str_valueString in arr_str)
                {
                    str_str = str_valueString.Trim();
                    if (str_str.Contains(KEY_ESS))
                    {
                        // Drops the first three characters, the length of "ESS". Example: "X;ESS
                        // 1.2, Y" gives segment "ESS 1.2, Y", item "ESS 1.2" and result "1.2".
                        FW = str_str.Substring(3, str_str.Length - 3).Trim();
                        break;
                    }
                    else if (str_str.Contains(KEY_CONTROLLER))
                    {
                        // Drops the first ten characters, the length of "Controller".
                        FW = str_str.Substring(10, str_str.Length - 10).Trim();
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(FW))
            {
                string[] arr_hrDevicesDescr = hrDevicesDescr.Split(';');
                if (arr_hrDevicesDescr.Length > 1)
                {
                    string str = arr_hrDevicesDescr[1];
                    string[] arr_str = str.Split(',');
                    foreach (string str_valueString in arr_str)
                    {
                        str_str = str_valueString.Trim();
                        if (str_str.Contains(KEY_ESS))
                        {
                            FW = str_str.Substring(3, str_str.Length - 3).Trim();
                            break;
                        }
                    }
                }
            }


            return FW;
        }
    }
}
