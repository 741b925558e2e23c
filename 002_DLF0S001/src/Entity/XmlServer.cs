/*
 * XmlSerializer model of a document also rooted at "root", holding a header and a body. The body
 * carries repeated group and module elements that have id and href attributes, plus one file
 * element with per-language descriptions, versions, a size and an execution block holding extract
 * and exec-command settings. Inside XmlServer, Module and Verify resolve to these nested classes,
 * not to the Entity classes of the same names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DLF0S001.Entity
{
    [XmlRoot("root")]
    public class XmlServer
    {
        public class Body
        {
            [XmlElement("group")]
            public List<Group> groups = new List<Group>();

            [XmlElement("module")]
            public List<Module> modules = new List<Module>();
            
            [XmlElement("file")]
            public File file = new File();
        }

        public class File
        {
            /// <summary>
            /// With no attribute this is a child element whose text must be true, false, 1 or 0;
            /// any other text makes deserialization throw InvalidOperationException.
            /// </summary>
            public bool isVendor = false;
            public string moduleID = string.Empty;
            public string groupID = string.Empty;
            public string http = string.Empty;
            /// <summary>
            /// An XmlAttribute with no name takes the field name, so this reads href="…" on the
            /// file element.
            /// </summary>
            [XmlAttribute()]
            public string href = string.Empty;

            /// <summary>
            /// Repeated description elements with no wrapper; the element name comes from the field
            /// name.
            /// </summary>
            [XmlElement()]
            public List<Description> description = new List<Description>();
            [XmlElement()]
            public List<Version> version = new List<Version>();
            [XmlElement()]
            public Verify verify = new Verify();
            [XmlElement()]
            public Execution execution = new Execution();
        }

        public class Execution
        {
            [XmlElement()]
            public Extract extract = new Extract();

            /// <summary>
            /// The hyphenated name cannot be a C# identifier, so the element name is set explicitly
            /// here.
            /// </summary>
            [XmlElement("exec-command")]
            public ExecCommand execcommand = new ExecCommand();

        }

        public class ExecCommand
        {
            [XmlAttribute()]
            public string com = string.Empty;
            [XmlAttribute()]
            public string par = string.Empty;
            [XmlAttribute()]
            public string dir = string.Empty;
            [XmlAttribute()]
            public string log = string.Empty;

        }

        public class Extract
        {
            [XmlAttribute()]
            public string type = string.Empty;

            [XmlAttribute()]
            public string par = string.Empty;

        }

        public class Description
        {
            [XmlAttribute()]
            public string lang = string.Empty;
            [XmlText()]
            public string value = string.Empty;

        }

        public class Version
        {
            [XmlAttribute()]
            public string name = string.Empty;
            [XmlText()]
            public string value = string.Empty;

        }

        public class Verify
        {
            /// <summary>
            /// size stays a string; nothing here parses or checks it.
            /// </summary>
            [XmlAttribute()]
            public string size = string.Empty;

        }

        public class Group
        {
            [XmlAttribute()]
            public string id = string.Empty;
            [XmlAttribute()]
            public string href = string.Empty;

        }

        public class Module
        {
            [XmlAttribute()]
            public string id = string.Empty;
            [XmlAttribute()]
            public string href = string.Empty;
            
        }

        public class Header
        {
            /// <summary>
            /// An int field, so non-numeric text in format_version makes deserialization throw; a
            /// missing element leaves 0.
            /// </summary>
            public int format_version = 0;
            public string file_type = string.Empty;
            public string modify = string.Empty;

        }

        public Header header = new Header();
        public Body body = new Body();
    }

}
