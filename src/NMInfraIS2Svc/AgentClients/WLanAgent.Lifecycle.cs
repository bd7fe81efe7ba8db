using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using MInfraIS2Core;

namespace AgentClients
{
    /// <summary>
    /// Client of the in-process WLAN agent (IAgentWLan) for one wireless interface (sessionId is
    /// the interface's GUID, name and label the adapter's device id and name).
    /// </summary>
    internal sealed partial class WLanAgent
    {
        /// <summary> The interface the scan runs on; set before Start. </summary>
        internal void SetInterface(Guid interfaceGuid, string adapterDeviceId, string adapterName)
        {
            sessionId = interfaceGuid;
            name = adapterDeviceId;
            label = adapterName;
        }

        private void DebugOut(string msg)
        {
            OutputHelper.WriteLine("<WLanAgent " + label + "> " + msg);
        }

        void IAgentLifecycle.Start()
        {
            if (isDisposed) return;
            if (WLanProxy == null)
            {
                WLanProxy = InProcFactory.CreateProxy<IAgentWLan>(this);
                WLanProxy.Init();
            }
            AgentReturn ret = WLanProxy.StartWLanScan(prio ?? new AgentPrio(1), sessionId, Environment.OSVersion.Version.Major >= 6, name, label);
            if (sink != null) sink.ReportStatus("WLan start: " + ret);
        }

        /// <summary> Reads the profile (all profiles when empty) of the interface anew. </summary>
        internal void ForceProfileRefresh(string profileName)
        {
            if (WLanProxy != null) WLanProxy.ForceProfileRefresh(sessionId, profileName);
        }

        /// <summary> Tells the WLAN agent the adapter's new state. </summary>
        internal void SignalAdapterState(AdapterStateValues adapterState)
        {
            if (WLanProxy != null) WLanProxy.SignalAdapterState(adapterState);
        }

        void IAgentLifecycle.Stop()
        {
            if (WLanProxy != null) WLanProxy.Abort();
        }

        void IAgentLifecycle.Reconnect()
        {
            // an open connection stays as it is; a lost one is made anew and the agent started again
            if (InProcFactory.IsOpen(WLanProxy)) return;
            WLanProxy = null;
            if (!isDisposed) ((IAgentLifecycle)this).Start();
        }

        void IAgentLifecycle.SetPrio(AgentPrio newPrio)
        {
            prio = newPrio;
            if (WLanProxy != null) WLanProxy.ChangePrio(newPrio);
        }

        void IAgentLifecycle.Close()
        {
            if (WLanProxy == null) return;
            try
            {
                WLanProxy.Cleanup();
            }
            catch (Exception ex)
            {
                DebugOut("cleanup failed: " + ex.Message);
            }
            WLanProxy = null;
        }

        public void StateChanged(StateChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ReportStatus("WLan " + args.actState);
        }

        public void PrioChanged(PrioChange args)
        {
            if (!isDisposed && sink != null && args != null) sink.ApplyPrio(args.actPrio);
        }

        public void IsAlive()
        {
            if (!isDisposed && sink != null) sink.ReportMessage("WLan alive");
        }
    }
}
