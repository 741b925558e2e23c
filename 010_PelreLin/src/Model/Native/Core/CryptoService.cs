/*
 * Encrypts or decrypts a stream by routing it through two temporary files, because the native
 * routines it calls work on file paths. Both directions share CryptoProcess. The input is copied
 * to a temp file, the native function writes its result to a second temp file, and that file is
 * read back into a memory stream. The stream is returned rewound to position 0 and is owned by the
 * caller.
 */
using System;
using System.IO;
using PelreLin.Common.Log;

namespace PelreLin.Model.Native.Core
{
    public class CryptoService
    {
        public static Stream Encrypt(Stream data)
        {
            Logger.WriteInfo("CryptoService.Encrypt: Start");
            return CryptoProcess(NativeMethods.WncEncodeFile, data);
        }

        public static Stream Decrypt(Stream data)
        {
            Logger.WriteInfo("CryptoService.Decrypt: Start");
            return CryptoProcess(NativeMethods.WncDecodeFile, data);
        }

        private static Stream CryptoProcess(Action<string, string> func, Stream data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("CryptoService.CryptoProcess: Start");

            string inputTempFile = null;
            string outputTempFile = null;
            MemoryStream encryptedData = null;

            try
            {
                if (data.CanSeek)
                {
                    data.Seek(0, SeekOrigin.Begin);
                }
                else
                {
                    Logger.WriteWarning("CryptoService.CryptoProcess: Cannot seek data");
                }

                // GetTempFileName creates an empty file, so FileMode.Open succeeds here and for
                // the output file below.
                inputTempFile = Path.GetTempFileName();
                using (var fs = File.Open(inputTempFile, FileMode.Open))
                {
                    data.CopyTo(fs);
                }

                outputTempFile = Path.GetTempFileName();
                // The native delegate takes the output path first and the input path second.
                func(outputTempFile, inputTempFile);

                encryptedData = new MemoryStream();
                using (var fs = File.Open(outputTempFile, FileMode.Open))
                {
                    fs.CopyTo(encryptedData);
                }
                encryptedData.Position = 0;
                return encryptedData;
            }
            catch (Exception e)
            {
                // On failure the partial result is disposed and the exception is rethrown. The
                // finally block still removes both temp files.
                if (encryptedData != null)
                {
                    encryptedData.Dispose();
                }
                throw e;
            }
            finally
            {
                DeleteFile(inputTempFile);
                DeleteFile(outputTempFile);
            }
        }

        /// <summary>
        /// A null path means that temp file was never created. A failed delete is only logged, so
        /// it cannot replace the returned result or the exception already in flight.
        /// </summary>
        private static void DeleteFile(string file)
        {
            try
            {
                if (file != null)
                {
                    File.Delete(file);
                }
            }
            catch
            {
                Logger.WriteWarning("CryptoService.DeleteFile: Cannot delete file");
            }
        }
    }
}
