using System;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process router agent (IAgentRouter) for the router behind one adapter.
    /// </summary>
    internal sealed partial class RouterAgent
    {
        private volatile bool isDisposed;
        private IAgentRouter routerProxy;
        private IAgentSink sink;
        private readonly string routerIp;
        private readonly string adapterDeviceId;
        private readonly Guid wmiGuid;
        private AgentPrio prio = new AgentPrio(1);

        internal RouterAgent(IAgentSink sink, string routerIp, string adapterDeviceId, Guid wmiGuid)
        {
            this.sink = sink;
            this.routerIp = routerIp;
            this.adapterDeviceId = adapterDeviceId;
            this.wmiGuid = wmiGuid;
        }

        private void DebugOut(string msg)
        {
            OutputHelper.WriteLine("<RouterAgent " + routerIp + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (isDisposed) return;
            if (RouterProxy == null)
            {
                RouterProxy = InProcFactory.CreateProxy<IAgentRouter>(this);
                RouterProxy.Init();
            }
            AgentReturn ret = RouterProxy.StartRouterScanning(prio, routerIp, adapterDeviceId, wmiGuid);
            if (sink != null) sink.ReportStatus("Router start: " + ret);
        }

        /// <summary> A data request of the adapter agent (Force*) to the running router agent; NotInit without one. </summary>
        internal AgentReturn Request(Func<IAgentRouter, AgentReturn> call)
        {
            IAgentRouter proxy = RouterProxy;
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

        void IAgentLifecycle.SetPrio(AgentPrio newPrio)
        {
            prio = newPrio;
            if (RouterProxy != null) RouterProxy.ChangePrio(newPrio);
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
            if (!isDisposed && sink != null && args != null) sink.ReportStatus("Router " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!isDisposed && sink != null) sink.ReportMessage("Router alive");
        }
    }
}
