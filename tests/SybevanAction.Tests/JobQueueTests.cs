using System;
using System.IO;
using System.Threading;
using PelreLin.Model.Io;
using PelreLin.Model.Job;
using PelreLin.Model.Job.Data;
using SybevanAction.Common;
using Xunit;

namespace SybevanAction.Tests
{
    /// <summary>
    /// What 004's flow rests on without a window: the per-model application mutex and the job
    /// queue that AddJobState fills and CheckJobState drains. The states themselves name App and
    /// WindowManager (WPF types), which Mono cannot load.
    /// </summary>
    public class JobQueueTests : IDisposable
    {
        private readonly string _model = "Model" + Guid.NewGuid().ToString("N");

        public void Dispose()
        {
            string modelPath = AppDataPath.GetModelPath(_model);
            if (Directory.Exists(modelPath))
            {
                Directory.Delete(modelPath, true);
            }
        }

        private static ActionJob Job(string deviceId)
        {
            return new ActionJob() { DeviceId = deviceId, TemporaryFileInfo = new FileInfoData() };
        }

        /// <summary>
        /// Runs on its own thread, since a mutex is owned per thread (another process here).
        /// </summary>
        private static T OnOtherThread<T>(Func<T> func)
        {
            T result = default(T);
            var thread = new Thread(() => result = func());
            thread.Start();
            thread.Join();
            return result;
        }

        [Fact]
        public void JobOfASecondStartForTheSameModelIsQueuedAndTakenByTheRunningOne()
        {
            var running = new ApplicationMutex(_model);
            Assert.True(running.GetHandle());

            // The second start (AddJobState): enqueue, then find the mutex taken and end.
            bool secondOwns = OnOtherThread(() =>
            {
                var second = new ApplicationMutex(_model);
                using (var queue = new ActionJobQueue(_model))
                {
                    queue.Enqueue(Job("second-device"));
                    return second.GetHandle();
                }
            });
            Assert.False(secondOwns);

            // The running one (CheckJobState) takes the job, then finds the queue empty.
            using (var queue = new ActionJobQueue(_model))
            {
                Assert.Equal("second-device", queue.Dequeue().DeviceId);
                Assert.Null(queue.Dequeue());
            }

            // Releasing the mutex when the queue is empty lets the next start run the jobs.
            running.Dispose();
            Assert.True(OnOtherThread(() => new ApplicationMutex(_model).GetHandle()));
        }

        /// <summary>
        /// Runs Dispose(false) as the finalizer does.
        /// </summary>
        private class FinalizedMutex : ApplicationMutex
        {
            public FinalizedMutex(string model) : base(model) { }

            public void RunFinalizer()
            {
                Dispose(false);
            }
        }

        [Fact]
        public void FinalizingAnOwnedMutexOnAnotherThreadDoesNotThrow()
        {
            var mutex = new FinalizedMutex(_model);
            Assert.True(mutex.GetHandle());

            // The finalizer thread never owns the mutex; a throw there ends the process.
            Assert.Null(OnOtherThread(() => Record.Exception(() => mutex.RunFinalizer())));
        }

        [Fact]
        public void StartAfterAnInstanceEndedWithoutReleasingBecomesTheRunningOne()
        {
            // The earlier instance's thread ends still owning the mutex (abandoned).
            Assert.True(OnOtherThread(() => new ApplicationMutex(_model).GetHandle()));

            var next = new ApplicationMutex(_model);
            Assert.True(next.GetHandle());
            next.Dispose();
        }
    }
}
