/*
 * Bit flags naming NetBIOS result kinds. Values can be combined, for example NBNRResult | Ended =
 * 0x84, and Error sits on a separate high bit, 0x10000000.
 */
using System;
using Fendavel.MInfraIS2;
using System.Runtime.Serialization;
using Fendavel.MInfraIS2.Arp;
using Fendavel.MInfraIS2.NetBios;

namespace Fendavel.MInfraIS2
{
    [DataContract]
    [Flags]
    public enum NetBiosResultType
    {
        [EnumMember]
        ShareInfo = 0x01,
        [EnumMember]
        ShareInfo2 = 0x02,
        [EnumMember]
        NBNRResult = 0x04,
        [EnumMember]
        NetServerInfoResult100 = 0x08,
        [EnumMember]
        NetServerInfoResult101 = 0x10,
        [EnumMember]
        NetServerInfoResultList = 0x20,
        [EnumMember]
        NameRequestResult        = 0x40,
        [EnumMember]
        Error = 0x10000000,
        [EnumMember]
        Ended = 0x80
    }
}
