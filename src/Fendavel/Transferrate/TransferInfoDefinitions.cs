/*
 * Defines network-type enums and the counter interface that RateCalculator reads; it differences
 * the byte counts and copies the interval and source.
 */
using System.Net.NetworkInformation;
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {
  public enum WideAreaNetworkType { Undefined, HOTSPOT, DSL, ISDN_Analog, Mobile };
  public enum LocalAreaNetworkType { Undefined, LAN, WLAN, HOMEPLUG };
  
  public interface IGetBandwidthStatistics {
    long GetReceivedBytes();
    long GetSentBytes();
    long GetInterval();
    TransferRate_Source GetTransferRate_Source(); // to get that information for the NoInformationSource
  }
}
