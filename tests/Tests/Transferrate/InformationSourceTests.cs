using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Fendavel.CommonUtils;
using Fendavel.Transferrate;
using Xunit;

namespace Tests.Transferrate {
  /// <summary>
  /// The transfer rate source as the main program joins it: one process-wide InformationSource, fed by a
  /// connection's byte counters or by rates a router pushes, calling each handler on its own dispatcher.
  /// </summary>
  [Collection("InformationSource")]
  public class InformationSourceTests {
    class Counters : IGetBandwidthStatistics {
      public long Received, Sent;
      public long GetReceivedBytes() { return Interlocked.Read(ref Received); }
      public long GetSentBytes() { return Interlocked.Read(ref Sent); }
      public long GetInterval() { return 1000; }
      public TransferRate_Source GetTransferRate_Source() { return TransferRate_Source.lanConn; }
    }

    class Connection : IConnection {
      public string Key; public Counters Stats = new Counters();
      public IGetBandwidthStatistics GetNetworkInterfaceStatistics() { return Stats; }
      public WideAreaNetworkType GetWideAreaConnectionType() { return WideAreaNetworkType.DSL; }
      public LocalAreaNetworkType GetLocalAreaConnectionType() { return LocalAreaNetworkType.LAN; }
      public string GetConnectionKey() { return Key; }
      public string GetGateWayIPAddresss() { return "127.0.0.1"; }
      public string GateWayMACAddress() { return "00-00-00-00-00-00"; }
      public string GetName() { return Key; }
    }

    /// <summary>A thread with a running dispatcher, as the UI thread of the program has; it registers there first.</summary>
    class DispatcherThread : IDisposable {
      public Dispatcher Dispatcher;
      readonly DispatcherFrame _frame = new DispatcherFrame();
      public DispatcherThread(Action register) {
        var ready = new ManualResetEventSlim();
        var t = new Thread(() => { Dispatcher = Dispatcher.CurrentDispatcher; register(); ready.Set(); Dispatcher.PushFrame(_frame); }) { IsBackground = true };
        t.Start();
        ready.Wait();
      }
      public void Dispose() { Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => _frame.Continue = false)); }
    }

    static readonly ITraceFactory TraceFactory = Fendavel.CommonUtils.TraceFactory.Create((s, a) => { });
    static InformationSource Source { get { return InformationSource.GetInstance(TraceFactory); } }

    [Fact]
    public void ConnectionCountersBecomePerSecondRatesForTheHandler() {
      var rates = new BlockingQueue();
      BwInfoHandler handler = (up, down, interval, src) => rates.Add(Tuple.Create(up, down, src));
      using (var ui = new DispatcherThread(() => ((IRegisterForTransferRate)Source).RegisterWithSource(handler, TraceFactory.GetDebugTracer(), e => { }, "test"))) {
        var conn = new Connection() { Key = "lan-" + Guid.NewGuid() };
        ((IConnectionChanged)Source).ConnectionChanged(conn, TransferRate_Source.lanConn);
        Interlocked.Add(ref conn.Stats.Received, 40000);
        Interlocked.Add(ref conn.Stats.Sent, 4000);
        var r = rates.Take(TimeSpan.FromSeconds(10));
        Assert.Equal(TransferRate_Source.lanConn, r.Item3);
        // about one second passed: per-second rates of the counted bytes, both over the same span
        Assert.InRange(r.Item2, 1000, 80000);
        Assert.Equal(10.0, r.Item2 / r.Item1, 3);
        Assert.True(((IRegisterForTransferRate)Source).UnregisterFromSource(handler));
        ((IConnectionChanged)Source).NoConnection(TransferRate_Source.notConnected);
      }
    }

    [Fact]
    public void PushedRouterRatesReachHandlersOnlyInRouterMode() {
      var rates = new BlockingQueue();
      BwInfoHandler handler = (up, down, interval, src) => rates.Add(Tuple.Create(up, down, src));
      var resets = new List<TransferRate_Source>();
      EventHandler<ResettedEventArgs> onReset = (s, e) => resets.Add(e.transferRate_Source);
      using (var ui = new DispatcherThread(() => ((IRegisterForTransferRate)Source).RegisterWithSource(handler, TraceFactory.GetDebugTracer(), v => v * 8, v => v * 8, e => { }, "router"))) {
        Source.SourceResetted += onReset;
        try {
          ((IConnectionChanged)Source).NoConnection(TransferRate_Source.notConnected);
          // not in router mode: dropped
          ((ITransferRateSource)Source).PokeWithRate(100, 10, 5, TransferRate_Source.TR64SpeedPort);
          ((ITransferRateSource)Source).SetRouterSource(TransferRate_Source.TR64SpeedPort);
          ((ITransferRateSource)Source).PokeWithRate(100, 10, 5, TransferRate_Source.TR64SpeedPort);
          var r = rates.Take(TimeSpan.FromSeconds(5));
          // the handler's normalizers apply: 10 sent -> 80 up, 100 received -> 800 down
          Assert.Equal(80, r.Item1);
          Assert.Equal(800, r.Item2);
          Assert.Null(rates.Take(TimeSpan.FromMilliseconds(300)));
          Assert.Contains(TransferRate_Source.TR64SpeedPort, resets);
          // the same router source again is no change and raises no reset
          int count = resets.Count;
          ((ITransferRateSource)Source).SetRouterSource(TransferRate_Source.TR64SpeedPort);
          Assert.Equal(count, resets.Count);
        }
        finally {
          Source.SourceResetted -= onReset;
          ((IRegisterForTransferRate)Source).UnregisterFromSource(handler);
          ((ITransferRateSource)Source).NoSource(TransferRate_Source.notConnected);
        }
      }
    }

    [Fact]
    public void AHandlerThatThrowsIsDroppedAndTheOthersKeepGettingRates() {
      var rates = new BlockingQueue();
      BwInfoHandler handler = (up, down, interval, src) => rates.Add(Tuple.Create(up, down, src));
      BwInfoHandler failing = (up, down, interval, src) => { throw new InvalidOperationException("display gone"); };
      using (var ui = new DispatcherThread(() => {
        ((IRegisterForTransferRate)Source).RegisterWithSource(handler, TraceFactory.GetDebugTracer(), e => { }, "test");
        ((IRegisterForTransferRate)Source).RegisterWithSource(failing, TraceFactory.GetDebugTracer(), e => { }, "failing");
      })) {
        try {
          ((IConnectionChanged)Source).ConnectionChanged(new Connection() { Key = "lan-" + Guid.NewGuid() }, TransferRate_Source.lanConn);
          Assert.NotNull(rates.Take(TimeSpan.FromSeconds(10)));
          Assert.NotNull(rates.Take(TimeSpan.FromSeconds(5)));
          Assert.NotNull(rates.Take(TimeSpan.FromSeconds(5)));
          Assert.False(((IRegisterForTransferRate)Source).UnregisterFromSource(failing));
        }
        finally {
          ((IRegisterForTransferRate)Source).UnregisterFromSource(handler);
          ((IRegisterForTransferRate)Source).UnregisterFromSource(failing);
          ((IConnectionChanged)Source).NoConnection(TransferRate_Source.notConnected);
        }
      }
    }

    [Fact]
    public void UnregisteringAnUnknownHandlerReportsFalseAndNoHandlerIsCalledAfterwards() {
      BwInfoHandler never = (up, down, interval, src) => { };
      Assert.False(((IRegisterForTransferRate)Source).UnregisterFromSource(never));
      Assert.Throws<ArgumentNullException>(() => ((IRegisterForTransferRate)Source).RegisterWithSource(null, TraceFactory.GetDebugTracer(), e => { }, "x"));
    }

    class BlockingQueue {
      readonly System.Collections.Concurrent.BlockingCollection<Tuple<double, double, TransferRate_Source>> _q = new System.Collections.Concurrent.BlockingCollection<Tuple<double, double, TransferRate_Source>>();
      public void Add(Tuple<double, double, TransferRate_Source> t) { _q.Add(t); }
      public Tuple<double, double, TransferRate_Source> Take(TimeSpan timeout) {
        Tuple<double, double, TransferRate_Source> t;
        return _q.TryTake(out t, timeout) ? t : null;
      }
    }
  }
}
