using System.Collections.Generic;
using System.Threading;
using System.Windows;
using PelreLin.Model.SybevanCommon;
using System.Threading.Tasks;

namespace PelreLin.Model.SybevanCommon.Interface
{
    /// <summary>
    /// Contract for the document service: login state, upload formats, save locations, actions and
    /// OCR languages.
    /// </summary>
    public interface IDphSybevanService
    {
        /// <summary>
        /// 表示言語を設定する
        /// </summary>
        /// <param name="lang">言語コード（JPN or ENG)</param>
        /// <returns>設定が反映されたかどうか</returns>
        bool SetLanguage(string lang);
        /// <summary>
        /// ログイン中のアカウント名
        /// ログイン済みのみ取得可能
        /// </summary>
        string CsbAccountName { get; }

        /// <summary>
        /// ログイン済みかどうか
        /// </summary>
        bool IsLogined { get; }

        /// <summary>
        /// ログインする
        /// </summary>
        /// <param name="loginFrom">ログイン元</param>
        Task<bool> LoginAsync(string loginFrom, CancellationToken token);

        /// <summary>
        /// ログアウトする
        /// </summary>
        Task LogoutAsync(CancellationToken token);

        /// <summary>
        /// ログインダイアログを表示する
        /// </summary>
        /// <param name="window"></param>
        bool ShowLoginDialog(Window window, CancellationToken token);

        /// <summary>
        /// 業務ページ以外へアクセスしているかどうか
        /// </summary>
        /// <param name="pageType">アクセスしたい画面のタイプ</param>
        bool AccessToDdhPage(string pageType);

        /// <summary>
        /// アップロード時のファイル形式一覧を取得する
        /// </summary>
        /// <param name="type">ファイルタイプ</param>
        Task<IList<IFileFormat>> GetFileFormatsAsync(string type, CancellationToken token);
        /// <summary>
        /// アップロード時の保存先一覧を取得する
        /// </summary>
        /// <param name="type">保存先タイプ</param>
        Task<IList<ISaveLocation>> GetSaveLocationsAsync(string type, CancellationToken token);

		/// <summary>
		/// Unlike the format and location lookups, these two calls are synchronous and take no
		/// cancellation token.
		/// </summary>
		IList<IScanAction> GetActions();

        /// <summary>
        /// ScanToDphSettingAtLogin treats an empty list here as an initialization failure.
        /// </summary>
        IList<IOcrLanguage> GetOcrLanguages();
    }
}
