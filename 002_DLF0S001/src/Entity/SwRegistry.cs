using System.Collections.Generic;

namespace DLF0S001.Entity
{
    /// <summary>
    /// SwRegistry class constructor
    /// </summary>
    public class SwRegistry
    {
        /// <summary>
        /// list dllInfo
        /// </summary>
        public List<DllInfo> DllInfo { get; set; }

        /// <summary>
        /// list tabledll
        /// </summary>
        public List<TableDll> TableDll { get; set; }
    }
}
