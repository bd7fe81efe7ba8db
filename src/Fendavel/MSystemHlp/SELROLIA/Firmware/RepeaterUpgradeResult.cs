namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of a step of the repeater upgrade over its web interface.
    /// </summary>
    public enum RepeaterUpgradeResult
    {
        Success = 0,
        SuccessOnline = Success,
        NetworkTimeout = 1,
        DeviceNotExist = 2,
        UnknownError = 3,
        DestinationHostNotReach = 4,
        UploadTimeouted = 5,
        Canceled = 6,
        RepeaterNotDetectedBySerial = 7,
        InvalidSerialNumber = 8,
        UploadFailed = 9,
        DeviceIsNotSPW100 = 10
    }
}
