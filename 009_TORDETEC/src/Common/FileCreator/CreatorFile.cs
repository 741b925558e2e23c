/*
 * Writes a byte array to a path, creating the file or truncating an existing one. The per-instance
 * lock serializes calls on one instance, and every error reaches the caller.
 */
using System;
using System.IO;

namespace TORDETEC.Common.FileCreator
{
    public class CreatorFile : IFileCreator
    {
        public void CreateFile(byte[] byteArray, string fileName)
        {
            lock (this)
            {
                try
                {
                    // A null array throws only after the file has already been created or emptied.
                    using (FileStream fsCreate = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        fsCreate.Write(byteArray, 0, byteArray.Length);
                    }
                }
                catch (FileNotFoundException ex)
                {
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
    }
}
