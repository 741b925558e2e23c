/*
 * Writes a byte array to a file path, replacing any existing file of that name. Exceptions from
 * opening or writing reach the caller.
 */
using System;
using System.Linq;
using System.IO;
using ClonerMetro.HandleException.Exceptions;

namespace ClonerMetro.Common.FileCreator
{
    public class CreatorFile : IClonerFileCreator
    {
        public void CreateFile(byte[] byteArray, String fileName)
        {
            lock (this)
            {
                try
                {
                    // FileMode.Create truncates an existing file, so the array becomes the file's
                    // entire content.
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        fileStream.Write(byteArray, 0, byteArray.Count());
                    }
                }
                catch (FileNotFoundException e)
                {
                    throw e;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
    }
}
