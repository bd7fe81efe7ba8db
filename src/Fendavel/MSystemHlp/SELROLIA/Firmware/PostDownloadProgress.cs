namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps after a firmware download.
    /// </summary>
    public enum PostDownloadProgress
    {
        STARTED = 0,
        PostDownloadStart = STARTED,
        END = 1,
        PostDownloadFinish = END,
        UNZIP_STARTED = 2,
        UnpackingStart = UNZIP_STARTED,
        UNZIP_END = 3,
        UnpackingFinish = UNZIP_END
    }
}
