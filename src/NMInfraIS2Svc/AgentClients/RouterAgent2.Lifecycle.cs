using System;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process RouterI2 agent (IAgentRouterI2): agentKey is the adapter's address
    /// the agent searches the router from.
    /// </summary>
    internal sealed partial class RouterAgent2
    {
        private void DebugOut(string msg)
        {
            OutputHelper.WriteLine("<RouterAgent2 " + agentLabel + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (isDisposed) return;
            if (RouterProxy == null)
            {
                RouterProxy = InProcFactory.CreateProxy<IAgentRouterI2>(this);
                RouterProxy.Init();
            }
            AgentReturn ret = RouterProxy.Start(currentPrio ?? new AgentPrio(1), agentKey, Guid.Empty);
            if (sink != null) sink.ReportStatus(agentLabel + " start: " + ret);
        }

        /// <summary> A data request of the adapter agent (Force*) to the running RouterI2 agent; NotInit without one. </summary>
        internal AgentReturn Request(Func<IAgentRouterI2, AgentReturn> call)
        {
            IAgentRouterI2 proxy = RouterProxy;
            return proxy != null ? call(proxy) : AgentReturn.NotInit;
        }

        void IAgentLifecycle.Stop()
        {
            if (RouterProxy != null) RouterProxy.Abort();
        }

        void IAgentLifecycle.Reconnect()
        {
            // an open connection stays as it is; a lost one is made anew and the agent started again
            if (InProcFactory.IsOpen(RouterProxy)) return;
            RouterProxy = null;
            if (!isDisposed) ((IAgentLifecycle)this).Start();
        }

        void IAgentLifecycle.SetPrio(AgentPrio prio)
        {
            currentPrio = prio;
            if (RouterProxy != null) RouterProxy.ChangePrio(prio);
        }

        void IAgentLifecycle.Close()
        {
            if (RouterProxy == null) return;
            try
            {
                RouterProxy.Cleanup();
            }
            catch (Exception ex)
            {
                DebugOut("cleanup failed: " + ex.Message);
            }
            RouterProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ReportStatus(agentLabel + " " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!isDisposed && sink != null) sink.ReportMessage(agentLabel + " alive");
        }
    }
}
