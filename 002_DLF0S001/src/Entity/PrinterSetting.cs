namespace DLF0S001.Entity
{
    /// <summary>
    /// Setting property of the printer
    /// </summary>
    public class PrinterSetting
    {
        /// <summary>
        /// Get or set Name of instance object of PrinterSetting class.
        /// </summary>
        public string NameOS { get; set; }

        /// <summary>
        /// Get or set DriverName of instance object of PrinterSetting class.
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// Get or set PortValue of instance object of PrinterSetting class.
        /// </summary>
        public string PortValue { get; set; }
        /// <summary>
        ///  Get or set PortType of instance object of PrinterSetting class.
        /// </summary>
        public string PortType { get; set; }
    }
}
