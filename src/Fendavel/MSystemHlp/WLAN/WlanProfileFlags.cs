namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// dwFlags of WlanGetProfile/WlanSetProfile: an all-user profile has no flag.
    /// </summary>
    [System.Flags]
    public enum WlanProfileFlags : uint
    {
        AllUser = 0,
        None = AllUser,
        GroupPolicy = 1,
        User = 2,
        ProfileUnknown = 0x40000000
    }
}
