/*
 * Shows a modal window over a MahApps MetroWindow and dims the owner with its overlay while open.
 * At construction it localizes its text and stores the alert type. When loaded, BACKUP, RESTORE
 * and DUPLICATE show a progress message with no buttons; any other type shows the alert panel with
 * OK and Cancel, whose handlers set DialogResult. Closing hides the owner's overlay, and Alt+F4 is
 * swallowed by the key handler.
 */
using System.Windows;
using System.Windows.Input;
using TORDETEC.Common;
using MahApps.Metro.Controls;

namespace TORDETEC.Model
{
    /// <summary>
    /// Interaction logic for DlgAlertRestore.xaml
    /// </summary>
    public partial class DlgAlertRestore : MetroWindow
    {
        private ALERTTYPE m_Type;
        /// <summary>
        /// The owner is kept so that its overlay can be hidden when this window closes.
        /// </summary>
        private MetroWindow metroWindow;

        public DlgAlertRestore(Window owner, double width, ALERTTYPE type)
        {
            InitializeComponent();

            // The owner must be a MetroWindow; any other Window makes this cast throw.
            this.metroWindow = (MetroWindow)owner;
            this.Width = width;
            this.Owner = metroWindow;
            this.ShowInTaskbar = false;
            // The returned task is not awaited, so construction continues while the overlay
            // appears.
            this.metroWindow.ShowOverlayAsync();

            // Localization runs first; for the three progress types, DisplayControl later
            // overwrites IDS_RESTORING with its own message.
            this.Initialize();
            this.m_Type = type;
            this.Loaded += new RoutedEventHandler(this.EventOnload);
            this.Closing += new System.ComponentModel.CancelEventHandler(EventOnClosing);
        }

        /// <summary> Event closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventOnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs however the window closes, including when DialogResult is set, so the owner's
            // overlay is cleared each time.
            if (this.metroWindow != null)
            {
                this.metroWindow.HideOverlayAsync();
            }
        }

        /// <summary> when window load event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventOnload(object sender, RoutedEventArgs e)
        {
            this.DisplayControl();
        }

        /// <summary>Set display
        /// </summary>
        private void DisplayControl()
        {
            if (this.m_Type == ALERTTYPE.BACKUP)
            {
                this.stp_restoring.Visibility = Visibility.Visible;
                this.stp_alert.Visibility = Visibility.Collapsed;
                this.IDS_OK.Visibility = Visibility.Collapsed;
                this.IDS_CANCEL.Visibility = Visibility.Collapsed;
                this.IDS_RESTORING.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_BACKUPING);
            }
            else if (this.m_Type == ALERTTYPE.RESTORE)
            {
                this.stp_restoring.Visibility = Visibility.Visible;
                this.stp_alert.Visibility = Visibility.Collapsed;
                this.IDS_OK.Visibility = Visibility.Collapsed;
                this.IDS_CANCEL.Visibility = Visibility.Collapsed;
                this.IDS_RESTORING.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_RESTORING);
            }
            else if (this.m_Type == ALERTTYPE.DUPLICATE)
            {
                this.stp_restoring.Visibility = Visibility.Visible;
                this.stp_alert.Visibility = Visibility.Collapsed;
                this.IDS_OK.Visibility = Visibility.Collapsed;
                this.IDS_CANCEL.Visibility = Visibility.Collapsed;
                this.IDS_RESTORING.Text = LocalizeHelper.Instance.Content(LocalizeID.IDS_DUPLICATING);
            }
            else
            {
                this.stp_restoring.Visibility = Visibility.Collapsed;
                this.stp_alert.Visibility = Visibility.Visible;
                this.IDS_OK.Visibility = Visibility.Visible;
                this.IDS_CANCEL.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Initialize resources
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            return Utilities.MultiLanguage(this);
        }

        /// <summary> processing OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IDS_OK_Click(object sender, RoutedEventArgs e)
        {
            // On a window shown with ShowDialog, setting DialogResult closes it and becomes the
            // ShowDialog return value.
            DialogResult = true;
        }

        /// <summary> processing CANCEL button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IDS_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>Check close window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MetroWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with F4 in SystemKey; marking it handled stops further
            // processing of that key press.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }
    }
}
