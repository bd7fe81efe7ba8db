namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// Steps of flashing; the powerline names and the repeater names of one step share a value.
    /// </summary>
    public enum FlashProgress
    {
        ACTIVATION_IN_PROGRESS = 0,
        FlashStart = ACTIVATION_IN_PROGRESS,
        FLASH_IN_PROGRESS = 1,
        ResetStart = FLASH_IN_PROGRESS,
        CONFIG_CREATION = 2,
        FileHandling = CONFIG_CREATION,
        ACTIVATION_SUCCESSFUL = 3,
        FlashingStart = ACTIVATION_SUCCESSFUL,
        FLASH_SUCCESSFUL = 4,
        IP_FLASH_PROGRESSING = 5,
        Flashing = IP_FLASH_PROGRESSING,
        POST_FLASH = 6,
        FlashReady = POST_FLASH,
        END = 7,
        FlashFinished = END
    }
}
