namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps before flashing: the image is handed to the device.
    /// </summary>
    public enum PreFlashProgress
    {
        STARTED = 0,
        TransferStart = STARTED,
        END = 1,
        TransferFinish = END
    }
}
