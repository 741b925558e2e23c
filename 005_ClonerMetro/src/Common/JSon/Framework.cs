using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// Framework version of a printer or the one an app needs; each part an integer string.
    /// </summary>
    [DataContract]
    public class Framework
    {
        [DataMember]
        public string Major { get; set; }

        [DataMember]
        public string Minor { get; set; }

        [DataMember]
        public string Revision { get; set; }
    }

    /// <summary>
    /// Version of an app; each part an integer string.
    /// </summary>
    [DataContract]
    public class WidgetVersion
    {
        [DataMember]
        public string Major { get; set; }

        [DataMember]
        public string Minor { get; set; }

        [DataMember]
        public string Revision { get; set; }
    }
}
