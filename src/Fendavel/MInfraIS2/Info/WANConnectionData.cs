using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2.Info
{
    /// <summary>
    /// State of the router's WAN connection as a WAN connection record (IWAN_Connection) carries it.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class WANConnectionData
    {
        [DataMember(Order = 1)]
        public RTR_CONNECTION_STATUS ConnectionStatus { get; set; }

        [DataMember(Order = 2)]
        public String WANAccessType { get; set; }

        [DataMember(Order = 3)]
        public Int64 Uptime { get; set; }
    }
}
