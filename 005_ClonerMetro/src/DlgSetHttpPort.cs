/*
 * Asks for a port number in a full-width strip laid over a parent control. The constructor
 * restores and, if needed, re-centres a parent form, shows a backdrop form once per parent, and
 * sizes and places the dialog from the parent. The caller fills cert_port, cert_bPort, url and
 * sWindowsTitle before showing; Load reads them and also sets the localized texts. OK, whether
 * clicked or reached with Enter, writes the trimmed text and the checkbox back into cert_port and
 * cert_bPort, sets bDlgResult, and saves through SaveIdPasscode when url is set. Form_Closed
 * undoes what the constructor and Load set up: the keyboard hook, the display-settings
 * subscription and the backdrop.
 */
using ClonerMetro.Common;
using ClonerMetro.Hook;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    public partial class DlgSetHttpPort : Form
    {
        #region Defines
        public enum TypeInputDialog
        {
            Normal,
        }
        #endregion

        #region Field
        /// <summary>
        /// This is set only when the constructor creates a backdrop. It stays null when the parent
        /// is not a Form, or when the parent already owns a backdrop.
        /// </summary>
        private BackGroundFormOfMessageBox backgroundForm;
        private TypeInputDialog typeDialog = TypeInputDialog.Normal;
        public String sWindowsTitle;
        /// <summary>
        /// When url is left empty, OK updates the fields but persists nothing.
        /// </summary>
        public string url = string.Empty;
        #endregion

        #region Properties
        /// <summary>
        /// cert_port and cert_bPort are read in Load to prefill the inputs and are overwritten by
        /// OK.
        /// </summary>
        public string cert_port;
        public bool cert_bPort;
        /// <summary>
        /// This is reset to false in the constructor and becomes true only in btn_OK_Click.
        /// </summary>
        public bool bDlgResult;
        #endregion

        #region Consctructor
        public DlgSetHttpPort(Control parent, TypeInputDialog typedialog = TypeInputDialog.Normal)
        {
            InitializeComponent();
            // The screen used for the bounds test is the one holding the first open form, or the
            // primary screen when no form is open.
            FormCollection f = Application.OpenForms;
            Screen scn = Screen.PrimaryScreen;
            if (f.Count > 0)
            {
                scn = Screen.FromControl(f[0]);
            }
            if (parent is Form)
            {
                Form parentForm = (Form)parent;
                if (parentForm.WindowState == FormWindowState.Minimized)
                {
                    parentForm.WindowState = FormWindowState.Normal;
                }
                bool checkBackground = false;
                // Owned forms are matched by Name against the backdrop class name, so a parent
                // gets at most one backdrop, and this dialog only ever disposes one it created.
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
                // When any corner of the parent lies outside the working area of scn, the parent
                // is centred on the primary working area; for example, 1920x1040 with a 1000x600
                // parent gives (460, 220). Its other owned forms are moved to the same point.
                if (!(scn.WorkingArea.Top <= new Point(parentForm.Left, parentForm.Top).Y && scn.WorkingArea.Left <= new Point(parentForm.Left, parentForm.Top).X && scn.WorkingArea.Bottom >= new Point(parentForm.Right, parentForm.Bottom).Y && scn.WorkingArea.Right >= new Point(parentForm.Right, parentForm.Bottom).X))
                {
                    parentForm.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - parentForm.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - parentForm.Height) / 2);
                    if (parentForm.OwnedForms != null && parentForm.OwnedForms.Length > 0)
                    {
                        foreach (var f1 in parentForm.OwnedForms)
                        {
                            if (f1.Name != this.Name)
                                f1.Location = parentForm.Location;
                        }
                    }

                }
            }

            // The dialog takes the parent's width and left edge and is centred on the parent's
            // height: a 700-high parent with this 340-high dialog puts it 180 pixels below the
            // parent's top.
            this.Width = parent.Width;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(parent.Location.X, parent.Location.Y + ((parent.Height - this.Height) / 2));

            // This centres the 1080-wide panel horizontally; a 1400-wide dialog gives x = 160.
            this.pnMainInput.Location = new Point(this.Width / 2 - this.pnMainInput.Width / 2, pnMainInput.Location.Y);

            ManagerFont.ApplyToControls(this.Controls);
            this.bDlgResult = false;

            this.lblError.ForeColor = Color.White;
            this.lblError.Font = new Font(this.Font.FontFamily, 18);

            // This runs after ApplyToControls, so the named font is what lblError keeps.
            ManagerFont.ApplyFont("Museo Sans For Torritix", this.lblError);

            // This static subscription is removed in Form_Closed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);
        }

        /// <summary>
        /// Only the width and the panel's x position follow the primary screen's new working area;
        /// the dialog's vertical position is left unchanged.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            this.Width = Screen.PrimaryScreen.WorkingArea.Width;
            this.pnMainInput.Location = new Point(this.Width / 2 - this.pnMainInput.Width / 2, pnMainInput.Location.Y);
            this.Refresh();
        }

        #endregion

        #region Event
        private void DlgSetHttpPort_Load(object sender, EventArgs e)
        {
            string getXmlLocalize = Localize.GetLocalize("IDS_CANCEL");
            btn_cancel.Text = getXmlLocalize;

            getXmlLocalize = Localize.GetLocalize("IDS_OK");
            btn_OK.Text = getXmlLocalize;

            getXmlLocalize = Localize.GetLocalize("MSG_HTTPPORT");
            this.lblError.Text = getXmlLocalize;

            getXmlLocalize = Localize.GetLocalize("MSG_ENTER_PORT");
            this.txt_portnumber.WaterMarkText = getXmlLocalize;

            getXmlLocalize = Localize.GetLocalize("MSG_REMEMBER_PORT");
            this.chk_SavePort.Text = getXmlLocalize;

            this.Text = sWindowsTitle;
            // neu cert_port ko rongw
            if (!string.IsNullOrEmpty(cert_port))
            {
                // The checkbox is restored only when a port was passed in.
                txt_portnumber.Text = cert_port;
                chk_SavePort.Checked = cert_bPort;
            }
            // KeyPreview lets the form's KeyDown see keys meant for child controls, so Enter
            // pressed anywhere reaches tb_KeyDown.
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            txt_portnumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_KeyDown);
            // The hook is installed here and released in Form_Closed.
            KBHook.SetWindowsHookEx();
        }

        void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {

                // Enter does the same work as OK, then sets DialogResult to OK.
                this.btn_OK_Click(sender, e);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
        private void btn_OK_Click(object sender, EventArgs e)
        {
            this.bDlgResult = true;

            // Save port number
            cert_bPort = chk_SavePort.Checked;
            // The designer limits the input to 4 characters and KeyPress drops non-digits, so the
            // stored value can still be empty.
            cert_port = txt_portnumber.Text.Trim();
            if (!string.IsNullOrEmpty(url))
            {
                SaveIdPasscode.SavePortNumber(this.url, cert_port, cert_bPort);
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
            // A new delegate for the same instance and method compares equal, so this removes the
            // subscription made in the constructor.
            SystemEvents.DisplaySettingsChanged -= new EventHandler(this.SystemEvents_DisplaySettingsChanged);
            if (this.backgroundForm != null)
            {
                this.backgroundForm.Dispose();
                this.backgroundForm.Close();
            }
        }
        private void lblMessage_Click(object sender, EventArgs e)
        {

        }
        private void txt_portnumber_TextChanged(object sender, EventArgs e)
        {

        }
        private void txt_portnumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace is let through, and any other character that the regex does not see as a
            // digit is swallowed by setting Handled.
            if (e.KeyChar != '\b' && !System.Text.RegularExpressions.Regex.IsMatch(e.KeyChar.ToString(),@"\d+"))
            {
                e.Handled = true;
            }
        }
        #endregion
    }
}
