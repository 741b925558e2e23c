/*
 * Code-behind for the action configuration dialog that turns its three buttons into view model
 * calls and then closes the hosting window. Each handler acts only when the DataContext is an
 * ActionConfigurationVm and the control sits in a MainWindow; otherwise the click does nothing. OK
 * and logout call the view model first and then close through CloseWithoutAction, while Cancel
 * closes with a plain Close.
 */
using mwt = MahApps.Metro.Controls;
using PelreLin.Common;
using PelreLin.Common.Log;
using System.Windows;
using System.Windows.Controls;
using System;

namespace SybevanAction.View
{
    /// <summary>
    /// ActionConfigurationView.xaml の相互作用ロジック
    /// </summary>
    public partial class ActionConfigurationView : UserControl
    {
        /// <summary>
        /// Initialize instance.
        /// </summary>
        public ActionConfigurationView()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ActionConfigurationVm;
            Window window = Window.GetWindow(this);

            if (viewModel != null && window is MainWindow)
            {
                var mainWindow = window as MainWindow;
                // The action is executed through the view model before the window closes.
                viewModel.ExecuteAction();
                // View のプロパティにアクセスするため、UI スレッドから同期的に実行する必要がある。
                TaskHelper.RunInUiThreadSync(new Action(() => { mainWindow.CloseWithoutAction(); }));
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as ActionConfigurationVm;
            Window window = Window.GetWindow(this);

            if (viewModel != null && window is MainWindow)
            {
                // Cancel makes no view model call; the view model check here only decides whether
                // the window is closed.
                var mainWindow = window as MainWindow;
                // View のプロパティにアクセスするため、UI スレッドから同期的に実行する必要がある。
                TaskHelper.RunInUiThreadSync(new Action(() => { mainWindow.Close(); }));
            }
        }

        /// <summary>
        /// Log out CSB account
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        public void btnLogOut_Click(object sender, RoutedEventArgs e)
        {
            // This handler is public because ActionConfigrationState passes it to the window as
            // the logout handler inside the account info.
            var viewModel = this.DataContext as ActionConfigurationVm;
            Window window = Window.GetWindow(this);

            if (viewModel != null && window is MainWindow)
            {
                var mainWindow = window as MainWindow;
                // The view model logs out before the window is closed.
                viewModel.LogoutAction();
                // View のプロパティにアクセスするため、UI スレッドから同期的に実行する必要がある。
                TaskHelper.RunInUiThreadSync(new Action(() => { mainWindow.CloseWithoutAction(); }));
            }
        }
    }
}
