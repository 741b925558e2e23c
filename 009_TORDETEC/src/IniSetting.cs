/*
 * Reads and writes INI values through the native profile-string calls. GetSetting returns an empty
 * string for a failure, a missing key or an empty value alike. SetSetting writes only into a file
 * that already exists and reports success as a bool.
 */
using System;
using System.IO;
using System.Text;
using TORDETEC.Common;

namespace TORDETEC
{
    static class IniSetting
    {
        /// <summary>
        /// A null section, key or file throws NullReferenceException before the try; empty ones
        /// return an empty string.
        /// </summary>
        public static string GetSetting(string section, string key, string file)
        {
            // Validate parameters
            if (section.Length == 0 || key.Length == 0 || file.Length == 0)
                return "";

            // Check file exist
            if (!File.Exists(file))
                file = "";

            // Get string
            try
            {
                // A missing file is not rejected; the lookup runs with an empty file name. The
                // buffer holds one character more than the size passed, and a longer value comes
                // back cut to fit.
                StringBuilder s = new StringBuilder(AppSetting._MAX_SETTING_SIZE + 1);
                int i = NativeMethods.GetPrivateProfileString(section, key, "", s, AppSetting._MAX_SETTING_SIZE, file);
                if (i > 0)
                    return s.ToString();
                else
                    return "";
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Set string
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Setting value</param>
        /// <param name="file">Ini File</param>
        public static bool SetSetting(string section, string key, string value, string file)
        {
            // Validate parameters
            if (section.Length == 0 || key.Length == 0 || file.Length == 0)
                return false;

            // Check file exist
            if (!File.Exists(file))
                return false;

            // Save setting
            try
            {
                // No file is created here; the native result is returned, and an exception is
                // logged and turned into false.
                return NativeMethods.WritePrivateProfileString(section, key, value, file);
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return false;
        }
    }
}
