using System;
using System.Diagnostics;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The callbacks of the internet availability agent to its clients: the base notifications
    /// only (IAgentINetAvailabilityCallback adds none).
    /// </summary>
    public sealed class AgentINetAvailabilityCallbackHandler : AgentBaseCallbackHandler<IAgentINetAvailabilityCallback>, IAgentINetAvailabilityCallback
    {
        public AgentINetAvailabilityCallbackHandler(IAgentBaseMainProtected<IAgentINetAvailabilityCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            Trace(str);
        }

        [Conditional("DEBUGOUT")]
        private void Trace(String str)
        {
            MTraceBase.Trace("<AgentINetAvailability> " + str);
        }
    }
}
