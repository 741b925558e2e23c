 using System;

namespace VELMEREN.Entity
{
    /// <summary>
    /// Process-wide settings holder shared through CreateInstance.
    /// </summary>
    public class AppSettings 
    {
        private static AppSettings m_instance;

        /// <summary>
        /// Lazy creation with no lock, so two threads calling this at once can each build an
        /// instance.
        /// </summary>
        public static AppSettings CreateInstance()
        {
            return m_instance ?? (m_instance = new AppSettings());
        }

        /// <summary>
        /// ユーザーアプリケーションデータ格納パス
        /// </summary>
        public String AppDataFolder { get; set; }

        /// <summary>
        /// Default username
        /// </summary>
        public String DefaultUsername { get; set; }

        /// <summary>
        /// Default port number
        /// </summary>
        public String DefaultPort { get; set; }

        /// <summary>
        /// Log file name
        /// </summary>
        public String LogFileName { get; set; }
    }
}
