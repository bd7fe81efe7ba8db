namespace ObmeRia.Model
{
    /// <summary>
    /// The group of printer notifications.
    /// </summary>
    public class VMDPrinterNotification : VMDNetworkNotification
    {
        public override VMDNetworkNotificationType MessageType
        {
            get { return VMDNetworkNotificationType.Printer; }
        }
    }
}
