/*
 * Loads and saves one object to one file. The object passes through a pluggable stream serializer
 * and, when IsCrypted is set, through CryptoService. Load and Save each retry a failing attempt up
 * to three more times with a 100 ms pause, then rethrow the last exception. Set IsCrypted and
 * Serializer before the first Load or Save; the reader must use the same settings as the writer.
 */
using System;
using System.IO;
using System.Threading;
using PelreLin.Common.Log;
using PelreLin.Model.Io.Service;
using PelreLin.Model.Native.Core;

namespace PelreLin.Model.Io
{
    public class SerializedFileIo<T>
    {
        private static readonly int RETRY_COUNT = 3;
        private static readonly int WAIT_TIME_AS_MILISEC = 100;

        private string _filePath;
        private bool _isCrypted;
        private IStreamSerializer<T> _serializer;

        public SerializedFileIo(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("filePath");
            }
            Logger.WriteInfo("SerializedFileIO.SerializedFileIO: Start(filePath = {0})", filePath);

            _filePath = filePath;
        }

        public bool IsCrypted
        {
            get { return _isCrypted; }
            set { _isCrypted = value; }
        }

        /// <summary>
        /// When nothing has been assigned, a JSON serializer is created on first use and kept.
        /// </summary>
        public IStreamSerializer<T> Serializer
        {
            get
            {
                if (_serializer == null)
                {
                    _serializer = new JsonStreamSerializer<T>();
                }
                return _serializer;
            }
            set { _serializer = value; }
        }

        public T Load()
        {
            int count = 0;
            T ret;
            while (true)
            {
                try
                {
                    ret = LoadProcess();
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "SerializedFileIO.Load: Exception");
                    // count is compared before it is incremented, so failures at counts 0, 1 and 2
                    // are retried and the fourth failure is thrown. That makes four attempts in
                    // all, with about 300 ms of waiting.
                    if (count++ < RETRY_COUNT)
                    {
                        Logger.WriteInfo("SerializedFileIO.Load: Rretry after {0}ms (count = {1})", WAIT_TIME_AS_MILISEC, count);
                        Thread.Sleep(WAIT_TIME_AS_MILISEC);
                        continue;
                    }
                    throw e;
                }
                break;
            }
            return ret;
        }

        public void Save(T data)
        {
            int count = 0;
            while (true)
            {
                try
                {
                    SaveProcess(data);
                    break;
                }
                catch (Exception e)
                {
                    Logger.WriteError(e, "SerializedFileIO.Save: Exception");
                    if (count++ < RETRY_COUNT)
                    {
                        Logger.WriteInfo("SerializedFileIO.Save: Rretry after {0}ms (count = {1})", WAIT_TIME_AS_MILISEC, count);
                        Thread.Sleep(WAIT_TIME_AS_MILISEC);
                        continue;
                    }
                    throw e;
                }
            }
        }

        public bool Exists()
        {
            return File.Exists(_filePath);
        }

        /// <summary>
        /// Deserializes straight from the file stream, or from the in-memory result of decrypting
        /// the whole file when IsCrypted is set.
        /// </summary>
        private T LoadProcess()
        {
            using (var fs = File.Open(_filePath, FileMode.OpenOrCreate, FileAccess.Read))
            {
                if (IsCrypted)
                {
                    using (Stream decryptedStream = CryptoService.Decrypt(fs))
                    {
                        return Serializer.Deserialize(decryptedStream);
                    }
                }
                return Serializer.Deserialize(fs);
            }
        }

        private void SaveProcess(T data)
        {
            // The object is serialized into memory before the file is opened with FileMode.Create,
            // which truncates it. A serialization failure therefore leaves the existing file
            // untouched.
            using (Stream ms = Serializer.Serialize(data))
            {
                // The parent folder may not exist yet on the first save, so it is created here.
                CreateDirectory(Path.GetDirectoryName(_filePath));

                using (var fs = File.Open(_filePath, FileMode.Create, FileAccess.Write))
                {
                    if (IsCrypted)
                    {
                        using (Stream encrypted = CryptoService.Encrypt(ms))
                        {
                            CopyStream(fs, encrypted);
                        }
                    }
                    else
                    {
                        CopyStream(fs, ms);
                    }
                }
            }
        }

        /// <summary>
        /// Destination comes first. Serializers leave the stream positioned at its end, so the
        /// source is rewound before copying. An unseekable source is copied from wherever its
        /// position stands.
        /// </summary>
        private void CopyStream(Stream dst, Stream src)
        {
            if (src.CanSeek)
            {
                src.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                Logger.WriteWarning("SerializedFileIO.CopyStream: Cannot seek stream");
            }
            src.CopyTo(dst);
        }

        private void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
