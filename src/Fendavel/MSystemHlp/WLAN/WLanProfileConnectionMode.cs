namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// connectionMode of a WLAN profile: manual, auto, or auto with secure discovery (written as "auto").
    /// </summary>
    public enum WLanProfileConnectionMode
    {
        Manual = 0,
        WLAN_CONNECTION_MANUAL = Manual,
        Auto = 1,
        Automatic = Auto,
        WLAN_CONNECTION_AUTO = Auto,
        DiscoverySecure = 2
    }
}
