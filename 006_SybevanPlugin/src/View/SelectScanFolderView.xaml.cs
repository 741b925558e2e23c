/*
 * Code-behind of the scan-folder selector, whose Browse button opens the view model's folder
 * dialog for the hosting window.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace SybevanPlugin.View
{
    public partial class SelectScanFolderView : UserControl
    {
        public SelectScanFolderView()
        {
            this.InitializeComponent();
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SelectScanFolderVm;
            var parentWindow = Window.GetWindow(this);
            // Does nothing when DataContext is not a SelectScanFolderVm; inside a MetroWindow an
            // overlay is shown before the dialog and hidden after it, and in other windows the
            // dialog opens directly.
            if (DataContext is SelectScanFolderVm)
            {
                // ちらつき防止のためのOverlay表示
                if (parentWindow is MetroWindow)
                {
                    var w = parentWindow as MetroWindow;
                    w.ShowOverlayAsync();

                    vm.ShowBrowseFolder(parentWindow);

                    w.HideOverlayAsync();
                }
                else
                {
                    vm.ShowBrowseFolder(parentWindow);
                }
            }
        }
    }
}
