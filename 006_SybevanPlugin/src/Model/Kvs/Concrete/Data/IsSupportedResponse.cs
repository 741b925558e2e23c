/*
 * Maps the IsSupported XML element whose text content is a boolean result.
 */
using System.Xml.Serialization;

namespace SybevanPlugin.Model.Kvs.Concrete.Data
{
    [XmlRoot(ElementName = "IsSupported")]
    public class IsSupportedResponse
    {
        [XmlText]
        public bool IsSupported { get; set; }
    }
}
