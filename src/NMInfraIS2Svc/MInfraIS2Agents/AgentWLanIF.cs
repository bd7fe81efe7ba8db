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
    public sealed class AgentWLanIF : ScanContextAgent<IAgentWLan, IAgentWLanCallback>, IAgentWLan
    {
        private WLanScanContext ScanContext { get { return GetScanContext<WLanScanContext>(); } }

        public AgentWLanIF() : base(AgentType.IAgentWLan)
        {
            SetScanContext(new WLanScanContext(this));
        }

        protected override ICallbackHandler<IAgentWLanCallback> CreateCallbackInstance()
        {
            return new AgentWLanCallbackHandler(this);
        }

        /// <summary>
        /// Lets go of the scan context before disposing it.
        /// </summary>
        protected override void OnDispose()
        {
            DisposeScanContext(true);
        }

        public override Footprint GetFootprintTable(int label)
        {
            return ScanContext.GetFootprintTable(label);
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
            return ScanContext.StartWLanScan(prio, interfaceGuid, bVista, AdapterDeviceID, AdapterDeviceName);
        }

        public void ForceProfileRefresh(Guid interfaceGuid, string ProfileName)
        {
            ScanContext.ForceProfileRefresh(interfaceGuid, ProfileName);
        }

        public void SignalAdapterState(AdapterStateValues adapterState)
        {
            ScanContext.SignalAdapterState(adapterState);
        }
    }
}
