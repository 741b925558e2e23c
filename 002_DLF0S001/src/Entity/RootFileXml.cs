/*
 * Classes that XmlSerializer maps to one file record: FileInfo holds a file name, a module name,
 * repeated version, update, ex and release elements, and one verify element. Fields with no
 * attribute map to child elements named after the field, and the empty initial values stay in
 * place when an element is absent.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DLF0S001.Entity
{
    public class FileInfo
    {
        public string filename = string.Empty;
        public string module_name = string.Empty;
        /// <summary>
        /// XmlElement on a List reads repeated version siblings with no wrapper element.
        /// </summary>
        [XmlElement("version")]
        public List<version> version = new List<version>();
        public Verify verify = new Verify();
        [XmlElement("update")]
        public List<Update> update = new List<Update>();
        [XmlElement("ex")]
        public List<Ex> ex = new List<Ex>();
        /// <summary>
        /// The element is release_note_url although the field is release_note, so renaming the
        /// field leaves the XML unchanged.
        /// </summary>
        [XmlElement("release_note_url")]
        public List<IF.release_note_url> release_note = new List<IF.release_note_url>();
        [XmlElement("release_description")]
        public List<IF.release_description> release_des = new List<IF.release_description>();
    }

    /// <summary>
    /// For &lt;version name="a"&gt;1.2&lt;/version&gt;, name becomes "a" and value "1.2"; these
    /// properties start as null, not empty.
    /// </summary>
    public class version
    {
        [XmlText()]
        public string value { get; set; }

        [XmlAttribute("name")]
        public string name { get; set; }
    }

    public class FileDescription
    {
        [XmlAttribute("langID")]
        public string langID = string.Empty;
        [XmlText()]
        public string value = string.Empty;

    }

    public class Verify
    {
        /// <summary>
        /// The type attribute fills verify_type.
        /// </summary>
        [XmlAttribute("type")]
        public string verify_type = string.Empty;
        [XmlText()]
        public string value = string.Empty;

    }

    /// <summary>
    /// The cmp and name attributes and the element text map to three fields; Update has the same
    /// shape.
    /// </summary>
    public class Ex
    {
        [XmlAttribute("cmp")]
        public string ex_cmp = string.Empty;
        [XmlAttribute("name")]
        public string name = string.Empty;
        [XmlText()]
        public string value = string.Empty;

    }

    public class Update
    {
        [XmlAttribute("cmp")]
        public string update_cmp = string.Empty;
        [XmlAttribute("name")]
        public string name = string.Empty;
        [XmlText()]
        public string value = string.Empty;

    }
}
