/*
 * A modal dialog that asks for a panel lock password. It dims its owner window with an overlay
 * while open, can show an incorrect-password message on open, and on OK accepts only exactly four
 * digits before closing with a true result. The constructor shows the overlay and the Closing
 * handler hides it again. The entered text stays in PassWord for the caller to read.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace VELMEREN.View
{
    using VELMEREN.Common;
    using System.Text.RegularExpressions;
    using MahApps.Metro.Controls;

    /// <summary>
    /// PanelLockPasswordＤｉａｌｏｇ
    /// </summary>
    public partial class DlgPanelLockPassword : MetroWindow
    {
        private readonly MetroWindow metroWindow = null;
        public string PassWord { get; set; }

        public DlgPanelLockPassword(Window owner, double width,bool isShowError = false)
        {
            InitializeComponent();
            Initialize();
            // owner must be a MetroWindow, or this cast throws.
            metroWindow = (MetroWindow)owner;
            this.Width = width - 2;
            this.Owner = metroWindow;
            this.ShowInTaskbar = false;
            metroWindow.ShowOverlayAsync();
            this.Closing += EventOnClosing;
            this.tbx_password.Focus();
            stp_AlertPW.Visibility = Visibility.Hidden;
            if (isShowError)
            {
                tbl_Alert.Text = LocalizeHelper.Content("MSG_PASSWORD_INCORRECT");
                stp_AlertPW.Visibility = Visibility.Visible;
            }
        }

        public bool Initialize()
        {
            return Utils.MultiLanguage(this);
        }

        private void MetroWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            this.tbx_password.Focus();
            // Swallows Alt+F4, which arrives as Key.System with F4 in SystemKey, so the dialog
            // can't be closed that way.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }

        private void EventOnClosing(object sender, CancelEventArgs e)
        {
            if (metroWindow != null)
            {
                metroWindow.HideOverlayAsync();
            }
        }

        private void IDS_OK_Click(object sender, RoutedEventArgs e) 
        {
            tbx_password.Focus();
            this.PassWord = tbx_password.Password;
            // データ有効性確認
            bool ischeck = Regex.IsMatch(PassWord, "^\\d+$");
            if (!ischeck)
            {
                tbl_Alert.Text = LocalizeHelper.Content(LocalizeID.MSG_CONTENT_PANEL_LOCK_PASSWORD_ERROR);
                stp_AlertPW.Visibility = Visibility.Visible;
                return;
            }
            else if (PassWord.Length != 4)
            {
                tbl_Alert.Text = LocalizeHelper.Content(LocalizeID.IDS_PANEL_LOCK_PASSWORD_INVALID);
                stp_AlertPW.Visibility = Visibility.Visible;
                return;
            }
            stp_AlertPW.Visibility = Visibility.Hidden;
            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void IDS_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
