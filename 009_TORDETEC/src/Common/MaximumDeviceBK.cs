using System.Collections.Generic;

namespace TORDETEC.Common
{
    /// <summary>
    /// One backup entry. pathBackup is a field, not a property, and starts as an empty list.
    /// </summary>
    public class MaximumDeviceBK
    {
        /// <summary>
        /// Datebackup
        /// </summary>
        public string dateBackup { get; set; }
        /// <summary>
        /// Model name
        /// </summary>
        public string modelName { get; set; }
        /// <summary>
        /// List path file backup
        /// </summary>
        public List<string> pathBackup = new List<string>();
       
    }
}
