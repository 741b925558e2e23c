/*
 * Gives one process at a time access to the file-backed job queue of a model. The constructor
 * builds the queue under the model's application-data folder, then blocks on a named mutex tied to
 * that model. The mutex is held until Dispose, and Enqueue and Dequeue simply forward to the
 * FileQueue.
 */
using System;
using System.IO;
using System.Threading;

using PelreLin.Common.Log;
using PelreLin.Model.Io;

namespace PelreLin.Model.Job
{
    public class ActionJobQueue : IDisposable
    {
        private static readonly String QUEUEDIR_NAME = "queue";
        /// <summary>
        /// Combined with the model name, so each model gets its own system-wide mutex shared across
        /// processes.
        /// </summary>
        private static readonly String QUEUEMUTEX_GUID = "F4A62671-84C1-4392-A7E5-F254BAB5DA10";

        private bool _disposed = false;

        private Mutex _mutex;

        private FileQueue<ActionJob> _queue;

        public ActionJobQueue(String model)
        {
            if (model == null)
            {
                throw new ArgumentException("model");
            }

            Logger.WriteInfo("ActionJobQueue.ActionJobQueue: Start (model = {0})", model);

            String path = Path.Combine(AppDataPath.GetModelPath(model), QUEUEDIR_NAME);
            _queue = new FileQueue<ActionJob>(path);

            Logger.WriteInfo("ActionJobQueue.ActionJobQueue: Try to get mutex handle");

            // Created without ownership; WaitOne with no timeout then blocks until any other
            // holder releases it.
            _mutex = new Mutex(false, model + "_" + QUEUEMUTEX_GUID);

            if (!_mutex.WaitOne())
            {
                throw new Exception("ActionJobQueue.ActionJobQueue: Fail to get mutex");
            }

            Logger.WriteInfo("ActionJobQueue.ActionJobQueue: Got mutex handle");
        }

        #region Application을 사용하지 않기 때문에 ShutdownMode를 OnExplicitShutdown으로 변경하여 IDispose를 구현
        // Destructor
        ~ActionJobQueue()
        {    
            Dispose(false);
        }
        
        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// The mutex is released only on explicit Dispose. ReleaseMutex throws unless called on the
        /// owning thread, so Dispose belongs on the thread that constructed the queue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _mutex != null)
                {
                    _mutex.ReleaseMutex();
                    _mutex.Dispose();
                }
                
                // Makes later Dispose calls, including the finalizer's, no-ops.
                _disposed = true;
            }
        }
        #endregion

        public ActionJob Dequeue()
        {
            return _queue.Dequeue();
        }

        public void Enqueue(ActionJob job)
        {
            _queue.Enqueue(job);
        }
    }
}
