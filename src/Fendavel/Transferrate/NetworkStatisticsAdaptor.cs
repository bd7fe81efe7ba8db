/*
 * Wraps a NetworkInterface as IGetBandwidthStatistics by reading its IPv4 byte counters on each
 * call; RateCalculator turns consecutive readings into rates. The interval is always -1 and the
 * source is always notConnected.
 */
using System.Net.NetworkInformation;
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {
  public class NetworkStatisticsAdaptor : IGetBandwidthStatistics {
    NetworkInterface _interface;

    NetworkStatisticsAdaptor(NetworkInterface inter) {
      ParameterTester.TestObjectArgumentsOnNull(inter);
      _interface = inter;       
    }   
    
    public static IGetBandwidthStatistics Create(NetworkInterface inter) {
      return new NetworkStatisticsAdaptor(inter);
    }

    #region IGetBandwidthStatistics
    /// <summary>
    /// Each call fetches a new IPv4 statistics snapshot, so sent and received values come from
    /// separate reads.
    /// </summary>
    public long GetReceivedBytes() {
      return _interface.GetIPv4Statistics().BytesReceived;
    }

    public long GetSentBytes() {
      return _interface.GetIPv4Statistics().BytesSent;
    }

    public long GetInterval() {
      return -1;
    }

    public TransferRate_Source GetTransferRate_Source() {
      return TransferRate_Source.notConnected;
    }

    // dispose not needed
    public void Dispose() {}
    #endregion

  }
}
