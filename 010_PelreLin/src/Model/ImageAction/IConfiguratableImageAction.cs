using PelreLin.Model.Job;
using PelreLin.Model.UserSetting;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace PelreLin.Model.ImageAction
{
	/// <summary>
	/// Image action with a settings UI. Initialize must be called before ApplySetting or
	/// SaveSetting.
	/// </summary>
	public interface IConfiguratableImageAction : IImageAction, INotifyPropertyChanged
	{
		/// <summary>
		/// 設定用の UserControl
		/// </summary>
		UserControl SettingUi { get; }

        /// <summary>
        /// 設定を初期化（ロード）する。最も最初に呼ぶメソッド
        /// </summary>
        /// <returns>設定の初期化に成功したら true が返される</returns>
        bool Initialize(ActionUserSetting setting);

        /// <summary>
        /// 初期化が実施されたかどうか
        /// </summary>
		bool IsInitialized { get; }

        /// <summary>
        /// 設定情報を UI に反映する
        /// </summary>
        /// <returns>設定を UI に適用させた場合は true</returns>
        bool ApplySetting(ActionUserSetting setting);

        /// <summary>
        /// 設定情報を保存する
        /// </summary>
		bool SaveSetting(ActionUserSetting setting);

        /// <summary>
        /// Execute するための条件を満たしているかどうか
        /// </summary>
		bool CanExecute { get; }
    }
}
