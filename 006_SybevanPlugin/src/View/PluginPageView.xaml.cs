/*
 * Code-behind of the settings page: after the XAML is loaded, it places an ActionListView into the
 * ActionListControl element.
 */
namespace SybevanPlugin.View
{
    using System.Windows;
    using System.Windows.Controls;
    using MahApps.Metro.Controls;

    using PelreLin.View;

    /// <summary>
    /// スキャナを連携した際の設定画面
    /// </summary>
    public partial class PluginPageView : UserControl
    {
        public PluginPageView()
        {
            this.InitializeComponent();

            // InitializeComponent must run first, since it creates the ActionListControl element
            // filled here.
            this.ActionListControl.Content = new ActionListView(true);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void window_Closed(object sender, System.EventArgs e)
        {
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void SaveSetting()
        {
        }
    }
}
