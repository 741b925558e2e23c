/*
 * Describes one registered software module: its ids, the version source to use with that source's
 * settings, its package, printer models and name.
 */
using System.Collections.Generic;

namespace DLF0S001.Entity
{
    public class Software
    {
        public string SoftwareId { get; set; }
        /// <summary>
        /// Selects which of the version fields below GetCurrentVersion reads.
        /// </summary>
        public string GetVersion { get; set; }
        public string ModuleId { get; set; }
        public string StartUp { get; set; }
        public string VersionKey { get; set; }
        public string FileVersion { get; set; }
        public string PrinterDriverVersion { get; set; }
        public string CheckModule { get; set; }
        public string LaunchStartup { get; set; }
        public Package Package { get; set; }
        public List<Model> PrinterModels { get; set; }
        
        public SoftwareName SWName { get; set; }
    }
}
