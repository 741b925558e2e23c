using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    partial class DlgAddPrinter
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox btn_Back;
        private System.Windows.Forms.Label labelTitle;
        private ClonerMetro.MetroControlManagement.Controls.MetroPanel pnAddress;
        private WatermarkTextBox txt_Address;
        private System.Windows.Forms.PictureBox btn_Search;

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
            this.pnAddress = new ClonerMetro.MetroControlManagement.Controls.MetroPanel();
            this.txt_Address = new WatermarkTextBox();
            this.btn_Search = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Back)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Search)).BeginInit();
            this.pnAddress.SuspendLayout();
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
            this.labelTitle.Size = new System.Drawing.Size(300, 55);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Add Printer";
            // 
            // pnAddress
            // 
            this.pnAddress.BorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.pnAddress.BorderSize = 1;
            this.pnAddress.Controls.Add(this.txt_Address);
            this.pnAddress.CustomBackground = false;
            this.pnAddress.HorizontalScrollbar = false;
            this.pnAddress.HorizontalScrollbarBarColor = true;
            this.pnAddress.HorizontalScrollbarHighlightOnWheel = false;
            this.pnAddress.HorizontalScrollbarSize = 10;
            this.pnAddress.IsBorder = true;
            this.pnAddress.Location = new System.Drawing.Point(93, 200);
            this.pnAddress.Name = "pnAddress";
            this.pnAddress.Size = new System.Drawing.Size(400, 32);
            this.pnAddress.Style = MetroColorStyle.Blue;
            this.pnAddress.StyleManager = null;
            this.pnAddress.TabIndex = 2;
            this.pnAddress.Theme = MetroThemeStyle.Light;
            this.pnAddress.VerticalScrollbar = false;
            this.pnAddress.VerticalScrollbarBarColor = true;
            this.pnAddress.VerticalScrollbarHighlightOnWheel = false;
            this.pnAddress.VerticalScrollbarSize = 10;
            // 
            // txt_Address
            // 
            this.txt_Address.BackColor = System.Drawing.Color.White;
            this.txt_Address.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_Address.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular);
            this.txt_Address.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.txt_Address.Location = new System.Drawing.Point(6, 6);
            this.txt_Address.MaxLength = 255;
            this.txt_Address.Name = "txt_Address";
            this.txt_Address.Size = new System.Drawing.Size(388, 20);
            this.txt_Address.TabIndex = 0;
            this.txt_Address.WaterMarkColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.txt_Address.WaterMarkText = "Enter the printer's IP address or host name";
            // 
            // btn_Search
            // 
            this.btn_Search.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_Search.Image = global::ClonerMetro.Properties.Resources.Search_Normal;
            this.btn_Search.Location = new System.Drawing.Point(503, 200);
            this.btn_Search.Name = "btn_Search";
            this.btn_Search.Size = new System.Drawing.Size(32, 32);
            this.btn_Search.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btn_Search.TabIndex = 3;
            this.btn_Search.TabStop = false;
            this.btn_Search.Click += new System.EventHandler(this.btn_Search_Click);
            this.btn_Search.EnabledChanged += new System.EventHandler(this.btn_Search_EnabledChanged);
            this.btn_Search.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_Search_MouseDown);
            this.btn_Search.MouseEnter += new System.EventHandler(this.btn_Search_MouseEnter);
            this.btn_Search.MouseLeave += new System.EventHandler(this.btn_Search_MouseLeave);
            // 
            // DlgAddPrinter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1280, 720);
            this.Controls.Add(this.btn_Back);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pnAddress);
            this.Controls.Add(this.btn_Search);
            this.DisplayHeader = false;
            this.MaximizeBox = false;
            this.Name = "DlgAddPrinter";
            this.Padding = new System.Windows.Forms.Padding(20, 30, 20, 20);
            this.Resizable = false;
            this.ShadowType = ClonerMetro.MetroControlManagement.Forms.ShadowType.None;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.DlgAddPrinter_Load);
            this.LocationChanged += new System.EventHandler(this.DlgAddPrinter_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.btn_Back)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btn_Search)).EndInit();
            this.pnAddress.ResumeLayout(false);
            this.pnAddress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
