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
    public sealed class AgentHomePlugIF : AgentBase<IAgentHomePlug, IAgentHomePlugCallback>, IAgentHomePlug
    {
        private HomePlugScanContext scanContext;

        public AgentHomePlugIF() : base(AgentType.IAgentHomePlug, false)
        {
            scanContext = new HomePlugScanContext(this);
        }

        protected override ICallbackHandler<IAgentHomePlugCallback> CreateCallbackInstance()
        {
            return new AgentHomePlugCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            HomePlugScanContext context = scanContext;
            scanContext = null;
            if (context != null)
            {
                context.Dispose();
            }
        }

        public override StateChange GetAlive(bool WithCallback)
        {
            StateChange state = base.GetAlive(WithCallback);
            HomePlugScanContext context = scanContext;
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
            return scanContext.StartDetect(prio, AdapterID, AdapterMac, ClientDataRootPath);
        }

        public AgentReturn AdapterIPChanged(string AdapterID, string AdapterIPAddress, string AdapterSubnet, MACAddress AdapterMac)
        {
            return scanContext.AdapterIPChanged(AdapterID, AdapterIPAddress, AdapterSubnet, AdapterMac);
        }

        public HomePlugResult SearchHomePlugResult()
        {
            return scanContext.LastResult;
        }

        public AgentReturn SetClientDataRootPath(string ClientDataRootPath)
        {
            return scanContext.SetClientDataRootPath(ClientDataRootPath);
        }
    }
}
