/*
 * Code-behind for the view shown by WindowManager.ShowProcessing; it only loads its XAML.
 */
using System.Windows.Controls;

namespace SybevanAction.View
{
    /// <summary>
    /// ProcessingView.xaml の相互作用ロジック
    /// </summary>
    public partial class ProcessingView : UserControl
    {
        public ProcessingView()
        {
            this.InitializeComponent();
        }
    }
}
