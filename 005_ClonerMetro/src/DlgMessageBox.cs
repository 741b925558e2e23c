using ClonerMetro.Common;
using ClonerMetro.Hook;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// The program's message box: a band across the owner window with the message and one or
    /// two buttons, over a dimming background. OK (or Update) is the confirming answer, Cancel
    /// the other one.
    /// </summary>
    public partial class DlgMessageBox : Form
    {
        #region Defines
        /// <summary>
        /// Button sets. The word "Default" follows the button that Enter presses.
        /// </summary>
        public enum enumMessageButton
        {
            OK,
            OKCancelDefault,
            OKDefaultCancel,
            UpdateCancel
        }
        #endregion

        #region Field
        private BackGroundFormOfMessageBox backgroundForm;
        private enumMessageButton buttons = enumMessageButton.OK;
        #endregion

        #region Consctructor
        public DlgMessageBox()
        {
            InitializeComponent();
            ManagerFont.ApplyToControls(this.Controls);
            this.lblMessage.Font = new Font(this.Font.FontFamily, 18);
            ManagerFont.ApplyFont("Museo Sans For Torritix", this.lblMessage);
        }
        #endregion

        #region Method
        public static DialogResult Show(string text, enumMessageButton button)
        {
            return Show(text, button, null);
        }

        /// <summary>
        /// Shows the message modally and returns the answer. Called from a worker thread, the box
        /// is shown on the owner's thread, so that the owner's window stays the one it covers.
        /// </summary>
        public static DialogResult Show(string text, enumMessageButton button, Control owner)
        {
            if (owner != null && owner.InvokeRequired)
            {
                return (DialogResult)owner.Invoke(new Func<DialogResult>(() => Show(text, button, owner)));
            }
            using (DlgMessageBox dlg = new DlgMessageBox())
            {
                dlg.lblMessage.Text = text;
                dlg.buttons = button;
                dlg.PlaceOver(owner);
                return owner != null ? dlg.ShowDialog(owner) : dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Sizes the box to the owner's width and centres it vertically over the owner; a Form
        /// owner also gets a dimming background if it has none yet. Without an owner the box
        /// spans the primary screen's working area and stays on top.
        /// </summary>
        private void PlaceOver(Control owner)
        {
            this.StartPosition = FormStartPosition.Manual;
            if (owner == null)
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                this.TopMost = true;
                this.Width = area.Width;
                this.Location = new Point(area.X, area.Y + ((area.Height - this.Height) / 2));
            }
            else
            {
                Form ownerForm = owner as Form;
                if (ownerForm != null)
                {
                    if (ownerForm.WindowState == FormWindowState.Minimized)
                    {
                        ownerForm.WindowState = FormWindowState.Normal;
                    }
                    bool checkBackground = false;
                    foreach (Form form in ownerForm.OwnedForms)
                    {
                        if (form.Name == typeof(BackGroundFormOfMessageBox).Name)
                        {
                            checkBackground = true;
                            break;
                        }
                    }
                    if (!checkBackground && ownerForm.Visible)
                    {
                        this.backgroundForm = new BackGroundFormOfMessageBox(owner);
                        this.backgroundForm.Show(owner);
                    }
                }
                this.Width = owner.Width;
                this.Location = new Point(owner.Location.X, owner.Location.Y + ((owner.Height - this.Height) / 2));
            }
            this.pnMainInput.Location = new Point(this.Width / 2 - this.pnMainInput.Width / 2, pnMainInput.Location.Y);
        }
        #endregion

        #region Event
        /// <summary>
        /// Lays out the buttons of the set: a single OK sits where Cancel would be, the right one
        /// of a pair is the confirming button.
        /// </summary>
        private void DlgMessageBox_Load(object sender, EventArgs e)
        {
            string getXmlLocalize = Localize.GetLocalize("IDS_OK");
            if (getXmlLocalize.Length > 0)
            {
                btn_OK.Text = getXmlLocalize;
            }
            getXmlLocalize = Localize.GetLocalize("IDS_CANCEL");
            if (getXmlLocalize.Length > 0)
            {
                btn_cancel.Text = getXmlLocalize;
            }

            switch (buttons)
            {
                case enumMessageButton.OK:
                    btn_cancel.Visible = false;
                    btn_OK.Location = btn_cancel.Location;
                    this.AcceptButton = btn_OK;
                    this.CancelButton = btn_OK;
                    break;
                case enumMessageButton.OKCancelDefault:
                    this.AcceptButton = btn_cancel;
                    this.CancelButton = btn_cancel;
                    this.ActiveControl = btn_cancel;
                    break;
                case enumMessageButton.OKDefaultCancel:
                    this.AcceptButton = btn_OK;
                    this.CancelButton = btn_cancel;
                    this.ActiveControl = btn_OK;
                    break;
                case enumMessageButton.UpdateCancel:
                    getXmlLocalize = Localize.GetLocalize("IDS_BTN_PRINTERLIST_UPDATE");
                    btn_OK.Text = getXmlLocalize.Length > 0 ? getXmlLocalize : "Update";
                    this.AcceptButton = btn_OK;
                    this.CancelButton = btn_cancel;
                    this.ActiveControl = btn_OK;
                    break;
            }
            // The hook set here is removed in Form_Closed.
            KBHook.SetWindowsHookEx();
        }

        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            KBHook.UnhookWindowsHookEx();
            if (this.backgroundForm != null)
            {
                this.backgroundForm.Dispose();
                this.backgroundForm.Close();
            }
        }
        #endregion
    }
}
