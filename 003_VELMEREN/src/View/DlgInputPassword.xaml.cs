/*
 * Asks for a password twice and hands it back through Password when the dialog ends with
 * DialogResult true. While either box changes, a tick shows only when both entries are non-empty
 * and equal, and any error message is cleared. OK_Click then runs the full checks and shows the
 * first failure through SetError. The owner's overlay is shown on construction and hidden on
 * Closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using VELMEREN.Common;

namespace VELMEREN.View
{
    /// <summary>
    /// Interaction logic for DlgInputPassword.xaml
    /// </summary>
    public partial class DlgInputPassword : MetroWindow
    {
        readonly MetroWindow metroWindow;

        /// <summary>
        /// Stays null unless OK_Click passes every check, so read it only after a true
        /// DialogResult.
        /// </summary>
        public string Password { get; set; }

        public DlgInputPassword(Window owner)
        {
            InitializeComponent();
            Initialize();

            metroWindow = (MetroWindow)owner;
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
        /// Alt+F4 arrives as Key.System with SystemKey F4; marking it handled stops that keystroke
        /// from closing the dialog.
        /// </summary>
        private void MetroWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.System && e.SystemKey == Key.F4)
                e.Handled = true;
        }

        /// <summary>
        /// When flag is false the message is collapsed and the match tick is left as it is; a
        /// shown error hides the tick.
        /// </summary>
        private void SetError(bool flag, string LocalizeID)
        {
            tbl_error.Text = LocalizeHelper.Content(LocalizeID);
            tbl_error.Visibility = (flag == true ? Visibility.Visible : Visibility.Collapsed);
            if (flag)
                img_correct.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The tick compares the boxes ordinally and case-sensitively, so "Abc1" against "abc1"
        /// hides it. Any edit also collapses a shown error, so an old message does not stay after
        /// the input changes.
        /// </summary>
        private void tbx_password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(tbx_password.Password) && tbx_password.Password.Equals(tbx_confirmpassword.Password))
            {
                img_correct.Visibility = Visibility.Visible;
            }
            else
            {
                img_correct.Visibility = Visibility.Hidden;
            }

            SetError(false, String.Empty);
        }

        /// <summary>
        /// Same test as the other box's handler, so the tick reflects whichever box was edited
        /// last.
        /// </summary>
        private void tbx_confirmpassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!String.IsNullOrEmpty(tbx_password.Password) && tbx_password.Password.Equals(tbx_confirmpassword.Password))
            {
                img_correct.Visibility = Visibility.Visible;
            }
            else
            {
                img_correct.Visibility = Visibility.Hidden;
            }

            SetError(false, String.Empty);
        }

        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            string password = tbx_password.Password;
            string confirmpassword = tbx_confirmpassword.Password;

            // Both boxes empty: OK does nothing and shows no message, leaving the dialog open.
            if (String.IsNullOrEmpty(password) && String.IsNullOrEmpty(confirmpassword))
            {
                return;
            }

            // Exactly one empty box is reported as a mismatch, not as an invalid password.
            if (String.IsNullOrEmpty(password) || String.IsNullOrEmpty(confirmpassword))
            {
                SetError(true, LocalizeID.MSG_PASSWORD_NOT_MATCH);
                return;
            }

            // By here both entries are non-empty, and each is tested against
            // Constant.PATTERN_PASSWORD before equality, so two different entries where one fails
            // the pattern report the pattern error first.
            if (!String.IsNullOrEmpty(password))
            {
                bool isMatch = System.Text.RegularExpressions.Regex.IsMatch(password, Constant.PATTERN_PASSWORD);

                if (!isMatch)
                {
                    SetError(true, LocalizeID.IDS_PANEL_LOCK_PASSWORD_INVALID);
                    return;
                }
            }

            if (!String.IsNullOrEmpty(confirmpassword))
            {
                bool isMatch = System.Text.RegularExpressions.Regex.IsMatch(confirmpassword, Constant.PATTERN_PASSWORD);

                if (!isMatch)
                {
                    SetError(true, LocalizeID.IDS_PANEL_LOCK_PASSWORD_INVALID);
                    return;
                }
            }

            // string.Equals is ordinal here, matching the tick's comparison.
            if (!password.Equals(confirmpassword))
            {
                SetError(true, LocalizeID.MSG_PASSWORD_NOT_MATCH);
                return;
            }

            SetError(false, String.Empty);

            Password = password;
            // On a window opened with ShowDialog this ends that call with true; on a window not
            // shown that way WPF throws InvalidOperationException.
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
