using System;
using System.Diagnostics;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Tells the clients of the shares and drives agent that a refresh is done; a client whose
    /// channel fails is reported and the others still get the call.
    /// </summary>
    public sealed class AgentCompExtendedCallbackHandler : AgentBaseCallbackHandler<IAgentCompExtendedCallback>, IAgentCompExtendedCallback
    {
        public AgentCompExtendedCallbackHandler(IAgentBaseMainProtected<IAgentCompExtendedCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            Trace(str);
        }

        public void Finished()
        {
            MyCallbacks.ForEach(delegate (IAgentCompExtendedCallback x)
            {
                try
                {
                    x.Finished();
                }
                catch (Exception exc)
                {
                    this.unhandledException(new Action(Finished), exc);
                }
            });
        }

        [Conditional("DEBUGOUT")]
        private void Trace(string str)
        {
            MTraceBase.Trace("[CompExtended callback] " + str);
        }
    }
}
