using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Fendavel.MSystemHlp.WLAN;
using MCommon.Dialer;
using Xunit;

namespace Tests.MCommon {
  /// <summary>
  /// Dialing as DialProgressWorker drives it: the dialer that Connecting hands out for an engine type
  /// checks the parameters through its engine and passes the engine's events to the caller's IDialerCallback.
  /// The mobile broadband engine is used: its parameter checks and its break need no Windows API. The
  /// WLAN engine without its WLAN API ends a check or a dial with a dial error.
  /// </summary>
  public class DialerTests {
    class Recorder : IDialerCallback {
      public readonly List<string> Calls = new List<string>();
      public DialResult Result;
      public void OnDialStateChanged(DialState eDialState) { Calls.Add("state " + eDialState); }
      public void OnOnlineStateChanged(OnlineState eOnlineState, DialError lDialError, DialResult dialResult) { Calls.Add("online " + eOnlineState + " " + lDialError); }
      public void OnSubentryStateChanged(SubEntryState eSubentryState) { }
      public void OnProgressMsg(string bStatusMsg, string bProgressMsg) { }
      public void OnMessage(string message) { }
      public void OnDialResult(DialResult dialResult) { Calls.Add("result"); Result = dialResult; }
    }

    [Fact]
    public void MbnDialer_RefusesParametersWithoutInterface_AndABreakEndsTheDialOffline() {
      Connecting.MbnDialer = null;
      IDialer dialer = Connecting.MbnDialer;
      Assert.Equal(DialerEngineType.Mbn, dialer.Type);
      Assert.Same(dialer, Connecting.MbnDialer);

      var param = new DialParameter { ProfileName = "Mobile", DialRequestReferer = 7 };
      DialResult res = dialer.PreCheckDialParam(param, IntPtr.Zero);
      Assert.True(res.HasDialError);
      Assert.Equal(DialError.IFT_E_PARAMERROR, res.DialError);

      var callback = new Recorder();
      res = dialer.Dial(param, callback);
      Assert.True(res.HasDialError);
      Assert.Equal(7, res.DialRequestReferer);

      res = dialer.Break();
      Assert.True(res.IsDialFinished);
      Assert.Equal(DialError.IFT_E_DIAL_BREAKREQUEST, res.DialError);
      // the caller gets the engine's result before the state, so the state marks that result
      Assert.Equal(new[] { "result", "online OFFLINE IFT_E_DIAL_BREAKREQUEST" }, callback.Calls);
      Assert.Same(res, callback.Result);
      Connecting.MbnDialer = null;
    }

    [Fact]
    public void WLanDialer_DialWithoutAHelper_EndsWithADialError() {
      // a dialer that was never started, like one that was stopped, has no WLAN helper yet
      Connecting.WLanDialer = null;
      IDialer dialer = Connecting.WLanDialer;
      var param = new DialParameter { ProfileName = "Home", WLanGuid = Guid.NewGuid(), DialRequestReferer = 3 };
      DialResult res = dialer.Dial(param, new Recorder());
      Assert.True(res.HasDialError);
      Assert.Equal(3, res.DialRequestReferer);
      Connecting.WLanDialer = null;
    }

    [Fact]
    public void WLanDialer_CheckWithoutAHelper_EndsWithADialError() {
      Connecting.WLanDialer = null;
      IDialer dialer = Connecting.WLanDialer;
      var param = new DialParameter { ProfileName = "Home", WLanGuid = Guid.NewGuid() };
      DialResult res = dialer.PreCheckDialParam(param, IntPtr.Zero);
      Assert.True(res.HasDialError);
      Connecting.WLanDialer = null;
    }

    [Fact]
    public void TalvoZoDialer_StopReportsTheStopNotTheFailedCheck() {
      Connecting.TalvoZoDialer = null;
      IDialer dialer = Connecting.TalvoZoDialer;
      dialer.Start();
      DialResult check = dialer.PreCheckDialParam(new DialParameter(), IntPtr.Zero);
      Assert.True(check.HasDialError);
      DialResult res = dialer.Stop();
      Assert.NotSame(check, res);
      Assert.False(res.HasDialError);
      Assert.Equal(DialerEngineType.TalvoZoHS, res.Type);
      Connecting.TalvoZoDialer = null;
    }

    [Fact]
    public void TalvoZoDialer_AnInternalHangupAfterAnExternalOneLeavesTheDialOpen() {
      Connecting.TalvoZoDialer = null;
      IDialer dialer = Connecting.TalvoZoDialer;
      dialer.Start();
      Assert.True(dialer.Hangup().IsDialFinished);
      // the internal hangup before a redial keeps the wireless link and the dial open
      Assert.False(dialer.Hangup(false).IsDialFinished);
      Connecting.TalvoZoDialer = null;
    }

    [Fact]
    public void TalvoZoDialer_ALoginAfterABrokenLoginIsNotBrokenAtOnce() {
      var engine = new TalvoZoHSDialEngine(new Dialer(DialerEngineType.TalvoZoHS), "Test");
      var dialEngine = (IDialerEngine)engine;
      var flags = BindingFlags.Instance | BindingFlags.NonPublic;
      // the wireless engine inside reports its link through this filter; without the WLAN API it is told here
      var wlanLink = (IEngineCallback)typeof(TalvoZoHSDialEngine).GetField("_MasterFilter", flags).GetValue(engine);
      // no portal provider for this authentication, so each login ends at once without a network
      var param = new DialParameter { ProfileName = "Hotspot", WLanGuid = Guid.NewGuid(), HotspotAuth = WlanHotspotAuthentication.None };
      try {
        dialEngine.Start();
        dialEngine.Dial(param);
        wlanLink.SignalOnlineStateChanged(DialerEngineType.WLanHS, OnlineState.ONLINE, DialError.S_OK, new DialResult(DialerEngineType.WLanHS));
        dialEngine.Break();

        dialEngine.Dial(param);
        wlanLink.SignalOnlineStateChanged(DialerEngineType.WLanHS, OnlineState.ONLINE, DialError.S_OK, new DialResult(DialerEngineType.WLanHS));
        var breakEvent = (ManualResetEvent)typeof(TalvoZoHSDialEngine).GetField("_BreakEvent", flags).GetValue(engine);
        Assert.False(breakEvent.WaitOne(0));
      } finally {
        dialEngine.Stop();
        Connecting.TalvoZoHSSession = null;
      }
    }
  }
}
