using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// The printer's data file (/data/data0005.bin): its framework and the apps installed on it.
    /// {"Device Info": {"Framework": {"Major": "1", "Minor": "0", "Revision": "0"}},
    ///  "Widget": [{"ID": "ABCD1234", "Version": {"Major": "1", "Minor": "0", "Revision": "0"},
    ///              "Name": [{"lang": "en", "text": "Clock"}], "Removable": "true"}]}
    /// Version parts are strings. "Device Info" is renamed to DevicesInfo before parsing.
    /// </summary>
    [DataContract]
    public class PrinterInfo
    {
        [DataMember]
        public DevicesInfo DevicesInfo { get; set; }

        [DataMember]
        public List<Widget> Widget { get; set; }
    }
}
