/*
 * Code-behind for the MetroWindow-based windows opened by a WindowManager. It fills the custom
 * title bar with one or two lines and replaces the title-bar mouse handling with a left-button
 * drag. It shares position and size with the manager so each new window opens centered where the
 * last non-modal one was. It also shows or hides the logged-in account area in the title-bar
 * command section. Account info set before the template parts exist is stored and applied later in
 * OnApplyTemplate. Closing can be vetoed through CanCloseWindow, which CloseWithoutAction
 * bypasses.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;
using SybevanAction.Common;
using PelreLin.Common.Log;

namespace SybevanAction.View
{
    public partial class MainWindow : MetroWindow
    {
        #region MahApps MetroWindow内のコントロール名称
        private static readonly string PART_TITLEBAR = "PART_TitleBar";
        private static readonly string TITLEBAR_PART_SINGLE_TITLE = "WindowTitleTextBlock";
        private static readonly string TITLEBAR_PART_TWOLINE_TITLE = "TwoLineTitleStackPanel";
        private static readonly string TWOLINE_TITLE_PART_FIRST = "TwoLineTitleTextBlockFirst";
        private static readonly string TWOLINE_TITLE_PART_SECOND = "TwoLineTitleTextBlockSecond";
        private static readonly string TITLEBAR_PART_COMMAND = "PART_WindowButtonCommands";

        private static readonly string COMMAND_PART_CSB = "PART_Csb";
        private static readonly string COMMAND_PART_LOGOUT = "PART_Logout";
        private static readonly string COMMAND_PART_CSBACCOUNT = "PART_CsbAccount";

        //最初のWindow表示か
        private static bool _isFirst = true;

        private static readonly string COMMAND_LOGIN_EXPANDER = "LogInExpander";
        #endregion

        //ウィンドウを表示させているマネージャ
        private WindowManager _manager;

        //このウィンドウがモーダルか
        private bool _isModal;

        //アカウント情報
        private CsbAccountInfo _csbAccountInfo;

        //MahApps MetroWindow上部に表示する文字列（デフォルトで表示）
        private string _title;

        //MahApps MetroWindow上部に表示する文字列２行目
        private string _subTitle;

        /// <summary>
        /// Optional veto called while the window is closing; returning false cancels the close, and
        /// null allows it.
        /// </summary>
        public Func<bool> CanCloseWindow
        {
            get;
            set;
        }

        private object _lock = new object();
        /// <summary>
        /// Serializes SetCsbAccountInfo so the handler detach and attach steps of two calls do not
        /// interleave.
        /// </summary>
        private object _csbLock = new object();

        /// <summary>
        /// ウィンドウ生成子
        /// </summary>
        /// <param name="manager">ウィンドウマネージャ</param>
        /// <param name="isModal">モダルウィンドウか</param>
        /// <param name="title">タイトル文字列</param>
        /// <param name="subTitle">サブタイトル文字列</param>
        public MainWindow(WindowManager manager, bool isModal, string title, string subTitle)
        {
            _title = title;
            _subTitle = subTitle;
            _manager = manager;
            _isModal = isModal;

            InitializeComponent();

            // Modal windows are fixed-size and kept out of the taskbar; other windows can be
            // minimized but not resized.
            if (isModal)
            {
                this.ResizeMode = ResizeMode.NoResize;
                this.ShowMinButton = false;
                this.ShowInTaskbar = false;
            }
            else
            {
                this.ResizeMode = ResizeMode.CanMinimize;
                this.ShowInTaskbar = true;
            }

            // 複数の画面開設が同時に要求されると最初の起動時の位置に違いが出るので
            // 最初のウィンドウにロックをかけ、初期位置が統一される様にする
            lock (_lock)
            {
                if (_isFirst)
                {
                    // Only the first window in the process is centered by WPF. Every window, this
                    // one included, is then repositioned in MetroWindow_Loaded from the manager's
                    // values.
                    this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    _isFirst = false;
                }
            }
        }

        /// <summary>
        /// ウィンドウ生成後、タイトルバー文字列を描画
        /// タイトルバーがカスタムコントロール化しているため、
        /// OnApplyTemplateが生成時に呼ばれるように、
        /// xamlを記述する
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The subtitle decides the layout: one TextBlock, or the two-line StackPanel. Either
            // way Title gets the first-line text, with a null title shown as empty.
            if (string.IsNullOrEmpty(_subTitle))//一行
            {
                TextBlock textBlock = this.Template.FindName(TITLEBAR_PART_SINGLE_TITLE, this) as TextBlock;
                textBlock.Visibility = System.Windows.Visibility.Visible;
                textBlock.Text = _title ?? "";
                this.Title = textBlock.Text;
            }
            else//二列
            {
                StackPanel panel = this.Template.FindName(TITLEBAR_PART_TWOLINE_TITLE, this) as StackPanel;
                panel.Visibility = System.Windows.Visibility.Visible;
                TextBlock first = this.Template.FindName(TWOLINE_TITLE_PART_FIRST, this) as TextBlock;
                TextBlock second = this.Template.FindName(TWOLINE_TITLE_PART_SECOND, this) as TextBlock;
                first.Text = _title ?? "";
                second.Text = _subTitle;
                this.Title = first.Text;
            }

            // Replaces the title-bar handlers TitleBarMouseDown and TitleBarMouseUp with
            // TitleBar_MouseLeftButtonDown, so pressing the left button on the bar just drags the
            // window.
            Grid grid = this.Template.FindName(PART_TITLEBAR, this) as Grid;
            grid.MouseDown -= TitleBarMouseDown;
            grid.MouseUp -= TitleBarMouseUp;
            grid.MouseLeftButtonDown += TitleBar_MouseLeftButtonDown;

            Control commandControl = this.Template.FindName(TITLEBAR_PART_COMMAND, this) as Control;
            // Builds the command section's own template now, so GetControlInCommands can find the
            // account parts in the replay below.
            commandControl.ApplyTemplate();

            //ログイン済であれば変更
            if (_csbAccountInfo != null)
            {
                // Replays account info that SetCsbAccountInfo stored while the parts were missing.
                // The detach step there targets a handler that was never attached, which has no
                // effect for a routed event, so the handler ends up attached once.
                SetCsbAccountInfo(_csbAccountInfo);
            }
        }

        /// <summary>
        /// Records the position of the active, normal, non-modal window in the manager. Minimized
        /// or maximized states and modal dialogs are ignored, so later windows open where the main
        /// one was.
        /// </summary>
        private void MetroWindow_LocationChanged(object sender, EventArgs e)
        {
            //非表示は除く。
            if (WindowState == WindowState.Normal && !_isModal && this.IsActive)
            {
                _manager.WindowTop = Top;
                _manager.WindowLeft = Left;
            }
        }

        /// <summary>
        /// Centers this window on the rectangle last stored in the manager, clamped to the virtual
        /// screen. Example: Left 100 and Width 800 give center X 500, so a window 400 wide gets
        /// calcX 300, kept unless it falls outside the allowed range.
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //前回の場所を引き継ぐ
            double mainWindowCenterX = _manager.WindowLeft + _manager.WindowWidth / 2.0;
            double mainWindowCenterY = _manager.WindowTop + _manager.WindowHeight / 2.0;

            double calcX = mainWindowCenterX - ActualWidth / 2.0;
            double calcY = mainWindowCenterY - ActualHeight / 2.0;
            Left = Bound(
                    SystemParameters.VirtualScreenLeft,
                    SystemParameters.VirtualScreenWidth - ActualWidth,
                    calcX
                    );

            Top = Bound(
                    SystemParameters.VirtualScreenTop,
                    SystemParameters.VirtualScreenHeight - ActualHeight,
                    calcY
                    );

            // Only non-modal windows update the stored size, so a small dialog does not shrink the
            // rectangle later windows center on.
            if (!_isModal)
            {
                _manager.WindowWidth = ActualWidth;
                _manager.WindowHeight = ActualHeight;
            }

            bool res = this.Activate();
            Logger.WriteInfo("MainWindow.MetroWindow_Loaded:window activated = {0}", res);
        }

        private double Bound(double min, double max, double value)
        {
            // Clamps value into [min, max]. When max is below min, for example a window wider than
            // the screen, the result is min.
            return Math.Max(min, Math.Min(max, value));
        }

        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (CanCloseWindow != null && !CanCloseWindow())
            {
                e.Cancel = true;
            }
        }

        public void CloseWithoutAction()
        {
            // Clearing the veto first lets MetroWindow_Closing allow this close.
            CanCloseWindow = null;
            Close();
        }

        private void TitleBar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, hence the state check.
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// Collapses the login expander when a click lands outside it, but only while the account
        /// area is visible. Any error is logged, and the click proceeds normally.
        /// </summary>
        private void MetroWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                //ログイン済みの場合のみ処理
                Visual visual = e.OriginalSource as Visual;
                Grid loinPart = this.GetControlInCommands<Grid>(COMMAND_PART_CSB);
                Expander expander = this.GetControlInCommands<Expander>(COMMAND_LOGIN_EXPANDER);
                if (loinPart != null &&
                    loinPart.Visibility == System.Windows.Visibility.Visible &&
                    expander != null)
                {
                    if (!visual.IsDescendantOf(expander))
                    {
                        expander.IsExpanded = false;
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.WriteError(exc, "MainWindow.MetroWindow_PreviewMouseDown: Exception");
            }
        }

        /// <summary>
        /// ログイン情報セット
        /// </summary>
        /// <param name="newCsbAccountInfo">ログインアカウント</param>
        public void SetCsbAccountInfo(CsbAccountInfo newCsbAccountInfo)
        {
            lock (_csbLock)
            {
                try
                {
                    Grid loginPart = this.GetControlInCommands<Grid>(COMMAND_PART_CSB);
                    TextBlock account = this.GetControlInCommands<TextBlock>(COMMAND_PART_CSBACCOUNT);
                    Button button = this.GetControlInCommands<Button>(COMMAND_PART_LOGOUT);
                    //タイトルバーの初期化が完了していない場合は、変数に保管だけしておいて処理する
                    if (loginPart == null || account == null || button == null)
                    {
                        // Kept for OnApplyTemplate to apply once the title-bar parts exist.
                        _csbAccountInfo = newCsbAccountInfo;
                        return;
                    }

                    // Hides the old account and detaches its logout handler before the new one is
                    // shown, so the button never carries two logout handlers; passing null just
                    // hides the area.
                    if (_csbAccountInfo != null)
                    {
                        loginPart.Visibility = Visibility.Collapsed;
                        account.Text = "";
                        button.Click -= _csbAccountInfo.OnLogoutButtonClicked;
                    }

                    _csbAccountInfo = newCsbAccountInfo;
                    if (newCsbAccountInfo != null)
                    {
                        loginPart.Visibility = Visibility.Visible;
                        account.Text = newCsbAccountInfo.AccountName;
                        button.Click += newCsbAccountInfo.OnLogoutButtonClicked;
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteError(exc, "MainWindow.SetCsbAccountInfo: Exception");
                }
            }

        }

        /// <summary>
        /// Finds a named part inside the command section's template, which is itself a part of this
        /// window's template. Returns null when either is absent, the name is empty, or the part is
        /// not a T.
        /// </summary>
        private T GetControlInCommands<T>(string controlName) where T : class
        {
            Control commandControl = this.Template.FindName(TITLEBAR_PART_COMMAND, this) as Control;
            if (commandControl != null && !string.IsNullOrEmpty(controlName))
            {
                return commandControl.Template.FindName(controlName, commandControl) as T;
            }
            else
            {
                return null;
            }
        }
    }
}
