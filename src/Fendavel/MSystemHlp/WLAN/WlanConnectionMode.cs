namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_CONNECTION_MODE of wlanapi.h.
    /// </summary>
    public enum WlanConnectionMode
    {
        wlan_connection_mode_profile = 0,
        wlan_connection_mode_temporary_profile = 1,
        wlan_connection_mode_discovery_secure = 2,
        wlan_connection_mode_discovery_unsecure = 3,
        wlan_connection_mode_auto = 4,
        wlan_connection_mode_invalid = 5
    }
}
