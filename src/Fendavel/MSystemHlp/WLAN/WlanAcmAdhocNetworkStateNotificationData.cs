namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_adhoc_network_state_change: WLAN_ADHOC_NETWORK_STATE (0 formed, 1 connected).
    /// </summary>
    public struct WlanAcmAdhocNetworkStateNotificationData
    {
        public uint wlanAdhocNetworkState;
    }
}
