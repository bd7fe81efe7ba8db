using System;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// An ACM or MSM notification (Vista and later), with its data already read from the native
    /// buffer: WlanConnectionNotificationData, WlanMsmNotificationData, one of the other *NotificationData
    /// structures, or null. WLanNotificationDecoder hands it on to an IWLanNotifY.
    /// </summary>
    public class WlanConnectionNotificationVistaExEventArgs : EventArgs
    {
        public WlanConnectionNotificationVistaExEventArgs(uint notificationSource, uint notificationCode, Guid interfaceGuid, object data)
        {
            NotificationSource = notificationSource;
            NotificationCode = notificationCode;
            InterfaceGuid = interfaceGuid;
            Data = data;
        }

        public uint NotificationSource { get; private set; }
        public uint NotificationCode { get; private set; }
        public Guid InterfaceGuid { get; private set; }
        public object Data { get; private set; }
    }
}
