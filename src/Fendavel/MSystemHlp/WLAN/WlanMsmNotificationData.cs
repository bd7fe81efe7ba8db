namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_MSM_NOTIFICATION_DATA of the MSM notifications; dot11MacAddr is the BSSID of the access point.
    /// </summary>
    public class WlanMsmNotificationData
    {
        public WlanConnectionMode wlanConnectionMode;
        public string strProfileName;
        public string dot11Ssid;
        public Dot11BssType dot11BssType;
        public byte[] dot11MacAddr;
        public bool bSecurityEnabled;
        public bool bFirstPeer;
        public bool bLastPeer;
        public WlanReasonCode wlanReasonCode;
    }
}
