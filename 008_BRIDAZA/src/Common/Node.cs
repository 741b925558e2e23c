/*
 * Shapes for XML serialization of one language in a label file, with a lookup that returns a
 * label's localized text by its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BRIDAZA.Common
{
    /// <summary>
    /// One label of the language file.
    /// </summary>
    public class Item
    {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("localizeString")]
        public string LocalizeString { get; set; }
    }

    /// <summary>
    /// One "lan" element of the language file: its code and its labels.
    /// </summary>
    public class Node
    {
        [XmlElement("code")]
        public string Code { get; set; }

        [XmlElement("item")]
        public List<Item> Items { get; set; }

        public string Content(string name)
        {
            string result = string.Empty;
            try
            {
                // The name must match exactly, including case. With duplicate names the first item
                // wins, and a missing name leaves the result empty.
                var query = Items.Where(m => m.Name.Equals(name));
                if (query != null)
                {
                    Item itemRoot = query.FirstOrDefault();
                    if (itemRoot != null)
                    {
                        result = itemRoot.LocalizeString;
                    }
                }
            }
            catch (Exception)
            {
                // A null Items list, or an item without a Name reached before the match, throws
                // here, and the lookup then returns an empty string.
                return string.Empty;
            }
            return result;
        }
    }
}
