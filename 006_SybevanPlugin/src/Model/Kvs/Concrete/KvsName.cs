/*
 * Handles the Name key by returning a one-element list holding a localized resource string, read
 * from Resources on each call.
 */
using PelreLin.Multilingual;
using SybevanPlugin.Common;

namespace SybevanPlugin.Model.Kvs.Concrete
{
    /// <summary>
    /// SDK提供プラグインに渡す共通仕様のプラグイン名の取得クラス
    /// </summary>
    internal class KvsName : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_NAME;
        }

        public object GetValue(object obj)
        {
            return ObjectListConverter.ToList(Resources.UID_DEFAULTSCAN_SAVEOPTION);
        }
    }
}
