using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    partial class DlgSetHttpPort
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnMainInput;
        private System.Windows.Forms.Button btn_cancel;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Label lblMessage;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnPasscode;
        private WatermarkTextBox txt_portnumber;
        private ClonerMetro.MetroControlManagement.CheckboxMetro chk_SavePort;
        private System.Windows.Forms.Label lblError;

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
            this.lblError = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pnPasscode = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txt_portnumber = new WatermarkTextBox();
            this.chk_SavePort = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.btn_OK = new System.Windows.Forms.Button();
            this.pnMainInput.SuspendLayout();
            this.pnPasscode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnMainInput
            // 
            this.pnMainInput.Controls.Add(this.lblError);
            this.pnMainInput.Controls.Add(this.lblMessage);
            this.pnMainInput.Controls.Add(this.pnPasscode);
            this.pnMainInput.Controls.Add(this.chk_SavePort);
            this.pnMainInput.Controls.Add(this.btn_cancel);
            this.pnMainInput.Controls.Add(this.btn_OK);
            this.pnMainInput.Location = new System.Drawing.Point(0, 0);
            this.pnMainInput.Name = "pnMainInput";
            this.pnMainInput.Size = new System.Drawing.Size(1080, 340);
            this.pnMainInput.TabIndex = 0;
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Location = new System.Drawing.Point(127, 63);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(35, 13);
            this.lblError.TabIndex = 11;
            this.lblError.Text = "label1";
            // 
            // lblMessage
            // 
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.White;
            this.lblMessage.Location = new System.Drawing.Point(226, 26);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(484, 50);
            this.lblMessage.TabIndex = 10;
            this.lblMessage.Click += new System.EventHandler(this.lblMessage_Click);
            // 
            // pnPasscode
            // 
            this.pnPasscode.BorderColor = System.Drawing.Color.FromArgb(238, 238, 238);
            this.pnPasscode.BorderSize = 0;
            this.pnPasscode.Controls.Add(this.txt_portnumber);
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
            this.pnPasscode.TabIndex = 8;
            this.pnPasscode.Theme = MetroThemeStyle.Light;
            this.pnPasscode.VerticalScrollbar = false;
            this.pnPasscode.VerticalScrollbarBarColor = true;
            this.pnPasscode.VerticalScrollbarHighlightOnWheel = false;
            this.pnPasscode.VerticalScrollbarSize = 10;
            // 
            // txt_portnumber
            // 
            this.txt_portnumber.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.txt_portnumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_portnumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic);
            this.txt_portnumber.ForeColor = System.Drawing.Color.White;
            this.txt_portnumber.Location = new System.Drawing.Point(1, 1);
            this.txt_portnumber.MaxLength = 4;
            this.txt_portnumber.Multiline = true;
            this.txt_portnumber.Name = "txt_portnumber";
            this.txt_portnumber.Size = new System.Drawing.Size(309, 21);
            this.txt_portnumber.TabIndex = 0;
            this.txt_portnumber.WaterMarkColor = System.Drawing.Color.White;
            this.txt_portnumber.WaterMarkText = "Enter port number";
            this.txt_portnumber.TextChanged += new System.EventHandler(this.txt_portnumber_TextChanged);
            this.txt_portnumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_portnumber_KeyPress);
            // 
            // chk_SavePort
            // 
            this.chk_SavePort.AutoSize = true;
            this.chk_SavePort.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_SavePort.ForeColor = System.Drawing.Color.White;
            this.chk_SavePort.Location = new System.Drawing.Point(624, 198);
            this.chk_SavePort.Name = "chk_SavePort";
            this.chk_SavePort.Size = new System.Drawing.Size(200, 23);
            this.chk_SavePort.TabIndex = 1;
            this.chk_SavePort.Text = "Remember port number";
            this.chk_SavePort.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.TypeMessage;
            this.chk_SavePort.UseVisualStyleBackColor = true;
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
            this.btn_cancel.TabIndex = 3;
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
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = false;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // DlgSetHttpPort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 135, 204);
            this.ClientSize = new System.Drawing.Size(1080, 340);
            this.ControlBox = false;
            this.Controls.Add(this.pnMainInput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DlgSetHttpPort";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.DlgSetHttpPort_Load);
            this.pnMainInput.ResumeLayout(false);
            this.pnMainInput.PerformLayout();
            this.pnPasscode.ResumeLayout(false);
            this.pnPasscode.PerformLayout();
            this.ResumeLayout(false);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form_Closed);
        }

        #endregion
    }
}
