using System.Collections.Generic;
using MWindowsFormsHlp.Systray;
using NotificationSystem;

namespace ObmeRia.Model
{
    /// <summary>
    /// Calls of the notification manager into the main program: the actions behind clicked
    /// notifications, the tray icon and the configuration.
    /// </summary>
    public interface IAppX4NSManager
    {
        IConfiguration GetIConfiguration();
        INotifyIcon GetNotifyIcon();
        void ShowHotSpotAGBClicked();
        void InputHotSpotCredentialsClicked();
        void ConnectToHotSpotClicked();
        void ConnectToBrirenixFreeClicked();
        void OM2HotSpotAutologinCompleteClicked(OM2HotSpotAutologinCompleteNotification notif);
        void ShowDevices(List<NetworkNotification> notifList);
        void ShowShares(List<NetworkNotification> notifList);
        void ShowPrinters(List<NetworkNotification> notifList);
        void StartInetClicked();
        void SELROLIAApollo_Volume_NotificationClicked(SELROLIAApollo_VolumeNotification noti);
        void OM2StartupOnlineNotificationClicked(OM2StartupOnlineNotification notif);
        void ShowMaindWindow();
        void NotificationOptionsClicked();
        void NMUpdateNotificationClicked();
        void PushNotificationClicked(PushNotification pushNotif);
    }
}
