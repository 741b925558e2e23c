namespace ClonerMetro.Common
{
	/// <summary>
    /// Gets the information from repository.
	/// </summary>
    public abstract class GetInfosFromRepository
    {
		/// <summary>
		/// downloader.
		/// </summary>
    	protected ClonerMetro.Common.Downloader.IClonerDownloader downloader =
                    new ClonerMetro.Common.Downloader.DownloadFactory().CreateDownloader();
    }
}
