/*
 * One printer model name with its lists of driver names and port names.
 */
using System.Collections.Generic;

namespace DLF0S001.Entity
{
    public class Model
    {
        public string Modelname { get; set; }
        public List<string> DriverName { get; set; }
        public List<string> PortName { get; set; }
    }
}
