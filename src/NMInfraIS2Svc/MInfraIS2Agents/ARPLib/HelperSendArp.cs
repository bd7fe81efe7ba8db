/*
 * Sends ARP requests through iphlpapi's SendARP and returns the answering MAC address, with
 * optional source-adapter selection and the raw result code. Each public and internal entry point
 * funnels into SendArpRequestWithError, which converts the addresses, calls the native function
 * and wraps unexpected exceptions. The remaining helpers turn the Win32 result codes SendARP can
 * return into resource messages or yes/no checks.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;


namespace MInfraIS2Agents.ARPLib {
  public static class HelperSendArp {

    [DllImport("iphlpapi.dll", ExactSpelling = true)]
    private static extern int SendARP(int dest, int host, [Out] byte[] macAddress, ref int length);

    internal static MACAddress SendArpRequest(IPAddress targetIp, IPAddress adapterIp) {
      MACAddress retMACAddress;
      SendArpRequestWithError(targetIp, adapterIp, out retMACAddress);
      return retMACAddress;
    }

    /// <summary>
    /// Same as SendArpRequest, but it also hands the native result code back to the caller.
    /// </summary>
    public static MACAddress SendSingleArpRequestSource(IPAddress TargetIP, IPAddress AdapterIP, out int errorCode) {
      MACAddress retMACAddress;
      var err = SendArpRequestWithError(TargetIP, AdapterIP, out retMACAddress);

      errorCode = err;
      return retMACAddress;
    }

    /// <summary>
    /// The result code is dropped and no source adapter is passed, so the returned MAC is the only
    /// sign of the outcome.
    /// </summary>
    public static MACAddress SendSingleArpRequest(IPAddress TargetIP) {
      MACAddress retMACAddress;
      var err = SendArpRequestWithError(TargetIP, null, out retMACAddress);

      return retMACAddress;
    }

    internal static int SendArpRequestWithError(IPAddress targetIp, IPAddress adapterIp, out MACAddress MACAddress_) {
      // SendARP takes a 6-byte buffer and its length, and may update the length on return.
      var macAddr = new byte[6];
      var macAddrLen = macAddr.Length;
      var SendArpResult = -1;
      // Zero as the source address leaves the choice of interface to the system when no adapter is
      // given.
      var srcIpAddress_ = 0;

      if (adapterIp != null) {
        srcIpAddress_ = HelperIPSubnet.IPAddressToInt(adapterIp);
      }

      var destIpAddress_ = HelperIPSubnet.IPAddressToInt(targetIp);

      try {
        SendArpResult = SendARP(destIpAddress_, srcIpAddress_, macAddr, ref macAddrLen);
      } catch (ThreadAbortException) {
        throw;
      } catch (Exception e) {
        OutputHelper.WriteLine(ArpAgents.EmbeddedResources.bh(529) + e);
        throw new Win32Exception(e.Message);
      }

      // MAC is filled only on a zero result; on any error the caller gets a MACAddress whose MAC
      // property was not set here.
      MACAddress_ = new MACAddress();
      if (SendArpResult == 0) {
        MACAddress_.MAC = macAddr;
      }
      
      return SendArpResult;
    }

    /// <summary>
    /// NO_ERROR maps to an empty string; any code not listed falls through to the generic resource
    /// message.
    /// </summary>
    internal static string GetErrorMessage(int hr2) {
      var message_ = string.Empty;

      switch (hr2) {
        case 0x00000000: // NO_ERROR
          message_ = string.Empty;
          break;
        case 0x000006F8: // ERROR_INVALID_USER_BUFFER
          message_ = ArpAgents.EmbeddedResources.bh(650);
          break;
        case 0x00000490: // ERROR_NOT_FOUND
          message_ = ArpAgents.EmbeddedResources.bh(781); 
          break;
        case 0x0000001F: // ERROR_GEN_FAILURE 
          message_ = ArpAgents.EmbeddedResources.bh(568); 
          break;
        case 0x00000043: // ERROR_BAD_NET_NAME 
          message_ = ArpAgents.EmbeddedResources.bh(701);
          break;
        case 0x00000057: // ERROR_INVALID_PARAMETER 
          message_ = ArpAgents.EmbeddedResources.bh(603);
          break;
        case 0x0000006F: // ERROR_BUFFER_OVERFLOW
          message_ = ArpAgents.EmbeddedResources.bh(738);
          break;
        default:
          message_ = ArpAgents.EmbeddedResources.bh(812); // unknown status response
          break;
      }
      return message_;
    }

    internal static bool IsGeneralFailure(int hr) {
      var ret_ = false;

      if (hr == 0x0000001F) { // ERROR_GEN_FAILURE
        ret_ = true;
      }

      return ret_;
    }

    internal static bool IsBadNetworkName(int hr) {
      var ret_ = false;

      if (hr == 0x00000043) { // ERROR_BAD_NET_NAME
        ret_ = true;
      }

      return ret_;
    }
  }
} // NAMESPACE
