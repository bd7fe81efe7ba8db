using System;
using System.Collections.Generic;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using MCommon;
using Xunit;

namespace Tests.MCommon {
  /// <summary>
  /// The main program's online/offline state (ModelMain): the service reports the online state as
  /// the WAN connection object keyed "OnlineState" through the client callback; ModelMain derives the
  /// internet state from it and raises a transition event only when the state turns. One ModelMain per test
  /// process: its callback thread runs Dispatcher.Run, which Mono's WindowsBase allows on one thread only.
  /// </summary>
  public class ModelMainTests {
    /// <summary>Joins the connection signal as ModelMain.Init does once the service has registered it.</summary>
    class Model : ModelMain {
      public Model() { MISClientCBImpl.InfoCMIOB_Connection_Changed += MISClientCBImpl_InfoCMIOB_Connection_Changed; }
    }

    static CMIOB_Connection OnlineState(bool online) {
      var conn = new CMIOB_Connection(ConnectionType.WAN, "OnlineState");
      conn.ReliableINetAvailable = true;
      conn.bHttpINetAvailable = online;
      conn.isSignaled = true;
      return conn;
    }

    [Fact]
    public void InitWithoutService_IsServerFault_OnlineStateConnection_RaisesOnlyRealTransitions() {
      var model = new Model();
      // named pipes do not exist under Mono, so no service is reachable for the client here
      Assert.Equal(ClientRegisterReturn.ServerFault, model.Init(System.IO.Path.GetTempPath(), null));
      Assert.Null(model.InetAvailabilityState);

      var seen = new List<InetAvailabilityStateArgs>();
      var reports = new AutoResetEvent(false);
      model.InetAvailabilityStateChanged += (s, e) => { lock (seen) seen.Add(e); };
      model.INetAvailableStateChanged += (s, e) => reports.Set();

      var cb = (IClientInfoCallback)model.MISClientCBImpl;
      cb.InfoCMIOB_Connection(SignalTyp.New, OnlineState(true));
      Assert.True(reports.WaitOne(5000));
      cb.InfoCMIOB_Connection(SignalTyp.Update, OnlineState(true));
      Assert.True(reports.WaitOne(5000));
      cb.InfoCMIOB_Connection(SignalTyp.Update, OnlineState(false));
      Assert.True(reports.WaitOne(5000));

      // other connections and unreliable or removed online states derive nothing
      var wlan = new CMIOB_Connection(ConnectionType.WLAN, "00:11:22:33:44:55|dev");
      wlan.isSignaled = true;
      cb.InfoCMIOB_Connection(SignalTyp.Update, wlan);
      var unreliable = OnlineState(true);
      unreliable.ReliableINetAvailable = false;
      cb.InfoCMIOB_Connection(SignalTyp.Update, unreliable);
      cb.InfoCMIOB_Connection(SignalTyp.Remove, OnlineState(true));
      Assert.False(reports.WaitOne(1000));

      lock (seen) {
        Assert.Equal(2, seen.Count);
        Assert.Null(seen[0].OldState);
        Assert.True(seen[0].NewState);
        Assert.True(seen[1].OldState);
        Assert.False(seen[1].NewState);
      }
      Assert.False(model.InetAvailabilityState);
      Assert.NotNull(model.OfflineSince);
      Assert.Null(model.OnlineSince);
    }
  }
}
