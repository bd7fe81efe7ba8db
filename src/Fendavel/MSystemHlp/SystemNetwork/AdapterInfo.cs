using System;
using System.Runtime.Serialization;
using Fendavel.MSystemHlp.Container;

namespace Fendavel.MSystemHlp.SystemNetwork
{
    /// <summary>One network adapter as the system network agent reports it to the program (SyncEvent, ChangeEvent).</summary>
    [DataContract]
    public class AdapterInfo
    {
        [DataMember]
        public Guid AdapterGuid { get; set; }

        /// <summary>The connection's name ("Ethernet", "WLAN", ...).</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>The adapter's (driver's) description.</summary>
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public NetwInterfaceTypeValues InterfaceType { get; set; }

        [DataMember]
        public MACAddress MAC { get; set; }

        [DataMember]
        public bool IsUp { get; set; }

        /// <summary>Bits per second.</summary>
        [DataMember]
        public long Speed { get; set; }

        [DataMember]
        public string[] IPAddresses { get; set; }

        /// <summary>The subnet mask of each of IPAddresses (same index; null for an IPv6 address).</summary>
        [DataMember]
        public string[] SubnetMasks { get; set; }

        [DataMember]
        public string[] Gateways { get; set; }

        [DataMember]
        public string[] DnsServers { get; set; }
    }
}
