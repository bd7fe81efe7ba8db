using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MSystemHlp.Container;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The powerline agent of one Ethernet adapter: searches the powerline devices behind it
    /// through the driver library (HomePlugScanContext, HomePlugScanner), tells the client each
    /// new device (FoundHomePlugDevice) and each changed list (HomePlugListComplete), and keeps the
    /// last list for SearchHomePlugResult.
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsBH", InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentHomePlugIF : ScanContextAgent<IAgentHomePlug, IAgentHomePlugCallback>, IAgentHomePlug
    {
        private HomePlugScanContext ScanContext { get { return GetScanContext<HomePlugScanContext>(); } }

        public AgentHomePlugIF() : base(AgentType.IAgentHomePlug)
        {
            SetScanContext(new HomePlugScanContext(this));
        }

        protected override ICallbackHandler<IAgentHomePlugCallback> CreateCallbackInstance()
        {
            return new AgentHomePlugCallbackHandler(this);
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
        /// Starts the search behind the adapter; where the driver library is missing the agent
        /// stays Idle with ERROR_NOT_SUPPORTED as its last error and answers NotSupported.
        /// </summary>
        public AgentReturn StartDetect(AgentPrio prio, string AdapterID, MACAddress AdapterMac, string ClientDataRootPath)
        {
            AgentReturn ret = CheckStartXXX();
            if (ret != AgentReturn.OK)
            {
                return ret;
            }
            if (string.IsNullOrEmpty(AdapterID) || AdapterMac == null || AdapterMac.IsNull())
            {
                return AgentReturn.ErrorParameter;
            }
            AddCallback();
            return ScanContext.StartDetect(prio, AdapterID, AdapterMac, ClientDataRootPath);
        }

        public AgentReturn AdapterIPChanged(string AdapterID, string AdapterIPAddress, string AdapterSubnet, MACAddress AdapterMac)
        {
            return ScanContext.AdapterIPChanged(AdapterID, AdapterIPAddress, AdapterSubnet, AdapterMac);
        }

        public HomePlugResult SearchHomePlugResult()
        {
            return ScanContext.LastResult;
        }

        public AgentReturn SetClientDataRootPath(string ClientDataRootPath)
        {
            return ScanContext.SetClientDataRootPath(ClientDataRootPath);
        }
    }
}
