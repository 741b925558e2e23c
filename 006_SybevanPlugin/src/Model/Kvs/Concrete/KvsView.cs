/*
 * Builds the plugin's settings page for the View key. It needs the device stored by an earlier
 * IsSupported request. It cancels the token of any page still initializing and gives the new view
 * model a fresh token. Login and action setup run on a background thread, while the view itself is
 * created on the UI thread. The view goes back to the host in a one-element list, and any failure
 * returns null.
 */
namespace SybevanPlugin.Model.Kvs.Concrete
{
    using System;
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using PelreLin.Common.Log;
    using PelreLin.Common;
    using PelreLin.Model.ImageAction;
    using PelreLin.Model.Wia;
    using SybevanPlugin.Common;
    using SybevanPlugin.Model.Plugin;
    using SybevanPlugin.View;

    /// <summary>
    /// SDK提供アプリからプラグインに渡す共通仕様のView取得クラス
    /// </summary>
    internal class KvsView : IKeyValueStore
    {
        public bool IsSupportedKey(string key)
        {
            return key == PluginRequestKey.PLUGINKEY_VIEW;
        }

        public object GetValue(object obj)
        {
            try
            {
                // Records the calling thread's dispatcher, which WPF creates if the thread has
                // none, as the UI dispatcher that RunInUiThreadSync later targets.
                TaskHelper.UiDispather = Dispatcher.CurrentDispatcher;

                Logger.WriteInfo("KvsView.GetValue: Start");
                var device = PluginContext.Current.Device;

                // 不正な状態のためViewを取得しない
                if (device == null)
                {
                    Logger.WriteError("KvsView.GetValue: Device not set");
                    return null;
                }

                Logger.WriteInfo("KvsView.GetValue: Create VM");
                if (PluginContext.Current.Cts != null && !PluginContext.Current.Cts.IsCancellationRequested)
                {
                    Logger.WriteInfo("KvsView.GetValue: Raise cancel event");
                    // Cancelling here reaches the login and action initialization of a previous
                    // page, whose view model was given the old token.
                    PluginContext.Current.Cts.Cancel();
                }

                PluginContext.Current.Cts = new CancellationTokenSource();

                // ViewのDataContext(ViewModel)を作成
                var vm = new PluginPageVm(device.DeviceId, device.Model, PluginContext.Current.ActionInfo, PluginContext.Current.Cts.Token);                

                Logger.WriteInfo("KvsView.GetValue: Intialize VM");
                vm.ApplyUserSetting();

                Logger.WriteInfo("KvsView.GetValue: Start intialize action");
                var action = new Thread(() =>
                    {
                        vm.Initialize();
                        vm.InitializeAction();
                    });

                // The thread is not joined: GetValue returns the view while login and
                // initialization may still be running.
                action.Start();

                // From here on, property changes of the view model start background saves.
                vm.AutoSaveOnParameterChanged = true;

                Logger.WriteInfo("KvsView.GetValue: Create View");
                UserControl view = null;
                TaskHelper.RunInUiThreadSync(new Action(
                    () =>
                    {
                        view = new PluginPageView();
                        view.DataContext = vm;
                    }));

                Logger.WriteInfo("KvsView.GetValue: End");
                return ObjectListConverter.ToList(view);
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "KvsView.GetValue: Exception");
                return null;
            }
        }
    }
}
