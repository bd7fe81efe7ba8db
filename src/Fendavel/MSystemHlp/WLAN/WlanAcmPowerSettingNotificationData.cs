namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_power_setting_change: the WLAN_POWER_SETTING value.
    /// </summary>
    public struct WlanAcmPowerSettingNotificationData
    {
        public uint wlanPowerSetting;
    }
}
