namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps after flashing, while the device restarts with the new firmware.
    /// </summary>
    public enum PostFlashProgress
    {
        STARTED = 0,
        PostFlashStart = STARTED,
        WaitTillDeviceVisible = 1,
        WaitTillDeviceVerifiedCorrectFirmware = 2,
        WaitTillWlanIsWorking = 3,
        END = 4,
        PostFlashFinished = END
    }
}
