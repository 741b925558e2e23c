using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    partial class DlgAppOverView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox btn_Back;
        private System.Windows.Forms.Label labelTitle;
        private WidgetButton wgButton;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblInstalled;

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
            this.btn_Back = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.wgButton = new WidgetButton();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblInstalled = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Back)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Back
            // 
            this.btn_Back.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_Back.Image = global::ClonerMetro.Properties.Resources.Back_normal;
            this.btn_Back.Location = new System.Drawing.Point(30, 58);
            this.btn_Back.Name = "btn_Back";
            this.btn_Back.Size = new System.Drawing.Size(40, 40);
            this.btn_Back.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_Back.TabIndex = 0;
            this.btn_Back.TabStop = false;
            this.btn_Back.Click += new System.EventHandler(this.btn_Back_Click);
            this.btn_Back.EnabledChanged += new System.EventHandler(this.btn_Back_EnabledChanged);
            this.btn_Back.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_Back_MouseDown);
            this.btn_Back.MouseEnter += new System.EventHandler(this.btn_Back_MouseEnter);
            this.btn_Back.MouseLeave += new System.EventHandler(this.btn_Back_MouseLeave);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.labelTitle.Location = new System.Drawing.Point(90, 49);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(200, 55);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "App";
            // 
            // wgButton
            // 
            this.wgButton.Location = new System.Drawing.Point(93, 200);
            this.wgButton.Name = "wgButton";
            this.wgButton.Size = new System.Drawing.Size(370, 100);
            this.wgButton.TabIndex = 2;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblVersion.Location = new System.Drawing.Point(93, 430);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(0, 20);
            this.lblVersion.TabIndex = 3;
            // 
            // lblInstalled
            // 
            this.lblInstalled.AutoSize = true;
            this.lblInstalled.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstalled.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblInstalled.Location = new System.Drawing.Point(93, 460);
            this.lblInstalled.Name = "lblInstalled";
            this.lblInstalled.Size = new System.Drawing.Size(0, 20);
            this.lblInstalled.TabIndex = 4;
            // 
            // DlgAppOverView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.btn_Back);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.wgButton);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblInstalled);
            this.DisplayHeader = false;
            this.MaximizeBox = false;
            this.Name = "DlgAppOverView";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = ClonerMetro.MetroControlManagement.Forms.ShadowType.None;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.LocationChanged += new System.EventHandler(this.DlgAppOverView_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.btn_Back)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
