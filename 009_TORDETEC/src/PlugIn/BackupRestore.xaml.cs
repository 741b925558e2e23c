/*
 * Lets the user back up a networked printer's data into a local folder, restore or copy a saved
 * backup to the printer, and delete saved backups. Button handlers on the UI thread check the
 * connection, disk space, device and backup limits and credentials, then start a named STA worker
 * thread. The worker calls BackupRestoreCtrl and raises private events, and their handlers move
 * back onto the dispatcher to open or close the progress dialog and report errors. After a
 * successful backup, restore or copy, a timer polls until the printer answers or a timeout passes,
 * then closes the progress dialog.
 */
using System;
using System.IO;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using TORDETEC.Common;
using TORDETEC.Model;
using System.Collections.Generic;
using TORDETEC.PrinterManagement;
using MahApps.Metro.Controls;
using Downloader = TORDETEC.Common.Downloader;
using System.Net.NetworkInformation;

namespace TORDETEC.PlugIn
{
    /// <summary>
    /// Interaction logic for BackupRestore.xaml
    /// </summary>
    public partial class BackupRestore : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These are raised on worker threads with the payload passed as the sender argument: a
        /// DownloadResult, an ALERTTYPE or an APP_ERROR. Each handler casts sender back and queues
        /// its work to the dispatcher before it touches any control.
        /// </summary>
        private event EventHandler EventBackupCompleted;
        private event EventHandler EventCopyOrRestoreCompleted;
        private event EventHandler EventDisplayAlert;

        /// <summary>
        /// Controller that does the printer I/O and holds the backup list bound to the view. It is
        /// created only when localization succeeds in the constructor.
        /// </summary>
        private BackupRestoreCtrl m_BackupRestore;
        /// <summary>
        /// Only the most recent worker thread and its start delegate are kept. Each new start
        /// overwrites them, so earlier threads are not tracked or joined.
        /// </summary>
        private Thread m_Thread;
        private ThreadStart m_threadStart;
        /// <summary>
        /// Elapsed fires on a pool thread, not the UI thread, so the handler closes the dialog
        /// through DisplayAlert's dispatcher call. The interval is set for each use: 1000 ms after
        /// a backup and 10000 ms after a restore or copy.
        /// </summary>
        private System.Timers.Timer m_TimerCheckPrinter = new System.Timers.Timer();
        /// <summary>
        /// Guards EventLoaded so that binding and the connection check run once, even if Loaded
        /// fires again.
        /// </summary>
        private bool m_IsInitCompleted;
        /// <summary>
        /// EventBackup sets this when ListData has reached bMaxNum_BackupPrinter and the user
        /// agreed. OnBackupCompleted reads it to remove the oldest backup, but only after a
        /// successful download.
        /// </summary>
        public bool deleteOldestFolderFlg = false;
        /// <summary>
        /// Progress dialog opened by OnDisplayAlert and closed by DisplayAlert. It is null when no
        /// dialog is open.
        /// </summary>
        private DlgAlertRestore m_Alert;
        /// <summary>
        /// Records the kind of operation under way: Backup, Restore or Copy.
        /// </summary>
        private CommandPrinterType m_CommandPrinterType;
        /// <summary>
        /// Seconds of waiting counted by the printer-check timer. It is reset to 0 whenever polling
        /// stops.
        /// </summary>
        private int m_TotalTimeWait;

        /// <summary>
        /// Throws when the connection is USB, when settings fail to load or when localization
        /// fails, so the host must catch construction errors. Handlers and the timer callback are
        /// wired only on the success path.
        /// </summary>
        public BackupRestore(Plugin plugin)
        {
            try
            {
                this.InitializeComponent();
                Utilities.isFirst = true;
                string itemName = string.Empty;

                // ModeConnect comes from the host's shared object store and only its first element
                // is read. An empty list makes the index throw.
                if (((System.Collections.Generic.List<object>)plugin.DPHBase.GetObjectsFromBase("ModeConnect"))[0].ToString().Equals("USB"))
                {
                    throw new Exception(string.Format(LogMessage.INIT_MODE, "USB"));
                }
                // When loading fails, InitSetting reports the name of the failing item through
                // itemName, and that name goes into the exception message.
                if (!AppSetting.InitSetting(((System.Collections.Generic.List<object>)plugin.DPHBase.GetObjectsFromBase("AppDataFolder"))[0].ToString(), out itemName))
                {
                    throw new Exception(string.Format(LogMessage.INIT_SETTINGS, itemName));
                }

                // The controller, the event wiring and the cleanup of old logs happen only after
                // localized text has been applied.
                if (this.Initialize() == true)
                {
                    LogCtrl.ClearOldLog();

                    m_BackupRestore = new BackupRestoreCtrl(plugin);

                    this.Loaded += new RoutedEventHandler(this.EventLoaded);
                    this.EventDisplayAlert += OnDisplayAlert;
                    this.EventBackupCompleted += OnBackupCompleted;
                    this.EventCopyOrRestoreCompleted += OnCopyRestoreCompleted;

                    m_TimerCheckPrinter.Elapsed += new ElapsedEventHandler(timerCheckPrinter_Elapsed);
                }
                else
                {
                    throw new Exception(LogMessage.INIT_LOCALIZE); ;
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Counts waiting time in whole seconds. With Interval 10000 each tick adds 10, so with
        /// accessRestoreTimeout 60 the dialog closes on the seventh tick (70 &gt; 60), unless the
        /// printer answers sooner. With Interval 1000 each tick adds 1.
        /// </summary>
        private void timerCheckPrinter_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                this.m_TotalTimeWait += (int)m_TimerCheckPrinter.Interval / 1000;
                System.Console.WriteLine("wait:" + this.m_TotalTimeWait + "/" + AppSetting.gAppSetting.accessRestoreTimeout);
                // The timeout test comes first, so once it is exceeded the printer is not queried
                // again before polling stops.
                if (m_TotalTimeWait > AppSetting.gAppSetting.accessRestoreTimeout || m_BackupRestore.IsPrinterAccessable())
                {
                    // Stopping before DisplayAlert prevents further ticks. The counter is reset so
                    // the next Start counts from zero.
                    m_TimerCheckPrinter.Stop();
                    m_TotalTimeWait = 0;
                    DisplayAlert();
                }
            }
            catch (Exception ex)
            {
                // If IsPrinterAccessable throws, the exception is only logged, the timer keeps
                // running and the check is retried on the next tick.
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Returns whether localized text was applied to this control. The constructor throws when
        /// this is false.
        /// </summary>
        public bool Initialize()
        {
            return Utilities.MultiLanguage(this);
        }

        /// <summary>
        /// Binds both lists and both alert panels to the same BackupRestoreData object that the
        /// controller fills.
        /// </summary>
        private void SetDataContext()
        {
            this.lstBackupRestore.DataContext = m_BackupRestore.BackupRestoreData;
            this.lstDuplicate.DataContext = m_BackupRestore.BackupRestoreData;
            wp_ArertNoBak.DataContext = m_BackupRestore.BackupRestoreData;
            wp_ArertNoPrt.DataContext = m_BackupRestore.BackupRestoreData;
        }

        /// <summary>
        /// Can be called from a worker thread, because only the log write runs on the caller and
        /// the control updates are queued to the dispatcher. True enables the backup button and
        /// shows the no-backup texts. False disables it and shows the no-network texts instead.
        /// </summary>
        private void DisplayArertListDate(bool isExistPrinter)
        {
            LogCtrl.WritelogDebug(string.Format(LogMessage.DISPLAY_ARERT_LIST, isExistPrinter));

            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    if (isExistPrinter)
                    {
                        IDS_BTN_BACKUP_NOW.IsEnabled = true;
                        IDS_NO_BAK_AVAIL.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_NO_BAK_AVAIL);
                        IDS_NO_OTHER_PRT_DETECTED.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_NO_OTHER_PRT_DETECTED);
                    }
                    else
                    {
                        IDS_BTN_BACKUP_NOW.IsEnabled = false;
                        IDS_NO_BAK_AVAIL.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_NO_CURRENT_PRT_NETWORK);
                        IDS_NO_OTHER_PRT_DETECTED.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_NO_OTHER_PRT_NETWORK); ;
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// Closes and clears the progress dialog that OnDisplayAlert opened, and does nothing when
        /// none is open. It is queued to the dispatcher so that timer and worker threads can call
        /// it. ShowDialog runs a nested message loop, so this queued close runs while that dialog
        /// is still up and ends it.
        /// </summary>
        private void DisplayAlert()
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    if (m_Alert != null)
                    {
                        m_Alert.Close();
                        m_Alert = null;
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// Shows one OK message box for an APP_ERROR, owned by the host main window and sized by
        /// the host width. APP_NO_ERROR shows nothing. Any code without its own case, such as
        /// APP_BKP_BACKUP_ACCESS_ERROR, falls to the generic access-failure message. In this file
        /// it is called only on the UI thread, either from a button handler or inside a dispatcher
        /// callback.
        /// </summary>
        private void ShowMessageError(APP_ERROR errorCode)
        {
            try
            {
                Window mainWindow = (Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0];
                double width = (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0];

                // display error message box
                switch (errorCode)
                {
                    case APP_ERROR.APP_NO_ERROR:
                        break;
                    case APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER:
                        // MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER);
                        break;
                    case APP_ERROR.APP_MSG_PRINTER_LIST_MSG_ERROR_NOT_ENOUGH_SPACE:
                        // MSG_INSUFFICIENT_DISK_SPACE_TITLE
                        // IDS_CONTENT_INSUFFICIENT
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.MSG_INSUFFICIENT_DISK_SPACE_TITLE, MessageID.IDS_CONTENT_INSUFFICIENT);
                        break;
                    case APP_ERROR.APP_BKP_BACKUP_CANNOT_GET_DATA:
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_GET_DATA);
                        break;
                    case APP_ERROR.APP_BKP_RESTORE_CANNOT_SEND_DATA:
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.MSG_PRINTERLIST_RESTORE_FAIL);
                        break;
                    case APP_ERROR.APP_MSG_PRINTER_DELETE_CONFIRM:
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.APP_MSG_PRINTER_DELETE_CONFIRM);
                        break;
                    default:
                        MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.OK, MessageID.MSG_PRINTER_LIST_MSG_BACKUP_UNSUCCESS_ACCESS_PRINTER);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Turns a failed backup result into an error for ShowMessageError. NotDefine, which comes
        /// from a cancelled password prompt, a failed time update or zero steps, becomes
        /// APP_NO_ERROR, so no box appears. FileNotNeedToBeDownload becomes the cannot-get-data
        /// message. Anything else, such as AccessError or UnAuthorized, becomes the generic access
        /// error.
        /// </summary>
        private APP_ERROR SwitchDownloadResultToAppError(Downloader.DownloadResult downloadResult)
        {
            switch (downloadResult)
            {
                case Downloader.DownloadResult.NotDefine:
                    return APP_ERROR.APP_NO_ERROR;

                case Downloader.DownloadResult.FileNotNeedToBeDownload:
                    return APP_ERROR.APP_BKP_BACKUP_CANNOT_GET_DATA;

                default:
                    return APP_ERROR.APP_BKP_BACKUP_ACCESS_ERROR;
            }
        }

        /// <summary>
        /// Runs on the Plugin_CheckConnectPrinter thread started by EventLoaded. The backup list
        /// loads only when the printer is connected and the controller's own m_IsInitCompleted is
        /// set. Otherwise the control shows the no-network state.
        /// </summary>
        private void CheckConnectPrinter()
        {
            if (CheckPrinterConnection.IsConnected)
            {
                if (m_BackupRestore.m_IsInitCompleted)
                {
                    DisplayArertListDate(true);
                    // DisplayBackupData runs on the dispatcher here, as it does at every call site
                    // in this file.
                    this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        m_BackupRestore.DisplayBackupData();
                    }));
                }
                else
                {
                    DisplayArertListDate(false);
                }
            }
            else
            {
                DisplayArertListDate(false);
            }
        }

        #region 画面Initialize

        /// <summary>
        /// Binding is done on the UI thread before the worker starts. The flag is set first, so a
        /// later Loaded event starts no second check.
        /// </summary>
        private void EventLoaded(object sender, RoutedEventArgs e)
        {
            if (!m_IsInitCompleted)
            {
                this.SetDataContext();
                m_IsInitCompleted = true;
                m_threadStart = new ThreadStart(
                    () =>
                    {
                        this.CheckConnectPrinter();
                    }
                    );
                m_Thread = new Thread(m_threadStart);
                m_Thread.Name = "Plugin_CheckConnectPrinter";
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
        }

        /// <summary>
        /// The ALERTTYPE arrives as sender. The dialog is stored in m_Alert before ShowDialog
        /// blocks this callback, so DisplayAlert or the timer can find and close it later.
        /// </summary>
        private void OnDisplayAlert(object sender, EventArgs e)
        {
            ALERTTYPE type = (ALERTTYPE)sender;
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    m_Alert = new DlgAlertRestore(
                              (Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0]
                              , (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0]
                              , type
                              );
                    m_Alert.ShowDialog();
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }

            }));
        }

        /// <summary>
        /// Handles ThreadBackup's result on the UI thread. On failure it deletes the partial backup
        /// folder, reports the mapped error and closes the progress dialog. A cancelled password
        /// prompt (NotDefine) takes this path as well, removing the folder but showing no message.
        /// On success it prunes the oldest backup if the user agreed earlier, refreshes the list,
        /// and polls once a second so the dialog closes when the printer answers or the timeout
        /// passes.
        /// </summary>
        private void OnBackupCompleted(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    Downloader.DownloadResult result = (Downloader.DownloadResult)sender;

                    if (result != Downloader.DownloadResult.Successfully)
                    {
                        m_BackupRestore.DeleteBackupFolder();
                        ShowMessageError(SwitchDownloadResultToAppError(result));
                        DisplayAlert();
                    }
                    else
                    {
                        //Delete oldest folder backup
                        if (deleteOldestFolderFlg && m_BackupRestore.BackupRestoreData.ListData.Count > 0)
                        {
                            m_BackupRestore.DeleteOldestBackup();
                        }
                        m_BackupRestore.DisplayBackupData();
                        m_TimerCheckPrinter.Interval = 1000;
                        m_TimerCheckPrinter.Start();
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// The result arrives as the sender. On failure the message box appears before the progress
        /// dialog is closed. On success the dialog stays open while the printer is polled every 10
        /// seconds until it answers or accessRestoreTimeout passes.
        /// </summary>
        private void OnCopyRestoreCompleted(object sender, EventArgs e)
        {
            this.Dispatcher.BeginInvoke((ThreadStart)(() =>
            {
                try
                {
                    APP_ERROR result = (APP_ERROR)sender;

                    if (result != APP_ERROR.APP_NO_ERROR)
                    {
                        ShowMessageError(result);
                        DisplayAlert();
                    }
                    else
                    {
                        this.m_TimerCheckPrinter.Interval = 10000;
                        m_TimerCheckPrinter.Start();
                    }
                }
                catch (Exception ex)
                {
                    LogCtrl.WritelogError(ex);
                }
            }));
        }

        /// <summary>
        /// The button's Tag carries the FileBackupData of the row that was clicked. The connection
        /// check and the confirmation dialog run on the UI thread, and only the restore or copy
        /// itself moves to a worker thread.
        /// </summary>
        private void EventRestoreOrCopy(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                if (!CheckPrinterConnection.IsConnected)
                {
                    ShowMessageError(APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER);
                    return;
                }
                FileBackupData data = (FileBackupData)btn.Tag;

                var alert = new DlgAlertRestore(
                            (Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0]
                            , (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0]
                            , ALERTTYPE.CONFIRM);
                alert.ShowDialog();
                // DialogResult is a nullable bool and only an explicit false stops here. A dialog
                // closed without a result (null) lets the operation continue.
                if (alert.DialogResult == false)
                {
                    return;
                }

                m_threadStart = new ThreadStart(
                    () =>
                    {
                        ThreadRestoreOrCopy(data);
                    }
                    );
                m_Thread = new Thread(m_threadStart);
                m_Thread.Name = "Plugin_ThreadRestoreOrCopy";
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
        }

        /// <summary>
        /// The sender is an Image, not a Button, and its Tag carries the backup entry. Nothing is
        /// deleted unless the user answers Yes. The list is refreshed only on
        /// DELETION_SUCCEED_NO_MSG, and any other response leaves it as it was.
        /// </summary>
        private void EventDelete(object sender, RoutedEventArgs e)
        {
            var btn = sender as Image;
            try
            {
                if (btn != null)
                {
                    Window mainWindow = (Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0];
                    double width = (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0];

                    MessageUtils.MessageResult resultmegs = MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.YesNo, MessageID.APP_MSG_PRINTER_DELETE_CONFIRM);
                    if (resultmegs != MessageUtils.MessageResult.Yes)
                    {
                        return;
                    }
                    FileBackupData data = (FileBackupData)btn.Tag;

                    if (m_BackupRestore.DeleteBackup(data) == DELETION_RESPONSE.DELETION_SUCCEED_NO_MSG)
                    {
                        // Called from the UI thread, so the refresh is queued and runs after this
                        // handler returns.
                        this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            m_BackupRestore.DisplayBackupData();
                        }));
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
        }

        /// <summary>
        /// Worker body. A BKP_TYPE_NORMAL entry is restored and any other type is copied. It opens
        /// the matching progress dialog through EventDisplayAlert, runs the blocking RestoreOrCopy,
        /// then passes the APP_ERROR to OnCopyRestoreCompleted. Both events are raised on this
        /// thread, and their handlers queue the real work to the dispatcher.
        /// </summary>
        private void ThreadRestoreOrCopy(FileBackupData data)
        {
            ALERTTYPE alertType = data.Type == BACKUPRESTORE_CONTENT_TYPE.BKP_TYPE_NORMAL ? ALERTTYPE.RESTORE : ALERTTYPE.COPY;

            m_CommandPrinterType = alertType == ALERTTYPE.RESTORE ? CommandPrinterType.Restore : CommandPrinterType.Copy;
            if (EventDisplayAlert != null)
            {
                EventDisplayAlert.Invoke(alertType, null);
            }

            APP_ERROR result = m_BackupRestore.RestoreOrCopy(data);
            if (EventCopyOrRestoreCompleted != null)
            {
                EventCopyOrRestoreCompleted.Invoke(result, null);
            }
        }

        /// <summary>
        /// Prepares a backup on the UI thread in two phases. First it collects the folders to
        /// remove if a new device would exceed the device limit. Then it checks the connection,
        /// disk space, backup count and credentials, and only then deletes those folders, creates
        /// the target folder and starts ThreadBackup. The folder path has the form
        /// root\ID_timestamp$name, with the timestamp formatted as yy_MM_dd HH_mm_ss.
        /// </summary>
        private void EventBackup(object sender, RoutedEventArgs e)
        {
            // Characters listed in m_SpecialCharacter are replaced with m_MinusCharacter before
            // the ID is used in the folder name and compared with modelName.
            string filterUniqueID = Utilities.ReplaceSpecialCharacter(m_BackupRestore.CurrentPrinterInfo.DeviceUniqueID,
                                                                              m_BackupRestore.m_SpecialCharacter,
                                                                              m_BackupRestore.m_MinusCharacter);

            string subdir = DateTime.Now.ToString("yy_MM_dd HH_mm_ss");
            string fileName = "data0006.bin";
            string printerName = m_BackupRestore.CurrentPrinterInfo.Data.sysName;
            string bkupFolder = m_BackupRestore.m_BackupRootFolder + @"\" + filterUniqueID + "_" + subdir + "$" + printerName;
            // Built from the port stored on the plugin. DownloadFile rebuilds the URL for each
            // step from the port it is given.
            string urlString = this.GetUrlString(null, m_BackupRestore.m_Plugin.PrinterPort, null);

            Window mainWindow = (Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0];
            double width = (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0];

            LogCtrl.WritelogInfo(string.Format("/BackupResore/EventBackup/printerName: {0}", printerName));
            // Folders chosen for removal are only collected here. They are deleted after every
            // check and the password dialog succeed, so a cancelled backup keeps them.
            List<string> pendingDeletePaths = new List<string>();
            try
            {
                List<MaximumDeviceBK> maximumDevice = new List<MaximumDeviceBK>();
                m_BackupRestore.GetMaximumDeviceBackuped(ref maximumDevice);
                // The device limit matters only when this device is not already among the
                // backed-up devices. The match against modelName ignores case.
                if (maximumDevice.Count >= AppSetting.gAppSetting.bMaxNum_BackupDevice)
                {
                    bool insideMaxDeviceBk = false;
                    foreach (var item in maximumDevice)
                    {
                        if (filterUniqueID.ToLower().Equals(item.modelName.ToLower()))
                        {
                            insideMaxDeviceBk = true; break;
                        }
                        else
                        {
                            insideMaxDeviceBk = false;
                        }
                    }

                    if (!insideMaxDeviceBk)
                    {
                        MessageUtils.MessageResult resultBak = MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.YesNo, MessageID.MSG_PRINTER_LIST_MSG_CONFIRM_BACKUP);
                        if (resultBak == MessageUtils.MessageResult.No)
                        {
                            return;
                        }

                        // Frees room for exactly one more device. With 5 devices and a limit of 5,
                        // limit is 5 - 5 + 1 = 1, so only the first entry's folders are queued.
                        // The order of maximumDevice decides which device loses its backups.
                        int limit = maximumDevice.Count - AppSetting.gAppSetting.bMaxNum_BackupDevice + 1;
                        for (int i = 0; i < limit; i++)
                        {
                            var maximumDeviceTemp = maximumDevice[i];
                            if (maximumDeviceTemp.pathBackup.Count >= 1)
                            {
                                foreach (var pathDeleted in maximumDeviceTemp.pathBackup)
                                {
                                    if (!string.IsNullOrEmpty(pathDeleted))
                                    {
                                        pendingDeletePaths.Add(pathDeleted);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while collecting device folders is only logged. The backup still goes
                // on with whatever paths were gathered up to that point.
                LogCtrl.WritelogError(ex);
            }

            try
            {
                if (!CheckPrinterConnection.IsConnected)
                {
                    ShowMessageError(APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER);
                    return;
                }

                // The name taken from CurrentPrinterInfo is replaced by Utilities.sysNamePrinter,
                // and the folder path is rebuilt with it.
                printerName = Utilities.sysNamePrinter;
                bkupFolder = m_BackupRestore.m_BackupRootFolder + @"\" + filterUniqueID + "_" + subdir + "$" + printerName;

                if (!m_BackupRestore.CheckFreeDisk())
                {
                    ShowMessageError(APP_ERROR.APP_MSG_PRINTER_LIST_MSG_ERROR_NOT_ENOUGH_SPACE);
                    return;
                }

                // Reset on every attempt, so an agreement given during an earlier backup does not
                // cause pruning after this one.
                deleteOldestFolderFlg = false;
                // When ListData already holds bMaxNum_BackupPrinter or more entries, the user must
                // agree before continuing. The oldest entry is removed only after a successful
                // download.
                if (m_BackupRestore.BackupRestoreData.ListData.Count >= AppSetting.gAppSetting.bMaxNum_BackupPrinter)
                {
                    MessageUtils.MessageResult result = MessageUtils.ShowMessage(mainWindow, width, MessageUtils.MessageType.YesNo, MessageID.MSG_PRINTER_LIST_MSG_CONFIRM_BACKUP);
                    if (result == MessageUtils.MessageResult.No)
                    {
                        return;
                    }
                    deleteOldestFolderFlg = true;
                }

                // Show Dialog inputing password
                if (!DisplayDialogInputPass(mainWindow, width))
                {
                    return;
                }

                // Each folder is deleted on its own. A failure is logged and the remaining folders
                // are still removed.
                foreach (var pathDeleted in pendingDeletePaths)
                {
                    try
                    {
                        DirectoryInfo folderDeleted = new DirectoryInfo(pathDeleted);
                        m_BackupRestore.DeleteFolder(folderDeleted);
                    }
                    catch (Exception exDelete)
                    {
                        LogCtrl.WritelogError(exDelete);
                    }
                }

                if (!Directory.Exists(bkupFolder))
                {
                    Directory.CreateDirectory(bkupFolder);
                }

                int totalStep = 0;
                // BuildStepBackup prepares the download steps for this folder and reports their
                // count through totalStep, which ThreadBackup loops over.
                m_BackupRestore.BuildStepBackup(urlString, bkupFolder, fileName, out totalStep);
                // Print initial FWv
                m_BackupRestore.m_Plugin.PrinterFW = ExtractFWFromInfoMIB.GetFWFromInfoMIB(m_BackupRestore.CurrentPrinterInfo.Data.sysDescr, m_BackupRestore.CurrentPrinterInfo.Data.hrDeviceDescr);
                LogCtrl.WritelogInfo(string.Format("/BackupResore/EventBackup/Printer Firmware Version: {0}", m_BackupRestore.m_Plugin.PrinterFW));

                LogCtrl.WritelogInfo(LogMessage.EVENT_BACKUP);

                m_CommandPrinterType = CommandPrinterType.Backup;
                // The lambda captures totalStep, which is already set before the thread starts.
                m_threadStart = new ThreadStart(() => ThreadBackup(totalStep));
                m_Thread = new Thread(m_threadStart);
                m_Thread.Name = "Plugin_ThreadBackup";
                m_Thread.SetApartmentState(ApartmentState.STA);
                m_Thread.Start();
            }
            catch (Exception ex)
            {
                // Any exception after the first phase deletes the newly created folder, closes any
                // open progress dialog and shows the generic access error.
                LogCtrl.WritelogError(ex);
                if (Directory.Exists(bkupFolder))
                {
                    m_BackupRestore.DeleteFolder(new DirectoryInfo(bkupFolder));
                }
                DisplayAlert();
                ShowMessageError(APP_ERROR.APP_BKP_BACKUP_ACCESS_ERROR);
            }
        }

        /// <summary>
        /// Returns false only when the password dialog was shown and cancelled. The dialog appears
        /// only when the printer info is not first-time data, the password is not saved, both ID
        /// and password are non-empty and the ID is not admin in any letter case. Accepted input
        /// replaces the stored credentials and clears InitFirstData. If an exception occurs, it is
        /// logged and the method returns true.
        /// </summary>
        private bool DisplayDialogInputPass(Window windowOwer, double width)
        {
            bool isContinue = true;
            try
            {
                PrinterInfo currentPrinterInfo = m_BackupRestore.CurrentPrinterInfo;

                LogCtrl.WritelogInfo(string.Format(LogMessage.DISPLAY_DIALOG_INPUT_PASS
                                                  , currentPrinterInfo.InitFirstData
                                                  , currentPrinterInfo.Data.cert_bSavePass
                                                  ));

                if (!currentPrinterInfo.InitFirstData && !currentPrinterInfo.Data.cert_bSavePass
                    && !string.IsNullOrEmpty(currentPrinterInfo.Data.cert_id) && !string.IsNullOrEmpty(currentPrinterInfo.Data.cert_pass)
                    && !currentPrinterInfo.Data.cert_id.ToLower().Equals("admin"))
                {
                    DlgInputPasscode dlgInputPasswd = new DlgInputPasscode(
                        windowOwer
                        , width
                        , currentPrinterInfo.Data
                        , currentPrinterInfo.Data.cert_port
                        , false
                        , true
                        );

                    dlgInputPasswd.ShowDialog();

                    if (dlgInputPasswd.DialogResult == true)
                    {
                        currentPrinterInfo.Data.cert_id = Utilities.inputID;
                        currentPrinterInfo.Data.cert_pass = Utilities.inputPW;
                        currentPrinterInfo.Data.cert_bSavePass = Utilities.inputBSavePass;
                        currentPrinterInfo.InitFirstData = false;
                    }
                    else
                    {
                        isContinue = false;

                        // Hide background window
                        ((MetroWindow)windowOwer).HideOverlayAsync();
                        return isContinue;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            return isContinue;
        }

        /// <summary>
        /// Worker body. It first asks the controller to update the printer's time. If that fails,
        /// it reports NotDefine and returns before any progress dialog appears. Otherwise it opens
        /// the progress dialog and downloads each step in order, stopping at the first result that
        /// is not Successfully, and reports that result. With totalStep 0 the loop is skipped and
        /// NotDefine is reported, which OnBackupCompleted handles as a failure. An exception is
        /// logged and the last result is still reported.
        /// </summary>
        private void ThreadBackup(int totalStep)
        {
            Downloader.DownloadResult downloadResult = Downloader.DownloadResult.NotDefine;
            try
            {
                if (!m_BackupRestore.UpdateSysTimeWhenBackUp())
                {
                    if (this.EventBackupCompleted != null)
                    {
                        this.EventBackupCompleted.Invoke(downloadResult, null);
                    }
                    LogCtrl.WritelogInfo(LogMessage.THREAD_BACKUP_RETURN);

                    return;
                }
                // Display popup downloading backup file after update
                if (this.EventDisplayAlert != null)
                {
                    this.EventDisplayAlert.Invoke(ALERTTYPE.BACKUP, null);
                }
                string user = m_BackupRestore.CurrentPrinterInfo.Data.cert_id;
                string pass = m_BackupRestore.CurrentPrinterInfo.Data.cert_pass;
                string port = m_BackupRestore.CurrentPrinterInfo.Data.cert_port;
                for (int index = 0; index < totalStep; index++)
                {
                    // The credentials and port are passed by ref, so values entered after a failed
                    // step carry over to every later step.
                    downloadResult = this.DownloadFile(index, ref user, ref pass, ref port);
                    if (downloadResult != Downloader.DownloadResult.Successfully)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
            }
            if (this.EventBackupCompleted != null)
            {
                this.EventBackupCompleted.Invoke(downloadResult, null);
            }
        }

        /// <summary>
        /// Downloads one step. On UnAuthorized or PortError it clears the stored credentials, asks
        /// for new ones on the UI thread while this worker waits, then retries the same step by
        /// calling itself with the new values. The recursion goes on until the step succeeds, fails
        /// some other way or the user cancels, which yields NotDefine. Each success saves the
        /// printer data with PrinterData.SetSetting.
        /// </summary>
        private Downloader.DownloadResult DownloadFile(int index, ref string user, ref string pass, ref string port)
        {
            string defaultUser = user;
            string defaultPass = pass;
            string defaultPort = port;
            bool defaultChkRememberPass = false;
            bool joinDownloadFile = false;
            Downloader.DownloadResult downloadResult = Downloader.DownloadResult.NotDefine;
            try
            {
                string url = this.GetUrlString(null, port, null);
                m_BackupRestore.UpdateUrl(url);

                LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_FILE_START);

                downloadResult = m_BackupRestore.DowloadFile(index, user, pass);
                if (downloadResult == Downloader.DownloadResult.Successfully)
                {
                    PrinterData.SetSetting(m_BackupRestore.CurrentPrinterInfo.DeviceUniqueID, m_BackupRestore.CurrentPrinterInfo.Data);
                }
                // Any failure while no network interface is available is reported as AccessError,
                // which also keeps it out of the credential prompt below.
                if (downloadResult != Downloader.DownloadResult.Successfully && !NetworkInterface.GetIsNetworkAvailable())
                {
                    downloadResult = Downloader.DownloadResult.AccessError;
                }

                if (downloadResult == Downloader.DownloadResult.UnAuthorized || downloadResult == Downloader.DownloadResult.PortError)
                {
                    LogCtrl.WritelogInfo(string.Format(LogMessage.DOWNLOAD_FILE_FAILED, downloadResult));

                    // Created signaled and then reset, so WaitOne below blocks until the
                    // dispatcher callback calls Set.
                    ManualResetEvent manualResetEvent = new ManualResetEvent(true);
                    manualResetEvent.Reset();
                    this.Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        // Credentials are cleared on the shared printer data before the dialog
                        // opens. A PortError also clears the port.
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_id = string.Empty;
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_pass = string.Empty;
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_bSavePass = false;

                        LogCtrl.WritelogInfo(string.Format(LogMessage.DOWNLOAD_FILE_ERROR_USER, downloadResult));

                        if (downloadResult == Downloader.DownloadResult.PortError)
                        {
                            m_BackupRestore.CurrentPrinterInfo.Data.cert_port = string.Empty;
                        }

                        DlgInputPasscode dlgInputPasscode = new DlgInputPasscode((Window)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("MainWindow"))[0]
                            , (double)((System.Collections.Generic.List<object>)m_BackupRestore.m_Plugin.DPHBase.GetObjectsFromBase("Width"))[0]
                            , m_BackupRestore.CurrentPrinterInfo.Data
                            , defaultPort
                            , downloadResult == Downloader.DownloadResult.UnAuthorized ? false : true // IsPortChanged
                            , false);

                        dlgInputPasscode.ShowDialog();

                        if (dlgInputPasscode.DialogResult == true)
                        {
                            defaultUser = Utilities.inputID;
                            defaultPass = Utilities.inputPW;
                            defaultPort = Utilities.inputPort;
                            defaultChkRememberPass = Utilities.inputBSavePass;
                            joinDownloadFile = true;

                            LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_FILE_JOIN_THREAD);
                        }
                        else
                        {
                            joinDownloadFile = false;
                            downloadResult = Downloader.DownloadResult.NotDefine;
                            LogCtrl.WritelogInfo(LogMessage.DOWNLOAD_FILE_CANCEL);
                        }

                        manualResetEvent.Set();
                    }));
                    // The worker waits here for the user's answer. The answer comes back through
                    // locals captured by the callback, including the NotDefine set on cancel.
                    manualResetEvent.WaitOne();
                    manualResetEvent.Close();

                    // Copied back to the ref parameters even on cancel, when they still hold the
                    // values this call received.
                    user = defaultUser;
                    pass = defaultPass;
                    port = defaultPort;

                    if (joinDownloadFile)
                    {
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_id = user;
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_pass = pass;
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_port = port;
                        m_BackupRestore.CurrentPrinterInfo.Data.cert_bSavePass = defaultChkRememberPass;
                        // Retries the same index with the new credentials. Any further prompt
                        // happens inside this nested call.
                        downloadResult = this.DownloadFile(index, ref user, ref pass, ref port);
                        if (downloadResult == Downloader.DownloadResult.Successfully)
                        {
                            PrinterData.SetSetting(m_BackupRestore.CurrentPrinterInfo.DeviceUniqueID, m_BackupRestore.CurrentPrinterInfo.Data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogCtrl.WritelogError(ex);
                // An exception anywhere in the step, including during a retry, is reported as
                // False.
                downloadResult = Downloader.DownloadResult.False;
            }
            if (downloadResult == Downloader.DownloadResult.Successfully)
            {
                Utilities.isFirst = true;
            }

            // The port this step ended with, including one typed into the dialog, becomes the
            // plugin's PrinterPort for later backups.
            m_BackupRestore.m_Plugin.PrinterPort = port;

            return downloadResult;
        }

        /// <summary>
        /// Builds address[:port]/data/file with no scheme. When no address is given it prefers the
        /// IPv4 address and falls back to IPv6. When no file name is given it uses data0006.bin. A
        /// null or empty port drops the colon: with port 8080 and address A the result is
        /// A:8080/data/data0006.bin, and with no port it is A/data/data0006.bin.
        /// </summary>
        private string GetUrlString(string ipAddress, string port, string bkupFileName)
        {
            if (ipAddress == null)
            {
                if (!string.IsNullOrEmpty(m_BackupRestore.CurrentPrinterInfo.Data.ipv4Address))
                {
                    ipAddress = m_BackupRestore.CurrentPrinterInfo.Data.ipv4Address;
                }
                else
                {
                    ipAddress = m_BackupRestore.CurrentPrinterInfo.Data.ipv6Address;
                }
            }

            if (bkupFileName == null)
            {
                bkupFileName = "data0006.bin";
            }

            if (string.IsNullOrEmpty(port))
            {
                return ipAddress + @"/data/" + bkupFileName;
            }
            else
            {
                return ipAddress + ":" + port + @"/data/" + bkupFileName;
            }
        }
        #endregion Backup
    }
}
