using System;
using System.IO;
using System.Linq;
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
    /// queue that AddJobState fills and CheckJobState drains, and the job file read at start.
    /// The states themselves name App and WindowManager (WPF types), which Mono cannot load.
    /// </summary>
    public class JobQueueTests : IDisposable
    {
        private readonly string _model = "Model" + Guid.NewGuid().ToString("N");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sybevanaction-" + Guid.NewGuid().ToString("N"));

        public JobQueueTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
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

        [Fact]
        public void JobsQueuedInTheSameSecondAreTakenOldestFirst()
        {
            using (var queue = new ActionJobQueue(_model))
            {
                queue.Enqueue(Job("first"));
                queue.Enqueue(Job("second"));
                queue.Enqueue(Job("third"));

                Assert.Equal("first", queue.Dequeue().DeviceId);
                Assert.Equal("second", queue.Dequeue().DeviceId);
                Assert.Equal("third", queue.Dequeue().DeviceId);
            }
        }

        [Fact]
        public void UnreadableQueuedFileIsDroppedAndTheNextJobTaken()
        {
            string queueFolder = Path.Combine(AppDataPath.GetModelPath(_model), "queue");
            Directory.CreateDirectory(queueFolder);
            File.WriteAllText(Path.Combine(queueFolder, "20000101000000.dat"), "not xml");
            using (var queue = new ActionJobQueue(_model))
            {
                queue.Enqueue(Job("good"));

                Assert.Equal("good", queue.Dequeue().DeviceId);
                Assert.Empty(Directory.GetFiles(queueFolder));
            }
        }

        [Fact]
        public void JobFileGivenAtStartIsRead()
        {
            string file = Path.Combine(_folder, "job.xml");
            File.WriteAllText(file,
                "<ActionInfo><DeviceId>{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0001</DeviceId><BaseFileName>Scan</BaseFileName>" +
                "<TemporaryFileInfo><FolderPath>" + _folder + "</FolderPath><FileInfoArray>" +
                "<FileInfo><Index>1</Index><Name>p2.jpg</Name></FileInfo><FileInfo><Index>0</Index><Name>p1.jpg</Name></FileInfo>" +
                "</FileInfoArray></TemporaryFileInfo></ActionInfo>");

            ActionJob job = ActionJob.CreateFromFile(file);

            Assert.Equal("{6BDD1FC6-810F-11D0-BEC7-08002BE2092F}\\0001", job.DeviceId);
            Assert.Equal(new[] { Path.Combine(_folder, "p1.jpg"), Path.Combine(_folder, "p2.jpg") }, job.TemporaryFileInfo.OrderdFilePathArray.ToArray());
        }
    }
}
