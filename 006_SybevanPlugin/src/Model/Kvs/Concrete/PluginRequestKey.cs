/*
 * Holds the string keys exchanged with the host. The PLUGINKEY_ values are compared by exact,
 * case-sensitive equality against incoming request keys, and BASEKEY_CUURENT_LANGUAGE is requested
 * from the host by BaseData.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{
    /// <summary>
    /// リクエスト用キー定義クラス
    /// </summary>
    internal class PluginRequestKey
    {
        public static string BASEKEY_CUURENT_LANGUAGE = "CurrentLanguage";
        public static string BASEKEY_NAVIGATE_TO_BROWSEFOLDER = "NavigateToBrowseFolder";
        public static string BASEKEY_CSB_ACCOUNT = "CsbAccount";

        public static string PLUGINKEY_NAME = "Name";
        public static string PLUGINKEY_DESCRIPTION = "Description";
        public static string PLUGINKEY_VIEW = "View";
        public static string PLUGINKEY_IS_SUPPORTED = "IsSupported";
        public static string PLUGINKEY_BASE = "Base";
        public static string PLUGINKEY_PATH = "Path";
    }
}
