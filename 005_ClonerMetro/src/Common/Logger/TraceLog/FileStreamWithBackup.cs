using System;
using System.IO;

namespace ClonerMetro.Common.Logger.TraceLog
{
    /// <summary>
    /// Log file that rolls over: when a write would make it larger than the maximum size, the
    /// file is moved to the first backup ("name.1"), older backups move up one number, the oldest
    /// beyond the backup count is deleted, and writing goes on in a new empty file.
    /// </summary>
    public class FileStreamWithBackup : Stream
    {
        private readonly string path;
        private readonly long maxFileLength;
        private readonly int maxFileCount;
        private FileStream stream;

        /// <summary>
        /// Opens the log file.
        /// </summary>
        /// <param name="path">Log file path.</param>
        /// <param name="maxFileSizeInMB">Maximum size of one file in MB; 0 or less means no limit.</param>
        /// <param name="maxFileCount">Number of backup files kept.</param>
        /// <param name="mode">How the log file is opened (Append keeps what it holds).</param>
        public FileStreamWithBackup(string path, long maxFileSizeInMB, int maxFileCount, FileMode mode)
        {
            this.path = path;
            this.maxFileLength = maxFileSizeInMB * 1024 * 1024;
            this.maxFileCount = maxFileCount;
            stream = new FileStream(path, mode, FileAccess.Write, FileShare.Read);
        }

        /// <summary>
        /// True: a write larger than the space left is split over this file and the next one.
        /// False: the whole write goes into the next file when it does not fit.
        /// </summary>
        public bool CanSplitData { get; set; }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return stream.CanWrite; } }
        public override long Length { get { return stream.Length; } }

        public override long Position
        {
            get { return stream.Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
            stream.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            lock (this)
            {
                if (maxFileLength <= 0)
                {
                    stream.Write(buffer, offset, count);
                    return;
                }
                while (count > 0)
                {
                    long free = maxFileLength - stream.Length;
                    if (count <= free)
                    {
                        stream.Write(buffer, offset, count);
                        return;
                    }
                    if (CanSplitData && free > 0)
                    {
                        stream.Write(buffer, offset, (int)free);
                        offset += (int)free;
                        count -= (int)free;
                    }
                    else if (stream.Length == 0)
                    {
                        // A single write larger than a whole file is kept in one file.
                        stream.Write(buffer, offset, count);
                        return;
                    }
                    BackupAndOpenNewFile();
                }
            }
        }

        private void BackupAndOpenNewFile()
        {
            stream.Dispose();
            string oldest = path + "." + maxFileCount;
            if (File.Exists(oldest))
            {
                File.Delete(oldest);
            }
            for (int i = maxFileCount - 1; i >= 1; i--)
            {
                string backup = path + "." + i;
                if (File.Exists(backup))
                {
                    File.Move(backup, path + "." + (i + 1));
                }
            }
            if (maxFileCount > 0)
            {
                File.Move(path, path + ".1");
            }
            stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && stream != null)
            {
                stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
