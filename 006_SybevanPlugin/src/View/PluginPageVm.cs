/*
 * View model for the settings page of one scanner, identified by device id and model name. KvsView
 * calls ApplyUserSetting to load the locally stored model and device settings into the page, then
 * Initialize and InitializeAction to log in to the service and prepare each configurable action.
 * Once AutoSaveOnParameterChanged is true, a property change from this object, the action list or
 * any subscribed action starts a thread that calls SaveUserSetting. That method merges bursts of
 * requests and writes the model and device settings back to local storage.
 */
namespace SybevanPlugin.View
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Threading;

    using PelreLin.Common;
    using PelreLin.Common.Log;
    using PelreLin.Model.ImageAction;
    using PelreLin.Model.SybevanCommon;
    using PelreLin.Model.UserSetting;
    using PelreLin.View;

    internal class PluginPageVm : INotifyPropertyChanged
    {
        /// <summary>
        /// The delay a save waits inside the lock, which lets requests made meanwhile queue up and
        /// be merged.
        /// </summary>
        private static readonly int SAVE_INTERVAL_MILISEC = 100;

        /// <summary>
        /// プラグインの保存要求を追加するConcurrentQueue
        /// </summary>
        private ConcurrentQueue<object> _saveRequestQueue = new ConcurrentQueue<object>();

        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// ローカルの機種名
        /// </summary>
        private string _model = null;

        /// <summary>
        /// デバイスID
        /// </summary>
        private string _deviceId;

        /// <summary>
        /// キャンセルイベント
        /// </summary>
        private CancellationToken _token;

        /// <summary>
        /// 直前に行った保存処理結果
        /// </summary>
        private bool _saveLastResult = false;

        /// <summary>
        /// ローカルに保存している、次回スキャンジョブ開始前のダイアログ表示の有無フラグ
        /// </summary>
        private bool _isShowDialogNext = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="model">機種名</param>
        /// <param name="info">スキャン画像情報</param>
        /// <param name="token">キャンセルトークン</param>
        public PluginPageVm(string deviceId, string model, ImageActionInformation info, CancellationToken token)
        {
            this._deviceId = deviceId;
            this._model = model;
            this._token = token;

            // The action list view model receives the same token and the shared
            // ImageActionInformation.
            this.ActionListVm = new ActionListVm(info, this._token);
            this.SelectFolderVm = new SelectScanFolderVm();

            // Changes from the action list and from this object itself both route to
            // OnPropertyChanged, so setting IsShowDialogNext can also trigger a save.
            this.ActionListVm.PropertyChanged += OnPropertyChanged;
            this.PropertyChanged += OnPropertyChanged;
        }

        public void Initialize()
        {
            // An existing session is logged out first so that the following login starts a new
            // one; both calls block this thread through TaskHelper.RunSync.
            if (PelreLin.Model.SybevanCommon.SybevanService.Current.IsLogined)
            {
                Logger.WriteInfo("PluginPageVm.Initialize: already loggined. logout...");
                TaskHelper.RunSync(PelreLin.Model.SybevanCommon.SybevanService.Current.LogoutAsync(this._token), this._token);
            }

            Logger.WriteInfo("PluginPageVm.Initialize: Login");
            var res = TaskHelper.RunSync(PelreLin.Model.SybevanCommon.SybevanService.Current.LoginFromDphAsync(this._token), this._token);
            Logger.WriteInfo("PluginPageVm.Initialize: loggined = {0}", res);
        }

        /// <summary>
        /// ローカルに保存したユーザ設定を取得して、設定を反映します。
        /// </summary>
        public bool ApplyUserSetting()
        {
            var result = true;

            // Without stored model settings, IsShowDialogNext keeps its value and the result
            // becomes false.
            var modelSetting = this.GetModelSetting(this._model);

            if (modelSetting != null)
            {
                this.IsShowDialogNext = modelSetting.IsShowActionDialogNext;
            }
            else
            {
                result = false;
            }

            var deviceSetting = this.GetActionSetting(this._deviceId, this._model);
            
            // The non-short-circuit & makes SetUserSetting run even when the model settings were
            // missing; deviceSetting is null when nothing is stored locally.
            return result & this.ActionListVm.SetUserSetting(deviceSetting);
        }

        /// <summary>
        /// Action内の初期化を実行します
        /// </summary>
        public bool InitializeAction()
        {
            var result = true;

            Logger.WriteInfo("PluginPageVm.IntializeAction: Start");
            // Read again here rather than shared with ApplyUserSetting; null when nothing is
            // stored for the device.
            var deviceSetting = this.GetActionSetting(this._deviceId, this._model);

            foreach (var item in this.ActionListVm.ImageActionList)
            {
                try
                {
                    // Only configurable actions are initialized; a failure in one is logged and
                    // makes the result false, but does not stop the rest.
                    if (item is IConfiguratableImageAction)
                    {
                        Logger.WriteInfo("PluginPageVm.IntializeAction: Start ({0}", item.DisplayName);
                        var temp = item as IConfiguratableImageAction;
                        result &= temp.Initialize(deviceSetting);

                        Logger.WriteInfo("PluginPageVm.IntializeAction: End ({0})", item.DisplayName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "PluginPageVm.IntializeAction: Exception");
                    result = false;
                }

                // Outside the try, so every action is subscribed for auto-save even if its
                // initialization threw.
                item.PropertyChanged += this.OnPropertyChanged;
            }

            Logger.WriteInfo("PluginPageVm.IntializeAction: End");
            return result;
        }


        /// <summary>
        /// 編集しているユーザ設定を保存
        /// </summary>
        public bool SaveUserSetting()
        {
            // 保存回数調整(連続した保存要求をまとめる)
            this._saveRequestQueue.Enqueue(0);

            object obj;
            lock (this._lock)
            {
                // Each call enqueues one item and removes one under the lock; if the queue is
                // still not empty, another call is waiting, so this one returns the last result
                // without saving. Example: A enqueues, takes the lock, finds the queue empty after
                // its dequeue and sleeps; B and C enqueue and wait; after A saves, B sees C's item
                // left and returns A's result, and C saves again.
                if (this._saveRequestQueue.TryDequeue(out obj) && !this._saveRequestQueue.IsEmpty)
                {
                    return this._saveLastResult;
                }

                Thread.Sleep(SAVE_INTERVAL_MILISEC);
                // Skipped calls return this cached result, so it is updated while the lock is
                // still held.
                this._saveLastResult = this.SaveUserSettingProcess();

                return this._saveLastResult;
            }
        }

        private bool SaveUserSettingProcess()
        {
            var result = true;

            try
            {
                // Falls back to a new setting for the model when none is stored locally.
                var modelSetting = this.GetModelSetting(this._model) ?? new ModelUserSetting(this._model);

                modelSetting.IsShowActionDialogNext = this.IsShowDialogNext;

                modelSetting.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.SaveUserSetting: Exception (model)");
                result = false;
            }
            
            // A separate try, so a failed model save still lets the device settings be saved, and
            // the other way round.
            try
            {
                var deviceSetting = this.GetActionSetting(this._deviceId, this._model) ?? new ActionUserSetting(this._deviceId);

                // The account name is only refreshed while logged in; otherwise any loaded name
                // stays as it was.
                if (PelreLin.Model.SybevanCommon.SybevanService.Current.IsLogined)
                {
                    deviceSetting.CsbAccountName = PelreLin.Model.SybevanCommon.SybevanService.Current.CsbAccountName;
                }

                deviceSetting.Model = this._model;

                // 選択しているAction情報
                this.ActionListVm.SaveUserSetting(deviceSetting);

                // 設定可能なActionの情報
                foreach (var item in this.ActionListVm.ImageActionList)
                {
                    if (item is IConfiguratableImageAction)
                    {
                        var temp = item as IConfiguratableImageAction;
                        // Each configurable action writes into the same deviceSetting, which is
                        // saved once after the loop.
                        result &= temp.SaveSetting(deviceSetting);
                    }
                }

                deviceSetting.Save();
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.SaveUserSetting: Exception (action)");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// スキャン完了時に次回ジョブ開始前に実行するアクションリストの表示
        /// </summary>
        public bool IsShowDialogNext
        {
            get
            {
                return this._isShowDialogNext;
            }

            set
            {
                this.PropertyChanged.SetProperty(this, ref this._isShowDialogNext, value, "IsShowDialogNext");
            }
        }

        public ActionListVm ActionListVm { get; private set; }

        public SelectScanFolderVm SelectFolderVm { get; private set; }

        /// <summary>
        /// 現在選択されているActionの保存情報を返却する
        /// </summary>
        /// <param name="deviceId">デバイスID</param>
        /// <param name="model">機種</param>
        private ActionUserSetting GetActionSetting(string deviceId, string model)
        {
            try
            {
                // Returns a loaded setting only when local data exists for the device; otherwise,
                // or on any exception, it returns null.
                var setting = new ActionUserSetting(deviceId);

                if (setting.HasLocalData)
                {
                    setting.Load(model);
                    return setting;
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.GetActionSetting: Exception");
                return null;
            }
        }

        /// <summary>
        /// 本体設定をロードして、返却する
        /// </summary>
        /// <param name="model">機種名</param>
        /// <returns>ローカルに保存している本体設定</returns>
        private ModelUserSetting GetModelSetting(string model)
        {
            try
            {
                var setting = new ModelUserSetting(model);
                if (setting.HasLocalData)
                {
                    setting.Load();
                    return setting;
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "PluginPageVm.GetModelSetting: Exception");
                return null;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each change gets its own thread, so the code raising the event does not wait for the
            // save or its 100 ms delay; the flag is read when that thread runs, not when the
            // change was raised.
            var thread = new Thread(() =>
                {
                    // UserSettingページとしての利用時にのみ有効とする
                    if (this.AutoSaveOnParameterChanged)
                    {
                        Logger.WriteInfo("PluginPageVm.OnPropertyChanged: {0}", e.PropertyName);
                        SaveUserSetting();
                    }
                });

            thread.Start();
        }

        /// <summary>
        /// KvsView sets this to true once the view model is built; while it is false, changes are
        /// not saved.
        /// </summary>
        public bool AutoSaveOnParameterChanged { get; set; }

        #region implementation of INotifyPropertyChanged

        /// <summary>
        /// プロパティ変更時のイベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
