namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of a firmware download: success, or the step at which it failed.
    /// </summary>
    public enum DownloadResultCode
    {
        SUCCESS = 0,
        SuccessOnline = SUCCESS,
        NO_INTIZIALIZED = 1,
        OPEN = 2,
        BEGIN = 3,
        DATA = 4,
        END = 5,
        EXTRACT = 6,
        BEGIN_SINGLE = 7,
        END_SINGLE = 8
    }
}
