/*
 * View model for choosing an image action from an ActionListVm, loading and saving the related
 * model and action settings, and making sure a login exists before running an action that depends
 * on it. Its autosave works like ActionConfigurationVm's: each property change on itself, on the
 * list view model or on any action item present at construction starts a thread. That thread calls
 * SaveUserSetting when AutoSaveOnParameterChanged is true. Saves are merged through a queue and a
 * lock. ExecuteAction may log out, log in again or open a login dialog through WindowManager
 * before it sets DialogResult.
 */
using SybevanAction.Common;
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Model.SybevanCommon;
using PelreLin.Model.UserSetting;
using PelreLin.Multilingual;
using PelreLin.View;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace SybevanAction.View
{
    public class SelectActionVm : INotifyPropertyChanged
    {
        private static readonly int SAVE_INTERVAL_MILISEC = 100;

        private string _deviceId;
        private string _model;
        private CancellationToken _token;
        /// <summary>
        /// When true, ExecuteAction always shows the login dialog for actions that depend on the
        /// account, logging out first if needed.
        /// </summary>
        private bool _showLoginDialog;

        private ConcurrentQueue<object> _saveRequestQueue = new ConcurrentQueue<object>();
        private object _lock = new object();

        private bool _saveLastResult;
        /// <summary>
        /// Used until ApplyUserSetting loads the saved value.
        /// </summary>
        private bool _isShowDialogNext = PelreLin.Model.UserSetting.SettingDefault.IS_SHOW_ACTION_DIALOG;

        public SelectActionVm(string deviceId, string model, ImageActionInformation info, CancellationToken token, bool showLoginDialog)
        {
            _deviceId = deviceId;
            _model = model;
            _token = token;
            _showLoginDialog = showLoginDialog;

            // Stays false until ExecuteAction reaches its end.
            DialogResult = false;

            ActionListVm = new ActionListVm(info, _token);
            ActionListVm.PropertyChanged += OnPropertyChanged;
            // ToList takes a snapshot, so only items in the list now get the handler; items added
            // later are not hooked.
            ActionListVm.ImageActionList.ToList().ForEach(x => x.PropertyChanged += OnPropertyChanged);
            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// The non-short-circuit &amp; applies the action list settings even when modelSetting is
        /// null; the result is then false.
        /// </summary>
        public bool ApplyUserSetting(ActionUserSetting actionSetting, ModelUserSetting modelSetting)
        {
            bool ret = true;

            // Set properties
            if (modelSetting != null)
            {
                this.IsShowDialogNext = modelSetting.IsShowActionDialogNext;
            }
            else
            {
                ret = false;
            }

            return ret & ActionListVm.SetUserSetting(actionSetting);
        }

        /// <summary>
        /// Example: A saves while B and C wait on the lock. B dequeues, finds an entry left and
        /// returns A's result. C finds the queue empty, waits 100 ms and saves once more.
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
                Thread.Sleep(SAVE_INTERVAL_MILISEC);
                _saveLastResult = SaveUserSettingProcess();
                return _saveLastResult;
            }
        }

        /// <summary>
        /// The two parts are saved independently, so a model failure does not stop the action save.
        /// It returns false if either failed, and errors are only logged.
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
                setting.Model = _model;
                ActionListVm.SaveUserSetting(setting);

                setting.Save();
            }
            catch (Exception e)
            {
                Logger.WriteError(e, "SelectActionVm.SaveUserSetting: Exception (action)");
                ret = false;
            }

            return ret;
        }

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
                    Logger.WriteError(e, "SelectActionVm.GetActionSetting: Exception");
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
                    Logger.WriteError(e, "SelectActionVm.GetModelSetting: Exception");
                }
            }
            return setting;
        }

        /// <summary>
        /// Throws when nothing is selected; the caller logs it and shows a message. For actions
        /// that depend on the account there are three paths. With _showLoginDialog, it logs out if
        /// needed and shows the dialog. When not logged in, it tries a silent LoginAsync and shows
        /// the dialog only if that fails. When already logged in, it does nothing more.
        /// </summary>
        public void ExecuteAction()
        {
            if (ActionListVm.CurrentImageAction == null)
            {
                throw new Exception("SelectActionVm.ExecuteAction: action is null");
            }

            if (ActionListVm.CurrentImageAction.Type.IsDependsCsb())
            {
                if (_showLoginDialog)
                {
                    // ログインダイアログの表示が必要な場合
                    if (SybevanService.Current.IsLogined)
                    {
                        TaskHelper.RunSync(SybevanService.Current.LogoutAsync(_token), _token);
                    }

                    // The window is created on the UI thread, pushed on the window stack and owned
                    // by the current top window. It is passed to the login dialog and is not shown
                    // here.
                    MainWindow window = WindowManager.Current.GetNewWindow(null);

                    // 必要に応じてログイン画面を表示
                    TaskHelper.RunInUiThreadSync(new Func<bool>(() =>
                    {
                        // The dialog's bool result is discarded; execution goes on either way.
                        return SybevanService.Current.ShowLoginDialog(window, _token);
                    }));
                }
                else if (!SybevanService.Current.IsLogined)
                {
                    // 必要に応じて再ログインを行う
                    bool result = TaskHelper.RunSync(SybevanService.Current.LoginAsync(_token), _token);

                    // A dialog opens only when the silent login returned false.
                    if (!result)
                    {
                        // 再ログインに失敗した場合にログインダイアログを表示する
                        MainWindow window = WindowManager.Current.GetNewWindow(null);

                        // 必要に応じてログイン画面を表示
                        TaskHelper.RunInUiThreadSync(new Func<bool>(() =>
                        {
                            return SybevanService.Current.ShowLoginDialog(window, _token);
                        }));
                    }
                }
            }

            // Reached on every path that does not throw, even when the login dialog ended without
            // a login.
            this.DialogResult = true;
        }

        public bool IsShowDialogNext
        {
            get { return _isShowDialogNext; }
            set { PropertyChanged.SetProperty(this, ref _isShowDialogNext, value, "IsShowDialogNext"); }
        }

        public ActionListVm ActionListVm { get; private set; }

        public bool DialogResult { get; set; }

        /// <summary>
        /// One new thread per event with nothing waiting on it. Overlapping saves are merged by
        /// SaveUserSetting.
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
        /// False by default, so changes do not save until a caller turns this on.
        /// </summary>
        public bool AutoSaveOnParameterChanged { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
