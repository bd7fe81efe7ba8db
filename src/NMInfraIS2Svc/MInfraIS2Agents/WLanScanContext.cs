using System;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Scan session of the WLAN agent: checks that the WLAN API opens before the scanner thread
    /// starts, hands profile refresh requests to the running scanner and pauses the scan while the
    /// adapter cannot see networks.
    /// </summary>
    public sealed class WLanScanContext : ScanContextBase<WLanScanner, WLanScanStartParams, IAgentWLanCallback>
    {
        private readonly DBCMIOBWorker database = new DBCMIOBWorker();
        private WLanScanStartParams current;

        public WLanScanContext(IAgentBaseMainProtected<IAgentWLanCallback> mainAgent) : base(mainAgent, "WLanAgentMain")
        {
            MainAgent.SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.ChangePrioSupported | CapabilitiesFlags.PauseSupported);
            MainAgent.SetAbortTimeout(5000);
        }

        protected override AgentReturn OnInit()
        {
            database.StartManagMIOBs("WLanAgentMain" + ShortUUID + "DBC_MIOB");
            return AgentReturn.OK;
        }

        protected override AgentReturn OnCleanup()
        {
            database.StopManagMIOBs();
            return AgentReturn.OK;
        }

        /// <summary>
        /// Opens the WLAN API once to see that it answers; its error (ERROR_NOT_SUPPORTED where
        /// wlanapi is missing) becomes the agent's last error.
        /// </summary>
        protected override AgentReturn OnStart(WLanScanStartParams startParams)
        {
            WlanApiHelper probe = new WlanApiHelper();
            SystemErrorCodes code = probe.WlanOpen(ClientVersion(startParams.Vista));
            if (code != SystemErrorCodes.ERROR_SUCCESS)
            {
                MainAgent.SetLastError((int)code);
                return code == SystemErrorCodes.ERROR_NOT_SUPPORTED ? AgentReturn.NotSupported : AgentReturn.NotPossible;
            }
            probe.WlanClose();
            MainAgent.SetLastError(0);
            return AgentReturn.OK;
        }

        internal static WlanClientVersionFlags ClientVersion(bool vista)
        {
            return vista ? WlanClientVersionFlags.WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED : WlanClientVersionFlags.WLAN_CLIENT_VERSION_XP_SP2;
        }

        public AgentReturn StartWLanScan(AgentPrio prio, Guid interfaceGuid, bool vista, string deviceID, string deviceName)
        {
            WLanScanStartParams startParams = new WLanScanStartParams(deviceName ?? deviceID, this, interfaceGuid, vista, deviceID, deviceName, database);
            AgentReturn ret = Start(prio, startParams);
            if (ret == AgentReturn.OK)
            {
                current = startParams;
            }
            return ret;
        }

        /// <summary>
        /// Queues the profile (all profiles when no name is given) for the running scanner of the
        /// interface and wakes it.
        /// </summary>
        public void ForceProfileRefresh(Guid interfaceGuid, string profileName)
        {
            WLanScanStartParams startParams = current;
            if (startParams == null || (interfaceGuid != Guid.Empty && interfaceGuid != startParams.InterfaceGuid))
            {
                return;
            }
            lock (startParams.ProfileRefresh)
            {
                startParams.ProfileRefresh.Enqueue(profileName ?? string.Empty);
            }
            ForceRefresh(1000);
        }

        /// <summary>
        /// Pauses the scan while the adapter is switched off, removed or in error, and resumes it
        /// when the adapter is back.
        /// </summary>
        public void SignalAdapterState(AdapterStateValues adapterState)
        {
            bool? scan = ScanAllowed(adapterState);
            AgentState state = MainAgent.GetState().actState;
            if (scan == false && state == AgentState.TaskRunning)
            {
                Pause();
            }
            else if (scan == true && state == AgentState.TaskPaused)
            {
                Resume();
            }
        }

        /// <summary>
        /// Whether an adapter in this state can see networks; null when the state says nothing.
        /// A WLAN adapter without a connection (L2MediaWLan_Down) still scans.
        /// </summary>
        internal static bool? ScanAllowed(AdapterStateValues adapterState)
        {
            switch (adapterState)
            {
                case AdapterStateValues.NotInit:
                    return null;
                case AdapterStateValues.Error:
                case AdapterStateValues.Disabled:
                case AdapterStateValues.NotFoundButInDB:
                case AdapterStateValues.HardwareRemoved:
                    return false;
                default:
                    return true;
            }
        }

        public Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint { Label = label };
            WLanScanStartParams startParams = current;
            footprint.Table["State"] = MainAgent.GetState().actState.ToString();
            if (startParams != null)
            {
                footprint.Table["Interface"] = startParams.InterfaceGuid.ToString();
                footprint.Table["Status"] = startParams.Status;
                footprint.Table["Bssids"] = startParams.BssCount.ToString();
                footprint.Table["Profiles"] = startParams.ProfileCount.ToString();
            }
            return footprint;
        }
    }
}
