using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// An app installed on the printer (an entry of PrinterInfo.Widget).
    /// </summary>
    [DataContract]
    public class Widget
    {
        [DataMember]
        public string ID { get; set; }

        [DataMember]
        public WidgetVersion Version { get; set; }

        /// <summary>
        /// Names, [{"lang": "en", "text": "Clock"}, …]
        /// </summary>
        [DataMember(Name = "Name")]
        public List<Lang_Text> ListName { get; set; }

        /// <summary>
        /// "true" or "1" when the app may be uninstalled.
        /// </summary>
        [DataMember]
        public string Removable { get; set; }

        public bool RemovableValue
        {
            get
            {
                return string.Equals(Removable, "true", StringComparison.OrdinalIgnoreCase) || Removable == "1";
            }
        }

        /// <summary>
        /// Language of TextName (the code of [LANGUAGE] in the settings, e.g. "en").
        /// </summary>
        public string Lang { get; set; }

        /// <summary>
        /// The name in Lang, else the first name.
        /// </summary>
        public string TextName
        {
            get
            {
                return Lang_Text.GetText(ListName, Lang);
            }
        }
    }
}
