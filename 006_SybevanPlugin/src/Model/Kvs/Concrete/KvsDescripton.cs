/*
 * Handles the Description key by returning a one-element list holding an empty string, whatever
 * argument is passed.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{
    using PelreLin.Multilingual;
    using SybevanPlugin.Common;

    /// <summary>
    /// プラグインの説明を返却するClass
    /// </summary>
    internal class KvsDescripton : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_DESCRIPTION;
        }

        /// <summary>
        /// プラグインの説明を返却します。
        /// </summary>
        public object GetValue(object obj)
        {
            // GetObjectsFromPlugin casts this result to List<object>, so the list type matters.
            return ObjectListConverter.ToList(string.Empty);
        }
    }
}
