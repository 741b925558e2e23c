/*
 * Holds the scan folder for a view and lets the user change it. The constructor reads the saved
 * folder from SavePathUserSetting. ShowBrowseFolder opens a Windows Forms folder dialog owned by
 * the WPF window, saves the chosen path through a new SavePathUserSetting, and then sets
 * ScanFolder. Both the constructor and ShowBrowseFolder log failures instead of throwing them.
 */
namespace SybevanPlugin.View
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Interop;

    using PelreLin.Common;
    using PelreLin.Common.Log;
    using PelreLin.Model.UserSetting;

    /// <summary>
    /// スキャンフォルダ選択のViewModel(フォルダはSavePathUserSettingに保持する)
    /// </summary>
    public class SelectScanFolderVm : INotifyPropertyChanged
    {
        /// <summary>
        /// スキャンフォルダ
        /// </summary>
        private string _scanFolder;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SelectScanFolderVm()
        {
            // Created on every View request, so a failed read is only logged.
            try
            {
                var setting = new SavePathUserSetting();
                // Without saved local data nothing is loaded, and ScanFolder stays null.
                if (setting.HasLocalData)
                {
                    setting.Load();
                    this._scanFolder = setting.ScanFolder;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "SelectScanFolderVm.SelectScanFolderVm: Exception");
            }
        }

        /// <summary>
        /// スキャンフォルダ
        /// </summary>
        public string ScanFolder
        {
            get
            {
                return this._scanFolder;
            }

            set
            {
                // The shared SetProperty helper receives the event, the backing field by reference
                // and this property's name.
                this.PropertyChanged.SetProperty(this, ref this._scanFolder, value, "ScanFolder");
            }
        }

        /// <summary>
        /// フォルダ選択ダイアログを表示し、選択されたフォルダを保存する
        /// </summary>
        /// <param name="owner">親ウィンドウ</param>
        /// <returns>フォルダを保存した場合は true</returns>
        public bool ShowBrowseFolder(Window owner)
        {
            try
            {
                Logger.WriteInfo("SelectScanFolderVm.ShowBrowseFolder: Start");
                // A null folder is passed to the dialog as an empty path.
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog() { SelectedPath = this.ScanFolder ?? string.Empty })
                {
                    // The dialog needs a Windows Forms owner, so the WPF window's handle is
                    // wrapped in a NativeWindow. With no owner, the wrapper is left without a
                    // handle.
                    var ownerWindow = new System.Windows.Forms.NativeWindow();
                    if (owner != null)
                    {
                        ownerWindow.AssignHandle(new WindowInteropHelper(owner).Handle);
                    }

                    var result = dialog.ShowDialog(ownerWindow);
                    // AssignHandle subclasses the window, so the handle is released as soon as the
                    // dialog closes.
                    ownerWindow.ReleaseHandle();
                    if (result != System.Windows.Forms.DialogResult.OK)
                    {
                        return false;
                    }

                    var setting = new SavePathUserSetting() { ScanFolder = dialog.SelectedPath };
                    setting.Save();
                    // ScanFolder is set from the saved setting after Save, so the view shows the
                    // value that was stored.
                    this.ScanFolder = setting.ScanFolder;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors from the dialog or from saving are logged and reported as not saved.
                Logger.WriteError(ex, "SelectScanFolderVm.ShowBrowseFolder: Exception");
                return false;
            }
        }

        #region implementation of INotifyPropertyChanged

        /// <summary>
        /// プロパティ変更時のイベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
