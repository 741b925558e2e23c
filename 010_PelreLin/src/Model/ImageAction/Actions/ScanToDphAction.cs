/*
 * Wraps an IScanAction whose id must equal "ScanToDph", and adds a settings view model, a settings
 * view and an info view around it. Construction shows a placeholder settings view. Initialize must
 * run before ApplySetting, SaveSetting or Execute do real work: it loads the view model,
 * subscribes to its SettingBase changes, builds the real view on the UI thread and applies stored
 * user settings. Execute turns the job's temporary files and the current settings into a keyed
 * parameter dictionary, logs it, and runs the wrapped action synchronously on the UI thread.
 * Changes to SettingBase properties are re-raised from this object, so bindings to it stay
 * current.
 */
namespace PelreLin.Model.ImageAction.Actions
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Controls;
    using PelreLin.Common;
    using PelreLin.Common.Log;
    using PelreLin.Model.Job;
    using PelreLin.Model.SybevanCommon;
    using PelreLin.Model.SybevanCommon.Interface;
    using PelreLin.Model.UserSetting;
    using PelreLin.Model.UserSetting.Data;
    using PelreLin.Multilingual;
    using PelreLin.View;
    using PelreLin.View.ScanToDphSetting;
    using UserSettingData = PelreLin.Model.UserSetting.Data;

    public class ScanToDphAction : IConfiguratableImageAction
    {
        /// <summary>
        /// Property name that SettingBase_PropertyChanged re-raises without a prefix, so bindings
        /// to this class's own CanExecute refresh whenever the view model's CanExecute changes.
        /// </summary>
        private static readonly string CAN_EXECUTE_PROPNAME = "CanExecute";
        /// <summary>
        /// Token handed to the view model at construction; Execute uses its own token argument, not
        /// this one.
        /// </summary>
        private CancellationToken _token;

        /// <summary>
        /// Lock object
        /// </summary>
        private Object _lock = new Object();

        /// <summary>
        /// ScanAction
        /// </summary>
        private IScanAction _action;

        /// <summary>
        /// ScanToDph setting view
        /// </summary>
        private ScanToDphSettingView _scanToDphView;

        /// <summary>
        /// ScanToDph setting view model
        /// </summary>
        private ScanToDphSettingVm _scanToDphVm;

        /// <summary>
        /// Information view
        /// </summary>
        private ScanToDphInfo _infoUi;

        private Boolean _isSelected;

        /// <summary>
        /// Backing field for SettingUi. It holds the ScanToDphSettingViewReady placeholder until
        /// Initialize swaps in the real view, and it is null after a failed Initialize.
        /// </summary>
        private UserControl _settingUi;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanToDphAction" /> class.
        /// </summary>
        /// <param name="action">Scan action</param>
        /// <param name="info">Action information</param>
        /// <param name="token">Cancellation token</param>
        public ScanToDphAction(IScanAction action, ImageActionInformation info, CancellationToken token)
        {
          // The id must equal the enum name "ScanToDph" exactly; a wrapped action of any other
          // kind is rejected before any state is built.
          if (ScanToDphAction.IsSupported(action.ScanActionId) == false)
          {
            throw new ArgumentException("action");
          } // if
          _action = action;
          _token = token;
          // Stays false until Initialize reaches its one-time path; ApplySetting, SaveSetting and
          // CanExecute all check it.
          this.IsInitialized = false;
          _scanToDphVm = new ScanToDphSettingVm(info, _token);
          // Both controls are created through the UI dispatcher, inline if already on that thread.
          // The settings slot starts with a ready placeholder, and Initialize builds the real view
          // later.
          TaskHelper.RunInUiThreadSync(new Action(() =>
          {
            _infoUi = new ScanToDphInfo(info.ScanToDphToolTipMessage);
            this.SettingUi = new ScanToDphSettingViewReady();
          }));
        } // ScanToDphAction

        #endregion Constructor

        #region Private Method

        /// <summary>
        /// Forwards SettingBase changes. CanExecute is re-raised under its own name; any other name
        /// gets a prefix, so FilePassword becomes "SettingBase.FilePassword". Initialize attaches
        /// this handler.
        /// </summary>
        private void SettingBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
          if (e.PropertyName == ScanToDphAction.CAN_EXECUTE_PROPNAME)
          {
            this.PropertyChanged.RaisePropertyChanged(this, e.PropertyName);
          }
          else
          {
            this.PropertyChanged.RaisePropertyChanged(this, "SettingBase." + e.PropertyName);
          } // if - else
        } // SettingBase_PropertyChanged

        #endregion Private Method

        #region Public Property

        public ImageActionType Type
        {
          get { return ImageActionType.ScanToDph; }
        }

        public String DisplayName
        {
          get
          {
            return Resources.UID_SETTING_ABOUT_TITLE;
          } // get
        } // DisplayName

        public UserControl ActionInfoUi
        {
          get { return _infoUi; }
        } // ActionInfoUi

        public Boolean IsSelected
        {
          get
          {
            return _isSelected;
          } // get
          set
          {
            this.PropertyChanged.SetProperty(this, ref _isSelected, value, "IsSelected");
          } // set
        } // IsSelected
        #endregion Public Property

        #region Public Method

        /// <summary>
        /// Throws rather than returning false when window or job is null, or when CanExecute is
        /// false. The Boolean result comes from the wrapped action.
        /// </summary>
        public Boolean Execute(System.Windows.Window window, ActionJob job, CancellationToken token)
        {
          Logger.WriteInfo("ScanToDphAction.Execute: Start");

          if ((window == null) || (job == null))
          {
            throw new ArgumentException("window, job");
          } // if
          if (this.CanExecute == false)
          {
            throw new System.Exception("Cannot execute action");
          } // if

          // Each key is added exactly once; Dictionary.Add throws on a duplicate key, so any new
          // key must differ from the others.
          Dictionary<String, Object> param = new Dictionary<String, Object>();
          param.Add(ActionParameterKey.ACTIONKEY_WINDOW, window);
          // The ordered temporary paths are copied into a new list, so the action gets its own
          // list and not the job's array.
          param.Add(ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST, new List<String>(job.TemporaryFileInfo.OrderdFilePathArray));
          param.Add(ActionParameterKey.ACTIONKEY_BASE_FILENAME, job.BaseFileName);
          param.Add(ActionParameterKey.ACTIONKEY_BASE_COLORTYPE, job.TemporaryFileInfo.ColorType);
          param.Add(ActionParameterKey.ACTIONKEY_BASE_FILE_FORMAT, job.TemporaryFileInfo.FileFormat);
          param.Add(ActionParameterKey.ACTIONKEY_FILE_FORMAT, _scanToDphVm.SettingBase.CurrentFileFormat);
          param.Add(ActionParameterKey.ACTIONKEY_FILE_PASSWORD, _scanToDphVm.SettingBase.FilePassword.ToUnsecureString());
          param.Add(ActionParameterKey.ACTIONKEY_BUNDLE_PAGE, _scanToDphVm.SettingBase.BundlePageSetting.BundlePage);

          // This LINQ query is deferred. It runs once when the list below is built and again when
          // OutputParameters logs the locations, so each run sees the IsSelected flags as they are
          // at that moment.
          IEnumerable<SaveLocation> locations = _scanToDphVm.SettingBase.SaveLocationList.Where(location => location.IsSelected == true);
          param.Add(ActionParameterKey.ACTIONKEY_SAVE_LOCATIONS, new List<ISaveLocation>(locations));

          // The OCR language key is present only when a language is chosen; with no language, the
          // action finds the key missing rather than set to null.
          if (_scanToDphVm.SettingBase.CurrentOcrLanguage != null)
          {
            param.Add(ActionParameterKey.ACTIONKEY_OCR_LANGUAGE, _scanToDphVm.SettingBase.CurrentOcrLanguage.OcrLanguageId);
          } // if
          param.Add(ActionParameterKey.ACTIONKEY_OCR_REMOVE_BLANK_PAGE, _scanToDphVm.SettingBase.OcrRemoveBlank);
          param.Add(ActionParameterKey.ACTIONKEY_OCR_IMAGE_ENHANCEMENT, _scanToDphVm.SettingBase.OcrImageEnhancement);

          this.OutputParameters(job, param, locations);

          // The wrapped action runs synchronously on the UI thread, and the object it returns is
          // unboxed to Boolean.
          return (Boolean)TaskHelper.RunInUiThreadSync(new Func<Boolean>(() =>
          {
            return _action.Execute(param, token);
          }));
        } // Execute

        /// <summary>
        /// Logs each parameter: list values entry by entry, the file format by its display name,
        /// and anything else by its value or "null". Any exception is logged and swallowed, so
        /// logging cannot stop Execute.
        /// </summary>
        private void OutputParameters(ActionJob job, Dictionary<String, Object> param, IEnumerable<SaveLocation> list)
        {
          try
          {
            Logger.WriteInfo("Pamaeter output:");
            Logger.WriteInfo("------------------------------------------");
            foreach (KeyValuePair<String, Object> keyValue in param)
            {
              if (keyValue.Key == ActionParameterKey.ACTIONKEY_FILE_PASSWORD)
              {
                // The password itself is never written. An empty value, a missing value or a
                // non-string value all log as "not set".
                Logger.WriteInfo("Key: {0}, Value: {1}", keyValue.Key, String.IsNullOrEmpty(keyValue.Value as String) ? "not set" : "set");
              }
              else if (keyValue.Key == ActionParameterKey.ACTIONKEY_IMAGEPATH_LIST)
              {
                Logger.WriteInfo("ACTIONKEY_IMAGEPATH_LIST");
                foreach (String path in job.TemporaryFileInfo.OrderdFilePathArray)
                {
                  Logger.WriteInfo("  Value: {0}", path);
                } // for
              }
              else if (keyValue.Key == ActionParameterKey.ACTIONKEY_FILE_FORMAT)
              {
                Logger.WriteInfo("Key: {0}, Value: {1}", keyValue.Key, _scanToDphVm.SettingBase.CurrentFileFormat.DisplayName);
              }
              else if (keyValue.Key == ActionParameterKey.ACTIONKEY_SAVE_LOCATIONS)
              {
                Logger.WriteInfo("ACTIONKEY_SAVE_LOCATIONS");
                foreach (SaveLocation saveLocation in list)
                {
                  Logger.WriteInfo("  Name: {0}, Path: {1}", saveLocation.DisplayName, saveLocation.DisplayPath);
                } // for
              }
              else
              {
                Logger.WriteInfo("Key: {0}, Value: {1}", keyValue.Key, keyValue.Value ?? "null");
              } // if - else if - else
            } // for
            Logger.WriteInfo("------------------------------------------");
          }
          catch (System.Exception ex)
          {
            Logger.WriteError(ex, "OutputParameters: Exception");
          } // try - catch
        } // OutputParameters
        #endregion Public Method

        #region INotifyPropertyChanged メンバ

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IConfigurableImageAction members

        /// <summary>
        /// The work runs once, under the lock, so concurrent callers wait and every later call
        /// returns false. The order matters: IsInitialized is set before ApplySetting, which
        /// returns false when not initialized, and the view is created before ApplySetting, which
        /// calls SetFilePassword on it.
        /// </summary>
        public Boolean Initialize(ActionUserSetting setting)
        {
          lock (_lock)
          {
            if (this.IsInitialized == false)
            {
              Logger.WriteInfo("ScanToDphAction.Initialize: Start (IsLogined = {0})", SybevanService.Current.IsLogined);
              try
              {
                _scanToDphVm.Initialize();
                // The subscription sits only in the one-time path, so the handler is attached only
                // once.
                _scanToDphVm.SettingBase.PropertyChanged += this.SettingBase_PropertyChanged;
                Logger.WriteInfo("ScanToDphAction.Initialize: Initialized");
                this.IsInitialized = true;

                Logger.WriteInfo("ScanToDphAction.Initialize: Create view");

                TaskHelper.RunInUiThreadSync(new Action(() =>
                {
                  _scanToDphView = new ScanToDphSettingView();
                }));

                Logger.WriteInfo("ScanToDphAction.Initialize: ApplySetting");

                Boolean retValue = this.ApplySetting(setting);

                // DataContext is set and the placeholder replaced only after the stored settings
                // have been applied.
                TaskHelper.RunInUiThreadSync(new Action(() =>
                {
                  _scanToDphView.DataContext = _scanToDphVm;
                  this.SettingUi = _scanToDphView;
                }));
                Logger.WriteInfo("ScanToDphAction.Initialize: end");
                return retValue;
              }
              catch (System.Exception ex)
              {
                // On failure the settings slot is cleared to null and the exception is rethrown.
                // IsInitialized is not reset here, so if the failure came after it was set, later
                // calls skip setup and return false.
                Logger.WriteError(ex, "ScanToDphAction.Initialize: Exception");
                this.SettingUi = null;
                throw ex;
              } // try - catch
            }
            return false;
          }
        } // Initialize

        /// <summary>
        /// Set only in the one-time path of Initialize.
        /// </summary>
        public Boolean IsInitialized
        {
          get;
          private set;
        } // IsInitialized

        public UserControl SettingUi
        {
          get { return _settingUi; }
          private set
          {
            this.PropertyChanged.SetProperty(this, ref _settingUi, value, "SettingUi");
          } // set
        } // SettingUi

        /// <summary>
        /// A null setting or option list counts as success and returns true; before Initialize the
        /// method returns false. The option is looked up by the key "ScanToDph", the name of the
        /// enum value.
        /// </summary>
        public Boolean ApplySetting(ActionUserSetting setting)
        {
          Logger.WriteInfo("ScanToDphAction.ApplySetting: Start (IsLogined = {0})", SybevanService.Current.IsLogined);
          if ((setting == null) || (setting.ActionOptionList == null))
          {
            Logger.WriteInfo("ScanToDphAction.ApplySetting: Setting is null");
            return true;
          } // if

          // Not initialized
          if (this.IsInitialized == false)
          {
            Logger.WriteInfo("ScanToDphAction.ApplySetting: not initialized");
            return false;
          } // if

          // When no key matches, FirstOrDefault on key-value pairs yields a default pair whose
          // Value is null. The type check below then fails and the method returns false, as it
          // also does for an entry of another type.
          KeyValuePair<String, Object> option = setting.ActionOptionList.Where(option2 => option2.Key == this.Type.ToString()).FirstOrDefault();
          if (option.Value is UserSettingData.ScanToDphOption)
          {
            Logger.WriteInfo("ScanToDphAction.ApplySetting: Apply setting");
            Boolean retValue = _scanToDphVm.ApplySetting(option.Value as UserSettingData.ScanToDphOption);
            Logger.WriteInfo("ScanToDphAction.ApplySetting: Set password");

            // The password reaches the view by a direct call on the UI thread, not through the
            // data-context bindings. This is why Initialize must create the view first.
            TaskHelper.RunInUiThreadSync(new Action(() =>
            {
              _scanToDphView.SetFilePassword(_scanToDphVm.SettingBase.FilePassword);
            }));

            Logger.WriteInfo("ScanToDphAction.ApplySetting: end");

            return retValue;
          } // if
          else
          {
            Logger.WriteInfo("ScanToDphAction.ApplySetting: ScanToDphOption not found");
          } // if - else
          return false;
        } // ApplySetting

        /// <summary>
        /// A null setting returns false. Before Initialize the method returns true and leaves the
        /// stored option untouched.
        /// </summary>
        public Boolean SaveSetting(ActionUserSetting setting)
        {
          if (setting == null)
          {
            return false;
          } // if

          if (this.IsInitialized == false)
          {
            return true; // keep existing setting
          } // if

          try
          {
            // If no ScanToDphOption is found, a new one is added under the "ScanToDph" key and
            // then filled from the view model. Any exception, including one from a null option
            // list, is logged and returns false.
            KeyValuePair<String, Object> option = setting.ActionOptionList.Where(x => x.Key == this.Type.ToString()).FirstOrDefault();
            UserSettingData.ScanToDphOption scanToDphOption = option.Value as UserSettingData.ScanToDphOption;
            if (scanToDphOption == null)
            {
              scanToDphOption = new UserSettingData.ScanToDphOption();
              setting.ActionOptionList.Add(this.Type.ToString(), scanToDphOption);
            } // if
            _scanToDphVm.SaveSetting(scanToDphOption);
            return true;
          }
          catch (System.Exception ex)
          {
            Logger.WriteError(ex, "ScanToDphAction.SaveSetting: Exception");
            return false;
          } // try - catch
        } // SaveSetting
        #endregion

        #region ImageActionBase  Overrides

        /// <summary>
        /// True only once Initialize has set IsInitialized and the view model also reports that it
        /// can execute; Execute throws otherwise.
        /// </summary>
        public Boolean CanExecute
        {
          get
          {
            return this.IsInitialized && _scanToDphVm.CanExecute;
          } // get
        } // CanExecute

        #endregion ImageActionBase  Overrides

        #region Static Method

        /// <summary>
        /// Exact, case-sensitive comparison with the enum name; a null id gives false.
        /// </summary>
        public static Boolean IsSupported(String id)
        {
          return (id == ImageActionType.ScanToDph.ToString());
        } // IsSupported

        #endregion Static Method
    } // ScanToDphAction
}
