using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ClonerMetro.Common
{
    /// <summary>
    /// Plain (not encoded) INI file access through the Windows profile calls.
    /// </summary>
    public static class IniSetting
    {
        #region [ Kernel32 Import Functions ]
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        // Byte buffer form of GetPrivateProfileString, for the '\0'-separated list of section names.
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileStringBuffer(string section, string key, string def, byte[] retVal, int size, string filePath);

        [DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);
        #endregion [ Kernel32 Import Functions ]

        /// <summary>
        /// Get string; "" when the file, section or key is absent.
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key name</param>
        /// <param name="file">Ini File</param>
        public static string GetSetting(string section, string key, string file)
        {
            // Validate parameters
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(file))
                return "";

            // Check file exist
            if (!File.Exists(file))
                return "";

            // Get string
            try
            {
                StringBuilder s = new StringBuilder(AppSetting._MAX_SETTING_SIZE + 1);
                int i = GetPrivateProfileString(section, key, "", s, AppSetting._MAX_SETTING_SIZE, file);
                if (i > 0)
                    return s.ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message, "IniSetting.GetSetting");
            }
            return "";
        }

        /// <summary>
        /// Set string; the section and key are created when absent.
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="key">Key name</param>
        /// <param name="value">Setting value</param>
        /// <param name="file">Ini File</param>
        public static bool SetSetting(string section, string key, string value, string file)
        {
            // Validate parameters
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(key) || string.IsNullOrEmpty(file))
                return false;

            // Check file exist
            if (!File.Exists(file))
                return false;

            // Save setting
            try
            {
                return WritePrivateProfileString(section, key, value, file);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message, "IniSetting.SetSetting");
            }
            return false;
        }

        /// <summary>
        /// Whether the file holds the section (names compared without regard to case).
        /// </summary>
        /// <param name="section">Section name</param>
        /// <param name="file">Ini File</param>
        public static bool IsSectionExists(string section, string file)
        {
            if (string.IsNullOrEmpty(section) || string.IsNullOrEmpty(file) || !File.Exists(file))
                return false;

            try
            {
                // A null section lists the section names, each ended by '\0'.
                int size = (int)new FileInfo(file).Length + 2;
                byte[] names = new byte[size];
                int len = GetPrivateProfileStringBuffer(null, null, "", names, size, file);
                return Encoding.Default.GetString(names, 0, len).Split('\0').Any(n => string.Equals(n.Trim(), section, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message, "IniSetting.IsSectionExists");
            }
            return false;
        }
    }
}
