namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of IUpdateHandler.FlashFirmware.
    /// </summary>
    public interface IFlashResult
    {
        FlashResultCodes ResultCode { get; }
    }
}
