/*
 * Shows a notice window over its MetroWindow owner, matching the owner's width. The constructor
 * dims the owner with its overlay and hooks Closing so the overlay is lifted however the window
 * closes. Alt+F4 is swallowed, so code holding the dialog ends it through CloseFromParent.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using VELMEREN.Common;

namespace VELMEREN.View
{
    /// <summary>
    /// Interaction logic for DlgAlertSending.xaml
    /// </summary>
    public partial class DlgAlertSending : MetroWindow
    {

        readonly MetroWindow metroWindow;

        public DlgAlertSending(Window owner,double width)
        {
            InitializeComponent();
            Initialize();

            this.Width = width - 2;

            // The owner must be a MetroWindow; any other window makes this cast throw, and a null
            // owner fails on the next line.
            metroWindow = (MetroWindow)owner;
            Width = metroWindow.Width;
            Owner = metroWindow;
            ShowInTaskbar = false;
            metroWindow.ShowOverlayAsync();
            Closing += EventOnClosing;
        }

        #region [public function]

        public bool Initialize()
        {
            return Utils.MultiLanguage(this);
        }
        #endregion

        private void EventOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (metroWindow != null)
            {
                metroWindow.HideOverlayAsync();
            }
        }

        /// <summary>
        /// Close still raises Closing, so the owner's overlay is hidden here too.
        /// </summary>
        public void CloseFromParent()
        {
            this.Close();
        }

        private void MetroWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }
    }
}
