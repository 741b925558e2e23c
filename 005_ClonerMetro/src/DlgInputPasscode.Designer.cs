using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    partial class DlgInputPasscode
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnMainInput;
        private System.Windows.Forms.Label lblMessage;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnUserID;
        private WatermarkTextBox txt_UserID;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPasscode;
        private WatermarkTextBox txt_Passcode;
        private ClonerMetro.MetroControlManagement.CheckboxMetro chk_SavePass;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_OK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.pnMainInput = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnUserID = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txt_UserID = new WatermarkTextBox();
            this.pnPasscode = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txt_Passcode = new WatermarkTextBox();
            this.chk_SavePass = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.pnMainInput.SuspendLayout();
            this.pnUserID.SuspendLayout();
            this.pnPasscode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnMainInput
            // 
            this.pnMainInput.Controls.Add(this.lblMessage);
            this.pnMainInput.Controls.Add(this.pnUserID);
            this.pnMainInput.Controls.Add(this.pnPasscode);
            this.pnMainInput.Controls.Add(this.chk_SavePass);
            this.pnMainInput.Controls.Add(this.btn_cancel);
            this.pnMainInput.Controls.Add(this.btn_OK);
            this.pnMainInput.Location = new System.Drawing.Point(0, 0);
            this.pnMainInput.Name = "pnMainInput";
            this.pnMainInput.Size = new System.Drawing.Size(1080, 340);
            this.pnMainInput.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(127, 40);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(826, 60);
            this.lblMessage.TabIndex = 10;
            this.lblMessage.Text = "Enter the user ID and passcode of the printer.";
            // 
            // pnUserID
            // 
            this.pnUserID.BorderColor = System.Drawing.Color.FromArgb(238, 238, 238);
            this.pnUserID.BorderSize = 0;
            this.pnUserID.Controls.Add(this.txt_UserID);
            this.pnUserID.CustomBackground = false;
            this.pnUserID.HorizontalScrollbar = false;
            this.pnUserID.HorizontalScrollbarBarColor = true;
            this.pnUserID.HorizontalScrollbarHighlightOnWheel = false;
            this.pnUserID.HorizontalScrollbarSize = 10;
            this.pnUserID.IsBorder = false;
            this.pnUserID.Location = new System.Drawing.Point(623, 120);
            this.pnUserID.Name = "pnUserID";
            this.pnUserID.Size = new System.Drawing.Size(311, 23);
            this.pnUserID.Style = MetroColorStyle.Blue;
            this.pnUserID.StyleManager = null;
            this.pnUserID.TabIndex = 1;
            this.pnUserID.Theme = MetroThemeStyle.Light;
            this.pnUserID.VerticalScrollbar = false;
            this.pnUserID.VerticalScrollbarBarColor = true;
            this.pnUserID.VerticalScrollbarHighlightOnWheel = false;
            this.pnUserID.VerticalScrollbarSize = 10;
            // 
            // txt_UserID
            // 
            this.txt_UserID.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.txt_UserID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_UserID.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txt_UserID.ForeColor = System.Drawing.Color.White;
            this.txt_UserID.Location = new System.Drawing.Point(1, 1);
            this.txt_UserID.MaxLength = 50;
            this.txt_UserID.Multiline = true;
            this.txt_UserID.Name = "txt_UserID";
            this.txt_UserID.Size = new System.Drawing.Size(309, 21);
            this.txt_UserID.TabIndex = 0;
            this.txt_UserID.WaterMarkColor = System.Drawing.Color.White;
            this.txt_UserID.WaterMarkText = "Enter user ID";
            // 
            // pnPasscode
            // 
            this.pnPasscode.BorderColor = System.Drawing.Color.FromArgb(238, 238, 238);
            this.pnPasscode.BorderSize = 0;
            this.pnPasscode.Controls.Add(this.txt_Passcode);
            this.pnPasscode.CustomBackground = false;
            this.pnPasscode.HorizontalScrollbar = false;
            this.pnPasscode.HorizontalScrollbarBarColor = true;
            this.pnPasscode.HorizontalScrollbarHighlightOnWheel = false;
            this.pnPasscode.HorizontalScrollbarSize = 10;
            this.pnPasscode.IsBorder = false;
            this.pnPasscode.Location = new System.Drawing.Point(623, 160);
            this.pnPasscode.Name = "pnPasscode";
            this.pnPasscode.Size = new System.Drawing.Size(311, 23);
            this.pnPasscode.Style = MetroColorStyle.Blue;
            this.pnPasscode.StyleManager = null;
            this.pnPasscode.TabIndex = 2;
            this.pnPasscode.Theme = MetroThemeStyle.Light;
            this.pnPasscode.VerticalScrollbar = false;
            this.pnPasscode.VerticalScrollbarBarColor = true;
            this.pnPasscode.VerticalScrollbarHighlightOnWheel = false;
            this.pnPasscode.VerticalScrollbarSize = 10;
            // 
            // txt_Passcode
            // 
            this.txt_Passcode.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.txt_Passcode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_Passcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txt_Passcode.ForeColor = System.Drawing.Color.White;
            this.txt_Passcode.Location = new System.Drawing.Point(1, 1);
            this.txt_Passcode.MaxLength = 50;
            this.txt_Passcode.Multiline = true;
            this.txt_Passcode.Name = "txt_Passcode";
            this.txt_Passcode.PasswordChar = '*';
            this.txt_Passcode.Size = new System.Drawing.Size(309, 21);
            this.txt_Passcode.TabIndex = 0;
            this.txt_Passcode.WaterMarkColor = System.Drawing.Color.White;
            this.txt_Passcode.WaterMarkText = "Enter passcode";
            // 
            // chk_SavePass
            // 
            this.chk_SavePass.AutoSize = true;
            this.chk_SavePass.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_SavePass.ForeColor = System.Drawing.Color.White;
            this.chk_SavePass.Location = new System.Drawing.Point(624, 198);
            this.chk_SavePass.Name = "chk_SavePass";
            this.chk_SavePass.Size = new System.Drawing.Size(200, 23);
            this.chk_SavePass.TabIndex = 3;
            this.chk_SavePass.Text = "Remember passcode";
            this.chk_SavePass.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.TypeMessage;
            this.chk_SavePass.UseVisualStyleBackColor = true;
            // 
            // btn_cancel
            // 
            this.btn_cancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btn_cancel.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.FlatAppearance.BorderSize = 0;
            this.btn_cancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_cancel.ForeColor = System.Drawing.Color.White;
            this.btn_cancel.Location = new System.Drawing.Point(623, 278);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(120, 34);
            this.btn_cancel.TabIndex = 5;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = false;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // btn_OK
            // 
            this.btn_OK.BackColor = System.Drawing.Color.FromArgb(42, 172, 233);
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.FlatAppearance.BorderSize = 0;
            this.btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_OK.ForeColor = System.Drawing.Color.White;
            this.btn_OK.Location = new System.Drawing.Point(773, 278);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(120, 34);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = false;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // DlgInputPasscode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.ClientSize = new System.Drawing.Size(1080, 340);
            this.ControlBox = false;
            this.Controls.Add(this.pnMainInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DlgInputPasscode";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DlgInputPasscode_Load);
            this.pnMainInput.ResumeLayout(false);
            this.pnMainInput.PerformLayout();
            this.pnUserID.ResumeLayout(false);
            this.pnUserID.PerformLayout();
            this.pnPasscode.ResumeLayout(false);
            this.pnPasscode.PerformLayout();
            this.ResumeLayout(false);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
        }

        #endregion
    }
}
