using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using MInfraIS2Agents.Helper;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Search session of the powerline agent: checks the driver library before the scanner thread
    /// starts, starts a new search when the adapter's address changes and keeps the last list;
    /// the devices found are written to the object database.
    /// </summary>
    public sealed class HomePlugScanContext : ScanContextBase<HomePlugScanner, HomePlugScanStartParams, IAgentHomePlugCallback>
    {
        private readonly DBCMIOBWorker database = new DBCMIOBWorker();
        private readonly object resultLock = new object();
        private HomePlugResult lastResult;
        private HomePlugScanStartParams current;
        private volatile string dataRoot;

        public HomePlugScanContext(IAgentBaseMainProtected<IAgentHomePlugCallback> mainAgent) : base(mainAgent, "HomePlugAgentMain")
        {
            MainAgent.SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.ChangePrioSupported | CapabilitiesFlags.PauseSupported);
            MainAgent.SetAbortTimeout(10000);
        }

        /// <summary>Where the scanner writes the devices it finds.</summary>
        internal DBCMIOBWorker Database
        {
            get { return database; }
        }

        protected override AgentReturn OnInit()
        {
            database.StartManagMIOBs("HomePlugAgentMain" + ShortUUID + "DBC_MIOB");
            return AgentReturn.OK;
        }

        protected override AgentReturn OnCleanup()
        {
            database.StopManagMIOBs();
            return AgentReturn.OK;
        }

        /// <summary>The last complete list of the search; null before the first one.</summary>
        public HomePlugResult LastResult
        {
            get { lock (resultLock) { return lastResult; } }
            internal set { lock (resultLock) { lastResult = value; } }
        }

        /// <summary>The data folder of the client that started the search.</summary>
        public string DataRoot
        {
            get { return dataRoot; }
        }

        /// <summary>
        /// Asks the driver library for its version; where it is missing the start is refused and
        /// ERROR_NOT_SUPPORTED becomes the agent's last error.
        /// </summary>
        protected override AgentReturn OnStart(HomePlugScanStartParams startParams)
        {
            try
            {
                startParams.DriverVersion = SoftPlugDriver.GetDriverVersion();
            }
            catch (Exception ex) when (SoftPlugDriver.IsMissing(ex))
            {
                startParams.Status = "driver missing: " + ex.Message;
                MainAgent.SetLastError((int)SystemErrorCodes.ERROR_NOT_SUPPORTED);
                return AgentReturn.NotSupported;
            }
            MainAgent.SetLastError(0);
            return AgentReturn.OK;
        }

        public AgentReturn StartDetect(AgentPrio prio, string adapterID, MACAddress adapterMac, string clientDataRootPath)
        {
            dataRoot = clientDataRootPath;
            HomePlugScanStartParams startParams = new HomePlugScanStartParams(adapterID, this, adapterID, adapterMac, MainAgent.GetCallbackInstance());
            current = startParams;
            return Start(prio, startParams);
        }

        /// <summary>
        /// A new address of the searched adapter starts a new search at once; another adapter's
        /// is a wrong parameter.
        /// </summary>
        public AgentReturn AdapterIPChanged(string adapterID, string adapterIPAddress, string adapterSubnet, MACAddress adapterMac)
        {
            HomePlugScanStartParams startParams = current;
            if (startParams == null)
            {
                return AgentReturn.NotInit;
            }
            if (adapterID != startParams.AdapterID)
            {
                return AgentReturn.ErrorParameter;
            }
            return ForceRefresh(1000) ? AgentReturn.OK : AgentReturn.ErrorNotAllowed;
        }

        public AgentReturn SetClientDataRootPath(string clientDataRootPath)
        {
            if (string.IsNullOrEmpty(clientDataRootPath))
            {
                return AgentReturn.ErrorParameter;
            }
            dataRoot = clientDataRootPath;
            return AgentReturn.OK;
        }

        public Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint { Label = label };
            footprint.Table["State"] = MainAgent.GetState().actState.ToString();
            footprint.Table["DataRoot"] = dataRoot ?? string.Empty;
            HomePlugScanStartParams startParams = current;
            if (startParams != null)
            {
                footprint.Table["Adapter"] = startParams.AdapterID + " " + startParams.AdapterMac;
                footprint.Table["Status"] = startParams.Status;
                footprint.Table["DriverVersion"] = startParams.DriverVersion.ToString();
            }
            HomePlugResult result = LastResult;
            footprint.Table["Devices"] = result != null && result.devices != null ? result.devices.Count.ToString() : "0";
            return footprint;
        }
    }
}
