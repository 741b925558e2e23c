/*
 * Shows one widget as a clickable tile: its icon in a picture box, its name both over the icon and
 * beside it, and a short description. The widget data must be assigned through WgItem before the
 * control loads, because Load calls SetButton, which reads it. A null widget ID hides and disables
 * the tile. SetButton also applies the display mode and a scale factor to the size and fonts. A
 * left-button release inside the tile in normal mode raises ShowOverviewEvent with the widget's
 * ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using ClonerMetro.Common;
using ClonerMetro;
using ClonerMetro.Common.JSon;
using ClonerMetro.Common.CommandFile;
using Microsoft.Win32;

namespace ClonerMetro
{
    /// <summary>
    /// A button control that shows a widget's icon, name and description.
    /// </summary>
    public class WidgetButton : UserControl
    {
        public const int MODE_NORMAL = 0;
        public const int MODE_OVERVIEW = 1;

        /// <summary>
        /// Subscribers receive the ID captured by SetButton from the widget's data.
        /// </summary>
        public delegate void ShowOverviewEventHandler(string id);
        public event ShowOverviewEventHandler ShowOverviewEvent;

        /// <summary>
        /// Read only by SetButton and the mouse handler; changing it after load has no effect on
        /// layout until SetButton runs again through SetScale.
        /// </summary>
        public Common.CommandFile.DISPLAY_MODE displayMode;

        private ClonerMetro.Common.JSon.WidgetAppInfo wgItem;

        private string id;
        public WidgetButton()
        {
            InitializeComponent();
            // Making the picture box the label's parent lets the label's transparent background
            // show the icon; its designer location (11, 71) is then relative to the picture box.
            lb_AppNameOnPic.Parent = picBox;
            ManagerFont.ApplyToControls(Controls);
        }

        /// <summary>
        /// Write-only; it must be set before the control's Load event, which calls SetButton.
        /// </summary>
        public WidgetAppInfo WgItem
        {
            set
            {
                this.wgItem = value;
            }
        }
        #region Event
        private void WidgetButton_Load(object sender, EventArgs e)
        {
            SetButton();
        }
        #endregion

        #region Method

        /// <summary>
        /// In debug-file mode the plain settings file is read directly; otherwise the encoded file
        /// is first decoded to gAppSettingFile, read, and then deleted, so the decoded copy exists
        /// only during this call.
        /// </summary>
        public static string CurrentLanguage()
        {
            string codeLang = string.Empty;
            if (AppSetting.isFileDebug)
            {
                // The key is the current language code as text, read from the language section of
                // the settings file.
                codeLang = Common.IniSetting.GetSetting(AppSetting.initialSectionLanguage, Localize.gCurrentLangCode.ToString(),
                                  AppSetting.gAppSettingFile);
            }
            else
            {
                NativeMethods.DecodeXMLFile(AppSetting.gAppSettingFileEncode, AppSetting.gAppSettingFile);
                codeLang = Common.IniSetting.GetSetting(AppSetting.initialSectionLanguage, Localize.gCurrentLangCode.ToString(),
                                   AppSetting.gAppSettingFile);
                if (File.Exists(AppSetting.gAppSettingFile)) File.Delete(AppSetting.gAppSettingFile);
            }
            return codeLang;
        }

        public int GetWGBtnWidth()
        {
            return this.ClientRectangle.Width;
        }

        public int GetWGBtnHeight()
        {
            return this.ClientRectangle.Height;
        }
        /// <summary>
        /// The factor applies to the current size and font sizes, not the designer ones: a 12-point
        /// name label becomes 18 points after SetScale(1.5), and 27 points after a second
        /// SetScale(1.5).
        /// </summary>
        public void SetScale(float fScale)
        {
            SetButton(fScale);
        }

        /// <summary>
        /// Refreshes the widget's language but blanks every text label.
        /// </summary>
        public void SetInfoEmpty()
        {
            wgItem.Lang = WidgetButton.CurrentLanguage();
            lb_AppName.Text = string.Empty;
            lb_AppNameOnPic.Text = string.Empty;
            lb_LongDescr.Text = string.Empty;
        }

        public string GetWGName()
        {
            return wgItem.TextName;
        }

        /// <summary>
        /// Called on Load with factor 1 and again from SetScale; a null widget ID selects the
        /// empty, hidden state.
        /// </summary>
        private void SetButton(float fScale = 1.0f)
        {
            if (wgItem.ID != null)
            {
                id = wgItem.ID;

                // Image.FromFile throws if the icon path does not exist or is not a readable
                // image.
                Image imgIcon = Image.FromFile(wgItem.Icon_LocalPath);
                this.picBox.Image = imgIcon;

                this.picBox.SizeMode = PictureBoxSizeMode.StretchImage;

                wgItem.Lang = WidgetButton.CurrentLanguage();
                lb_AppName.Text = wgItem.TextName;
                lb_AppNameOnPic.Text = wgItem.TextName;
                lb_LongDescr.Text = wgItem.TextShort_Description;

                this.Scale(fScale);
                // In overview mode the name beside the icon is hidden, and the description moves
                // up into its place.
                if (this.displayMode == Common.CommandFile.DISPLAY_MODE.MODE_OVERVIEW)
                {
                    lb_AppName.Visible = false;
                    lb_LongDescr.Location = lb_AppName.Location;

                }

                // Each font is rebuilt at its current point size times fScale, keeping family,
                // style and character set.
                var tmp = lb_AppName.Font;
                lb_AppName.Font = new Font(tmp.FontFamily, tmp.SizeInPoints * fScale, tmp.Style, GraphicsUnit.Point, tmp.GdiCharSet, tmp.GdiVerticalFont);
                tmp = lb_LongDescr.Font;
                lb_LongDescr.Font = new Font(tmp.FontFamily, tmp.SizeInPoints * fScale, tmp.Style, GraphicsUnit.Point, tmp.GdiCharSet, tmp.GdiVerticalFont);
                // Bounds the description to the client area right of and below its top-left
                // corner. At scale 1 with the designer sizes this gives 370 - 160 = 210 by 100 -
                // 36 = 64, or 210 by 94 in overview mode, where the label sits at top 6.
                lb_LongDescr.MaximumSize = new Size(this.ClientRectangle.Right - lb_LongDescr.Left,
                                                    this.ClientRectangle.Bottom - lb_LongDescr.Top);
                tmp = lb_AppNameOnPic.Font;
                lb_AppNameOnPic.Font = new Font(tmp.FontFamily, tmp.SizeInPoints * fScale, tmp.Style, GraphicsUnit.Point, tmp.GdiCharSet, tmp.GdiVerticalFont);
            }
            else
            {
                // An entry without an ID still gets scaled, but it is disabled and hidden, with
                // its labels blank.
                SetInfoEmpty();
                panel2.Visible = false;

                this.Enabled = false;
                this.Scale(fScale);
                this.Visible = false;
            }
        }

        #endregion

        private void WidgetButton_MouseUp(object sender, MouseEventArgs e)
        {
            // The same handler is attached to the picture box and the labels, so e.X and e.Y are
            // relative to whichever control raised the event.
            if (e.Button != MouseButtons.Left) return;

            Point pCheck = new Point(e.X, e.Y);
            if (!this.ClientRectangle.Contains(pCheck)) return;

            // Clicks in overview mode are ignored; only normal mode opens the overview.
            if (displayMode == Common.CommandFile.DISPLAY_MODE.MODE_NORMAL)
            {
                this.ShowOverviewEvent(id);
            }
        }


        #region Componet Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when disposing managed resources, then lets the base
            // class release the control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.picBox = new System.Windows.Forms.PictureBox();
            this.lb_AppName = new System.Windows.Forms.Label();
            this.lb_LongDescr = new System.Windows.Forms.Label();
            this.lb_AppNameOnPic = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Location = new System.Drawing.Point(-1, -1);
            this.picBox.Margin = new System.Windows.Forms.Padding(0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(161, 101);
            this.picBox.TabIndex = 0;
            this.picBox.TabStop = false;
            this.picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_AppName
            // 
            this.lb_AppName.AutoSize = true;
            this.lb_AppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_AppName.Location = new System.Drawing.Point(160, 6);
            this.lb_AppName.Name = "lb_AppName";
            this.lb_AppName.Size = new System.Drawing.Size(92, 20);
            this.lb_AppName.TabIndex = 3;
            this.lb_AppName.Text = "[App Name]";
            this.lb_AppName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_LongDescr
            // 
            this.lb_LongDescr.AutoEllipsis = true;
            this.lb_LongDescr.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_LongDescr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lb_LongDescr.Location = new System.Drawing.Point(160, 36);
            this.lb_LongDescr.Margin = new System.Windows.Forms.Padding(0);
            this.lb_LongDescr.Name = "lb_LongDescr";
            this.lb_LongDescr.Size = new System.Drawing.Size(207, 58);
            this.lb_LongDescr.TabIndex = 4;
            this.lb_LongDescr.Text = "[Decription]";
            this.lb_LongDescr.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // lb_AppNameOnPic
            // 
            this.lb_AppNameOnPic.AutoSize = true;
            this.lb_AppNameOnPic.BackColor = System.Drawing.Color.Transparent;
            this.lb_AppNameOnPic.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppNameOnPic.ForeColor = System.Drawing.Color.White;
            this.lb_AppNameOnPic.Location = new System.Drawing.Point(11, 71);
            this.lb_AppNameOnPic.Name = "lb_AppNameOnPic";
            this.lb_AppNameOnPic.Size = new System.Drawing.Size(92, 20);
            this.lb_AppNameOnPic.TabIndex = 5;
            this.lb_AppNameOnPic.Text = "[App Name]";
            this.lb_AppNameOnPic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(160, 100);
            this.panel2.TabIndex = 6;
            // 
            // WidgetButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.lb_AppNameOnPic);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lb_AppName);
            this.Controls.Add(this.lb_LongDescr);
            this.Name = "WidgetButton";
            this.Size = new System.Drawing.Size(370, 100);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WidgetButton_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private IContainer components;

        /// <summary>
        /// Child controls created in InitializeComponent and positioned by SetButton.
        /// </summary>
        private PictureBox picBox;
        private Label lb_AppName;
        private Label lb_LongDescr;
        private Label lb_AppNameOnPic;
        private Panel panel2;

        #endregion
    }
}
