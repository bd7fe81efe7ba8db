namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of IUpdateHandler.DownloadFirmware: the code and the file(s) that are ready to flash.
    /// </summary>
    public interface IDownloadResult
    {
        DownloadResultCode ResultCode { get; }
        string FirmwarePath { get; }
    }
}
