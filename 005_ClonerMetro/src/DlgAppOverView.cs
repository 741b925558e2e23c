using ClonerMetro.Common;
using ClonerMetro.Common.JSon;
using ClonerMetro.HandleException;
using ClonerMetro.MetroControlManagement.Forms;
using ClonerMetro.WidgetManagement;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClonerMetro
{
    /// <summary>
    /// Overview of one app of the catalogue, opened from its tile on the Apps tab. It lies over
    /// the main window, which follows it through MoveForm; Back closes it.
    /// </summary>
    public partial class DlgAppOverView : MetroForm
    {
        #region Defines
        public delegate void MoveFormEventHandler(Point location);
        #endregion

        #region Field
        public event MoveFormEventHandler MoveForm;
        private PRINT_SETTING printer;
        #endregion

        #region Consctructor
        /// <summary>
        /// The printer is the one read in the printer view; it tells whether the app is installed
        /// on it.
        /// </summary>
        public DlgAppOverView(PRINT_SETTING printer)
        {
            InitializeComponent();
            this.printer = printer;
            ManagerFont.ApplyToControls(this.Controls);
        }
        #endregion

        #region Method
        /// <summary>
        /// Shows the catalogue entry whose app has this ID, as a large tile with its icon, name
        /// and description, its version, and the version installed on the printer if any.
        /// </summary>
        public void SetWidgetId(string id)
        {
            try
            {
                WidgetAppInfo appInfo = null;
                foreach (WidgetCatalogInfo catalogInfo in WidgetManager.Instance.ServerWidgetInfos.WidgetCatalog.ListWidgetCatalogInfo)
                {
                    if (catalogInfo.WidgetAppInfo != null && catalogInfo.WidgetAppInfo.WidgetAppInfo != null && catalogInfo.WidgetAppInfo.WidgetAppInfo.ID == id)
                    {
                        appInfo = catalogInfo.WidgetAppInfo.WidgetAppInfo;
                        break;
                    }
                }
                if (appInfo == null)
                {
                    return;
                }
                this.wgButton.WgItem = appInfo;
                this.wgButton.displayMode = Common.CommandFile.DISPLAY_MODE.MODE_OVERVIEW;
                this.wgButton.SetScale(2.0f);
                // Scaling moves the tile as well, so it is put back and the labels follow it.
                this.wgButton.Location = new Point(93, 200);
                this.lblVersion.Top = this.wgButton.Bottom + 30;
                this.lblInstalled.Top = this.lblVersion.Bottom + 10;
                this.labelTitle.Text = appInfo.TextName;
                this.Text = appInfo.TextName;
                if (appInfo.Version != null)
                {
                    this.lblVersion.Text = string.Format("Version {0}.{1}.{2}", appInfo.Version.Major, appInfo.Version.Minor, appInfo.Version.Revision);
                }
                if (printer.currentPrinterInfo != null && printer.currentPrinterInfo.Widget != null)
                {
                    foreach (Widget widget in printer.currentPrinterInfo.Widget)
                    {
                        if (widget.ID == id && widget.Version != null)
                        {
                            this.lblInstalled.Text = string.Format("Installed on the printer: version {0}.{1}.{2}", widget.Version.Major, widget.Version.Minor, widget.Version.Revision);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                HandleExceptionHelper.ProcessException(e, "Error");
            }
        }
        #endregion

        #region Event
        private void DlgAppOverView_LocationChanged(object sender, EventArgs e)
        {
            if (MoveForm != null)
            {
                MoveForm(this.Location);
            }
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

        private void btn_Back_EnabledChanged(object sender, EventArgs e)
        {
            this.btn_Back.Image = this.btn_Back.Enabled ? Properties.Resources.Back_normal : Properties.Resources.Back_disabled;
        }
        #endregion
    }
}
