/*
 * Runs a single job as a short-lived WPF process. Startup reads the /Product and /File arguments,
 * loads the job from the file, resolves the device model, deletes the file and hands the job to a
 * state machine on a worker thread. The device model sets both the per-model log file name and the
 * name of the cross-process mutex, so the mutex is created only after the device lookup. A failure
 * before the worker starts logs the error, shows the action-failed message and shuts down. The
 * worker shuts the application down through the UI thread when the state loop ends or throws.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using SybevanAction.Common;
using SybevanAction.Model.State;
using PelreLin.Common.Log;
using PelreLin.Common.Log.Entity;
using PelreLin.Model.Io;
using PelreLin.Model.Job;
using PelreLin.Model.Wia;
using PelreLin.Multilingual;
using Res = PelreLin.Multilingual.Resources;

namespace SybevanAction
{
    public partial class App : Application
    {
        /// <summary>
        /// Arguments take the form key:value. With the limit of two parts below, only the first
        /// colon splits, so a value that contains a colon is kept whole.
        /// </summary>
        private static readonly char[] COMMAND_ARGUMENT_SEPARATOR = { ':' };
        private static readonly int COMMAND_ARGUMENT_SEPARATE_NUM = 2;
        private static readonly string PRODUCT_ARGUMENT_KEY = "/Product";
        private static readonly string FILE_ARGUMENT_KEY = "/File";
        private static readonly string LOG_FILENAME = "Log_SybevanAction";

        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        public static string WindowTitle { get; private set; }

        /// <summary>
        /// 二重起動を防止するミューテックス
        /// </summary>
        public static ApplicationMutex AppMutex { get; private set; }

        /// <summary>
        /// 機種名
        /// </summary>
        public static string Model { get; private set; }

        protected override void OnExit(ExitEventArgs e)
        {
            // AppMutex stays null when startup failed before SetApplicationContext ran.
            if (AppMutex != null)
            {
                AppMutex.Dispose();
            }
            base.OnExit(e);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            try
            {
                // Log初期化
                Logger.Base = new FileLogger(LOG_FILENAME, AppDataPath.GetBasePath());
                Logger.WriteInfo("App.OnStartup: Start");

                // 引数の確認
                string product;
                string file;
                // Missing arguments surface as an ArgumentException thrown inside
                // IsSupportedArguments or GetArgumentValue, and the catch below turns it into the
                // failure message.
                if (!IsSupportedArguments(e.Args, out product, out file))
                {
                    throw new ArgumentException("Unexpected argument");
                }

                if (PelreLin.Model.SybevanCommon.SybevanService.Current == null)
                {
                    throw new Exception("SybevanService is null");
                }

                CultureService.Current.Culture =
                    System.Globalization.CultureInfo.CurrentUICulture.ToString();

                // 引数のJOBファイル確認とJOBファイルの読み込み
                ActionJob job = ActionJob.CreateFromFile(file);

                // 必要な情報をアプリケーションで保持する
                this.SetApplicationContext(product, job);
                // The job is already read into memory, so deleting its file does not affect the
                // run, whether or not the delete succeeds.
                this.DeleteFile(file);

                // 実行
                this.Execute(job);
            }
            catch (Exception exc)
            {
                // JOBファイルエラーのためそのまま終了
                Logger.WriteError(exc, "App.OnStartup: Exception");
                // OnStartup runs on the UI thread, so the message is shown directly here; Shutdown
                // then ends the application without running any state.
                WindowManager.Current.ShowConfirmation(
                    Res.UID_MESSAGE_TEXT_ACTION_FAILED,
                    false);
                this.Shutdown();
            }
        }

        /// <summary>
        /// Removes the consumed job file; a failure is logged as a warning and never stops the run.
        /// </summary>
        private void DeleteFile(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch
            {
                // 削除失敗でも基本的に続行
                Logger.WriteWarning("App.DeleteFile: Cannot delete job file");
            }
        }


        /// <summary>
        /// Resolves the device named in the job to learn its model, then switches logging to a
        /// per-model file. If the lookup throws, the model falls back to the unknown-model constant
        /// and logging stays in the base file, so all unknown-model runs share one mutex name.
        /// </summary>
        private void SetApplicationContext(string product, ActionJob job)
        {
            try
            {
                IWiaDevice wiaDevice = WiaDeviceFactory.Create(job.DeviceId);
                App.Model = wiaDevice.Model;
                Logger.WriteInfo("App.SetApplicationContext: Device is set. see Log_SybevanAction_{0}", App.Model);

                // WiaDevice取得タイミングで、Modelに合わせたLog出力先を決定する
                Logger.Base = new FileLogger(
                    App.LOG_FILENAME + "_" + App.Model,
                    AppDataPath.GetBasePath()
                    );
            }
            catch (Exception exc)
            {
                Logger.WriteError(exc, "App.SetApplicationContext: Exception");
                App.Model = PelreLin.Model.UserSetting.ModelUserSetting.MODELNAME_UNKNOWN;
                Logger.WriteInfo("App.SetApplicationContext: Device is not set. see this log");
            }

            // Device取得より以下を先にやらない
            App.WindowTitle = product;
            // The mutex name is built from App.Model, so this must follow the device lookup;
            // StateContext calls GetHandle on it, so it must exist before Execute.
            App.AppMutex = new ApplicationMutex(App.Model);
        }

        /// <summary>
        /// Runs the state machine off the UI thread. Each StateContext.Execute call runs the
        /// current state, which may switch states through SetState, and the loop stops once a state
        /// returns false.
        /// </summary>
        private void Execute(ActionJob job)
        {
            //※WiaItem.Items.Count を使用している関係上、
            //　UIスレッド上でイベントを起動しないようにし、処理用のスレッドを別途立てる。
            Thread th = new Thread(() =>
            {
                // Both the normal and the failure path end with Shutdown sent to the UI thread,
                // because the application object belongs to that thread, not this worker.
                try
                {
                    StateContext context = new StateContext(job);
                    while (context.Execute()) ;

                    // UIスレッド上で終了処理を行う
                    PelreLin.Common.TaskHelper.RunInUiThreadSync(new Action(() => this.Shutdown()));
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "App.Execute: Exception");
                    WindowManager.Current.DeleteAllWindow();
                    WindowManager.Current.ShowConfirmation(
                        Res.UID_MESSAGE_TEXT_ACTION_FAILED,
                        false);

                    // UIスレッド上で終了処理を行う
                    PelreLin.Common.TaskHelper.RunInUiThreadSync(new Action(() => this.Shutdown()));
                }
            });
            th.Start();
        }

        /// <summary>
        /// 解釈可能な引数がくるかチェック（最低限のチェック）
        /// </summary>
        /// <param name="args">Windowsから渡される引数群</param>
        /// <returns>
        /// true : 解釈可能な引数が来た
        /// false: 解釈不能な引数が来た
        /// </returns>
        private bool IsSupportedArguments(string[] args, out string product, out string file)
        {
            Logger.WriteInfo("App.IsSupportedArgs: Start");

            // 引数なし
            if ((args == null) || (args.Length == 0))
            {
                throw new ArgumentException("App.IsSupportedArguments: Arguments incorrect");
            }

            // When this method returns, both out values are non-empty, because GetArgumentValue
            // either finds a value or throws.
            product = this.GetArgumentValue(PRODUCT_ARGUMENT_KEY, args);
            file = this.GetArgumentValue(FILE_ARGUMENT_KEY, args);

            return true;
        }

        /// <summary>
        /// Returns the value of the first argument whose text before the first colon equals key
        /// exactly, case-sensitive. Example: /File:C:\jobs\a.job splits into /File and
        /// C:\jobs\a.job; a bare /Product gives one part and is skipped with a warning.
        /// </summary>
        private string GetArgumentValue(string key, string[] args)
        {
            Logger.WriteInfo("App.GetArgumentValue Start (key = {0})", key);

            // key:value に分解し、valueを返す
            foreach (string arg in args)
            {
                string[] splits = arg.Split(COMMAND_ARGUMENT_SEPARATOR, COMMAND_ARGUMENT_SEPARATE_NUM);

                if (COMMAND_ARGUMENT_SEPARATE_NUM != splits.Length)
                {
                    Logger.WriteWarning("App.GetArgumentValue: Uncorrect argument format");
                    continue;
                }

                if ((splits[0] == key) && (!string.IsNullOrEmpty(splits[1])))
                {
                    Logger.WriteInfo("App.GetArgumentValue: Key found (value = {0})", splits[1]);
                    return splits[1];
                }
            }

            // Reached when no argument matches, including when the key appears only with an empty
            // value.
            throw new ArgumentException("App.GetArgumentValue: No key found");
        }
    }
}
