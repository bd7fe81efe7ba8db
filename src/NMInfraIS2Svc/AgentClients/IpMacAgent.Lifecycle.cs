using System;
using System.Timers;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process IP/MAC agent (IAgentIPMac) for one adapter: starts its periodic
    /// scan and hands each result to the session. A watchdog reconnects when no result came for
    /// three scan intervals.
    /// </summary>
    internal sealed partial class IpMacAgent
    {
        private volatile bool dk;
        private Timer dd;
        private string io;
        private IAgentIPMac dl;
        private IAgentSink dh;
        private readonly string name;
        private readonly int intervalMs;
        private readonly string dataRoot;

        internal IpMacAgent(IAgentSink sink, string name, string adapterDeviceId, int intervalMs, string dataRoot)
        {
            dh = sink;
            this.name = name;
            io = adapterDeviceId;
            this.intervalMs = intervalMs;
            this.dataRoot = dataRoot;
        }

        private void dm(string msg)
        {
            OutputHelper.WriteLine("<IpMacAgent " + name + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (dk) return;
            if (IpMacProxy == null)
            {
                IpMacProxy = InProcFactory.CreateProxy<IAgentIPMac>(this);
                IpMacProxy.Init();
            }
            AgentReturn ret = IpMacProxy.StartScan(io, intervalMs, dataRoot);
            if (dh != null) dh.ReportStatus(name + " start: " + ret);
            if (dd == null)
            {
                dd = new Timer(Math.Max(1000, intervalMs) * 3.0);
                dd.AutoReset = false;
                dd.Elapsed += delegate { if (!dk) ((IAgentLifecycle)this).Reconnect(); };
            }
            dd.Stop();
            dd.Start();
        }

        void IAgentLifecycle.Stop()
        {
            if (dd != null) dd.Stop();
            if (IpMacProxy != null) IpMacProxy.Abort();
        }

        void IAgentLifecycle.Reconnect()
        {
            dm("reconnect");
            IpMacProxy = null;
            if (!dk) ((IAgentLifecycle)this).Start();
        }

        void IAgentLifecycle.SetPrio(AgentPrio prio)
        {
            if (IpMacProxy != null) IpMacProxy.ChangePrio(prio);
        }

        void IAgentLifecycle.Close()
        {
            if (dd != null) dd.Stop();
            if (IpMacProxy == null) return;
            try
            {
                IpMacProxy.Cleanup();
            }
            catch (Exception ex)
            {
                dm("cleanup failed: " + ex.Message);
            }
            IpMacProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!dk && dh != null && args != null) dh.ReportStatus(name + " " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!dk && dh != null && args != null) dh.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!dk && dh != null) dh.ReportMessage(name + " alive");
        }

        /// <summary> A result restarts the watchdog and goes to the session while it knows this agent. </summary>
        public void IPMacResult(IPMacResult result)
        {
            if (dk || dh == null) return;
            Timer watchdog = dd;
            if (watchdog != null)
            {
                watchdog.Stop();
                watchdog.Start();
            }
            if (dh.IsKnownAgent(name)) dh.ReportIpMacResult(result, name);
        }
    }
}
