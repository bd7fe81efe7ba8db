namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// How a hotspot behind a WLAN expects the user to log in.
    /// </summary>
    public enum WlanHotspotAuthentication
    {
        None = 0,
        Open,
        BasicAuthentication,
        Wisprv1,
        Wisprv2,
        LegacyOss,
        Manual,
        OssWispr,
        WisprOss,
        UserPassword
    }
}
