namespace TORDETEC.Common.Downloader
{
    /// <summary>
    /// Result of one download step.
    /// </summary>
    public enum DownloadResult
    {
        NotDefine,
        Successfully,
        False,
        PortError,
        FileNotNeedToBeDownload,
        AccessError,
        UnAuthorized,
        Forbidden
    }
}
