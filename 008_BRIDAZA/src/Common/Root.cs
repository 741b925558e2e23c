/*
 * Maps the localization XML: a "root" element holding repeated "lan" elements, each deserialized
 * as a Node with a Code and its own key lookup. Content finds the first Node whose Code equals the
 * language and asks it for the key. CheckExist only tests whether such a Node exists. Both return
 * empty text or false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BRIDAZA.Common
{
    [XmlRoot("root")]
    public class Root
    {
        [XmlElement("lan")]
        public List<Node> Node { get; set; }

        public string Content(string lcid, string name)
        {
            string content = string.Empty;
            try
            {
                if (Node == null)
                {
                    return content;
                }
                // Equals is ordinal and case sensitive, so "EN" does not match "en". A Node with a
                // null Code throws here and the catch returns empty text.
                var mcInfo = (from m in Node where m.Code.Equals(lcid) select m).FirstOrDefault();
                if (mcInfo != null)
                {
                    content = mcInfo.Content(name);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return content;
        }

        public bool CheckExist(string lan)
        {
            try
            {
                // A null node list makes the query throw, which the catch turns into false.
                var result = (from m in Node where m.Code.Equals(lan) select m).FirstOrDefault();
                if(result!=null)
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
    }
}
