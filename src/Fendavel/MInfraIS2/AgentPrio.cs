using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Scan priority handed to an agent (ChangePrio, Start...) and reported back in PrioChange.
    /// </summary>
    [DataContract]
    public sealed class AgentPrio
    {
        public AgentPrio(int prio)
        {
            Prio = prio;
        }

        [DataMember]
        public int Prio { get; set; }

        public override string ToString()
        {
            return Prio.ToString();
        }
    }
}
