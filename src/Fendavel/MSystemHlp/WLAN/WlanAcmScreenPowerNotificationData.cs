namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_screen_power: whether the screen is on.
    /// </summary>
    public struct WlanAcmScreenPowerNotificationData
    {
        public bool bScreenOn;
    }
}
