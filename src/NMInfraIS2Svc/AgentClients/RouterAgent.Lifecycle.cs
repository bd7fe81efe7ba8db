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
        private volatile bool dy;
        private IAgentRouter dz;
        private IAgentSink dx;
        private readonly string routerIp;
        private readonly string adapterDeviceId;
        private readonly Guid wmiGuid;
        private AgentPrio prio = new AgentPrio(1);

        internal RouterAgent(IAgentSink sink, string routerIp, string adapterDeviceId, Guid wmiGuid)
        {
            dx = sink;
            this.routerIp = routerIp;
            this.adapterDeviceId = adapterDeviceId;
            this.wmiGuid = wmiGuid;
        }

        private void ea(string msg)
        {
            OutputHelper.WriteLine("<RouterAgent " + routerIp + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (dy) return;
            if (RouterProxy == null)
            {
                RouterProxy = InProcFactory.CreateProxy<IAgentRouter>(this);
                RouterProxy.Init();
            }
            AgentReturn ret = RouterProxy.StartRouterScanning(prio, routerIp, adapterDeviceId, wmiGuid);
            if (dx != null) dx.ReportStatus("Router start: " + ret);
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
            RouterProxy = null;
            if (!dy) ((IAgentLifecycle)this).Start();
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
                ea("cleanup failed: " + ex.Message);
            }
            RouterProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!dy && dx != null && args != null) dx.ReportStatus("Router " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!dy && dx != null && args != null) dx.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!dy && dx != null) dx.ReportMessage("Router alive");
        }
    }
}
