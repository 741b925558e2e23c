/*
 * Maps XML shaped as root, then lan, then item onto Root, Node and Item through XmlSerializer
 * attributes, and looks up a localized string by language code and item name. Root.Content takes
 * the first lan whose code equals the lcid. Node.Content then takes that node's first item whose
 * name matches and returns its localizeString. A missing language, a missing item and an exception
 * all give an empty string, so callers cannot tell them apart.
 */
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using System.Collections.Generic;
using System;

namespace TORDETEC.Common {
    public class Item {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("localizeString")]
        public string LocalizeString { get; set; }
    }

    public class Node {
        [XmlElement("code")]
        public string Code { get; set; }

        // Array of Items
        [XmlElement("item")]
        public List<Item> Items { get; set; }

        /// <summary>
        /// Names are compared case-sensitively with string.Equals. A null Items list or an item
        /// with a null name throws inside the query and becomes an empty string. A matching item
        /// that has no localizeString element returns null.
        /// </summary>
        public string Content(string name) {
            string result = string.Empty;
            try {
                var query = Items.Where(m => m.Name.Equals(name));
                if (query != null) {
                    Item itemRoot = query.FirstOrDefault();
                    if (itemRoot != null) {
                        result = itemRoot.LocalizeString;
                    }
                }
            } catch (Exception) {
                return string.Empty;
            }
            return result;
        }
    }

    [XmlRoot("root")]
    public class Root {
        // Array of Node
        [XmlElement("lan")]
        public List<Node> Node { get; set; }

        public string Content(string lcid, string name) {
            string result = string.Empty;
            try {
                if (Node == null) return result;

                var query = Node.Where(m => m.Code.Equals(lcid));
                if (query != null) {
                    Node node = query.FirstOrDefault();
                    if (node != null) {
                        result = node.Content(name);
                    } else {
                        return string.Empty;
                    }
                }
            } catch (Exception) {
                return string.Empty;
            }
            return result;
        }

        public bool CheckExist(string lan) {
            try {
                Node node = Node.Where(m => m.Code.Equals(lan)).FirstOrDefault();
                if (node != null) {
                    return true;
                }
            } catch (Exception) {
                return false;
            }
            return false;
        }
    }
}
