namespace SybevanPlugin.Model.Kvs
{
    /// <summary>
    /// プラグインへの要求キー1つに対応するプロバイダのインターフェイス
    /// </summary>
    internal interface IKeyValueStore
    {
        /// <summary>
        /// 指定したkeyをこのプロバイダが扱うかどうか
        /// </summary>
        bool IsSupportedKey(string key);

        /// <summary>
        /// 指定されたObjectを渡して、keyに対応する値を返却する
        /// </summary>
        object GetValue(object obj);
    }
}
