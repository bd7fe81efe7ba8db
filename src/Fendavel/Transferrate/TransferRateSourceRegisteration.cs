using System;
using System.Collections.Generic;
using Fendavel.CommonUtils;

// some clients are interested in received and sent information and hat to define something about the connection...
// source is specifying where the information comes from: by connection or by third party...
// I do not have a possibility to distinguish them...
// the source should be specifiable.
// but different sources could be allocated: that is a problem? who subscribes to which...
//      Can only say which part of the source I am interested in, beside the plattform then we regard the delegates to call,
//      something like lan, wlan, TR-64, ... 3G, 4G, 5G ... framentishes with subscriptions
//          -> CSE: connection source event / Connection event
//          -> TR64: TR64 information event
//          -> TRS: transferrate source

namespace Fendavel.Transferrate {
  /// <summary>
  /// upload and download are in bytes per second, after the handler's normalizer.
  /// </summary>
  public delegate void BwInfoHandler(double upload, double download, long interval, TransferRate_Source source);
  public delegate void ErrorDelegate(Exception e);
  public delegate double Normalizer(double value);

  /// <summary>
  /// lanConn, wlanConn and otheConn are read from interface counters; the TR64 values are router
  /// sources that push rates.
  /// </summary>
  public enum TransferRate_Source { notConnected, lanConn, wlanConn, otheConn, TR64SpeedPort, TR64Fritz, SOURCE_SPEEDPORT_WIFI};

  public interface IConnection {
    IGetBandwidthStatistics GetNetworkInterfaceStatistics(); 
    WideAreaNetworkType GetWideAreaConnectionType();
    LocalAreaNetworkType GetLocalAreaConnectionType();
    /// <summary>
    /// Two connections with equal keys count as the same connection for change detection.
    /// </summary>
    string GetConnectionKey();
    string GetGateWayIPAddresss();
    string GateWayMACAddress();
    string GetName();
  }
  /// <summary>
  /// Notified when the active network connection changes or disappears.
  /// </summary>
  public interface IConnectionChanged { // an interface if one want to subscribe InformationSource on it
    void ConnectionChanged(IConnection newConnection, TransferRate_Source transferRate_Source);
    void NoConnection(TransferRate_Source transferRate_Source);
  }

  public interface IRegisterForTransferRate {
    void RegisterWithSource(BwInfoHandler handler, ITrace tracer, ErrorDelegate onError, string Name);
    /// <summary>
    /// The normalizers let a handler rescale rates, e.g. to other units, before its callback sees
    /// them.
    /// </summary>
    void RegisterWithSource(BwInfoHandler handler, ITrace tracer, Normalizer uploadNormalizer, Normalizer downloadNormalizer, ErrorDelegate onError, string Name);
    /// <summary>
    /// Returns true only if the handler was registered.
    /// </summary>
    bool UnregisterFromSource(BwInfoHandler handler);
    event EventHandler<ResettedEventArgs> SourceResetted;
  }

  public interface IRegisterForTransferRateWithCache : IRegisterForTransferRate {
    void ReplayCacheEntriesOnHandler(BwInfoHandler handler);
    void ClearCache();
    List<TransferRate> GetCachedRates();
  }

  /// <summary>
  /// Entry points for sources outside the machine, such as a router pushing rates.
  /// </summary>
  public interface ITransferRateSource { // an interface if one want to subscribe InformationSource on it
    void PokeWithRate(double receivedRate, double sentRate, long interval, TransferRate_Source transferRate_Source);
    void NoSource(TransferRate_Source transferRate_Source);
    void SetRouterSource(TransferRate_Source transferRate_Source);
  }
}
