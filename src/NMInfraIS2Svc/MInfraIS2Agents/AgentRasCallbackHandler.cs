using System;
using System.Diagnostics;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Passes the RAS agent's entry lists and connection states on to its clients; a client whose
    /// channel fails is reported and the others still get the call.
    /// </summary>
    public sealed class AgentRasCallbackHandler : AgentBaseCallbackHandler<IAgentRasCallback>, IAgentRasCallback
    {
        public AgentRasCallbackHandler(IAgentBaseMainProtected<IAgentRasCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            Trace(str);
        }

        public void EntryListReceived(CMIOB_RASEntry[] entryList)
        {
            MyCallbacks.ForEach(delegate (IAgentRasCallback x)
            {
                try
                {
                    x.EntryListReceived(entryList);
                }
                catch (Exception exc)
                {
                    this.unhandledException(new Action<CMIOB_RASEntry[]>(EntryListReceived), exc);
                }
            });
        }

        public void ConnectionStateReceived(CMIOB_Connection connection)
        {
            MyCallbacks.ForEach(delegate (IAgentRasCallback x)
            {
                try
                {
                    x.ConnectionStateReceived(connection);
                }
                catch (Exception exc)
                {
                    this.unhandledException(new Action<CMIOB_Connection>(ConnectionStateReceived), exc);
                }
            });
        }

        [Conditional("DEBUGOUT")]
        private void Trace(string str)
        {
            MTraceBase.Trace("[RAS callback] " + str);
        }
    }
}
