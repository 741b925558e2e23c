/*
 * Drives one tile in the widget lists: it shows a widget's icon and name, lets the user mark the
 * widget for install, uninstall or update, and shows the outcome after an operation. The owner
 * sets widgetMode, the item (PRWGItem for printer tiles, SVWGItem for server tiles),
 * InstalledWidget and the IsInstalled, IsUpdateable, IsNeedFWUpdate and UpdateResult values. It
 * then calls SetScale, which goes through SetButton to the builder for that mode. The two
 * checkboxes share bButtonChecked and cmdAction: ticking one records the pending action, raises
 * ApplyChangeStatusEvent and disables the other box until it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommandFile = ClonerMetro.Common.CommandFile;
using JSon = ClonerMetro.Common.JSon;
using ClonerMetro.Common;

namespace ClonerMetro.PrinterListControl
{ 
    #region Class WidgetManagementButton
    public partial class WidgetManagementButton : UserControl
    {
        /// <summary>
        /// Only BUTTON_SHOW_ONLY is tested, in picBox_MouseUp, to decide whether a click opens the
        /// overview.
        /// </summary>
        public CommandFile.DISPLAY_MODE displayMode;
        /// <summary>
        /// Copied from the item's ID when a builder runs with a non-null ID, and passed to
        /// ShowOverviewEvent; it stays null until then.
        /// </summary>
        private string id;
        /// <summary>
        /// Pending action chosen through the checkboxes, toggled by the CheckedChanged handlers
        /// between BUTTON_NONE and install, uninstall or update; it is public so the choice can be
        /// read from outside.
        /// </summary>
        public CommandFile.DISPLAY_BUTTON cmdAction;
        /// <summary>
        /// Selects which builder SetButton runs; it defaults to the server layout, so printer tiles
        /// must set WIDGET_PRINTER before SetScale is called.
        /// </summary>
        public CommandFile.WIDGET_MODE widgetMode = CommandFile.WIDGET_MODE.WIDGET_SERVER;
        public delegate void ShowOverviewEventHandler(string id);
        /// <summary>
        /// Both events are raised without a null check, so a handler must be attached before the
        /// user clicks or ticks, or the raise throws NullReferenceException.
        /// </summary>
        public event ShowOverviewEventHandler ShowOverviewEvent;
        public delegate void BtnApply_ChangeStatusEventHandler(bool statusChecked);
        public event BtnApply_ChangeStatusEventHandler ApplyChangeStatusEvent;

        private JSon.WidgetAppInfo svWidgetItem;
        private JSon.Widget prWidgetItem;
        /// <summary>
        /// Widgets already installed on the machine; the builders search it by ID to decide whether
        /// the tile offers uninstall, and a null list just skips that search.
        /// </summary>
        private List<JSon.Widget> installedWidget = new List<JSon.Widget>();
        private bool bIsUpdateable;
        private bool bIsInstalled;
        private bool bNeedFWUpdate;
        /// <summary>
        /// Flipped by both checkbox handlers, so it follows whether a tick is pending on either
        /// box; its new value is what ApplyChangeStatusEvent reports.
        /// </summary>
        private bool bButtonChecked;
        /// <summary>
        /// Outcome of the last operation; any value other than UPDATE_INIT makes the builders show
        /// a result message.
        /// </summary>
        private CommandFile.UPDATE_RESULT updateResult;

        public WidgetManagementButton()
        {
            InitializeComponent();
            
            // The two labels become children of the picture box so their transparent backgrounds
            // show the icon beneath; their designer locations now count from the picture's corner,
            // which sits at the control's origin.
            lb_AppName.Parent = picBox;
            lblStatusUpdated.Parent = picBox;
            ManagerFont.ApplyToControls(this.Controls);
        }

        /// <summary>
        /// Set Update Enable Or Hidden Widget's Item Label
        /// </summary>
        public bool IsUpdateable
        {
            set { this.bIsUpdateable = value; }
        }

        /// <summary>
        /// Set Installed Or Not-Installed Widget's Item Label
        /// </summary>
        public bool IsInstalled
        {
            set { this.bIsInstalled = value; }
        }

        /// <summary>
        /// Set Need Update FW Or Not Widget's Item Label
        /// </summary>
        public bool IsNeedFWUpdate
        {
            set { bNeedFWUpdate = value; }
        }

        /// <summary>
        /// Set printer widget item, that send from server
        /// </summary>
        public JSon.Widget PRWGItem
        {
            get { return this.prWidgetItem; }
            set { this.prWidgetItem = value; }
        }

        /// <summary>
        /// Set server widget item, that send from server
        /// </summary>
        public JSon.WidgetAppInfo SVWGItem
        {
            get { return this.svWidgetItem; }
            set { this.svWidgetItem = value; }
        }

        /// <summary>
        /// Set information about "Update Widget Result" to display Update-Status
        /// </summary>
        public CommandFile.UPDATE_RESULT UpdateResult
        {
            set { this.updateResult = value; }
        }

        /// <summary>
        /// Get/Set List Of Installed Widget Item That Installed On Machine
        /// </summary>
        public List<JSon.Widget> InstalledWidget
        {
            set { this.installedWidget = value; }
            get { return this.installedWidget; }
        }

        /// <summary>
        /// Event On Form's Load
        /// </summary>
        private void WidgetManagementButton_Load(object sender, EventArgs e)
        {
            SetButton(1.0f);
        }

        /// <summary>
        /// Reports the current client width, which already reflects any scaling done through
        /// SetScale.
        /// </summary>
        public int GetWidgetWidth()
        {
            return ClientRectangle.Width;
        }

        
        /// <summary>
        /// Scale is relative to the current size, since Control.Scale and the font rebuilds
        /// multiply what is already there: two calls with 1.5 give 2.25 overall, taking a 12 pt
        /// name label to 18 pt and then 27 pt.
        /// </summary>
        public void SetScale(float scale)
        {
            SetButton(scale);
        }

        private void SetButton(float scale = 1.0f)
        {
            // The two tests are independent, but widgetMode holds one value, so at most one
            // builder runs; any other mode leaves the tile untouched.
            if (this.widgetMode == CommandFile.WIDGET_MODE.WIDGET_PRINTER)
            {
                SetPrinterWidgetButton(scale);
            }

            if (this.widgetMode == CommandFile.WIDGET_MODE.WIDGET_SERVER)
            {
                SetServerWidgetButton(scale);
            }
        }

        /// <summary>Method SetPrinterWidgetButton</summary>
        /// <param name="scale">Define Scale Of Widget On Printer List App</param>
        private void SetPrinterWidgetButton(float scale = 1.0f)
        {
            string strTemp = string.Empty;
            // A null ID leaves the tile as the designer built it; prWidgetItem itself must be set,
            // or reading ID throws.
            if (prWidgetItem.ID != null)
            {
                id = prWidgetItem.ID;
                // Printer tiles use the single image at the path held in AppSetting instead of a
                // per-widget icon; FromFile throws if that file is missing.
                Image tempImage = Image.FromFile(AppSetting.gsWidgetsFolderEmpty);
                picBox.Image = tempImage;
                picBox.SizeMode = PictureBoxSizeMode.StretchImage;
                //For setting lang to fix if lang changed at misc setting
                prWidgetItem.Lang = WidgetButton.CurrentLanguage();
                lb_AppName.Text = prWidgetItem.TextName;

                // Control.Scale resizes and moves this control and its children but does not
                // change fonts, so the font rebuilds below apply the same factor by hand.
                this.Scale(scale);//Set scale for widget
                //Set scale for font
                Font f = lb_AppName.Font;
                lb_AppName.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);
                f = lblInstallUninstall.Font;
                lblInstallUninstall.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);
                //Set default for printer widget button
                lblNeedUpdateFW.Visible = false;
                // The printer layout offers only the uninstall choice, so the update row and the
                // firmware notice are hidden.
                chkUpdate.Visible = false;
                lblUpdate.Visible = false;
                //Set default label status for Install/Uninstall of Printer Widget
                strTemp = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UNINSTALL");
                // An empty lookup leaves the designer's "Uninstall" text in place.
                if (!String.IsNullOrEmpty(strTemp))
                    lblInstallUninstall.Text = strTemp;

                //If this widget cannot Unisntall Then hidden Uninstallbutton and Checkbox
                if (InstalledWidget != null)
                {
                    // Linear search for the first installed entry whose ID matches
                    // case-sensitively (ignoreCase is false); a widget with no match keeps the
                    // uninstall default.
                    for (int count = 0; count < InstalledWidget.Count; count++)
                    {
                        if (String.Compare(InstalledWidget[count].ID, this.prWidgetItem.ID, false) == 0)
                        {
                            if (InstalledWidget[count].RemovableValue)
                            {
                                if (!String.IsNullOrEmpty(strTemp))
                                    lblInstallUninstall.Text = strTemp;
                                break;
                            }
                            else
                            {
                                // A widget that is not removable loses its checkbox and label, so
                                // no uninstall can be queued for it.
                                chkInstallUninstall.Visible = false;
                                lblInstallUninstall.Text = "";
                                break;
                            }
                        }
                    }
                }
                // After an operation the app-name label is replaced by the localized outcome on a
                // light green background, for failure as well as success.
                if (this.updateResult != CommandFile.UPDATE_RESULT.UPDATE_INIT)
                {
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_SUCCESS)
                        strTemp = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_SUCCESS");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_FAIL)
                        strTemp = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_FAIL");
                    if (!String.IsNullOrEmpty(strTemp))
                    {
                        lb_AppName.Text = strTemp;
                        lb_AppName.BackColor = Color.LightGreen;
                    }
                }
            }
        }

        /// <summary>Method SetServerWidgetButton</summary>
        /// <param name="scale">Define Scale Of Widget On Download List App</param>
        private void SetServerWidgetButton(float scale = 1.0f)
        {
            //Localize About Message "Need Update Firmware"
            string buff = Localize.GetLocalize("IDS_BTN_PRINTERLIST_MSG_NEED_UPDATE_FW");
            // The firmware notice is localized before the ID check, so its text is set even on an
            // empty tile.
            if (!String.IsNullOrEmpty(buff))
                lblNeedUpdateFW.Text = buff;

            // A null ID marks an empty tile, which the else branch at the end handles.
            if (svWidgetItem.ID != null)
            {
                id = svWidgetItem.ID;
                // Each server widget shows its own icon from Icon_LocalPath; a missing file makes
                // FromFile throw.
                Image tempImage = Image.FromFile(svWidgetItem.Icon_LocalPath);
                picBox.Image = tempImage;
                picBox.SizeMode = PictureBoxSizeMode.StretchImage;
                //For setting lang to fix if lang changed at misc setting
                svWidgetItem.Lang = WidgetButton.CurrentLanguage();
                lb_AppName.Text = svWidgetItem.TextName.Trim();

                // Four labels are rescaled here, two more than on printer tiles, because this
                // layout can show the update row and the firmware notice.
                this.Scale(scale);//Set scale for widget
                //Set scale for font
                Font f = lb_AppName.Font; lb_AppName.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);
                f = lblInstallUninstall.Font; lblInstallUninstall.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);
                f = lblUpdate.Font; lblUpdate.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);
                f = lblNeedUpdateFW.Font; lblNeedUpdateFW.Font = new Font(f.FontFamily, f.SizeInPoints * scale, f.Style, GraphicsUnit.Point, f.GdiCharSet, f.GdiVerticalFont);

                //=== Localize ===//
                buff = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UPDATE");
                if (!String.IsNullOrEmpty(buff))
                    lblUpdate.Text = buff;

                // Each result maps to its own message, shown over the icon in lblStatusUpdated;
                // the app name stays as it is, unlike on printer tiles.
                if (this.updateResult != CommandFile.UPDATE_RESULT.UPDATE_INIT)
                {
                    if (this.updateResult == CommandFile.UPDATE_RESULT.INSTALL_SUCCESS)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_INSTALL_SUCCESS");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.INSTALL_FAIL)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_INSTALL_FAIL");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UPDATE_SUCCESS)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UPDATE_SUCCESS");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UPDATE_FAIL)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UPDATE_FAIL");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_SUCCESS)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_SUCCESS");
                    if (this.updateResult == CommandFile.UPDATE_RESULT.UNINSTALL_FAIL)
                        buff = Localize.GetLocalize("MSG_PRINTER_LIST_MSG_UNINSTALL_FAIL");
                    if (!String.IsNullOrEmpty(buff))
                    {
                        lblStatusUpdated.Text = buff;
                        lblStatusUpdated.Visible = true;
                    }
                }
                //=== Set-Update Button ===//
                if (!bIsInstalled)
                {
                    // Not installed: a required firmware update replaces the install choice with
                    // the notice; otherwise the install box appears only if its label text was
                    // found. For example, IsInstalled false with IsNeedFWUpdate true shows only
                    // the notice.
                    if (bNeedFWUpdate)
                    {
                        lblNeedUpdateFW.Visible = true;
                        lblInstallUninstall.Visible = false;
                        chkInstallUninstall.Visible = false;
                    }
                    else
                    {
                        lblNeedUpdateFW.Visible = false;
                        buff = Localize.GetLocalize("IDS_BTN_PRINTERLIST_INSTALL");
                        if (!String.IsNullOrEmpty(buff))
                        {
                            lblInstallUninstall.Text = buff;
                            lblInstallUninstall.Visible = true;
                            chkInstallUninstall.Visible = true;
                        }
                    }
                    // The update row shares its line with the firmware notice, and an update needs
                    // an installed widget, so the row is hidden in both cases.
                    lblUpdate.Visible = false;
                    chkUpdate.Visible = false;
                }
                else
                {
                    // Installed: a firmware need again puts the notice on the update row;
                    // otherwise the row follows IsUpdateable. For example, installed, no firmware
                    // need and updateable true shows both the update label and its box.
                    if (bNeedFWUpdate)
                    {
                        lblNeedUpdateFW.Visible = true;
                        lblUpdate.Visible = false;
                        chkUpdate.Visible = false;
                    }
                    else
                    {
                        lblNeedUpdateFW.Visible = false;
                        lblUpdate.Visible = bIsUpdateable;
                        chkUpdate.Visible = bIsUpdateable;
                    }

                    //Set default label status for Install/Uninstall 
                    buff = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UNINSTALL");

                    // This is the same removable check as on printer tiles, but the uninstall text
                    // is applied only on a removable match; an unmatched widget keeps whatever
                    // text the label already held.
                    if (InstalledWidget != null)
                    {
                        for (int count = 0; count < InstalledWidget.Count; count++)
                        {
                            if (String.Compare(InstalledWidget[count].ID, this.svWidgetItem.ID, false) == 0)
                            {
                                if (InstalledWidget[count].RemovableValue)
                                {
                                    if (!String.IsNullOrEmpty(buff))
                                        lblInstallUninstall.Text = buff;
                                    break;
                                }
                                else
                                {
                                    chkInstallUninstall.Visible = false;
                                    lblInstallUninstall.Text = "";
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A tile without an ID is blanked and disabled, so it ignores clicks and offers no
                // actions, but it is still scaled so its size follows the requested factor.
                picBox.Visible = false;
                this.Enabled = false;
                lblInstallUninstall.Visible = false;
                chkInstallUninstall.Visible = false;
                lblUpdate.Visible = false;
                chkUpdate.Visible = false;

                this.Scale(scale);//Set scale for widget
            }
        }
        
        /// <summary>
        /// Event on MouseUp in widget
        /// </summary>
        private void picBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Both picBox and lb_AppName use this handler, and only a left-button release counts.
            if (e.Button != MouseButtons.Left)
                return;

            // e.X and e.Y are relative to the control that raised the event and are tested against
            // this control's client area, so releasing after dragging off the left or top edge
            // cancels the click.
            Point point = new Point(e.X, e.Y);
            if (!this.ClientRectangle.Contains(point))
                return;

            // Only server tiles in show-only mode open the overview, passing the ID captured when
            // the tile was built.
            if (this.displayMode == CommandFile.DISPLAY_MODE.BUTTON_SHOW_ONLY && this.widgetMode==CommandFile.WIDGET_MODE.WIDGET_SERVER)
            {
                ShowOverviewEvent(this.id);
            }
        }

        private void chkInstallUninstall_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on every change, including changes made in code, so each call
            // is one toggle; the shared flag and cmdAction flip together.
            bButtonChecked = !bButtonChecked;
            ApplyChangeStatusEvent(bButtonChecked);
            // The action follows the install state: installed widgets toggle between none and
            // uninstall, the rest between none and install.
            if (this.bIsInstalled)
            {
                if (this.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE)
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_UNINSTALL;
                else
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_NONE;
            }
            else
            {
                if (this.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE)
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_INSTALL;
                else
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_NONE;
            }
            // While an install or uninstall is pending, the update box is disabled, so the two
            // choices cannot be combined on one tile.
            this.chkUpdate.Enabled=(this.cmdAction==CommandFile.DISPLAY_BUTTON.BUTTON_NONE);
        }

        private void chkUpdate_CheckedChanged(object sender, EventArgs e)
        {
            bButtonChecked = !bButtonChecked;
            ApplyChangeStatusEvent(bButtonChecked);
            // Only updateable widgets change cmdAction here, toggling between none and update.
            if (this.bIsUpdateable)
            {
                if (this.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE)
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_UPDATE;
                else
                    this.cmdAction = CommandFile.DISPLAY_BUTTON.BUTTON_NONE;
            }
            // This mirrors the install handler: the install box is usable only while no action is
            // pending.
            this.chkInstallUninstall.Enabled = (this.cmdAction == CommandFile.DISPLAY_BUTTON.BUTTON_NONE);            
        }
    }
    #endregion
}
