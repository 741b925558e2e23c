/*
 * Finishes the current job: it closes its windows, deletes its temporary files and folder, cancels
 * the job's token and returns to CheckJobState for the next queued job. It is the common end point
 * of the other states, reached after success, cancellation or failure.
 */
using SybevanAction.Common;
using PelreLin.Common.Log;
using PelreLin.Model.Job;
using System;
using System.IO;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Clean up the current job and check for the next one
    /// </summary>
    class EndProcessState : IApplicationState
    {
        #region Methods

        /// <summary>
        /// Execute state
        /// </summary>
        /// <param name="context">Current state context</param>
        /// <returns>Always true</returns>
        public bool Execute(StateContext context)
        {
            Logger.WriteInfo("EndProcessState.Execute: Start");

            // Delete all action window
            WindowManager.Current.DeleteAllWindow();

            // Delete temporary files.
            ActionJob job = ProcessContext.Current.Job;

            if (job.TemporaryFileInfo != null)
            {
                var pathArray = job.TemporaryFileInfo.OrderdFilePathArray;
                // Each file is deleted inside its own try, so one failure is logged and the
                // remaining files are still removed.
                foreach (var path in pathArray)
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(ex, "EndProcessState.Execute: Exception(file)");
                    }
                }
                try
                {
                    // The folder is then deleted recursively, which also removes anything the loop
                    // above left behind.
                    Directory.Delete(job.TemporaryFileInfo.FolderPath, true);
                }
                catch (Exception ex)
                {
                    Logger.WriteError(ex, "EndProcessState.Execute: Exception(folder)");
                }
            }

            // Cancelling the token signals anything still observing this job's token to stop; the
            // check skips the call when a cancel was already requested.
            if (!ProcessContext.Current.Cts.IsCancellationRequested)
            {
                ProcessContext.Current.Cts.Cancel();
            }
            context.SetState(new CheckJobState());
            return true;
        }

        #endregion
    }
}
