using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The WLAN agent of one wireless interface: reads the access points, the networks and the
    /// profiles the interface sees through the Native Wifi API (WlanApiHelper) and writes them to
    /// the object database as CMIOB_WLanBssid and CMIOB_WLanProfile, again on each WLAN
    /// notification and periodically (WLanScanContext, WLanScanner).
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsBH", InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentWLanIF : AgentBase<IAgentWLan, IAgentWLanCallback>, IAgentWLan
    {
        private WLanScanContext scanContext;

        public AgentWLanIF() : base(AgentType.IAgentWLan, false)
        {
            scanContext = new WLanScanContext(this);
        }

        protected override ICallbackHandler<IAgentWLanCallback> CreateCallbackInstance()
        {
            return new AgentWLanCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            WLanScanContext context = scanContext;
            scanContext = null;
            if (context != null)
            {
                context.Dispose();
            }
        }

        public override StateChange GetAlive(bool WithCallback)
        {
            StateChange state = base.GetAlive(WithCallback);
            WLanScanContext context = scanContext;
            return context != null ? context.GetAlive(state) : state;
        }

        public AgentReturn Init()
        {
            AgentReturn ret = CheckInit();
            if (ret != AgentReturn.OK)
            {
                return ret;
            }
            AddCallback();
            return scanContext.Init();
        }

        public AgentReturn Cleanup()
        {
            AgentReturn ret = CheckCleanup();
            return ret == AgentReturn.OK ? scanContext.Cleanup() : ret;
        }

        public AgentReturn Pause()
        {
            AgentReturn ret = CheckPause();
            return ret == AgentReturn.OK ? scanContext.Pause() : ret;
        }

        public AgentReturn Resume()
        {
            AgentReturn ret = CheckResume();
            return ret == AgentReturn.OK ? scanContext.Resume() : ret;
        }

        public AgentReturn Abort()
        {
            AgentReturn ret = CheckAbort();
            return ret == AgentReturn.OK ? scanContext.Abort() : ret;
        }

        public void ChangePrio(AgentPrio prio)
        {
            AddCallback();
            scanContext.ChangePrio(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            return scanContext.GetFootprintTable(label);
        }

        /// <summary>
        /// Starts the scan of the interface; when the WLAN API cannot be opened the agent stays
        /// Idle with the API's error as its last error, and the answer says why.
        /// </summary>
        public AgentReturn StartWLanScan(AgentPrio prio, Guid interfaceGuid, bool bVista, string AdapterDeviceID, string AdapterDeviceName)
        {
            AgentReturn ret = CheckStartXXX();
            if (ret != AgentReturn.OK)
            {
                return ret;
            }
            if (interfaceGuid == Guid.Empty || string.IsNullOrEmpty(AdapterDeviceID))
            {
                return AgentReturn.ErrorParameter;
            }
            AddCallback();
            return scanContext.StartWLanScan(prio, interfaceGuid, bVista, AdapterDeviceID, AdapterDeviceName);
        }

        public void ForceProfileRefresh(Guid interfaceGuid, string ProfileName)
        {
            scanContext.ForceProfileRefresh(interfaceGuid, ProfileName);
        }

        public void SignalAdapterState(AdapterStateValues adapterState)
        {
            scanContext.SignalAdapterState(adapterState);
        }
    }
}
