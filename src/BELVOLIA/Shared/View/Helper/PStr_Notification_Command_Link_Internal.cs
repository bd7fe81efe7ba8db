namespace BELVOLIA.Shared.View.Helper
{
    /// <summary>
    /// The internal link targets a push notification may name (its CommandLinkInternal / CommandLinkInternalSub).
    /// </summary>
    internal static class PStr_Notification_Command_Link_Internal
    {
        public const string OM2b_feedback = "OM2b_feedback";
        public const string OM2b_meinSpeedport = "OM2b_meinSpeedport";
        public const string cardMeinSpeedport_Network_Devices = "cardMeinSpeedport_Network_Devices";
    }
}
