/*
 * XML replies whose root element names the answer and whose text content lands in Value;
 * InitPrinterSetting parses a DeviceUniqueID reply this way.
 */
using System.Xml.Serialization;

namespace TORDETEC.PlugIn
{
    [XmlRoot("IsSupported")]
    public class ResponseIsSupported
    {
        [XmlText]
        public string Value
        {
            get;
            set;
        }
    }

    [XmlRoot("DeviceUniqueID")]
    public class ResponseDeviceUniqueID
    {
        [XmlText]
        public string Value
        {
            get;
            set;
        }
    }

    [XmlRoot("IPaddress")]
    public class ResponseIPaddress
    {
        [XmlText]
        public string Value
        {
            get;
            set;
        }
    }
}
