/*
 * Derives IPv4 subnet values (network, prefix, broadcast, first and last host) from an address and
 * a mask, and walks host addresses within an adjustable range. Addresses are converted to unsigned
 * integers with the first octet most significant, so plain arithmetic and comparisons work on
 * them. The constructor computes every value once. It stores the broadcast before the host bounds
 * because the stepping helpers skip it. The iteration methods share one mutable cursor and its
 * lowest and highest bounds, which default to the host range and wrap back to the lowest address
 * after the highest.
 */
using System;
using System.Net;
using System.Windows;

namespace ObmeRia.MView
{
    #region under construction
    /// <summary>
    /// Holds the computed subnet values and the iteration cursor; the constructor sets every field,
    /// and afterwards only the three iteration fields change.
    /// </summary>
    public class HelperIPSubnet
    {
        
        /// <summary>
        /// This class is not thread safe!
        /// </summary>
        protected IPAddress m_IterateCurrentIP;
        /// <summary>
        /// Inclusive upper and lower bounds that the iteration cursor stays within; they start as
        /// HostMax and HostMin.
        /// </summary>
        protected IPAddress m_IterateHighestIP;
        protected IPAddress m_IterateLowestIP;

        protected IPAddress m_SubnetMask;
        protected IPAddress m_IP;
        protected IPAddress m_Broadcast;
        protected IPAddress m_Network;
        protected int m_Prefix;
        protected IPAddress m_HostMin;
        protected IPAddress m_HostMax;

        #region Constructor
        public HelperIPSubnet(IPAddress ip, IPAddress subnetmask)
        {
                m_SubnetMask = subnetmask;
                m_IP = ip;
                
                uint NetworkNetworkOrder = GetNetworkNetworkOrder(ip, subnetmask);
                int Prefix=             GetPrefix(subnetmask);   
                uint WildcardNetworkOrder =   GetWildcard(Prefix);            
                uint BroadcastNetworkOrder =  GetBroadcast(NetworkNetworkOrder, WildcardNetworkOrder);
                
                //IP Berechnen
                m_Network=      UIntNetworkOrder2IP(NetworkNetworkOrder);
                m_Prefix=       Prefix;
                m_Broadcast=    UIntNetworkOrder2IP(BroadcastNetworkOrder);            
                m_HostMin=      GetNextIP(Network);
                m_HostMax=      GetPreviousIP(Broadcast);

                //Iterator Defaults setzen
                m_IterateHighestIP = m_HostMax;
                m_IterateCurrentIP = m_HostMin;
                m_IterateLowestIP = m_HostMin;
        }
        #endregion

        #region Single Value Gets

        internal IPAddress SubnetMask
        {
            get { return m_SubnetMask; }
        }
        internal IPAddress IP
        {
            get { return m_IP; }
        }

        /// <summary>
        /// Gets the optimal Broadcast Address for the subnet
        /// </summary>
        internal IPAddress Broadcast
        {
            get { return m_Broadcast; }
        }

        /// <summary>
        /// Gets the IP address of the Network
        /// </summary>
        internal IPAddress Network
        {
            get { return m_Network; }
        }

        /// <summary>
        /// Gets the Prefix for the subnet
        /// </summary>
        internal int Prefix
        {
            get { return m_Prefix; }
        }

        /// <summary>
        /// Gets the first valid host address within this subnet
        /// </summary>
        public IPAddress HostMin
        {
            get { return m_HostMin; }
        }

        /// <summary>
        /// Gets the last valid host address within this subnet
        /// </summary>
        public IPAddress HostMax
        {
            get { return m_HostMax; }
        }
        #endregion

        #region Construction Helper
        protected uint GetBroadcast(uint networkNetworkOrder, uint wildcardNetworkOrder)
        {
            return networkNetworkOrder | wildcardNetworkOrder;
        }
        protected uint GetWildcard(int prefix)
        {
            // Sets the low 32 - prefix bits; prefix 24 gives 2^8 - 1 = 255, that is 0.0.0.255.
            int length = 32 - prefix;
            return (uint)Math.Pow(2, length) - 1;
        }
        protected uint GetNetworkNetworkOrder(IPAddress ip, IPAddress sub)
        {
            uint u_ip = IP2UIntNetworkOrder(ip);
            uint u_sub = IP2UIntNetworkOrder(sub);
            return u_ip & u_sub;
        }
        protected int GetPrefix(IPAddress sub)
        {
            uint mask = IP2UIntNetworkOrder(sub);
            // Handles an all-zero mask, where the loop below would never reach a set bit.
            if (mask == 0) { return 0; }
            int zeros = 0;
            while ((mask & 0x1) != 1)
            {
                zeros++;
                mask >>= 1;
            }
            return 32 - zeros;
        }
        #endregion

        #region IP Iteration
        /// <summary>
        /// Prüft, ob die angegebene IP noch innerhalb des gewählten IP-Bereichs liegt
        /// </summary>
        protected bool IterateStillInRange(IPAddress ip)
        {
            uint current = IP2UIntNetworkOrder(ip);
            uint highest = IP2UIntNetworkOrder(m_IterateHighestIP);
            uint lowest = IP2UIntNetworkOrder(m_IterateLowestIP);

            // Both bounds are inclusive and compared as numbers, so a range can cross octet
            // boundaries.
            if (current <= highest && current >= lowest)
                return true;

            return false;
        }

        #region Iterate

        /// <summary>
        /// Gibt die nächst gültige IP-Adresse im Subnetz zurück
        /// </summary>
        internal IPAddress IterateGetNextIP()
        {
            IPAddress ip = GetNextIP(m_IterateCurrentIP);

            // A step past the highest bound, or below the lowest, wraps the cursor to the lowest
            // bound, so repeated calls cycle through the range.
            if (!IterateStillInRange(ip))
                ip = m_IterateLowestIP;

            m_IterateCurrentIP = ip;

            return ip;
        }

        /// <summary>
        /// Gibt die aktuell im Zähler befindliche IP-Adresse zurück
        /// </summary>
        internal IPAddress IterateGetCurrentIP()
        {
            return m_IterateCurrentIP;
        }

        /// <summary>
        /// Fängt die Iteration beginnend mit der geringsten IP-Adresse an 
        /// </summary>
        internal void IterateReset()
        {
            m_IterateCurrentIP = m_IterateLowestIP;
        }

        /// <summary>
        /// Sets the cursor with no range check; if the next step lands outside the bounds,
        /// IterateGetNextIP returns the lowest bound.
        /// </summary>
        internal void IterateSetStartIP(IPAddress ip)
        {
            m_IterateCurrentIP = ip;
        }

        internal void IterateSetLowestIP(IPAddress ip)
        {
            m_IterateLowestIP = ip;
        }

        internal void IterateSetHighestIP(IPAddress ip)
        {
            m_IterateHighestIP = ip;
        }

        internal int IterateGetIpCount()
        {
            int ipcount = 1;
            // Copies the cursor through its string form so it can be restored afterwards, because
            // the counting loop moves the cursor.
            IPAddress CurrentIP = IPAddress.Parse(m_IterateCurrentIP.ToString());
            IterateReset();
            while (true)
            {
                if(IterateGetNextIP().Equals(m_IterateLowestIP))
                    break; ipcount++;
            }
            m_IterateCurrentIP = CurrentIP;
            return ipcount;
        }

        #endregion

        #region Updater
        internal IPAddress GetNextIP(IPAddress ip)
        {
            IPAddress nextIP = UIntNetworkOrder2IP(IP2UIntNetworkOrder(ip) + 1);
            if (nextIP.GetAddressBytes()[3] == 0 || nextIP.Equals(m_Broadcast))
            {
                nextIP = GetNextIP(nextIP);
            }
            return nextIP;
        }
        internal IPAddress GetPreviousIP(IPAddress ip)
        {
            IPAddress nextIP = UIntNetworkOrder2IP(IP2UIntNetworkOrder(ip) - 1);
            if (nextIP.GetAddressBytes()[3] == 0 || nextIP.Equals(m_Broadcast))
            {
                nextIP = GetPreviousIP(nextIP);
            }
            return nextIP;
        }
        #endregion

        #endregion

        /// <summary>
        /// Tests against the iteration bounds, not the subnet, so it follows any change made by
        /// IterateSetLowestIP or IterateSetHighestIP.
        /// </summary>
        internal bool IsIPInCurrentRange(IPAddress ip)
        {
            return IterateStillInRange(ip);
        }

        #region Converter Helpers

        internal static uint IP2UIntNetworkOrder(IPAddress ip)
        {
            return (uint)IPAddress.HostToNetworkOrder(GetIPAddress(ip));
        }

        internal static int GetIPAddress(IPAddress IP)
        {
            //Returns the IPv4 address as an int
            byte[] bytes = IP.GetAddressBytes();
            // Packs the first octet into the lowest byte, the layout that the IPAddress(long)
            // constructor reads back.
            return (bytes[3] << 24) + (bytes[2] << 16) + (bytes[1] << 8) + bytes[0];
        }

        protected static IPAddress UIntNetworkOrder2IP(uint ip)
        {
            // Reverses the packing of IP2UIntNetworkOrder; the cast to uint keeps the value
            // non-negative for the IPAddress(long) constructor.
            return new IPAddress((uint)IPAddress.NetworkToHostOrder((int)ip));
        }

        #endregion

        internal static int CompareIPs(IPAddress ip1, IPAddress ip2)
        {
            uint n1 = IP2UIntNetworkOrder(ip1);
            uint n2 = IP2UIntNetworkOrder(ip2);
            int result = 0;
            
            if(n1<n2)
                result = -1;

            if(n1>n2)
                result = 1;

            if(n1==n2)
                result = 0;

            return result;
        }
    }

    #endregion
}
