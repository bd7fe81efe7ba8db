using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Snapshot of an agent's current and previous priority, returned by GetPrio and sent with
    /// PrioChanged.
    /// </summary>
    [DataContract]
    public sealed class PrioChange
    {
        [DataMember]
        public AgentPrio actPrio;

        [DataMember]
        public DateTime actPrioDateTimeOfChange;

        [DataMember]
        public AgentPrio lastPrio;

        [DataMember]
        public DateTime lastPrioDateTimeOfChange;
    }
}
