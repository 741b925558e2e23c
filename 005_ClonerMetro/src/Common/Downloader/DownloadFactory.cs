namespace ClonerMetro.Common.Downloader
{

    /// <summary>
    /// Class implements downloader factory pattern.
    /// </summary>
    class DownloadFactory
    {
        /// <summary>
        /// Method to Initialize a default downloader (<see cref="ChangeSpecWebClientDownloader"/>).
        /// </summary>
        /// <returns>Return <see cref="ChangeSpecWebClientDownloader"/>.</returns>
        public IClonerDownloader CreateDownloader()
        {
            // Each call returns a new instance, so callers never share downloader state.
            return new ChangeSpecWebClientDownloader();
        }

        /// <summary>
        /// Method to Initialize a backup downloader (<see cref="BackupWebClientDownloader"/>).
        /// </summary>
        /// <returns>Return <see cref="BackupWebClientDownloader"/>.</returns>
        public IClonerDownloader CreateBackupDownloader()
        {
            // A new instance per call, as with CreateDownloader.
            return new BackupWebClientDownloader();
        }
    }
}
