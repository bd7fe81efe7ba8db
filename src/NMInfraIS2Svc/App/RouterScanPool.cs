/*
 * Holds the router agent's scan-pool state: the callback taken from the main agent, a
 * transfer-rate agent, and one database worker that is kept both as DBCMIOBWorker and as
 * IManagMIOBDatabase. The lifecycle runs in a fixed order. The constructor configures the main
 * agent, OnInit starts the database worker, OnCleanup stops scans before stopping that worker, and
 * OnDispose only drops references. When a non-master worker finishes while the agent is idle, it
 * is unregistered. The nested ChangeFilter edits IP/MAC and router records in place and reports
 * whether it changed them.
 */
using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents;
using MInfraIS2Agents.Scan;

namespace App
{
    internal sealed partial class RouterScanPool : ScanPoolBase<IAgentRouterI2Callback>, ISsdpDiscoverySignals, ITr64Signals, IPoolScannerSignals
    {
        internal const string TransferRateOnText = "TransferRateScanning_ON";

        internal const string TransferRateOffText = "TransferRateScanning_OFF";

        private IAgentRouterI2Callback callback;

        private const string AgentTag = "RT2";

        private const string SsdpServiceName = "routerI2SSDP";

        private const int ScanIntervalMs = 2000;

        private TRtrAgentI2.TRtrAgentI2 transferRateAgent;

        private Guid scanId;

        private string statusText;

        private IManagMIOBDatabase database;

        private object stateLock = new object();

        private object callbackLock = new object();

        private DBCMIOBWorker dbWorker = new DBCMIOBWorker();

        /// <summary>
        /// The base receives the text of id 401 as the pool name, and OnInit reuses that same id
        /// when it names the database worker. The constructor calls MainAgent at once, so the main
        /// agent must already be able to hand out its callback instance and accept settings.
        /// </summary>
        internal RouterScanPool(IAgentBaseMainProtected<IAgentRouterI2Callback> mainAgent) : base(mainAgent, StringResources.GetString(401))
        {
            callback = MainAgent.GetCallbackInstance();
            // Both fields point to the same worker object, and OnDispose clears both of them.
            database = dbWorker;
            // default(CapabilitiesFlags) is the enum's zero value.
            MainAgent.SetCapabilities(default(CapabilitiesFlags));
            MainAgent.SetAbortTimeout(500);
            transferRateAgent = new TRtrAgentI2.TRtrAgentI2();
        }

        /// <summary>
        /// Nothing is stopped here, because stopping the scans and the worker belongs to OnCleanup.
        /// After this runs, the null checks in OnInit and OnCleanup skip the worker.
        /// </summary>
        protected override void OnDispose()
        {
            callback = null;
            transferRateAgent = null;
            dbWorker = null;
            database = null;
        }

        protected override AgentReturn OnInit()
        {
            if (dbWorker != null)
            {
                // The format text of id 384 gets two arguments: the pool name text (id 401) and
                // ShortUUID.
                dbWorker.StartManagMIOBs(string.Format(StringResources.GetString(384), StringResources.GetString(401), ShortUUID));
            }
            return AgentReturn.OK;
        }

        protected override AgentReturn OnCleanup()
        {
            // Scans are stopped first, and only then is the database worker stopped.
            StopScans();
            if (dbWorker != null)
            {
                dbWorker.StopManagMIOBs();
            }
            return AgentReturn.OK;
        }

        protected override void OnWorkerStart(IScanPoolWorker worker)
        {
            DebugOut(string.Format(StringResources.GetString(408), worker.WorkerId));
        }

        protected override void OnWorkerFinished(IScanPoolWorker worker, int error)
        {
            DebugOut(string.Format(StringResources.GetString(459), worker.WorkerId, error));
            // Master workers stay registered. A finished non-master worker is unregistered only
            // when the main agent reports AgentState.Idle, so while the agent is busy it stays
            // registered.
            if (!worker.IsMasterWorker)
            {
                if (AgentState.Idle == MainAgent.GetState().actState)
                {
                    var flag = UnregisterWorker(worker.WorkerId);
                }
            }
        }

        /// <summary>
        /// Groups one TR-64 router record, its detect result and the pool that owns them.
        /// </summary>
        private sealed class RouterDetectContext
        {
            public CMIOB_TR64Router router;

            public TRtrAgentI2.TR64I2DetectResult detectResult;

            public RouterScanPool owner;

            public RouterDetectContext()
            {
            }
        }

        /// <summary>
        /// Pairs a found flag with the detect context it refers to.
        /// </summary>
        private sealed class DetectRequestState
        {
            public bool found;

            public RouterDetectContext context;

            public DetectRequestState()
            {
            }
        }

        /// <summary>
        /// One shared Instance plus two static delegate fields typed by DBCMIOBWorker. The filter
        /// methods change the record passed by ref and return true only when they changed it.
        /// </summary>
        [Serializable]
        private sealed class ChangeFilter
        {
            public static DBCMIOBWorker.RefCMIOBListChanged<CMIOB_IPMac> IpMacChanged;

            public static DBCMIOBWorker.RefCMIOBChanged<CMIOB_TR64Router> RouterChanged;

            public static readonly ChangeFilter Instance = new ChangeFilter();

            public ChangeFilter()
            {
            }

            /// <summary>
            /// Only an entry that is NotDetected and typed RasFakeTunnel changes. For example, such
            /// an entry gets NodeTyp Unknown and a new LastModifiedDateTime, and the method returns
            /// true. Any other entry is left as it is and the method returns false. continueScan is
            /// true on every path.
            /// </summary>
            internal bool FilterIpMacChange(ref CMIOB_IPMac ipMac, out bool continueScan)
            {
                bool changed = false;
                continueScan = true;
                if (ipMac.Visibility == Visibility.NotDetected)
                {
                    if (IPMacType.RasFakeTunnel == ipMac.NodeTyp)
                    {
                        ipMac.NodeTyp = IPMacType.Unknown;
                        ipMac.LastModifiedDateTime = DateTime.Now;
                        changed = true;
                    }
                }
                return changed;
            }

            /// <summary>
            /// A null router gives false and no change. Any other router gets
            /// ForceHostListInProgress set and its timestamp renewed, and the method returns true.
            /// </summary>
            internal bool FilterRouterChange(ref CMIOB_TR64Router router)
            {
                bool changed = false;
                if (router != null)
                {
                    router.ForceHostListInProgress = true;
                    router.LastModifiedDateTime = DateTime.Now;
                    changed = true;
                }
                return changed;
            }
        }
    }
}
