namespace BRIDAZA.Entity
{
    /// <summary>
    /// Process-wide settings reached through CreateInstance. Every property stays null until a
    /// caller sets it.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// The Instance of Singleton
        /// </summary>
        private static AppSettings m_instance;

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>AppSettings.</returns>
        public static AppSettings CreateInstance()
        {
            return m_instance ?? (m_instance = new AppSettings());
        }

        /// <summary>
        /// Gets or sets the application data folder.
        /// </summary>
        /// <value>The application data folder.</value>
        public string AppDataFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default usename.
        /// </summary>
        /// <value>The default usename.</value>
        public string DefaultUsername
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default port.
        /// </summary>
        /// <value>The default port.</value>
        public string DefaultPort
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the log file.
        /// </summary>
        /// <value>The name of the log file.</value>
        public string LogFileName
        {
            get;
            set;
        }
    }
}
