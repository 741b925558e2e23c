/*
 * XmlSerializer model for a document rooted at "root": a header, then a body listing modules, each
 * with a ref element and a file element parsed by FileInfo.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace DLF0S001.Entity
{
    public class Module
    {
        public string description = string.Empty;
        public string module_id = string.Empty;
        public string url = string.Empty;
        /// <summary>
        /// The field refer maps to the element named ref.
        /// </summary>
        [XmlElement("ref")]
        public Ref refer = new Ref();
        [XmlElement("file")]
        public FileInfo file = new FileInfo();
    }

    public class Ref
    {
        public string filename = string.Empty;
    }

    [XmlRoot("root")]
    public class ModuleXml
    {
        [XmlElement("header")]
        public Header header = new Header();

        /// <summary>
        /// Together these read &lt;body&gt;&lt;module/&gt;…&lt;/body&gt;, one list entry per module
        /// element.
        /// </summary>
        [XmlArrayItem("module")]
        [XmlArray("body")]
        public List<Module> listModel = new List<Module>();

        public class Header
        {
            public string file_type = string.Empty;
            public string format_version = string.Empty;
            public string modify = string.Empty;
            public string description = string.Empty;
        }
    }
}
