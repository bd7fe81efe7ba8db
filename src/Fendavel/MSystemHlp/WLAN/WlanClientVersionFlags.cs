namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// dwClientVersion of WlanOpenHandle.
    /// </summary>
    public enum WlanClientVersionFlags : uint
    {
        WLAN_CLIENT_VERSION_XP_SP2 = 1,
        WLAN_CLIENT_VERSION_LONGHORN = 2,
        WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED = WLAN_CLIENT_VERSION_LONGHORN
    }
}
