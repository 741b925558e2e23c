namespace PelreLin.Model.Wia
{
    /// <summary>
    /// デバイスの接続状態
    /// </summary>
    public enum WiaConnectionType
    {
        /// <summary>
        /// 不明
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// USB
        /// </summary>
        USB = 1,

        /// <summary>
        /// LAN
        /// </summary>
        LAN = 2,

        /// <summary>
        /// WSD
        /// </summary>
        WSD = 3
    }
    /// <summary>
    /// WIAデバイスを表すインターフェイス
    /// </summary>
    public interface IWiaDevice
    {
        /// <summary>
        /// デバイスID
        /// </summary>
        string DeviceId { get; }

        /// <summary>
        /// デバイスモデル
        /// </summary>
        string Model { get; }

        /// <summary>
        /// 表示名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 接続状態
        /// </summary>
        WiaConnectionType Connection { get; }
    }
}
