using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Threading;
using BELVOLIA;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.Model.StateMachine;
using BELVOLIA.Shared.MView;
using DlgManagerNS;
using Fendavel.MInfraIS2.Info;
using ObmeRia.Model;
using ObmeRia.MView;
using Xunit;

namespace Tests.App {
  /// <summary>
  /// The main program's jobs through its WPF-free classes: the page each main state shows, the service addresses
  /// behind the link ids, the dial decision, the global shutdown event, and the manual each Speedport model gets.
  /// </summary>
  public class AppJobsTests {
    [Fact]
    public void EachMainStateShowsItsPage() {
      var shown = new List<PageIDApp>();
      IMainStateMachineAdapter adapter = MainStateMachineAdapter.Start(Fendavel.CommonUtils.TraceFactory.Create((s, a) => { }),
        Dispatcher.CurrentDispatcher, null, null, null, shown.Add, null, null);
      var cb = (IMain_StateMachineCB)adapter;
      Assert.Equal(PageIDApp.PageOM2b_nospeedport, adapter.GetCurrentPage());
      cb.ReactOnState(AsyncMain_State.Online, AsyncMain_State.Offline);
      cb.ReactOnState(AsyncMain_State.SpeedportManagement, AsyncMain_State.Online);
      cb.ReactOnState(AsyncMain_State.Security, AsyncMain_State.SpeedportManagement);
      cb.ReactOnState(AsyncMain_State.Offline, AsyncMain_State.Security);
      Assert.Equal<PageIDApp>(new[] { PageIDApp.PageOM2b_online_nospeedport, PageIDApp.PageOM2b_main, PageIDApp.PageOM2b_Security, PageIDApp.PageOM2b_nospeedport }, shown.ToArray());
      Assert.Equal(PageIDApp.PageOM2b_nospeedport, adapter.GetCurrentPage());
    }

    [Fact]
    public void EveryLinkIdHasItsAddress() {
      foreach (URIRedir.URIRedirect id in System.Enum.GetValues(typeof(URIRedir.URIRedirect)))
        Assert.False(string.IsNullOrEmpty(URIRedir.Table[id]));
      Assert.StartsWith("https://", URIRedir.Table[URIRedir.URIRedirect.CHotSpot_Services_WG_WlanToGoHSPortal]);
      Assert.Equal("undefined", URIRedir.Table[URIRedir.URIRedirect.undef]);
    }

    /// <summary>The program as the shutdown scanner sees it: no dialog is open, and it records the shutdown asked for.</summary>
    class NoDialogOpen : RealProxy {
      public readonly ManualResetEventSlim ShutDown = new ManualResetEventSlim();
      public int ExitCode = -1;
      public NoDialogOpen() : base(typeof(ITAHMAppModelMain)) { }
      public override IMessage Invoke(IMessage msg) {
        var call = (IMethodCallMessage)msg;
        object ret = null;
        if (call.MethodName == "CloseAllTopWindowsBeneathActiveWindow")
          ret = true; // nothing left to close
        else if (call.MethodName == "ShutdownAppWithoutDisconnectingEstablishedConnections") {
          ExitCode = (int)call.Args[0];
          ShutDown.Set();
        }
        return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
      }
    }

    /// <summary>
    /// The scanner in an application domain of its own: unloading that ends the scanner's thread, which would
    /// otherwise go on taking the machine-wide event from the other tests.
    /// </summary>
    public class ScannerRun : MarshalByRefObject {
      /// <summary>Sets the event as OnlineManagerUninstall /forceshutdown does; the exit code asked for, or -1.</summary>
      public int ShutdownExitCode() {
        PresentationFrameworkStandIn.Register(); // the scanner's model interface names Window and message box types
        var app = new NoDialogOpen();
        Dispatcher ui = null;
        var ready = new ManualResetEventSlim();
        new Thread(() => { ui = Dispatcher.CurrentDispatcher; ready.Set(); Dispatcher.PushFrame(new DispatcherFrame()); }) { IsBackground = true }.Start();
        ready.Wait();
        using (var shutdown = new EventWaitHandle(false, EventResetMode.AutoReset, @"Global\OnlineManagerShutdownMtx")) {
          new AppXShutdownMsgScanner((ITAHMAppModelMain)app.GetTransparentProxy(), ui).StartShutdownMsgScanner();
          shutdown.Set();
          app.ShutDown.Wait(15000);
        }
        return app.ExitCode;
      }
    }

    [Fact]
    public void TheGlobalShutdownEventEndsTheProgramWhenNoDialogIsOpen() {
      AppDomain domain = AppDomain.CreateDomain("shutdown scanner", null, AppDomain.CurrentDomain.SetupInformation);
      try {
        var run = (ScannerRun)domain.CreateInstanceAndUnwrap(typeof(ScannerRun).Assembly.FullName, typeof(ScannerRun).FullName);
        Assert.Equal(0, run.ShutdownExitCode());
      }
      finally {
        AppDomain.Unload(domain);
      }
      bool createdNew; // the scanner is gone with its domain: nothing takes the event any more
      using (var shutdown = new EventWaitHandle(false, EventResetMode.AutoReset, @"Global\OnlineManagerShutdownMtx", out createdNew)) {
        shutdown.Set();
        Assert.True(shutdown.WaitOne(0));
      }
    }

    [Fact]
    public void NoModelMeansNothingToDial() {
      VMDConnection c;
      Assert.Equal(DlgDialConnectionType.None, new DialConnection().Check4Dial(null, out c));
      Assert.Null(c);
    }

    [Fact]
    public void AHotspotOfNoKnownKindLeavesTheOtherWlansInTheList() {
      // the WLAN list of the main state: a hotspot whose SSID names no fake hotspot kind gets no entry
      var bssids = new[] {
        new CMIOB_WLanBssid { Ssid = "Cafe", IsHotspot = true, isSignaled = true, Visibility = Visibility.Detected },
        new CMIOB_WLanBssid { Ssid = "Home", isSignaled = true, Visibility = Visibility.Detected },
      };
      var args = new object[] { bssids, null, null, null, null, false, false, false, false };
      var list = (List<VMDConnection>)typeof(VMLOM2bMainManagement).GetMethod("CreateWlanConnectoids", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(VMLOM2bMainManagement.GetInstance(), args);
      Assert.Equal(new[] { "Home" }, list.Select(e => e.WLANSSID).ToArray());
      Assert.True((bool)args[5]);
    }

    [Fact]
    public void ASpeedportGetsTheManualOfItsOwnModel() {
      // as VMLOM2SpeedportHelper.DownloadManual looks the router's model name up and saves the manual under it
      var urls = (Dictionary<string, string>)typeof(VMLOM2SpeedportHelper).GetField("ModelnameToManualDownloadUrl", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
      Assert.Contains("w_501v", urls["SPEEDPORT W 501V"]);
      Assert.Contains("w_920v", urls["SPEEDPORT W 920V"]);
      Assert.Contains("w_700v", urls["SPEEDPORT W 700V + ADSL"]);
    }
  }

  /// <summary>The setup data (AppBaseData.ini) the program reads at its start.</summary>
  [Collection("ProcessWide")] // AppBaseIniData.Load sets the process-wide setup data
  public class AppBaseDataTests {
    [Fact]
    public void SetupIniIsReadAsWritten() {
      string ini = Path.Combine(Path.GetTempPath(), "appbase-" + Guid.NewGuid().ToString("N") + ".ini");
      File.WriteAllLines(ini, new[] { "[General]", "Version=1.2.3", "Silent=yes", "Upgrade=no" });
      try {
        Fendavel.MSystemHlp.AppBaseIniData.Load(ini);
        Assert.Equal(1.2m, AppBaseData.GetInstallVersionDecimal());
        Assert.True(AppBaseData.Silent);
        Assert.False(AppBaseData.Upgrade);
      }
      finally {
        File.Delete(ini);
      }
    }
  }
}
