namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_bss_type_change: the new BSS type.
    /// </summary>
    public struct WlanAcmBssTypeNotificationData
    {
        public Dot11BssType dot11BssType;
    }
}
