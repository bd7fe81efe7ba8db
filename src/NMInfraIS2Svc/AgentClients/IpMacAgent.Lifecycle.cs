using System;
using System.Timers;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process IP/MAC agent (IAgentIPMac) for one adapter: starts its periodic
    /// scan and hands each result to the session. A watchdog drops the connection and reconnects
    /// when no result came for three scan intervals.
    /// </summary>
    internal sealed partial class IpMacAgent
    {
        private volatile bool isDisposed;
        private Timer watchdogTimer;
        private string adapterDeviceId;
        private IAgentIPMac ipMacProxy;
        private IAgentSink sink;
        private readonly string name;
        private readonly int intervalMs;
        private readonly string dataRoot;

        internal IpMacAgent(IAgentSink sink, string name, string adapterDeviceId, int intervalMs, string dataRoot)
        {
            this.sink = sink;
            this.name = name;
            this.adapterDeviceId = adapterDeviceId;
            this.intervalMs = intervalMs;
            this.dataRoot = dataRoot;
        }

        private void DebugOut(string msg)
        {
            OutputHelper.WriteLine("<IpMacAgent " + name + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (isDisposed) return;
            if (IpMacProxy == null)
            {
                IpMacProxy = InProcFactory.CreateProxy<IAgentIPMac>(this);
                IpMacProxy.Init();
            }
            AgentReturn ret = IpMacProxy.StartScan(adapterDeviceId, intervalMs, dataRoot);
            if (sink != null) sink.ReportStatus(name + " start: " + ret);
            if (watchdogTimer == null)
            {
                watchdogTimer = new Timer(Math.Max(1000, intervalMs) * 3.0);
                watchdogTimer.AutoReset = false;
                watchdogTimer.Elapsed += delegate { if (!isDisposed) Restart(); };
            }
            watchdogTimer.Stop();
            watchdogTimer.Start();
        }

        void IAgentLifecycle.Stop()
        {
            if (watchdogTimer != null) watchdogTimer.Stop();
            if (IpMacProxy != null) IpMacProxy.Abort();
        }

        void IAgentLifecycle.Reconnect()
        {
            // an open connection stays as it is; a lost one is made anew and the agent started again
            if (!InProcFactory.IsOpen(IpMacProxy)) Restart();
        }

        private void Restart()
        {
            DebugOut("reconnect");
            IpMacProxy = null;
            if (!isDisposed) ((IAgentLifecycle)this).Start();
        }

        void IAgentLifecycle.SetPrio(AgentPrio prio)
        {
            if (IpMacProxy != null) IpMacProxy.ChangePrio(prio);
        }

        void IAgentLifecycle.Close()
        {
            if (watchdogTimer != null) watchdogTimer.Stop();
            if (IpMacProxy == null) return;
            try
            {
                IpMacProxy.Cleanup();
            }
            catch (Exception ex)
            {
                DebugOut("cleanup failed: " + ex.Message);
            }
            IpMacProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ReportStatus(name + " " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!isDisposed && sink != null) sink.ReportMessage(name + " alive");
        }

        /// <summary> A result restarts the watchdog and goes to the session while it knows this agent. </summary>
        public void IPMacResult(IPMacResult result)
        {
            if (isDisposed || sink == null) return;
            Timer watchdog = watchdogTimer;
            if (watchdog != null)
            {
                watchdog.Stop();
                watchdog.Start();
            }
            if (sink.IsKnownAgent(name)) sink.ReportIpMacResult(result, name);
        }
    }
}
