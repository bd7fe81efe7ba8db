namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of a powerline adapter upgrade that the service reports.
    /// </summary>
    public enum LEAUpgradeResult
    {
        Success = 0,
        Pending = 1,
        AdapterNotFound = 2,
        ConnectionFailed = 3,
        Timeout = 4,
        ProtocolError = 5,
        FirmwareRejected = 6,
        Busy = 7,
        Off = 8
    }
}
