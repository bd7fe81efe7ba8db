using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process powerline agent (IAgentHomePlug) for one adapter: starts its
    /// detection and tells the session what it finds.
    /// </summary>
    internal sealed partial class HomePlugAgent
    {
        private volatile bool isDisposed;
        private IAgentHomePlug homePlugProxy;
        private IAgentSink sink;
        private readonly string adapterId;
        private readonly MACAddress adapterMac;
        private string dataRoot;
        private AgentPrio prio = new AgentPrio(1);

        internal HomePlugAgent(IAgentSink sink, string adapterId, MACAddress adapterMac, string dataRoot)
        {
            this.sink = sink;
            this.adapterId = adapterId;
            this.adapterMac = adapterMac;
            this.dataRoot = dataRoot;
        }

        private void DebugOut(string msg)
        {
            OutputHelper.WriteLine("<HomePlugAgent " + adapterId + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (isDisposed) return;
            if (HomePlugProxy == null)
            {
                HomePlugProxy = InProcFactory.CreateProxy<IAgentHomePlug>(this);
                HomePlugProxy.Init();
            }
            AgentReturn ret = HomePlugProxy.StartDetect(prio, adapterId, adapterMac, dataRoot);
            if (sink != null) sink.ReportStatus("HomePlug start: " + ret);
        }

        /// <summary> Tells the powerline agent the adapter's new address. </summary>
        internal AgentReturn AdapterIPChanged(string adapterIp, string adapterSubnet)
        {
            return HomePlugProxy != null ? HomePlugProxy.AdapterIPChanged(adapterId, adapterIp, adapterSubnet, adapterMac) : AgentReturn.NotInit;
        }

        /// <summary> The data root for the next start and for the running agent. </summary>
        internal void SetClientDataRootPath(string clientDataRootPath)
        {
            dataRoot = clientDataRootPath;
            if (HomePlugProxy != null) HomePlugProxy.SetClientDataRootPath(clientDataRootPath);
        }

        void IAgentLifecycle.Stop()
        {
            if (HomePlugProxy != null) HomePlugProxy.Abort();
        }

        void IAgentLifecycle.Reconnect()
        {
            // an open connection stays as it is; a lost one is made anew and the agent started again
            if (InProcFactory.IsOpen(HomePlugProxy)) return;
            HomePlugProxy = null;
            if (!isDisposed) ((IAgentLifecycle)this).Start();
        }

        void IAgentLifecycle.SetPrio(AgentPrio newPrio)
        {
            prio = newPrio;
            if (HomePlugProxy != null) HomePlugProxy.ChangePrio(newPrio);
        }

        void IAgentLifecycle.Close()
        {
            if (HomePlugProxy == null) return;
            try
            {
                HomePlugProxy.Cleanup();
            }
            catch (Exception ex)
            {
                DebugOut("cleanup failed: " + ex.Message);
            }
            HomePlugProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ReportStatus("HomePlug " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!isDisposed && sink != null) sink.ReportMessage("HomePlug alive");
        }

        public void FoundHomePlugDevice(HomePlugDevice res)
        {
            if (!isDisposed && sink != null) sink.ReportMessage("HomePlug device " + res);
        }

        public void HomePlugListComplete(HomePlugResult res)
        {
            if (!isDisposed && sink != null) sink.ReportStatus("HomePlug list complete " + res);
        }
    }
}
