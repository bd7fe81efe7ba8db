namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Data of wlan_notification_msm_adapter_operation_mode_change: the DOT11_OPERATION_MODE value.
    /// </summary>
    public struct WlanMsmAdapterOperationModeNotificationData
    {
        public uint dot11OperationMode;
    }
}
