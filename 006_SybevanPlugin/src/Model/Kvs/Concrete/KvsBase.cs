/*
 * Handles the Base key by putting the host's IBase object, taken from the first list element, into
 * the BaseData singleton.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{    
    using System;
    using DLDPHIF;
    using SybevanPlugin.Model.Plugin;
    using SybevanPlugin.Common;

    /// <summary>
    /// SDK提供アプリからプラグインに渡す共通仕様のデータ取得クラス
    /// </summary>
    internal class KvsBase : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_BASE;
        }

        public object GetValue(object obj)
        {
            var iBase = ObjectListConverter.GetFirst<IBase>(obj as System.Collections.Generic.List<object>);
            if (iBase != null)
            {
                BaseData.Current.Entity = iBase;
                return true;
            }
            else
            {
                // Reached when the argument is not a List<object>, is empty, or its first element
                // is not an IBase.
                throw new ArgumentException("KvsBase.GetValue: Exception");
            }
        }
    }
}
