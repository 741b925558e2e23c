/*
 * Serializable records describing a set of files in one folder, each with an ordering index.
 * OrderdFilePathArray turns them into full paths in index order.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PelreLin.Model.Job.Data
{
    public class FileInfo
    {
        public int Index { get; set; }

        public String Name { get; set; }
    }

    public class  FileInfoData
    {
        public String FolderPath { get; set; }

        public List<FileInfo> FileInfoArray { get; set; }

        public String ColorType { get; set; }

        public String FileFormat { get; set; }

        /// <summary>
        /// Derived from other properties, so it is left out of the XML.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<String> OrderdFilePathArray
        {
            get
            {
                // Returns an empty sequence when the list is null or the folder is null or empty.
                if (FileInfoArray != null && !String.IsNullOrEmpty(FolderPath))
                {
                    // Evaluated lazily. For example, Index 2 "b.jpg" and Index 1 "a.jpg" yield
                    // folder\a.jpg, then folder\b.jpg.
                    return FileInfoArray.OrderBy(fileInfo => fileInfo.Index).Select(fileInfo => System.IO.Path.Combine(FolderPath, fileInfo.Name));
                }

                return Enumerable.Empty<String>();
            }
        }
    }
}
