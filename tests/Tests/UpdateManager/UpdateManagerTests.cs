using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.NMUpdate;
using Fendavel.MSystemHlp.OS;
using LORRAVEX.Model.INetAvailManager;
using Microsoft.Win32;
using Xunit;

namespace Tests.UpdateManagerTests {
  /// <summary>
  /// The update manager as the main program's INetAvailManagWrapper and Main.MainStarter drive it: the components that run
  /// while the internet is up, against the update server stand-in (stubs/UpdateServer), and the update
  /// decision of UpdateManager.ProcessUpdateResult.
  /// </summary>
  /// <summary>Runs alone: its servers, threads and timers would skew the timing of tests running beside it.</summary>
  [CollectionDefinition("UpdateManager", DisableParallelization = true)]
  public class UpdateManagerCollection { }

  [Collection("UpdateManager")]
  public class UpdateManagerTests {
    const string RegKey = @"SOFTWARE\Example Corp\Online Manager";

    /// <summary>
    /// Update keeps a Window field (DlgParent, set by nothing on this path), so loading it needs
    /// PresentationFramework, which Mono lacks.
    /// </summary>
    static UpdateManagerTests() {
      PresentationFrameworkStandIn.Register();
    }

    class AppSignal : IINetAvailManagerSignal {
      public bool Initial = true;
      public string Sip; public int SipInterval = -1;
      public readonly BlockingCollection<Tuple<SystemErrorCodes, UpdatesIni>> UpdateData = new BlockingCollection<Tuple<SystemErrorCodes, UpdatesIni>>();
      public readonly ConcurrentQueue<string> Components = new ConcurrentQueue<string>();
      public void SeobleNorCheckParams(string url, int interval) { Sip = url; SipInterval = interval; }
      public bool GetInstallUpgradeFlag() { return false; }
      public bool GetInstallSilentFlag() { return false; }
      public bool GetInitialSignalFlag() { return Initial; }
      public void ResetInitialSignal() { Initial = false; }
      public string GetInstallVersionString() { return "2.0.0"; }
      public bool IsFirstSession { set { } }
      public string GetNMProgramDataPath() { return Path.Combine(Path.GetTempPath(), "netavail-test"); }
      public bool UpdateIniData(SystemErrorCodes errorCode, UpdatesIni updatedata, INetAvailManager.ActionUpdater_DoUpdate doUpdate) {
        UpdateData.Add(Tuple.Create(errorCode, updatedata));
        return true;
      }
      public void ComponentSignal(ComponentType component, ComponentState processingState) { Components.Enqueue(component + ":" + processingState); }
      public DateTime GetLastalvoZoOnline() { return DateTime.MinValue; }
      public bool GetHotSpotUsingState() { return false; }
    }

    class Usage : IUsedDorrolorSignal {
      public readonly List<string> Sent = new List<string>();
      public bool SendNow(string uri, string category, bool allowEnqueue, bool ignoreConfigSetting) { Sent.Add(uri); return true; }
      public DateTime LastProgramUsedDorroLor { get; set; }
      public void SendMobileOnlineDuringLastSignallingMonth() { Sent.Add("mobile"); }
      public void SendHotSpotUsingIsActive() { Sent.Add("hotspot active"); }
      public void SendHotSpotUsingIsInactive() { Sent.Add("hotspot inactive"); }
    }

    class Settings : IUpdateConfig, IHSDBUpdateConfig {
      public bool UsageDataReportingEnabled { get { return true; } }
      public DateTime LasobleNorUpdateCheck { get; set; }
      public uint UpdateNextLoadInterval { get; set; }
      public DateTime HotSpotSettingsLastUpdateCheck { get; set; }
      public uint HSDBUpdateNextLoadInterval { get; set; }
      public bool HotSpotSettingsAutoUpdate { get; set; }
    }

    class PushSignal : IPushInfoUpdateSignal {
      public readonly BlockingCollection<string> Started = new BlockingCollection<string>();
      public void StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion) { Started.Add(newPushNotifVersion + "/" + newIconsVersion); }
    }

    static int FreePort() {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    /// <summary>Runs test with the stand-in serving its files and the registry overrides the code reads pointing at it.</summary>
    static void WithUpdateServer(Action<UpdateServer.UpdateFileServer> test) {
      using (var server = new UpdateServer.UpdateFileServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files"), FreePort()))
      using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(RegKey)) {
        server.Start();
        reg.SetValue("ServerUpdatesIniURL", server.BaseUri + "online_manager_2/setup/updates.ini");
        reg.SetValue("ServerHSDBURL", server.BaseUri + "online_manager_2/hsdb/");
        try {
          test(server);
        } finally {
          reg.DeleteValue("ServerUpdatesIniURL");
          reg.DeleteValue("ServerHSDBURL");
        }
      }
    }

    [Fact]
    public void GoingOnlineSendsTheUsagePingChecksUpdatesIniAndHandsOnThePushInfoVersions() {
      WithUpdateServer(server => {
        var app = new AppSignal();
        var usage = new Usage();
        var settings = new Settings();
        var push = new PushSignal();
        INetAvailManager manager = INetAvailManager.Create(app);
        manager.Init(usage, settings, settings, push);
        try {
          manager.SignalInetAvailState(true);

          Tuple<SystemErrorCodes, UpdatesIni> result;
          Assert.True(app.UpdateData.TryTake(out result, 30000));
          Assert.Equal(SystemErrorCodes.NO_ERROR, result.Item1);
          Assert.Equal("3.0.0", result.Item2.OnlineManagerUpdateVersion);
          Assert.True(result.Item2.UpdateAvailable);
          Assert.Equal("127.0.0.1", app.Sip);
          Assert.Equal(60, app.SipInterval);
          string versions;
          Assert.True(push.Started.TryTake(out versions, 30000));
          Assert.Equal("2/1", versions);

          Assert.Equal(new[] { "http://redirect.example/access-software/om/om2_0_0_firstuse.htm", "http://redirect.example/access-software/om/om2_0_0.htm" },
            usage.Sent.GetRange(0, 2));
          Assert.False(app.Initial);
          Assert.Contains("UpdateIni:finished", app.Components);
        } finally {
          manager.SignalInetAvailState(false);
          manager.Cleanup();
        }
      });
    }

    [Fact]
    public void ActivatedHotspotDBUpdateDownloadsTheDatabaseAndStoresItsNextLoad() {
      string hsdbDir = HotspotDB.DataFolder;
      if (Directory.Exists(hsdbDir))
        Directory.Delete(hsdbDir, true);
      WithUpdateServer(server => {
        var app = new AppSignal { Initial = false };
        var settings = new Settings {
          HotSpotSettingsAutoUpdate = true,
          HotSpotSettingsLastUpdateCheck = DateTime.Now.AddDays(-10),
          HSDBUpdateNextLoadInterval = 7,
        };
        var usage = new Usage { LastProgramUsedDorroLor = DateTime.Now };
        INetAvailManager manager = INetAvailManager.Create(app);
        manager.Init(usage, settings, settings, new PushSignal());
        manager.SwitchUsedDorrolorComponent(false);
        try {
          manager.ActivateHSDBUpdateComponent();
          Assert.Contains("HSDBUpdate", manager.GetPendingComponents());
          manager.SignalInetAvailState(true);
          DateTime start = DateTime.Now;
          for (int i = 0; i < 300 && settings.HotSpotSettingsLastUpdateCheck < start; i++)
            Thread.Sleep(100);
          Assert.True(settings.HotSpotSettingsLastUpdateCheck >= start);
          Assert.Equal(14u, settings.HSDBUpdateNextLoadInterval);
          Assert.True(File.Exists(Path.Combine(hsdbDir, "hotspots.xml")));
        } finally {
          manager.SignalInetAvailState(false);
          manager.Cleanup();
        }
      });
    }

    [Fact]
    public void AHotspotDBCheckWithNoUpdateDueLeavesTheNextDueUpdateReportingItsResult() {
      string hsdbDir = HotspotDB.DataFolder;
      if (Directory.Exists(hsdbDir))
        Directory.Delete(hsdbDir, true);
      WithUpdateServer(server => {
        var app = new AppSignal { Initial = false };
        var settings = new Settings {
          HotSpotSettingsAutoUpdate = true,
          HotSpotSettingsLastUpdateCheck = DateTime.Now.AddDays(-2),
          HSDBUpdateNextLoadInterval = 7,
        };
        var usage = new Usage { LastProgramUsedDorroLor = DateTime.Now };
        INetAvailManager manager = INetAvailManager.Create(app);
        manager.Init(usage, settings, settings, new PushSignal());
        manager.SwitchUsedDorrolorComponent(false);
        try {
          // two of seven days: this check starts no update
          manager.ActivateHSDBUpdateComponent();
          manager.SignalInetAvailState(true);
          for (int i = 0; i < 300 && manager.GetPendingComponents().Contains("HSDBUpdate"); i++)
            Thread.Sleep(100);
          Assert.DoesNotContain("HSDBUpdate", manager.GetPendingComponents());
          Thread.Sleep(1000);

          DateTime start = DateTime.Now;
          settings.HotSpotSettingsLastUpdateCheck = DateTime.Now.AddDays(-10);
          manager.ActivateHSDBUpdateComponent();
          manager.SignalInetAvailState(true);
          for (int i = 0; i < 300 && settings.HotSpotSettingsLastUpdateCheck < start; i++)
            Thread.Sleep(100);
          Assert.True(settings.HotSpotSettingsLastUpdateCheck >= start);
          Assert.Equal(14u, settings.HSDBUpdateNextLoadInterval);
        } finally {
          manager.SignalInetAvailState(false);
          manager.Cleanup();
        }
      });
    }

    [Fact]
    public void UpdateCheckIntervalStartsTheClockWaitsTheDaysAndResetsOnATimeShift() {
      var update = new Update();
      var settings = new Settings { UpdateNextLoadInterval = 7 };
      Assert.True(update.CheckUpdateInterval(settings, "2.0.0"));
      Assert.True(settings.LasobleNorUpdateCheck > DateTime.Now.AddMinutes(-1));

      settings.LasobleNorUpdateCheck = DateTime.Now.AddDays(-6);
      Assert.False(update.CheckUpdateInterval(settings, "2.0.0"));
      settings.LasobleNorUpdateCheck = DateTime.Now.AddDays(-8);
      Assert.True(update.CheckUpdateInterval(settings, "2.0.0"));

      settings.LasobleNorUpdateCheck = DateTime.Now.AddDays(3);
      Assert.False(update.CheckUpdateInterval(settings, "2.0.0"));
      Assert.True(settings.LasobleNorUpdateCheck <= DateTime.Now);
    }

    class Checks : IUpdateSignal {
      public readonly BlockingCollection<SystemErrorCodes> Results = new BlockingCollection<SystemErrorCodes>();
      public void CheckUpdateResult(SystemErrorCodes rc, InstallAware.UpdateCheckResultEventArgs args) { Results.Add(rc); }
    }

    [Fact]
    public void AnUpdateCheckStoppedBeforeItsResultEndsAsFailedAndTheNextCheckRuns() {
      // a server that takes the connection and never answers, so no result comes before Stop
      var silent = new TcpListener(IPAddress.Loopback, 0);
      silent.Start();
      TimeSpan timeout = Update.UpdateCheckTimeout;
      Update.UpdateCheckTimeout = TimeSpan.FromSeconds(2);
      try {
        using (RegistryKey reg = Registry.LocalMachine.CreateSubKey(RegKey)) {
          reg.SetValue("ServerUpdatesIniURL", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/updates.ini");
          try {
            var checks = new Checks();
            SystemErrorCodes rc;
            var update = new Update();
            update.Start(checks);
            update.StartVersionCheck(new Settings(), "2.0.0", false);
            update.Stop();
            Assert.True(checks.Results.TryTake(out rc, 15000));
            Assert.Equal(SystemErrorCodes.CALL_FAILED, rc);

            var next = new Update();
            next.Start(checks);
            next.StartVersionCheck(new Settings(), "2.0.0", false);
            Assert.True(checks.Results.TryTake(out rc, 15000));
            next.Stop();
          } finally {
            reg.DeleteValue("ServerUpdatesIniURL");
          }
        }
      } finally {
        Update.UpdateCheckTimeout = timeout;
        silent.Stop();
      }
    }

    class SystemSide : UpdateManager.ISystemInteraction {
      public readonly List<string> Calls = new List<string>();
      public void StartUpdate(UpdatesIni iniContainer) { Calls.Add("start " + iniContainer.OnlineManagerUpdateVersion); }
      public void SetLasobleNorUpdateCheck(DateTime dateTime) { Calls.Add("checked"); }
      public void SetNextLoadWaitInterval(uint p) { Calls.Add("next " + p); }
    }

    class User : UpdateManager.IUserInteraction {
      public UpdateManager.UserAnswer Answer;
      public readonly List<string> Calls = new List<string>();
      public void ShowUpdateFailedMessageToUser(SystemErrorCodes errorCode) { Calls.Add("failed " + errorCode); }
      public void ShowNoUpdateMessageToUser() { Calls.Add("no update"); }
      public UpdateManager.UserAnswer UpdateAvailAskUserWhatToDo(UpdatesIni iniContainer) { Calls.Add("ask"); return Answer; }
    }

    [Theory]
    [InlineData(SystemErrorCodes.ERROR_TIMEOUT, false, UpdateManager.UserAnswer.ERROR, UpdateManager.ActionResult.SUCCESS, "failed ERROR_TIMEOUT", "")]
    [InlineData(SystemErrorCodes.NO_ERROR, false, UpdateManager.UserAnswer.ERROR, UpdateManager.ActionResult.SUCCESS, "no update", "checked,next 5")]
    [InlineData(SystemErrorCodes.NO_ERROR, true, UpdateManager.UserAnswer.DO_UPDATE, UpdateManager.ActionResult.SUCCESS_KILL_SEQUENCE, "ask", "checked,next 5,start 3.0.0")]
    [InlineData(SystemErrorCodes.NO_ERROR, true, UpdateManager.UserAnswer.NOT_DO_UPDATE, UpdateManager.ActionResult.SUCCESS, "ask", "checked,next 5")]
    public void ProcessUpdateResultAsksOnlyWhenAnUpdateIsAvailableAndStartsItOnlyWhenWanted(
        SystemErrorCodes error, bool available, UpdateManager.UserAnswer answer, UpdateManager.ActionResult expected, string userCalls, string systemCalls) {
      var system = new SystemSide();
      var user = new User { Answer = answer };
      var ini = new UpdatesIni { OnlineManagerUpdateVersion = "3.0.0", NextLoad = 5, UpdateAvailable = available };
      UpdateManager manager = UpdateManager.Create(TraceFactory.Create((m, a) => { }), system);

      Assert.Equal(expected, manager.ProcessUpdateResult(error, error == SystemErrorCodes.NO_ERROR ? ini : null, user));
      Assert.Equal(userCalls, string.Join(",", user.Calls));
      Assert.Equal(systemCalls, string.Join(",", system.Calls));
    }
  }
}
