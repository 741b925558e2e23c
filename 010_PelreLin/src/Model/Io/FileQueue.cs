/*
 * Keeps a first-in, first-out queue of objects as XML files in one directory, one object per file.
 * Enqueue names each new file from the current time so that names sort in insertion order. Dequeue
 * reads the files in name order, returns the first one that loads, and tries to delete every file
 * it opened. Both methods create the directory if it is missing. Both go through SerializedFileIo
 * with encryption off and the XML serializer, so the writer and the reader always agree on the
 * format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PelreLin.Common.Log;

namespace PelreLin.Model.Io
{
    /// <summary>
    /// T must be a reference type, so default(T) is null, which Dequeue returns when nothing can be
    /// taken.
    /// </summary>
    public class FileQueue<T> where T : class
    {
        private static readonly string FILENAME_DEFAULT_FORMAT = "yyyyMMddHHmmss";
        private static readonly string FILE_EXTENSION = ".dat";

        private string _dirPath;

        public FileQueue(string dirPath)
        {
            if (string.IsNullOrEmpty(dirPath))
            {
                throw new ArgumentException("dirPath");
            }
            _dirPath = dirPath;
        }

        public T Dequeue()
        {
            Logger.WriteInfo("FileQueue.Dequeue: Start");

            DirectoryInfo directory = GetDirectory(_dirPath);
            FileInfo[] files = directory.GetFiles();
            // An empty or newly created directory gives null rather than an exception.
            if (files.Count() == 0)
            {
                Logger.WriteInfo("FileQueue.Dequeue: No file found");
                return default(T);
            }
            Logger.WriteInfo("FileQueue.Dequeue: {0} files found", files.Count());
            // Name order is queue order because GetIncrementedName makes every new name sort after
            // the existing ones.
            IOrderedEnumerable<FileInfo> orderedFiles = files.OrderBy(x => x.Name);
            return DequeueProcess(orderedFiles);
        }

        public void Enqueue(T data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("FileQueue.Enqueue: Start");

            DirectoryInfo directory = GetDirectory(_dirPath);
            FileInfo[] files = directory.GetFiles();

            string newFilename = GetIncrementedName(files);
            string newFilePath = Path.Combine(_dirPath, newFilename + FILE_EXTENSION);
            Logger.WriteInfo("FileQueue.Enqueue: filePath = {0}", newFilePath);

            var io = new SerializedFileIo<T>(newFilePath) { IsCrypted = false, Serializer = new Service.XmlStreamSerializer<T>() };
            io.Save(data);
        }

        /// <summary>
        /// Picks a name that sorts after every existing file: the current timestamp if it already
        /// sorts later, otherwise the newest name plus a trailing zero. Example: if the newest file
        /// is X and the clock still reads X within the same second, the new file is X0, then X00. A
        /// later second gives a timestamp whose digits beat X within the first fourteen characters.
        /// </summary>
        private string GetIncrementedName(FileInfo[] files)
        {
            if (files.Count() == 0)
            {
                return DateTime.Now.ToString(FILENAME_DEFAULT_FORMAT);
            }
            var currentTimeAsString = DateTime.Now.ToString(FILENAME_DEFAULT_FORMAT);

            var newestInQueue = files.OrderBy(x => x.Name).Last();
            var newestInQueueAsString = Path.GetFileNameWithoutExtension(newestInQueue.Name);

            string ret;
            if(currentTimeAsString.CompareTo(newestInQueueAsString) > 0)
            {
                ret = currentTimeAsString;
            }
            else
            {
                ret = newestInQueueAsString + "0";
            }
            return ret;
        }

        private DirectoryInfo GetDirectory(string dirPath)
        {
            if (Directory.Exists(dirPath))
            {
                Logger.WriteInfo("FileQueue.GetDirectory: Directory exist (dir = {0})", dirPath);
                return new DirectoryInfo(dirPath);
            }
            Logger.WriteInfo("FileQueue.GetDirectory: Directory not exist (dir = {0})", dirPath);
            return Directory.CreateDirectory(dirPath);
        }

        private T DequeueProcess(IEnumerable<FileInfo> orderedFiles)
        {
            Service.XmlStreamSerializer<T> serializer = new Service.XmlStreamSerializer<T>();

            // The finally block runs whether Load returns or throws, so each file visited is
            // deleted. A loaded file leaves the queue, and an unreadable one is logged and dropped
            // before the next file is tried.
            foreach(var f in orderedFiles)
            {
                try
                {
                    Logger.WriteInfo("FileQueue.DequeueProcess: read file (name = {0})", f.Name);
                    var io = new SerializedFileIo<T>(f.FullName) { IsCrypted = false, Serializer = serializer };
                    return io.Load();
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "FileQueue.DequeueProcess: File load exception");
                }
                finally
                {
                    try
                    {
                        f.Delete();
                    }
                    catch (Exception e)
                    {
                        Logger.WriteError(e, "FileQueue.DequeueProcess: File delete exception");
                    }
                }
            }
            // Reached only when every file failed to load; a delete has been attempted on each of
            // them.
            Logger.WriteWarning("FileQueue.DequeueProcess: No Loadable files");
            return default(T);
        }
    }
}
