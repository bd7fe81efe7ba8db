namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Result of flashing a device; the powerline (LEA) and the repeater handler report different failures.
    /// </summary>
    public enum FlashResultCodes
    {
        SUCCESS = 0,
        SuccessOnline = SUCCESS,
        NoError = SUCCESS,
        OFF = 1,
        NOT_FOUND = 2,
        CONNECTION = 3,
        TIMEOUT = 4,
        PROTOCOL = 5,
        FIRMWARE_VERSION = 6,
        BUSY = 7,
        AdapterNotDetectedBySerial = 8,
        InvalidSerialNumber = 9,
        AdapterNotDetected = 10,
        UnknownError = 11,
        RepeaterNotFound = 12,
        BootModeDetected = 13,
        UploadStationNotInitialized = 14,
        SocketException = 15,
        UploadStationCouldntStartFlashProcess = 16,
        FM_CHECKSUM_ERROR = 17,
        UploadStationAnotherUploadInReg = 18,
        DeviceNotFound = 19,
        PCouldntSwitchInOperational = 20
    }
}
