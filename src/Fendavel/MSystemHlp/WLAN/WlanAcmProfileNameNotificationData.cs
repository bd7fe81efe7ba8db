namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_acm_profile_name_change: the old and the new profile name.
    /// </summary>
    public struct WlanAcmProfileNameNotificationData
    {
        public string strOldProfileName;
        public string strNewProfileName;
    }
}
