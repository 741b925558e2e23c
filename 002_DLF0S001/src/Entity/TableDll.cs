/*
 * Maps a printer model name to a DLL name and its path.
 */
namespace DLF0S001.Entity
{
    public class TableDll
    {
        public string ModelName { get; set; }
        public string DllName { get; set; }
        public string DllPath { get; set; }
    }
}
