/*
 * Maps a get element: its request child gives the key, and all other child elements are kept raw
 * in Value.
 */
namespace SybevanPlugin.Model.Plugin.Data
{
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// SDK提供アプリケーション、プラグイン間で共通的に受け取るプロパティ定義クラス
    /// </summary>
    [XmlRoot(ElementName = "get")]
    public class PluginRequestData
    {
        [XmlElement(ElementName = "request")]
        public string Key { get; set; }

        [XmlAnyElement]
        public XmlElement[] Value { get; set; }
    }
}
