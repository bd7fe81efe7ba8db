using System;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// An ACM notification as raised on XP (client version 1): the adapter and, for the connection
    /// notifications, their data.
    /// </summary>
    public class WlanConnectionNotificationEventArgs : EventArgs
    {
        public WlanConnectionNotificationEventArgs(Guid guid, uint notificationCode, WlanConnectionNotificationData? connNotifyData)
        {
            this.guid = guid;
            this.notificationCode = notificationCode;
            this.connNotifyData = connNotifyData;
        }

        public Guid guid { get; private set; }
        public uint notificationCode { get; private set; }
        public WlanConnectionNotificationData? connNotifyData { get; private set; }
    }
}
