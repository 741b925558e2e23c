/*
 * Code-behind that hosts an ActionListView and drives a SelectActionVm taken from DataContext. OK
 * runs the view model's ExecuteAction on a separate thread and then closes the window on the UI
 * thread. Cancel only closes the window. Both do nothing unless DataContext is a SelectActionVm
 * and the window is a MainWindow.
 */
using SybevanAction.Common;
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Multilingual;
using PelreLin.View;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SybevanAction.View
{
    /// <summary>
    /// SelectActionView.xaml の相互作用ロジック
    /// </summary>
    public partial class SelectActionView : UserControl
    {
        public SelectActionView()
        {
            this.InitializeComponent();

            ActionListControl.Content = new ActionListView(false);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            SelectActionVm vm = this.DataContext as SelectActionVm;
            Window window = Window.GetWindow(this);

            if (vm != null && window is MainWindow)
            {
                var mainWindow = window as MainWindow;

                // A separate thread keeps the UI thread free while ExecuteAction waits on login or
                // logout tasks and on dialogs it opens.
                var thread = new System.Threading.Thread(() =>
                {
                    try
                    {
                        vm.ExecuteAction();
                    }
                    catch (System.Exception ex)
                    {
                        Logger.WriteError(ex, "SelectActionView.OkButton_Click: Exception");
                        // Any failure, including having no action selected, is logged and shown as
                        // a message with only an OK button.
                        WindowManager.Current.ShowConfirmation(PelreLin.Multilingual.Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                    }

                    // Runs whether the action succeeded or failed, so the window always closes.
                    TaskHelper.RunInUiThreadSync(new Action(() =>
                    {
                        mainWindow.CloseWithoutAction();
                    }));
                });
                thread.Start();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SelectActionVm vm = this.DataContext as SelectActionVm;
            Window window = Window.GetWindow(this);

            if (vm != null && window is MainWindow)
            {
                var mainWindow = window as MainWindow;

                // The view model's DialogResult stays false, since ExecuteAction never ran.
                TaskHelper.RunInUiThreadSync(new Action(() =>
                {
                    mainWindow.Close();
                }));
            }
        }
    }
}
