using System;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

namespace PelreLin.Model.SybevanCommon.Interface
{
    /// <summary>
    /// Save target for uploads. LocationId is the key used to match stored SaveDirectory entries.
    /// </summary>
    public interface ISaveLocation
    {

        /// <summary>
        /// 保存先ID
        /// </summary>
        string LocationId { get; }
        
        /// <summary>
        /// 保存先種別
        /// </summary>
        string Type { get; }

        /// <summary>
        /// 保存先名
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// アイコン
        /// </summary>
        BitmapImage Icon { get; }

        /// <summary>
        /// 表示用の保存先ディレクトリ名
        /// </summary>
        string DisplayPath { get; }

        /// <summary>
        /// 保存先となっているディレクトリのパス
        /// </summary>
        string Path { get; }

        /// <summary>
        /// 保存先のディレクトリが選択可能かどうか
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// 保存先となっているディレクトリパスが有効期間内かどうか
        /// </summary>
        bool IsExpired { get; }

        /// <summary>
        /// Sets a new path after an asynchronous check that can be cancelled. The result tells
        /// whether the path was accepted.
        /// </summary>
        Task<bool> UpdatePathAsync(string path, CancellationToken token);

        /// <summary>
        /// Sets the path and display path directly, skipping the check done by UpdatePathAsync.
        /// </summary>
        bool UpdatePathWithoutVerify(string path, string dispayPath);

        /// <summary>
        /// ディレクトリ選択ダイアログを開く
        /// </summary>
        bool ShowBrowseFolderDialog(Window owner, CancellationToken token);
    }
}
