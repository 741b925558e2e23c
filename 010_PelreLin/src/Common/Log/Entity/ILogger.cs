namespace PelreLin.Common.Log.Entity
{
    /// <summary>
    /// ロガーインターフェイス
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// ログを出力する
        /// </summary>
        /// <param name="str">出力する文字列</param>
        void Write(string str);
    }
}
