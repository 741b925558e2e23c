/*
 * Shows a message window over its MetroWindow owner, sized to the owner's width, with OK and
 * Cancel buttons that report the choice through DialogResult. The owner's overlay is shown on
 * construction and hidden from the Closing handler.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using VELMEREN.Common;

namespace VELMEREN.View
{
    /// <summary>
    /// Interaction logic for DlgMessageEx.xaml
    /// </summary>
    public partial class DlgMessageEx : MetroWindow
    {
        readonly MetroWindow metroWindow;
        
        public DlgMessageEx(Window owner)
        {
            InitializeComponent();
            Initialize();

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

        private void MetroWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }

        /// <summary>
        /// Assigning DialogResult closes a window shown through ShowDialog, which raises Closing
        /// and hides the owner's overlay. A window not shown modally throws
        /// InvalidOperationException here instead.
        /// </summary>
        private void IDS_OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void IDS_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
