/*
 * Shows a modal dialog over an owner MetroWindow that asks either for EWS login credentials or for
 * a printer port number, depending on bChangePort. The constructor localizes the window, dims the
 * owner with an overlay, binds the port label and lets DisplayControl choose which grid to show.
 * On OK the entered values are copied into static fields on Utilities, which is how the caller
 * reads them after the dialog closes. The OK handler decides what to store from whichever grid
 * DisplayControl left visible. Utilities.isFirst is state shared with later dialogs:
 * DisplayControl clears it and Cancel sets it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using TORDETEC.Common;

namespace TORDETEC.Model
{
    /// <summary>
    /// Interaction logic for DlgInputPasscode.xaml
    /// </summary>
    public partial class DlgInputPasscode : MetroWindow
    {
        public bool isNeedChangePort = false;

        /// <summary>
        /// メトロWindowプロパティ
        /// </summary>
        private MetroWindow metroWindow;

        /// <summary>
        /// Everything after InitializeComponent runs only when Initialize reports success. The cast
        /// of window to MetroWindow throws if the owner is a plain Window.
        /// </summary>
        public DlgInputPasscode(Window window, double width, PRINT_SETTING data, string port, bool bChangePort = false, bool bSetDefaultSetting = true)
        {
            this.InitializeComponent();
            if (Initialize()){
                metroWindow = (MetroWindow)window;
                this.Owner = metroWindow;
                this.ShowInTaskbar = false;
                this.Width = width;
                isNeedChangePort = bChangePort;
                //Show Overlay
                metroWindow.ShowOverlayAsync();

                wtmPort wPort = new wtmPort();
                // Wtm_PrtPortNumber writes a static field, so this label text is shared by every
                // wtmPort instance.
                wPort.Wtm_PrtPortNumber = LocalizeHelper.Instance.Content("IDS_EWS_LOGIN_PRINTER_PORT_NUMBER");

                txt_Port.DataContext = wPort;

                // A non-empty port is substituted into the localized IDS_EWS_LOGIN_PORT_ERROR
                // format string and the error panel is shown; otherwise the panel is collapsed.
                if (!string.IsNullOrEmpty(port))
                {
                    IDS_EWS_LOGIN_PORT_ERROR.Text = string.Format(LocalizeHelper.Instance.Content("IDS_EWS_LOGIN_PORT_ERROR"), port);
                    Stp_AlertErrorPort.Visibility = Visibility.Visible;
                }
                else Stp_AlertErrorPort.Visibility = Visibility.Collapsed;

                DisplayControl(data, bChangePort, bSetDefaultSetting);
            }
        }

        #region CustomWindow

        private void DisplayControl(PRINT_SETTING data, bool bChangePort, bool bSetDefaultSetting)
        {
            try
            {
                if (bChangePort)
                {
                    Grid_LoginEWS.Visibility = Visibility.Collapsed;
                    Grid_EnterPort.Visibility = Visibility.Visible;
                    
                }
                else
                {
                    Grid_LoginEWS.Visibility = Visibility.Visible;
                    Grid_EnterPort.Visibility = Visibility.Collapsed;

                    // Only the first showing after startup, or after a Cancel, hides the error
                    // banner. Every later showing displays it until Cancel sets isFirst back to
                    // true.
                    if (Utilities.isFirst)
                    {
                        Stp_AlertError.Visibility = Visibility.Collapsed;
                        Utilities.isFirst = false;
                    }
                    else Stp_AlertError.Visibility = Visibility.Visible;

                    // With bSetDefaultSetting false, the form is reset to the user name admin, an
                    // empty password and an unchecked keep-login box.
                    if (!bSetDefaultSetting)
                    {
                        txt_Name.Text = "admin";
                        pwd_PassCode.Password = string.Empty;
                        IDS_LOGIN_KEEPLOGIN.IsChecked = false;
                    }
                    else
                    {
                        // Values typed at an earlier OK take precedence. The certificate fields
                        // from data are used only while Utilities.inputID is null or empty.
                        if (!string.IsNullOrEmpty( Utilities.inputID) )
                        {
                             txt_Name.Text = Utilities.inputID;
                            pwd_PassCode.Password = Utilities.inputPW;
                            IDS_LOGIN_KEEPLOGIN.IsChecked = Utilities.inputBSavePass;
                        }
                        else
                        {
                            txt_Name.Text = data.cert_id;
                            txt_Name.Focus();
                            pwd_PassCode.Password = data.cert_pass;
                            IDS_LOGIN_KEEPLOGIN.IsChecked = data.cert_bSavePass;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Errors while filling the controls are logged and swallowed, so the dialog still
                // opens with whatever was set before the failure.
                LogCtrl.WritelogError(ex);
            }
        }

        #endregion CustomWindow

        public bool Initialize()
        {
            return Utilities.MultiLanguage(this);
        }

        /// <summary>
        /// Resetting isFirst makes the next dialog open without the error banner.
        /// </summary>
        private void DlgIDPass_BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Utilities.isFirst = true;
        }

        private void DlgIDPass_BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // A collapsed login grid means DisplayControl took the port-entry path.
            if (Grid_LoginEWS.Visibility == System.Windows.Visibility.Collapsed)
            {
                //IS ENTER PORT
                Utilities.inputPort = txt_Port.Text.Trim();
                // Whitespace-only input, for example "   ", trims to empty and is stored as null.
                if (string.IsNullOrEmpty(Utilities.inputPort))
                    Utilities.inputPort = null;
            }
            else
            {
                Utilities.inputID = txt_Name.Text.Trim();
                Utilities.inputPW = pwd_PassCode.Password;
                // IsChecked is nullable, so an indeterminate checkbox stores false.
                Utilities.inputBSavePass = IDS_LOGIN_KEEPLOGIN.IsChecked == true ? true : false;
            }
            // Setting DialogResult closes the window and becomes the return value of ShowDialog.
            this.DialogResult = true;
        }

        private void MetroWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking Alt+F4 as handled keeps the system shortcut from closing the dialog.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Binding source for txt_Port. Its one property reads and writes the static field below.
        /// </summary>
        public class wtmPort
        {
            public static string wtm_PrtPortNumber;
            public string Wtm_PrtPortNumber
            {
                get { return wtm_PrtPortNumber; }
                set { wtm_PrtPortNumber = value; }
            }
        }
    }
}
