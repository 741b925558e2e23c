/*
 * XML-serializable requests rooted at a 'get' element with a 'request' child; the derived types
 * add an 'iconname' or 'wiaDeviceId' element. InitPrinterSetting sends the base type to ask for
 * the device ID.
 */
using System.Xml.Serialization;

namespace TORDETEC.PlugIn
{
    [XmlRoot("get")]
    public class RequestData
    {
        [XmlElement("request")]
        public string Request
        {
            get;
            set;
        }
    }

    [XmlRoot("get")]
    public class RequestPrinterIconName : RequestData
    {
        [XmlElement("iconname")]
        public string PrinterIconName
        {
            get;
            set;
        }
    }

    [XmlRoot("get")]
    public class RequestWIADeviceID : RequestData
    {
        [XmlElement("wiaDeviceId")]
        public string DeviceID
        {
            get;
            set;
        }
    }
}
