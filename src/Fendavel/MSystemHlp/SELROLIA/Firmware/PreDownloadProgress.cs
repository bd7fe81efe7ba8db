namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps before a firmware download.
    /// </summary>
    public enum PreDownloadProgress
    {
        STARTED = 0,
        PreDownloadStart = STARTED,
        END = 1,
        PreDownloadFinish = END,
        OLD_DATA_DELETION = 2,
        DeleteOldFiles = OLD_DATA_DELETION
    }
}
