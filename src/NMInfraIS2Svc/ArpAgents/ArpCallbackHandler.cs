/*
 * Fans ARP scan results out to the client callbacks registered on the agent, passing each found
 * active or inactive IP/MAC entry to every callback in MyCallbacks. The constructor hands the
 * owning agent to the base handler.
 */
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;
using Fendavel.MInfraIS2;



namespace ArpAgents
{
    /// <summary>
    /// The accpted callback clients
    /// </summary>
    internal sealed partial class ArpCallbackHandler
        : AgentBaseCallbackHandler<IAgentArpCallback>
        , ICallbackHandler<IAgentArpCallback>
        , ICallbackMgmt<IAgentArpCallback>
        , IAgentArpCallback
        , IAgentBaseCallback
    {
        public ArpCallbackHandler(IAgentBaseMainProtected<IAgentArpCallback> me)
            : base(me)
        {

        }

        #region IAgentListenerCallback Members

        public void ActiveIPFound(IPMACEntry hit)
        {
            // Each registered callback gets the same entry, in the order MyCallbacks yields them.
            this.MyCallbacks.ForEach(delegate(IAgentArpCallback callback)
            {
                callback.ActiveIPFound(hit);
            });
        }

        public void InactiveIPFound(IPMACEntry miss)
        {
            this.MyCallbacks.ForEach(delegate(IAgentArpCallback callback)
            {
                callback.InactiveIPFound(miss);
            });
        }

        #endregion
    }
}
