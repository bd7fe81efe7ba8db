using System;
using System.Collections.Generic;
using NotificationSystem;

namespace ObmeRia.Model
{
    /// <summary>
    /// What the notification window shows now: the visible notification and the grouped network
    /// notifications (null when collapsed).
    /// </summary>
    public class NotifDataChangedEventArgs : EventArgs
    {
        public Notification VisibleNotification { get; private set; }
        public List<VMDNetworkNotification> VisibleNetworkNotifications { get; private set; }

        public NotifDataChangedEventArgs(Notification visibleNotification, List<VMDNetworkNotification> visibleNetworkNotifications)
        {
            VisibleNotification = visibleNotification;
            VisibleNetworkNotifications = visibleNetworkNotifications;
        }
    }
}
