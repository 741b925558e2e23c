/*
 * Maps a wiaDeviceId XML element whose text content is the device id.
 */
namespace SybevanPlugin.Model.Kvs.Concrete.Data
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "wiaDeviceId")]
    public class IsSupportedRequest
    {        
        [XmlText]
        public string DeviceId { get; set; }
    }
}
