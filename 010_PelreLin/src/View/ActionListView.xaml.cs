/*
 * Handles UI events for a list of image actions, where each item template holds a radio button
 * named "Action" and a UserControl named "ActionConfiguration". When the view is built with
 * showActionConfiguration true, checking a button binds that item's panel to the action's
 * SettingUi and shows it, and unchecking hides it. Loading a button that is already checked runs
 * the check handling again. When the flag is false, all three handlers return at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PelreLin.Model.ImageAction;

namespace PelreLin.View
{
    /// <summary>
    /// Interaction logic for ActionListView.xaml
    /// </summary>
    public partial class ActionListView : UserControl
    {
        private static readonly string RADIOBUTTON_ACTION_NAME = "Action";
        private static readonly string UICONTENT_ACTION_CONFIGURATION_NAME = "ActionConfiguration";

        private bool _showActionConfiguration = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="showActionConfiguration">Whether the setting UI of the checked action is shown</param>
        public ActionListView(bool showActionConfiguration)
        {
            // The flag is set after InitializeComponent, so any handler that fires during it still
            // sees false.
            InitializeComponent();
            this._showActionConfiguration = showActionConfiguration;
        }

        #region PRIVATE METHODS
        private void Action_Checked(object sender, RoutedEventArgs e)
        {
            if (!this._showActionConfiguration) return;

            UserControl actualUiContent = this.GetControlInItemControl<UserControl>(
                this.ActionItemsControl,
                sender as FrameworkElement,
                RADIOBUTTON_ACTION_NAME, 
                UICONTENT_ACTION_CONFIGURATION_NAME);
            // A panel whose data context is not an IConfiguratableImageAction is left unchanged.
            if ((actualUiContent != null) && (actualUiContent.DataContext is IConfiguratableImageAction))
            {
                // The panel follows the action's SettingUi, which may be swapped after the check
                // (the Scan to DPH placeholder gives way to the real view when Initialize ends).
                actualUiContent.SetBinding(ContentProperty, "SettingUi");
                actualUiContent.Visibility = Visibility.Visible;
            }
        }

        private void Action_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this._showActionConfiguration) return;

            UserControl actualUiContent = this.GetControlInItemControl<UserControl>(
                this.ActionItemsControl,
                sender as FrameworkElement, 
                RADIOBUTTON_ACTION_NAME, 
                UICONTENT_ACTION_CONFIGURATION_NAME);
            if ((actualUiContent != null) && 
                (actualUiContent.Visibility == Visibility.Visible))
            {
                // Hidden keeps the panel's layout space. The SettingUi binding stays and is set
                // again on the next check.
                actualUiContent.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Finds the target control inside the same generated item as element. For each item it
        /// takes the container, resolves elementName in the template, and returns the targetName
        /// element as T only when that element is the one passed in. Returns null for any null or
        /// empty argument, or when no item matches.
        /// </summary>
        private T GetControlInItemControl<T>(ItemsControl itemsControl, FrameworkElement element, 
            string elementName, string targetName) where T : class
        {
            if ((itemsControl == null) || 
                (element == null) ||
                string.IsNullOrEmpty(elementName) || 
                string.IsNullOrEmpty(targetName))
                return null;

            foreach (var item in itemsControl.Items)
            {
                // ContainerFromItem returns null for items whose container is not generated yet,
                // so those items are skipped.
                FrameworkElement frameworkElement = itemsControl.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
                if (frameworkElement == null) continue;
                var actualElement = itemsControl.ItemTemplate.FindName(elementName, frameworkElement);
                if ((actualElement == null) || (element != actualElement)) continue;
                var target = itemsControl.ItemTemplate.FindName(targetName, frameworkElement);
                if ((target != null) && (target is T))
                {
                    return target as T;
                }
            }

            return null;
        }

        private void Action_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this._showActionConfiguration) return;

            RadioButton radioBt = sender as RadioButton;
            // A null IsChecked counts as unchecked. Repeating Action_Checked here lets a button
            // that is already checked when it loads show its panel.
            if ((radioBt != null) && (radioBt.IsChecked ?? false))
            {
                Action_Checked(sender, e);
            }
        }
        #endregion
    }
}
