/*
 * Code-behind for the scan settings view, which expects its DataContext to be a ScanToDphSettingVm
 * and each save-location element's DataContext to be a SaveLocation. Password box changes are
 * forwarded to the view model's PasswordChangedCommand. Clicking a location opens a folder-browse
 * dialog through the view model on a new thread. The dialog's result is then applied on the UI
 * thread by marking the location as selected. SetFilePassword lets a caller fill the password box
 * in advance.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using PelreLin.Common;
using PelreLin.Model.SybevanCommon;
using System;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PelreLin.View
{
    /// <summary>
    /// Interaction logic for ScanToDphSettingView.xaml
    /// </summary>
    public partial class ScanToDphSettingView : UserControl
    {
        public ScanToDphSettingView()
        {
            InitializeComponent();
        }

        private void FilePassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // A PasswordBox's password can't be bound, so the box itself goes to the command. The
            // password set by SetFilePassword before DataContext is given is already in the VM.
            var vm = this.DataContext as ScanToDphSettingVm;
            // Changes raised while the DataContext is not a ScanToDphSettingVm are dropped.
            if (vm != null)
            {
                vm.SettingBase.PasswordChangedCommand.Execute(sender);
            }
        }

        private void tblDirectionPath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowLocationBrowseFolder(sender, e);
        }

        private void LocationBrowseFolder_MouseDown(object sender, RoutedEventArgs e)
        {
            var location = this.GetLocation(sender as FrameworkElement);
            // A click on a location that is not selected selects it and opens the browser. A click
            // on one that is already selected does nothing here.
            if (!location.IsSelected)
            {
                location.IsSelected = true;
                ShowLocationBrowseFolder(sender, e);
            }
        }

        private void ShowLocationBrowseFolder(object sender, RoutedEventArgs e)
        {
            var location = this.GetLocation(sender as FrameworkElement);
            var vm = this.DataContext as ScanToDphSettingVm;
            var owner = Window.GetWindow(this);

            // An expired location opens no dialog and no overlay.
            if (location != null && location.IsExpired)
            {
                return;
            }

            if (location != null && vm != null)
            {
                if (owner is MetroWindow)
                {
                    var metroW = owner as MetroWindow;
                    // The overlay call is not awaited. The dialog then runs on a separate thread,
                    // and both hiding the overlay and updating the selection are handed back
                    // through TaskHelper.RunInUiThreadSync.
                    metroW.ShowOverlayAsync();
                    Thread th = new Thread(new ThreadStart(() =>
                    {
                        var result = vm.ShowBrowseFolder(owner, location);
                        TaskHelper.RunInUiThreadSync(() =>
                        {
                            metroW.HideOverlayAsync();
                            // The location becomes selected only when the dialog reports true; a
                            // cancelled dialog leaves its selection state unchanged.
                            if (result && !location.IsSelected)
                            {
                                location.IsSelected = true;
                            }
                        });
                    }));
                    th.Start();
                }
                else
                {
                    // Without a MetroWindow owner there is no overlay, and the result is
                    // applied back on the UI thread.
                    Action task = () =>
                    {
                        var result = vm.ShowBrowseFolder(owner, location);
                        TaskHelper.RunInUiThreadSync(() =>
                        {
                            if (result && !location.IsSelected)
                            {
                                location.IsSelected = true;
                            }
                        });
                    };
                    var th = new Thread(new ThreadStart(task));
                    th.Start();
                }

            }
        }

        private SaveLocation GetLocation(FrameworkElement element)
        {
            // Returns null for a null element or for an element whose DataContext is not a
            // SaveLocation.
            if (element == null)
            {
                return null;
            }
            return element.DataContext as SaveLocation;
        }

        public void SetFilePassword(SecureString password)
        {
            // A null password leaves whatever is already in the box.
            if (password != null)
            {
                this.FilePassword.Password = password.ToUnsecureString();
            }
        }


    }
}
