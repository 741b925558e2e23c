/*
 * Tests the PelreLin job model: reading an ActionJob from an XML file, and the per-model queue
 * that keeps each job as a file under the model's queue folder. It also checks disposing a queue
 * as its finalizer would, the order of the image action types, and a neutral resource text. Each
 * test instance uses a fresh model name and temporary folder, and Dispose deletes both.
 */
using System;
using System.IO;
using System.Linq;
using PelreLin.Model.ImageAction;
using PelreLin.Model.Io;
using PelreLin.Model.Job;
using PelreLin.Multilingual;
using Xunit;

namespace PelreLin.Tests
{
    /// <summary>
    /// The job file, the per-model job queue, the order of the actions and the resources.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// A new model name per instance keeps the queue folders of different tests apart.
        /// </summary>
        private readonly string _model = "model-" + Guid.NewGuid().ToString("N");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "pelrelin-job-" + Guid.NewGuid().ToString("N"));

        public JobTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
            if (Directory.Exists(AppDataPath.GetModelPath(_model)))
            {
                Directory.Delete(AppDataPath.GetModelPath(_model), true);
            }
        }

        /// <summary>
        /// The FileInfo indexes are written out of order (2, 0, 1) so the result shows files sorted
        /// by Index, not by document order. ServiceTests also uses this method and writes images
        /// under these names.
        /// </summary>
        internal static string WriteJobFile(string folder, string deviceId)
        {
            string file = Path.Combine(folder, "job.xml");
            File.WriteAllText(file,
                "<?xml version=\"1.0\"?>\n" +
                "<ActionInfo>\n" +
                "  <DeviceId>" + deviceId + "</DeviceId>\n" +
                "  <BaseFileName>Scan</BaseFileName>\n" +
                "  <SaveFileInfo>\n" +
                "    <FolderPath>" + folder + "</FolderPath>\n" +
                "    <FileInfoArray>\n" +
                "      <FileInfo><Index>2</Index><Name>page3.jpg</Name></FileInfo>\n" +
                "      <FileInfo><Index>0</Index><Name>page1.jpg</Name></FileInfo>\n" +
                "      <FileInfo><Index>1</Index><Name>page2.jpg</Name></FileInfo>\n" +
                "    </FileInfoArray>\n" +
                "    <ColorType>Color</ColorType>\n" +
                "    <FileFormat>jpeg</FileFormat>\n" +
                "  </SaveFileInfo>\n" +
                "</ActionInfo>\n");
            return file;
        }

        [Fact]
        public void JobFileGivesTheDeviceAndTheFilesInIndexOrder()
        {
            ActionJob job = ActionJob.CreateFromFile(WriteJobFile(_folder, "dev-1"));

            Assert.Equal("dev-1", job.DeviceId);
            Assert.Equal("Scan", job.BaseFileName);
            // Each path is FolderPath joined with a name, ordered page1, page2, page3.
            Assert.Equal(new[] { "page1.jpg", "page2.jpg", "page3.jpg" }.Select(n => Path.Combine(_folder, n)),
                job.SaveFileInfo.OrderdFilePathArray);
        }

        [Fact]
        public void QueueGivesTheOldestJobFirstAndRemovesItsFile()
        {
            string queueFolder = Path.Combine(AppDataPath.GetModelPath(_model), "queue");
            using (var queue = new ActionJobQueue(_model))
            {
                // Each Enqueue adds one file to the queue folder.
                queue.Enqueue(new ActionJob { DeviceId = "first" });
                queue.Enqueue(new ActionJob { DeviceId = "second" });
                Assert.Equal(2, Directory.GetFiles(queueFolder).Length);

                // Jobs come out first in, first out; each Dequeue deletes the returned job's file,
                // and an empty queue gives null.
                Assert.Equal("first", queue.Dequeue().DeviceId);
                Assert.Single(Directory.GetFiles(queueFolder));
                Assert.Equal("second", queue.Dequeue().DeviceId);
                Assert.Empty(Directory.GetFiles(queueFolder));
                Assert.Null(queue.Dequeue());
            }
        }

        /// <summary>
        /// Runs Dispose(false) as the finalizer does.
        /// </summary>
        private class FinalizedQueue : ActionJobQueue
        {
            public FinalizedQueue(string model) : base(model) { }

            public void RunFinalizer()
            {
                // Dispose is protected, so the subclass exposes Dispose(false) for the test.
                Dispose(false);
            }
        }

        [Fact]
        public void FinalizingAQueueOnAnotherThreadDoesNotThrow()
        {
            var queue = new FinalizedQueue(_model);
            Exception error = null;
            // Record.Exception catches a throw on the other thread, so the assertion runs on the
            // test thread.
            var thread = new System.Threading.Thread(() => error = Record.Exception(() => queue.RunFinalizer()));
            thread.Start();
            thread.Join();

            // The finalizer thread never owns the queue mutex; a throw there ends the process.
            Assert.Null(error);
        }

        [Fact]
        public void QueueDropsAnUnreadableFileAndGivesTheNextJob()
        {
            string queueFolder = Path.Combine(AppDataPath.GetModelPath(_model), "queue");
            Directory.CreateDirectory(queueFolder);
            // A .dat file with text that is not XML; Dequeue is expected to drop it, return the
            // good job and leave the folder empty.
            File.WriteAllText(Path.Combine(queueFolder, "20000101000000.dat"), "not xml");
            using (var queue = new ActionJobQueue(_model))
            {
                queue.Enqueue(new ActionJob { DeviceId = "good" });

                Assert.Equal("good", queue.Dequeue().DeviceId);
                Assert.Empty(Directory.GetFiles(queueFolder));
            }
        }

        [Fact]
        public void ActionsAreOrderedExplorerImageEmailDph()
        {
            // All enum values are sorted by the Index extension; IsDependsCsb is expected to hold
            // for ScanToDph only.
            var ordered = Enum.GetValues(typeof(ImageActionType)).Cast<ImageActionType>().OrderBy(t => t.Index()).ToArray();

            Assert.Equal(new[] { ImageActionType.ScanToExplorer, ImageActionType.ScanToImage, ImageActionType.ScanToEmail, ImageActionType.ScanToDph }, ordered);
            Assert.Equal(new[] { ImageActionType.ScanToDph }, ordered.Where(t => t.IsDependsCsb()).ToArray());
        }

        [Fact]
        public void ResourcesGiveTheNeutralText()
        {
            // Expects the neutral text, so it relies on Resources.Culture being at its default;
            // the culture test restores it.
            Assert.Equal("Save Option", Resources.UID_DEFAULTSCAN_SAVEOPTION);
        }
    }
}
