namespace ObmeRia.Model
{
    /// <summary>
    /// The group of share notifications.
    /// </summary>
    public class VMDShareNotification : VMDNetworkNotification
    {
        public override VMDNetworkNotificationType MessageType
        {
            get { return VMDNetworkNotificationType.Share; }
        }
    }
}
