/*
 * Chooses a login-specific or logout-specific ScanToDphSettingBase and hands apply, save,
 * enable-state and folder-browse calls on to it. Initialize must run before any other member,
 * because SettingBase is null until then and every delegating member dereferences it.
 */
using PelreLin.Common;
using Log = PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.UserSetting.Data;
using PelreLin.View.ScanToDphSetting;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace PelreLin.View
{
    public class ScanToDphSettingVm : INotifyPropertyChanged
    {
        #region private variables
        private ImageActionInformation _info;
        private CancellationToken _token;
        private ScanToDphSettingBase _settingBase;
        #endregion

        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        public ScanToDphSettingVm(ImageActionInformation info, CancellationToken token)
        {
            _info = info;
            _token = token;
        }
        #endregion

        #region Initialize

        public void Initialize()
        {
            Log.Logger.WriteInfo("ScanToDphSettingVm.Initialize: Start (IsLogined = {0})", SybevanService.Current.IsLogined);
            // Falls back to two scanned pages when no action information was supplied.
            var numOfScannedPage = _info != null ? _info.NumOfScannedPage : 2;
            // The variant is chosen only when Initialize runs, so a later login or logout takes
            // effect only after Initialize is called again.
            if (SybevanService.Current.IsLogined)
            {
                SettingBase = new ScanToDphSettingAtLogin(_token, numOfScannedPage);
            }
            else
            {
                SettingBase = new ScanToDphSettingAtLogout(_token, numOfScannedPage);
            }
            // Listeners are notified of the new base in the setter, before its own Initialize has
            // run.
            SettingBase.Initialize();
        }
        #endregion

        #region Property

        #region Not changeable property

        public ScanToDphSettingBase SettingBase
        {
            get { return _settingBase; }
            set
            {
                PropertyChanged.SetProperty(this, ref _settingBase, value, "SettingBase");
            }
        }

        #endregion

        #region Methods
        public bool ApplySetting(ScanToDphOption option)
        {
            return SettingBase.ApplySetting(option);
        }

        public bool SaveSetting(ScanToDphOption option)
        {
            return SettingBase.SaveSetting(option);
        }
        #endregion

        #region For EnableControl
        /// <summary>
        /// No change notification is raised for this property here, so bound controls see a new
        /// value only when they read it again.
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return SettingBase.CanExecute;
            }
        }

        #endregion

        public bool ShowBrowseFolder(Window owner, SaveLocation location)
        {
            return SettingBase.ShowBrowseFolder(owner, location);
        }
        #endregion
    }
}
