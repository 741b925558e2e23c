/*
 * Runs a chosen image action against the current job and then moves on to EndProcessState on every
 * path. It clears the windows, opens a new window for the action and passes it the job and
 * cancellation token from ProcessContext. A cancellation ends without a message, while any other
 * exception is logged and reported with the action-failed message before the same move.
 */
using SybevanAction.Common;
using SybevanAction.View;
using PelreLin.Common.Log;
using PelreLin.Model.ImageAction;
using PelreLin.Multilingual;
using System;
using System.Windows;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Execute the action and set next state
    /// </summary>
    class ExecuteActionState : IApplicationState
    {
        #region Member Variables

        private IImageAction _action;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize instance.
        /// </summary>
        /// <param name="action">Image action</param>
        public ExecuteActionState(IImageAction action)
        {
            // Null is refused so Execute can call the action without a check.
            if (action == null)
            {
                throw new ArgumentException("action");
            }

            _action = action;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Execute state
        /// </summary>
        /// <param name="context">Current state context</param>
        /// <returns>Always true</returns>
        public bool Execute(StateContext context)
        {
            try
            {
                // A cancel made before this state ran skips the action entirely.
                ProcessContext.Current.ThrowIfCancellationRequested();
                WindowManager.Current.DeleteAllWindow();
                var window = WindowManager.Current.GetNewWindow(null);
                _action.Execute(window, ProcessContext.Current.Job, ProcessContext.Current.Cts.Token);
            }
            catch (OperationCanceledException)
            {
                Logger.WriteInfo("ExecuteActionState.Execute:OperationCanceledException");
                WindowManager.Current.DeleteAllWindow();
                context.SetState(new EndProcessState());
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "ExecuteActionState.Execute:Exception");
                WindowManager.Current.DeleteAllWindow();
                // Unlike the cancellation branch, this catch does not return, so control reaches
                // the shared SetState below.
                WindowManager.Current.ShowConfirmation(Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
            }

            context.SetState(new EndProcessState());
            return true;
        }

        #endregion
    }
}
