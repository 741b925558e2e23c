using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// Root of an app's JSON: {"WidgetApp": {…}} (see WidgetAppInfo).
    /// </summary>
    [DataContract]
    public class WidgetApp
    {
        [DataMember(Name = "WidgetApp")]
        public WidgetAppInfo WidgetAppInfo { get; set; }
    }
}
