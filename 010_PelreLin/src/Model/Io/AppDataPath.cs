/*
 * Builds one per-user root folder under the local application data folder, combined with two fixed
 * segments, once in the static constructor; every settings path hangs off this root or a model
 * subfolder of it.
 */
using System;
using System.IO;

namespace PelreLin.Model.Io
{
    public class AppDataPath
    {
        private const string APP_UNIQUE_FOLDERNAME = "Torritix Printer Hub\\Plugin\\";
        private const string PLUGIN_GUID = "CD1D3FD6-CA0D-4057-B833-FCA535F78B2A";

        private static readonly string APPDATA_BASE_PATH;

        static AppDataPath()
        {
            var specialFolder = Environment.SpecialFolder.LocalApplicationData;
            APPDATA_BASE_PATH = Path.Combine(Environment.GetFolderPath(specialFolder), APP_UNIQUE_FOLDERNAME, PLUGIN_GUID);
        }

        public static string GetBasePath()
        {
            return APPDATA_BASE_PATH;
        }

        /// <summary>
        /// The model string is appended unchanged, so it becomes the subfolder name.
        /// </summary>
        public static string GetModelPath(string model)
        {
            return Path.Combine(APPDATA_BASE_PATH, model);
        }
    }
}
