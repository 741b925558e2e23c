namespace DLF0S001
{
    /// <summary>
    /// Return code of software.
    /// </summary>
    public enum SWResultCode
    {
        /// <summary>
        /// Normal End (Need Machine Restart).
        /// </summary>
        NormalRestart   = +10,
        /// <summary>
        /// Normal End.
        /// </summary>
        Normal          =   0,
        /// <summary>
        /// ERROR:File Format Error.
        /// </summary>
        FormatError     =  -1,
        /// <summary>
        /// ERROR:File Error.
        /// </summary>
        FileError       =  -2,
        /// <summary>
        /// ERROR:Failed to start Installer.
        /// </summary>
        StartInstallerFail  = -5,
        /// <summary>
        /// ERROR:Unable to access specified file.
        /// </summary>
        FileNotAccess   = -11,
        /// <summary>
        /// ERROR:Invalid Parameter in TXXXXXXX.XML.
        /// </summary>
        ParameterError  = -12,
        
    }
}
