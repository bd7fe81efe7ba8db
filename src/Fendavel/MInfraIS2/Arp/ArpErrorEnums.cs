/*
 * Enumerations shared by the ARP agent: ARP table entry kinds serialised with WCF data contracts,
 * callback selection flags, error codes and footprint labels.
 */
using System;
using System.Runtime.Serialization;


namespace Fendavel.MInfraIS2.Arp
{
    [DataContract]
    public enum ArpEntryType
    {
        [EnumMember]
        Other = 1,
        [EnumMember]
        Invalid = 2,
        [EnumMember]
        Dynamic = 3,
        [EnumMember]
        Static = 4
    }

    /// <summary>
    /// The bits combine, so ActiveIp | InActiveIp = 0x03 enables both and None clears all.
    /// </summary>
    [Flags]
    public enum CallbackFlag : uint
    {
        None = 0x0,
        ActiveIp = 0x01,
        InActiveIp = 0x02
    }

    public enum ErrorCode
    {
        None,
        TimeoutOccured,
        OneWorkerInErrorState,
        CouldNotStartThreads,
        ThreadStateExceptionOnStart
    }

    public enum FootprintLabelsArpLib
    {
        ScanipList,
        ScanIpRange,
        GetResult
    }
}
