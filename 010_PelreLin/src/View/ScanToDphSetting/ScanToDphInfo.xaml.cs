/*
 * Shows a tooltip with the given message, or with the localized default scan-to text when the
 * message is null or empty.
 */
using System.Windows.Controls;

namespace PelreLin.View.ScanToDphSetting
{
    /// <summary>
    /// Interaction logic for ScanToDphInfo.xaml
    /// </summary>
    public partial class ScanToDphInfo : UserControl
    {
        public ScanToDphInfo(string toolTipMessage)
        {
            InitializeComponent();
            if (!string.IsNullOrEmpty(toolTipMessage))
            {
                this.DphToolTip.Content = toolTipMessage;
            }
            else
            {
                this.DphToolTip.Content = Multilingual.Resources.UID_ACTIONLIST_TIPS_SCANTODPH;
            }
        }
    }
}
