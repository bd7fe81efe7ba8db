/*
 * Event data for the queue manager's two events: the notification that just became topmost, or a
 * clone of the grouped network notification list.
 */
using System;
using Fendavel.MSystemHlp.Container;

namespace NotificationSystem
{
    // *************************************
    // Notification events

    public class NotificationChangedEventArgs : EventArgs
    {
        public readonly Notification Notif;

        public NotificationChangedEventArgs(Notification notif)
        {
            Notif = notif;
        }
    }

    public class NetworkNotificationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The manager fills this with a clone made while its queue lock was held, so handlers can
        /// read it after the lock is released.
        /// </summary>
        public readonly GroupedList<NetworkNotificationType, NetworkNotification> NotifList;

        public NetworkNotificationChangedEventArgs(GroupedList<NetworkNotificationType, NetworkNotification> notifList)
        {
            NotifList = notifList;
        }
    }
}
