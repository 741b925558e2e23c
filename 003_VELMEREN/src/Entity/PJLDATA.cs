/*
 * Pairs a PJL command string with its list of data lines; both start non-null.
 */
using System.Collections.Generic;
namespace VELMEREN.Entity
{
    public class PJLDATA
    {
        public string command = string.Empty;
        public List<string> data = new List<string>();
    }
}
