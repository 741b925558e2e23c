namespace ClonerMetro.Common.Downloader
{
    /// <summary>
    /// Result of a download or of one step of the download chain.
    /// </summary>
    public enum DownloadResult
    {
        NotDefine,
        False,
        Successfully,
        CancelAuthentication,
        FileNeedToBeDownload,
        FileNotNeedToBeDownload,
        AccessError,
        UnAuthorized,
        Forbidden
    }

    /// <summary>
    /// Kind of server a file is downloaded from.
    /// </summary>
    public enum ServerType
    {
        Repository,
        Printer,
        NotDefined
    }
}
