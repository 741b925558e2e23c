/*
 * Wraps a named system mutex so that only one process per device model owns the run. Ownership is
 * tested without waiting through GetHandle and remembered in a flag. It is released only by an
 * explicit Dispose on the owning thread, while the finalizer just closes the handle.
 */
using System;
using System.Threading;
using PelreLin.Common.Log;

namespace SybevanAction.Common
{
    public class ApplicationMutex
        : IDisposable
    {
        private Mutex _mutex;
        /// <summary>
        /// True once this instance owns the mutex; cleared when it is released.
        /// </summary>
        private bool _handled;
        private bool _disposed;

        private static readonly string APPMUTEX_GUID = "1BC96C7D-01E5-45A7-8FB0-F02FAB2E597D";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="model">機種名</param>
        public ApplicationMutex(string model)
        {
            _handled = false;
            // initiallyOwned is false, so constructing never takes ownership. The name joins the
            // model and the fixed GUID, so processes for different models do not contend.
            _mutex = new Mutex(false, model + "_" + APPMUTEX_GUID);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ApplicationMutex()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Release only when owned and on an explicit Dispose, because releasing a mutex from a
                // thread that does not own it (such as the finalizer thread) throws.
                if (_handled && disposing)
                {
                    _handled = false;
                    _mutex.ReleaseMutex();
                }
                _mutex.Dispose();
                _disposed = true;
            }
        }

        /// <summary>
        /// ハンドルを取得する
        /// </summary>
        public bool GetHandle()
        {
            Logger.WriteInfo("ApplicationMutex.GetHandle: Start");

            if (!_disposed)
            {
                // 取得済みならその時点で返す
                if (_handled)
                {
                    return true;
                }

                try
                {
                    // A zero timeout makes this a non-blocking test: true if acquired now, false
                    // if another process holds it.
                    _handled = _mutex.WaitOne(0, false);
                }
                catch (System.Threading.AbandonedMutexException)
                {
                    // 前回のプロセスがReleaseせずにExitしたとき
                    Logger.WriteWarning("ApplicationMutex.GetHandle: Previous process not release mutex");
                    // When this exception is raised, the calling thread has still acquired the
                    // mutex, so ownership is recorded.
                    _handled = true;
                }

                Logger.WriteInfo("ApplicationMutex.GetHandle: Wait one success (_handled = {0})", _handled);
                return _handled;
            }
            // A disposed instance never reports ownership.
            return false;
        }
    }
}
