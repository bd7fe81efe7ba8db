using System;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Passes the reports of an adapter agent (IP/MAC results, scan errors, the adapter joining or
    /// leaving the scan) to its clients; one failing client does not stop the others.
    /// </summary>
    public sealed class AgentAdapterCallbackHandler : AgentBaseCallbackHandler<IAgentAdapterCallback>, IAgentAdapterCallback
    {
        public AgentAdapterCallbackHandler(IAgentBaseMainProtected<IAgentAdapterCallback> callingAgent) : base(callingAgent)
        {
        }

        public override void SignalDebugOut(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("<AgentAdapterCallback> " + str);
        }

        public void IPMacResult(IPMacResult IPMacResult)
        {
            Inform(c => c.IPMacResult(IPMacResult), "IPMacResult");
        }

        public void ScanErrors(int error)
        {
            Inform(c => c.ScanErrors(error), "ScanErrors");
        }

        public void AdapterCountChange(string AdapterDeviceID, bool add)
        {
            Inform(c => c.AdapterCountChange(AdapterDeviceID, add), "AdapterCountChange");
        }

        void Inform(Action<IAgentAdapterCallback> call, string name)
        {
            foreach (IAgentAdapterCallback client in MyCallbacks.ToArray())
            {
                try
                {
                    call(client);
                }
                catch (Exception exc)
                {
                    SignalDebugOut("Client communication error on " + name + " callback. Exception=" + exc);
                }
            }
        }

        void IAgentBaseCallback.StateChanged(StateChange sc)
        {
            base.StateChanged(sc);
        }

        void IAgentBaseCallback.PrioChanged(PrioChange pc)
        {
            base.PrioChanged(pc);
        }

        void IAgentBaseCallback.IsAlive()
        {
            base.IsAlive();
        }
    }
}
