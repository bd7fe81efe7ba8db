using System;
using System.Collections.Generic;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp;
using System.Diagnostics;
using System.Threading;

namespace NotificationSystem
{
    // *******************************************************************
    // Central singleton class that manages the queuing of notifications.
    // *******************************************************************

    public class NotificationQueueManager : INotificationQueueManager, IDisposable
    {
        /// <summary>
        /// Keeps Dispose from running its work twice, for example through Destroy and then the
        /// finalizer.
        /// </summary>
        bool m_disposed;

        /// <summary>
        /// Keyed by QueuePrio, where a lower value ranks higher, so Peek and Dequeue give the most
        /// important notice.
        /// </summary>
        PriorityQueue<long, Notification> m_notifQueue;
        GroupedList<NetworkNotificationType, NetworkNotification> m_networkNotifList;

        /// <summary>
        /// One shared instance with a reference count: every Create needs a matching Destroy, and
        /// the last Destroy disposes it.
        /// </summary>
        static NotificationQueueManager m_singlInstance = null;
        static uint m_instanceCount = 0;
        /// <summary>
        /// The factory lock is kept apart from the queue lock, so Create and Destroy never wait on
        /// a thread that holds the queue.
        /// </summary>
        static readonly object m_lockFactory = new object();
        /// <summary>
        /// Static, so all queue and list access in every instance goes through this one lock.
        /// </summary>
        static readonly object m_lockQueue = new object();

        // So that nobody can use the new keyword to create an instance
        // IMPORTANT: Make the c'tor private (use: Create()/Destroy() instead)
        NotificationQueueManager()
        {
            m_notifQueue = new PriorityQueue<long, Notification>();
            m_networkNotifList = new GroupedList<NetworkNotificationType, NetworkNotification>();
        }

        /// <summary>
        /// Passes false, so only the flag is set here; the generator is stopped only on an explicit
        /// Dispose.
        /// </summary>
        ~NotificationQueueManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    // Stops the generator before the collections go away. After this the instance
                    // must not be used, because both fields are null.
                    PushInfoGenerator.Stop();

                    m_notifQueue = null;
                    m_networkNotifList = null;
                }

                m_disposed = true;
            }
        }

        /// <summary>
        /// Example: Create, Create, Destroy leaves the instance alive with a count of 1. The next
        /// Destroy disposes it, and a later Create builds a new one.
        /// </summary>
        public static INotificationQueueManager Create()
        {
            lock (m_lockFactory)
            {
                if (m_singlInstance == null)
                {
                    m_singlInstance = new NotificationQueueManager();
                }

                ++m_instanceCount;

                return m_singlInstance;
            }
        }

        public static void Destroy()
        {
            lock (m_lockFactory)
            {
                // Extra Destroy calls beyond the number of Creates are ignored rather than letting
                // the unsigned count wrap around.
                if (m_instanceCount == 0)
                {
                    return;
                }

                --m_instanceCount;
                if (m_instanceCount == 0)
                {
                    m_singlInstance.Dispose();
                    // Cleared after disposing, so the next Create does not hand out the disposed
                    // instance.
                    m_singlInstance = null;
                }
            }
        }

        // *************************************
        // Event fired when a notification what to be shown has changed
        public event NotificationChangedEventHandler TopmostNotificationChanged;
        // *************************************
        // Event fired when a network notification what to be shown has changed
        public event NetworkNotificationChangedEventHandler NetworkNotificationChanged;


        // *************************************
        // Methods for managing the push notification generator
        void INotificationQueueManager.StartPushNotificationGenerator(IPushinfoDataCallback cbPushinfoData, bool bStartPaused)
        {
            // Hands this manager to the generator; bStartPaused is passed through unchanged.
            PushInfoGenerator.Init(cbPushinfoData, this, bStartPaused);
        }

        void INotificationQueueManager.StopPushNotificationGenerator()
        {
            PushInfoGenerator.Stop();
        }

        void INotificationQueueManager.PullBackAllPushNotifications()
        {
            // Push notices are collected under the lock and reported to the generator only after
            // it is released, so no generator call runs while the queue is held.
            List<PushNotification> lAllPushs = new List<PushNotification>();

            Lock();
            try
            {
                // Loops over a list taken from the queue, because Remove changes the queue inside
                // the loop.
                foreach (Notification notif in m_notifQueue.ToList())
                {
                    if (notif != null && NotificationType.PushNotification == notif.MessageType)
                    {
                        // Relies on the PushNotification type meaning the object is a
                        // PushNotification; otherwise the cast adds null.
                        lAllPushs.Add(notif as PushNotification);
                        m_notifQueue.Remove(notif);
                    }
                }
            }
            finally
            {
                Unlock();
            }

            foreach (PushNotification pushNotif in lAllPushs)
            {
                PushInfoGenerator.PushinfoPulledBack(pushNotif);
            }
        }

        void INotificationQueueManager.StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion)
        {
            PushInfoGenerator.StartUpdate(newPushNotifVersion, newIconsVersion);
        }

        /// <summary>
        /// Monitor locks are reentrant, so a caller holding this lock can still call the other
        /// members on the same thread. Each Lock needs exactly one Unlock on that thread.
        /// </summary>
        void INotificationQueueManager.Lock()
        {
            this.Lock();
        }

        void INotificationQueueManager.Unlock()
        {
            this.Unlock();
        }

        void INotificationQueueManager.SignalINetAvailabilityChange(bool bOnline)
        {
            if (bOnline)
            {
                this.OnOnlineTransition();
            }
            else
            {
                this.OnOfflineTransition();
            }
        }

        // *************************************
        // Methods for managing the notification queue
        void INotificationQueueManager.EnqueueNotification(Notification notif)
        {
            // The event fires only if the new notice is now on top. It is compared by reference
            // and raised after unlocking. Example: with a notice of prio -1 on top, enqueueing
            // prio -2 raises it; enqueueing prio 0 does not.
            Notification newTopMostNotif = null;

            // A null notice is ignored without raising anything.
            if (notif != null)
            {
                Lock();
                try
                {
                    // *************
                    // Enqueue
                    m_notifQueue.Enqueue(notif.QueuePrio, notif);
                    // and remember the new topmost notification
                    newTopMostNotif = m_notifQueue.Peek();
                }
                finally
                {
                    Unlock();
                }

                // *************
                // if the just queued up message is now the topmost: notify subscribers that currently active notification has changed
                if (newTopMostNotif == notif)
                {
                    // Notification is about to be shown
                    RaiseTopmostNotificationChangedEvent(newTopMostNotif);
                }
            }
        }


        // *************
        // Dequeue the topmost notification and return it
        Notification INotificationQueueManager.DequeueNotification()
        {
            // Removing the top notice raises no TopmostNotificationChanged.
            Notification notif = null;

            Lock();
            try
            {
                // Get currently active message
                notif = m_notifQueue.Dequeue();
            }
            finally
            {
                Unlock();
            }

            return notif;
        }

        // Returns the currently active notification (the one that should been shown)
        Notification INotificationQueueManager.PeekNotification()
        {
            Lock();
            try
            {
                // Get currently active message
                return m_notifQueue.Peek();
            }
            finally
            {
                Unlock();
            }
        }


        // Must be called when the currently active notification should be understood as seen by the user
        void INotificationQueueManager.NotificationClicked(Notification notif)
        {
            // Pushinfo handling
            if (notif != null && NotificationType.PushNotification == notif.MessageType)
            {
                PushInfoGenerator.PushinfoClicked(notif as PushNotification);
            }
        }

        void INotificationQueueManager.NotificationClosed(Notification notif)
        {
            // Pushinfo handling
            if (notif != null && NotificationType.PushNotification == notif.MessageType)
            {
                PushInfoGenerator.PushinfoClosed(notif as PushNotification);
            }
        }

        void INotificationQueueManager.NotificationPulledBack(Notification notif)
        {
            // Pushinfo handling
            if (notif != null && NotificationType.PushNotification == notif.MessageType)
            {
                PushInfoGenerator.PushinfoPulledBack(notif as PushNotification);
            }
        }


        void INotificationQueueManager.AddNetworkNotification(NetworkNotification notif)
        {
            if (notif != null)
            {
                GroupedList<NetworkNotificationType, NetworkNotification>  notifList = null;

                Lock();
                try
                {
                    // The notice's own MessageType picks its group.
                    m_networkNotifList.Add(notif.MessageType, notif);

                    // The returned clone is the right one to be sent within the ChangedEvent since the queue is locked
                    notifList = m_networkNotifList.Clone() as GroupedList<NetworkNotificationType, NetworkNotification>;
                }
                finally
                {
                    Unlock();
                }

                RaiseNetworkNotificationChangedEvent(notifList);
            }
        }

        GroupedList<NetworkNotificationType, NetworkNotification> INotificationQueueManager.GetAllNetworkNotifications()
        {
            Lock();
            try
            {
                // Returns a clone that can be used outside this method safely
                return (m_networkNotifList.Clone() as GroupedList<NetworkNotificationType, NetworkNotification>);
            }
            finally
            {
                Unlock();
            }
        }

        /// <summary>
        /// The group is read before it is removed, so the caller gets the notices that were
        /// dropped. The change event fires even if that type had no entries.
        /// </summary>
        List<NetworkNotification> INotificationQueueManager.RemoveNetworkNotifications(NetworkNotificationType notifType)
        {
            List<NetworkNotification> removedNotifs = null;
            GroupedList<NetworkNotificationType, NetworkNotification> notifList = null;

            Lock();
            try
            {
                removedNotifs = m_networkNotifList.GetList(notifType);

                m_networkNotifList.RemoveGroup(notifType);

                // The returned clone is the right one to be sent within the ChangedEvent since the queue is locked
                notifList = m_networkNotifList.Clone() as GroupedList<NetworkNotificationType, NetworkNotification>;
            }
            finally
            {
                Unlock();
            }

            RaiseNetworkNotificationChangedEvent(notifList);

            return removedNotifs;
        }

        /// <summary>
        /// The change event fires even when the list was already empty.
        /// </summary>
        void INotificationQueueManager.RemoveAllNetworkNotifications()
        {
            GroupedList<NetworkNotificationType, NetworkNotification> notifList = null;
            Lock();
            try
            {
                m_networkNotifList.RemoveAll();

                // The returned clone is the right one to be sent within the ChangedEvent since the queue is locked
                notifList = m_networkNotifList.Clone() as GroupedList<NetworkNotificationType, NetworkNotification>;
            }
            finally
            {
                Unlock();
            }

            RaiseNetworkNotificationChangedEvent(notifList);
        }




        // ********************************************************************************************
        // Host internal functionality
        //
         #region HostInternalFunctions

        // ********************************************************************************************
        // Since handlers for this event may acess this object: Unlock the queue whereever possible before
        void RaiseTopmostNotificationChangedEvent(Notification notif)
        {
            try
            {
                if (TopmostNotificationChanged != null)
                {
                    TopmostNotificationChanged(this, new NotificationChangedEventArgs(notif));
                }
            }
            catch (Exception)
            {
            }
        }

        // ********************************************************************************************
        // Since handlers for this event may acess this object: Unlock the queue whereever possible before
        void RaiseNetworkNotificationChangedEvent(GroupedList<NetworkNotificationType, NetworkNotification> notifList)
        {
            try
            {
                if (NetworkNotificationChanged != null)
                {
                    NetworkNotificationChanged(this, new NetworkNotificationChangedEventArgs(notifList));
                }
            }
            catch (Exception)
            {
            }
        }

        void Lock()
        {
            Monitor.Enter(m_lockQueue);
        }

        void Unlock()
        {
            Monitor.Exit(m_lockQueue);
        }
        #endregion



        // ********************************************************************************************
        // Operation states helper functions
        //
        [Conditional("DEBUG_OUT")]
        static void Debugout(string str)
        {
            OutputHelper.WriteLine("NtfSys: NQMgr " + str);
        }

        [Conditional("EXT_DEBUG_OUT")]
        static void ExtDebugout(string str)
        {
            OutputHelper.WriteLine("NtfSys: NQMgr " + str);
        }

        /// <summary>
        /// Removes every notice marked HideOnOfflineTrans, but only push notices are reported to
        /// the generator. No TopmostNotificationChanged is raised, even if the top notice was
        /// removed.
        /// </summary>
        void OnOfflineTransition()
        {
            PushInfoGenerator.Pause();

            List<PushNotification> lPushsToPullBack = new List<PushNotification>();

            // Remove all notifications that cannot be displayed offline
            Lock();
            try
            {
                foreach (Notification notif in m_notifQueue.ToList())
                {
                    if (notif != null && notif.HideOnOfflineTrans)
                    {
                        m_notifQueue.Remove(notif);

                        // Pushinfo handling
                        if (NotificationType.PushNotification == notif.MessageType)
                        {
                            lPushsToPullBack.Add(notif as PushNotification);
                        }
                    }
                }
            }
            finally
            {
                Unlock();
            }

            // Pushinfo handling: Notify Pushnotification that they are pulled to prevent further views
            foreach (PushNotification pushNotif in lPushsToPullBack)
            {
                PushInfoGenerator.PushinfoPulledBack(pushNotif);
            }
        }

        /// <summary>
        /// Only resumes the generator; notices removed when going offline are not queued again.
        /// </summary>
        void OnOnlineTransition()
        {
            PushInfoGenerator.Resume();
        }
    }
}
