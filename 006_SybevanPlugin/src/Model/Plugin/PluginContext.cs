/*
 * Holds the process-wide state shared between requests: the device accepted by the IsSupported
 * check, the cancellation source of the current page, and one ImageActionInformation that each new
 * page's view model receives.
 */
namespace SybevanPlugin.Model.Plugin
{
    using System.Threading;

    using PelreLin.Model.ImageAction;
    using PelreLin.Model.Wia;
    using PelreLin.Multilingual;

    /// <summary>
    /// Plugin間での共有コンテキストクラス
    /// </summary>
    internal class PluginContext
    {
        #region private field
        /// <summary>
        /// Created as soon as the class is first used, so Current never returns null.
        /// </summary>
        static private PluginContext _current = new PluginContext();
        #endregion

        private PluginContext()
        {
            // The first View request cancels this initial source and replaces it with its own.
            this.Cts = new CancellationTokenSource();

            this.ActionInfo = new ImageActionInformation();
            this.ActionInfo.NumOfScannedPage = 2;
            this.ActionInfo.ScanToDphToolTipMessage = Resources.UID_PLUGIN_TIPS_SCANTODPH;
        }

        static public PluginContext Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// 現在の接続デバイス
        /// </summary>
        public IWiaDevice Device { get; set; }

        /// <summary>
        /// キャンセルイベント
        /// </summary>
        public CancellationTokenSource Cts { get; set; }

        /// <summary>
        /// スキャンした直近の画像枚数保持用クラスのインスタンス
        /// </summary>
        public ImageActionInformation ActionInfo { get; private set; }
    }
}
