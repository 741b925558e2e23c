using System;

namespace ClonerMetro.Common.FileCreator
{
    public interface IClonerFileCreator
    {
        /// <summary>
        /// Writes the bytes to the file, replacing any file already at that path.
        /// </summary>
        void CreateFile(byte[] byteArray, String fileName);
    }
}
