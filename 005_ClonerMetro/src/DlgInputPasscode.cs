using ClonerMetro.Common;
using ClonerMetro.Hook;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// Asks for a user ID and passcode: the printer's login (Normal) or the proxy's (Proxy). The
    /// answer is read back from cert_id, cert_pass and cert_bSavePass after ShowDialog returns
    /// OK. A printer login is also kept in the printer's settings at once.
    /// </summary>
    public partial class DlgInputPasscode : Form
    {
        #region Defines
        public enum TypeInputDialog
        {
            Normal,
            Proxy
        }
        #endregion

        #region Field
        private BackGroundFormOfMessageBox backgroundForm;
        private TypeInputDialog typeDialog = TypeInputDialog.Normal;
        public string url = string.Empty;
        #endregion

        #region Properties
        public string cert_id;
        public string cert_pass;
        public bool cert_bSavePass;
        #endregion

        #region Consctructor
        /// <summary>
        /// Sizes the dialog to the parent's width and centres it vertically over the parent; a Form
        /// parent also gets a dimming background if it has none yet.
        /// </summary>
        public DlgInputPasscode(Control parent, TypeInputDialog typedialog)
        {
            InitializeComponent();
            this.typeDialog = typedialog;
            if (parent is Form)
            {
                Form parentForm = (Form)parent;
                if (parentForm.WindowState == FormWindowState.Minimized)
                {
                    parentForm.WindowState = FormWindowState.Normal;
                }
                bool checkBackground = false;
                foreach (Form form in parentForm.OwnedForms)
                {
                    if (form.Name == typeof(BackGroundFormOfMessageBox).Name)
                    {
                        checkBackground = true;
                        break;
                    }
                }
                if (!checkBackground)
                {
                    this.backgroundForm = new BackGroundFormOfMessageBox(parent);
                    this.backgroundForm.Show(parent);
                }
            }

            this.Width = parent.Width;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(parent.Location.X, parent.Location.Y + ((parent.Height - this.Height) / 2));

            this.pnMainInput.Location = new Point(this.Width / 2 - this.pnMainInput.Width / 2, pnMainInput.Location.Y);

            ManagerFont.ApplyToControls(this.Controls);
            this.lblMessage.Font = new Font(this.Font.FontFamily, 18);
            ManagerFont.ApplyFont("Museo Sans For Torritix", this.lblMessage);

            SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            this.pnMainInput.Location = new Point(this.Width / 2 - this.pnMainInput.Width / 2, pnMainInput.Location.Y);
            this.Refresh();
        }
        #endregion

        #region Event
        private void DlgInputPasscode_Load(object sender, EventArgs e)
        {
            string getXmlLocalize = Localize.GetLocalize("IDS_CANCEL");
            if (getXmlLocalize.Length > 0)
            {
                btn_cancel.Text = getXmlLocalize;
            }
            getXmlLocalize = Localize.GetLocalize("IDS_OK");
            if (getXmlLocalize.Length > 0)
            {
                btn_OK.Text = getXmlLocalize;
            }

            if (typeDialog == TypeInputDialog.Proxy)
            {
                this.lblMessage.Text = "Enter the user name and password of the proxy server.";
                this.txt_UserID.WaterMarkText = "Enter user name";
                this.txt_Passcode.WaterMarkText = "Enter password";
                this.chk_SavePass.Text = "Remember password";
            }
            else
            {
                this.lblMessage.Text = "Enter the user ID and passcode of the printer.";
                getXmlLocalize = Localize.GetLocalize("IDS_DLG_PASSCODE_CHK_SAVE_PASSCODE");
                if (getXmlLocalize.Length > 0)
                {
                    this.chk_SavePass.Text = getXmlLocalize;
                }
                // The settings' DefaultUsername is offered as the printer's user ID.
                this.txt_UserID.Text = AppSetting.gsDefaultUsername;
            }

            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            // The hook set here is removed in Form_Closed.
            KBHook.SetWindowsHookEx();
        }

        void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                this.btn_OK_Click(sender, e);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// A printer login with a url is saved through SaveIdPasscode, which keeps the passcode
        /// only when "remember" is ticked; a proxy login is saved by the caller.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            cert_id = txt_UserID.Text.Trim();
            cert_pass = txt_Passcode.Text;
            cert_bSavePass = chk_SavePass.Checked;
            if (typeDialog == TypeInputDialog.Normal && !string.IsNullOrEmpty(url))
            {
                SaveIdPasscode.SaveInfoIdPasscode(this.url, cert_id, cert_pass, cert_bSavePass);
            }
            this.Close();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Form_Closed(object sender, EventArgs e)
        {
            KBHook.UnhookWindowsHookEx();
            SystemEvents.DisplaySettingsChanged -= new EventHandler(this.SystemEvents_DisplaySettingsChanged);
            if (this.backgroundForm != null)
            {
                this.backgroundForm.Dispose();
                this.backgroundForm.Close();
            }
        }
        #endregion
    }
}
