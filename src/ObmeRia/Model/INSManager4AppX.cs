/*
 * Declares the two sides of the notification manager: INSManager4View, through which a view
 * reports clicks, closes, hovering and hiding and subscribes to NotifDataChanged, and
 * INSManager4AppX, through which the application sets up the queue and GUI, adds network and
 * system notifications and signals online and visibility changes.
 */
using NotificationSystem;


namespace ObmeRia.Model {
    /// <summary>
    /// NormalClose is 0, so an unset NotifCloseAction means a normal close.
    /// </summary>
    public enum NotifCloseAction {
        NormalClose,
        DoNotShowAgain,
        CloseAndBlock
    }

	/// <summary>
	/// Uses the usual sender-plus-arguments event shape with NotifDataChangedEventArgs.
	/// </summary>
	public delegate void NotifDataChangedEventHandler(object sender, NotifDataChangedEventArgs args);
    public interface INSManager4View {
		event NotifDataChangedEventHandler NotifDataChanged;

        void NetworkNotifDeleted();
        void NetworkNotifClicked(VMDNetworkNotification message);
        void NotifClicked(Notification notif);
        void NotifLinkClicked(Notification notif);
        void NotifClosed(Notification notif, NotifCloseAction action);
        void NotificationOptionsClicked();
        void DidHide();
        void MouseOver(bool bMouseOver);
    }

    public interface INSManager4AppX {
        void InitializeQueue(IAppX4NSManager appx);
        void InitializeGUI();
        
        void AddNetworkNotification(NetworkNotification notif);
        void Close();
        void ShowFromSystrayIcon();
        void AddSystemNotification(Notification notification);
        void StartPushNotificationSystem(IPushinfoDataCallback cbPushinfoData, bool bStartPaused);
        void SignalINetAvailabilityChange(bool bOnline);
        void SignalStatusScreenVisibilityChange(bool bVisible);
        void StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion);
    }

    public enum VMDNetworkNotificationType {
        Device,
        Share,
        Printer
    }
}
