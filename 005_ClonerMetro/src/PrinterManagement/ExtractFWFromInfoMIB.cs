/*
 * Pulls a firmware version string out of two printer description texts. Each text is split on ';',
 * and its second segment on ','. The first trimmed token containing "ESS" (or "Controller", in the
 * system text only) yields the text after that prefix. The hardware text is read only when the
 * system text gives nothing, and an empty string is returned when neither matches.
 */
using System;

namespace ClonerMetro.PrinterManagement
{
    public static class ExtractFWFromInfoMIB
    {
        public static string GetFWFromInfoMIB(string sysDescr, string hrDevicesDescr)
        {
            const string KEY_ESS = "ESS";
            const string KEY_CONTROLLER = "Controller";
            
            // A null argument makes Split throw; hrDevicesDescr is read only when the first pass
            // finds nothing.
            string[] sysStrArr = sysDescr.Split(';');
            string strFW = string.Empty;
            if (sysStrArr.Length > 1)
            {
                string sysName = sysStrArr[1];
                foreach (string key in sysName.Split(','))
                {
                    string keyDetail = key.Trim();
                    // The cut assumes the token starts with the key, so "ESS 1.2.3" gives "1.2.3";
                    // Contains guarantees at least 3 characters (10 for "Controller"), so
                    // Substring stays in range.
                    if (keyDetail.Contains(KEY_ESS))
                    {
                        strFW = keyDetail.Substring(3, keyDetail.Length - 3).Trim();
                        break;
                    }
                    if (keyDetail.Contains(KEY_CONTROLLER))
                    {
                        strFW = keyDetail.Substring(10, keyDetail.Length - 10).Trim();
                        break;
                    }
                }
            }

            if (String.IsNullOrEmpty(strFW))
            {
                string[] hrArr = hrDevicesDescr.Split(';');
                if (hrArr.Length > 1)
                {
                    string hrName = hrArr[1];
                    foreach (string key in hrName.Split(','))
                    {
                        string keyDetail = key.Trim();
                        if (keyDetail.Contains(KEY_ESS))
                        {
                            strFW = keyDetail.Substring(3, keyDetail.Length - 3).Trim();
                            break;
                        }
                    }
                }
            }
            return strFW;
        }
    }
}
