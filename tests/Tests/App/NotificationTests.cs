using BELVOLIA;
using BELVOLIA.Shared.View.Helper;
using NotificationSystem;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// The main program's notifications: what NotificationCreator makes goes into the queue in priority order, and a
  /// push notification's internal link leads to the page it names.
  /// </summary>
  [Collection("NotificationSystem")]
  public class NotificationTests {
    [Fact]
    public void CreatedNoticesAreQueuedByPriority() {
      INotificationQueueManager q = NotificationQueueManager.Create();
      try {
        NMUpdateNotification update = NotificationCreator.CreateNMUpdateNotification();
        HotSpotWithCredentialsNotification hotspot = NotificationCreator.CreateHotSpotWithCredentialsNotification();
        q.EnqueueNotification(update);
        q.EnqueueNotification(hotspot);

        Assert.Same(hotspot, q.DequeueNotification());
        Assert.Same(update, q.DequeueNotification());
        Assert.Equal(NotificationIconType.Aktualisieren, update.InfoImage);
      } finally {
        NotificationQueueManager.Destroy();
      }
    }

    [Fact]
    public void VolumeWarningNamesTheShareThatIsLeft() {
      SELROLIAApollo_VolumeNotification warning = NotificationCreator.CreateSELROLIAApollo_Volume_SpeedWarningNotification(85, "Pass");
      Assert.Contains(" 15%", warning.HeaderString);
    }

    [Fact]
    public void PushLinkNamesItsPageOrNothing() {
      Assert.Equal(PageIDApp.PageOM2b_feedback, PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternal("OM2b_feedback"));
      Assert.Equal(PageIDApp.Card_MeinSpeedport_Devices, PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternalSub("cardMeinSpeedport_Network_Devices"));
      // a sub-page name is no top-level page, and unknown or missing links lead nowhere
      Assert.Equal(PageIDApp.nothing, PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternal("cardMeinSpeedport_Network_Devices"));
      Assert.Equal(PageIDApp.nothing, PushInfoCommandLinkInternal2PageIDApp.GetPageIDForNotificationCommandLinkInternal(null));
    }
  }
}
