using PelreLin.Model.Job;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PelreLin.Model.ImageAction
{
	/// <summary>
	/// The values are explicit, so stored numbers keep meaning the same action if members are
	/// reordered.
	/// </summary>
	public enum ImageActionType
	{
        ScanToImage = 0,

        ScanToExplorer = 1,

        ScanToEmail = 2,

		/// <summary>
		/// スキャンしてDPHにアップロードする
		/// </summary>
		ScanToDph = 3
	}

    /// <summary>
    /// Selectable scan action. It raises property change notifications so bound UI can follow
    /// IsSelected and similar properties.
    /// </summary>
    public interface IImageAction : INotifyPropertyChanged
    {
        /// <summary>
        /// 機能タイプ
        /// </summary>
        ImageActionType Type { get; }

        /// <summary>
        /// 機能名
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
		bool IsSelected { get; set; }

        /// <summary>
        /// 機能インフォ用の UserControl
        /// </summary>
		UserControl ActionInfoUi { get; }

        /// <summary>
        /// 機能を実行する
        /// </summary>
        /// <param name="window">コントロールの親となる執行元のMainWindow</param>
        /// <param name="job">このアクションにて処理されるジョブ</param>
        /// <param name="token">ジョブのキャンセルトークン</param>
		bool Execute(Window window, ActionJob job, System.Threading.CancellationToken token);
    }
}
