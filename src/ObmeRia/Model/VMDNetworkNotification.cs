using NotificationSystem;

namespace ObmeRia.Model
{
    /// <summary>
    /// One group of network notifications (devices, shares or printers) as the notification
    /// window shows it: the texts and image of its first notice, and how many notices it holds.
    /// </summary>
    public abstract class VMDNetworkNotification
    {
        public int Count { get; set; }
        public string MessageTypeFriendlyNameSingular { get; set; }
        public string MessageTypeFriendlyNamePlural { get; set; }
        public NotificationIconType? Image { get; set; }

        public abstract VMDNetworkNotificationType MessageType { get; }
    }
}
