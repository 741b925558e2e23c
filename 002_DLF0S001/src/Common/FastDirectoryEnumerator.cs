using System.Collections.Generic;
using System.IO;

namespace DLF0S001.Common
{
    /// <summary>
    /// A file found by FastDirectoryEnumerator
    /// </summary>
    public class FileData
    {
        /// <summary>
        /// Full path of the file
        /// </summary>
        public string Path { get; private set; }

        public FileData(string path)
        {
            Path = path;
        }
    }

    /// <summary>
    /// Enumerate the files of a folder without loading them all first
    /// </summary>
    public static class FastDirectoryEnumerator
    {
        public static IEnumerable<FileData> GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            foreach (string file in Directory.EnumerateFiles(path, searchPattern, searchOption))
            {
                yield return new FileData(file);
            }
        }
    }
}
