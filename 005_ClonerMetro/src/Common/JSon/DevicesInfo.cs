using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// The plug in information of a printer
    /// </summary>
    [DataContract]
    public class DevicesInfo
    {
        [DataMember]
        public Framework Framework { get; set; }
    }
}
