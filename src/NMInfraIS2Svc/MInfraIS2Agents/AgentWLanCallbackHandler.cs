using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The callbacks of the WLAN agent to its client: only the base state, priority and alive
    /// notices (IAgentWLanCallback adds none; the results go to the object database).
    /// </summary>
    public sealed class AgentWLanCallbackHandler : AgentBaseCallbackHandler<IAgentWLanCallback>, IAgentWLanCallback
    {
        public AgentWLanCallbackHandler(IAgentBaseMainProtected<IAgentWLanCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            MTraceBase.Trace("<AgentWLan> " + str);
        }
    }
}
