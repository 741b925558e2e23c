namespace ClonerMetro.Common.JSon
{
    /// <summary>
    /// The catalogue one side (local cache or server) holds.
    /// </summary>
    public class WidgetInfos
    {
        public WidgetCatalog WidgetCatalog { get; set; }
    }
}
