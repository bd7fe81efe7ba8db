using System;
using System.Collections.Generic;
using System.ServiceModel;
using AgentClients;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SystemNetwork;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The agent of one network adapter (one instance per adapter, started by the scan manager).
    /// StartScan opens an AgentSession with the agent clients that fit the adapter: IP/MAC for an
    /// adapter with an address, the two router agents for its gateway, HomePlug for Ethernet,
    /// WLAN for a wireless adapter, each unless the adapter's (volatile) action mode blocks it.
    /// ChangeEvent starts anew what depends on a changed address or gateway; the Force* operations
    /// go to the matching client; IP/MAC results are called back to the client of this agent.
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsBH", InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentAdapterIF : AgentBase<IAgentAdapter, IAgentAdapterCallback>, IAgentAdapter
    {
        internal const string IpMac = "IpMac";
        internal const string Router = "Router";
        internal const string RouterI2 = "RouterI2";
        internal const string HomePlug = "HomePlug";
        internal const string WLan = "WLan";

        /// <summary>Interval of the IP/MAC scans (ms); the client reconnects after three without a result.</summary>
        internal const int IPMacScanInterval = 30000;

        readonly object syncRoot = new object();
        AgentSession session;
        CMIOB_Adapter adapter;
        string clientDataRootPath;
        ActionMode volActionState;
        bool transferRateScanning;

        /// <summary>Makes the client of the named agent for the adapter; reports go to the sink.</summary>
        internal Func<string, CMIOB_Adapter, IAgentSink, IAgentLifecycle> CreateClient;

        public AgentAdapterIF() : base(AgentType.IAgentAdapter, false)
        {
            CreateClient = CreateAgentClient;
        }

        protected override ICallbackHandler<IAgentAdapterCallback> CreateCallbackInstance()
        {
            return new AgentAdapterCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            EndSession(false);
        }

        #region choice of the agents

        /// <summary>The agents that fit the adapter under its action mode and volatile override.</summary>
        internal static List<string> AgentsFor(CMIOB_Adapter a)
        {
            List<string> names = new List<string>();
            if (a == null)
                return names;
            ActionMode mode = a.ActionMode | a.volActionState;
            bool hasAddress = FirstAddress(a.IPAddressv4) != null;
            if (hasAddress && (mode & ActionMode.BlockIPMacScan) == 0)
                names.Add(IpMac);
            if (hasAddress && (FirstAddress(a.DefaultIPGatewayIPv4) != null) && (mode & ActionMode.BlockRouterScan) == 0)
            {
                names.Add(Router);
                names.Add(RouterI2);
            }
            if (IsEthernet(a.NetwInterfaceType) && (mode & ActionMode.BlockHomePlugScan) == 0)
                names.Add(HomePlug);
            if (IsWireless(a.NetwInterfaceType) && (mode & ActionMode.BlockWLanScan) == 0)
                names.Add(WLan);
            return names;
        }

        static bool IsEthernet(NetwInterfaceTypeValues type)
        {
            return type == NetwInterfaceTypeValues.Ethernet || type == NetwInterfaceTypeValues.FastEther
                || type == NetwInterfaceTypeValues.FastEtherFX || type == NetwInterfaceTypeValues.GigabitEthernet;
        }

        static bool IsWireless(NetwInterfaceTypeValues type)
        {
            return type == NetwInterfaceTypeValues.IEEE80211 || type == NetwInterfaceTypeValues.Ethernet80211;
        }

        /// <summary>The first address of the list that is set, null when there is none.</summary>
        static string FirstAddress(string[] addresses)
        {
            if (addresses != null)
                foreach (string address in addresses)
                    if (!string.IsNullOrEmpty(address) && address != "0.0.0.0")
                        return address;
            return null;
        }

        IAgentLifecycle CreateAgentClient(string name, CMIOB_Adapter a, IAgentSink sink)
        {
            switch (name)
            {
                case IpMac:
                    return new IpMacAgent(sink, IpMac, a.DeviceID, IPMacScanInterval, clientDataRootPath);
                case Router:
                    return new RouterAgent(sink, FirstAddress(a.DefaultIPGatewayIPv4), a.DeviceID, a.wmiGUID);
                case RouterI2:
                    return new RouterAgent2(sink, FirstAddress(a.IPAddressv4), RouterI2 + " " + a.Name);
                case HomePlug:
                    return new HomePlugAgent(sink, a.DeviceID, string.IsNullOrEmpty(a.MACAddress) ? MACAddress.Null : MACAddress.Parse(a.MACAddress), clientDataRootPath);
                case WLan:
                    WLanAgent wlan = new WLanAgent(sink);
                    wlan.SetInterface(a.wmiGUID, a.DeviceID, a.Name);
                    return wlan;
                default:
                    throw new ArgumentException("no agent " + name, "name");
            }
        }

        /// <summary>
        /// Brings the session to the agents that fit the adapter now: ends those that no longer
        /// fit and starts the missing ones. Returns how many could not be started.
        /// </summary>
        int ApplyAgents()
        {
            List<string> wanted = AgentsFor(adapter);
            foreach (string name in session.AgentNames)
                if (!wanted.Contains(name))
                    session.RemoveAgent(name);
            int errors = 0;
            foreach (string name in wanted)
            {
                if (session.GetAgent(name) != null)
                    continue;
                try
                {
                    session.AddAgent(name, CreateClient(name, adapter, session));
                    if (transferRateScanning && (name == Router || name == RouterI2))
                        RouterRequest(name, r => r.SetTransferRateScanning(true), r => r.SetTransferRateScanning(true));
                }
                catch (Exception ex)
                {
                    errors++;
                    Trace("start of " + name + " failed: " + ex.Message);
                    session.RemoveAgent(name);
                }
            }
            return errors;
        }

        void ReportErrors(int errors)
        {
            if (errors == 0)
                return;
            SetLastError(errors);
            IAgentAdapterCallback callback = GetCallbackInstance();
            if (callback != null)
                callback.ScanErrors(errors);
        }

        void OnIpMacResult(IPMacResult result)
        {
            IAgentAdapterCallback callback = GetCallbackInstance();
            if (callback != null)
                callback.IPMacResult(result);
        }

        /// <summary>Ends the session; with tell the client hears that the adapter left the scan.</summary>
        void EndSession(bool tell)
        {
            AgentSession ended;
            string deviceId;
            lock (syncRoot)
            {
                ended = session;
                session = null;
                deviceId = adapter != null ? adapter.DeviceID : null;
            }
            if (ended == null)
                return;
            ended.IpMacResultReceived -= OnIpMacResult;
            ended.Dispose();
            IAgentAdapterCallback callback = GetCallbackInstance();
            if (tell && callback != null)
                callback.AdapterCountChange(deviceId, false);
        }

        #endregion

        #region IAgentBase

        public AgentReturn Init()
        {
            AgentReturn ret = CheckInit();
            if (ret != AgentReturn.OK)
                return ret;
            AddCallback();
            SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        public AgentReturn Abort()
        {
            AgentReturn ret = CheckAbort();
            if (ret != AgentReturn.OK)
                return ret;
            EndSession(true);
            SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        /// <summary>Stops the agents of the session; Resume starts them again.</summary>
        public AgentReturn Pause()
        {
            AgentReturn ret = CheckPause();
            if (ret != AgentReturn.OK)
                return ret;
            ForEachClient(c => c.Stop());
            SetState(AgentState.TaskPaused);
            return AgentReturn.OK;
        }

        public AgentReturn Resume()
        {
            AgentReturn ret = CheckResume();
            if (ret != AgentReturn.OK)
                return ret;
            ForEachClient(c => c.Start());
            SetState(AgentState.TaskRunning);
            return AgentReturn.OK;
        }

        public AgentReturn Cleanup()
        {
            AgentReturn ret = CheckCleanup();
            if (ret != AgentReturn.OK)
                return ret;
            EndSession(true);
            SetState(AgentState.NotInit);
            return AgentReturn.OK;
        }

        public void ChangePrio(AgentPrio prio)
        {
            AddCallback();
            AgentSession s;
            lock (syncRoot)
                s = session;
            if (s != null)
                s.ApplyPrio(prio);
            SetPrioSuccess(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            Footprint footprint = new Footprint { Label = label };
            lock (syncRoot)
            {
                footprint.Table["DeviceID"] = adapter != null ? adapter.DeviceID : string.Empty;
                footprint.Table["Agents"] = session != null ? string.Join(",", session.AgentNames) : string.Empty;
                footprint.Table["Status"] = session != null ? session.LastStatus : null;
            }
            return footprint;
        }

        #endregion

        #region IAgentAdapter

        public AgentReturn StartScan(CMIOB_Adapter CMIOB_Adapter, CMIOB_Adapter CMIOB_AdapterLast, AdapterInfoChanges AdaptInfoChanges, string SetClientDataRootPath)
        {
            AgentReturn ret = CheckStartXXX();
            if (ret != AgentReturn.OK)
                return ret;
            if (CMIOB_Adapter == null || string.IsNullOrEmpty(CMIOB_Adapter.DeviceID))
                return AgentReturn.ErrorParameter;
            AddCallback();
            int errors;
            lock (syncRoot)
            {
                adapter = CMIOB_Adapter;
                volActionState = adapter.volActionState;
                if (SetClientDataRootPath != null)
                    clientDataRootPath = SetClientDataRootPath;
                session = new AgentSession();
                session.IpMacResultReceived += OnIpMacResult;
                session.ApplyPrio(actPrio);
                SetState(AgentState.TaskRunning);
                errors = ApplyAgents();
            }
            IAgentAdapterCallback callback = GetCallbackInstance();
            if (callback != null)
                callback.AdapterCountChange(CMIOB_Adapter.DeviceID, true);
            ReportErrors(errors);
            return AgentReturn.OK;
        }

        /// <summary>
        /// A new address starts the IP/MAC and router agents anew and tells HomePlug; a new gateway
        /// starts the router agents anew; agents that no longer fit end, new fitting ones start.
        /// </summary>
        public AgentReturn ChangeEvent(CMIOB_Adapter CMIOB_AdapterAct, CMIOB_Adapter CMIOB_AdapterLast, AdapterInfoChanges AdaptInfoChanges, IPAddressesChange iPAddressesChange)
        {
            if (CMIOB_AdapterAct == null)
                return AgentReturn.ErrorParameter;
            AddCallback();
            int errors;
            lock (syncRoot)
            {
                if (session == null)
                    return AgentReturn.ErrorNotAllowed;
                adapter = CMIOB_AdapterAct;
                adapter.volActionState = volActionState;
                if (iPAddressesChange == IPAddressesChange.IP)
                    session.RemoveAgent(IpMac);
                if (iPAddressesChange != IPAddressesChange.None)
                {
                    session.RemoveAgent(Router);
                    session.RemoveAgent(RouterI2);
                }
                errors = ApplyAgents();
                HomePlugAgent homePlug = session.GetAgent(HomePlug) as HomePlugAgent;
                if (iPAddressesChange == IPAddressesChange.IP && homePlug != null)
                    Safe(() => homePlug.AdapterIPChanged(FirstAddress(adapter.IPAddressv4), FirstAddress(adapter.IPSubnetv4)), "AdapterIPChanged");
                WLanAgent wlan = session.GetAgent(WLan) as WLanAgent;
                if ((AdaptInfoChanges & AdapterInfoChanges.OperationalStatus) != 0 && wlan != null)
                    Safe(() => wlan.SignalAdapterState(adapter.AdapterState), "SignalAdapterState");
            }
            ReportErrors(errors);
            return AgentReturn.OK;
        }

        public void ForceWLanRefresh(string ProfileName)
        {
            WLanAgent wlan = Client(WLan) as WLanAgent;
            if (wlan != null)
                Safe(() => wlan.ForceProfileRefresh(ProfileName), "ForceWLanRefresh");
        }

        /// <summary>The client's action mode for the adapter: the agents follow it at once.</summary>
        public void ForceAdapterActionMode(AdapterActionModeParamsEx ActionModeParams)
        {
            if (ActionModeParams == null || ActionModeParams.ActionModeParams == null)
                return;
            ApplyMode(a =>
            {
                a.ActionMode = ActionModeParams.ActionModeParams.Action;
                a.MaxIPMacScans = ActionModeParams.ActionModeParams.MaxIPMacScans;
            });
        }

        public void VolatileOverrideActionMode(ActionMode add2volActionState, ActionMode remove4volActionState)
        {
            ApplyMode(a =>
            {
                volActionState = (volActionState | add2volActionState) & ~remove4volActionState;
                a.volActionState = volActionState;
            });
        }

        public void ForceRouterAcquireExtData()
        {
            RouterRequest(Router, r => r.GetExtData(), null);
            RouterRequest(RouterI2, null, r => r.GetExtData());
        }

        public void ForceRouterAcquireDeviceInfoData()
        {
            RouterRequest(Router, r => r.GetDeviceInfoData(), null);
        }

        public void ForceRouterAcquireHostList()
        {
            RouterRequest(Router, r => r.GetHostList(), null);
            RouterRequest(RouterI2, null, r => r.GetHostList());
        }

        public void ForceRouterAcquireEasySupportState()
        {
            RouterRequest(Router, r => r.GetEasySupportState(), null);
            RouterRequest(RouterI2, null, r => r.GetEasySupportState());
        }

        /// <summary>Kept for router agents started later and handed to the running ones.</summary>
        public void SetRouterTransferRateScanning(bool on)
        {
            lock (syncRoot)
                transferRateScanning = on;
            RouterRequest(Router, r => r.SetTransferRateScanning(on), null);
            RouterRequest(RouterI2, null, r => r.SetTransferRateScanning(on));
        }

        /// <summary>Kept for agents started later and handed to the running HomePlug agent.</summary>
        public void SetClientDataRootPath(string ClientDataRootPath)
        {
            lock (syncRoot)
                clientDataRootPath = ClientDataRootPath;
            HomePlugAgent homePlug = Client(HomePlug) as HomePlugAgent;
            if (homePlug != null)
                Safe(() => homePlug.SetClientDataRootPath(ClientDataRootPath), "SetClientDataRootPath");
        }

        #endregion

        #region helpers

        void ApplyMode(Action<CMIOB_Adapter> change)
        {
            int errors = 0;
            lock (syncRoot)
            {
                if (adapter == null)
                    return;
                change(adapter);
                if (session != null)
                    errors = ApplyAgents();
            }
            ReportErrors(errors);
        }

        IAgentLifecycle Client(string name)
        {
            lock (syncRoot)
                return session != null ? session.GetAgent(name) : null;
        }

        void ForEachClient(Action<IAgentLifecycle> call)
        {
            AgentSession s;
            lock (syncRoot)
                s = session;
            if (s == null)
                return;
            foreach (string name in s.AgentNames)
            {
                IAgentLifecycle client = s.GetAgent(name);
                if (client != null)
                    Safe(() => call(client), name);
            }
        }

        /// <summary>A request to the running router client of that name (one of the two calls fits it).</summary>
        void RouterRequest(string name, Func<IAgentRouter, AgentReturn> router, Func<IAgentRouterI2, AgentReturn> routerI2)
        {
            IAgentLifecycle client = Client(name);
            RouterAgent r = client as RouterAgent;
            RouterAgent2 r2 = client as RouterAgent2;
            if (r != null && router != null)
                Safe(() => r.Request(router), name);
            else if (r2 != null && routerI2 != null)
                Safe(() => r2.Request(routerI2), name);
        }

        /// <summary>A failing client call is traced: the adapter agent and its other clients go on.</summary>
        void Safe(Action call, string what)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                Trace(what + " failed: " + ex.Message);
            }
        }

        void Trace(string msg)
        {
            OutputHelper.WriteLine("<AgentAdapter " + (adapter != null ? adapter.DeviceID : GetShortSessionID()) + "> " + msg);
        }

        #endregion
    }
}
