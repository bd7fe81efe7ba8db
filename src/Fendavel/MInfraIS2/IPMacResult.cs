using System.Runtime.Serialization;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Result of an IP/MAC scan on one adapter, sent with the IPMacResult callback.
    /// </summary>
    [DataContract]
    public sealed class IPMacResult
    {
        [DataMember]
        public string AdapterDeviceID;

        [DataMember]
        public CMIOB_IPMac[] IPMacList;
    }
}
