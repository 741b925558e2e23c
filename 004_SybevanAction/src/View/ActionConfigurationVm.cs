/*
 * View model for configuring one IConfiguratableImageAction: ApplyUserSetting loads saved model
 * and action settings, and SaveUserSetting writes them back per device and model. It also mirrors
 * the login state and account name of SybevanService, and records in DialogResult how the dialog
 * ended. Any property change, on this object or on the action, starts a thread that saves when
 * AutoSaveOnParameterChanged is true. SaveUserSetting merges bursts of such calls, so that callers
 * waiting for its lock reuse the last result instead of each writing again.
 */
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.UserSetting;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;

namespace SybevanAction.View
{
    public class ActionConfigurationVm : INotifyPropertyChanged
    {
        /// <summary>
        /// Delay in milliseconds before each real save, held inside the lock.
        /// </summary>
        private static readonly int SAVE_INTERVAL_MILISEC = 100;

        private string _deviceId;
        private string _model;
        /// <summary>
        /// Used only by LogoutAction to wait for or cancel the logout.
        /// </summary>
        private CancellationToken _token;

        /// <summary>
        /// Holds one entry per SaveUserSetting call that has not yet taken the lock; the entries'
        /// values are not used.
        /// </summary>
        private ConcurrentQueue<object> _saveRequestQueue = new ConcurrentQueue<object>();
        private object _lock = new object();

        /// <summary>
        /// Result of the most recent real save, returned to callers whose save was skipped.
        /// </summary>
        private bool _saveLastResult;
        private string _csbAccoutName = "";
        private bool _isLogined;
        private bool _isShowDialogNext;

        /// <summary>
        /// DialogResult starts as Cancel, so a dialog closed without ExecuteAction or LogoutAction
        /// reports Cancel.
        /// </summary>
        public ActionConfigurationVm(IConfiguratableImageAction action, string deviceId, string model, CancellationToken token)
        {
            _deviceId = deviceId;
            _model = model;
            _token = token;

            this.Action = action;
            this.DialogResult = ActionConfigurationDialogResult.Cancel;

            this.Action.PropertyChanged += OnPropertyChanged;
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Refreshes the login fields first. It returns false when modelSetting is null, but the
        /// action setting is still applied.
        /// </summary>
        public bool ApplyUserSetting(ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            bool ret = true;

            // Set csb account
            this.SetCsbAccount();

            // Set properties
            if (modelSetting != null)
            {
                this.IsShowDialogNext = modelSetting.IsShowActionDialogNext;
            }
            else
            {
                ret = false;
            }

            // The non-short-circuit & makes sure Action.ApplySetting always runs, even when ret is
            // already false.
            return ret & this.Action.ApplySetting(actionSetting);
        }

        /// <summary>
        /// Example: A takes the lock, finds the queue empty and saves; B and C enqueue meanwhile. B
        /// dequeues, sees one entry left and returns A's result. C then finds the queue empty and
        /// saves again, so the burst costs two saves instead of three.
        /// </summary>
        public bool SaveUserSetting()
        {
            _saveRequestQueue.Enqueue(0);
            object removeObj;
            lock (_lock)
            {
                if (_saveRequestQueue.TryDequeue(out removeObj) && !_saveRequestQueue.IsEmpty)
                {
                    return _saveLastResult;
                }
                // Sleeping while holding the lock lets further calls pile up in the queue, so they
                // collapse into one save.
                Thread.Sleep(SAVE_INTERVAL_MILISEC);
                _saveLastResult = SaveUserSettingProcess();
                return _saveLastResult;
            }
        }

        /// <summary>
        /// Model and action settings are saved in separate try blocks, so a failure in one does not
        /// stop the other. It returns false if either part failed.
        /// </summary>
        private bool SaveUserSettingProcess()
        {
            bool ret = true;

            try
            {
                ModelUserSetting modelSetting = GetModelSetting();

                // Set properties
                modelSetting.IsShowActionDialogNext = this.IsShowDialogNext;

                modelSetting.Save();
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "SelectActionVm.SaveUserSetting: Exception (model)");
                ret = false;
            }

            try
            {
                ActionUserSetting setting = GetActionSetting();

                // Set properties
                if (SybevanService.Current.IsLogined)
                {
                    setting.CsbAccountName = this.CsbAccountName;
                }
                setting.Model = _model;
                this.Action.SaveSetting(setting);

                setting.Save();
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "SelectActionVm.SaveUserSetting: Exception (action)");
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// When no local data exists, or loading it throws, the fresh unloaded setting is returned
        /// as is; load errors are only logged.
        /// </summary>
        private ActionUserSetting GetActionSetting()
        {
            ActionUserSetting setting = new ActionUserSetting(_deviceId);
            if (setting.HasLocalData)
            {
                try
                {
                    setting.Load(_model);
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "ActionConfigurationVm.GetActionSetting: Exception");
                }
            }
            return setting;
        }

        private ModelUserSetting GetModelSetting()
        {
            ModelUserSetting setting = new ModelUserSetting(_model);
            if (setting.HasLocalData)
            {
                try
                {
                    setting.Load();
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "ActionConfigurationVm.GetModelSetting: Exception");
                }
            }
            return setting;
        }

        /// <summary>
        /// Copies the service's login state and account name so that bound views update. The name
        /// is cleared when logged out.
        /// </summary>
        private void SetCsbAccount()
        {
            if (SybevanService.Current.IsLogined)
            {
                this.IsLogined = true;
                this.CsbAccountName = SybevanService.Current.CsbAccountName;
            }
            else
            {
                this.IsLogined = false;
                this.CsbAccountName = "";
            }
        }

        public void ExecuteAction()
        {
            this.DialogResult = ActionConfigurationDialogResult.Ok;
        }

        /// <summary>
        /// Waits for the logout to finish, through RunSync with the token, before setting
        /// DialogResult to Logout.
        /// </summary>
        public void LogoutAction()
        {
            TaskHelper.RunSync(SybevanService.Current.LogoutAsync(_token), _token);
            this.DialogResult = ActionConfigurationDialogResult.Logout;
        }

        public string CsbAccountName
        {
            get { return _csbAccoutName; }
            set { PropertyChanged.SetProperty(this, ref _csbAccoutName, value, "CsbAccountName"); }
        }
        public bool IsLogined
        {
            get { return _isLogined; }
            set { PropertyChanged.SetProperty(this, ref _isLogined, value, "IsLogined"); }
        }
        public bool IsShowDialogNext
        {
            get { return _isShowDialogNext; }
            set { PropertyChanged.SetProperty(this, ref _isShowDialogNext, value, "IsShowDialogNext"); }
        }
        /// <summary>
        /// Passes the action's value through; this class raises no change notification for it.
        /// </summary>
        public bool CanExecute { get { return this.Action.CanExecute; } }

        public IConfiguratableImageAction Action { get; private set; }
        public ActionConfigurationDialogResult DialogResult { get; set; }

        /// <summary>
        /// Starts a new thread for every event and nothing waits on it. Each property change
        /// therefore triggers its own SaveUserSetting call, and SaveUserSetting merges them.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 別スレッドで実行
            Thread thread = new Thread(() =>
            {
                if (this.AutoSaveOnParameterChanged)
                {
                    // 設定値の保存を行う
                    this.SaveUserSetting();
                }
            });
            thread.Start();
        }

        /// <summary>
        /// False by default, so property changes, including those made by ApplyUserSetting, do not
        /// save until a caller sets it.
        /// </summary>
        public bool AutoSaveOnParameterChanged { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
