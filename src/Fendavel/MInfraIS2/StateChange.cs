using System;
using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Snapshot of an agent's state, returned by GetState/GetAlive and sent with StateChanged.
    /// </summary>
    [DataContract]
    public sealed class StateChange
    {
        [DataMember]
        public AgentState actState;

        [DataMember]
        public DateTime actStateDateTimeOfChange;

        [DataMember]
        public AgentState lastState;

        [DataMember]
        public DateTime lastStateDateTimeOfChange;

        [DataMember]
        public int lastError;

        [DataMember]
        public AgentType agentType;

        [DataMember]
        public string AgentID;
    }
}
