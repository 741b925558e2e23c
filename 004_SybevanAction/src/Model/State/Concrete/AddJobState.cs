/*
 * Puts the incoming job into the per-model job queue and then decides whether this process goes on
 * to run queued jobs. After the enqueue, App.AppMutex.GetHandle picks the path: true moves to
 * CheckJobState, which takes jobs from the queue, while false returns false with no next state
 * set. Any exception is logged, shown to the user as an action failure and also returns false.
 */
using SybevanAction.Common;
using PelreLin.Common.Log;
using PelreLin.Model.Job;
using PelreLin.Multilingual;
using System;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Set action job to queue.
    /// </summary>
    class AddJobState : IApplicationState
    {
        #region Member Variables

        private ActionJob _job;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize instance.
        /// </summary>
        /// <param name="job">Job to set in queue.</param>
        public AddJobState(ActionJob job)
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
        /// <returns>Result to end process</returns>
        public bool Execute(StateContext context)
        {
            try
            {
                Logger.WriteInfo("AddJobState.Execute: Start");
                // The queue is disposed when this block ends, on both the true and the false
                // return.
                using (var queue = new ActionJobQueue(App.Model))
                {
                    queue.Enqueue(_job);

                    // The job is enqueued before the mutex check, so it stays in the queue even
                    // when this process does not go on to run it.
                    if (App.AppMutex.GetHandle())
                    {
                        Logger.WriteInfo("AddJobState.Execute: Got mutex handle");
                        context.SetState(new CheckJobState());
                        return true;
                    }
                    else
                    {
                        Logger.WriteInfo("AddJobState.Execute: End process");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "AddJobState.Execute: Exception");
                WindowManager.Current.ShowConfirmation(Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                return false;
            }
        }

        #endregion
    }
}
