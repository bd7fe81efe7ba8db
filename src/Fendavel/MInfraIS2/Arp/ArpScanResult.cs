/*
 * Defines serializable data contracts for ARP scan output and scan settings. ArpScanResult carries
 * an array of IPMACEntry pairs and a flag saying whether the scan covered everything. ArpTableRow
 * turns raw ARP table values into typed addresses: the interface index, MAC bytes, an integer IPv4
 * address, the entry type and the address length. SingleAdapterIPOptions and its list and range
 * subclasses describe which addresses on one adapter's subnet to scan. Every type is a plain
 * holder, and the ToString methods build short readable summaries.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

using Fendavel.MSystemHlp.Container;

namespace Fendavel.MInfraIS2.Arp
{
	[DataContract]
	public sealed class ArpScanResult
	{
        /// <summary>
        /// Stores the array reference as given, without copying it; a null array stays null.
        /// </summary>
        public ArpScanResult(IPMACEntry[] res, bool complete)
        {
            Result = res;
            IsResultComplete = complete;
        }

        private IPMACEntry[] _result;

        [DataMember(Order = 1)]
        public IPMACEntry[] Result
		{
			get { return _result; }
			set { _result = value; }
        }

        private bool _isResultComplete;

        [DataMember(Order = 2)]
        public bool IsResultComplete
		{
			get { return _isResultComplete; }
			set { _isResultComplete = value; }
        }
	}//ArpScanResult

    [DataContract]
    public sealed class ArpTableRow
    {
        /// <summary>
        /// Builds a row from raw ARP table values; none of the arguments is validated here.
        /// </summary>
        public ArpTableRow(int dwIndex, byte[] mac, int ip, int type, int physAddrLen)
        {
            this.dwIndexArpTable = dwIndex;

            // A 6-byte hardware address delivered in an 8-byte buffer is trimmed to its first 6
            // bytes. For example, physAddrLen 6 with a mac of length 8 copies mac[0] to mac[5].
            // Any other combination passes the buffer to MACAddress unchanged, padding included.
            if (physAddrLen == 6 && mac.Length == 8)
            {
                byte[] temp = new byte[physAddrLen];

                for (int i = 0; i < physAddrLen; i++)
                    temp[i] = mac[i];

                this.physicalAddress = new MACAddress(temp);

            }
            else
            {
                this.physicalAddress = new MACAddress(mac);
            }
            
            // Casting through uint maps negative ints onto 0..4294967295, the range
            // IPAddress(long) accepts; for example, -1 becomes 4294967295, which is
            // 255.255.255.255. The value is read in network byte order, so on little-endian hosts
            // the low byte of ip becomes the first octet.
            this.ipAddress = new IPAddress((uint)ip);
            // The enum cast does no validation, so a type number with no named member is kept as
            // its raw number.
            this.arpEntryType = (ArpEntryType)type;
            this.physicalAddressLength = physAddrLen;
        }

        private MACAddress _physicalAddress;

        [DataMember(Order = 1)]
        public MACAddress physicalAddress
        {
            get { return _physicalAddress; }
            set { _physicalAddress = value; }
        }

        private IPAddress _ipAddress;

        [DataMember(Order = 2)]
        public IPAddress ipAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        private ArpEntryType _arpEntryType;

        [DataMember(Order = 3)]
        public ArpEntryType arpEntryType
        {
            get { return _arpEntryType; }
            set { _arpEntryType = value; }
        }

        private int _physicalAddressLength;

        [DataMember(Order = 4)]
        public int physicalAddressLength
        {
            get { return _physicalAddressLength; }
            set { _physicalAddressLength = value; }
        }

        /// <summary>
        /// This is a public field without DataMember, so the interface index is not part of the
        /// serialized row.
        /// </summary>
        public int dwIndexArpTable;

        // Ausgabe der Felder
        public override string ToString()
        {
			// Builds a four-line summary; ipAddress and physicalAddress are called directly, so
			// both must be non-null.
			return "IP: " + this.ipAddress.ToString() + "\nMAC: " + this.physicalAddress.ToString() + "\nType: " + this.arpEntryType.ToString() + "\nLen: " + this.physicalAddressLength.ToString();
        }
    }//ArpTableRow

    [DataContract]
    public sealed class IPMACEntry
    {
		/// <summary>
		/// TimeStamp is the local time of construction. Deserialization does not run constructors,
		/// so a received entry keeps the stamp it was sent with.
		/// </summary>
		public IPMACEntry(IPAddress ipAdr, MACAddress macAdr, bool isActive, long rtt)
        {
            Ip = ipAdr;
			Mac = macAdr;
            IsActive = isActive;
			RTT = rtt;
            TimeStamp = DateTime.Now;
        }

        private IPAddress _ip;

        [DataMember(Order = 1)]
        public IPAddress Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private MACAddress _mac;

        [DataMember(Order = 2)]
        public MACAddress Mac
        {
            get { return _mac; }
            set { _mac = value; }
        }

        private bool _isActive;

        [DataMember(Order = 3)]
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        private DateTime _timeStamp;

        [DataMember(Order = 4)]
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        private long _rtt;

        [DataMember(Order = 5)]
        public long RTT
        {
            get { return _rtt; }
            set { _rtt = value; }
        }

        public override string ToString()
        {
            string s = "";
            
            // Only the time of day of TimeStamp is printed, not its date.
            s += this.Ip + ", " + this.Mac +", RTT: "+ this.RTT + ", TS: " + this.TimeStamp.ToLongTimeString();
            
            return s;
        }
    }//IPMACEntry

    /// <summary>
    /// Holds settings shared by both scan modes. No constructor here sets BlockedIPs, so it stays
    /// null unless assigned. Base members are serialized before those of derived classes, which is
    /// why the subclasses start their own Order at 1 again.
    /// </summary>
    [DataContract]
    public abstract class SingleAdapterIPOptions
    {
        public SingleAdapterIPOptions()
        {
        }

        private IPAddress _adapterIp;

        [DataMember(Order = 1)]
        public IPAddress AdapterIp
        {
            get { return _adapterIp; }
            set { _adapterIp = value; }
        }

        private IPAddress _subnetmask;

        [DataMember(Order = 2)]
        public IPAddress Subnetmask
        {
            get { return _subnetmask; }
            set { _subnetmask = value; }
        }

        private IPAddress [] _blockedIPs;

        [DataMember(Order = 3)]
        public IPAddress[] BlockedIPs
        {
            get { return _blockedIPs; }
            set { _blockedIPs = value; }
        }

        public override string ToString()
        {
			return "Local IP: " + this.AdapterIp + ", Subnetmask: " + this.Subnetmask;
        }
    }//SingleAdapterIPOptions

    [DataContract]
    public sealed class SingleAdapterIPOptionsIPList : SingleAdapterIPOptions
    {
        /// <summary>
        /// Keeps the passed list object itself, so later changes by the caller are visible through
        /// AlgoInfoListIps.
        /// </summary>
        public SingleAdapterIPOptionsIPList( IPAddress adpIp, IPAddress subMask, System.Collections.Generic.List<IPAddress> ips)
        {
            AdapterIp   = adpIp;
            Subnetmask  = subMask;
            AlgoInfoListIps = ips;
        }

        private System.Collections.Generic.List<IPAddress> _algoInfoListIps;

        [DataMember(Order = 1)]
        public System.Collections.Generic.List<IPAddress> AlgoInfoListIps
        {
            get { return _algoInfoListIps; }
            set { _algoInfoListIps = value; }
        }

        public override string ToString()
        {
            string s = base.ToString();

            // With a null list, only the adapter part is printed. Otherwise the address count is
            // appended; for example, 12 addresses give ", Interest-Filter is @ 12".
            if ( this.AlgoInfoListIps != null )
                s += ", Interest-Filter is @ " + this.AlgoInfoListIps.Count;

            return s;
        }
    }//SingleAdapterIPOptionsIPList

    [DataContract]
    public sealed class SingleAdapterIPOptionsRange : SingleAdapterIPOptions
    {
        /// <summary>
        /// Stores the bounds as given, with no check that MinIp is at or below MaxIp or inside the
        /// subnet.
        /// </summary>
        public SingleAdapterIPOptionsRange(IPAddress adpIp, IPAddress subMask, IPAddress rangeMin, IPAddress rangeMax)
        {
            MaxIp       = rangeMax;
            MinIp       = rangeMin;
            AdapterIp   = adpIp;
            Subnetmask  = subMask;
        }

        private IPAddress _maxIp;

        [DataMember(Order = 1)]
        public IPAddress MaxIp
        {
            get { return _maxIp; }
            set { _maxIp = value; }
        }

        private IPAddress _minIp;

        [DataMember(Order = 2)]
        public IPAddress MinIp
        {
            get { return _minIp; }
            set { _minIp = value; }
        }
        
        public override string ToString()
        {
            string s = base.ToString();

            s += ", Range: " + this.MinIp + " - "+ this.MaxIp;

            return s;
        }
    }//SingleAdapterIPOptionsRange
}//ns
