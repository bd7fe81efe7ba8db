using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Microsoft.Win32;
using NotificationSystem;
using Xunit;

namespace Tests.Notifications {
  /// <summary>
  /// The notification queue as the main program's NotificationSystemManager uses it, and the push information
  /// database with its generator and update. One collection: the queue is a process-wide singleton and the
  /// database is static with its files under the program's data folder.
  /// </summary>
  /// <summary>Runs alone: its servers, threads and timers would skew the timing of tests running beside it.</summary>
  [CollectionDefinition("NotificationSystem", DisableParallelization = true)]
  public class NotificationSystemCollection { }

  [Collection("NotificationSystem")]
  public class NotificationSystemTests {
    static readonly string DbDir = Path.Combine(Config.AppDataBaseFolder, "pushinfodb");
    static readonly string StandInDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files", "online_manager_2", "setup", "pushinfodb");

    static void WithQueue(Action<INotificationQueueManager> test) {
      INotificationQueueManager q = NotificationQueueManager.Create();
      try { test(q); } finally { NotificationQueueManager.Destroy(); }
    }

    [Fact]
    public void QueueGivesHighestPriorityFirstAndSignalsOnlyANewTop() {
      WithQueue(q => {
        var tops = new List<Notification>();
        q.TopmostNotificationChanged += (s, e) => tops.Add(e.Notif);
        var update = new NMUpdateNotification();
        var startup = new OM2StartupOnlineNotification();
        var hotspot = new HotSpotWithCredentialsNotification();
        q.EnqueueNotification(update);
        q.EnqueueNotification(startup);
        q.EnqueueNotification(hotspot);
        q.EnqueueNotification(null);

        Assert.Equal(new Notification[] { update, startup }, tops);
        Assert.Same(startup, q.PeekNotification());
        Assert.Same(startup, q.DequeueNotification());
        Assert.Same(hotspot, q.DequeueNotification());
        Assert.Same(update, q.DequeueNotification());
        Assert.Null(q.DequeueNotification());
      });
    }

    [Fact]
    public void GoingOfflineDropsOnlyNoticesHiddenOffline() {
      WithQueue(q => {
        var startup = new OM2StartupOnlineNotification();
        var hotspot = new HotSpotWithCredentialsNotification();
        q.EnqueueNotification(startup);
        q.EnqueueNotification(hotspot);
        q.SignalINetAvailabilityChange(false);
        q.SignalINetAvailabilityChange(true);

        Assert.Same(hotspot, q.DequeueNotification());
        Assert.Null(q.DequeueNotification());
      });
    }

    [Fact]
    public void NetworkNoticesAreGroupedByTypeAndEachChangeSendsASnapshot() {
      WithQueue(q => {
        var snapshots = new List<GroupedList<NetworkNotificationType, NetworkNotification>>();
        q.NetworkNotificationChanged += (s, e) => snapshots.Add(e.NotifList);
        var dev1 = new DeviceNotification(Guid.NewGuid());
        var printer = new PrinterNotification(Guid.NewGuid(), "printer");
        var dev2 = new DeviceNotification(Guid.NewGuid());
        var share = new ShareNotification(Guid.NewGuid(), "share");
        foreach (var n in new NetworkNotification[] { dev1, printer, dev2, share })
          q.AddNetworkNotification(n);

        var all = q.GetAllNetworkNotifications();
        Assert.Equal("Device,Printer,Share", string.Join(",", all.GetGroups()));
        Assert.Equal(new NetworkNotification[] { dev1, dev2 }, all.GetList(NetworkNotificationType.Device));

        Assert.Equal(new NetworkNotification[] { dev1, dev2 }, q.RemoveNetworkNotifications(NetworkNotificationType.Device));
        Assert.Equal(5, snapshots.Count);
        Assert.Equal(3, snapshots[3].GetGroups().Count);
        Assert.Equal("Printer,Share", string.Join(",", snapshots[4].GetGroups()));

        q.RemoveAllNetworkNotifications();
        Assert.Empty(q.GetAllNetworkNotifications().GetGroups());
        Assert.Equal(6, snapshots.Count);
      });
    }

    static void ResetDbDir(bool withStandInFiles) {
      if (Directory.Exists(DbDir))
        Directory.Delete(DbDir, true);
      Directory.CreateDirectory(DbDir);
      File.Copy(Path.Combine(StandInDir, "PushInfos.xsd"), Path.Combine(DbDir, "PushInfos.xsd"));
      if (withStandInFiles)
        File.Copy(Path.Combine(StandInDir, "PushInfos.xml"), Path.Combine(DbDir, "PushInfos.xml"));
    }

    static string Notif(int id, string expDate, string tail = "") {
      return "<notif><ID>" + id + "</ID><Prio>" + id + "</Prio><Txt1>n" + id + "</Txt1><ExpDate>" + expDate
        + "</ExpDate><Interval>0</Interval><Delay>0</Delay>" + tail + "</notif>";
    }

    [Fact]
    public void ValidateXmlReportsEachFaultOfABadFile() {
      ResetDbDir(true);
      string xsd = Path.Combine(DbDir, "PushInfos.xsd");
      List<string> errors;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.ValidateXML(Path.Combine(DbDir, "PushInfos.xml"), xsd, out errors));
      Assert.Empty(errors);

      string bad = Path.Combine(DbDir, "bad.xml");
      File.WriteAllText(bad, "<PushInfos><notif><Prio>x</Prio></notif></PushInfos>");
      Assert.Equal(SystemErrorCodes.ERROR_INVALID_DATA, PushInfoDB.ValidateXML(bad, xsd, out errors));
      Assert.NotEmpty(errors);
    }

    [Fact]
    public void MatchingAsksForMissingStateThenSkipsExpiredAndDismissedNotices() {
      ResetDbDir(false);
      string future = DateTime.Now.AddDays(3).ToString("s"), past = DateTime.Now.AddDays(-3).ToString("s");
      File.WriteAllText(Path.Combine(DbDir, "PushInfos.xml"), "<PushInfos>" + Notif(1, future) + Notif(2, future, "<HW_Router>true</HW_Router>")
        + Notif(3, past) + Notif(4, future, "<HW_Router>false</HW_Router>") + "</PushInfos>");
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.Open("tester"));
      try {
        var state = new SystemState(false) { NMVersion = 2.0m, CurrentOS = SystemStateOS.Win10 };
        SystemStateMissingData missing;
        List<PushInfoData> found;
        Assert.Equal(SystemErrorCodes.ERROR_MORE_DATA, PushInfoDB.GetAllMatchingPushInfos(state, out missing, out found));
        Assert.Equal(SystemStateMissingData.HWRouter, missing);

        state.HWRouter = true;
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.GetAllMatchingPushInfos(state, out missing, out found));
        Assert.Equal(new ulong[] { 1, 2 }, found.Select(p => p.ID));

        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.SavePushInfoUserAction(2, true));
        Assert.Equal(SystemErrorCodes.ERROR_NO_MATCH, PushInfoDB.SavePushInfoUserAction(99, true));
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.Close());
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.Open("tester"));
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.GetAllMatchingPushInfos(state, out missing, out found));
        Assert.Equal(new ulong[] { 1 }, found.Select(p => p.ID));
      } finally {
        PushInfoDB.Close();
      }
    }

    [Fact]
    public void OpenOfAFileThatFailsItsSchemaStartsEmpty() {
      ResetDbDir(false);
      File.WriteAllText(Path.Combine(DbDir, "PushInfos.xml"), "<PushInfos><notif><Txt1>no id</Txt1></notif></PushInfos>");
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.Open("tester"));
      try {
        SystemStateMissingData missing;
        List<PushInfoData> found;
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.GetAllMatchingPushInfos(new SystemState(false), out missing, out found));
        Assert.Null(found);
        Assert.Equal(SystemErrorCodes.ERROR_INVALID_STATE, PushInfoDB.Open("tester"));
      } finally {
        PushInfoDB.Close();
      }
    }

    class SystemData : IPushinfoDataCallback {
      public SystemStateOS GetOS() { return SystemStateOS.Win10; }
      public decimal GeobleNorManagerVersion() { return 2.0m; }
      public string GetCurrentUser() { return "tester"; }
      public bool ShowMasterNotifOnly() { return false; }
      public bool MedienCenterLoginStatusValidated() { return false; }
      public bool MeineDiensteLoginStatusValidated() { return false; }
      public bool HotspotLoginDataExists() { return false; }
      public ulong NumberOfOnlineManagerStarts() { return 3; }
      public bool IsFirstUse() { return false; }
      public bool UserCreatedWLanProfileExists() { return false; }
      public bool UserCreatedHotspotProfileExists() { return false; }
      public bool ActiveLANConnectionExists() { return true; }
      public bool NetworkShareExists() { return false; }
      public bool LocalShareExists() { return false; }
      public bool UserCreatedLocalShareExists() { return false; }
      public bool SpeedportRouterExists() { return true; }
      public bool SpeedportBridgeExists() { return false; }
      public bool SpeedportPowerlanExists() { return false; }
      public bool NetworkPrinterExists() { return false; }
      public SystemStateBandwidth GetBookedBandwidth() { return SystemStateBandwidth._16M; }
    }

    [Fact]
    public void GeneratorQueuesMatchingPushInfosAndAClickDismissesOne() {
      ResetDbDir(true);
      WithQueue(q => {
        var shown = new BlockingCollection<Notification>();
        q.TopmostNotificationChanged += (s, e) => shown.Add(e.Notif);
        q.StartPushNotificationGenerator(new SystemData(), false);
        Notification top;
        Assert.True(shown.TryTake(out top, 10000));
        var push = Assert.IsType<PushNotification>(top);
        Assert.Equal(1001UL, push.ID);
        Assert.Equal("Stand-in notice", push.HeaderString);
        Assert.Equal(NotificationIconType.Infos, push.InfoImage);
        Assert.Equal("Settings", push.CommandLinkInternal);
        q.NotificationClicked(push);
      });

      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.Open("tester"));
      try {
        SystemStateMissingData missing;
        List<PushInfoData> found;
        var state = new SystemState(false) { NMVersion = 2.0m, CurrentOS = SystemStateOS.Win10, HWRouter = true };
        Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.GetAllMatchingPushInfos(state, out missing, out found));
        Assert.Equal(new ulong[] { 1002 }, found.Select(p => p.ID));
      } finally {
        PushInfoDB.Close();
      }
    }

    [Fact]
    public void UpdateDownloadsNewerPushInfosFromTheUpdateServer() {
      if (Directory.Exists(DbDir))
        Directory.Delete(DbDir, true);
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      const string key = @"SOFTWARE\Northwind Networks\Online Manager";
      var results = new List<PushInfoDB.UpdateResultEventArgs>();
      PushInfoDB.UpdateResultEventHandler onResult = (s, e) => results.Add(e);
      using (var server = new UpdateServer.UpdateFileServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files"), port))
      using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(key)) {
        server.Start();
        reg.SetValue("ServerPushinfoXmlURL", server.BaseUri + "online_manager_2/setup/pushinfodb/PushInfos.xml");
        PushInfoDB.UpdateResult += onResult;
        try {
          WithQueue(q => {
            q.StartPushNotificationUpdate("2", "1");
            q.StartPushNotificationUpdate("2", "1");
          });
        } finally {
          PushInfoDB.UpdateResult -= onResult;
          reg.DeleteValue("ServerPushinfoXmlURL");
        }
      }
      Assert.Equal(2, results.Count);
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, results[0].ErrorCode);
      Assert.True(results[0].UpdateAvailable);
      Assert.Equal("2", results[0].PushNotifVersion);
      Assert.False(results[1].UpdateAvailable);
      List<string> errors;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, PushInfoDB.ValidateXML(Path.Combine(DbDir, "PushInfos.xml"), Path.Combine(DbDir, "PushInfos.xsd"), out errors));
      Assert.True(Directory.Exists(Path.Combine(DbDir, "icons")));
    }
  }
}
