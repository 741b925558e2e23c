/*
 * Holds one DLL's registry entry: its name, a reference URL and the software modules it registers.
 */
using System.Collections.Generic;

namespace DLF0S001.Entity
{
    public class DllInfo
    {
        public string DllName { get; set; }
        public string TopReferenceURL { get; set; }
        public List<Software> ListSoftware { get; set; }
    }
}
