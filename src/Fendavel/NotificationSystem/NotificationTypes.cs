using System;

namespace NotificationSystem
{
    /// <summary>
    /// Defaults: long.MaxValue ranks lowest, so any subclass that sets a smaller QueuePrio goes
    /// ahead of it. Both thresholds default to long.MinValue.
    /// </summary>
    public abstract class NotificationPrioBase
    {
        public NotificationPrioBase()
        {
            QueuePrio = long.MaxValue;
            Delay = TimeSpan.Zero;
            // Unless a subclass overrides it, a notice times out after 10 seconds.
            Lifetime = new TimeSpan(0, 0, 10);  // 10 sec
            ExtendLifetimeOnMouseover = true;
            ReenqueuePrioThreshold = long.MinValue;
            DeletePrioThreshold = long.MinValue;
            HideOnOfflineTrans = false;
        }


        // Lower values equal higher priority: 0 is most prioritary, Max is least prioritary
        // The deqeue mechanism always returns the most prioritary item
        public long QueuePrio { get; protected set; }

        // The maximum time to show the notification before stop displaying it and show the next one
        // Use TimeSpan.MaxValue to show forever
        // Delay is used when the clock of this execution starts (does not change when ReEnqueuePrioThreshold is used)
        public TimeSpan Delay { get; protected set; }

        // The lifetime after that the notification times out. If lifetime has not
        // elapsed yet when priority is lowered and the new prio is < ReenqueuePrioThreshold the NotificationGenerator
        // is chosen for showing up when the prio goes below the threshold. The timer continues to countdown.
        // Use TimeSpan.MaxValue to show forever
        // Lifetime is used when the clock of this execution starts (does not change when ReEnqueuePrioThreshold is used)
        public TimeSpan Lifetime { get; protected set; }

        // Whether to move the timer out when the mouse hoovers over the flyout
        public bool ExtendLifetimeOnMouseover { get; protected set; }

        // The lifetime after that the notification times out. If lifetime is expired when priority is lowered and the
        // new prio is still bigger than reenqueuePrioThreshold the notification will not show up. Use long.MaxValue
        // to disable prio threshold functionality to notify about the time out
        public long ReenqueuePrioThreshold { get; protected set; }

        // Notifications with a prio value equal or less than this are deleted from the queue. Use long.MaxValue to
        // disable this functionality
        public long DeletePrioThreshold { get; protected set; }

        // Notification should or should not be shown when the application changes state to offline
        public bool HideOnOfflineTrans { get; protected set; }

        // Notifications will not be shown when the network status screen is visible
        public bool DiscardOnStatusScreen { get; protected set; }
    }

    public abstract class Notification : NotificationPrioBase
    {
        public Notification(NotificationType messageType)
        {
            MessageType = messageType;
        }

        /// <summary>
        /// Fixed at construction. The manager uses it to decide which notices go to the push
        /// generator.
        /// </summary>
        public NotificationType MessageType { get; private set; }

        public NotificationIconType? InfoImage { get; set; }
        public NotificationIconType? CommandImage { get; set; }

        public string HeaderString { get; set; }
        public string InfoString { get; set; }
        public string CommandString { get; set; }

        // this will never be changed by the pushinfo updater
        public string LinkDescription { get; set; }
        // this can be changed by the pushinfo updater
        public string LinkString { get; set; }

        // culture can be changed by the pushinfo updater
        public string BlockNotifString { get; set; }
    }





    // *************************************
    // OpenM2: indicates the first successfull online transistion after application startup
    // *************************************
    public class OM2StartupOnlineNotification : Notification
    {
        public OM2StartupOnlineNotification() : base(NotificationType.OM2StartupOnlineNotification)
        {
            // Ranks above the prio -1 notices. HideOnOfflineTrans makes the manager drop it when
            // going offline.
            QueuePrio = -2;
            Lifetime = new TimeSpan(0, 0, 30);  // 30 sec
            HideOnOfflineTrans = true;
            DiscardOnStatusScreen = false;
        }
    }


    // *************************************
    // OpenM2: indicates that a HotSpot autologin with credentials has beeen proceeded successfully
    // *************************************
    public class OM2HotSpotAutologinCompleteNotification : Notification
    {
        public OM2HotSpotAutologinCompleteNotification() : base(NotificationType.OM2HotSpotAutologinCompleteNotification)
        {
            QueuePrio = -2;
            Lifetime = new TimeSpan(0, 0, 30);  // 30 sec
            HideOnOfflineTrans = true;
            DiscardOnStatusScreen = false;
        }
    }


    // *************************************
    // OpenM2: indicates that a HotSpot with Brirenix free has been detected and will jumpstart automatically
    // *************************************
    public class OM2BrirenixFreeAvailableNotification : Notification
    {
        public OM2BrirenixFreeAvailableNotification() : base(NotificationType.OM2BrirenixFreeAvailableNotification)
        {
            // Unlike the startup and autologin notices, this one does not set HideOnOfflineTrans,
            // so it stays queued when going offline.
            QueuePrio = -2;
            Lifetime = new TimeSpan(0, 0, 30);  // 30 sec
            DiscardOnStatusScreen = false;
        }
    }






    // *************************************
    // NM-Update-Notification (uses prio threshold in order to prevent push infos)
    // *************************************
    public class NMUpdateNotification : Notification
    {
        public NMUpdateNotification() : base(NotificationType.NMUpdateNotification)
        {
            // Prio -1 ranks below the -2 notices. The threshold of -2 sits one step above its own
            // prio.
            QueuePrio = -1;
            Lifetime = TimeSpan.MaxValue;
            ReenqueuePrioThreshold = -2;
        }
    }

    // *************************************
    // OpenM2: indicates that a WiFi HotSpot has been detected that requires registration
    // *************************************
    public class HotSpotWithCredentialsNotification : Notification
    {
        public HotSpotWithCredentialsNotification() : base(NotificationType.HotSpotWithCredentialsNotification)
        {
            // Does not set HideOnOfflineTrans, so it survives going offline.
            QueuePrio = -2;
            Lifetime = new TimeSpan(0, 0, 30);  // 30 sec
            DiscardOnStatusScreen = false;
        }
    }





    // *************************************
    // OpenM2: indicates that a WiFi HotSpot without credentials has been detected
    // *************************************
    public class HotSpotWithoutCredentialsNotification : Notification
    {
        public HotSpotWithoutCredentialsNotification() : base(NotificationType.HotSpotWithoutCredentialsNotification)
        {
            QueuePrio = -2;
            Lifetime = new TimeSpan(0, 0, 30);  // 30 sec
            DiscardOnStatusScreen = false;
        }
    }


    // *************************************
    // SELROLIA: indicates that Apollo detected heavy network usage
    // *************************************
    public class SELROLIAApollo_VolumeNotification : Notification
    {
        public SELROLIAApollo_VolumeNotification() : base(NotificationType.SELROLIAApollo_VolumeNotification)
        {
            QueuePrio = -1;
            Lifetime = TimeSpan.MaxValue;
            ReenqueuePrioThreshold = -2;
        }
    }

    // *************************************
    // Push-Notification
    // *************************************
    public class PushNotification : Notification
    {
        /// <summary>
        /// Internal, so push notices can only be created inside this assembly; the priority and
        /// delay come from the caller.
        /// </summary>
        internal PushNotification(long prio, TimeSpan delay) : base(NotificationType.PushNotification)
        {
            QueuePrio = prio;
            Delay = delay;
            Lifetime = TimeSpan.MaxValue;
            ExtendLifetimeOnMouseover = false; // gets lost: pull backs!
            ReenqueuePrioThreshold = -1;
            // When going offline the manager removes this notice and reports it to the generator
            // as pulled back.
            HideOnOfflineTrans = true;
        }

        /// <summary>
        /// Internal setters: only code in this assembly can set these after construction.
        /// </summary>
        public ulong ID { get; internal set; }
        public string InternalName { get; internal set; }
        public string InternalComment { get; internal set; }
        public Uri CommandLink { get; internal set; }
        public string CommandLinkInternal { get; internal set; }
        public string CommandLinkInternalSub { get; internal set; }
    }



    public abstract class NetworkNotification
    {
        public NetworkNotification(NetworkNotificationType messageType, Guid cMIOBBaseGuid, string name)
        {
            MessageType = messageType;
            CMIOBBaseGuid = cMIOBBaseGuid;
            Name = name;
        }

        /// <summary>
        /// Used by the manager as the group key. The private setter stops a notice from changing
        /// group after it has been added.
        /// </summary>
        public NetworkNotificationType MessageType { get; private set; }

        public NotificationIconType? Image { get; set; }
        public string MessageTypeFriendlyNameSingular { get; set; }
        public string MessageTypeFriendlyNamePlural { get; set; }

        public Guid CMIOBBaseGuid { get; set; }
        public string Name { get; set; }
    }


    public class DeviceNotification : NetworkNotification
    {
        /// <summary>
        /// Device notices always have a null Name.
        /// </summary>
        public DeviceNotification(Guid cMIOBBaseGuid) : base(NetworkNotificationType.Device, cMIOBBaseGuid, null)
        {
        }
    }

    public class PrinterNotification : NetworkNotification
    {
        public PrinterNotification(Guid CMIOBBaseGuid, string printerName) : base(NetworkNotificationType.Printer, CMIOBBaseGuid, printerName)
        {
        }
    }

    public class ShareNotification : NetworkNotification
    {
        public ShareNotification(Guid CMIOBBaseGuid, string shareName) : base(NetworkNotificationType.Share, CMIOBBaseGuid, shareName)
        {
        }
    }
}
