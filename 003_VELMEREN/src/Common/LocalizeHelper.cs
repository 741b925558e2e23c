/*
 * Loads the plugin's localized strings from VELMEREN.xml in the folder Plugin.Path names, and
 * picks one language code for all later lookups. Initialize swaps in a new Root only when the file
 * loaded, then sets the language. Content passes that code and a key, such as a LocalizeID field,
 * to Root.Content. All state is static, so Plugin.Path must be set before Initialize, and lookups
 * made before a successful Initialize use an empty Root and an empty language code.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;

namespace VELMEREN.Common
{
    public class LocalizeHelper
    {
        static readonly string VALUE_LANGUAGE_EN = "en";
        private const string SETTING_FILE_NAME = "VELMEREN.xml";
        private static string currentLanguages = string.Empty;

        private static LocalizeHelper m_Instance = null;
        public static LocalizeHelper Instance
        {
            get
            {
                return m_Instance ?? (m_Instance = new LocalizeHelper());
            }
        }

        private static Root m_Root = new Root();

        public static string CurrentLanguages
        {
            get { return LocalizeHelper.currentLanguages; }
        }

        public LocalizeHelper()
        {
            LocalizeHelper.Initialize();
        }

        /// <summary>
        /// Returns false when the file is missing or could not be read, and leaves the previous
        /// Root and language in place. The language is chosen only here, so a later culture change
        /// isn't picked up until the next call.
        /// </summary>
        public static bool Initialize()
        {
            bool bResult;
            var fullPath = System.IO.Path.Combine(Plugin.Path, LocalizeHelper.SETTING_FILE_NAME);
            if (File.Exists(fullPath))
            {
                var root = GetObjectFromXML(fullPath);
                if (root == null)
                {
                    bResult = false;
                }
                else
                {
                    m_Root = root;
                    SetCurrentLanguages();
                    bResult = true;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        public static string Content(string name)
        {
            return m_Root.Content(currentLanguages, name);
        }

        private static void SetCurrentLanguages()
        {
            // Norwegian Nynorsk and Bokmål both map to a single "no" entry: for nb-NO, "nb"
            // becomes "no", and if the Root has no "no" entry the code falls back to "en".
            var lNo = new[] {"nn", "nb"}; // nb-NO
            var ri = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            if (lNo.Contains(ri))
                ri = "no";
            if (m_Root.CheckExist(ri))
                currentLanguages = ri;
            else
                currentLanguages = VALUE_LANGUAGE_EN;
        }

        /// <summary>
        /// Returns null only for the three caught exceptions. Others, such as the
        /// InvalidOperationException XmlSerializer raises for malformed XML, reach the caller. A
        /// null result from Deserialize returns the empty Root.
        /// </summary>
        private static Root GetObjectFromXML(string fullPath)
        {
            var root = new Root();
            try
            {
                XmlSerializer serializer = new XmlSerializer(root.GetType());
                using (StreamReader reader = new StreamReader(fullPath))
                {
                    var sObj = serializer.Deserialize(reader);
                    if (sObj != null)
                    {
                        root = (Root) sObj;
                    }
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
            catch (DirectoryNotFoundException)
            {
                return null;
            }
            return root;
        }
    }

    public class LocalizeID
    {
        public static readonly string PLUGIN_NAME = "IDS_PRTTAB_EMAIL_SETTING";
        public static readonly string PLUGIN_DESCRIPTION = "IDS_EMAIL_DESC";
        public static readonly string MSG_PASSWORD_NOT_MATCH = "MSG_PASSWORD_NOT_MATCH";
        public static readonly string IDS_PANEL_LOCK_PASSWORD_INVALID = "IDS_PANEL_LOCK_PASSWORD_INVALID";
        public static readonly string MSG_CONTENT_PANEL_LOCK_PASSWORD_ERROR = "MSG_CONTENT_PANEL_LOCK_PASSWORD_ERROR";
    }
}
