/*
 * Keeps a stack of MainWindow instances so that every new window is owned by the window last
 * opened, and the owner is covered by an overlay while the child is open. Every public entry point
 * runs its work on the UI thread through TaskHelper.RunInUiThreadSync. Windows are created and
 * pushed in GetNewWindowProcess, which also hooks Closed so that pWindow_Closed pops the window
 * and hides the overlay on its owner. ShowConfirmation and ShowUserControl block the caller until
 * their dialog closes; ShowProcessing shows its window without waiting. DeleteAllWindow closes the
 * stack from the top down.
 */
using MahApps.Metro.Controls;
using SybevanAction.View;
using PelreLin.Common;
using PelreLin.Common.Log;
using PelreLin.Multilingual;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace SybevanAction.Common
{
    public class WindowManager
    {
        /// <summary>
        /// Created when the type is first used; with the private constructor, Current is the only
        /// instance there is.
        /// </summary>
        private static WindowManager _current = new WindowManager();

        /// <summary>
        /// Taken around additions and removals of _windowStack in GetNewWindowProcess,
        /// pWindow_Closed and DeleteAllWindow.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// Ordered by creation: the last element is the topmost window and becomes the Owner of the
        /// next window created.
        /// </summary>
        private List<MainWindow> _windowStack = new List<MainWindow>();

        private WindowManager()
        {
        }

        /// <summary>
        /// Only stored here; nothing in this class reads these four values.
        /// </summary>
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowWidth { get; set; }
        public double WindowHeight { get; set; }

        public static WindowManager Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Uses Show, not ShowDialog, so the call returns as soon as the window appears. If the
        /// topmost window already holds a ProcessingView, repeated calls add no second processing
        /// window.
        /// </summary>
        public void ShowProcessing(Func<bool> canCloseWindow)
        {
            TaskHelper.RunInUiThreadSync(new Action(() =>
            {
                // 処理中画面が表示されている場合は何もしない
                if (_windowStack.Count > 0)
                {
                    var currentWindow = _windowStack.Last();
                    if (currentWindow.Content is ProcessingView)
                    {
                        return;
                    }
                }

                MainWindow pWindow = GetNewWindowProcess(Resources.UID_WINDOW_TEXT_TITLE, App.WindowTitle);
                pWindow.CanCloseWindow = canCloseWindow;
                pWindow.Content = new ProcessingView();
                pWindow.Show();
            }));
        }

        /// <summary>
        /// Blocks until the confirmation window closes and returns the view's DialogResult. The
        /// result is true only when OK was pressed, because the view starts at false.
        /// </summary>
        public bool ShowConfirmation(string message, bool canSelect)
        {
            ConfirmMessageView content = (ConfirmMessageView)TaskHelper.RunInUiThreadSync(new Func<ConfirmMessageView>(() =>
            {
                MainWindow pWindow;
                if (_windowStack.Count == 0)
                {
                    // ウィンドウが無い場合は、新規にウィンドウを作成し最大化する
                    pWindow = GetNewWindowProcess(Resources.UID_WINDOW_TEXT_TITLE, App.WindowTitle);
                }
                else
                {
                    // ウィンドウが表示されている場合は、タイトルバーは非表示にする
                    pWindow = GetNewWindowProcess(Resources.UID_WINDOW_TEXT_CONFIRMATION_TITLE);
                }
                ConfirmMessageView view = new ConfirmMessageView(message, canSelect);
                pWindow.Content = view;
                // ShowDialog returns only after the window closes, so view.DialogResult is final
                // by the time the caller reads it.
                pWindow.ShowDialog();
                return view;
            }));

            return content.DialogResult;
        }

        /// <summary>
        /// Blocks until the window hosting content closes; csbInfo is handed to the window through
        /// SetCsbAccountInfo.
        /// </summary>
        public void ShowUserControl(UserControl content, Func<bool> canCloseWindow, CsbAccountInfo csbInfo)
        {
            TaskHelper.RunInUiThreadSync(new Action(() =>
            {
                MainWindow pWindow = GetNewWindowProcess(Resources.UID_WINDOW_TEXT_TITLE, App.WindowTitle);
                pWindow.CanCloseWindow = canCloseWindow;
                pWindow.Content = content;
                pWindow.SetCsbAccountInfo(csbInfo);
                pWindow.ShowDialog();
            }));
        }

        /// <summary>
        /// Shows the cancel message with the Cancel button visible, so either answer is possible;
        /// returns true only for OK.
        /// </summary>
        public bool ConfirmCancelingAction()
        {
            return this.ShowConfirmation(Resources.UID_CONFIRM_TEXT_CANCEL_ACTION, true);
        }

        /// <summary>
        /// Creates the window on the UI thread but does not show it; the caller must show it. It is
        /// already on the stack, so it owns any window created until it closes.
        /// </summary>
        public MainWindow GetNewWindow(Func<bool> canCloseWindow)
        {
            MainWindow window = (MainWindow)TaskHelper.RunInUiThreadSync(new Func<MainWindow>(() =>
            {
                // 新規にウィンドウを作成する
                return GetNewWindowProcess(Resources.UID_WINDOW_TEXT_TITLE, App.WindowTitle);
            }));
            window.CanCloseWindow = canCloseWindow;
            return window;
        }

        /// <summary>
        /// The second constructor argument is true when the new window has a parent. The parent's
        /// overlay is shown only if it is not already visible, so opening several children shows it
        /// once.
        /// </summary>
        private MainWindow GetNewWindowProcess(string title, string subTitle = null)
        {
            lock (_lock)
            {
                MainWindow pWindow = new MainWindow(this, _windowStack.Count != 0, title, subTitle);

                if (_windowStack.Count != 0)
                {
                    /* Modal型式でウィンドウを表示 */
                    MainWindow parentWindow = _windowStack.Last();

                    pWindow.Owner = parentWindow;

                    if (!parentWindow.IsOverlayVisible())
                    {
                        parentWindow.ShowOverlayAsync();
                    }
                }

                _windowStack.Add(pWindow);
                // This handler is what removes the window from the stack again when it closes.
                pWindow.Closed += pWindow_Closed;

                return pWindow;
            }
        }


        /// <summary>
        /// Removes the closed window from the stack. The owner's overlay is hidden when a child
        /// closes.
        /// </summary>
        private void pWindow_Closed(object sender, EventArgs e)
        {
            lock (_lock)
            {
                MainWindow window = sender as MainWindow;
                _windowStack.Remove(window);

                // Owner is set only when the window was created with a parent, so the first window
                // has none and nothing needs hiding.
                MainWindow parentWindow = window.Owner as MainWindow;

                if (parentWindow != null && parentWindow.IsOverlayVisible())
                {
                    parentWindow.HideOverlayAsync();
                }
            }
        }

        /// <summary>
        /// Closing a window raises Closed, which removes it from the stack; the loop also removes
        /// it itself, so it ends even when Closed does not fire.
        /// </summary>
        public void DeleteAllWindow()
        {
            TaskHelper.RunInUiThreadSync(new Action(() =>
            {
                // Always takes the last window, so children are closed before the windows that own
                // them.
                while (_windowStack.Count != 0)
                {
                    MainWindow window = _windowStack.Last();
                    CloseWindow(window);
                    lock (_lock)
                    {
                        // Closed may not fire if closing threw or the window was no longer open.
                        _windowStack.Remove(window);
                    }
                }
            }));
        }

        /// <summary>
        /// Closes the window only while it is still in Application.Current.Windows; any exception
        /// is logged and swallowed so that DeleteAllWindow can go on.
        /// </summary>
        private void CloseWindow(MainWindow window)
        {
            if (this.IsWindowOpen(window))
            {
                try
                {
                    window.CloseWithoutAction();
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "WindowManager.GetNewWindowProcess: Exception");
                }
            }
        }

        private bool IsWindowOpen(Window window)
        {
            // Matches by reference, so only this exact window instance counts as open.
            return window != null && Application.Current.Windows.OfType<MainWindow>().Any(x => x == window);
        }
    }
}
