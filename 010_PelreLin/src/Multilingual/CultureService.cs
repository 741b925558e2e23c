/*
 * Keeps one process-wide CultureService that reads and changes the culture in Resources. Setting
 * Culture parses the name, reduces it to a two-letter language code and folds the Norwegian
 * variants into one code. It changes Resources.Culture only when that code is in the supported
 * list and SybevanService.Current accepts it.
 */
namespace PelreLin.Multilingual
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using PelreLin.Common.Log;
    using PelreLin.Model.SybevanCommon;

    public class CultureService
    {
        /// <summary>
        /// 処理クラス
        /// </summary>
        public static CultureService Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// 言語設定
        /// </summary>
        public string Culture
        {
            get
            {
                return Resources.Culture.ToString();
            }

            set
            {
                // Example: "nb-NO" gives "nb", which becomes "no". If SybevanService accepts "no",
                // Resources.Culture is set to the full nb-NO culture, not to "no". A name that
                // CultureInfo rejects throws and is only logged, as is any failure from
                // SybevanService, and the culture stays unchanged.
                try
                {
                    Logger.WriteInfo("CultureService.Culture: Start (lang = {0})", value);
                    // 言語設定
                    CultureInfo info = new CultureInfo(value);
                    string lang = info.TwoLetterISOLanguageName;
                    if (lang == NORSK_BK_LANG_CODE || lang == NORSK_NN_LANG_CODE)
                    {
                        lang = NORSK_LANG_CODE;
                    }
                    if (_supportedCulture.Contains(lang))
                    {
                        Logger.WriteInfo("CultureService.Culture: This dll support");
                        // Resources.Culture changes only when this library and SybevanService both
                        // accept the language; otherwise the old culture stays silently.
                        if (SybevanService.Current.SetLanguage(lang))
                        {
                            Logger.WriteInfo("CultureService.Culture: common dll support");
                            Resources.Culture = info;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "CultureService.Culture: Exception");
                }
            }
        }

        private static readonly string NORSK_LANG_CODE = "no";
        private static readonly string NORSK_BK_LANG_CODE = "nb";
        private static readonly string NORSK_NN_LANG_CODE = "nn";

        /// <summary>
        /// Static initializers run in textual order, so the Norwegian codes above are already set
        /// when this instance builds its supported list. Moving this line above them would put null
        /// in the list.
        /// </summary>
        private static CultureService _current = new CultureService();

        /// <summary>
        /// 対応言語
        /// </summary>
        private List<string> _supportedCulture = new List<string> { "en", "fr", "it", "de", "es", "da", NORSK_LANG_CODE, "nl", "sv" };
    }

}
