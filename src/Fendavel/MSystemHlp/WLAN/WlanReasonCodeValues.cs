namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Reason codes that the wizards set themselves before or instead of a wlanapi call.
    /// </summary>
    public enum WlanReasonCodeValues : uint
    {
        ERROR_SUCCESS = 0,
        UnspecifedFailure = 0x10001
    }
}
