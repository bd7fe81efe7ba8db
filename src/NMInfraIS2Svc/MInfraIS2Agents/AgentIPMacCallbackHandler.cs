using System;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The callback clients of the IP/MAC agent: state, priority and alive notices through the base
    /// handler, and the result of each scan.
    /// </summary>
    internal sealed class AgentIPMacCallbackHandler
        : AgentBaseCallbackHandler<IAgentIPMacCallback>
        , IAgentIPMacCallback
    {
        public AgentIPMacCallbackHandler(IAgentBaseMainProtected<IAgentIPMacCallback> callingAgent)
            : base(callingAgent)
        {
        }

        /// <summary>
        /// Each client is called in turn; a failing client is reported and does not stop the others.
        /// </summary>
        public void IPMacResult(IPMacResult result)
        {
            MyCallbacks.ForEach(delegate(IAgentIPMacCallback client)
            {
                try
                {
                    client.IPMacResult(result);
                }
                catch (Exception exc)
                {
                    unhandledException(new Action<IPMacResult>(IPMacResult), exc);
                }
            });
        }

        public override void SignalDebugOut(string str)
        {
            OutputHelper.WriteLine("<IPMac callback> " + str);
        }
    }
}
