using ClonerMetro.AutoUpdate;
using ClonerMetro.Common;
using ClonerMetro.Common.Downloader;
using ClonerMetro.Common.JSon;
using ClonerMetro.ControlsCustom;
using ClonerMetro.HandleException;
using ClonerMetro.Hook;
using ClonerMetro.MetroControlManagement;
using ClonerMetro.MetroControlManagement.Controls;
using ClonerMetro.MetroControlManagement.Forms;
using ClonerMetro.PrinterListControl;
using ClonerMetro.PrinterManagement;
using ClonerMetro.WidgetInstallUninstallUpdate;
using ClonerMetro.WidgetManagement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using CommandFile = ClonerMetro.Common.CommandFile;

namespace ClonerMetro
{
    public class MainForm : MetroForm
    {
        /// <summary>
        /// Signature of the call that ProcessUpdate hands to the UI thread through Invoke.
        /// </summary>
        private delegate void ActionUpdate();

        /// <summary>
        /// The three layouts displayControlWhileUpdateWidget switches between: while widget
        /// commands are sent, while the printer is polled, and after the outcome is known.
        /// </summary>
        private enum ControlStatus
        {
            hideAll,
            selectable,
            showAll
        }

        private enum rsOfConnection
        {
            OK,
            Cancel,
            CannotAccess
        }

        public int[] PortList = new int[3]
        {
            80,
            8080,
            8443
        };

        private IClonerDownloader down = new DownloadFactory().CreateDownloader();

        private string ip = string.Empty;

        private string port = string.Empty;

        private string fw = string.Empty;

        private string mac = string.Empty;

        private string sysOID = string.Empty;

        private string userID = string.Empty;

        private string userPass = string.Empty;

        private string PrintName = string.Empty;

        /// <summary>
        /// Guards gThreadGetPrinterInfo_Data and the cancel flags
        /// (GetInfoFromPrinter.CancelGetInfo, gStopThreadGetWidgetInfo) between the UI thread and
        /// the printer-info worker. The worker takes it around each stage, and
        /// btn_DeletePrinter_Click takes it to raise the cancel flags.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Created signalled, so the printer-info worker passes each WaitOne freely.
        /// btn_DeletePrinter_Click resets it to hold the worker at its next checkpoint while the
        /// delete confirmation is open, and sets it again to let the worker go on or see the
        /// cancel.
        /// </summary>
        private ManualResetEvent mreThreadGetPrinterInfo = new ManualResetEvent(true);

        /// <summary>
        /// Raised during a delete so that, at its last checkpoint, the printer-info worker reports
        /// APP_PRINTER_LIST_USER_CANCELED instead of its own result. It is cleared again when the
        /// delete ends.
        /// </summary>
        private static bool gStopThreadGetWidgetInfo = false;

        private const string BackupDataFile = "BackupData.data";

        private const string colum_resultOfRequest = "resultOfRequest";

        private const string colum_requestType = "requestType";

        private const string stringDateFormat = "yy_MM_dd HH_mm_ss";

        private const int _DETAIL_TOP_GAP = 8;

        private const int _DETAIL_EDIT_HEIGHT = 52;

        private DirectoryInfo newDirectoryInfo;

        private bool deleteOldestFolderFlg;

        private int result;

        /// <summary>
        /// The data-file reader made by the printer-info worker. It is kept so that
        /// timer_printerRespondAfterUpdate_Tick can refresh the printer data with the same instance
        /// once an update has finished.
        /// </summary>
        private GetPrinterInfoFromDataFile printerInforFromFile;

        /// <summary>
        /// bDeletingPrinter is true while btn_DeletePrinter_Click runs, so
        /// timer_GetPrinterInfo_Tick ignores a worker that ends meanwhile. bDeletedPrinter marks
        /// that a running worker was cancelled by the delete, so the tick only stops itself and
        /// clears the selection.
        /// </summary>
        private bool bDeletingPrinter;

        private bool bDeletedPrinter;

        /// <summary>
        /// Mirrors the remember-passcode check box. RemoveIdPasscode clears saved credentials only
        /// while it is false.
        /// </summary>
        private static bool isRemember = true;

        /// <summary>
        /// Fetched data of the selected printer. It is written by the worker threads and read by
        /// the UI thread, and it is static so the static command-sending thread can use it.
        /// </summary>
        private static PRINT_SETTING gThreadGetPrinterInfo_Data;

        private bool mbNeedCloseConfirm = true;

        /// <summary>
        /// Each worker thread has a paired timer whose Tick checks IsAlive. The tick sets the field
        /// back to null once the thread has ended.
        /// </summary>
        private static Thread gThreadGetPrinterInfo = null;

        /// <summary>
        /// Position of the selected printer in PrinterData.gPrinterList, or -1 when none is
        /// selected. It is also the key used in
        /// InstallUninstallUpdateWidgetData.dicUpdatingPrinter.
        /// </summary>
        private static int gThreadGetPrinterInfo_Index = -1;

        /// <summary>
        /// Set by the printer-info worker and read by timer_GetPrinterInfo_Tick after the worker
        /// ends. That tick shows the printer details only when the value is APP_NO_ERROR.
        /// </summary>
        private static APP_ERROR gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;

        /// <summary>
        /// Button type chosen per catalog widget (server mode) or per installed widget (printer
        /// mode). getListWidgetWithButton rebuilds it before each redraw.
        /// </summary>
        private Dictionary<WidgetCatalogInfo, CommandFile.DISPLAY_BUTTON> dicWidgetWithButtonFromServer;

        private Dictionary<Widget, CommandFile.DISPLAY_BUTTON> dicWidgetWithButtonFromPrinter;

        /// <summary>
        /// Outcome of the last command run, keyed by trimmed widget ID. displayWidgetAfterUpdate
        /// fills it, and FinishUpdate clears it right after the redraw that shows it.
        /// </summary>
        private Dictionary<string, CommandFile.UPDATE_RESULT> dicWidgetUpdateResult = new Dictionary<string, CommandFile.UPDATE_RESULT>();

        /// <summary>
        /// The widget buttons currently on panel_WidgetMng. It is static so the static
        /// getListCommand can read each button's chosen action on the command thread.
        /// </summary>
        private static List<WidgetManagementButton> listWidgetWithButton = new List<WidgetManagementButton>();

        /// <summary>
        /// WIDGET_SERVER when the server catalog is loaded, WIDGET_PRINTER when only the printer's
        /// own widget list is known, and WIDGET_NONE when the printer gave no widget info. It
        /// decides both the button layout and the commands getListCommand builds.
        /// </summary>
        private static CommandFile.WIDGET_MODE wgMode = CommandFile.WIDGET_MODE.WIDGET_SERVER;

        private int timeTick_accessPrinterWgInfo = 0;

        /// <summary>
        /// Milliseconds waited so far for the printer to report an update. It grows by the timer
        /// interval on each poll and is compared with installWidgetTimeout.
        /// </summary>
        private int timeTick_waitRespond = 0;

        /// <summary>
        /// Number of widget buttons currently checked. Apply is enabled only while it is above
        /// zero.
        /// </summary>
        private int buttonCheckedCount = 0;

        /// <summary>
        /// Printer state before and after the widget commands, as reported by
        /// GetPrinterInfoAfterInstallUninstallUpdateWidget. Their update times and identities
        /// decide when polling ends.
        /// </summary>
        private PRINT_SETTING printerInfoBeforeUpdate = default(PRINT_SETTING);

        private PRINT_SETTING printerInfoAfterUpdate = default(PRINT_SETTING);

        private static Thread gThreadInstallUninstallUpdateWidget = null;

        private static APP_ERROR gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;

        /// <summary>
        /// One button per registered printer, at the same position as its entry in
        /// PrinterData.gPrinterList, so a clicked button's position is the printer index.
        /// </summary>
        private ButtonMetro[] itemList;

        /// <summary>
        /// UpdatePrintList creates a new one on every call, so callers remove the previous one from
        /// pnPrinter first.
        /// </summary>
        private MetroPanel pnPrinterList;

        private List<WidgetButton> listWidgetButtons = new List<WidgetButton>();

        private APP_ERROR connectToServer_Result = APP_ERROR.APP_NO_ERROR;

        /// <summary>
        /// Named with AppSetting.AppName and requested as owned on creation. QuitApp releases it
        /// before exiting.
        /// </summary>
        private static readonly Mutex mutex = new Mutex(initiallyOwned: true, AppSetting.AppName);

        /// <summary>
        /// Written by the CheckServer thread. DisplayWidgets and ProcessUpdate read it after that
        /// thread has ended.
        /// </summary>
        private bool isServerConnected;

        /// <summary>
        /// The main form, used as owner for dialogs opened from static code and from worker
        /// threads. It is set in the constructor.
        /// </summary>
        public static Form parrent;

        /// <summary>
        /// True once the Apps tab has been filled from the catalog. In command-line mode,
        /// lblApp_Click loads the catalog only while it is false.
        /// </summary>
        private bool bnlLoadWidget = false;

        private static Thread gThreadConnectToServer = null;

        private static Thread gThreadCheckServer = null;

        /// <summary>
        /// True while DisplayMessage has a dialog open.
        /// </summary>
        public static bool gbDisplayMessageIsShowing = false;

        private IContainer components;

        private Label labelTitle;

        private MetroPanel pnApp;

        private MetroPanel pnPrinter;

        private MetroPanel mPanel;

        private Button btn_AddPrinter;

        private MetroPanel panel_FWInfo;

        private Button btn_DeletePrinter;

        private Label lb_FWver;

        private Label lb_MacAdress;

        private Label lb_IP;

        private Label lb_PrinterName;

        private MetroPanel panel_WidgetMng;

        private Label lblAppTitleWidget;

        private Button btnApply;

        private Label lblApp;

        private Label lblPrinter;

        private Panel panel1;

        private Panel pnUnderlinerApp;

        private Panel pnUnderlinePrinter;

        private System.Windows.Forms.Timer timer_Connect;

        private System.Windows.Forms.Timer timer_CheckServer;

        private Label lb_Connecting;

        private Label label_InfoMessage;

        private System.Windows.Forms.Timer timer_GetPrinterInfo;

        private System.Windows.Forms.Timer timer_InstallUninstallUpdateWidget;

        private System.Windows.Forms.Timer timer_printerRespondAfterUpdate;

        private Label label_WidgetInfo;

        private CheckboxMetro chkBox_RememberPass;

        private MetroPanel pnListPrinter;

        /// <summary>
        /// Rebuilds the printer list in a new scrolling panel with one 60-pixel button per entry in
        /// PrinterData.gPrinterList, stacked from the top and none highlighted. The designer panel
        /// pnListPrinter at the same place is hidden. Scrolling is turned on only when the stack is
        /// taller than the 420-pixel panel. For example, 8 printers need 480 pixels, so scrolling
        /// is on and each button is 350 - 16 = 334 wide; 7 printers fit in 420, so the buttons are
        /// 349 wide.
        /// </summary>
        private void UpdatePrintList()
        {
            itemList = new ButtonMetro[PrinterData.gPrinterList.Count()];
            pnPrinterList = new MetroPanel();
            pnPrinterList.AutoScroll = true;
            pnPrinterList.VerticalScrollbarSize = 16;
            pnPrinterList.HorizontalScrollbar = false;
            pnPrinterList.Location = new Point(77, 3);
            pnPrinterList.Size = new Size(350, 420);
            pnListPrinter.Visible = false;
            pnPrinter.Controls.Add(pnPrinterList);
            // Only ButtonMetro children are removed. Any other child of the panel, such as the
            // scroll bars that DisableListPrinter toggles, stays.
            if (pnPrinterList.HasChildren)
            {
                for (int i = pnPrinterList.Controls.Count - 1; i >= 0; i--)
                {
                    if (pnPrinterList.Controls[i] is ButtonMetro)
                    {
                        pnPrinterList.Controls.RemoveAt(i);
                    }
                }
            }
            int itemWidth = 0;
            if (itemList.Length * 60 > pnPrinterList.Height)
            {
                pnPrinterList.AutoScroll = true;
                itemWidth = pnPrinterList.Width - pnPrinterList.VerticalScrollbarSize;
            }
            else
            {
                pnPrinterList.AutoScroll = false;
                itemWidth = pnPrinterList.Width - 1;
            }
            // Button j sits at y = j * 60, so with 3 printers the buttons start at 0, 60 and 120.
            for (int j = 0; j < PrinterData.gPrinterList.Count(); j++)
            {
                itemList[j] = new ButtonMetro();
                itemList[j].Height = 60;
                itemList[j].Location = new Point(0, j * itemList[j].Height);
                itemList[j].Width = itemWidth;
                itemList[j].Text = PrinterData.gPrinterList[j].sysName;
                itemList[j].Padding = new Padding(13, 15, 0, 0);
                itemList[j].Font = new Font(Font.FontFamily, 18f);
                ManagerFont.ApplyFont("Museo Sans For Torritix", itemList[j]);
                itemList[j].TextAlign = ContentAlignment.TopLeft;
                itemList[j].BackColor = Color.FromArgb(255, 255, 255);
                itemList[j].ForeColor = Color.FromArgb(68, 68, 68);
                itemList[j].TypeButton = ButtonMetro.TypeButtonEnum.ListBox;
                // Selection is handled on Click; ItemGotFocusEvent finds the button's position to
                // pick the printer.
                itemList[j].Click += ItemGotFocusEvent;
                itemList[j].TabStop = true;
                // Every list button gets the same tab index, one after the Add Printer button, so
                // tab order among them follows their order in the Controls collection.
                itemList[j].TabIndex = btn_AddPrinter.TabIndex + 1;
                pnPrinterList.Controls.Add(itemList[j]);
            }
        }

        /// <summary>
        /// Maps the clicked button back to its printer by searching itemList. It paints that button
        /// selected (blue background, white text) and every other button unselected, then passes
        /// the index on. A sender not found in itemList is ignored.
        /// </summary>
        private void ItemGotFocusEvent(object sender, EventArgs e)
        {
            int selectedIndex = -1;
            if (sender == null)
            {
                return;
            }
            for (int i = 0; i < itemList.Length; i++)
            {
                if (sender == itemList[i])
                {
                    selectedIndex = i;
                    break;
                }
            }
            if (selectedIndex < 0)
            {
                return;
            }
            itemList[selectedIndex].BackColor = Color.FromArgb(42, 172, 233);
            itemList[selectedIndex].ForeColor = Color.FromArgb(255, 255, 255);
            for (int j = 0; j < itemList.Length; j++)
            {
                if (j != selectedIndex)
                {
                    itemList[j].BackColor = Color.FromArgb(255, 255, 255);
                    itemList[j].ForeColor = Color.FromArgb(68, 68, 68);
                }
            }
            // Clicking the printer that is already selected changes only the colours, because
            // UpdateCurrentPrinterList does nothing when the index is unchanged.
            UpdateCurrentPrinterList(selectedIndex);
        }

        /// <summary>
        /// Switches the selection to another printer. RemoveIdPasscode runs before the index
        /// changes, so any credential clearing applies to the printer being left. The update poll
        /// timer is stopped because it always serves the selected printer. If the new printer still
        /// has widget commands pending in dicUpdatingPrinter, waiting resumes through
        /// ContinueUpdateWidget; otherwise a fresh info fetch starts.
        /// </summary>
        private void UpdateCurrentPrinterList(int itemIndex)
        {
            if (gThreadGetPrinterInfo_Index != itemIndex)
            {
                RemoveIdPasscode(isRemember);
                gThreadGetPrinterInfo_Index = itemIndex;
                if (timer_printerRespondAfterUpdate.Enabled)
                {
                    timer_printerRespondAfterUpdate.Stop();
                }
                if (InstallUninstallUpdateWidgetData.dicUpdatingPrinter.ContainsKey(gThreadGetPrinterInfo_Index))
                {
                    ContinueUpdateWidget();
                }
                else
                {
                    UpdateCurrentPrinterInfo();
                }
            }
        }

        /// <summary>
        /// Resumes waiting for a printer that had widget commands sent earlier. It restores the
        /// printer's data from dicUpdatingPrinter, hides the details and Apply, and shows the
        /// waiting message. The first poll comes after 3 seconds, after which
        /// timer_printerRespondAfterUpdate_Tick sets the interval back to 10 seconds. If the index
        /// is missing from the dictionary, TryGetValue leaves the default pair, and its default key
        /// becomes the printer data.
        /// </summary>
        private void ContinueUpdateWidget()
        {
            KeyValuePair<PRINT_SETTING, DateTime> value = default(KeyValuePair<PRINT_SETTING, DateTime>);
            try
            {
                InstallUninstallUpdateWidgetData.dicUpdatingPrinter.TryGetValue(gThreadGetPrinterInfo_Index, out value);
                gThreadGetPrinterInfo_Data = value.Key;
                btn_DeletePrinter.Visible = false;
                label_InfoMessage.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_WAIT_UPDATE_WIDGET");
                label_InfoMessage.Visible = true;
                panel_FWInfo.Visible = false;
                panel_WidgetMng.Visible = false;
                btnApply.Enabled = false;
                btnApply.Visible = false;
                timer_printerRespondAfterUpdate.Interval = 3000;
                timer_printerRespondAfterUpdate.Start();
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// With isDisable true, greys out every printer button except the selected one, plus the
        /// list's scroll bars, so the selection cannot move while work runs for it. With false, it
        /// enables all of them again. While no list has been built, both fields are null and it
        /// returns at once.
        /// </summary>
        private void DisableListPrinter(bool isDisable)
        {
            if (itemList == null && pnPrinterList == null)
            {
                return;
            }
            if (isDisable)
            {
                for (int i = 0; i < itemList.Length; i++)
                {
                    if (i != gThreadGetPrinterInfo_Index)
                    {
                        itemList[i].Enabled = false;
                    }
                }
                if (!pnPrinterList.HasChildren)
                {
                    return;
                }
                for (int index = pnPrinterList.Controls.Count - 1; index >= 0; index--)
                {
                    if (pnPrinterList.Controls[index] is MetroScrollBar)
                    {
                        pnPrinterList.Controls[index].Enabled = false;
                    }
                }
                return;
            }
            for (int j = 0; j < itemList.Length; j++)
            {
                itemList[j].Enabled = true;
            }
            if (!pnPrinterList.HasChildren)
            {
                return;
            }
            for (int index = pnPrinterList.Controls.Count - 1; index >= 0; index--)
            {
                if (pnPrinterList.Controls[index] is MetroScrollBar)
                {
                    pnPrinterList.Controls[index].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Opens the add-printer dialog without blocking, so the code after Show runs while the
        /// dialog is still open. The current details are hidden and the selection cleared first.
        /// The dialog opens at the main form's position, and its MoveForm event moves the main form
        /// along with it. The list is then rebuilt from PrinterData.gPrinterList as it stands at
        /// that moment.
        /// </summary>
        private void btn_AddPrinter_Click(object sender, EventArgs e)
        {
            RemoveIdPasscode(isRemember);
            panel_FWInfo.Hide();
            panel_WidgetMng.Hide();
            label_InfoMessage.Visible = false;
            btn_DeletePrinter.Visible = false;
            mPanel.Hide();
            // The old list panel must be removed before UpdatePrintList adds a new one at the same
            // place.
            pnPrinter.Controls.Remove(pnPrinterList);
            gThreadGetPrinterInfo_Index = -1;
            DlgAddPrinter dlgAddPrinter = new DlgAddPrinter();
            dlgAddPrinter.Location = base.Location;
            dlgAddPrinter.Owner = this;
            dlgAddPrinter.MoveForm += MoveMainForm;
            dlgAddPrinter.Show();
            base.Location = dlgAddPrinter.Location;
            Show();
            UpdatePrintList();
        }

        /// <summary>
        /// Deletes the selected printer after confirmation, pausing the printer-info worker first
        /// so it cannot finish while the question is open. On OK,
        /// CommandFile.RmPrinter.rmPrinterFlag stays raised for the whole delete. If the worker is
        /// still running, it is cancelled. The printer's server connection record and temporary
        /// folder are then removed, the entry is taken out of PrinterData, and the list is rebuilt
        /// with nothing selected.
        /// </summary>
        private void btn_DeletePrinter_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("BEGIN DELETE PRINTER");
            bDeletingPrinter = true;
            bDeletedPrinter = false;
            if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
            {
                // Reset makes the worker block at its next WaitOne checkpoint until Set is called.
                mreThreadGetPrinterInfo.Reset();
            }
            if (gThreadGetPrinterInfo_Index < 0 || gThreadGetPrinterInfo_Index >= PrinterData.gPrinterList.Count())
            {
                bDeletingPrinter = false;
                return;
            }
            // Only an OK answer goes on. Any other answer resumes the paused worker and leaves
            // everything as it was.
            DialogResult dialogResult = DisplayMessage(APP_ERROR.APP_MSG_PRINTER_DELETE_CONFIRM);
            if (dialogResult != DialogResult.OK)
            {
                bDeletingPrinter = false;
                if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
                {
                    mreThreadGetPrinterInfo.Set();
                }
                Trace.WriteLine("Delete printer is canceled");
                Trace.WriteLine("END DELETE PRINTER");
                return;
            }
            // The flag is guarded by a lock on the RmPrinter type object; the same object is
            // locked again at the end to clear it.
            Type rmPrinterType = typeof(CommandFile.RmPrinter);
            bool lockTaken = false;
            try
            {
                Monitor.Enter(rmPrinterType, ref lockTaken);
                CommandFile.RmPrinter.rmPrinterFlag = true;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(rmPrinterType);
                }
            }
            // A worker that is still alive has not finished its fetch. The steps below stop its
            // poll timer, tell it to cancel, and restore the controls the fetch had disabled.
            if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
            {
                timer_GetPrinterInfo.Stop();
                // Marks the cancelled fetch so that, if timer_GetPrinterInfo_Tick runs again, it
                // only clears the selection.
                bDeletedPrinter = true;
                btn_DeletePrinter.Enabled = true;
                btn_DeletePrinter.Visible = false;
                btn_DeletePrinter.Update();
                string localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_REMOVING_PRINTER");
                label_InfoMessage.Text = localize;
                label_InfoMessage.Update();
                // Both flags are raised under thisLock, the lock the worker holds when it checks
                // them, so it sees them at its next checkpoint.
                bool lockTaken2 = false;
                try
                {
                    Monitor.Enter(thisLock, ref lockTaken2);
                    GetInfoFromPrinter.CancelGetInfo = true;
                    gStopThreadGetWidgetInfo = true;
                }
                finally
                {
                    if (lockTaken2)
                    {
                        Monitor.Exit(thisLock);
                    }
                }
                // Releases the worker paused by the earlier Reset so it can reach its cancel
                // checks.
                mreThreadGetPrinterInfo.Set();
                if (mPanel.HasChildren)
                {
                    foreach (Control control in mPanel.Controls)
                    {
                        control.Visible = false;
                    }
                }
                btn_AddPrinter.Enabled = true;
                lblApp.Enabled = true;
                lblPrinter.Enabled = true;
                if (!GetParameter.StartByCommandLine)
                {
                    DisableListPrinter(isDisable: false);
                }
                label_InfoMessage.Visible = false;
                try
                {
                    gThreadGetPrinterInfo.Abort();
                }
                catch (ThreadAbortException ex)
                {
                    Trace.WriteLine("Exception when abort gThreadGetPrinterInfo: " + ex.Message);
                }
            }
            // The server connection record is keyed by address: IPv4 when present, otherwise IPv6,
            // taken from the last fetched data of the selected printer.
            if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address))
            {
                ServersConnected.RemoveServerConnectionInfo(gThreadGetPrinterInfo_Data.ipv4Address, null, null);
            }
            else if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv6Address))
            {
                ServersConnected.RemoveServerConnectionInfo(gThreadGetPrinterInfo_Data.ipv6Address, null, null);
            }
            // Per-printer temporary files live in a folder under gsTempAppDataFolder named by the
            // printer's MAC address. A failure to delete it is logged and the delete goes on.
            string text = AppSetting.gsTempAppDataFolder + "\\" + gThreadGetPrinterInfo_Data.macAddress;
            if (Directory.Exists(text))
            {
                try
                {
                    Directory.Delete(text, recursive: true);
                }
                catch (Exception e2)
                {
                    HandleExceptionHelper.ProcessException(e2, "Error");
                }
            }
            // The log line prefers the stored IPv4 address and falls back to IPv6 when it is
            // empty.
            string value = string.IsNullOrEmpty(PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv4Address) ? PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv6Address : PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].ipv4Address;
            Trace.WriteLine($"Printer Name: {PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].sysName} - IP: {value}");
            // Entries after the removed one move up by one position, so the list must be rebuilt
            // and the selection reset right after.
            PrinterData.RemoveItem(gThreadGetPrinterInfo_Index);
            Trace.WriteLine("Delete printer successful.");
            Trace.WriteLine("END DELETE PRINTER");
            pnPrinter.Controls.Remove(pnPrinterList);
            gThreadGetPrinterInfo_Index = -1;
            UpdatePrintList();
            // With the index at -1, this only hides the detail panel's children and returns.
            UpdateCurrentPrinterInfo();
            bDeletingPrinter = false;
            bDeletedPrinter = false;
            // The cancel flags are cleared so the next fetch is not cancelled at once.
            GetInfoFromPrinter.CancelGetInfo = false;
            gStopThreadGetWidgetInfo = false;
            Type rmPrinterType2 = typeof(CommandFile.RmPrinter);
            bool lockTaken3 = false;
            try
            {
                Monitor.Enter(rmPrinterType2, ref lockTaken3);
                CommandFile.RmPrinter.rmPrinterFlag = false;
            }
            finally
            {
                if (lockTaken3)
                {
                    Monitor.Exit(rmPrinterType2);
                }
            }
        }

        /// <summary>
        /// Fills the printer tab's texts from the localized strings and resets the tab to its empty
        /// state: details and widget panels hidden, message and Remove button hidden. The window
        /// title changes only when the localized title is not empty.
        /// </summary>
        private void DlgPrinterList_Load()
        {
            string localize = Localize.GetLocalize("IDS_BTN_ADD_PRINTER");
            btn_AddPrinter.Text = localize;
            localize = Localize.GetLocalize("IDS_APP_TITLE");
            if (localize.Length > 0)
            {
                Text = localize;
            }
            localize = Localize.GetLocalize("IDS_DLG_MAIN_APPS_TITLE");
            lblAppTitleWidget.Text = localize;
            localize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_REMOVE");
            btn_DeletePrinter.Text = localize;
            localize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_APPLY");
            btnApply.Text = localize;
            localize = Localize.GetLocalize("IDS_DLG_PASSCODE_CHK_SAVE_PASSCODE");
            chkBox_RememberPass.Text = localize;
            KeyPreview = true;
            panel_FWInfo.Hide();
            panel_WidgetMng.Hide();
            mPanel.Show();
            mPanel.AutoScroll = true;
            label_InfoMessage.Visible = false;
            btn_DeletePrinter.Visible = false;
        }

        /// <summary>
        /// Starts fetching the selected printer's details; if a fetch is still running, it returns
        /// without starting another. Otherwise it hides the detail panel's children and stops there
        /// when no valid printer is selected. For a valid selection it shows the waiting message,
        /// locks the navigation and the other printers, and starts ThreadFunc_GetPrinterInfo, with
        /// timer_GetPrinterInfo watching for its end.
        /// </summary>
        private void UpdateCurrentPrinterInfo()
        {
            try
            {
                mPanel.HorizontalScroll.Enabled = false;
                mPanel.Show();
                mPanel.Refresh();
                if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
                {
                    Trace.WriteLine("gThreadGetPrinterInfo still alive.");
                    return;
                }
                if (mPanel.HasChildren)
                {
                    foreach (Control control in mPanel.Controls)
                    {
                        control.Visible = false;
                    }
                }
                if (gThreadGetPrinterInfo_Index < 0 || gThreadGetPrinterInfo_Index >= PrinterData.gPrinterList.Count())
                {
                    Trace.WriteLine("No printer selected.");
                    return;
                }
                label_InfoMessage.Text = Localize.GetLocalize("IDS_BTN_PRINTERLIST_GET_PRINTER_INFO");
                label_InfoMessage.Visible = true;
                btn_AddPrinter.Enabled = false;
                lblApp.Enabled = false;
                lblPrinter.Enabled = false;
                btn_DeletePrinter.Visible = true;
                DisableListPrinter(isDisable: true);
                // The result is reset before the thread starts so an earlier error cannot be read
                // as this fetch's outcome.
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
                gThreadGetPrinterInfo = new Thread(ThreadFunc_GetPrinterInfo);
                gThreadGetPrinterInfo.Start();
                // No interval is set for this timer, so it ticks at the WinForms default of 100
                // ms.
                timer_GetPrinterInfo.Start();
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// Command-line counterpart of UpdateCurrentPrinterInfo, working on the single printer
        /// given on the command line. It hides Add Printer and starts
        /// ThreadFunc_GetPrinterInfoFromParameter instead. A printer with widget commands still
        /// pending resumes waiting for them. No index check is made here; the worker matches the
        /// printer against the list by MAC address through SyncSearchResultToGlobalPrintData.
        /// </summary>
        private void DisplayPrinterInfoFromCMD()
        {
            Trace.WriteLine($"{MethodBase.GetCurrentMethod().Name}: Start DisplayPrinterInfoFromCMD with PrinterIndex: {gThreadGetPrinterInfo_Index}");
            btn_AddPrinter.Visible = false;
            if (InstallUninstallUpdateWidgetData.dicUpdatingPrinter.ContainsKey(gThreadGetPrinterInfo_Index))
            {
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Widget is updating, continue to update widget.");
                ContinueUpdateWidget();
                return;
            }
            mPanel.HorizontalScroll.Enabled = false;
            mPanel.Show();
            mPanel.Refresh();
            if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
            {
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": gThreadGetPrinterInfo still alive.");
                return;
            }
            if (mPanel.HasChildren)
            {
                foreach (Control control in mPanel.Controls)
                {
                    control.Visible = false;
                }
            }
            label_InfoMessage.Text = Localize.GetLocalize("IDS_BTN_PRINTERLIST_GET_PRINTER_INFO");
            label_InfoMessage.Visible = true;
            btn_AddPrinter.Enabled = false;
            lblApp.Enabled = false;
            lblPrinter.Enabled = false;
            DisableListPrinter(isDisable: true);
            gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
            gThreadGetPrinterInfo = new Thread(ThreadFunc_GetPrinterInfoFromParameter);
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Start thread ThreadFunc_GetPrinterInfoFromParameter.");
            gThreadGetPrinterInfo.Start();
            timer_GetPrinterInfo.Start();
        }

        /// <summary>
        /// Shows the fetched details and the widget buttons. The address shown is IPv4 when
        /// present, else IPv6, followed by ":port" when a port is set; an address with port 8080
        /// shows as that address plus ":8080". The firmware text is extracted from sysDescr and
        /// hrDeviceDescr. With STATUS_NORMAL the buttons come from the fetched data; with
        /// STATUS_UPDATED they come from the after-update data and carry each widget's result.
        /// </summary>
        private void displayPrinterInfo(CommandFile.UPDATE_STATUS nStatus = CommandFile.UPDATE_STATUS.STATUS_NORMAL)
        {
            try
            {
                if (!string.IsNullOrEmpty(GetParameter.PrinterName))
                {
                    PrintName = GetParameter.PrinterName;
                }
                mac = gThreadGetPrinterInfo_Data.macAddress;
                if (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address))
                {
                    ip = gThreadGetPrinterInfo_Data.ipv6Address + (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.port) ? string.Empty : $":{gThreadGetPrinterInfo_Data.port}");
                }
                else
                {
                    ip = gThreadGetPrinterInfo_Data.ipv4Address + (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.port) ? string.Empty : $":{gThreadGetPrinterInfo_Data.port}");
                }
                port = gThreadGetPrinterInfo_Data.port;
                fw = ExtractFWFromInfoMIB.GetFWFromInfoMIB(gThreadGetPrinterInfo_Data.sysDescr, gThreadGetPrinterInfo_Data.hrDeviceDescr);
                sysOID = gThreadGetPrinterInfo_Data.sysOID;
                userID = gThreadGetPrinterInfo_Data.cert_id;
                userPass = gThreadGetPrinterInfo_Data.cert_pass;
                // In GUI mode, the remember-passcode choice comes from the stored list entry
                // rather than the fetched data. The check box and isRemember are then set from it.
                if (!GetParameter.StartByCommandLine)
                {
                    gThreadGetPrinterInfo_Data.cert_bSavePass = PrinterData.gPrinterList[gThreadGetPrinterInfo_Index].cert_bSavePass;
                }
                chkBox_RememberPass.Checked = gThreadGetPrinterInfo_Data.cert_bSavePass;
                isRemember = chkBox_RememberPass.Checked;
                displayFWInfo(PrintName, ip, mac, fw);
                panel_FWInfo.Show();
                panel_WidgetMng.Show();
                // Remove is offered only in GUI mode, where the printer belongs to the list.
                if (!GetParameter.StartByCommandLine)
                {
                    btn_DeletePrinter.Visible = true;
                }
                else
                {
                    btn_DeletePrinter.Visible = false;
                }
                if (nStatus == CommandFile.UPDATE_STATUS.STATUS_NORMAL)
                {
                    getListWidgetWithButton(gThreadGetPrinterInfo_Data);
                    displayWidgetWithButton();
                }
                else if (nStatus == CommandFile.UPDATE_STATUS.STATUS_UPDATED)
                {
                    getListWidgetWithButton(printerInfoAfterUpdate);
                    displayWidgetAfterUpdate(printerInfoAfterUpdate);
                }
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// The MAC and firmware labels are prefixed with their localized captions; the name and
        /// address are shown as they are.
        /// </summary>
        private void displayFWInfo(string printName, string ip, string mac, string fw)
        {
            lb_PrinterName.Text = printName;
            lb_IP.Text = ip;
            lb_MacAdress.Text = Localize.GetLocalize("IDS_PRINTER_LIST_MAC_ADDRESS") + ": " + mac;
            lb_FWver.Text = Localize.GetLocalize("IDS_LABEL_PRINTERLIST_FW_VERSION") + ": " + fw;
        }

        /// <summary>
        /// Worker that fetches the selected printer's data in two stages: first from the printer by
        /// list index, then completed from the data file. It leaves the outcome in
        /// gThreadGetPrinterInfo_Result for timer_GetPrinterInfo_Tick. Each stage runs under
        /// thisLock. Between stages, WaitOne blocks while a delete confirmation has paused it,
        /// after which the cancel flags are checked.
        /// </summary>
        private void ThreadFunc_GetPrinterInfo()
        {
            int index = gThreadGetPrinterInfo_Index;
            if (index < 0 || index >= PrinterData.gPrinterList.Count())
            {
                return;
            }
            new CheckServerConnectionEnable();
            bool lockTaken = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken);
                gThreadGetPrinterInfo_Data = GetInfoFromPrinter.GetPrinterInfo(gThreadGetPrinterInfo_Index);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(thisLock);
                }
            }
            // Checkpoint: blocks only while btn_DeletePrinter_Click holds the event reset, then
            // reads the cancel flag the delete may have raised.
            mreThreadGetPrinterInfo.WaitOne();
            bool lockTaken2 = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken2);
                if (GetInfoFromPrinter.CancelGetInfo)
                {
                    gThreadGetPrinterInfo_Result = APP_ERROR.APP_PRINTER_LIST_USER_CANCELED;
                    return;
                }
            }
            finally
            {
                if (lockTaken2)
                {
                    Monitor.Exit(thisLock);
                }
            }
            BaseDownloadChain.parrent = this;
            bool lockTaken3 = false;
            GetPrinterInfoFromDataFile getPrinterInfoFromDataFile;
            PRINT_SETTING result;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken3);
                // Kept in printerInforFromFile so the update poll can reuse the same reader later.
                printerInforFromFile = new GetPrinterInfoFromDataFile();
                getPrinterInfoFromDataFile = printerInforFromFile;
                gThreadGetPrinterInfo_Data = getPrinterInfoFromDataFile.GetPrinterInfo(gThreadGetPrinterInfo_Data);
                result = gThreadGetPrinterInfo_Data;
            }
            finally
            {
                if (lockTaken3)
                {
                    Monitor.Exit(thisLock);
                }
            }
            mreThreadGetPrinterInfo.WaitOne();
            bool lockTaken4 = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken4);
                if (getPrinterInfoFromDataFile.isCancelDownload())
                {
                    gThreadGetPrinterInfo_Result = APP_ERROR.APP_PRINTER_LIST_USER_CANCELED;
                    return;
                }
            }
            finally
            {
                if (lockTaken4)
                {
                    Monitor.Exit(thisLock);
                }
            }
            // The index is read again because a delete during the fetch may have changed it.
            index = gThreadGetPrinterInfo_Index;
            if (index < 0 || index >= PrinterData.gPrinterList.Count())
            {
                return;
            }
            // An empty MAC after both stages means the printer did not answer.
            if (string.IsNullOrEmpty(result.macAddress))
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT;
                return;
            }
            // The checks run in this order and only the first mismatch is reported: sysOID, then
            // MAC address, then system name. Only the name change is turned into a question by
            // timer_GetPrinterInfo_Tick; the others end in a message.
            if (PrinterData.gPrinterList[index].sysOID != result.sysOID)
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER;
            }
            else if (PrinterData.gPrinterList[index].macAddress != result.macAddress)
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER;
            }
            else if (PrinterData.gPrinterList[index].sysName != result.sysName)
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE;
            }
            // Last checkpoint: a stop raised by a delete overrides whatever result the comparisons
            // set.
            mreThreadGetPrinterInfo.WaitOne();
            bool lockTaken5 = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken5);
                if (!gStopThreadGetWidgetInfo)
                {
                    return;
                }
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_PRINTER_LIST_USER_CANCELED;
            }
            finally
            {
                if (lockTaken5)
                {
                    Monitor.Exit(thisLock);
                }
            }
        }

        /// <summary>
        /// Command-line worker. It fetches the printer given in PrinterData.gPrinterSetting,
        /// matches it into the list, then completes it from the data file. When no widget info is
        /// available and port entry is enabled, it keeps asking the user for an HTTP port and
        /// retrying until info arrives or the user cancels. Results use the same codes as
        /// ThreadFunc_GetPrinterInfo, plus the start-up failures that make
        /// timer_GetPrinterInfo_Tick close the app.
        /// </summary>
        private void ThreadFunc_GetPrinterInfoFromParameter()
        {
            PRINT_SETTING result;
            gThreadGetPrinterInfo_Data = PrinterData.gPrinterSetting;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken);
                gThreadGetPrinterInfo_Data = GetInfoFromPrinter.GetPrinterInfo(PrinterData.gPrinterSetting);
                // Matching by MAC sets gThreadGetPrinterInfo_Index when the printer is found or
                // the list was empty, and merges stored credentials into the data when a stored
                // entry is replaced.
                SyncSearchResultToGlobalPrintData(ref gThreadGetPrinterInfo_Data);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(thisLock);
                }
            }
            BaseDownloadChain.parrent = this;
            bool lockTaken2 = false;
            try
            {
                Monitor.Enter(thisLock, ref lockTaken2);
                printerInforFromFile = new GetPrinterInfoFromDataFile();
                GetPrinterInfoFromDataFile getPrinterInfoFromDataFile = printerInforFromFile;
                gThreadGetPrinterInfo_Data = getPrinterInfoFromDataFile.GetPrinterInfo(gThreadGetPrinterInfo_Data);
                // No widget info after the data-file stage. Without port entry, the run ends as
                // APP_ERR_CANCEL_AUTHENTICATION. With port entry but a cancelled authentication,
                // it ends as not supported. Otherwise the port prompt loop runs.
                if (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
                {
                    if (AppSetting.IsEnableUIPortNumber)
                    {
                        if (!GetJsonStringFromRepository.IsCancelAuthentication)
                        {
                            while (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
                            {
                                // The dialog is built and shown on the UI thread, with parrent
                                // as owner; this worker waits for the answer.
                                DlgSetHttpPort dlgSetHttpPort = (DlgSetHttpPort)Invoke(new Func<DlgSetHttpPort>(() => new DlgSetHttpPort(parrent, DlgSetHttpPort.TypeInputDialog.Normal)));
                                if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv4Address))
                                {
                                    dlgSetHttpPort.url = gThreadGetPrinterInfo_Data.ipv4Address;
                                }
                                else if (!string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.ipv6Address))
                                {
                                    dlgSetHttpPort.url = gThreadGetPrinterInfo_Data.ipv6Address;
                                }
                                // OK retries the data-file stage with the entered port, and the
                                // loop runs again if info is still missing. Any other answer ends
                                // the loop with APP_ERR_START_USING_PARAMS_FAIL.
                                if ((DialogResult)Invoke(new Func<DialogResult>(dlgSetHttpPort.ShowDialog)) == DialogResult.OK)
                                {
                                    gThreadGetPrinterInfo_Data.port = dlgSetHttpPort.cert_port;
                                    gThreadGetPrinterInfo_Data = getPrinterInfoFromDataFile.GetPrinterInfo(gThreadGetPrinterInfo_Data);
                                    continue;
                                }
                                gThreadGetPrinterInfo_Result = APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL;
                                break;
                            }
                        }
                        else
                        {
                            gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT;
                            return;
                        }
                    }
                    else
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_ERR_CANCEL_AUTHENTICATION;
                        return;
                    }
                }
                // IndexOfCurrentPrinter is -1 when no stored entry applies; otherwise the
                // remember-passcode choice comes from that entry.
                if (SaveIdPasscode.IndexOfCurrentPrinter != -1)
                {
                    gThreadGetPrinterInfo_Data.cert_bSavePass = PrinterData.gPrinterList[SaveIdPasscode.IndexOfCurrentPrinter].cert_bSavePass;
                }
                if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL)
                {
                    return;
                }
                // A missing sysName is filled from printerName, so the name comparison below has a
                // value to compare.
                if (string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.sysName) && !string.IsNullOrEmpty(gThreadGetPrinterInfo_Data.printerName))
                {
                    gThreadGetPrinterInfo_Data.sysName = gThreadGetPrinterInfo_Data.printerName;
                }
                result = gThreadGetPrinterInfo_Data;
                if (result.currentPrinterInfo == null)
                {
                    gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT;
                    return;
                }
            }
            finally
            {
                if (lockTaken2)
                {
                    Monitor.Exit(thisLock);
                }
            }
            if (string.IsNullOrEmpty(result.macAddress))
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT;
                return;
            }
            // The name is compared with the command-line printer setting rather than with a list
            // entry.
            if (PrinterData.gPrinterSetting.sysName != result.sysName)
            {
                gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE;
            }
        }

        /// <summary>
        /// Runs on the UI thread every 100 ms while a printer-info worker runs, and acts once the
        /// worker has ended. It waits while a delete is in progress, and after a delete that
        /// cancelled the fetch it only clears the selection. Otherwise it stops itself, re-enables
        /// the navigation and handles the result. A cancel clears the selection. A mismatch or
        /// unsupported printer shows a message, which in command-line mode also quits. A renamed
        /// printer asks whether to take the new name, and start-up failures end the app.
        /// </summary>
        private void timer_GetPrinterInfo_Tick(object sender, EventArgs e)
        {
            if (gThreadGetPrinterInfo != null && gThreadGetPrinterInfo.IsAlive)
            {
                return;
            }
            if (bDeletingPrinter)
            {
                return;
            }
            if (bDeletedPrinter)
            {
                timer_GetPrinterInfo.Stop();
                gThreadGetPrinterInfo_Index = -1;
                bDeletedPrinter = false;
                return;
            }
            gThreadGetPrinterInfo = null;
            timer_GetPrinterInfo.Stop();
            btn_AddPrinter.Enabled = true;
            lblApp.Enabled = true;
            lblPrinter.Enabled = true;
            if (!GetParameter.StartByCommandLine)
            {
                DisableListPrinter(isDisable: false);
            }
            label_InfoMessage.Visible = false;
            btnApply.Visible = true;
            // A cancel only clears the selection and falls through: the switch has no case for it,
            // and the details are not displayed.
            if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_PRINTER_LIST_USER_CANCELED)
            {
                gThreadGetPrinterInfo_Index = -1;
            }
            else if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT)
            {
                // Passing StartByCommandLine as quitApp makes DisplayMessage end the app after the
                // message when started from the command line.
                DisplayMessage(gThreadGetPrinterInfo_Result, GetParameter.StartByCommandLine);
                return;
            }
            switch (gThreadGetPrinterInfo_Result)
            {
                case APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT:
                case APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER:
                case APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER:
                    DisplayMessage(gThreadGetPrinterInfo_Result, GetParameter.StartByCommandLine);
                    return;
                case APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE:
                    {
                        DialogResult dialogResult = DisplayMessage(gThreadGetPrinterInfo_Result);
                        // Accepting stores the new name in the list entry, rebuilds the list and
                        // clears the selection, so no printer is shown selected afterwards.
                        // Declining leaves the details hidden.
                        if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                        {
                            int index = gThreadGetPrinterInfo_Index;
                            if (index < 0 || index >= PrinterData.gPrinterList.Count())
                            {
                                return;
                            }
                            PRINT_SETTING iPrinter = PrinterData.gPrinterList[index];
                            iPrinter.sysName = gThreadGetPrinterInfo_Data.sysName;
                            PrinterData.Replace(iPrinter, index);
                            pnPrinter.Controls.Remove(pnPrinterList);
                            UpdatePrintList();
                            gThreadGetPrinterInfo_Index = -1;
                            UpdateCurrentPrinterInfo();
                        }
                        return;
                    }
                case APP_ERROR.APP_ERR_CANCEL_INPUT_HTTPPORT:
                    // QuitApp ends the process, so these cases never reach the code after the
                    // switch.
                    DisplayMessage(APP_ERROR.MSG_FINISH_APP_MANAGER);
                    QuitApp();
                    break;
                case APP_ERROR.APP_ERR_CANCEL_AUTHENTICATION:
                    DisplayMessage(APP_ERROR.MSG_FINISH_APP_MANAGER);
                    QuitApp();
                    break;
                case APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL:
                    DisplayMessage(APP_ERROR.MSG_FINISH_APP_MANAGER);
                    QuitApp();
                    break;
            }
            // With no widget info, the widget area shows a notice instead of buttons. WIDGET_NONE
            // makes displayWidgetWithButton keep that notice, because getListWidgetWithButton
            // returns early on missing info and leaves the mode unchanged.
            if (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
            {
                label_WidgetInfo.Text = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_GET_INFO_WIDGET");
                label_WidgetInfo.Visible = true;
                btnApply.Visible = false;
                wgMode = CommandFile.WIDGET_MODE.WIDGET_NONE;
            }
            // Runs for every result that reaches here, including a cancel, so the list entry is
            // kept in step with what was fetched.
            SyncSearchResultToGlobalPrintData(ref gThreadGetPrinterInfo_Data);
            if (gThreadGetPrinterInfo_Result == APP_ERROR.APP_NO_ERROR)
            {
                displayPrinterInfo();
            }
        }

        /// <summary>
        /// Merges a freshly fetched printer into PrinterData.gPrinterList, matching entries by MAC
        /// address and pointing gThreadGetPrinterInfo_Index at the match. If any identity, address
        /// or port field differs, the stored entry is replaced by a copy carrying the new values
        /// and SNMP settings. The stored passcode fields and status are then copied back into
        /// iPrinter. An empty list gets the printer as entry 0. Example: if entry 1 has the same
        /// MAC but a new port, entry 1 is replaced and the index becomes 1.
        /// </summary>
        public void SyncSearchResultToGlobalPrintData(ref PRINT_SETTING iPrinter)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Start SyncSearchResultToGlobalPrintData");
            if (PrinterData.gPrinterList.Count() == 0)
            {
                PrinterData.AppendItem(iPrinter);
                gThreadGetPrinterInfo_Index = 0;
                // An empty list means the fetched printer becomes the only entry and the selected
                // one.
                return;
            }
            bool found = false;
            // The loop does not stop at a match, so if two entries share a MAC, the last one sets
            // the index.
            for (int i = 0; i < PrinterData.gPrinterList.Count(); i++)
            {
                PRINT_SETTING printer = PrinterData.gPrinterList[i];
                // A match needs equal MAC addresses and a non-empty stored one, so stored entries
                // without a MAC never match.
                if (!(printer.macAddress != iPrinter.macAddress) && printer.macAddress.Length != 0)
                {
                    found = true;
                    gThreadGetPrinterInfo_Index = i;
                    // Only identity, address and port fields trigger a replace. Differences in
                    // SNMP settings alone do not, but when a replace happens those settings are
                    // copied too.
                    if (printer.sysOID != iPrinter.sysOID || printer.sysDescr != iPrinter.sysDescr || printer.sysName != iPrinter.sysName || printer.sysLocation != iPrinter.sysLocation || printer.hrDeviceDescr != iPrinter.hrDeviceDescr || printer.ipv4Address != iPrinter.ipv4Address || printer.ipv6Address != iPrinter.ipv6Address || printer.port != iPrinter.port)
                    {
                        PRINT_SETTING updatedPrinter = printer.Clone();
                        updatedPrinter.sysOID = iPrinter.sysOID;
                        updatedPrinter.sysDescr = iPrinter.sysDescr;
                        updatedPrinter.sysName = iPrinter.sysName;
                        updatedPrinter.sysLocation = iPrinter.sysLocation;
                        updatedPrinter.hrDeviceDescr = iPrinter.hrDeviceDescr;
                        updatedPrinter.ipv4Address = iPrinter.ipv4Address;
                        updatedPrinter.ipv6Address = iPrinter.ipv6Address;
                        updatedPrinter.port = iPrinter.port;
                        // The model from the command line overrides the stored one only when it is
                        // given.
                        if (!string.IsNullOrEmpty(GetParameter.PrinterModel))
                        {
                            updatedPrinter.printerModel = GetParameter.PrinterModel;
                        }
                        updatedPrinter.mibCommunity = iPrinter.mibCommunity;
                        updatedPrinter.v3UserName = iPrinter.v3UserName;
                        updatedPrinter.v3AuthenticationPassWord = iPrinter.v3AuthenticationPassWord;
                        updatedPrinter.v3PrivacyPassWord = iPrinter.v3PrivacyPassWord;
                        updatedPrinter.v3AuthenticationAlgorithm = iPrinter.v3AuthenticationAlgorithm;
                        updatedPrinter.v3PrivacyAlgorithm = iPrinter.v3PrivacyAlgorithm;
                        PrinterData.Replace(updatedPrinter, i);
                        PrinterData.gPrinterSetting = updatedPrinter;
                        // The stored passcode fields are handed back to the caller so the fetched
                        // data carries the saved credentials. When a match needs no replace,
                        // nothing is copied back.
                        iPrinter.cert_bSavePass = updatedPrinter.cert_bSavePass;
                        iPrinter.cert_id = updatedPrinter.cert_id;
                        iPrinter.cert_pass = updatedPrinter.cert_pass;
                        iPrinter.status = updatedPrinter.status;
                    }
                }
            }
            if (!found)
            {
                // A printer with no match is appended as a new entry, and the index is left as it
                // was.
                PrinterData.AppendItem(iPrinter);
            }
        }

        /// <summary>
        /// Sends the chosen widget commands on a worker thread, with
        /// timer_InstallUninstallUpdateWidget watching for its end. It goes on only while Apply is
        /// enabled, which btnApply_ChangeStatus keeps true while at least one widget button is
        /// checked. The remember-passcode rule is applied first, and the whole printer tab is
        /// hidden behind the sending message.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": btnApply_Click");
            if (btnApply.Enabled)
            {
                RemoveIdPasscode(isRemember);
                displayControlWhileUpdateWidget(ControlStatus.hideAll);
                gThreadInstallUninstallUpdateWidget = new Thread(Thread_InstallUninstallUpdateWidget);
                gThreadInstallUninstallUpdateWidget.Start();
                timer_InstallUninstallUpdateWidget.Start();
            }
        }

        /// <summary>
        /// Command thread. It turns the checked widget buttons into a command list, writes that
        /// list to an operation command file, and sends the file to the selected printer, leaving
        /// the updated data in gThreadGetPrinterInfo_Data. The one failure it reports is a missing
        /// command file, as APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK. Returns for an invalid index or
        /// missing widget info leave the result as it was, so the tick handler treats the run as
        /// sent.
        /// </summary>
        private static void Thread_InstallUninstallUpdateWidget()
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": start Thread_InstallUninstallUpdateWidget ");
            // The index is copied into a local only for the range check; the later steps use the
            // shared printer data.
            int index = gThreadGetPrinterInfo_Index;
            if (index < 0 || index >= PrinterData.gPrinterList.Count())
            {
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " : ERROR with gThreadGetPrinterInfo_Index : " + gThreadGetPrinterInfo_Index);
            }
            else
            {
                // Without widget info there is nothing to send, and the thread ends without
                // setting a result.
                if (gThreadGetPrinterInfo_Data.currentPrinterInfo == null)
                {
                    return;
                }
                // The commands are built first because the file step reads the list just built.
                gThreadGetPrinterInfo_Data = getListCommand(gThreadGetPrinterInfo_Data);
                gThreadGetPrinterInfo_Data = createOperationCommandFile(gThreadGetPrinterInfo_Data);
                // A file missing after creation is the one failure checked here; sending is
                // skipped and the tick shows the error.
                if (!File.Exists(gThreadGetPrinterInfo_Data.operationCommandFilePath))
                {
                    gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK;
                }
                else
                {
                    // isUpdating is set on the data before it is sent.
                    gThreadGetPrinterInfo_Data.isUpdating = true;
                    gThreadGetPrinterInfo_Data = sendOperationCommandFileToPrinter(gThreadGetPrinterInfo_Data);
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": Finish Thread_InstallUninstallUpdateWidget ");
                }
            }
        }

        /// <summary>
        /// Runs once the command thread has ended and moves the controls to the waiting layout,
        /// where other printers can be browsed. A missing command file is reported instead of
        /// starting the poll. Otherwise the printer is recorded in dicUpdatingPrinter with its data
        /// and start time, and the printer is polled every 10 seconds.
        /// </summary>
        private void timer_InstallUninstallUpdateWidget_Tick(object sender, EventArgs e)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": start timer_InstallUninstallUpdateWidget_Tick ");
            if (gThreadInstallUninstallUpdateWidget != null && gThreadInstallUninstallUpdateWidget.IsAlive)
            {
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": gThreadInstallUninstallUpdateWidget is running");
                return;
            }
            gThreadInstallUninstallUpdateWidget = null;
            timer_InstallUninstallUpdateWidget.Stop();
            displayControlWhileUpdateWidget(ControlStatus.selectable);
            // FinishUpdate runs here only when the user confirms the message. The printer is not
            // added to dicUpdatingPrinter and polling does not start.
            if (gThreadInstallUninstallUpdateWidget_result == APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK)
            {
                DialogResult dialogResult = DisplayMessage(gThreadInstallUninstallUpdateWidget_result);
                if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                {
                    FinishUpdate();
                }
                return;
            }
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": add Printer index : " + gThreadGetPrinterInfo_Index + " to dicUpdatingPrinter");
            KeyValuePair<PRINT_SETTING, DateTime> value = new KeyValuePair<PRINT_SETTING, DateTime>(gThreadGetPrinterInfo_Data, DateTime.Now);
            // Dictionary.Add throws if this index is already recorded. A printer that is already
            // waiting is shown through ContinueUpdateWidget, which hides Apply.
            InstallUninstallUpdateWidgetData.dicUpdatingPrinter.Add(gThreadGetPrinterInfo_Index, value);
            // The tick counter restarts for each run; the start time stored in the dictionary is
            // the second limit.
            timeTick_waitRespond = 0;
            timer_printerRespondAfterUpdate.Interval = 10000;
            timer_printerRespondAfterUpdate.Start();
        }

        /// <summary>
        /// Polls the selected printer after widget commands were sent. Each tick adds its interval
        /// to timeTick_waitRespond and asks the printer for its state before and after the
        /// commands. Before the timeout, polling goes on until the reported update times differ by
        /// more than 2000 and a sysOID is reported. It then stops, refreshes the data, checks that
        /// sysOID and MAC are unchanged and that widget info came back, and calls FinishUpdate,
        /// passing STATUS_UPDATED only when all checks pass. On timeout it shows the error.
        /// </summary>
        private void timer_printerRespondAfterUpdate_Tick(object sender, EventArgs e)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": start timer_printerRespondAfterUpdate_Tick ");
            // Replaces the 3-second first interval that ContinueUpdateWidget may have set, so
            // later polls are 10 seconds apart and the counter adds 10000 on every tick; after
            // three polls it is 30000.
            timer_printerRespondAfterUpdate.Interval = 10000;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                timeTick_waitRespond += timer_printerRespondAfterUpdate.Interval;
                GetPrinterInfoAfterInstallUninstallUpdateWidget getPrinterInfoAfterInstallUninstallUpdateWidget = new GetPrinterInfoAfterInstallUninstallUpdateWidget();
                getPrinterInfoAfterInstallUninstallUpdateWidget.ProcessRequest(gThreadGetPrinterInfo_Data);
                CommandFile.UPDATE_STATUS nStatus = CommandFile.UPDATE_STATUS.STATUS_NORMAL;
                KeyValuePair<PRINT_SETTING, DateTime> value = default(KeyValuePair<PRINT_SETTING, DateTime>);
                // The start time comes from the entry recorded when the commands were sent, so the
                // elapsed-time limit keeps running while another printer is shown.
                InstallUninstallUpdateWidgetData.dicUpdatingPrinter.TryGetValue(gThreadGetPrinterInfo_Index, out value);
                if (!isPrinterUpdateWidgetTimeout(timeTick_waitRespond, value.Value))
                {
                    printerInfoBeforeUpdate = getPrinterInfoAfterInstallUninstallUpdateWidget.PrinterBeforeInstallUninstallUpdateWidget;
                    printerInfoAfterUpdate = getPrinterInfoAfterInstallUninstallUpdateWidget.PrinterAfterInstallUninstallUpdateWidget;
                    // Either condition keeps the timer running until the next 10-second tick.
                    if (compareTimeUpdate(printerInfoBeforeUpdate.timeUpdate, printerInfoAfterUpdate.timeUpdate) || printerInfoAfterUpdate.sysOID == string.Empty)
                    {
                        Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " : compareTimeUpdate return not success");
                        return;
                    }
                    Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " : Stop timer_printerRespondAfterUpdate");
                    timer_printerRespondAfterUpdate.Stop();
                    // Re-reads the refreshed printer through the data-file reader kept by the info
                    // fetch.
                    gThreadGetPrinterInfo_Data = printerInforFromFile.GetPrinterInfo(gThreadGetPrinterInfo_Data);
                    if (printerInfoBeforeUpdate.sysOID != printerInfoAfterUpdate.sysOID)
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER;
                        DisplayMessage(gThreadGetPrinterInfo_Result);
                    }
                    else if (printerInfoBeforeUpdate.macAddress != printerInfoAfterUpdate.macAddress)
                    {
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER;
                        DisplayMessage(gThreadGetPrinterInfo_Result);
                    }
                    else if (printerInfoAfterUpdate.currentPrinterInfo == null)
                    {
                        Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " : currentPrinterInfo NULL");
                        gThreadGetPrinterInfo_Result = APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET;
                        DisplayMessage(gThreadGetPrinterInfo_Result);
                        DisplayMessage(gThreadGetPrinterInfo_Result);
                    }
                    else
                    {
                        // Only this branch lets the redraw mark each widget's result; the other
                        // branches redraw the normal buttons.
                        nStatus = CommandFile.UPDATE_STATUS.STATUS_UPDATED;
                    }
                    FinishUpdate(nStatus);
                    return;
                }
                // Timed out: polling stops. If the user declines the message, the printer stays in
                // dicUpdatingPrinter and the controls stay in the waiting layout.
                timer_printerRespondAfterUpdate.Stop();
                Trace.WriteLine(MethodBase.GetCurrentMethod().Name + " :ERROR WHEN APPLY - TIMEOUT");
                gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET;
                DialogResult dialogResult = DisplayMessage(gThreadInstallUninstallUpdateWidget_result);
                if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
                {
                    FinishUpdate();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Returns true when either measure passes AppSetting.gAppSetting.installWidgetTimeout: the
        /// summed poll intervals, or the seconds since the commands were sent multiplied by ten.
        /// Example with a limit of 120000: at 10000 per poll, the 13th poll reaches 130000 and
        /// times out, unless the elapsed seconds times ten pass the limit first.
        /// </summary>
        private bool isPrinterUpdateWidgetTimeout(int nTimetick, DateTime timeStart)
        {
            if (nTimetick > AppSetting.gAppSetting.installWidgetTimeout)
            {
                return true;
            }
            if ((DateTime.Now - timeStart).TotalSeconds * 10.0 > (double)AppSetting.gAppSetting.installWidgetTimeout)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the printer tab for one of three phases. hideAll, used while commands are sent,
        /// locks navigation and hides the details and Apply behind the sending message. selectable,
        /// used while the printer is polled, unlocks navigation and the list but keeps the waiting
        /// message. showAll, used after finishing, shows everything with Apply disabled, since
        /// FinishUpdate has reset the checked count to zero.
        /// </summary>
        private void displayControlWhileUpdateWidget(ControlStatus nStatus)
        {
            switch (nStatus)
            {
                case ControlStatus.hideAll:
                    if (!GetParameter.StartByCommandLine)
                    {
                        DisableListPrinter(isDisable: true);
                    }
                    btn_DeletePrinter.Visible = false;
                    btn_AddPrinter.Enabled = false;
                    panel_FWInfo.Visible = false;
                    lblApp.Enabled = false;
                    lblPrinter.Enabled = false;
                    panel_WidgetMng.Visible = false;
                    btnApply.Enabled = false;
                    btnApply.Visible = false;
                    mPanel.AutoScroll = false;
                    label_InfoMessage.Visible = true;
                    label_InfoMessage.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_SEND_COMMAND");
                    break;
                case ControlStatus.selectable:
                    if (!GetParameter.StartByCommandLine)
                    {
                        DisableListPrinter(isDisable: false);
                    }
                    btn_AddPrinter.Enabled = true;
                    lblApp.Enabled = true;
                    lblPrinter.Enabled = true;
                    mPanel.AutoScroll = true;
                    label_InfoMessage.Visible = true;
                    label_InfoMessage.Text = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_WAIT_UPDATE_WIDGET");
                    break;
                case ControlStatus.showAll:
                    // Unlike the other two phases, this one calls DisableListPrinter in
                    // command-line mode too; it returns at once while no list has been built.
                    DisableListPrinter(isDisable: false);
                    btn_AddPrinter.Enabled = true;
                    lblApp.Enabled = true;
                    lblPrinter.Enabled = true;
                    mPanel.AutoScroll = true;
                    btn_DeletePrinter.Visible = true;
                    panel_FWInfo.Visible = true;
                    panel_WidgetMng.Visible = true;
                    btnApply.Visible = true;
                    btnApply.Enabled = false;
                    label_InfoMessage.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Builds the command list sent to the printer from each widget button's chosen action. In
        /// printer mode only uninstalls are possible, keyed by a new WidgetAppInfo that carries
        /// just the widget ID. In server mode, install, update and uninstall map to
        /// WOPS_CMD_INSTALL, WOPS_CMD_UPGRADE and WOPS_CMD_DELETE, keyed by the button's catalog
        /// entry; any other action adds nothing. Example: three buttons set to install, nothing and
        /// update give two commands.
        /// </summary>
        private static PRINT_SETTING getListCommand(PRINT_SETTING iprinter)
        {
            iprinter.listCommand = new Dictionary<WidgetAppInfo, CommandFile.E_WOPS_CMD>();
            foreach (WidgetManagementButton item in listWidgetWithButton)
            {
                if (wgMode == CommandFile.WIDGET_MODE.WIDGET_PRINTER)
                {
                    WidgetAppInfo widgetAppInfo = new WidgetAppInfo();
                    widgetAppInfo.ID = item.PRWGItem.ID;
                    if (item.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL)
                    {
                        iprinter.listCommand.Add(widgetAppInfo, CommandFile.E_WOPS_CMD.WOPS_CMD_DELETE);
                    }
                }
                else if (item.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL)
                {
                    iprinter.listCommand.Add(item.SVWGItem, CommandFile.E_WOPS_CMD.WOPS_CMD_DELETE);
                }
                else if (item.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_INSTALL)
                {
                    iprinter.listCommand.Add(item.SVWGItem, CommandFile.E_WOPS_CMD.WOPS_CMD_INSTALL);
                }
                else if (item.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_UPDATE)
                {
                    iprinter.listCommand.Add(item.SVWGItem, CommandFile.E_WOPS_CMD.WOPS_CMD_UPGRADE);
                }
            }
            return iprinter;
        }

        /// <summary>
        /// Writes the operation command file for the printer. The printer data is replaced by the
        /// processor's copy only when ProcessRequest succeeds. A failure or exception returns the
        /// input unchanged, so the caller's File.Exists check on operationCommandFilePath decides
        /// whether sending goes on.
        /// </summary>
        private static PRINT_SETTING createOperationCommandFile(PRINT_SETTING iprinter)
        {
            CreateInstallUninstallUpdateCommandFile createInstallUninstallUpdateCommandFile = new CreateInstallUninstallUpdateCommandFile();
            try
            {
                if (createInstallUninstallUpdateCommandFile.ProcessRequest(iprinter))
                {
                    iprinter = createInstallUninstallUpdateCommandFile.Printer;
                }
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
            return iprinter;
        }

        /// <summary>
        /// Sends the command file. As with file creation, the returned printer data is the sender's
        /// copy only when ProcessRequest reports success.
        /// </summary>
        private static PRINT_SETTING sendOperationCommandFileToPrinter(PRINT_SETTING iprinter)
        {
            SendWidgetToPrinter sendWidgetToPrinter = new SendWidgetToPrinter();
            if (sendWidgetToPrinter.ProcessRequest(iprinter))
            {
                iprinter = sendWidgetToPrinter.Printer;
            }
            return iprinter;
        }

        /// <summary>
        /// True when the two update times are within 2000 of each other, which the poll treats as
        /// no update yet. Example: 50000 and 51500 differ by 1500, so polling goes on; 50000 and
        /// 53000 differ by 3000, so the update is taken as done.
        /// </summary>
        private bool compareTimeUpdate(long timeBefore, long timeAfter)
        {
            if (Math.Abs(timeAfter - timeBefore) <= 2000)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses where the widget list comes from: the server catalog when one is loaded,
        /// otherwise the printer's own installed widgets, and sets wgMode to match. A printer with
        /// no sysOID or no widget info is skipped, leaving the mode and the dictionaries as they
        /// were.
        /// </summary>
        private void getListWidgetWithButton(PRINT_SETTING iprinter)
        {
            if (string.IsNullOrEmpty(iprinter.sysOID))
            {
                return;
            }
            PrinterInfo currentPrinterInfo = iprinter.currentPrinterInfo;
            if (currentPrinterInfo == null)
            {
                return;
            }
            if (WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog == null)
            {
                getListWidgetWithButtonFromPrinter(currentPrinterInfo);
                wgMode = CommandFile.WIDGET_MODE.WIDGET_PRINTER;
            }
            else
            {
                getListWidgetWithButtonFromServer(currentPrinterInfo);
                wgMode = CommandFile.WIDGET_MODE.WIDGET_SERVER;
            }
        }

        /// <summary>
        /// Printer mode: every installed, non-null widget gets an uninstall button. A duplicate key
        /// makes Add throw; that widget is logged and skipped.
        /// </summary>
        private void getListWidgetWithButtonFromPrinter(PrinterInfo wgPrinterInfo)
        {
            dicWidgetWithButtonFromPrinter = new Dictionary<Widget, CommandFile.DISPLAY_BUTTON>();
            foreach (Widget widget in wgPrinterInfo.Widget)
            {
                try
                {
                    if (widget != null)
                    {
                        dicWidgetWithButtonFromPrinter.Add(widget, CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL);
                    }
                }
                catch (Exception e)
                {
                    HandleExceptionHelper.ProcessException(e, "Error");
                }
            }
        }

        /// <summary>
        /// Server mode: picks one button type per catalog widget by comparing it with what is
        /// installed. Installed with a newer catalog version gives BUTTON_UPDATE if the printer
        /// framework is new enough, else BUTTON_UNINSTALL_MSG. Installed and not newer, or versions
        /// not parseable, gives BUTTON_UNINSTALL. Not installed gives BUTTON_INSTALL if the
        /// framework is new enough, else MESSAGE_UPDATE. Each entry has its own try, so one bad
        /// entry is logged and the others still get buttons.
        /// </summary>
        private void getListWidgetWithButtonFromServer(PrinterInfo wgPrinterInfo)
        {
            dicWidgetWithButtonFromServer = new Dictionary<WidgetCatalogInfo, CommandFile.DISPLAY_BUTTON>();
            WidgetAppInfo appInfo = null;
            bool isInstalled = false;
            bool canUpdate = false;
            bool needFWUpdate = false;
            bool canInstall = false;
            WidgetCatalogInfo widgetCatalogInfo = new WidgetCatalogInfo();
            Widget widgetInList = new Widget();
            foreach (WidgetCatalogInfo listWidgetCatalogInfo in WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo)
            {
                // The flags are reset for each entry so one widget's outcome does not carry over
                // to the next.
                isInstalled = false;
                canUpdate = false;
                canInstall = false;
                needFWUpdate = false;
                string sID = listWidgetCatalogInfo.ID;
                widgetInList = getWidgetInList(sID, wgPrinterInfo.Widget);
                try
                {
                    widgetCatalogInfo = listWidgetCatalogInfo;
                    if (listWidgetCatalogInfo.WidgetAppInfo != null)
                    {
                        appInfo = widgetCatalogInfo.WidgetAppInfo.WidgetAppInfo;
                        if (widgetInList != null)
                        {
                            isInstalled = true;
                            if (compareWidgetVersion(appInfo, widgetInList) == CommandFile.VERSION_COMPARE.VERSION_SUPPORT)
                            {
                                if (compareWidgetFrameWork(appInfo, wgPrinterInfo))
                                {
                                    canUpdate = true;
                                }
                                else
                                {
                                    canUpdate = false;
                                    needFWUpdate = true;
                                }
                            }
                            else
                            {
                                canUpdate = false;
                            }
                        }
                        else
                        {
                            isInstalled = false;
                            if (compareWidgetFrameWork(appInfo, wgPrinterInfo))
                            {
                                canInstall = true;
                            }
                            else
                            {
                                canInstall = false;
                            }
                        }
                    }
                    else
                    {
                        // An entry without app info gets an empty ID, which makes
                        // displayWidgetWithButtonFromServer give it an empty WidgetAppInfo and no
                        // state flags. With all flags false, it falls through to MESSAGE_UPDATE.
                        widgetCatalogInfo.ID = string.Empty;
                    }
                    if (isInstalled)
                    {
                        if (canUpdate)
                        {
                            dicWidgetWithButtonFromServer.Add(widgetCatalogInfo, CommandFile.DISPLAY_BUTTON.BUTTON_UPDATE);
                        }
                        else if (needFWUpdate)
                        {
                            dicWidgetWithButtonFromServer.Add(widgetCatalogInfo, CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG);
                        }
                        else
                        {
                            dicWidgetWithButtonFromServer.Add(widgetCatalogInfo, CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL);
                        }
                    }
                    else if (canInstall)
                    {
                        dicWidgetWithButtonFromServer.Add(widgetCatalogInfo, CommandFile.DISPLAY_BUTTON.BUTTON_INSTALL);
                    }
                    else
                    {
                        dicWidgetWithButtonFromServer.Add(widgetCatalogInfo, CommandFile.DISPLAY_BUTTON.MESSAGE_UPDATE);
                    }
                }
                catch (Exception e)
                {
                    HandleExceptionHelper.ProcessException(e, "Error");
                }
            }
        }

        /// <summary>
        /// Finds an installed widget by ID, ignoring surrounding white space on both sides. It
        /// returns the first match, and null means not installed.
        /// </summary>
        private Widget getWidgetInList(string sID, List<Widget> wgList)
        {
            Widget result = null;
            foreach (Widget wg in wgList)
            {
                if (wg.ID.Trim() == sID.Trim())
                {
                    return wg;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false if any of the six parts is not an integer. Otherwise the parts are compared
        /// from major down. Example: server 1.3.0 and printer 2.0.5 give true, because the major is
        /// higher.
        /// </summary>
        private bool compareWidgetFrameWork(WidgetAppInfo widgetServerInfo, PrinterInfo widgetPrinterInfo)
        {
            string serverMajor = widgetServerInfo.Framework.Major;
            string serverMinor = widgetServerInfo.Framework.Minor;
            string serverRevision = widgetServerInfo.Framework.Revision;
            string printerMajor = widgetPrinterInfo.DevicesInfo.Framework.Major;
            string printerMinor = widgetPrinterInfo.DevicesInfo.Framework.Minor;
            string printerRevision = widgetPrinterInfo.DevicesInfo.Framework.Revision;
            if (!int.TryParse(serverMajor, out var nServerMajor) || !int.TryParse(serverMinor, out var nServerMinor) || !int.TryParse(serverRevision, out var nServerRevision) || !int.TryParse(printerMajor, out var nPrinterMajor) || !int.TryParse(printerMinor, out var nPrinterMinor) || !int.TryParse(printerRevision, out var nPrinterRevision))
            {
                return false;
            }
            // An equal framework counts as enough: 2.0.5 against 2.0.5 reaches the revision test,
            // and 5 >= 5 gives true.
            if (nPrinterMajor > nServerMajor || (nPrinterMajor == nServerMajor && (nPrinterMinor > nServerMinor || (nPrinterMinor == nServerMinor && nPrinterRevision >= nServerRevision))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares a catalog version with an installed widget's version part by part, from major
        /// down. It returns VERSION_SUPPORT when the catalog is newer, VERSION_NOT_SUPPORT when it
        /// is older or any part is not an integer, and VERSION_EQUAL when all three parts match.
        /// Example: catalog 2.1.0 against installed 2.0.9 gives VERSION_SUPPORT at the minor part,
        /// before the revision is looked at.
        /// </summary>
        private CommandFile.VERSION_COMPARE compareWidgetVersion(WidgetAppInfo widgetServerInfo, Widget wg)
        {
            string serverMajor = widgetServerInfo.Version.Major;
            string serverMinor = widgetServerInfo.Version.Minor;
            string serverRevision = widgetServerInfo.Version.Revision;
            string widgetMajor = wg.Version.Major;
            string widgetMinor = wg.Version.Minor;
            string widgetRevision = wg.Version.Revision;
            if (!int.TryParse(serverMajor, out var nServerMajor) || !int.TryParse(serverMinor, out var nServerMinor) || !int.TryParse(serverRevision, out var nServerRevision) || !int.TryParse(widgetMajor, out var nWidgetMajor) || !int.TryParse(widgetMinor, out var nWidgetMinor) || !int.TryParse(widgetRevision, out var nWidgetRevision))
            {
                return CommandFile.VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }
            if (nServerMajor > nWidgetMajor)
            {
                return CommandFile.VERSION_COMPARE.VERSION_SUPPORT;
            }
            if (nServerMajor < nWidgetMajor)
            {
                return CommandFile.VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }
            if (nServerMinor > nWidgetMinor)
            {
                return CommandFile.VERSION_COMPARE.VERSION_SUPPORT;
            }
            if (nServerMinor < nWidgetMinor)
            {
                return CommandFile.VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }
            if (nServerRevision > nWidgetRevision)
            {
                return CommandFile.VERSION_COMPARE.VERSION_SUPPORT;
            }
            if (nServerRevision < nWidgetRevision)
            {
                return CommandFile.VERSION_COMPARE.VERSION_NOT_SUPPORT;
            }
            return CommandFile.VERSION_COMPARE.VERSION_EQUAL;
        }

        /// <summary>
        /// Redraws the widget area for the current wgMode. Clearing first removes every earlier
        /// button and also label_WidgetInfo, so WIDGET_NONE adds that label back with the no-info
        /// message.
        /// </summary>
        private void displayWidgetWithButton()
        {
            clearWidgetButton();
            switch (wgMode)
            {
                case CommandFile.WIDGET_MODE.WIDGET_NONE:
                    label_WidgetInfo.Text = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_GET_INFO_WIDGET");
                    label_WidgetInfo.Visible = true;
                    panel_WidgetMng.Controls.Add(label_WidgetInfo);
                    break;
                case CommandFile.WIDGET_MODE.WIDGET_PRINTER:
                    displayWidgetWithButtonFromPrinter();
                    break;
                case CommandFile.WIDGET_MODE.WIDGET_SERVER:
                    displayWidgetWithButtonFromServer();
                    break;
            }
        }

        /// <summary>
        /// Empties the widget area but keeps Apply and the title. It also empties
        /// listWidgetWithButton, so getListCommand sees only the buttons drawn next.
        /// </summary>
        private void clearWidgetButton()
        {
            panel_WidgetMng.Controls.Clear();
            panel_WidgetMng.Controls.Add(btnApply);
            panel_WidgetMng.Controls.Add(lblAppTitleWidget);
            listWidgetWithButton.Clear();
        }

        /// <summary>
        /// Lays out one button per installed widget below the title, in rows of
        /// AppSetting.NUM_MNGPANEL_COL. Button width is the panel width divided by the column
        /// count, less 4; a 778-pixel panel with 4 columns gives 190-pixel buttons. Each button
        /// starts at the previous one's right edge, and after every full row the next starts again
        /// at the left margin, 2 pixels lower. Buttons are added to the panel and hooked to Apply
        /// only after all are placed.
        /// </summary>
        private void displayWidgetWithButtonFromPrinter()
        {
            if (dicWidgetWithButtonFromPrinter.Count <= 0)
            {
                return;
            }
            int count = 1;
            int margin = 10;
            int width = panel_WidgetMng.Width;
            int buttonWidth = width / AppSetting.NUM_MNGPANEL_COL - 4;
            float scale = 0f;
            int topGap = 17;
            int posX = base.ClientRectangle.Left + margin;
            int posY = lblAppTitleWidget.Bottom + topGap;
            WidgetManagementButton widgetManagementButton = new WidgetManagementButton();
            foreach (KeyValuePair<Widget, CommandFile.DISPLAY_BUTTON> item in dicWidgetWithButtonFromPrinter)
            {
                try
                {
                    widgetManagementButton = new WidgetManagementButton();
                    // ShowOverviewEvent opens the overview dialog for the current printer through
                    // ShowOverview.
                    widgetManagementButton.ShowOverviewEvent += ShowOverview;
                    widgetManagementButton.widgetMode = wgMode;
                    widgetManagementButton.displayMode = CommandFile.DISPLAY_MODE.MODE_NORMAL;
                    if (!string.IsNullOrEmpty(item.Key.ID))
                    {
                        widgetManagementButton.PRWGItem = item.Key;
                    }
                    else
                    {
                        widgetManagementButton.PRWGItem = new Widget();
                    }
                    // Each button gets the full installed list, not only its own widget.
                    widgetManagementButton.InstalledWidget = gThreadGetPrinterInfo_Data.currentPrinterInfo.Widget;
                    if (scale == 0f)
                    {
                        // The scale comes once from the first button's natural width and is
                        // applied to all buttons, so every button gets the same size.
                        scale = (float)buttonWidth / (float)widgetManagementButton.GetWidgetWidth();
                    }
                    // Buttons with an empty ID get no result and no state flags.
                    if (!string.IsNullOrEmpty(item.Key.ID))
                    {
                        // A widget with a recorded result shows that result; otherwise it is
                        // marked as installed.
                        dicWidgetUpdateResult.TryGetValue(item.Key.ID.Trim(), out var value);
                        widgetManagementButton.UpdateResult = CommandFile.UPDATE_RESULT.PROCESS_NONE;
                        if (value != CommandFile.UPDATE_RESULT.PROCESS_NONE)
                        {
                            widgetManagementButton.UpdateResult = value;
                        }
                        if (value == CommandFile.UPDATE_RESULT.PROCESS_NONE)
                        {
                            widgetManagementButton.IsInstalled = true;
                            if (item.Value == CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG || item.Value == CommandFile.DISPLAY_BUTTON.MESSAGE_UPDATE)
                            {
                                widgetManagementButton.IsNeedFWUpdate = true;
                            }
                        }
                    }
                    widgetManagementButton.SetScale(scale);
                    widgetManagementButton.Location = new Point(posX, posY);
                    posX = widgetManagementButton.Right;
                    // count is the 1-based number of the button just placed, so with 4 columns the
                    // row wraps after buttons 4, 8 and so on.
                    if (count > 1 && count % AppSetting.NUM_MNGPANEL_COL == 0)
                    {
                        posX = base.ClientRectangle.Left + margin;
                        posY = widgetManagementButton.Bottom + 2;
                    }
                    listWidgetWithButton.Add(widgetManagementButton);
                    count++;
                }
                catch (Exception e)
                {
                    HandleExceptionHelper.ProcessException(e, "Error");
                }
            }
            try
            {
                foreach (WidgetManagementButton item2 in listWidgetWithButton)
                {
                    item2.ApplyChangeStatusEvent += btnApply_ChangeStatus;
                    panel_WidgetMng.Controls.Add(item2);
                }
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// Server-mode counterpart: lays out one button per catalog widget in the same grid, and
        /// turns the chosen button type into the IsInstalled, IsUpdateable and IsNeedFWUpdate
        /// flags. A result recorded from the last command run is shown on the button as well.
        /// </summary>
        private void displayWidgetWithButtonFromServer()
        {
            if (dicWidgetWithButtonFromServer.Count <= 0)
            {
                return;
            }
            int count = 1;
            int margin = 10;
            int width = panel_WidgetMng.Width;
            int buttonWidth = width / AppSetting.NUM_MNGPANEL_COL - 4;
            float scale = 0f;
            int topGap = 17;
            int bottomGap = 8;
            int posX = base.ClientRectangle.Left + margin;
            int posY = lblAppTitleWidget.Bottom + topGap;
            WidgetManagementButton widgetManagementButton = new WidgetManagementButton();
            foreach (KeyValuePair<WidgetCatalogInfo, CommandFile.DISPLAY_BUTTON> item in dicWidgetWithButtonFromServer)
            {
                try
                {
                    widgetManagementButton = new WidgetManagementButton();
                    widgetManagementButton.ShowOverviewEvent += ShowOverview;
                    widgetManagementButton.widgetMode = wgMode;
                    widgetManagementButton.displayMode = CommandFile.DISPLAY_MODE.MODE_NORMAL;
                    if (!string.IsNullOrEmpty(item.Key.ID))
                    {
                        widgetManagementButton.SVWGItem = item.Key.WidgetAppInfo.WidgetAppInfo;
                    }
                    else
                    {
                        widgetManagementButton.SVWGItem = new WidgetAppInfo();
                    }
                    widgetManagementButton.InstalledWidget = gThreadGetPrinterInfo_Data.currentPrinterInfo.Widget;
                    if (scale == 0f)
                    {
                        scale = (float)buttonWidth / (float)widgetManagementButton.GetWidgetWidth();
                    }
                    if (!string.IsNullOrEmpty(item.Key.ID))
                    {
                        dicWidgetUpdateResult.TryGetValue(item.Key.WidgetAppInfo.WidgetAppInfo.ID, out var value);
                        widgetManagementButton.UpdateResult = CommandFile.UPDATE_RESULT.PROCESS_NONE;
                        if (value != CommandFile.UPDATE_RESULT.PROCESS_NONE)
                        {
                            widgetManagementButton.UpdateResult = value;
                        }
                        // Flags per type: install sets none; uninstall sets installed only; update
                        // sets installed and updateable; uninstall-with-message sets installed and
                        // needs firmware; message-update sets needs firmware only.
                        if (item.Value == CommandFile.DISPLAY_BUTTON.BUTTON_INSTALL)
                        {
                            widgetManagementButton.IsInstalled = false;
                            widgetManagementButton.IsUpdateable = false;
                            widgetManagementButton.IsNeedFWUpdate = false;
                        }
                        if (item.Value == CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL)
                        {
                            widgetManagementButton.IsInstalled = true;
                            widgetManagementButton.IsUpdateable = false;
                            widgetManagementButton.IsNeedFWUpdate = false;
                        }
                        if (item.Value == CommandFile.DISPLAY_BUTTON.BUTTON_UPDATE)
                        {
                            widgetManagementButton.IsInstalled = true;
                            widgetManagementButton.IsUpdateable = true;
                            widgetManagementButton.IsNeedFWUpdate = false;
                        }
                        if (item.Value == CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL_MSG)
                        {
                            widgetManagementButton.IsInstalled = true;
                            widgetManagementButton.IsUpdateable = false;
                            widgetManagementButton.IsNeedFWUpdate = true;
                        }
                        if (item.Value == CommandFile.DISPLAY_BUTTON.MESSAGE_UPDATE)
                        {
                            widgetManagementButton.IsInstalled = false;
                            widgetManagementButton.IsUpdateable = false;
                            widgetManagementButton.IsNeedFWUpdate = true;
                        }
                    }
                    widgetManagementButton.SetScale(scale);
                    widgetManagementButton.Location = new Point(posX, posY);
                    posX = widgetManagementButton.Right;
                    if (count > 1 && count % AppSetting.NUM_MNGPANEL_COL == 0)
                    {
                        posX = base.ClientRectangle.Left + margin;
                        // margin - bottomGap is 10 - 8, so rows are spaced 2 pixels apart, as in
                        // printer mode.
                        posY = widgetManagementButton.Bottom + margin - bottomGap;
                    }
                    listWidgetWithButton.Add(widgetManagementButton);
                    count++;
                }
                catch (Exception e)
                {
                    HandleExceptionHelper.ProcessException(e, "Error");
                }
            }
            try
            {
                foreach (WidgetManagementButton item2 in listWidgetWithButton)
                {
                    item2.ApplyChangeStatusEvent += btnApply_ChangeStatus;
                    panel_WidgetMng.Controls.Add(item2);
                }
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// Ends a widget command run. It clears the checked count, the updating mark and the
        /// command-thread result, deletes the command file, restores the full printer tab and
        /// redraws the details. The printer's dicUpdatingPrinter entry is then removed. The
        /// per-widget results are cleared only after displayPrinterInfo has drawn them, so they
        /// appear once and not on the next redraw.
        /// </summary>
        private void FinishUpdate(CommandFile.UPDATE_STATUS nStatus = CommandFile.UPDATE_STATUS.STATUS_NORMAL)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + "start FinishUpdate with nStatus = " + nStatus);
            buttonCheckedCount = 0;
            gThreadGetPrinterInfo_Data.isUpdating = false;
            gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;
            if (File.Exists(gThreadGetPrinterInfo_Data.operationCommandFilePath))
            {
                File.Delete(gThreadGetPrinterInfo_Data.operationCommandFilePath);
            }
            displayControlWhileUpdateWidget(ControlStatus.showAll);
            displayPrinterInfo(nStatus);
            if (InstallUninstallUpdateWidgetData.dicUpdatingPrinter.ContainsKey(gThreadGetPrinterInfo_Index))
            {
                InstallUninstallUpdateWidgetData.dicUpdatingPrinter.Remove(gThreadGetPrinterInfo_Index);
            }
            if (dicWidgetUpdateResult.Count > 0)
            {
                dicWidgetUpdateResult.Clear();
            }
        }

        /// <summary>
        /// Works out each sent command's outcome from the printer's after-update widget list,
        /// records it by trimmed widget ID, then redraws. An install succeeded when the ID is now
        /// present, and an uninstall when it is absent. An upgrade succeeded when the same ID now
        /// has a version equal to the catalog one. The commands come from the list held by the
        /// before-update state. Example: an upgrade to 1.2.0 that leaves 1.1.0 installed is
        /// UPDATE_FAIL.
        /// </summary>
        private void displayWidgetAfterUpdate(PRINT_SETTING iprinter)
        {
            Trace.WriteLine(MethodBase.GetCurrentMethod().Name + ": start displayWidgetAfterUpdate");
            CommandFile.UPDATE_RESULT result = CommandFile.UPDATE_RESULT.PROCESS_NONE;
            string text = "";
            dicWidgetUpdateResult = new Dictionary<string, CommandFile.UPDATE_RESULT>();
            foreach (KeyValuePair<WidgetAppInfo, CommandFile.E_WOPS_CMD> listCommand in printerInfoBeforeUpdate.listCommand)
            {
                if (listCommand.Key == null)
                {
                    continue;
                }
                text = listCommand.Key.ID.Trim();
                if (listCommand.Value == CommandFile.E_WOPS_CMD.WOPS_CMD_INSTALL)
                {
                    result = CommandFile.UPDATE_RESULT.INSTALL_FAIL;
                    // With no widget info after the update, installs count as failed and
                    // uninstalls as succeeded.
                    if (iprinter.currentPrinterInfo != null)
                    {
                        foreach (Widget item in iprinter.currentPrinterInfo.Widget)
                        {
                            if (item.ID.Trim() == text)
                            {
                                result = CommandFile.UPDATE_RESULT.INSTALL_SUCCESS;
                            }
                        }
                    }
                }
                else if (listCommand.Value == CommandFile.E_WOPS_CMD.WOPS_CMD_DELETE)
                {
                    result = CommandFile.UPDATE_RESULT.UNINSTALL_SUCCESS;
                    if (iprinter.currentPrinterInfo != null)
                    {
                        foreach (Widget item in iprinter.currentPrinterInfo.Widget)
                        {
                            if (item.ID.Trim() == text.Trim())
                            {
                                result = CommandFile.UPDATE_RESULT.UNINSTALL_FAIL;
                                break;
                            }
                        }
                    }
                }
                else if (listCommand.Value == CommandFile.E_WOPS_CMD.WOPS_CMD_UPGRADE)
                {
                    result = CommandFile.UPDATE_RESULT.UPDATE_FAIL;
                    foreach (Widget item2 in iprinter.currentPrinterInfo.Widget)
                    {
                        if (listCommand.Key.ID == item2.ID && compareWidgetVersion(listCommand.Key, item2) == CommandFile.VERSION_COMPARE.VERSION_EQUAL)
                        {
                            result = CommandFile.UPDATE_RESULT.UPDATE_SUCCESS;
                        }
                    }
                }
                dicWidgetUpdateResult.Add(text, result);
            }
            displayWidgetWithButton();
        }

        /// <summary>
        /// When remember-passcode is unchecked but the current printer still has a saved passcode,
        /// stores a copy of the printer at the current index with ID, passcode and save flag
        /// cleared. Callers run it before changing the selection, so it acts on the printer being
        /// left. With no selection, nothing is written.
        /// </summary>
        private static void RemoveIdPasscode(bool isCheck)
        {
            if (!isCheck && gThreadGetPrinterInfo_Data.cert_bSavePass)
            {
                PRINT_SETTING printer = gThreadGetPrinterInfo_Data.Clone();
                printer.cert_id = string.Empty;
                printer.cert_pass = string.Empty;
                printer.cert_bSavePass = false;
                if (gThreadGetPrinterInfo_Index != -1)
                {
                    PrinterData.Replace(printer, gThreadGetPrinterInfo_Index);
                }
            }
        }

        /// <summary>
        /// Counts checked widget buttons from their change events, and Apply is enabled while the
        /// count is positive. Example: checking two buttons and unchecking one leaves 1, so Apply
        /// stays enabled.
        /// </summary>
        private void btnApply_ChangeStatus(bool btnChecked)
        {
            if (btnChecked)
            {
                buttonCheckedCount++;
            }
            else
            {
                buttonCheckedCount--;
            }
            if (buttonCheckedCount <= 0)
            {
                btnApply.Enabled = false;
            }
            else
            {
                btnApply.Enabled = true;
            }
        }

        private void chkBox_RememberPass_CheckedChanged(object sender, EventArgs e)
        {
            if (chkBox_RememberPass.Checked)
            {
                isRemember = true;
            }
            else
            {
                isRemember = false;
            }
        }

        /// <summary>
        /// Undoes any maximize by returning the window to normal size.
        /// </summary>
        private void Form_Resize(object sender, EventArgs e)
        {
            if (base.WindowState == FormWindowState.Maximized)
            {
                base.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Places the window at the left edge, centred vertically on the primary screen's work
        /// area; a 1040-pixel work area and a form 720 pixels high give y = 520 - 360 = 160. A
        /// failure to initialise the native library or to apply the start-up parameters shows a
        /// message and exits, since QuitApp ends the process. Settings are loaded only after the
        /// app data folder exists.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            Resize += Form_Resize;
            base.Location = new Point(0, Screen.PrimaryScreen.WorkingArea.Height / 2 - base.Height / 2);
            parrent = this;
            connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            try
            {
                NativeMethods.DllInit();
            }
            catch
            {
                DisplayMessage(APP_ERROR.APP_ERR_CAN_NOT_LOAD_DLL);
                QuitApp();
            }
            if (!Directory.Exists(AppSetting.gsAppDataFolder))
            {
                Directory.CreateDirectory(AppSetting.gsAppDataFolder);
            }
            PrinterData.InitSetting();
            PrinterData.Parent = this;
            bool initialized = PrinterData.InitSettingParameter();
            if (!initialized)
            {
                DisplayMessage(APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL);
                QuitApp();
            }
            ManagerFont.ApplyToControls(Controls);
            BaseDownloadChain.parrent = this;
        }

        /// <summary>
        /// Cleans up and ends the process with exit code 0. It releases the mutex and deletes the
        /// temporary folder and the printer setting file; the app setting files are deleted too
        /// unless file debugging is on. Then it applies the remember-passcode rule. ReleaseMutex
        /// throws if the calling thread does not own the mutex; the catch then skips the remaining
        /// steps, but Environment.Exit still runs.
        /// </summary>
        public static void QuitApp()
        {
            try
            {
                mutex.ReleaseMutex();
                if (Directory.Exists(AppSetting.gsTempAppDataFolder))
                {
                    Directory.Delete(AppSetting.gsTempAppDataFolder, recursive: true);
                }
                if (File.Exists(PrinterData.gPrinterSettingFile))
                {
                    File.Delete(PrinterData.gPrinterSettingFile);
                }
                if (!AppSetting.isFileDebug)
                {
                    if (File.Exists(AppSetting.gAppSettingFile))
                    {
                        File.Delete(AppSetting.gAppSettingFile);
                    }
                    if (File.Exists(AppSetting.gAppSettingPrinterIndenifire))
                    {
                        File.Delete(AppSetting.gAppSettingPrinterIndenifire);
                    }
                }
                RemoveIdPasscode(isRemember);
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Shows the localized message for an error code and returns the user's answer.
        /// APP_NO_ERROR returns at once, and codes with no branch show nothing. The answer is OK
        /// unless the branch takes it from the dialog, so only the confirmations and a few notices
        /// report what was pressed. An empty localized text falls back to the English text in the
        /// code. With quitApp true, the app ends after the message.
        /// </summary>
        public static DialogResult DisplayMessage(APP_ERROR err, bool quitApp = false)
        {
            DialogResult result = DialogResult.OK;
            if (err == APP_ERROR.APP_NO_ERROR)
            {
                return result;
            }
            gbDisplayMessageIsShowing = true;
            string localize;
            switch (err)
            {
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_DLL:
                    localize = Localize.GetLocalize("MSG_START_ERROR_FOUND_NOT_FILE");
                    // string.Format with an empty template gives an empty string, which the length
                    // check then replaces with the fallback.
                    localize = string.Format(localize, AppSetting.gAppSetting.printerName);
                    if (localize.Length == 0)
                    {
                        localize = "Cannot configure settings. Information incorrect.";
                    }
                    DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_SETTING:
                    localize = Localize.GetLocalize("MSG_START_ERROR_FOUND_NOT_FILE");
                    // The empty argument leaves a " - " separator behind, which Replace removes.
                    localize = string.Format(localize, "").Replace(" - ", "");
                    if (localize.Length == 0)
                    {
                        localize = "Cannot configure settings. Information incorrect.";
                    }
                    DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_CONNECT_SERVER:
                    localize = Localize.GetLocalize("MSG_START_CANNOT_ACCESS_SERVER");
                    if (localize.Length == 0)
                    {
                        localize = "Cannot connect to Repository server.";
                    }
                    DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    break;
                case APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET:
                    localize = Localize.GetLocalize("MSG_START_ERROR_NO_WIDGET");
                    if (localize.Length == 0)
                    {
                        localize = "Cannot load widget catalogue.";
                    }
                    DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    break;
                default:
                    if (err == APP_ERROR.APP_PRINTER_LIST_PRN_WIDGET_NOT_WORK)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_WIDGET_NOT_WORK");
                        if (localize.Length == 0)
                        {
                            localize = "Because was not able to access the Widget App file, was not possible to operate the Install / Update / Delete";
                        }
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_PRINTER_LIST_PRN_NOT_ACCESS_PRINTER)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_CANNOT_ACCESS_PRINTER");
                        if (localize.Length == 0)
                        {
                            localize = "Please check the status of the printer that could not connect to the printer";
                        }
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_PRINTER_LIST_ERROR_GET_STATUS_UPDATE_WIDGET)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_ERROR_GET_STATUS_UPDATE_WIDGET");
                        if (localize.Length == 0)
                        {
                            localize = "Not possible to get the update status of Widget App.";
                        }
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_DELETE_CONFIRM)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_REMOVE_PRINTER");
                        if (localize.Length == 0)
                        {
                            localize = "Are you sure you want to delete the printer?";
                        }
                        // btn_DeletePrinter_Click goes on only when this returns OK.
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OKCancelDefault, parrent);
                    }
                    else if (err == APP_ERROR.APP_ERR_UPDATER_ALREADY_START)
                    {
                        localize = Localize.GetLocalize("MSG_ERR_UPDATE_FIRMWARE_ALREADY");
                        if (localize.Length == 0)
                        {
                            localize = "Updating firmware for other printer...Please wait and try to update again later.";
                        }
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    }
                    else if (err == APP_ERROR.APP_ERR_WRITE_SETTING)
                    {
                        localize = Localize.GetLocalize("MSG_WRITE_ERROR");
                        if (localize.Length == 0)
                        {
                            localize = "Could not write to setting file.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_ERR_START_USING_PARAMS_FAIL)
                    {
                        localize = Localize.GetLocalize("MSG_START_USING_PARAMS_FAIL");
                        localize = string.Format(localize, GetParameter.PrinterName);
                        if (localize.Length == 0)
                        {
                            localize = "Fail to start App Manager from Command Promt.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    }
                    else if (err == APP_ERROR.MSG_FINISH_APP_MANAGER)
                    {
                        localize = Localize.GetLocalize("MSG_FINISH_APP_MANAGER");
                        localize = string.Format(localize, GetParameter.PrinterName);
                        if (localize.Length == 0)
                        {
                            localize = "Have a error, must close AppManager";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT)
                    {
                        localize = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_NOTFOUND_PRINTER");
                        if (localize.Length == 0)
                        {
                            localize = "Printer is not suppoted.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_ERR_ALREADY_START)
                    {
                        localize = Localize.GetLocalize("APP_ERR_ALREADY_START");
                        localize = string.Format(localize, GetParameter.PrinterName);
                        if (localize.Length == 0)
                        {
                            localize = "This application is already running.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK);
                    }
                    else if (err == APP_ERROR.APP_ERR_NO_PRINTER)
                    {
                        localize = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_NOTFOUND_PRINTER");
                        if (localize.Length == 0)
                        {
                            localize = "Printer not found.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_DISCONNECT)
                    {
                        localize = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_PERMISSION");
                        if (localize.Length == 0)
                        {
                            localize = "Printer is disconnected.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_ALREADY_ADD)
                    {
                        localize = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_REGISTER_ALREADY");
                        if (localize.Length == 0)
                        {
                            localize = "Printed was already registered.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_ERR_PRINTER_MAX)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_MAX");
                        if (localize.Length == 0)
                        {
                            localize = "Could not add more printer.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_ADDRESS_NG)
                    {
                        localize = Localize.GetLocalize("IDS_DLG_ADD_PRINTER_MSG_ERROR_INPUT_INCORRECT");
                        if (localize.Length == 0)
                        {
                            localize = "Printer address is invalid.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_LIST_PRN_DISCONNECT)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_CANNOT_ACCESS_PRINTER");
                        if (localize.Length == 0)
                        {
                            localize = "Printer is not found.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_LIST_DIFFERENCE_REGITER)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_ERROR_IP");
                        if (localize.Length == 0)
                        {
                            localize = "The target printer is different from the printer when registered.Check the IP Address.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_LIST_CONNECT_DIFFERENCE_REGITER)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_ERROR_IP");
                        if (localize.Length == 0)
                        {
                            localize = "You are trying to connect to a registered printer with a different IP address.Check the printer IP address entered during registration.";
                        }
                        DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OK, parrent);
                    }
                    else if (err == APP_ERROR.APP_MSG_PRINTER_LIST_PRN_SYSNAME_CHANGE)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_PRINTER_NAME_CHANGE");
                        if (localize.Length == 0)
                        {
                            localize = "Printer name was changed.";
                        }
                        // The name change is the only mismatch asked as OK/Cancel;
                        // timer_GetPrinterInfo_Tick accepts OK or Yes.
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OKCancelDefault, parrent);
                    }
                    else if (err == APP_ERROR.APP_PRINTER_LIST_PRN_NOT_INFO_WIDGET)
                    {
                        localize = Localize.GetLocalize("MSG_PRINTER_LIST_PRN_NOT_INFO_WIDGET");
                        if (localize.Length == 0)
                        {
                            localize = "Was not possible to get the information of the printer Widget.";
                        }
                        result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.UpdateCancel, parrent);
                    }
                    break;
                case APP_ERROR.APP_WRN_CONFIRM_END:
                    localize = Localize.GetLocalize("MSG_END_CONFIRM");
                    localize = string.Format(localize, GetParameter.PrinterName);
                    if (localize.Length == 0)
                    {
                        localize = "Are you sure you want to exit?";
                    }
                    // MainForm_FormClosing closes the window only when this returns OK.
                    result = DlgMessageBox.Show(localize, DlgMessageBox.enumMessageButton.OKCancelDefault, parrent);
                    break;
            }
            gbDisplayMessageIsShowing = false;
            // QuitApp ends the process after the dialog closes, so nothing is returned in that
            // case.
            if (quitApp)
            {
                QuitApp();
            }
            return result;
        }

        /// <summary>
        /// Prepares the window and starts loading. In GUI mode, a server check runs on a thread,
        /// and timer_CheckServer checks every 10 ms for it to end before loading the widget
        /// catalog. In command-line mode, the printer tab opens at once.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            InitLocalize();
            KeyPreview = true;
            pnApp.VerticalScroll.Enabled = false;
            pnApp.VerticalScroll.Visible = false;
            lblPrinter.Enabled = false;
            lb_Connecting.Visible = true;
            lb_Connecting.Text = Localize.GetLocalize("MSG_START_INFO_GET_WIDGET");
            btnApply.Enabled = false;
            // Toggling ShowInTaskbar recreates the window handle so that the form gets a taskbar
            // button. Under Mono the recreated handle raises Load again, which recurses until the
            // stack overflows, so there the form keeps the taskbar button it was created with.
            if (Type.GetType("Mono.Runtime") == null)
            {
                ShowInTaskbar = false;
                ShowInTaskbar = true;
            }
            Activate();
            if (!GetParameter.StartByCommandLine)
            {
                gThreadCheckServer = new Thread(CheckServer);
                gThreadCheckServer.Start();
                timer_CheckServer.Interval = 10;
                timer_CheckServer.Start();
            }
            else
            {
                PrinterListPanelLoad();
            }
        }

        /// <summary>
        /// Sets the title from the printer name in GUI mode, or from the command-line model
        /// otherwise, then lays out the tab labels. Printers sits 15 pixels to the right of Apps,
        /// and each underline is 14 pixels narrower than its label, inset by 7. With the designer
        /// sizes, Apps at x 94 and 85 wide ends at 179, so Printers moves to x 194, its underline
        /// to 201, and the Apps underline becomes 71 wide.
        /// </summary>
        private void InitLocalize()
        {
            string localize = Localize.GetLocalize("IDS_DLG_MAIN_TITLE");
            localize = ((!GetParameter.StartByCommandLine) ? string.Format(localize, AppSetting.gAppSetting.printerName) : string.Format(localize, GetParameter.PrinterModel));
            labelTitle.Text = localize;
            Text = localize;
            localize = Localize.GetLocalize("IDS_DLG_MAIN_PRINTER_LINK");
            lblPrinter.Text = localize;
            localize = Localize.GetLocalize("IDS_DLG_MAIN_APPS_TITLE");
            if (localize.Length > 0)
            {
                lblApp.Text = localize;
            }
            lblPrinter.Location = new Point(lblApp.Right + 15, lblPrinter.Location.Y);
            pnUnderlinePrinter.Location = new Point(lblPrinter.Location.X + 7, pnUnderlinePrinter.Location.Y);
            pnUnderlinerApp.Width = lblApp.Width - 14;
            pnUnderlinePrinter.Width = lblPrinter.Width - 14;
        }

        /// <summary>
        /// Closing asks for confirmation: anything but OK cancels the close, and OK ends the
        /// process through QuitApp. A minimized window is restored before the question is shown.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (base.WindowState == FormWindowState.Minimized)
            {
                base.WindowState = FormWindowState.Normal;
            }
            if (DialogResult.OK != DisplayMessage(APP_ERROR.APP_WRN_CONFIRM_END))
            {
                e.Cancel = true;
            }
            else
            {
                QuitApp();
            }
        }

        /// <summary>
        /// Escape closes the window, which goes through the confirmation in MainForm_FormClosing;
        /// the key is still passed on to the base handling.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Loads the widget catalog after the server check. A failed check shows an error, but
        /// loading still goes on. The thread runs the auto-update (GUI mode only) and then
        /// getWgAppInfo. timer_Connect is started first but cannot tick before the thread is
        /// assigned, because its ticks run on this UI thread, which is busy until this method
        /// returns.
        /// </summary>
        private void DisplayWidgets()
        {
            lb_Connecting.Enabled = true;
            labelTitle.Enabled = false;
            lblPrinter.Enabled = false;
            connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            try
            {
                if (!isServerConnected)
                {
                    connectToServer_Result = APP_ERROR.APP_ERR_CAN_NOT_CONNECT_SERVER;
                    DisplayMessage(connectToServer_Result);
                }
                timer_Connect.Interval = 10;
                timer_Connect.Start();
                // The thread fills listWidgetButtons through getWgAppInfo, and timer_Connect_Tick
                // moves those buttons onto the Apps tab.
                gThreadConnectToServer = new Thread(() =>
                {
                    if (!GetParameter.StartByCommandLine)
                    {
                        ProcessUpdate();
                    }
                    getWgAppInfo();
                });
                gThreadConnectToServer.Start();
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }

        /// <summary>
        /// Runs the auto-update on the UI thread through Invoke, but only when the server was
        /// reached and the call comes from another thread. Start and finish are logged in every
        /// case.
        /// </summary>
        private void ProcessUpdate()
        {
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateStartLogData());
            if (isServerConnected && InvokeRequired)
            {
                ActionUpdate method = delegate
                {
                    AutoUpdateHelper.ProcessUpdate(this);
                };
                Invoke(method);
            }
            Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.AutoUpdateFinishLogData());
        }

        /// <summary>
        /// Builds one widget button per catalog entry on the connect thread, filling columns of
        /// AppSetting.NUM_PANEL_ROW rows. Button height is the panel height less the scroll bar and
        /// 98 reserved pixels, split over the rows; with the designer's 514-pixel panel, a 16-pixel
        /// bar and 2 rows, each gets 200. The first button sits at x 97, that is -3 plus the 100
        /// offset. A missing catalog throws into the outer catch and leaves no buttons, so the
        /// result is APP_ERR_CAN_NOT_LOAD_WIDGET.
        /// </summary>
        private void getWgAppInfo()
        {
            connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            int count = 1;
            int height = pnApp.Height;
            int reservedHeight = 98;
            int buttonHeight = (height - pnApp.HorizontalScrollbarSize - reservedHeight) / AppSetting.NUM_PANEL_ROW;
            float scale = 0f;
            int posX = base.ClientRectangle.Left - 3;
            int posY = base.ClientRectangle.Top;
            int offsetX = 100;
            int gapY = 20;
            int shiftX = 80;
            try
            {
                Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.WidgetManagementStartLogData());
                foreach (WidgetCatalogInfo listWidgetCatalogInfo in WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo)
                {
                    try
                    {
                        WidgetButton widgetButton = new WidgetButton();
                        widgetButton.ShowOverviewEvent += ShowOverview;
                        if (listWidgetCatalogInfo.WidgetAppInfo != null)
                        {
                            widgetButton.WgItem = listWidgetCatalogInfo.WidgetAppInfo.WidgetAppInfo;
                            // An entry whose inner app info is null still gets a button, set to
                            // show empty info.
                            if (listWidgetCatalogInfo.WidgetAppInfo.WidgetAppInfo == null)
                            {
                                widgetButton.SetInfoEmpty();
                            }
                            if (scale == 0f)
                            {
                                scale = (float)buttonHeight / (float)widgetButton.GetWGBtnHeight();
                            }
                            widgetButton.displayMode = CommandFile.DISPLAY_MODE.MODE_NORMAL;
                            widgetButton.SetScale(scale);
                            // count is the 1-based number of this button. The last button of a
                            // column resets posY and moves posX, so the next column starts at that
                            // button's right edge plus 20 (posX is Right - 80, then 100 is added
                            // at placement).
                            if (count % AppSetting.NUM_PANEL_ROW == 0)
                            {
                                widgetButton.Location = new Point(posX + offsetX, posY);
                                posX = widgetButton.Right - shiftX;
                                posY = base.ClientRectangle.Top;
                            }
                            else
                            {
                                widgetButton.Location = new Point(posX + offsetX, posY);
                                posY = widgetButton.Bottom + gapY;
                            }
                        }
                        else
                        {
                            widgetButton.WgItem = new WidgetAppInfo();
                            if (scale == 0f)
                            {
                                scale = (float)buttonHeight / (float)widgetButton.GetWGBtnHeight();
                            }
                            widgetButton.displayMode = CommandFile.DISPLAY_MODE.MODE_NORMAL;
                            widgetButton.SetScale(scale);
                            if (count % AppSetting.NUM_PANEL_ROW == 0)
                            {
                                widgetButton.Location = new Point(posX + offsetX, posY);
                                posX = widgetButton.Right - shiftX;
                                posY = base.ClientRectangle.Top;
                            }
                            else
                            {
                                widgetButton.Location = new Point(posX + offsetX, posY);
                                posY = widgetButton.Bottom + gapY;
                            }
                        }
                        listWidgetButtons.Add(widgetButton);
                        count++;
                    }
                    catch (Exception e)
                    {
                        HandleExceptionHelper.ProcessException(e, "Error");
                    }
                }
                Trace.WriteLine(new ClonerMetro.Common.Logger.LogData.WidgetManagementFinishLogData());
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
            // An empty button list, from a missing catalog or an empty one, makes
            // timer_Connect_Tick show a notice instead of buttons.
            if (listWidgetButtons.Count == 0)
            {
                connectToServer_Result = APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET;
            }
            else
            {
                connectToServer_Result = APP_ERROR.APP_NO_ERROR;
            }
        }

        /// <summary>
        /// Runs once the connect thread has ended and moves its buttons onto the Apps tab, at most
        /// bMaxNum_SupportWidget of them; with a limit of 10 and 12 catalog entries, only the first
        /// 10 appear. If no buttons were built, a not-displayed notice replaces the connecting
        /// text. bnlLoadWidget is set first and cleared only if adding the buttons throws.
        /// </summary>
        private void timer_Connect_Tick(object sender, EventArgs e)
        {
            if (gThreadConnectToServer != null && gThreadConnectToServer.IsAlive)
            {
                return;
            }
            bnlLoadWidget = true;
            gThreadConnectToServer = null;
            timer_Connect.Stop();
            labelTitle.Enabled = true;
            lblPrinter.Enabled = true;
            lb_Connecting.Visible = false;
            if (connectToServer_Result == APP_ERROR.APP_ERR_CAN_NOT_LOAD_WIDGET)
            {
                lb_Connecting.Text = Localize.GetLocalize("MSG_NOT_DISPLAY_WIDGET");
                lb_Connecting.Visible = true;
                return;
            }
            try
            {
                int count = 1;
                foreach (WidgetButton listWidgetButton in listWidgetButtons)
                {
                    if (count > AppSetting.gAppSetting.bMaxNum_SupportWidget)
                    {
                        break;
                    }
                    pnApp.Controls.Add(listWidgetButton);
                    count++;
                }
            }
            catch (Exception e2)
            {
                bnlLoadWidget = false;
                HandleExceptionHelper.ProcessException(e2, "Error");
            }
        }

        /// <summary>
        /// Opens the non-blocking overview for a widget, for the currently fetched printer, at the
        /// main form's position, with the main form moving along with it.
        /// </summary>
        private void ShowOverview(string id)
        {
            PRINT_SETTING printer = gThreadGetPrinterInfo_Data;
            DlgAppOverView dlgAppOverView = new DlgAppOverView(printer);
            dlgAppOverView.SetWidgetId(id);
            dlgAppOverView.Location = base.Location;
            dlgAppOverView.MoveForm += MoveMainForm;
            dlgAppOverView.Owner = this;
            dlgAppOverView.Show();
            base.Location = dlgAppOverView.Location;
            Show();
        }

        private void MoveMainForm(Point point)
        {
            base.Location = point;
        }

        /// <summary>
        /// Server check thread: tests whether the widget catalog URL is reachable and stores the
        /// answer in isServerConnected.
        /// </summary>
        private void CheckServer()
        {
            CheckServerConnectionEnable checkServerConnectionEnable = new CheckServerConnectionEnable();
            isServerConnected = checkServerConnectionEnable.IsServerConnectionEnable(AppSetting.gAppSetting.urlWidgetCatalog);
        }

        /// <summary>
        /// The end of the check thread triggers DisplayWidgets, and the timer is stopped so it does
        /// not trigger again.
        /// </summary>
        private void timer_CheckServer_Tick(object sender, EventArgs e)
        {
            if (gThreadCheckServer == null || !gThreadCheckServer.IsAlive)
            {
                gThreadCheckServer = null;
                timer_CheckServer.Stop();
                DisplayWidgets();
            }
        }

        /// <summary>
        /// Shows the Apps tab, hides the printer tab, drops the printer list panel and clears the
        /// fetched printer data. In command-line mode, the catalog is loaded on the first visit
        /// only, through the same server check as the GUI start-up.
        /// </summary>
        private void lblApp_Click(object sender, EventArgs e)
        {
            gThreadGetPrinterInfo_Data = default(PRINT_SETTING);
            RemoveIdPasscode(isRemember);
            lblApp.ForeColor = Color.FromArgb(42, 172, 233);
            pnUnderlinerApp.Visible = true;
            lblPrinter.ForeColor = Color.FromArgb(68, 68, 68);
            pnUnderlinePrinter.Visible = false;
            pnPrinter.Visible = false;
            mPanel.Visible = false;
            pnApp.Visible = true;
            pnPrinter.Controls.Remove(pnPrinterList);
            mPanel.AutoScroll = false;
            if (GetParameter.StartByCommandLine && !bnlLoadWidget)
            {
                lblPrinter.Enabled = true;
                gThreadCheckServer = new Thread(CheckServer);
                gThreadCheckServer.Start();
                timer_CheckServer.Interval = 10;
                timer_CheckServer.Start();
            }
        }

        private void lblPrinter_Click(object sender, EventArgs e)
        {
            PrinterListPanelLoad();
        }

        /// <summary>
        /// Shows the printer tab in its empty state and forgets the worker threads and their
        /// results from earlier runs. In GUI mode the list is rebuilt with nothing selected; in
        /// command-line mode the single printer's details are fetched straight away.
        /// </summary>
        public void PrinterListPanelLoad()
        {
            lblPrinter.ForeColor = Color.FromArgb(42, 172, 233);
            pnUnderlinerApp.Visible = false;
            lblApp.ForeColor = Color.FromArgb(68, 68, 68);
            pnUnderlinePrinter.Visible = true;
            pnApp.Visible = false;
            pnPrinter.Visible = true;
            mPanel.Visible = true;
            mbNeedCloseConfirm = true;
            gThreadGetPrinterInfo = null;
            gThreadInstallUninstallUpdateWidget = null;
            gThreadGetPrinterInfo_Result = APP_ERROR.APP_NO_ERROR;
            gThreadInstallUninstallUpdateWidget_result = APP_ERROR.APP_NO_ERROR;
            DlgPrinterList_Load();
            if (pnPrinter.Controls.Contains(pnPrinterList))
            {
                pnPrinter.Controls.Remove(pnPrinterList);
            }
            if (!GetParameter.StartByCommandLine)
            {
                gThreadGetPrinterInfo_Index = -1;
                UpdatePrintList();
                return;
            }
            DisplayPrinterInfoFromCMD();
        }

        /// <summary>
        /// The keyboard hook is installed only while the form is active, and removed when the form
        /// loses focus or is disposed.
        /// </summary>
        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            KBHook.UnhookWindowsHookEx();
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            KBHook.SetWindowsHookEx();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            KBHook.UnhookWindowsHookEx();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: two tabs, pnApp and pnPrinter, each 1273 by 514 and placed almost at
        /// the same spot below the title. pnPrinter holds the printer list on its left and the
        /// detail panel mPanel to its right, which contains the firmware info, the widget area and
        /// the message label. None of the five timers gets an Interval here, so each starts at the
        /// WinForms default of 100 ms until code sets one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClonerMetro.MainForm));
            this.labelTitle = new System.Windows.Forms.Label();
            this.pnApp = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.lb_Connecting = new System.Windows.Forms.Label();
            this.pnPrinter = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.pnListPrinter = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.mPanel = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.btn_DeletePrinter = new System.Windows.Forms.Button();
            this.panel_FWInfo = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.chkBox_RememberPass = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.lb_FWver = new System.Windows.Forms.Label();
            this.lb_MacAdress = new System.Windows.Forms.Label();
            this.lb_IP = new System.Windows.Forms.Label();
            this.lb_PrinterName = new System.Windows.Forms.Label();
            this.panel_WidgetMng = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.label_WidgetInfo = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblAppTitleWidget = new System.Windows.Forms.Label();
            this.label_InfoMessage = new System.Windows.Forms.Label();
            this.btn_AddPrinter = new System.Windows.Forms.Button();
            this.lblApp = new System.Windows.Forms.Label();
            this.lblPrinter = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnUnderlinerApp = new System.Windows.Forms.Panel();
            this.pnUnderlinePrinter = new System.Windows.Forms.Panel();
            this.timer_Connect = new System.Windows.Forms.Timer(this.components);
            this.timer_CheckServer = new System.Windows.Forms.Timer(this.components);
            this.timer_GetPrinterInfo = new System.Windows.Forms.Timer(this.components);
            this.timer_InstallUninstallUpdateWidget = new System.Windows.Forms.Timer(this.components);
            this.timer_printerRespondAfterUpdate = new System.Windows.Forms.Timer(this.components);
            this.pnApp.SuspendLayout();
            this.pnPrinter.SuspendLayout();
            this.mPanel.SuspendLayout();
            this.panel_FWInfo.SuspendLayout();
            this.panel_WidgetMng.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.labelTitle.Location = new System.Drawing.Point(90, 49);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(626, 55);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "App Manager - Torritix 2665dnf";
            // 
            // pnApp
            // 
            this.pnApp.AutoScroll = true;
            this.pnApp.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnApp.BorderSize = 0;
            this.pnApp.Controls.Add(this.lb_Connecting);
            this.pnApp.CustomBackground = false;
            this.pnApp.HorizontalScrollbar = true;
            this.pnApp.HorizontalScrollbarBarColor = true;
            this.pnApp.HorizontalScrollbarHighlightOnWheel = false;
            this.pnApp.HorizontalScrollbarSize = 16;
            this.pnApp.IsBorder = false;
            this.pnApp.Location = new System.Drawing.Point(3, 200);
            this.pnApp.Name = "pnApp";
            this.pnApp.Size = new System.Drawing.Size(1273, 514);
            this.pnApp.Style = ClonerMetro.MetroColorStyle.Blue;
            this.pnApp.StyleManager = null;
            this.pnApp.TabIndex = 4;
            this.pnApp.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.pnApp.VerticalScrollbar = false;
            this.pnApp.VerticalScrollbarBarColor = true;
            this.pnApp.VerticalScrollbarHighlightOnWheel = false;
            this.pnApp.VerticalScrollbarSize = 10;
            // 
            // lb_Connecting
            // 
            this.lb_Connecting.AutoSize = true;
            this.lb_Connecting.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_Connecting.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_Connecting.Location = new System.Drawing.Point(520, 150);
            this.lb_Connecting.Name = "lb_Connecting";
            this.lb_Connecting.Size = new System.Drawing.Size(79, 17);
            this.lb_Connecting.TabIndex = 2;
            this.lb_Connecting.Text = "Connecting";
            // 
            // pnPrinter
            // 
            this.pnPrinter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnPrinter.BorderSize = 0;
            this.pnPrinter.Controls.Add(this.pnListPrinter);
            this.pnPrinter.Controls.Add(this.mPanel);
            this.pnPrinter.Controls.Add(this.btn_AddPrinter);
            this.pnPrinter.CustomBackground = false;
            this.pnPrinter.HorizontalScrollbar = false;
            this.pnPrinter.HorizontalScrollbarBarColor = true;
            this.pnPrinter.HorizontalScrollbarHighlightOnWheel = false;
            this.pnPrinter.HorizontalScrollbarSize = 10;
            this.pnPrinter.IsBorder = false;
            this.pnPrinter.Location = new System.Drawing.Point(3, 197);
            this.pnPrinter.Name = "pnPrinter";
            this.pnPrinter.Size = new System.Drawing.Size(1273, 514);
            this.pnPrinter.Style = ClonerMetro.MetroColorStyle.Blue;
            this.pnPrinter.StyleManager = null;
            this.pnPrinter.TabIndex = 8;
            this.pnPrinter.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.pnPrinter.VerticalScrollbar = false;
            this.pnPrinter.VerticalScrollbarBarColor = true;
            this.pnPrinter.VerticalScrollbarHighlightOnWheel = false;
            this.pnPrinter.VerticalScrollbarSize = 10;
            this.pnPrinter.Visible = false;
            // 
            // pnListPrinter
            // 
            this.pnListPrinter.AutoScroll = true;
            this.pnListPrinter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnListPrinter.BorderSize = 0;
            this.pnListPrinter.CustomBackground = false;
            this.pnListPrinter.HorizontalScrollbar = false;
            this.pnListPrinter.HorizontalScrollbarBarColor = true;
            this.pnListPrinter.HorizontalScrollbarHighlightOnWheel = false;
            this.pnListPrinter.HorizontalScrollbarSize = 10;
            this.pnListPrinter.IsBorder = false;
            this.pnListPrinter.Location = new System.Drawing.Point(77, 3);
            this.pnListPrinter.Name = "pnListPrinter";
            this.pnListPrinter.Size = new System.Drawing.Size(350, 420);
            this.pnListPrinter.Style = ClonerMetro.MetroColorStyle.Blue;
            this.pnListPrinter.StyleManager = null;
            this.pnListPrinter.TabIndex = 15;
            this.pnListPrinter.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.pnListPrinter.VerticalScrollbar = true;
            this.pnListPrinter.VerticalScrollbarBarColor = true;
            this.pnListPrinter.VerticalScrollbarHighlightOnWheel = false;
            this.pnListPrinter.VerticalScrollbarSize = 16;
            // 
            // mPanel
            // 
            this.mPanel.AutoScroll = true;
            this.mPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.mPanel.BorderSize = 0;
            this.mPanel.Controls.Add(this.btn_DeletePrinter);
            this.mPanel.Controls.Add(this.panel_FWInfo);
            this.mPanel.Controls.Add(this.panel_WidgetMng);
            this.mPanel.Controls.Add(this.label_InfoMessage);
            this.mPanel.CustomBackground = false;
            this.mPanel.HorizontalScrollbar = false;
            this.mPanel.HorizontalScrollbarBarColor = true;
            this.mPanel.HorizontalScrollbarHighlightOnWheel = false;
            this.mPanel.HorizontalScrollbarSize = 10;
            this.mPanel.IsBorder = false;
            this.mPanel.Location = new System.Drawing.Point(447, 3);
            this.mPanel.Name = "mPanel";
            this.mPanel.Size = new System.Drawing.Size(800, 490);
            this.mPanel.Style = ClonerMetro.MetroColorStyle.Blue;
            this.mPanel.StyleManager = null;
            this.mPanel.TabIndex = 3;
            this.mPanel.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.mPanel.VerticalScrollbar = true;
            this.mPanel.VerticalScrollbarBarColor = true;
            this.mPanel.VerticalScrollbarHighlightOnWheel = false;
            this.mPanel.VerticalScrollbarSize = 16;
            this.mPanel.Visible = false;
            // 
            // btn_DeletePrinter
            // 
            this.btn_DeletePrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btn_DeletePrinter.FlatAppearance.BorderSize = 0;
            this.btn_DeletePrinter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DeletePrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_DeletePrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btn_DeletePrinter.Location = new System.Drawing.Point(615, 2);
            this.btn_DeletePrinter.Name = "btn_DeletePrinter";
            this.btn_DeletePrinter.Size = new System.Drawing.Size(125, 42);
            this.btn_DeletePrinter.TabIndex = 7;
            this.btn_DeletePrinter.Text = "Remove Printer";
            this.btn_DeletePrinter.UseVisualStyleBackColor = false;
            this.btn_DeletePrinter.Click += new System.EventHandler(this.btn_DeletePrinter_Click);
            // 
            // panel_FWInfo
            // 
            this.panel_FWInfo.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel_FWInfo.BorderSize = 0;
            this.panel_FWInfo.Controls.Add(this.chkBox_RememberPass);
            this.panel_FWInfo.Controls.Add(this.lb_FWver);
            this.panel_FWInfo.Controls.Add(this.lb_MacAdress);
            this.panel_FWInfo.Controls.Add(this.lb_IP);
            this.panel_FWInfo.Controls.Add(this.lb_PrinterName);
            this.panel_FWInfo.CustomBackground = false;
            this.panel_FWInfo.HorizontalScrollbar = false;
            this.panel_FWInfo.HorizontalScrollbarBarColor = true;
            this.panel_FWInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.panel_FWInfo.HorizontalScrollbarSize = 10;
            this.panel_FWInfo.IsBorder = false;
            this.panel_FWInfo.Location = new System.Drawing.Point(0, 1);
            this.panel_FWInfo.Name = "panel_FWInfo";
            this.panel_FWInfo.Size = new System.Drawing.Size(778, 133);
            this.panel_FWInfo.Style = ClonerMetro.MetroColorStyle.Blue;
            this.panel_FWInfo.StyleManager = null;
            this.panel_FWInfo.TabIndex = 2;
            this.panel_FWInfo.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.panel_FWInfo.VerticalScrollbar = false;
            this.panel_FWInfo.VerticalScrollbarBarColor = true;
            this.panel_FWInfo.VerticalScrollbarHighlightOnWheel = false;
            this.panel_FWInfo.VerticalScrollbarSize = 10;
            // 
            // chkBox_RememberPass
            // 
            this.chkBox_RememberPass.AutoSize = true;
            this.chkBox_RememberPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBox_RememberPass.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.chkBox_RememberPass.Location = new System.Drawing.Point(10, 106);
            this.chkBox_RememberPass.Name = "chkBox_RememberPass";
            this.chkBox_RememberPass.Size = new System.Drawing.Size(158, 23);
            this.chkBox_RememberPass.TabIndex = 9;
            this.chkBox_RememberPass.Text = "Remember passcode";
            this.chkBox_RememberPass.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.Normal;
            this.chkBox_RememberPass.UseVisualStyleBackColor = true;
            this.chkBox_RememberPass.CheckedChanged += new System.EventHandler(this.chkBox_RememberPass_CheckedChanged);
            // 
            // lb_FWver
            // 
            this.lb_FWver.AutoSize = true;
            this.lb_FWver.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_FWver.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_FWver.Location = new System.Drawing.Point(6, 75);
            this.lb_FWver.Name = "lb_FWver";
            this.lb_FWver.Size = new System.Drawing.Size(129, 17);
            this.lb_FWver.TabIndex = 5;
            this.lb_FWver.Text = "[Firmware Version:]";
            // 
            // lb_MacAdress
            // 
            this.lb_MacAdress.AutoSize = true;
            this.lb_MacAdress.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_MacAdress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_MacAdress.Location = new System.Drawing.Point(6, 55);
            this.lb_MacAdress.Name = "lb_MacAdress";
            this.lb_MacAdress.Size = new System.Drawing.Size(80, 17);
            this.lb_MacAdress.TabIndex = 4;
            this.lb_MacAdress.Text = "[Decription]";
            // 
            // lb_IP
            // 
            this.lb_IP.AutoSize = true;
            this.lb_IP.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_IP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.lb_IP.Location = new System.Drawing.Point(6, 35);
            this.lb_IP.Name = "lb_IP";
            this.lb_IP.Size = new System.Drawing.Size(81, 17);
            this.lb_IP.TabIndex = 3;
            this.lb_IP.Text = "[IP Adrress]";
            // 
            // lb_PrinterName
            // 
            this.lb_PrinterName.AutoSize = true;
            this.lb_PrinterName.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_PrinterName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_PrinterName.Location = new System.Drawing.Point(3, 4);
            this.lb_PrinterName.Name = "lb_PrinterName";
            this.lb_PrinterName.Size = new System.Drawing.Size(169, 29);
            this.lb_PrinterName.TabIndex = 2;
            this.lb_PrinterName.Text = "[Printer Name]";
            // 
            // panel_WidgetMng
            // 
            this.panel_WidgetMng.AutoSize = true;
            this.panel_WidgetMng.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel_WidgetMng.BorderSize = 0;
            this.panel_WidgetMng.Controls.Add(this.label_WidgetInfo);
            this.panel_WidgetMng.Controls.Add(this.btnApply);
            this.panel_WidgetMng.Controls.Add(this.lblAppTitleWidget);
            this.panel_WidgetMng.CustomBackground = false;
            this.panel_WidgetMng.HorizontalScrollbar = false;
            this.panel_WidgetMng.HorizontalScrollbarBarColor = true;
            this.panel_WidgetMng.HorizontalScrollbarHighlightOnWheel = false;
            this.panel_WidgetMng.HorizontalScrollbarSize = 10;
            this.panel_WidgetMng.IsBorder = false;
            this.panel_WidgetMng.Location = new System.Drawing.Point(0, 136);
            this.panel_WidgetMng.Name = "panel_WidgetMng";
            this.panel_WidgetMng.Size = new System.Drawing.Size(778, 203);
            this.panel_WidgetMng.Style = ClonerMetro.MetroColorStyle.Blue;
            this.panel_WidgetMng.StyleManager = null;
            this.panel_WidgetMng.TabIndex = 3;
            this.panel_WidgetMng.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.panel_WidgetMng.VerticalScrollbar = false;
            this.panel_WidgetMng.VerticalScrollbarBarColor = true;
            this.panel_WidgetMng.VerticalScrollbarHighlightOnWheel = false;
            this.panel_WidgetMng.VerticalScrollbarSize = 10;
            // 
            // label_WidgetInfo
            // 
            this.label_WidgetInfo.AutoSize = true;
            this.label_WidgetInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_WidgetInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.label_WidgetInfo.Location = new System.Drawing.Point(6, 69);
            this.label_WidgetInfo.Name = "label_WidgetInfo";
            this.label_WidgetInfo.Size = new System.Drawing.Size(113, 17);
            this.label_WidgetInfo.TabIndex = 13;
            this.label_WidgetInfo.Text = "label_WidgetInfo";
            this.label_WidgetInfo.Visible = false;
            // 
            // btnApply
            // 
            this.btnApply.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btnApply.FlatAppearance.BorderSize = 0;
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btnApply.Location = new System.Drawing.Point(615, 4);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(125, 42);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = false;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // lblAppTitleWidget
            // 
            this.lblAppTitleWidget.AutoSize = true;
            this.lblAppTitleWidget.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppTitleWidget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblAppTitleWidget.Location = new System.Drawing.Point(5, 9);
            this.lblAppTitleWidget.Margin = new System.Windows.Forms.Padding(0);
            this.lblAppTitleWidget.Name = "lblAppTitleWidget";
            this.lblAppTitleWidget.Size = new System.Drawing.Size(68, 29);
            this.lblAppTitleWidget.TabIndex = 3;
            this.lblAppTitleWidget.Text = "Apps";
            // 
            // label_InfoMessage
            // 
            this.label_InfoMessage.AutoEllipsis = true;
            this.label_InfoMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InfoMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.label_InfoMessage.Location = new System.Drawing.Point(100, 150);
            this.label_InfoMessage.Name = "label_InfoMessage";
            this.label_InfoMessage.Size = new System.Drawing.Size(600, 200);
            this.label_InfoMessage.TabIndex = 9;
            this.label_InfoMessage.Text = "label_InfoMessage";
            this.label_InfoMessage.Visible = false;
            // 
            // btn_AddPrinter
            // 
            this.btn_AddPrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
            this.btn_AddPrinter.FlatAppearance.BorderSize = 0;
            this.btn_AddPrinter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_AddPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_AddPrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.btn_AddPrinter.Location = new System.Drawing.Point(97, 453);
            this.btn_AddPrinter.Name = "btn_AddPrinter";
            this.btn_AddPrinter.Size = new System.Drawing.Size(125, 42);
            this.btn_AddPrinter.TabIndex = 3;
            this.btn_AddPrinter.Text = "Add Printer";
            this.btn_AddPrinter.UseVisualStyleBackColor = false;
            this.btn_AddPrinter.Click += new System.EventHandler(this.btn_AddPrinter_Click);
            // 
            // lblApp
            // 
            this.lblApp.AutoSize = true;
            this.lblApp.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblApp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.lblApp.Location = new System.Drawing.Point(94, 123);
            this.lblApp.Name = "lblApp";
            this.lblApp.Size = new System.Drawing.Size(85, 36);
            this.lblApp.TabIndex = 9;
            this.lblApp.Text = "Apps";
            this.lblApp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblApp.Click += new System.EventHandler(this.lblApp_Click);
            // 
            // lblPrinter
            // 
            this.lblPrinter.AutoSize = true;
            this.lblPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrinter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblPrinter.Location = new System.Drawing.Point(193, 123);
            this.lblPrinter.Name = "lblPrinter";
            this.lblPrinter.Size = new System.Drawing.Size(118, 36);
            this.lblPrinter.TabIndex = 10;
            this.lblPrinter.Text = "Printers";
            this.lblPrinter.Click += new System.EventHandler(this.lblPrinter_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.panel1.Location = new System.Drawing.Point(100, 172);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(520, 3);
            this.panel1.TabIndex = 11;
            // 
            // pnUnderlinerApp
            // 
            this.pnUnderlinerApp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.pnUnderlinerApp.Location = new System.Drawing.Point(100, 172);
            this.pnUnderlinerApp.Name = "pnUnderlinerApp";
            this.pnUnderlinerApp.Size = new System.Drawing.Size(70, 3);
            this.pnUnderlinerApp.TabIndex = 12;
            // 
            // pnUnderlinePrinter
            // 
            this.pnUnderlinePrinter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.pnUnderlinePrinter.Location = new System.Drawing.Point(200, 172);
            this.pnUnderlinePrinter.Name = "pnUnderlinePrinter";
            this.pnUnderlinePrinter.Size = new System.Drawing.Size(105, 3);
            this.pnUnderlinePrinter.TabIndex = 13;
            this.pnUnderlinePrinter.Visible = false;
            // 
            // timer_Connect
            // 
            this.timer_Connect.Tick += new System.EventHandler(this.timer_Connect_Tick);
            // 
            // timer_CheckServer
            // 
            this.timer_CheckServer.Tick += new System.EventHandler(this.timer_CheckServer_Tick);
            // 
            // timer_GetPrinterInfo
            // 
            this.timer_GetPrinterInfo.Tick += new System.EventHandler(this.timer_GetPrinterInfo_Tick);
            // 
            // timer_InstallUninstallUpdateWidget
            // 
            this.timer_InstallUninstallUpdateWidget.Tick += new System.EventHandler(this.timer_InstallUninstallUpdateWidget_Tick);
            // 
            // timer_printerRespondAfterUpdate
            // 
            this.timer_printerRespondAfterUpdate.Tick += new System.EventHandler(this.timer_printerRespondAfterUpdate_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.pnUnderlinePrinter);
            this.Controls.Add(this.pnUnderlinerApp);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblPrinter);
            this.Controls.Add(this.lblApp);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pnPrinter);
            this.Controls.Add(this.pnApp);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = ClonerMetro.MetroControlManagement.Forms.ShadowType.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.pnApp.ResumeLayout(false);
            this.pnApp.PerformLayout();
            this.pnPrinter.ResumeLayout(false);
            this.mPanel.ResumeLayout(false);
            this.mPanel.PerformLayout();
            this.panel_FWInfo.ResumeLayout(false);
            this.panel_FWInfo.PerformLayout();
            this.panel_WidgetMng.ResumeLayout(false);
            this.panel_WidgetMng.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
