using System;
using System.Net;


namespace MInfraIS2Agents.ARPLib {
  /// <summary>
  /// Does IPv4 subnet arithmetic and round-robin iteration over a host range. Addresses are handled
  /// as uints whose most significant byte is the first octet, so numeric order matches dotted
  /// order.
  /// </summary>
  public sealed class HelperIPSubnet {
    protected IPAddress m_IterateCurrentIP;
    protected IPAddress m_IterateHighestIP;
    protected IPAddress m_IterateLowestIP;
    protected IPAddress m_SubnetMask;
    protected IPAddress m_IP;
    protected IPAddress m_Broadcast;
    protected IPAddress m_Network;
    protected Int32 m_Prefix;
    protected IPAddress m_HostMin;
    protected IPAddress m_HostMax;


    public HelperIPSubnet(IPAddress ip, IPAddress subnetmask) {
      m_SubnetMask = subnetmask;
      m_IP = ip;

      // Order matters here. m_Network and m_Broadcast must be set before HostMin and HostMax are
      // computed, because GetNextHostIp and GetPreviousHostIp read Network and compare against
      // m_Broadcast.
      var netNetOrd = GetNetworkNetworkOrder(ip, subnetmask);
      var prefix = GetPrefix(subnetmask); // 255.255.240.0 -> 20
      // For prefix 20 the wildcard is 2^12 - 1 = 4095 (0x00000FFF), the host part of the address.
      var wildcard = GetWildcard(prefix); // 20 -> 4095
      var broadcast = GetBroadcast(netNetOrd, wildcard); // network | wildcard

      m_Network = UIntNetworkOrder2IP(netNetOrd);
      m_Prefix = prefix;
      m_Broadcast = UIntNetworkOrder2IP(broadcast);

      m_HostMin = GetNextHostIp(Network);
      m_HostMax = GetPreviousHostIp(Broadcast);
      
      // By default the iteration covers the whole usable host range. The IterateSet* methods can
      // narrow it afterwards.
      m_IterateHighestIP = m_HostMax;
      m_IterateCurrentIP = m_HostMin;
      m_IterateLowestIP = m_HostMin;
    }

    internal IPAddress SubnetMask { get { return m_SubnetMask; } }

    internal IPAddress IP { get { return m_IP; } }

    internal IPAddress Broadcast { get { return m_Broadcast; } }

    internal IPAddress Network { get { return m_Network; } }

    internal Int32 Prefix { get { return m_Prefix; } }

    public IPAddress HostMin {
      get { return m_HostMin; }
    }

    public IPAddress HostMax {
      get { return m_HostMax; }
    }

    protected uint GetBroadcast(uint networkNetworkOrder, uint wildcardNetworkOrder) {
      return networkNetworkOrder | wildcardNetworkOrder;
    }

    protected uint GetWildcard(int prefix) {
      var revPrefix = 32 - prefix;
      return (uint)Math.Pow(2, revPrefix) - 1;
    }

    protected uint GetNetworkNetworkOrder(IPAddress ip, IPAddress sub) {
      var ipB = IPAddressToUInt(ip);
      var subB = IPAddressToUInt(sub);

      return (ipB & subB);
    }

    protected int GetPrefix(IPAddress sub) {
      var subB = IPAddressToUInt(sub);
      // A zero mask has no set bit, so the shift loop below would never end. It is handled up
      // front.
      if (subB == 0) return 0;

      var i = 0;
      while ((subB & 1) != 1) {
        i++;
        subB >>= 1;
      }

      return 32 - i;
    }

    /// <summary> Iteration through IP range is still not finished </summary>
    /// <returns> true: range still iteration in progress false: iterations done </returns>
    protected bool IterateStillInRange(IPAddress ip) {
      var ipB = IPAddressToUInt(ip);
      var highest = IPAddressToUInt(m_IterateHighestIP);
      var lowest = IPAddressToUInt(m_IterateLowestIP);

      // Both bounds are inclusive.
      if (ipB <= highest && ipB >= lowest) {
        return true;
      }

      return false;
    }

    internal IPAddress MoveToNextIp() {
      var newIP = GetNextHostIp(m_IterateCurrentIP);

      // When the step leaves the range, iteration wraps to the lowest address. Callers therefore
      // never see an end marker and must detect the wrap themselves.
      if (!IterateStillInRange(newIP)) {
        newIP = m_IterateLowestIP;
      }
      
      m_IterateCurrentIP = newIP;
      return newIP;
    }

    /// <summary> Iteration through IP range,  getting current what has been iterated </summary>
    internal IPAddress GetCurrentIp() {
      return m_IterateCurrentIP;
    }

    /// <summary> Iteration through IP range,  resetting iteration </summary>
    internal void ResetIteration() {
      m_IterateCurrentIP = m_IterateLowestIP;
    }

    /// <summary> Set current IP for iteration to given IP </summary>
    public void IterateSetStartIP(IPAddress ip) {
      m_IterateCurrentIP = ip;
    }

    /// <summary> Set the lowest IP for the iteration </summary>
    public void IterateSetLowestIP(IPAddress ip) {
      m_IterateLowestIP = ip;
    }

    /// <summary> Set the highest IP for the iteration </summary>
    public void IterateSetHighestIP(IPAddress ip) {
      m_IterateHighestIP = ip;
    }

    /// <summary> Get the count of all IP's in the iteration range </summary>
    public Int32 IterateGetIpCount() {
      // The count starts at 1 for the lowest address. Each further step is counted until the wrap
      // returns to the lowest. A one-address range yields 1.
      var ipCount = 1; // for current iteration which is the highest iteration
      // A copy is taken through Parse because the walk below overwrites m_IterateCurrentIP.
      var currIP = IPAddress.Parse(m_IterateCurrentIP.ToString());

      ResetIteration(); // reset also current iteration to lowest

      // This loop terminates only if the lowest address is reachable again. That requires lowest
      // <= highest, and a lowest address that GetNextHostIp does not skip.
      while (!MoveToNextIp().Equals(m_IterateLowestIP)) {
        ipCount++;
      }

      m_IterateCurrentIP = currIP; // restoring current iteration to what it was before

      return ipCount;
    }

    internal IPAddress GetNextHostIp(IPAddress ip) {
      var newIP = UIntNetworkOrder2IP(IPAddressToUInt(ip) + 1);

      if (newIP.GetAddressBytes()[3] == 0 || newIP.Equals(m_Broadcast)) {
        newIP = GetNextHostIp(newIP);
      }

      return newIP;
    }

    internal IPAddress GetPreviousHostIp(IPAddress ip) {
      // This mirrors GetNextHostIp when stepping downward. It is used on the broadcast to find
      // HostMax.
      var newIP = UIntNetworkOrder2IP(IPAddressToUInt(ip) - 1);

      if (newIP.GetAddressBytes()[3] == 0 || newIP.Equals(m_Broadcast)) {
        newIP = GetPreviousHostIp(newIP);
      }

      return newIP;
    }

    /// <summary> Check if IPAddress ip is within the given IPAddress range </summary>
    /// <param name="ip"> IPAddress to check if in subnet </param>
    /// <returns> true: IPAddress ip is in subnet false: IPAddress ip is not in subnet </returns>
    internal bool IsIpInRange(IPAddress ip) {
      return IterateStillInRange(ip);
    }

    // -- returns IPAddress ip in NETWORK ORDER and FLIPPED. Means that input 203.0.113.10 outputs to CB00710A (as uint)
    internal static uint IPAddressToUInt(IPAddress ip) {
      var helper = IPAddressToInt(ip);
      return (uint)IPAddress.HostToNetworkOrder(helper);
    }

    internal static Int32 IPAddressToInt(IPAddress ip) {
      var bytes = ip.GetAddressBytes();
      // bytes[0] goes in the lowest byte, giving the same in-memory byte order as the address on a
      // little-endian host. SendARP expects exactly that layout.
      var integer = (bytes[3] << 24) + (bytes[2] << 16) + (bytes[1] << 8) + bytes[0]; // up to bottom
      bytes = null;
      return integer;
    }

    protected static IPAddress UIntNetworkOrder2IP(uint ip) {
      var inNetOrd = IPAddress.NetworkToHostOrder((Int32) ip);
      return new IPAddress((uint) inNetOrd);
    }
    

    /// <summary> Comparator, returns -1: left &lt; right; 1: left &gt; right; 0: left == right </summary>
    internal static int CompareIPs(IPAddress left, IPAddress right) {
      var uleft = IPAddressToUInt(left);
      var uright = IPAddressToUInt(right);
      var ret = 0;

      if (uleft < uright) ret = -1;
      if (uleft > uright) ret = 1;
      if (uleft == uright) ret = 0;

      return ret;
    }

  } // CLASS HELPER SUBNET
} // NAMESPACE
