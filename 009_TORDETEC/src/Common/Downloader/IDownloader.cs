/*
 * Builds a chain of download steps for a URL, folder and file, reports its count, then runs steps
 * by index.
 */
namespace TORDETEC.Common.Downloader
{
    public interface IDownloader
    {
        bool BuildProcessChainManager(string printerInfoFileUrl, string folderPath, string fileName, out int totalProcessChain);

        DownloadResult ProcessRequest(int index, string username, string password);

        void UpdateUrl(string url);
    }
}
