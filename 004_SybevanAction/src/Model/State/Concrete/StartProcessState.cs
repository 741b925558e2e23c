/*
 * Begins processing one dequeued job. It shows the processing screen, resets the shared
 * ProcessContext for this job and moves to SelectActionState without forcing the dialog. If any
 * step throws, the error is logged and the flow goes to EndProcessState, which cleans up the job's
 * files and checks for the next job.
 */
using SybevanAction.Common;
using SybevanAction.View;
using PelreLin.Common.Log;
using PelreLin.Model.Job;
using PelreLin.Model.UserSetting;
using System;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Start process: initialize context and go to action selection
    /// </summary>
    class StartProcessState : IApplicationState
    {
        #region Member Variables

        private ActionJob _job;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize instance.
        /// </summary>
        /// <param name="job">Job to execute</param>
        public StartProcessState(ActionJob job)
        {
            if (job == null)
            {
                throw new ArgumentException("job");
            }

            _job = job;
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
                Logger.WriteInfo("StartProcessState.Execute: Start");
                WindowManager.Current.ShowProcessing(ProcessContext.Current.CheckCancelAction);

                // Initliaze replaces the token source and the lock, so the states created after
                // this point see this job's cancellation.
                ProcessContext.Current.Initliaze(_job);

                // False lets saved settings skip the selection dialog.
                context.SetState(new SelectActionState(false));
                return true;
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "StartProcessState.Execute: Exception");
                context.SetState(new EndProcessState());
                return true;
            }
        }

        #endregion
    }
}
