namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_CONNECTION_NOTIFICATION_DATA of the ACM connection notifications.
    /// </summary>
    public struct WlanConnectionNotificationData
    {
        public WlanConnectionMode wlanConnectionMode;
        public string strProfileName;
        public string dot11Ssid;
        public Dot11BssType dot11BssType;
        public bool bSecurityEnabled;
        public WlanReasonCode wlanReasonCode;
        public uint dwFlags;
        public string strProfileXml;
    }
}
