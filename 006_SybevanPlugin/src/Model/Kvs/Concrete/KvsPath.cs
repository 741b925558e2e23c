/*
 * Handles the Path key by returning true for any argument, which SetObjectsToPlugin passes back as
 * its bool result.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{
    using PelreLin.Model.Io;

    /// <summary>
    /// [Path] キー用プロバイダクラス
    /// </summary>
    internal class KvsPath : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_PATH;
        }

        public object GetValue(object obj)
        {
            return true;
        }
    }
}
