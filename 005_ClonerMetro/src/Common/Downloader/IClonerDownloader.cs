namespace ClonerMetro.Common.Downloader
{
    /// <summary>
    /// Downloads one file from a server into a local folder.
    /// </summary>
    public interface IClonerDownloader
    {
        DownloadResult DownloadFile(string url, string folderPath, string fileName, string username = null, string password = null, ServerType serverType = ServerType.Repository, TimeoutType timeoutType = TimeoutType.WidgetRepositoryAccessTimeout);

        void CancelDownload();

        bool isCancelDownload();

        string getUpdateUsername();

        string getUpdatePassword();
    }
}
