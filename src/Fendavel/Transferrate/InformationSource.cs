/*
 * A singleton that takes connection and router updates and delivers transfer rates to registered
 * handlers on each handler's own dispatcher. In connection mode (lanConn, wlanConn, otheConn), a
 * one-second Threading.Timer calls UpdateBandwidthInfo, which asks the current RateCalculator for
 * rates from the connection's byte counters. In router mode (TR64SpeedPort, TR64Fritz), the timer
 * is gone and PokeWithRate forwards the supplied rates unchanged. Each accepted change of source
 * or connection raises SourceResetted so listeners can clear old values. The static _lock, also
 * used for singleton creation, serializes handler list changes, connection switches and pokes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {
  /// <summary>
  /// Tells SourceResetted listeners which source the reset belongs to.
  /// </summary>
  public class ResettedEventArgs : EventArgs {
    public TransferRate_Source transferRate_Source;

    public ResettedEventArgs(TransferRate_Source s) {
      transferRate_Source = s;
    }
  }

  /// <summary>   
  /// The transfer rates in byte/s
  /// </summary>
  public class TransferRate {
    public readonly double Up;
    public readonly double Down;
    public readonly long Interval;
    public readonly TransferRate_Source TransferRate_Source;

    public TransferRate(double up, double down, long interval, TransferRate_Source transferRate_Source) {
      Up = up;
      Down = down;
      Interval = interval;
      TransferRate_Source = transferRate_Source;
    }
  }
 
  public class InformationSource : IConnectionChanged, ITransferRateSource, IRegisterForTransferRate {
    /// <summary>
    /// Timer due time and period in milliseconds: 1 * 1000 = 1000, so the first rate arrives one
    /// second after a connection change and then once per second.
    /// </summary>
    static int PerformanceTimerInterval = 1 * 1000;
    static object _lock = new object();
    static InformationSource _instance = null;

    /// <summary>
    /// One registration; the dispatcher captured at registration time is the thread every rate
    /// update for this handler is delivered on.
    /// </summary>
    internal class HandlerCapsule {
      public string Name;
      public Dispatcher dispatcher;
      public BwInfoHandler callback;
      public ITrace tracer;
      public Normalizer uploadNormalizer;
      public Normalizer downloadNormalizer;
      public ErrorDelegate onError;
    }

    DoWithLambdaCatch __traceCatcher;
    ITraceFactory _tFactory;
    ITrace _tracer;
    
    IGetBandwidthStatistics _currentStatistics;
    RateCalculator _currentCalc;

    Timer _repeatedTimer = null;

    string _currentConnectionKey = null;
    TransferRate_Source _currentTransferRate_Source;

    /// <summary>
    /// Replaced by SetPokingSource and zeroed by ResetPokingSource.
    /// </summary>
    ToBePokedBandwidthSource _pokingStatisticsSource = new ToBePokedBandwidthSource();
    List<HandlerCapsule> _handlers = new List<HandlerCapsule>();

    /// <summary>
    /// Returns whatever the last Poke stored; before any Poke, the counters are 0 and the source is
    /// notConnected, the enum's default value.
    /// </summary>
    class ToBePokedBandwidthSource : IGetBandwidthStatistics {
      long _receivedBytes;
      long _sentBytes;
      long _interval;
      TransferRate_Source _transferRate_Source;
      object _lock = new object();

      public void Poke(long received, long sent, long interval, TransferRate_Source transferRate_Source) {
        _receivedBytes = received;
        _sentBytes = sent;
        _interval = interval;
        _transferRate_Source = transferRate_Source;
      }

      public long GetReceivedBytes() {
        return _receivedBytes;
      }

      public long GetSentBytes() {
        return _sentBytes;
      }

      public long GetInterval() {
        return _interval;
      }

      public TransferRate_Source GetTransferRate_Source() {
        return _transferRate_Source;
      }

      public void Dispose() {
      }
    }

    InformationSource(ITraceFactory tFactory) {
      ParameterTester.TestObjectArgumentsOnNull(tFactory);
      _tFactory = tFactory;
      _tracer = tFactory.GetDebugTracer();
      __traceCatcher = LambdaCatchCreator.CreateTraceCatcher(tFactory.GetDebugTracer());
    }

    #region singleton
    /// <summary>
    /// Only the first caller's tFactory is used; later calls return the existing instance and
    /// ignore their argument.
    /// </summary>
    public static InformationSource GetInstance(ITraceFactory tFactory) {
      lock (_lock) {
        if (_instance != null) {
          return _instance;
        }
        _instance = new InformationSource(tFactory);
        return _instance;
      }
    }
    #endregion singleton
    
    #region dtor
    /// <summary>
    /// The finalizer drops all registrations and disposes the timer.
    /// </summary>
    ~InformationSource() {
      UnregisterAllHandlers();
      RemoveTimer();
    }
    #endregion

    void RemoveTimer() {
      lock (_lock) {
        if (_repeatedTimer != null) {
          _repeatedTimer.Dispose();
        }
      }
    }

    /// <summary>
    /// Passes values through unchanged; used as both normalizers by the short RegisterWithSource
    /// overload.
    /// </summary>
    public static Normalizer Identity() {
      return x => x;
    }

    #region IRegisterForTransferRate
    void IRegisterForTransferRate.RegisterWithSource(BwInfoHandler handler, ITrace tracer, ErrorDelegate onError, string Name) {
      ((IRegisterForTransferRate)this).RegisterWithSource(handler, tracer, Identity(), Identity(), onError, Name);
    }

    /// <summary>
    /// Every argument except Name must be non-null, and Name must also be non-empty.
    /// </summary>
    void IRegisterForTransferRate.RegisterWithSource(BwInfoHandler handler, ITrace tracer, Normalizer uploadNormalizer, Normalizer downloadNormalizer, ErrorDelegate onError, string Name) {
      ParameterTester.TestObjectArgumentsOnNull(handler, tracer, uploadNormalizer, downloadNormalizer, onError);
      ParameterTester.TestStringArgumentsOnNullOrEmpty(Name);

      RegisterHandler(handler, tracer, uploadNormalizer, downloadNormalizer, onError, Name);
    }

    bool IRegisterForTransferRate.UnregisterFromSource(BwInfoHandler handler) {
      ParameterTester.TestObjectArgumentsOnNull(handler);
      return UnregisterHandler(handler);
    }
    #endregion


    #region handler (un)registration / invocation
    void UnregisterAllHandlers() {
      lock (_lock) {
        _handlers.RemoveAll(h => true);
      }
    }

    /// <summary>
    /// Compares callbacks by delegate equality and removes every match; returns true if at least
    /// one capsule was removed.
    /// </summary>
    bool UnregisterHandler(BwInfoHandler newHandler) {
      lock (_lock) {
        return _handlers.RemoveAll(h => {
          if (h.callback == newHandler) {
            return true;
          }
          return false;
        }) > 0;
      }      
    }

    /// <summary>
    /// A callback that is already registered is ignored, so its first tracer, normalizers and
    /// dispatcher stay in effect. Dispatcher.CurrentDispatcher belongs to the calling thread, so
    /// registering from a UI thread makes callbacks run there.
    /// </summary>
    void RegisterHandler(BwInfoHandler newHandler, ITrace tracer, Normalizer uploadNormalizer, Normalizer downloadNormalizer, ErrorDelegate onError, string name) {
      lock (_lock) {
        foreach (var h in _handlers) {
          if (h.callback == newHandler) {
            return;
          }
        }
        _handlers.Add( new HandlerCapsule() {  
          callback = newHandler,
          tracer = tracer,
          uploadNormalizer = uploadNormalizer,
          downloadNormalizer = downloadNormalizer,
          dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher,
          onError = onError,
          Name = name
        });
      }
    }

    /// <summary>
    /// Copies the list under the lock so registrations made on other threads cannot change the
    /// collection while it is being iterated.
    /// </summary>
    void CallHandlers(RateCalculator.Rates rates) {
      List<HandlerCapsule> handlers = null;
      lock (_lock) {
         handlers = new List<HandlerCapsule>(_handlers);
      }
      foreach (var handlerCapsule in handlers) {
        // Only the queuing through BeginInvoke is wrapped by the trace catcher; the callback runs
        // later on the handler's dispatcher, inside its own try/catch.
        __traceCatcher.Invoke(() => handlerCapsule.dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<HandlerCapsule>(h => {
          try {
            // Upload comes from SentRate and download from ReceivedRate, each passed through its
            // normalizer; for example, a normalizer x => x / 1024 turns 2048 B/s into 2.
            h.callback(h.uploadNormalizer(rates.SentRate), h.downloadNormalizer(rates.ReceivedRate), rates.Interval, rates.TransferRate_Source);
          }
          catch (Exception e) { // unregister the handler this time so nothing else happens          
            _tracer.Writeline("Exception while executing handler: {0}", h.Name);
            _tracer.TraceException(e);

            if (h != null && h.onError != null) {
              h.onError(e);
            }
            // Removes only the failing handler, so the other handlers keep receiving updates.
            UnregisterHandler(h.callback);
          }
        }), handlerCapsule));
      }
    }
    #endregion

    #region IConnectionChanged
    /// <summary>
    /// Ignores the call when both the key and the source match the current ones. Otherwise it
    /// records the source, raises the reset, creates a new calculator on the new statistics and
    /// replaces the timer. SourceResetted subscribers run here while _lock is held.
    /// </summary>
    void IConnectionChanged.ConnectionChanged(IConnection newConnection, TransferRate_Source transferRate_Source) {
      lock (_lock) {
        if (_currentConnectionKey != null && _currentConnectionKey.Equals(newConnection.GetConnectionKey()) && _currentTransferRate_Source == transferRate_Source) {
          _tracer.Writeline(" Info: \n\t\t ConnectionChanged. NOT REALLY new/old {0}, Source: {1}",newConnection.GetConnectionKey(), transferRate_Source);
          return;
        }
        _tracer.Writeline(" Info: \n\t\t ConnectionChanged. new {0}, Source: {1}",
                          newConnection.GetConnectionKey(), transferRate_Source);
        _currentTransferRate_Source = transferRate_Source;
        ///// raise for resetting
        RaiseSourceResetted(transferRate_Source);

        _currentStatistics = newConnection.GetNetworkInterfaceStatistics();

        // The RateCalculator constructor takes a first reading as its baseline, so the first tick
        // reports traffic since this point rather than the whole counter.
        _currentCalc = RateCalculator.Create(_tFactory, _currentStatistics);
        _currentConnectionKey = newConnection.GetConnectionKey();

        // Disposing the previous timer keeps only one timer ticking against _currentCalc.
        if (_repeatedTimer != null) {
          _repeatedTimer.Dispose();
        }

        // Timer callbacks run on thread-pool threads, not on a handler's dispatcher.
        _repeatedTimer = new Timer(UpdateBandwidthInfo, null, PerformanceTimerInterval, PerformanceTimerInterval);
      }
    }

    /// <summary>
    /// Does nothing if the current source is already notConnected, so repeated calls raise one
    /// reset. Clearing the key lets a later ConnectionChanged with the same key through. This
    /// method does not take _lock.
    /// </summary>
    void IConnectionChanged.NoConnection(TransferRate_Source transferRate_Source) {
      _tracer.Writeline(" Info: \n\t\t TransferRateSource.NoConnection() -> RemoveTimer, RaiseSourceResetted ");
      if (IsNotConnectedMode()) return;

      _currentTransferRate_Source = transferRate_Source;
      _currentConnectionKey = null;
      RemoveTimer();
      ////// raise for resetting
      RaiseSourceResetted(transferRate_Source);
    }
    #endregion

    #region ITransferRateSource
    /// <summary>
    /// Behaves the same as NoConnection.
    /// </summary>
    void ITransferRateSource.NoSource(TransferRate_Source transferRate_Source) {
      _tracer.Writeline(" Info: \n\t\t TransferRateSource.NoSource() -> RemoveTimer, RaiseSourceResetted ");
      if (IsNotConnectedMode()) return;

      _currentTransferRate_Source = transferRate_Source;
      _currentConnectionKey = null;
      RemoveTimer();
      ////// raise for resetting
      RaiseSourceResetted(transferRate_Source);
    }
    #endregion
    #region bandwidth information generation 
    /// <summary>
    /// Timer callback. Rates are computed only in connection mode, so in router or notConnected
    /// mode the ticks do nothing. Exceptions are traced, and a failure while tracing is swallowed
    /// so the timer thread keeps running.
    /// </summary>
    void UpdateBandwidthInfo(object o) {
      try {
        if (IsConnectionDataMode()) {
          CallHandlers(_currentCalc.CalculateRates());
        }
      }
      catch (Exception e) {
        try {
          _tFactory.GetDebugTracer().TraceException(e);
        }
        catch (Exception) { }
      }
    }
    #endregion

    /// <summary>
    /// Acts only when the source actually changes: it raises the reset first, then switches to the
    /// poking calculator. It does not check that the new source is a router value.
    /// </summary>
    void ITransferRateSource.SetRouterSource(TransferRate_Source transferRate_Source) {
      _tracer.Writeline(" Info: \n\t\t SetRouterSource. {0}", transferRate_Source);
      if (_currentTransferRate_Source != transferRate_Source) {
        _currentTransferRate_Source = transferRate_Source;
        RaiseSourceResetted(transferRate_Source);
        SetPokingSource(); 
      }
    }

    /// <summary>
    /// Disposes the timer without starting a new one, so UpdateBandwidthInfo stops and rates arrive
    /// only through PokeWithRate. The "poking" key makes a later ConnectionChanged with a real key
    /// count as new.
    /// </summary>
    void SetPokingSource() {
      _tracer.Writeline(" Info: \n\t\t SetPokingSource.");
      /* Router is not poked but asked every x seconds, use tansferRate_Source poking mechanism instead */
      lock (_lock) {
        _pokingStatisticsSource = new ToBePokedBandwidthSource();
        _currentCalc = RateCalculator.Create(_tFactory, _pokingStatisticsSource);
        _currentConnectionKey = "poking";
        if (_repeatedTimer != null) {
          _repeatedTimer.Dispose();
        }
      }
    }

    /// <summary>
    /// SOURCE_SPEEDPORT_WIFI matches neither this check nor IsRouterMode, so in that source no
    /// rates are delivered.
    /// </summary>
    bool IsConnectionDataMode() {
      return _currentTransferRate_Source == TransferRate_Source.lanConn ||
             _currentTransferRate_Source == TransferRate_Source.wlanConn ||
             _currentTransferRate_Source == TransferRate_Source.otheConn;
    }

    bool IsNotConnectedMode() {
      return _currentTransferRate_Source == TransferRate_Source.notConnected;
    }

    bool IsRouterMode() {
      return _currentTransferRate_Source == TransferRate_Source.TR64SpeedPort || _currentTransferRate_Source == TransferRate_Source.TR64Fritz;
    }
    /// <summary>
    /// Rates are delivered only while the current source is a router value; the transferRate_Source
    /// argument is not compared to it and is passed on to handlers. Handlers get sentRate as upload
    /// and receivedRate as download.
    /// </summary>
    void ITransferRateSource.PokeWithRate(double receivedRate, double sentRate, long interval, TransferRate_Source transferRate_Source) {
      lock(_lock) {
        try {
          if (IsRouterMode()) {  // only accept from given source...
            CallHandlers(new RateCalculator.Rates() { ReceivedRate = receivedRate, SentRate = sentRate, Interval = interval, TransferRate_Source = transferRate_Source});          
          }
        }
        catch (Exception e) {
          try {
            _tFactory.GetDebugTracer().TraceException(e);
          }
          catch (Exception) { }
        }
      }
    }

    
    /// <summary>
    /// Sets the poking counters to zero with interval -1 and notConnected, then raises a reset for
    /// the current source without changing it.
    /// </summary>
    public void ResetPokingSource() {
      _tracer.Writeline(" Info: \n\t\t ResetPokingSource  -> reset.");
      if (_pokingStatisticsSource != null) {
        _pokingStatisticsSource.Poke(0, 0, -1, TransferRate_Source.notConnected);
      }
      RaiseSourceResetted(_currentTransferRate_Source);
    }
    
    
    #region events
    public event EventHandler<ResettedEventArgs> SourceResetted;

    /// <summary>
    /// Subscribers run synchronously on the caller's thread.
    /// </summary>
    void RaiseSourceResetted(TransferRate_Source s) {
      if (SourceResetted == null) return;
      SourceResetted(this, new ResettedEventArgs(s));
    }
    #endregion
    

  }

}
