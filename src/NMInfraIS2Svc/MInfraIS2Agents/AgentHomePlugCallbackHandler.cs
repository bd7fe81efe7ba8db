using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The callbacks of the powerline agent to its clients; one failing client does not keep the
    /// others from their call.
    /// </summary>
    public sealed class AgentHomePlugCallbackHandler : AgentBaseCallbackHandler<IAgentHomePlugCallback>, IAgentHomePlugCallback
    {
        public AgentHomePlugCallbackHandler(IAgentBaseMainProtected<IAgentHomePlugCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            MTraceBase.Trace("<AgentHomePlug> " + str);
        }

        public void FoundHomePlugDevice(HomePlugDevice res)
        {
            MyCallbacks.ForEach(client =>
            {
                try
                {
                    client.FoundHomePlugDevice(res);
                }
                catch (Exception exc)
                {
                    unhandledException((Action<HomePlugDevice>)FoundHomePlugDevice, exc);
                }
            });
        }

        public void HomePlugListComplete(HomePlugResult res)
        {
            MyCallbacks.ForEach(client =>
            {
                try
                {
                    client.HomePlugListComplete(res);
                }
                catch (Exception exc)
                {
                    unhandledException((Action<HomePlugResult>)HomePlugListComplete, exc);
                }
            });
        }
    }
}
