namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_scan_fail: why the scan failed.
    /// </summary>
    public struct WlanAcmScanFailNotificationData
    {
        public WlanReasonCode wlanReasonCode;
    }
}
