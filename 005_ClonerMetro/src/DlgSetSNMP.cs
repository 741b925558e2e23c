/*
 * Collects SNMP settings in a borderless dialog that spans its parent's width, either a v1/v2c
 * community name or a v3 user name, two passwords and two algorithm choices. On OK the values go
 * into public static fields, so callers read them after the dialog closes rather than from the
 * instance. The constructor places the dialog over its parent and may show a shared background
 * form. Load localizes texts, fills the combos and installs the keyboard hook. Form_Closed removes
 * the hook, the display-settings subscription and the background form. The two radios switch
 * layouts through ShowSNMPv2 and ShowSNMPv3 and keep EnableSNMPv3 in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ClonerMetro.Hook;
using ClonerMetro.Common;
using ClonerMetro.MetroControlManagement;
using Microsoft.Win32;


namespace ClonerMetro
{
    public class DlgSetSNMP : System.Windows.Forms.Form
    {
        /// <summary>
        /// Compared with the trimmed authentication combo item; choosing it forces the privacy
        /// combo to NoPriv.
        /// </summary>
        private const string NoAuth = "NoAuth";
        private const string NoPriv = "NoPriv";
        /// <summary>
        /// Static, so one value is shared by every instance. The v3 radio and OK set it true, the
        /// v2 radio sets it false, and toggling changes it even if the dialog is later cancelled.
        /// </summary>
        public static bool EnableSNMPv3;
        public static bool EnableSNMPv2;

        /// <summary>
        /// Trimmed community text, written by OK only while v2 is chosen; otherwise it keeps its
        /// earlier value.
        /// </summary>
        public static string CommunityName;

        /// <summary>
        /// The v3 fields below are written by OK only in v3 mode; PasswordPolicy receives the
        /// privacy password box text.
        /// </summary>
        public static string UserName;
        public static string PasswordAuthentication;
        public static string PasswordPolicy;
        public static String AuthenticationAlgori;
        public static String PrivacyAlgori;

        /// <summary>
        /// Mirrors the checkbox on every change, not only on OK, so Cancel leaves the last toggled
        /// state.
        /// </summary>
        public static bool IsRemember;

        /// <summary>
        /// Copied into the form's Text in Load, so set it after construction and before showing.
        /// </summary>
        public string sWindowsTitle;

        /// <summary>
        /// Preset v3 values read in Load; a non-empty user_name fills the user name, authentication
        /// password and Remember box.
        /// </summary>
        public string user_name;
        public string cert_pass;
        public bool cert_bSavePass;
        public bool bDlgResult;

        public string ipv4 = string.Empty;
        public string ipv6 = string.Empty;

        public enum TypeInputDialog
        {
            SNMPv2 = 0,
            SNMPv3 = 1
        }

        /// <summary>
        /// Set only when the constructor receives SNMPv3; Load then checks the v3 radio.
        /// </summary>
        TypeInputDialog typeDialog;
        /// <summary>
        /// Non-null only when this dialog created the background form, and only then does
        /// Form_Closed dispose it.
        /// </summary>
        private BackGroundFormOfMessageBox backgroundForm;

        public DlgSetSNMP(Control parent, TypeInputDialog typedialog = TypeInputDialog.SNMPv2)
        {
            InitializeComponent();

            // The first open form picks the screen used for the working-area test below, with the
            // primary screen as fallback when no form is open.
            var f4 = Application.OpenForms;
            var screen = Screen.PrimaryScreen;
            if (f4.Count > 0)
            {
                screen = Screen.FromControl(f4[0]);
            }

            // v2 is the default layout. The v3 radio is enabled and visible only when the setting
            // allows it.
            radioSNMPv2.Checked = true;
            ShowSNMPv2();

            radioSNMPv3.Enabled = AppSetting.IsEnableSNMPv3;
            radioSNMPv3.Visible = AppSetting.IsEnableSNMPv3;

            if (f4.Count > 0)
            {
                screen = Screen.FromControl(f4[0]);
            }

            if (parent is Form)
            {
                var parentForm = (Form)parent;

                // Restore window state if minimized.
                if (parentForm.WindowState == FormWindowState.Minimized)
                {
                    parentForm.WindowState = FormWindowState.Normal;
                }

                // Check background form.
                bool bHasBGClone = false;
                // A parent gets at most one background form: if it already owns a form with that
                // type's name, no second one is created.
                foreach (Form frm in parentForm.OwnedForms)
                {
                    if (frm.Name == typeof(BackGroundFormOfMessageBox).Name)
                    {
                        bHasBGClone = true;
                        break;
                    }
                }

                // Show background form if it hasn't shown yet.
                if (!bHasBGClone)
                {
                    backgroundForm = new BackGroundFormOfMessageBox(parent);
                    backgroundForm.Show(parent);
                }

                // Center location if partially out of work area.
                var bottomRight = new Point(parentForm.Right, parentForm.Bottom);
                var topLeft = new Point(parentForm.Left, parentForm.Top);
                // The test passes only if the parent lies fully inside the working area. Example:
                // a working area of 0..1920 with the parent at x 1500 and width 600 gives a right
                // edge of 2100, which fails. The parent is then moved to x (1920-600)/2 = 660, and
                // centering always uses the primary screen.
                if (!((screen.WorkingArea.Top <= topLeft.Y && screen.WorkingArea.Left <= topLeft.X
                    && screen.WorkingArea.Bottom >= bottomRight.Y && screen.WorkingArea.Right >= bottomRight.X)))
                {
                    var frmPosition = new Point((Screen.PrimaryScreen.WorkingArea.Width - parentForm.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - parentForm.Height) / 2);
                    parentForm.Location = frmPosition;
                    if (parentForm.OwnedForms != null && parentForm.OwnedForms.Length > 0)
                    {
                        foreach (var owned in parentForm.OwnedForms)
                        {
                            // Other owned forms, such as the background form, follow the parent to
                            // its new location; this dialog is skipped by name.
                            if (owned.Name != this.Name)
                                owned.Location = parentForm.Location;
                        }
                    }
                }

            }

            // The dialog spans the parent's width. Manual start position lets Location override
            // the designer's CenterScreen.
            this.Width = parent.Width;

            this.StartPosition = FormStartPosition.Manual;

            // Centers the dialog vertically on the parent: a 720-high parent and this 340-high
            // form give an offset of (720-340)/2 = 190.
            this.Location = new Point(parent.Location.X, parent.Location.Y + ((parent.Height - this.Height) / 2));

            // Centers the panel horizontally: a width of 1280 with the 1080-wide panel gives x =
            // 100.
            pnMainInput.Location = new System.Drawing.Point((this.Width / 2) - (pnMainInput.Width / 2), pnMainInput.Location.Y);

            ManagerFont.ApplyToControls(Controls);

            this.bDlgResult = false;

            // Removed in Form_Closed, because the static event would otherwise keep a reference to
            // this closed form.
            SystemEvents.DisplaySettingsChanged += (new EventHandler(this.SystemEvents_DisplaySettingsChanged));

            // Applied after the default v2 layout, so the v3 controls end up shown.
            if (typedialog == TypeInputDialog.SNMPv3)
            {
                typeDialog = TypeInputDialog.SNMPv3;
                ShowSNMPv3();
            }

        }

        /// <summary>
        /// Spans the primary screen's working-area width rather than the parent's, then recenters
        /// the panel as the constructor does.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(System.Object sender, System.EventArgs e)
        {

            this.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            pnMainInput.Location = new System.Drawing.Point((this.Width / 2) - (pnMainInput.Width / 2), pnMainInput.Location.Y);

            this.Refresh();

        }

        private void DlgSetSNMP_Load(object sender, System.EventArgs e)
        {
            // Localization
            String sText = Localize.GetLocalize("IDS_CANCEL");
            btn_cancel.Text = sText;

            sText = Localize.GetLocalize("IDS_OK");
            btn_OK.Text = sText;

            sText = Localize.GetLocalize("IDS_COMMUNITY_NAME");
            txtComunityName.WaterMarkText = sText;

            sText = Localize.GetLocalize("IDS_REMEMBER");
            chk_Remember.Text = sText;

            sText = Localize.GetLocalize("IDS_USERNAME_SNMPV3");
            txt_UserName.WaterMarkText = sText;

            sText = Localize.GetLocalize("IDS_AUTHENTICATION_PASSWORD_SNMPv3");
            txt_AuthenticationPass.WaterMarkText = sText;

            sText = Localize.GetLocalize("IDS_PRIVACY_PASSWORD_SNMPv3");
            txtPrivacyPassword.WaterMarkText = sText;
            // The one localized string serves both algorithm labels.
            sText = Localize.GetLocalize("IDS_ALGORITHM");
            lblAgrAuthentical.Text = sText;
            lblAgrPrivacy.Text = sText;
            this.Text = sWindowsTitle;

            // A preset user name fills the v3 fields. The SNMPv3 type selects the v3 radio here.
            if (!string.IsNullOrEmpty(user_name))
            {
                txt_UserName.Text = user_name;
                txt_AuthenticationPass.Text = cert_pass;
                chk_Remember.Checked = cert_bSavePass;
            }
            if (typeDialog == TypeInputDialog.SNMPv3)
            {
                this.radioSNMPv3.Checked = true;
                this.radioSNMPv2.Checked = false;
            }


            // The combos are filled before the defaults are selected. Because the privacy default
            // is set after the authentication one, it replaces the NoPriv that a NoAuth default
            // would force.
            SetComboAuthenticalData();
            SetComboPrivacyData();
            this.cbAuthenAgr.SelectedItem = AppSetting.DefaultAuthenticationAlgori;
            this.cbPrivacyAgr.SelectedItem = AppSetting.DefaultPrivacyAlgori;



            // KeyPreview lets the form's KeyDown see keys pressed in child controls.
            this.KeyPreview = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(tb_KeyDown);
            this.txtComunityName.KeyDown += new KeyEventHandler(tb_KeyDown);
            this.txt_UserName.KeyDown += new System.Windows.Forms.KeyEventHandler(tb_KeyDown);
            this.txt_AuthenticationPass.KeyDown += new System.Windows.Forms.KeyEventHandler(tb_KeyDown);

            // Paired with UnhookWindowsHookEx in Form_Closed.
            KBHook.SetWindowsHookEx();
        }

        /// <summary>
        /// Return acts as OK: btn_OK_Click stores the values and closes, then the result is set to
        /// OK.
        /// </summary>
        private void tb_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                this.btn_OK_Click(sender, e);

                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Appends items, so it must run only once per dialog, which Load does.
        /// </summary>
        void SetComboAuthenticalData()
        {
            // Items come from a comma-separated setting, trimmed, with empty entries skipped. For
            // example, " MD5, ,SHA" gives MD5 at index 0 and SHA at index 1.
            string[] algorithms = AppSetting.AuthenticationPasswordAlgorithmData.Split(',');
            for (int i = 0; i < algorithms.Length; i++)
            {
                if (!string.IsNullOrEmpty(algorithms[i].Trim()))
                {
                    this.cbAuthenAgr.Items.Add(algorithms[i].Trim());
                }
            }
        }
        /// <summary>
        /// Parses its setting the same way as the authentication list.
        /// </summary>
        void SetComboPrivacyData()
        {
            string[] algorithms = AppSetting.PrivacyPasswordAlgorithmData.Split(',');
            for (int i = 0; i < algorithms.Length; i++)
            {
                if (!string.IsNullOrEmpty(algorithms[i].Trim()))
                {
                    this.cbPrivacyAgr.Items.Add(algorithms[i].Trim());
                }
            }
        }
        /// <summary>
        /// The button's designer DialogResult is OK. Only the chosen mode's static fields are
        /// written, so the other mode's fields keep their earlier values.
        /// </summary>
        private void btn_OK_Click(object sender, System.EventArgs e)
        {

            if (radioSNMPv3.Checked)
            {

                EnableSNMPv3 = true;

                UserName = this.txt_UserName.Text.Trim();
                PasswordAuthentication = this.txt_AuthenticationPass.Text.Trim();
                PasswordPolicy = this.txtPrivacyPassword.Text.Trim();
                // With no algorithm selected, an empty string is stored.
                AuthenticationAlgori = Convert.ToString(this.cbAuthenAgr.SelectedItem);
                PrivacyAlgori = Convert.ToString(this.cbPrivacyAgr.SelectedItem);


            }
            else
            {

                CommunityName = this.txtComunityName.Text.Trim();

            }

            this.Close();
        }

        /// <summary>
        /// Writes no static fields, though EnableSNMPv3 and IsRemember may already have changed
        /// while the user toggled controls.
        /// </summary>
        private void btn_cancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on every close path, OK, Cancel or Return, and undoes what the constructor and Load
        /// set up.
        /// </summary>
        private void Form_Closed(object sender, System.EventArgs e)
        {
            KBHook.UnhookWindowsHookEx();
            SystemEvents.DisplaySettingsChanged -= (new EventHandler(this.SystemEvents_DisplaySettingsChanged));
            
            // Close and dispose background form.
            if (backgroundForm != null)
            {
                backgroundForm.Dispose();
                backgroundForm.Close();
            }
        }

        /// <summary>
        /// Runs whenever this radio's Checked changes in either direction, so switching modes runs
        /// both radio handlers.
        /// </summary>
        private void radioSNMPv2_CheckedChanged(object sender, EventArgs e)
        {
            ShowSNMPv2();
            EnableSNMPv3 = false;
        }

        private void radioSNMPv3_CheckedChanged(object sender, EventArgs e)
        {
            ShowSNMPv3();
            EnableSNMPv3 = true;
        }

        /// <summary>
        /// Both text boxes sit inside pnUserID, so each is shown or hidden by itself instead of
        /// hiding the panel. Remember moves to 165 to clear the extra rows.
        /// </summary>
        private void ShowSNMPv3()
        {
            this.txt_AuthenticationPass.Show();
            this.txt_UserName.Show();
            this.txtPrivacyPassword.Show();
            this.metroPanel1.Show();
            this.pnPasscode.Show();
            this.pnUserID.Show();
            this.txtComunityName.Hide();
            chk_Remember.Top = 165;
            cbAuthenAgr.Show();
            cbPrivacyAgr.Show();
            lblAgrAuthentical.Show();
            lblAgrPrivacy.Show();
        }

        /// <summary>
        /// Leaves pnUserID visible because it also holds the community box; Remember moves up to
        /// 100.
        /// </summary>
        private void ShowSNMPv2()
        {
            this.txtComunityName.Show();
            this.txt_AuthenticationPass.Hide();
            this.txt_UserName.Hide();
            this.txtPrivacyPassword.Hide();
            this.metroPanel1.Hide();
            this.pnPasscode.Hide();
            chk_Remember.Top = 100;
            cbAuthenAgr.Hide();
            cbPrivacyAgr.Hide();
            lblAgrAuthentical.Hide();
            lblAgrPrivacy.Hide();
        }

        /// <summary>
        /// Clears to the control color and draws only the caption at the origin, so no frame is
        /// painted.
        /// </summary>
        private void PaintBorderlessGroupBox(object sender, PaintEventArgs p)
        {
            GroupBox box = (GroupBox)sender;
            p.Graphics.Clear(SystemColors.Control);
            p.Graphics.DrawString(box.Text, box.Font, Brushes.Black, 0, 0);
        }

        /// <summary>
        /// Choosing NoAuth forces NoPriv; any other choice leaves the privacy combo unchanged.
        /// </summary>
        private void cbAuthenAgr_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cbAuthenAgr.SelectedItem.ToString().Trim().Equals(NoAuth))
                {
                    this.cbPrivacyAgr.SelectedItem = NoPriv;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void pnMainInput_Paint(object sender, PaintEventArgs e)
        {

        }

        private void chk_Remember_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_Remember.Checked == true)
            {
                IsRemember = true;
            }
            else
            {
                IsRemember = false;
            }
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Panel pnMainInput;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.ComboBox cbPrivacyAgr;
        private System.Windows.Forms.ComboBox cbAuthenAgr;
        private System.Windows.Forms.Panel lblChooseSNMP;
        private System.Windows.Forms.RadioButton radioSNMPv3;
        private System.Windows.Forms.RadioButton radioSNMPv2;
        private System.Windows.Forms.Label lblAgrPrivacy;
        private System.Windows.Forms.Label lblAgrAuthentical;
        private WatermarkTextBox txt_UserName;
        private WatermarkTextBox txt_AuthenticationPass;
        private WatermarkTextBox txtPrivacyPassword;
        private WatermarkTextBox txtComunityName;
        ClonerMetro.MetroControlManagement.CheckboxMetro chk_Remember;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel metroPanel1;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPasscode;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnUserID;



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnMainInput = new System.Windows.Forms.Panel();
            this.lblAgrPrivacy = new System.Windows.Forms.Label();
            this.lblAgrAuthentical = new System.Windows.Forms.Label();
            this.cbPrivacyAgr = new System.Windows.Forms.ComboBox();
            this.cbAuthenAgr = new System.Windows.Forms.ComboBox();
            this.lblChooseSNMP = new System.Windows.Forms.Panel();
            this.radioSNMPv2 = new System.Windows.Forms.RadioButton();
            this.radioSNMPv3 = new System.Windows.Forms.RadioButton();
            this.metroPanel1 = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txtPrivacyPassword = new ClonerMetro.WatermarkTextBox();
            this.pnPasscode = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txt_AuthenticationPass = new ClonerMetro.WatermarkTextBox();
            this.pnUserID = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txtComunityName = new ClonerMetro.WatermarkTextBox();
            this.txt_UserName = new ClonerMetro.WatermarkTextBox();
            this.chk_Remember = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.pnMainInput.SuspendLayout();
            this.lblChooseSNMP.SuspendLayout();
            this.metroPanel1.SuspendLayout();
            this.pnPasscode.SuspendLayout();
            this.pnUserID.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnMainInput
            // 
            this.pnMainInput.Controls.Add(this.lblAgrPrivacy);
            this.pnMainInput.Controls.Add(this.lblAgrAuthentical);
            this.pnMainInput.Controls.Add(this.cbPrivacyAgr);
            this.pnMainInput.Controls.Add(this.cbAuthenAgr);
            this.pnMainInput.Controls.Add(this.lblChooseSNMP);
            this.pnMainInput.Controls.Add(this.metroPanel1);
            this.pnMainInput.Controls.Add(this.pnPasscode);
            this.pnMainInput.Controls.Add(this.pnUserID);
            this.pnMainInput.Controls.Add(this.chk_Remember);
            this.pnMainInput.Controls.Add(this.btn_cancel);
            this.pnMainInput.Controls.Add(this.btn_OK);
            this.pnMainInput.Location = new System.Drawing.Point(0, 0);
            this.pnMainInput.Name = "pnMainInput";
            this.pnMainInput.Size = new System.Drawing.Size(1080, 340);
            this.pnMainInput.TabIndex = 0;
            this.pnMainInput.Paint += new System.Windows.Forms.PaintEventHandler(this.pnMainInput_Paint);
            // 
            // lblAgrPrivacy
            // 
            this.lblAgrPrivacy.AutoSize = true;
            this.lblAgrPrivacy.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAgrPrivacy.ForeColor = System.Drawing.Color.White;
            this.lblAgrPrivacy.Location = new System.Drawing.Point(650, 133);
            this.lblAgrPrivacy.Name = "lblAgrPrivacy";
            this.lblAgrPrivacy.Size = new System.Drawing.Size(67, 17);
            this.lblAgrPrivacy.TabIndex = 17;
            this.lblAgrPrivacy.Text = "Algorithm";
            // 
            // lblAgrAuthentical
            // 
            this.lblAgrAuthentical.AutoSize = true;
            this.lblAgrAuthentical.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAgrAuthentical.ForeColor = System.Drawing.Color.White;
            this.lblAgrAuthentical.Location = new System.Drawing.Point(650, 101);
            this.lblAgrAuthentical.Name = "lblAgrAuthentical";
            this.lblAgrAuthentical.Size = new System.Drawing.Size(67, 17);
            this.lblAgrAuthentical.TabIndex = 16;
            this.lblAgrAuthentical.Text = "Algorithm";
            // 
            // cbPrivacyAgr
            // 
            this.cbPrivacyAgr.FormattingEnabled = true;
            this.cbPrivacyAgr.Location = new System.Drawing.Point(758, 130);
            this.cbPrivacyAgr.Name = "cbPrivacyAgr";
            this.cbPrivacyAgr.Size = new System.Drawing.Size(91, 21);
            this.cbPrivacyAgr.TabIndex = 15;
            // 
            // cbAuthenAgr
            // 
            this.cbAuthenAgr.FormattingEnabled = true;
            this.cbAuthenAgr.Location = new System.Drawing.Point(758, 98);
            this.cbAuthenAgr.Name = "cbAuthenAgr";
            this.cbAuthenAgr.Size = new System.Drawing.Size(91, 21);
            this.cbAuthenAgr.TabIndex = 14;
            this.cbAuthenAgr.SelectedIndexChanged += new System.EventHandler(this.cbAuthenAgr_SelectedIndexChanged);
            // 
            // lblChooseSNMP
            // 
            this.lblChooseSNMP.Controls.Add(this.radioSNMPv2);
            this.lblChooseSNMP.Controls.Add(this.radioSNMPv3);
            this.lblChooseSNMP.Location = new System.Drawing.Point(62, 50);
            this.lblChooseSNMP.Name = "lblChooseSNMP";
            this.lblChooseSNMP.Size = new System.Drawing.Size(200, 76);
            this.lblChooseSNMP.TabIndex = 13;
            // 
            // radioSNMPv2
            // 
            this.radioSNMPv2.AutoSize = true;
            this.radioSNMPv2.BackColor = System.Drawing.Color.Transparent;
            this.radioSNMPv2.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.radioSNMPv2.Location = new System.Drawing.Point(55, 14);
            this.radioSNMPv2.Name = "radioSNMPv2";
            this.radioSNMPv2.Size = new System.Drawing.Size(94, 17);
            this.radioSNMPv2.TabIndex = 10;
            this.radioSNMPv2.TabStop = true;
            this.radioSNMPv2.Text = "SNMP v1/v2c";
            this.radioSNMPv2.UseVisualStyleBackColor = false;
            this.radioSNMPv2.CheckedChanged += new System.EventHandler(this.radioSNMPv2_CheckedChanged);
            // 
            // radioSNMPv3
            // 
            this.radioSNMPv3.AutoSize = true;
            this.radioSNMPv3.BackColor = System.Drawing.Color.Transparent;
            this.radioSNMPv3.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.radioSNMPv3.Location = new System.Drawing.Point(55, 37);
            this.radioSNMPv3.Name = "radioSNMPv3";
            this.radioSNMPv3.Size = new System.Drawing.Size(71, 17);
            this.radioSNMPv3.TabIndex = 11;
            this.radioSNMPv3.TabStop = true;
            this.radioSNMPv3.Text = "SNMP v3";
            this.radioSNMPv3.UseVisualStyleBackColor = false;
            this.radioSNMPv3.CheckedChanged += new System.EventHandler(this.radioSNMPv3_CheckedChanged);
            // 
            // metroPanel1
            // 
            this.metroPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.metroPanel1.BorderSize = 0;
            this.metroPanel1.Controls.Add(this.txtPrivacyPassword);
            this.metroPanel1.CustomBackground = false;
            this.metroPanel1.HorizontalScrollbar = false;
            this.metroPanel1.HorizontalScrollbarBarColor = true;
            this.metroPanel1.HorizontalScrollbarHighlightOnWheel = false;
            this.metroPanel1.HorizontalScrollbarSize = 10;
            this.metroPanel1.IsBorder = false;
            this.metroPanel1.Location = new System.Drawing.Point(301, 124);
            this.metroPanel1.Name = "metroPanel1";
            this.metroPanel1.Size = new System.Drawing.Size(311, 23);
            this.metroPanel1.Style = ClonerMetro.MetroColorStyle.Blue;
            this.metroPanel1.StyleManager = null;
            this.metroPanel1.TabIndex = 9;
            this.metroPanel1.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.metroPanel1.VerticalScrollbar = false;
            this.metroPanel1.VerticalScrollbarBarColor = true;
            this.metroPanel1.VerticalScrollbarHighlightOnWheel = false;
            this.metroPanel1.VerticalScrollbarSize = 10;
            // 
            // txtPrivacyPassword
            // 
            this.txtPrivacyPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(135)))), ((int)(((byte)(204)))));
            this.txtPrivacyPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPrivacyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txtPrivacyPassword.ForeColor = System.Drawing.Color.White;
            this.txtPrivacyPassword.Location = new System.Drawing.Point(1, 1);
            this.txtPrivacyPassword.MaxLength = 50;
            this.txtPrivacyPassword.Multiline = true;
            this.txtPrivacyPassword.Name = "txtPrivacyPassword";
            this.txtPrivacyPassword.PasswordChar = '*';
            this.txtPrivacyPassword.Size = new System.Drawing.Size(309, 21);
            this.txtPrivacyPassword.TabIndex = 11;
            this.txtPrivacyPassword.WaterMarkColor = System.Drawing.Color.White;
            this.txtPrivacyPassword.WaterMarkText = "Enter privacy password (8-32 bytes)";
            // 
            // pnPasscode
            // 
            this.pnPasscode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.pnPasscode.BorderSize = 0;
            this.pnPasscode.Controls.Add(this.txt_AuthenticationPass);
            this.pnPasscode.CustomBackground = false;
            this.pnPasscode.HorizontalScrollbar = false;
            this.pnPasscode.HorizontalScrollbarBarColor = true;
            this.pnPasscode.HorizontalScrollbarHighlightOnWheel = false;
            this.pnPasscode.HorizontalScrollbarSize = 10;
            this.pnPasscode.IsBorder = false;
            this.pnPasscode.Location = new System.Drawing.Point(300, 92);
            this.pnPasscode.Name = "pnPasscode";
            this.pnPasscode.Size = new System.Drawing.Size(311, 23);
            this.pnPasscode.Style = ClonerMetro.MetroColorStyle.Blue;
            this.pnPasscode.StyleManager = null;
            this.pnPasscode.TabIndex = 8;
            this.pnPasscode.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.pnPasscode.VerticalScrollbar = false;
            this.pnPasscode.VerticalScrollbarBarColor = true;
            this.pnPasscode.VerticalScrollbarHighlightOnWheel = false;
            this.pnPasscode.VerticalScrollbarSize = 10;
            // 
            // txt_AuthenticationPass
            // 
            this.txt_AuthenticationPass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(135)))), ((int)(((byte)(204)))));
            this.txt_AuthenticationPass.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_AuthenticationPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txt_AuthenticationPass.ForeColor = System.Drawing.Color.White;
            this.txt_AuthenticationPass.Location = new System.Drawing.Point(1, 1);
            this.txt_AuthenticationPass.MaxLength = 50;
            this.txt_AuthenticationPass.Multiline = true;
            this.txt_AuthenticationPass.Name = "txt_AuthenticationPass";
            this.txt_AuthenticationPass.PasswordChar = '*';
            this.txt_AuthenticationPass.Size = new System.Drawing.Size(309, 21);
            this.txt_AuthenticationPass.TabIndex = 0;
            this.txt_AuthenticationPass.WaterMarkColor = System.Drawing.Color.White;
            this.txt_AuthenticationPass.WaterMarkText = "Enter authentication password (8-32 bytes)";
            // 
            // pnUserID
            // 
            this.pnUserID.BorderColor = System.Drawing.Color.White;
            this.pnUserID.BorderSize = 1;
            this.pnUserID.Controls.Add(this.txtComunityName);
            this.pnUserID.Controls.Add(this.txt_UserName);
            this.pnUserID.CustomBackground = false;
            this.pnUserID.HorizontalScrollbar = false;
            this.pnUserID.HorizontalScrollbarBarColor = true;
            this.pnUserID.HorizontalScrollbarHighlightOnWheel = false;
            this.pnUserID.HorizontalScrollbarSize = 10;
            this.pnUserID.IsBorder = true;
            this.pnUserID.Location = new System.Drawing.Point(300, 59);
            this.pnUserID.Name = "pnUserID";
            this.pnUserID.Size = new System.Drawing.Size(311, 23);
            this.pnUserID.Style = ClonerMetro.MetroColorStyle.Blue;
            this.pnUserID.StyleManager = null;
            this.pnUserID.TabIndex = 7;
            this.pnUserID.Theme = ClonerMetro.MetroThemeStyle.Light;
            this.pnUserID.VerticalScrollbar = false;
            this.pnUserID.VerticalScrollbarBarColor = true;
            this.pnUserID.VerticalScrollbarHighlightOnWheel = false;
            this.pnUserID.VerticalScrollbarSize = 10;
            // 
            // txtComunityName
            // 
            this.txtComunityName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(135)))), ((int)(((byte)(204)))));
            this.txtComunityName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtComunityName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txtComunityName.ForeColor = System.Drawing.Color.White;
            this.txtComunityName.Location = new System.Drawing.Point(1, 1);
            this.txtComunityName.MaxLength = 50;
            this.txtComunityName.Multiline = true;
            this.txtComunityName.Name = "txtComunityName";
            this.txtComunityName.Size = new System.Drawing.Size(309, 21);
            this.txtComunityName.TabIndex = 12;
            this.txtComunityName.WaterMarkColor = System.Drawing.Color.White;
            this.txtComunityName.WaterMarkText = "Enter community name (Read only)";
            // 
            // txt_UserName
            // 
            this.txt_UserName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(135)))), ((int)(((byte)(204)))));
            this.txt_UserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_UserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txt_UserName.ForeColor = System.Drawing.Color.White;
            this.txt_UserName.Location = new System.Drawing.Point(1, 1);
            this.txt_UserName.MaxLength = 50;
            this.txt_UserName.Multiline = true;
            this.txt_UserName.Name = "txt_UserName";
            this.txt_UserName.Size = new System.Drawing.Size(309, 21);
            this.txt_UserName.TabIndex = 0;
            this.txt_UserName.WaterMarkColor = System.Drawing.Color.White;
            this.txt_UserName.WaterMarkText = "Enter user name";
            this.txt_UserName.WordWrap = false;
            // 
            // chk_Remember
            // 
            this.chk_Remember.AutoSize = true;
            this.chk_Remember.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_Remember.ForeColor = System.Drawing.Color.White;
            this.chk_Remember.Location = new System.Drawing.Point(303, 159);
            this.chk_Remember.Name = "chk_Remember";
            this.chk_Remember.Size = new System.Drawing.Size(97, 23);
            this.chk_Remember.TabIndex = 1;
            this.chk_Remember.Text = "Remember";
            this.chk_Remember.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.TypeMessage;
            this.chk_Remember.UseVisualStyleBackColor = true;
            this.chk_Remember.CheckedChanged += new System.EventHandler(this.chk_Remember_CheckedChanged);
            // 
            // btn_cancel
            // 
            this.btn_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btn_cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderSize = 0;
            this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_cancel.ForeColor = System.Drawing.Color.White;
            this.btn_cancel.Location = new System.Drawing.Point(525, 232);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(120, 34);
            this.btn_cancel.TabIndex = 3;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = false;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(42)))), ((int)(((byte)(172)))), ((int)(((byte)(233)))));
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.FlatAppearance.BorderSize = 0;
            this.btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_OK.ForeColor = System.Drawing.Color.White;
            this.btn_OK.Location = new System.Drawing.Point(666, 232);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(120, 34);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = false;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // DlgSetSNMP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(135)))), ((int)(((byte)(204)))));
            this.ClientSize = new System.Drawing.Size(1080, 340);
            this.ControlBox = false;
            this.Controls.Add(this.pnMainInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DlgSetSNMP";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DlgSetSNMP_Load);
            this.pnMainInput.ResumeLayout(false);
            this.pnMainInput.PerformLayout();
            this.lblChooseSNMP.ResumeLayout(false);
            this.lblChooseSNMP.PerformLayout();
            this.metroPanel1.ResumeLayout(false);
            this.metroPanel1.PerformLayout();
            this.pnPasscode.ResumeLayout(false);
            this.pnPasscode.PerformLayout();
            this.pnUserID.ResumeLayout(false);
            this.pnUserID.PerformLayout();
            this.ResumeLayout(false);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);

        }
        #endregion

    }
}
