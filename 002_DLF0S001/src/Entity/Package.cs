/*
 * A package's default name, description and list of localized texts.
 */
using System.Collections.Generic;

namespace DLF0S001.Entity
{
    public class Package
    {
        public string DefaultName { get; set; }
        public string Description { get; set; }
        public List<Localized> Localized { get; set; }
    }
}
