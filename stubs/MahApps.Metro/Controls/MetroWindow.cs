// Stand-in for MahApps.Metro's MetroWindow: a Window drawing its own title bar (title, window
// buttons, the PART_WindowButtonCommands area) and an overlay that dims the window while a child
// dialog is shown. Its default template is in Themes/Generic.xaml.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    [TemplatePart(Name = PART_TitleBar, Type = typeof(UIElement))]
    [TemplatePart(Name = PART_OverlayBox, Type = typeof(UIElement))]
    public class MetroWindow : Window
    {
        private const string PART_TitleBar = "PART_TitleBar";
        private const string PART_OverlayBox = "PART_OverlayBox";

        public static readonly DependencyProperty ShowTitleBarProperty = DependencyProperty.Register(
            "ShowTitleBar", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowCloseButtonProperty = DependencyProperty.Register(
            "ShowCloseButton", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowMinButtonProperty = DependencyProperty.Register(
            "ShowMinButton", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));
        public static readonly DependencyProperty ShowMaxRestoreButtonProperty = DependencyProperty.Register(
            "ShowMaxRestoreButton", typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        private UIElement titleBar;
        private UIElement overlayBox;

        static MetroWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MetroWindow), new FrameworkPropertyMetadata(typeof(MetroWindow)));
        }

        public MetroWindow()
        {
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (s, e) => SystemCommands.CloseWindow(this)));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, (s, e) => SystemCommands.MinimizeWindow(this)));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, (s, e) => ToggleMaximize()));
        }

        public bool ShowTitleBar
        {
            get { return (bool)GetValue(ShowTitleBarProperty); }
            set { SetValue(ShowTitleBarProperty, value); }
        }

        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public bool ShowMinButton
        {
            get { return (bool)GetValue(ShowMinButtonProperty); }
            set { SetValue(ShowMinButtonProperty, value); }
        }

        public bool ShowMaxRestoreButton
        {
            get { return (bool)GetValue(ShowMaxRestoreButtonProperty); }
            set { SetValue(ShowMaxRestoreButtonProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            if (titleBar != null)
            {
                titleBar.MouseDown -= TitleBarMouseDown;
                titleBar.MouseUp -= TitleBarMouseUp;
            }

            base.OnApplyTemplate();

            titleBar = GetTemplateChild(PART_TitleBar) as UIElement;
            overlayBox = GetTemplateChild(PART_OverlayBox) as UIElement;
            if (titleBar != null)
            {
                titleBar.MouseDown += TitleBarMouseDown;
                titleBar.MouseUp += TitleBarMouseUp;
            }
        }

        /// <summary>
        /// Dims the window's content; the returned task is complete once the overlay shows.
        /// </summary>
        public Task ShowOverlayAsync()
        {
            // The overlay turns visible at once and the returned task is already complete, unlike
            // MahApps.Metro, which fades the overlay in with an animation and completes the task
            // when it ends.
            if (overlayBox != null)
            {
                overlayBox.Visibility = Visibility.Visible;
            }
            return Task.FromResult(true);
        }

        public Task HideOverlayAsync()
        {
            // It is collapsed at once here, whereas MahApps.Metro fades the overlay out first.
            if (overlayBox != null)
            {
                overlayBox.Visibility = Visibility.Collapsed;
            }
            return Task.FromResult(true);
        }

        public bool IsOverlayVisible()
        {
            return overlayBox != null && overlayBox.Visibility == Visibility.Visible;
        }

        /// <summary>
        /// Left button: drags the window, a double click maximizes or restores it.
        /// </summary>
        protected void TitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left)
            {
                return;
            }
            if (e.ClickCount == 2)
            {
                if (ShowMaxRestoreButton && ResizeMode != ResizeMode.NoResize && ResizeMode != ResizeMode.CanMinimize)
                {
                    ToggleMaximize();
                }
            }
            else
            {
                DragMove();
            }
        }

        /// <summary>
        /// Right button: opens the window's system menu at the mouse.
        /// </summary>
        protected void TitleBarMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                SystemCommands.ShowSystemMenu(this, PointToScreen(e.GetPosition(this)));
            }
        }

        private void ToggleMaximize()
        {
            if (WindowState == WindowState.Maximized)
            {
                SystemCommands.RestoreWindow(this);
            }
            else
            {
                SystemCommands.MaximizeWindow(this);
            }
        }
    }
}
