/*
 * Holds one host entry (active flag, address source, host name, interface type, IP address,
 * remaining lease time and MAC address) as a serializable data contract, and orders entries
 * through CompareTo by comparing these fields in their declared order.
 */
using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// 
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class HostEntry : IComparable
    {
        /// <summary>
        /// 
        /// </summary>
        public HostEntry()
        { }

        /// <summary>
        /// [true]
        /// </summary>
        [DataMember(Order = 1)]
        public Boolean Active { get; set; }

        /// <summary>
        /// [DHCP]
        /// </summary>
        [DataMember(Order = 2)]
        public EnumWrapper<HostsAddressSource> AddressSource { get; set; }

        /// <summary>
        /// [hostname]
        /// </summary>
        [DataMember(Order = 3)]
        public String HostName { get; set; }

        /// <summary>
        /// [LAN]
        /// </summary>
        [DataMember(Order = 4)]
        public EnumWrapper<HostsInterfaceTyp> InterfaceType { get; set; }

        /// <summary>
        /// [172.16.1.28]
        /// </summary>
        [DataMember(Order = 5)]
        public String IPAddress { get; set; }

        /// <summary>
        /// [30]
        /// </summary>
        [DataMember(Order = 6)]
        public Int32 LeaseTimeRemaining { get; set; }

        /// <summary>
        /// [MAC address]
        /// </summary>
        [DataMember(Order = 7)]
        public String MACAddress { get; set; }

        #region IComparable Members
        /// <summary>
        /// 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Int32 CompareTo(object obj)
        {
            // Any object that is not a HostEntry, including null, returns 1, so such objects sort
            // before every HostEntry.
            HostEntry other = obj as HostEntry;
            if (other == null)
                return 1;

            Int32 result = 0;

            // Each field decides the order only when all earlier fields are equal; for Active,
            // false sorts before true.
            result = Active.CompareTo(other.Active);
            if (result != 0)
                return result;
            // Enum values are compared through their Int32 values. AddressSource and InterfaceType
            // must be non-null on both entries.
            result = ((Int32)AddressSource.Value).CompareTo((Int32)other.AddressSource.Value);
            if (result != 0)
                return result;
            // HostName, IPAddress and MACAddress of this entry must be non-null, since their
            // CompareTo is called on them.
            result = HostName.CompareTo(other.HostName);
            if (result != 0)
                return result;
            result = ((Int32)InterfaceType.Value).CompareTo((Int32)other.InterfaceType.Value);
            if (result != 0)
                return result;
            result = IPAddress.CompareTo(other.IPAddress);
            if (result != 0)
                return result;
            // The lease time compares as a number, so 30 sorts before 120.
            result = LeaseTimeRemaining.CompareTo(other.LeaseTimeRemaining);
            if (result != 0)
                return result;
            result = MACAddress.CompareTo(other.MACAddress);
            return result;
        }
        #endregion

    }
}
