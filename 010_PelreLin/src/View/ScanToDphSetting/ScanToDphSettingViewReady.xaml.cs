using System.Windows.Controls;

namespace PelreLin.View.ScanToDphSetting
{
    /// <summary>
    /// Shown as the Scan to DPH setting panel until the action's Initialize puts the real view in
    /// its place.
    /// </summary>
    public partial class ScanToDphSettingViewReady : UserControl
    {
        public ScanToDphSettingViewReady()
        {
            InitializeComponent();
            this.ProcessingText.Text = Multilingual.Resources.UID_MESSAGE_TEXT_PROCESSING;
        }
    }
}
