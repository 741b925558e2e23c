using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// The widget catalogue ([GENERAL] WidgetCatalog URL):
    /// {"WidgetCatalog": [{"ID": "ABCD1234", "WidgetApp_URL": "ABCD1234/widgetApp.json"}, …]}
    /// A relative app JSON URL is taken against the catalogue's URL.
    /// </summary>
    [DataContract]
    public class WidgetCatalog
    {
        [DataMember(Name = "WidgetCatalog")]
        public List<WidgetCatalogInfo> ListWidgetCatalogInfo { get; set; }
    }
}
