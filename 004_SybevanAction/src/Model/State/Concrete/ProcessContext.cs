/*
 * Holds the state of the job being processed in one static instance reached through Current.
 * Initliaze must run for each job before the cancellation helpers are used, because it creates the
 * token source and the lock they depend on. It also builds the ImageActionInformation that the
 * action factories and view models read. CheckCancelAction and ThrowIfCancellationRequested take
 * the same lock, so a cancel confirmation and a cancellation check never overlap.
 */
using SybevanAction.Common;
using PelreLin.Model.ImageAction;
using PelreLin.Model.Job;
using PelreLin.Multilingual;
using System.Threading;

namespace SybevanAction.Model.State.Concrete
{
    /// <summary>
    /// Context to share status and data like job, action, etc...
    /// </summary>
    class ProcessContext
    {
        #region Member Valribales

        private static ProcessContext _current = new ProcessContext();

        private object _lock;

        #endregion

        #region Properties

        public static ProcessContext Current
        {
            get { return _current; }
        }

        public ActionJob Job
        {
            get;
            set;
        }

        public CancellationTokenSource Cts
        {
            get;
            set;
        }

        public ImageActionInformation ActionInfo
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        public void Initliaze(ActionJob job)
        {
            // The previous job's token source is disposed before a new one replaces it, so each
            // job starts uncancelled.
            if (Cts != null)
            {
                Cts.Dispose();
            }

            this.Job = job;
            this.Cts = new CancellationTokenSource();

            this._lock = new object();

            this.ActionInfo = new ImageActionInformation();
            this.ActionInfo.ScanToDphToolTipMessage = Resources.UID_ACTIONLIST_TIPS_SCANTODPH;
            // Reading the file count needs the job's TemporaryFileInfo; if it is null this throws
            // after Job and Cts have already been set.
            this.ActionInfo.NumOfScannedPage = job.TemporaryFileInfo.FileInfoArray.Count;
        }

        public void ThrowIfCancellationRequested()
        {
            lock (this._lock)
            {
                this.Cts.Token.ThrowIfCancellationRequested();
            }
        }

        public bool CheckCancelAction()
        {
            lock (this._lock)
            {
                bool result = WindowManager.Current.ConfirmCancelingAction();

                if (result && !this.Cts.IsCancellationRequested)
                {
                    this.Cts.Cancel();
                }

                return result;
            }
        }

        #endregion
    }
}
