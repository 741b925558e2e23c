/*
 * Starts the application in a fixed order. Settings load first, because the mutex name, log path
 * and other paths all come from them. A named mutex keeps a second instance from starting. A trace
 * listener then writes to a backed-up log file. Command-line parameters are required and parsed.
 * An empty-icon image file and a proxy settings file are created if missing, and finally MainForm
 * runs on this STA thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ClonerMetro;
using ClonerMetro.Common.Logger.TraceLog;
using System.Threading;
using ClonerMetro.Common.CommandFile;
using ClonerMetro.Common;
using ClonerMetro.Common.JSon;

namespace ClonerMetro
{
    internal static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {

            if (!ClonerMetro.AppSetting.InitSetting())
            {
                MainForm.DisplayMessage(ClonerMetro.APP_ERROR.APP_ERR_CAN_NOT_LOAD_SETTING, false);
                MainForm.QuitApp();
            }
            // The mutex is named after the application, so it is shared across processes; WaitOne
            // with a zero timeout returns at once, and false means another process already holds
            // it.
            Mutex MyMu = new Mutex(true, AppSetting.AppName);
            if (!MyMu.WaitOne(TimeSpan.Zero, true))
            {
                MainForm.DisplayMessage(ClonerMetro.APP_ERROR.APP_ERR_ALREADY_START, false);
                MainForm.QuitApp();
            }


            int maxSize = 1;
            Int32.TryParse(AppSetting.gAppSetting.maxSizeFileLog, out maxSize);

            // Trace output is appended to the file at gsFilePathOfLoggerFile, with the size limit
            // parsed from maxSizeFileLog.
            FileStreamWithBackup fileTrace = new FileStreamWithBackup(AppSetting.gsFilePathOfLoggerFile, maxSize, 10, FileMode.Append);
            fileTrace.CanSplitData = false;
            TextWriterTraceListenerWithTime filelistener = new TextWriterTraceListenerWithTime(fileTrace);


            // AutoFlush makes every Trace write reach the log file immediately, without an
            // explicit Flush.
            Trace.AutoFlush = true;
            Trace.Listeners.Add(filelistener);


            // Parameters are mandatory: both an empty argument list and a failed parse show the
            // same error.
            if (args == null || args.Length == 0)
            {
                MainForm.DisplayMessage(ClonerMetro.APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL, false);
                MainForm.QuitApp();
            }
            else
            {
                if (!Common.GetParameter.ParseParams(args))
                {
                    MainForm.DisplayMessage(ClonerMetro.APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL, false);
                    MainForm.QuitApp();
                }
                // InitSetting ran before the parameters were parsed.
                AppSetting.gAppSetting.printerName = Common.GetParameter.PrinterName;
            }

            // The embedded IconEmpty.png is extracted only when its folder is missing; if the
            // folder exists but the file does not, nothing is written.
            if (!Directory.Exists(Path.GetDirectoryName(AppSetting.gsWidgetsFolderEmpty)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(AppSetting.gsWidgetsFolderEmpty));
                Assembly bin = Assembly.GetExecutingAssembly();
                Stream st = bin.GetManifestResourceStream("ClonerMetro.Resources.IconEmpty.png");
                if (st.Length != 0)
                {
                    using (FileStream fs = File.Create(AppSetting.gsWidgetsFolderEmpty, (int)st.Length))
                    {
                        // The whole resource is read into one buffer sized to the stream length
                        // and written out in a single call.
                        byte[] data = new byte[st.Length];
                        st.Read(data, 0, data.Length);
                        fs.Write(data, 0, data.Length);
                    }
                }
            }
            // A missing proxy file is created with empty username and password keys, so later
            // reads find the section present.
            if (!File.Exists(AppSetting.gProxySettingFilePath))
            {
                Common.IniFileHandle iniHelper = new Common.IniFileHandle(AppSetting.gProxySettingFilePath);
                iniHelper.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyUsername, string.Empty);
                iniHelper.IniWriteValue(ProxySetting.iniProxySection, ProxySetting.iniKeyPassProxyPassword, string.Empty);
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Turns off the WinForms check that throws when a control is accessed from a thread
            // other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;
            Application.Run(new MainForm());
            // Keeps the mutex reachable until Application.Run returns, so it is not collected, and
            // its ownership not lost, while the form is open.
            GC.KeepAlive(MyMu);
        }
    }


}
