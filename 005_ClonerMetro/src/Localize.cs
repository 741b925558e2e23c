using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace ClonerMetro
{
    /// <summary>
    /// The program's texts in the user's language, read from the language file beside the
    /// program (ClonerLanguage.xml):
    /// &lt;Localize&gt;&lt;Language id="1033"&gt;&lt;Item name="IDS_OK"&gt;OK&lt;/Item&gt;…&lt;/Language&gt;…&lt;/Localize&gt;
    /// A text missing in the user's language is taken from English (1033); an unknown id gives "".
    /// </summary>
    public static class Localize
    {
        public const string LANGUAGE_FILE = "ClonerLanguage.xml";

        /// <summary>
        /// Language (LCID) of the texts: the user's UI language when the program supports it
        /// (AppSetting.initialKeyLang1..10), else English (1033).
        /// </summary>
        public static int gCurrentLangCode = GetCurrentLangCode();

        private static Collection<LOCALIZE_LANG> gLangList;

        /// <summary>
        /// The text of the id in the current language, else in English, else "".
        /// </summary>
        public static string GetLocalize(string id)
        {
            lock (typeof(Localize))
            {
                if (gLangList == null)
                {
                    gLangList = LoadLanguageFile(Path.Combine(AppSetting.gsAppFolder, LANGUAGE_FILE));
                }
                string text = FindText(gCurrentLangCode, id);
                if (text == null)
                {
                    text = FindText(AppSetting.DEFAULT_LANG_CODE, id);
                }
                return text ?? string.Empty;
            }
        }

        private static string FindText(int langID, string id)
        {
            foreach (LOCALIZE_LANG lang in gLangList.Where(l => l.langID == langID))
            {
                foreach (LOCALIZE_ITEM item in lang.itemsList)
                {
                    if (item.name == id)
                    {
                        return item.localize;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads every language of the file; a missing or unreadable file gives no texts.
        /// </summary>
        private static Collection<LOCALIZE_LANG> LoadLanguageFile(string filePath)
        {
            Collection<LOCALIZE_LANG> langList = new Collection<LOCALIZE_LANG>();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(filePath);
                foreach (XmlElement langNode in xmlDocument.SelectNodes("/Localize/Language"))
                {
                    LOCALIZE_LANG lang = new LOCALIZE_LANG();
                    lang.langID = int.Parse(langNode.GetAttribute("id"), CultureInfo.InvariantCulture);
                    lang.itemsList = new Collection<LOCALIZE_ITEM>();
                    foreach (XmlElement itemNode in langNode.SelectNodes("Item"))
                    {
                        LOCALIZE_ITEM item = new LOCALIZE_ITEM();
                        item.name = itemNode.GetAttribute("name");
                        item.localize = itemNode.InnerText;
                        lang.itemsList.Add(item);
                    }
                    langList.Add(lang);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message, "Localize");
            }
            return langList;
        }

        private static int GetCurrentLangCode()
        {
            int[] supported = new string[]
            {
                AppSetting.initialKeyLang1, AppSetting.initialKeyLang2, AppSetting.initialKeyLang3, AppSetting.initialKeyLang4, AppSetting.initialKeyLang5,
                AppSetting.initialKeyLang6, AppSetting.initialKeyLang7, AppSetting.initialKeyLang8, AppSetting.initialKeyLang9, AppSetting.initialKeyLang10
            }.Select(code => int.Parse(code, CultureInfo.InvariantCulture)).ToArray();

            int current = CultureInfo.CurrentUICulture.LCID;
            if (supported.Contains(current))
            {
                return current;
            }
            return AppSetting.DEFAULT_LANG_CODE;
        }
    }
}
