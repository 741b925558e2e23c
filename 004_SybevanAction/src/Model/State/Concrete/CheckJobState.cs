/*
 * Takes the next job from the per-model queue and either starts processing it or ends the loop. A
 * job leads to StartProcessState, and an empty queue disposes App.AppMutex and returns false.
 * EndProcessState comes back here after each job, so jobs run one after another until the queue is
 * empty.
 */
using SybevanAction.Common;
using PelreLin.Common.Log;
using PelreLin.Model.Job;
using PelreLin.Multilingual;
using System;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Get next action job from queue.
    /// </summary>
    class CheckJobState : IApplicationState
    {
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
                Logger.WriteInfo("CheckJobState.Execute: Start");

                using (var queue = new ActionJobQueue(App.Model))
                {
                    // A null result means the queue is empty.
                    ActionJob job = queue.Dequeue();

                    if (job != null)
                    {
                        Logger.WriteInfo("CheckJobState.Execute: Job found");
                        context.SetState(new StartProcessState(job));
                        return true;
                    }
                    else
                    {
                        Logger.WriteInfo("CheckJobState.Execute: No job found");
                        if (App.AppMutex != null)
                        {
                            // The mutex is released only once no job remains, so it is held for as
                            // long as queued jobs are being run.
                            App.AppMutex.Dispose();
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(ex, "CheckJobState.Execute: Exception");
                WindowManager.Current.ShowConfirmation(Resources.UID_MESSAGE_TEXT_ACTION_FAILED, false);
                return false;
            }
        }

        #endregion
    }
}
