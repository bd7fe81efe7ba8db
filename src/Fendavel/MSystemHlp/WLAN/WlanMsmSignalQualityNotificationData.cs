namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_msm_signal_quality_change: the signal quality in percent.
    /// </summary>
    public struct WlanMsmSignalQualityNotificationData
    {
        public uint wlanSignalQuality;
    }
}
