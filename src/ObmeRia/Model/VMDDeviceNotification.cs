namespace ObmeRia.Model
{
    /// <summary>
    /// The group of device notifications.
    /// </summary>
    public class VMDDeviceNotification : VMDNetworkNotification
    {
        public override VMDNetworkNotificationType MessageType
        {
            get { return VMDNetworkNotificationType.Device; }
        }
    }
}
