namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_INTERFACE_STATE of wlanapi.h.
    /// </summary>
    public enum WlanInterfaceState
    {
        wlan_interface_state_not_ready = 0,
        wlan_interface_state_connected = 1,
        wlan_interface_state_ad_hoc_network_formed = 2,
        wlan_interface_state_disconnecting = 3,
        wlan_interface_state_disconnected = 4,
        wlan_interface_state_associating = 5,
        wlan_interface_state_discovering = 6,
        wlan_interface_state_authenticating = 7
    }
}
