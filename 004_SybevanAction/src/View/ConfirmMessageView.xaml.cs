/*
 * Body of a confirmation window: shows the message, hides Cancel unless canSelect is true, and
 * stores which button closed the window in DialogResult, which WindowManager.ShowConfirmation
 * reads after ShowDialog returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace SybevanAction.View
{
    /// <summary>
    /// ConfirmMessageView.xaml の相互作用ロジック
    /// </summary>
    public partial class ConfirmMessageView : UserControl
    {
        public bool DialogResult { get; private set; }

        public ConfirmMessageView(string message, bool canSelect)
        {
            this.InitializeComponent();

            // Closing the window any other way than the two buttons leaves this false.
            this.DialogResult = false;

            this.Message.Text = message;
            this.CancelButton.Visibility = canSelect ? Visibility.Visible : Visibility.Collapsed;
        }
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);

            this.DialogResult = true;

            window.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);

            this.DialogResult = false;

            window.Close();
        }
    }
}
