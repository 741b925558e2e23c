/*
 * Enter in the address box or a click on the search picture runs AddPrinter, which checks in a
 * fixed order: address syntax, SNMP search, a non-blank sysOID, an unused MAC address, then the
 * append. The search takes its input and gives its result through shared static state, so the
 * address is stored in GetParameter.Address before the call and the printer is read back from
 * PrinterData.gPrinterSetting after it. The remaining handlers swap button images for hover, press
 * and disabled states.
 */
using ClonerMetro.Common;
using ClonerMetro.HandleException;
using ClonerMetro.MetroControlManagement.Forms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// Registers a printer by its address: the printer is searched over SNMP as at start and, if
    /// found and not yet registered, appended to the printer list. It lies over the main window,
    /// which follows it through MoveForm; Back closes it.
    /// </summary>
    public partial class DlgAddPrinter : MetroForm
    {
        #region Defines
        public delegate void MoveFormEventHandler(Point location);
        #endregion

        #region Field
        /// <summary>
        /// Stays null until a subscriber attaches; LocationChanged raises it with each new
        /// Location.
        /// </summary>
        public event MoveFormEventHandler MoveForm;
        #endregion

        #region Consctructor
        public DlgAddPrinter()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the designer's controls exist to receive the
            // font.
            ManagerFont.ApplyToControls(this.Controls);
        }
        #endregion

        #region Method
        /// <summary>
        /// Searches the typed address and registers the printer found. Each failure is shown with
        /// the main window's message for it and leaves the dialog open.
        /// </summary>
        private void AddPrinter()
        {
            try
            {
                string address = txt_Address.Text.Trim();
                string ipv4;
                string ipv6;
                if (!Utilities.IsValidPrinterAddress(address, out ipv4, out ipv6))
                {
                    MainForm.DisplayMessage(APP_ERROR.APP_MSG_PRINTER_ADDRESS_NG);
                    return;
                }
                // The search reads its target from this static field, so it must be set before the
                // next call.
                GetParameter.Address = address;
                if (!PrinterData.SearchPrinterInformation())
                {
                    MainForm.DisplayMessage(APP_ERROR.APP_ERR_NO_PRINTER);
                    return;
                }
                // Read only after a successful search, since that is when the search has filled
                // it.
                PRINT_SETTING printer = PrinterData.gPrinterSetting;
                // The Trim test also rejects a blank ID, so "  " counts as missing, like null or
                // "".
                if (string.IsNullOrEmpty(printer.sysOID) || printer.sysOID.Trim().Length == 0)
                {
                    MainForm.DisplayMessage(APP_ERROR.APP_MSG_PRINTER_NOT_SUPPORT);
                    return;
                }
                // Only MAC addresses are compared, so the same printer reached under a new address
                // still counts as already registered.
                foreach (PRINT_SETTING registered in PrinterData.gPrinterList)
                {
                    if (registered.macAddress == printer.macAddress)
                    {
                        MainForm.DisplayMessage(APP_ERROR.APP_MSG_PRINTER_ALREADY_ADD);
                        return;
                    }
                }
                if (!PrinterData.AppendItem(printer))
                {
                    MainForm.DisplayMessage(APP_ERROR.APP_ERR_WRITE_SETTING);
                    return;
                }
                // The dialog closes only on this path; every earlier return leaves it open for
                // another try.
                this.Close();
            }
            catch (Exception e)
            {
                // An exception from any step lands here and leaves the dialog open, as the early
                // returns do.
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }
        #endregion

        #region Event
        private void DlgAddPrinter_Load(object sender, EventArgs e)
        {
            string getXmlLocalize = Localize.GetLocalize("IDS_BTN_ADD_PRINTER");
            // An empty localized string keeps the designer's "Add Printer" title and caption.
            if (getXmlLocalize.Length > 0)
            {
                this.labelTitle.Text = getXmlLocalize;
                this.Text = getXmlLocalize;
            }
            this.txt_Address.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
        }

        void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Keys.Return is the Enter key, so pressing Enter in the address box acts like
            // clicking search.
            if (e.KeyCode == Keys.Return)
            {
                AddPrinter();
            }
        }

        private void DlgAddPrinter_LocationChanged(object sender, EventArgs e)
        {
            // The check keeps a move with no subscriber from raising a null event.
            if (MoveForm != null)
            {
                MoveForm(this.Location);
            }
        }

        private void btn_Search_Click(object sender, EventArgs e)
        {
            AddPrinter();
        }

        private void btn_Search_MouseEnter(object sender, EventArgs e)
        {
            this.btn_Search.Image = Properties.Resources.Search_hover;
        }

        private void btn_Search_MouseLeave(object sender, EventArgs e)
        {
            this.btn_Search.Image = Properties.Resources.Search_Normal;
        }

        private void btn_Search_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_Search.Image = Properties.Resources.Search_focus;
        }

        private void btn_Search_EnabledChanged(object sender, EventArgs e)
        {
            // Enabled shows the normal image; disabled shows the disabled one.
            this.btn_Search.Image = this.btn_Search.Enabled ? Properties.Resources.Search_Normal : Properties.Resources.Search_disabled;
        }

        private void btn_Back_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btn_Back_MouseEnter(object sender, EventArgs e)
        {
            this.btn_Back.Image = Properties.Resources.Back_hover;
        }

        private void btn_Back_MouseLeave(object sender, EventArgs e)
        {
            this.btn_Back.Image = Properties.Resources.Back_normal;
        }

        private void btn_Back_MouseDown(object sender, MouseEventArgs e)
        {
            this.btn_Back.Image = Properties.Resources.Back_focus;
        }
        #endregion
    }
}
