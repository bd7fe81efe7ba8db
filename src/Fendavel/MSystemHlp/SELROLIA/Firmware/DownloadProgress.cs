namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps of a firmware download.
    /// </summary>
    public enum DownloadProgress
    {
        STARTED = 0,
        DownloadStart = STARTED,
        END = 1,
        DownloadFinish = END
    }
}
