/*
 * Callback that starts a push notification update for new versions.
 */
namespace LORRAVEX.Model.INetAvailManager
{
  public interface IPushInfoUpdateSignal
  {
    void StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion);
  }
}
