using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// One text in one language.
    /// </summary>
    [DataContract]
    public class Lang_Text
    {
        [DataMember]
        public string lang;

        [DataMember]
        public string text;

        /// <summary>
        /// The text in the language, else the first text, else "".
        /// </summary>
        internal static string GetText(List<Lang_Text> texts, string lang)
        {
            if (texts == null || texts.Count == 0)
            {
                return string.Empty;
            }
            Lang_Text found = texts.FirstOrDefault(t => t != null && string.Equals(t.lang, lang, System.StringComparison.OrdinalIgnoreCase))
                ?? texts.FirstOrDefault(t => t != null);
            return (found == null || found.text == null) ? string.Empty : found.text;
        }
    }
}
