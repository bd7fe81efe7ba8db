namespace SrvManager.MInfraIS2Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Container;
    using Fendavel.MSystemHlp.SystemNetwork;
    using MInfraIS2Agents;
    using MInfraIS2Core;
    using MInfraIS2Mgmt;

    /// <summary>
    /// The scan manager (IManagAdapter) behind SrvManagSignalsImpl: runs the agents of the service
    /// in-process while at least one client wants the scan. Start hosts the agents, starts the
    /// system-wide ones (UPnP, RAS, shares and drives, internet availability, on Windows mobile
    /// broadband) and the system network agent, whose reports write each adapter as
    /// CMIOB_Adapter (through ManagMIOBSignalsImpl, so the clients get InfoCMIOB_Adapter) and
    /// start, update and end one adapter agent (IAgentAdapter) per adapter. The agents' reports
    /// reach the clients through the object database and ManagMIOBSignalsImpl.
    /// </summary>
    public sealed class ManagAdapter : IManagAdapter
    {
        readonly object syncRoot = new object();
        AgentUPnPIF upnp;
        ManagerState state = ManagerState.NotInit;
        int prio = 1;

        IAgentSystemNetwork systemNetwork;
        IAgentMbn mbn;
        IAgentRas ras;
        IAgentCompExtended compExtended;
        IAgentINetAvailability inet;
        readonly Dictionary<string, IAgentAdapter> adapterAgents = new Dictionary<string, IAgentAdapter>();
        readonly HashSet<string> scanningAdapters = new HashSet<string>();

        // the reports of the system network agent are handled one after the other on a thread of
        // their own, so that its callback channel never waits for the adapter agents
        readonly Queue<Action> events = new Queue<Action>();
        Thread eventThread;
        bool eventsRunning;

        /// <summary>Data root of the client and the scan mode of the last StartScan.</summary>
        public string ClientDataRootPath { get; private set; }

        public ServiceScanModeParams ScanningMode { get; private set; }

        public bool Init(string ClientDataRootPath, ServiceScanModeParams ScanningMode)
        {
            lock (syncRoot)
            {
                this.ClientDataRootPath = ClientDataRootPath;
                this.ScanningMode = ScanningMode;
                if (state == ManagerState.NotInit)
                    state = ManagerState.Init;
            }
            return true;
        }

        /// <summary>Starts the agents (a running agent stays as it is).</summary>
        public void Start()
        {
            lock (syncRoot)
            {
                state = ManagerState.Init;
                HostAgents();
                StartEvents();
                // the agents start side by side
                List<Action> starts = new List<Action>();
                if (systemNetwork == null)
                    starts.Add(() => systemNetwork = StartAgent<IAgentSystemNetwork>(new NetworkEvents(this), p => p.StartNetworkChangeEventing(new AgentPrio(prio))));
                if (ras == null)
                    starts.Add(() => ras = StartAgent<IAgentRas>(new NetworkEvents(this), p => p.StartRasScan(new AgentPrio(prio), Phonebooks(), null, null)));
                if (compExtended == null)
                    starts.Add(() => compExtended = StartAgent<IAgentCompExtended>(new NetworkEvents(this), p => p.StartWatching(0)));
                if (inet == null)
                {
                    // the online check as the clients set it (StartScanParams)
                    ServiceState settings = Managers.SrvManagSignals != null ? Managers.SrvManagSignals.GetServiceState(Guid.Empty) : null;
                    starts.Add(() => inet = StartAgent<IAgentINetAvailability>(new NetworkEvents(this), p =>
                    {
                        if (settings == null)
                            return p.StartConnectObservation(null, null, 0);
                        AgentReturn ret = p.StartConnectObservation(settings.UserProxySettings, settings.OnlineCheckURI, settings.OnlineCheckInterval);
                        if (ret == AgentReturn.OK)
                            p.SetalvoZoOverrideUrl(settings.MobileOverrideUrl, false, settings.INETOFFL);
                        return ret;
                    }));
                }
                // the Mobile Broadband API exists on Windows only (its scanner brings other hosts down)
                if ((mbn == null) && (Environment.OSVersion.Platform == PlatformID.Win32NT))
                    starts.Add(() => mbn = StartAgent<IAgentMbn>(new NetworkEvents(this), p => p.StartDetect(new AgentPrio(prio))));
                if (upnp == null)
                    starts.Add(StartUPnP);
                Task.WaitAll(starts.Select(start => Task.Run(start)).ToArray());
            }
        }

        /// <summary>The RAS phone books the clients set (a copy: SrvManagSignalsImpl changes its own).</summary>
        static Dictionary<string, string> Phonebooks()
        {
            SrvManagSignalsImpl signals = Managers.SrvManagSignals as SrvManagSignalsImpl;
            if (signals == null)
                return new Dictionary<string, string>();
            lock (signals.RasPhonebooks)
                return new Dictionary<string, string>(signals.RasPhonebooks);
        }

        /// <summary>A client's settings of the online check, proxy, volume service and phone books, handed on to the running agents.</summary>
        public void SettingsChanged(ServiceState settings, bool forceReload, string rasUser, string rasPhonebook)
        {
            IAgentINetAvailability inetAgent;
            IAgentRas rasAgent;
            lock (syncRoot)
            {
                inetAgent = inet;
                rasAgent = ras;
            }
            if ((inetAgent != null) && (settings != null))
            {
                Call(() => inetAgent.SeobleNorCheckParams(settings.OnlineCheckURI, settings.OnlineCheckInterval), "SeobleNorCheckParams");
                Call(() => inetAgent.SetUserProxy(settings.UserProxySettings), "SetUserProxy");
                Call(() => inetAgent.SetalvoZoOverrideUrl(settings.MobileOverrideUrl, forceReload, settings.INETOFFL), "SetalvoZoOverrideUrl");
            }
            if ((rasAgent != null) && (rasPhonebook != null))
                Call(() => rasAgent.AddPhonebook(rasUser, rasPhonebook), "AddPhonebook");
        }

        void StartUPnP()
        {
            AgentUPnPIF agent = OutsideWcf(() => new AgentUPnPIF());
            AgentReturn ret = OutsideWcf(() => agent.Init());
            if (ret == AgentReturn.OK)
                ret = OutsideWcf(() => agent.StartUPnPScan(new AgentPrio(prio)));
            OutputHelper.WriteLine("ManagAdapter: UPnP agent started: " + ret);
            if (ret != AgentReturn.OK)
                state = ManagerState.Error;
            upnp = agent;
        }

        /// <summary>Opens the in-process hosts of the agents (each once per process).</summary>
        static void HostAgents()
        {
            Host(() => InProcFactory.Host<AgentSystemNetworkIF, IAgentSystemNetwork>(null));
            Host(() => InProcFactory.Host<AgentAdapterIF, IAgentAdapter>(null));
            Host(() => InProcFactory.Host<AgentRouterIF, IAgentRouter>(null));
            Host(() => InProcFactory.Host<AgentRouterI2IF, IAgentRouterI2>(null));
            Host(() => InProcFactory.Host<AgentIPMacIF, IAgentIPMac>(null));
            Host(() => InProcFactory.Host<AgentHomePlugIF, IAgentHomePlug>(null));
            Host(() => InProcFactory.Host<AgentWLanIF, IAgentWLan>(null));
            Host(() => InProcFactory.Host<AgentRasIF, IAgentRas>(null));
            Host(() => InProcFactory.Host<AgentCompExtendedIF, IAgentCompExtended>(null));
            Host(() => InProcFactory.Host<AgentINetAvailabilityIF, IAgentINetAvailability>(null));
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Host(() => InProcFactory.Host<AgentMbnIF, IAgentMbn>(null));
        }

        static void Host(Func<Uri> host)
        {
            try
            {
                host();
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("ManagAdapter: agent host not opened: " + ex.Message);
            }
        }

        /// <summary>A proxy to the hosted agent, initialised and started; null when it fails.</summary>
        I StartAgent<I>(object callback, Func<I, AgentReturn> start) where I : class, IAgentBase
        {
            I proxy = null;
            try
            {
                proxy = InProcFactory.CreateProxy<I>(callback);
                AgentReturn ret = proxy.Init();
                if (ret == AgentReturn.OK)
                    ret = start(proxy);
                OutputHelper.WriteLine("ManagAdapter: " + typeof(I).Name + " started: " + ret);
                if (ret == AgentReturn.OK)
                    return proxy;
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("ManagAdapter: " + typeof(I).Name + " not started: " + ex.Message);
            }
            EndAgent(proxy);
            state = ManagerState.Error;
            return null;
        }

        /// <summary>Ends the agent behind the proxy and closes it.</summary>
        static void EndAgent<I>(I proxy) where I : class, IAgentBase
        {
            if (proxy == null)
                return;
            try
            {
                proxy.Cleanup();
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("ManagAdapter: cleanup of " + typeof(I).Name + " failed: " + ex.Message);
            }
            InProcFactory.CloseProxy(proxy);
        }

        /// <summary>Stops and ends the agents.</summary>
        public void Stop()
        {
            StopEvents();
            AgentUPnPIF agent;
            IAgentSystemNetwork network;
            List<IAgentBase> system;
            List<IAgentAdapter> adapters;
            lock (syncRoot)
            {
                agent = upnp;
                upnp = null;
                network = systemNetwork;
                systemNetwork = null;
                system = new List<IAgentBase> { mbn, ras, compExtended, inet };
                mbn = null;
                ras = null;
                compExtended = null;
                inet = null;
                adapters = adapterAgents.Values.ToList();
                adapterAgents.Clear();
            }
            EndAgent(network);
            // each agent ends its clients one after the other: the agents end side by side
            List<Task> ends = adapters.Select(a => Task.Run(() => EndAgent(a))).ToList();
            ends.AddRange(system.Select(a => Task.Run(() => EndAgent(a))));
            Task.WaitAll(ends.ToArray());
            lock (syncRoot)
                scanningAdapters.Clear();
            if (agent == null)
                return;
            OutsideWcf(() => agent.Abort());
            OutsideWcf(() => agent.Cleanup());
            agent.Dispose();
        }

        public bool Resume()
        {
            Start();
            return state != ManagerState.Error;
        }

        public void ChangePrio(int prio)
        {
            AgentUPnPIF agent;
            List<IAgentBase> agents;
            lock (syncRoot)
            {
                this.prio = prio;
                agent = upnp;
                agents = RunningAgents();
            }
            if (agent != null)
                OutsideWcf(() => { agent.ChangePrio(new AgentPrio(prio)); return true; });
            foreach (IAgentBase other in agents)
                Call(() => other.ChangePrio(new AgentPrio(prio)), "ChangePrio");
        }

        List<IAgentBase> RunningAgents()
        {
            List<IAgentBase> agents = new List<IAgentBase>(adapterAgents.Values);
            if (systemNetwork != null)
                agents.Add(systemNetwork);
            agents.AddRange(new IAgentBase[] { mbn, ras, compExtended, inet }.Where(a => a != null));
            return agents;
        }

        public void Abort()
        {
            Stop();
        }

        public void Cleanup()
        {
            Stop();
            lock (syncRoot)
                state = ManagerState.NotInit;
        }

        /// <summary>State of the manager; Error when an agent could not be started.</summary>
        public ManagerState GetAlive(bool WithCallback)
        {
            AgentUPnPIF agent;
            List<IAgentBase> agents;
            lock (syncRoot)
            {
                agent = upnp;
                agents = RunningAgents();
            }
            if (WithCallback && (agent != null))
                OutsideWcf(() => agent.GetAlive(true));
            if (WithCallback)
                foreach (IAgentBase other in agents)
                    Call(() => other.GetAlive(true), "GetAlive");
            return state;
        }

        /// <summary>
        /// Routes a client command to the agent that does it (Param1 names the adapter where the
        /// command is the adapter's; an unknown or empty one means all adapters); commands of
        /// agents that are not running are traced and dropped.
        /// </summary>
        public void Command(ServiceCmd cmd, string Param1, string Param2)
        {
            Call(() => Route(cmd, Param1, Param2), "command " + cmd);
        }

        void Route(ServiceCmd cmd, string Param1, string Param2)
        {
            AgentUPnPIF agent;
            lock (syncRoot)
                agent = upnp;
            switch (cmd)
            {
                case ServiceCmd.ForceUPnPRefresh:
                    if (agent != null)
                        OutsideWcf(() => { agent.ForceRefresh(); return true; });
                    else
                        OutputHelper.WriteLine("ManagAdapter: no agent running for " + cmd);
                    return;
                case ServiceCmd.ForceRasRefresh:
                    IAgentRas rasAgent;
                    lock (syncRoot)
                        rasAgent = ras;
                    if (rasAgent != null)
                        rasAgent.ForceRefresh(Param1);
                    return;
                case ServiceCmd.ForceComputerExtendedShareListRefresh:
                case ServiceCmd.ForceComputerExtendedDrivesListRefresh:
                    IAgentCompExtended compAgent;
                    lock (syncRoot)
                        compAgent = compExtended;
                    if (compAgent == null)
                        return;
                    if (cmd == ServiceCmd.ForceComputerExtendedShareListRefresh)
                        compAgent.ForceShareListRefresh();
                    else
                        compAgent.ForceDrivesListRefresh();
                    return;
                case ServiceCmd.ForceWLanRefresh:
                    ToAdapters(Param1, a => a.ForceWLanRefresh(Param2), cmd);
                    return;
                case ServiceCmd.ForceAdapterActionMode:
                    AdapterActionModeParams mode = new AdapterActionModeParams(Param2);
                    WriteActionMode(Param1, mode);
                    ToAdapters(Param1, a => a.ForceAdapterActionMode(new AdapterActionModeParamsEx { ActionModeParams = mode }), cmd);
                    return;
                case ServiceCmd.ForceRouterAcquireExtData:
                    ToAdapters(Param1, a => a.ForceRouterAcquireExtData(), cmd);
                    return;
                case ServiceCmd.ForceRouterAcquireDeviceInfoData:
                    ToAdapters(Param1, a => a.ForceRouterAcquireDeviceInfoData(), cmd);
                    return;
                case ServiceCmd.ForceRouterAcquireHostList:
                    ToAdapters(Param1, a => a.ForceRouterAcquireHostList(), cmd);
                    return;
                case ServiceCmd.ForceRouterAcquireEasySupportState:
                    ToAdapters(Param1, a => a.ForceRouterAcquireEasySupportState(), cmd);
                    return;
                case ServiceCmd.SetRouterTransferRateScanning:
                    bool on = string.Equals(Param2, "true", StringComparison.OrdinalIgnoreCase);
                    ToAdapters(Param1, a => a.SetRouterTransferRateScanning(on), cmd);
                    return;
                case ServiceCmd.ForceScanningMode:
                    lock (syncRoot)
                        ScanningMode = ServiceScanModeParams.Parse(Param1);
                    return;
                default:
                    OutputHelper.WriteLine("ManagAdapter: no agent running for " + cmd);
                    return;
            }
        }

        /// <summary>
        /// The adapter agent of the adapter named by DeviceID or interface GUID gets the call; when
        /// none is named or known, all adapter agents get it.
        /// </summary>
        void ToAdapters(string adapter, Action<IAgentAdapter> call, ServiceCmd cmd)
        {
            List<IAgentAdapter> targets = new List<IAgentAdapter>();
            lock (syncRoot)
            {
                string deviceId = KnownDeviceId(adapter);
                if (deviceId != null)
                    targets.Add(adapterAgents[deviceId]);
                else
                    targets.AddRange(adapterAgents.Values);
            }
            if (targets.Count == 0)
                OutputHelper.WriteLine("ManagAdapter: no adapter agent running for " + cmd);
            foreach (IAgentAdapter target in targets)
                Call(() => call(target), cmd.ToString());
        }

        string KnownDeviceId(string adapter)
        {
            if (string.IsNullOrEmpty(adapter))
                return null;
            if (adapterAgents.ContainsKey(adapter))
                return adapter;
            Guid guid;
            if (Guid.TryParse(adapter, out guid))
            {
                CMIOB_Adapter stored = Managers.MioDatabase4Signal != null ? Managers.MioDatabase4Signal.FindCMIOB_Adapter2Guid(guid) : null;
                if ((stored != null) && adapterAgents.ContainsKey(stored.DeviceID))
                    return stored.DeviceID;
            }
            return null;
        }

        /// <summary>The client's action mode goes into the adapter's object as well.</summary>
        void WriteActionMode(string deviceId, AdapterActionModeParams mode)
        {
            CMIOB_Adapter stored = FindAdapter(deviceId);
            if (stored == null)
                return;
            CMIOB_Adapter report = CMIOB_Adapter.Clone(stored);
            report.ActionMode = mode.Action;
            report.MaxIPMacScans = mode.MaxIPMacScans;
            Signal(report);
        }

        /// <summary>
        /// The powerline firmware upgrade runs on a thread of its own (HomePlugFirmwareUpgrade);
        /// each step goes to the clients (LEASpeedportFWUpgrade).
        /// </summary>
        public void StartLEASpeedportFWUpgrade(MACAddress mac, MACAddress adapterMac, string FWPath)
        {
            HomePlugFirmwareUpgrade.StartLEASpeedportFWUpgrade(mac, adapterMac, FWPath, (progress, ec, res, device) =>
            {
                IClientInfoCallback clients = Managers.SrvManagSignalsCB;
                if (clients != null)
                    clients.LEASpeedportFWUpgrade(progress, ec, res, device);
            });
        }

        /// <summary>The state of the UPnP agent, NotInit when it does not run.</summary>
        public AgentState UPnPAgentState
        {
            get
            {
                AgentUPnPIF agent;
                lock (syncRoot)
                    agent = upnp;
                return agent == null ? AgentState.NotInit : agent.GetState().actState;
            }
        }

        /// <summary>DeviceIDs of the adapters whose agents scan (told by AdapterCountChange).</summary>
        internal string[] ScanningAdapters
        {
            get
            {
                lock (syncRoot)
                    return scanningAdapters.ToArray();
            }
        }

        #region adapters

        /// <summary>The adapter's DeviceID: its interface GUID as Windows writes it.</summary>
        internal static string DeviceIdOf(AdapterInfo info)
        {
            return info.AdapterGuid.ToString("B").ToUpperInvariant();
        }

        /// <summary>
        /// The adapter object of the system network agent's report: the stored one (keeping what
        /// the clients and the agents set, such as the action mode) with the adapter's fields.
        /// </summary>
        internal static CMIOB_Adapter ToCMIOB_Adapter(AdapterInfo info, CMIOB_Adapter stored, bool removed)
        {
            CMIOB_Adapter a = stored != null ? CMIOB_Adapter.Clone(stored) : new CMIOB_Adapter(DeviceIdOf(info));
            a.wmiGUID = info.AdapterGuid;
            a.Name = info.Description;
            a.Caption = info.Description;
            a.NetConnectionID = info.Name;
            a.MACAddress = info.MAC != null ? info.MAC.ToString() : null;
            a.NetwInterfaceType = info.InterfaceType;
            a.Speed = info.Speed;
            a.IPAddressv4 = Family(info.IPAddresses, false);
            a.IPSubnetv4 = a.IPAddressv4.Select(address => SubnetMaskOf(info, address)).ToArray();
            a.IPAddressv6 = Family(info.IPAddresses, true);
            a.DefaultIPGatewayIPv4 = Family(info.Gateways, false);
            a.DefaultIPGatewayIPv6 = Family(info.Gateways, true);
            a.DNSServerIPv4 = Family(info.DnsServers, false);
            a.DNSServerIPv6 = Family(info.DnsServers, true);
            if (removed)
                a.AdapterState = AdapterStateValues.HardwareRemoved;
            else if (!info.IsUp)
                a.AdapterState = info.InterfaceType == NetwInterfaceTypeValues.IEEE80211 ? AdapterStateValues.L2MediaWLan_Down : AdapterStateValues.L3IP_Down;
            else
                a.AdapterState = a.IPAddressv4.Length > 0 ? AdapterStateValues.L3IP_Up : AdapterStateValues.L3IP_Down;
            return a;
        }

        /// <summary>The mask the report gives for the address (the IP/MAC scan needs the subnet); null when none.</summary>
        static string SubnetMaskOf(AdapterInfo info, string address)
        {
            int index = Array.IndexOf(info.IPAddresses ?? new string[0], address);
            return (index >= 0) && (info.SubnetMasks != null) && (index < info.SubnetMasks.Length) ? info.SubnetMasks[index] : null;
        }

        static string[] Family(string[] addresses, bool v6)
        {
            return (addresses ?? new string[0]).Where(s => !string.IsNullOrEmpty(s) && (s.IndexOf(':') >= 0) == v6).ToArray();
        }

        static CMIOB_Adapter FindAdapter(string deviceId)
        {
            IManagMIOBDatabase db = Managers.MioDatabase4Signal;
            return (db != null && deviceId != null) ? db.FindCMIOB_Adapter(deviceId) : null;
        }

        /// <summary>Writes the report through the signal path: merged into the database, told to the clients.</summary>
        static CMIOB_Adapter Signal(CMIOB_Adapter report)
        {
            Managers.ManagMIOBSignalsImplSigleton.InfoCMIOB_AdapterChange(report);
            return FindAdapter(report.DeviceID);
        }

        /// <summary>
        /// One report of the system network agent: the adapter is written, and its agent started
        /// (new adapter), told (changed) or ended (removed).
        /// </summary>
        void OnAdapterReport(AdapterInfo last, AdapterInfo act, AdapterInfoChanges changes)
        {
            AdapterInfo info = act ?? last;
            if (info == null)
                return;
            string deviceId = DeviceIdOf(info);
            CMIOB_Adapter stored = FindAdapter(deviceId);
            CMIOB_Adapter before = stored != null ? CMIOB_Adapter.Clone(stored) : null;
            CMIOB_Adapter now = CMIOB_Adapter.Clone(Signal(ToCMIOB_Adapter(info, stored, act == null)));

            IAgentAdapter agent;
            lock (syncRoot)
                adapterAgents.TryGetValue(deviceId, out agent);
            if (act == null)
            {
                lock (syncRoot)
                    adapterAgents.Remove(deviceId);
                EndAgent(agent);
                return;
            }
            if (agent == null)
            {
                string root;
                lock (syncRoot)
                    root = ClientDataRootPath;
                agent = StartAgent<IAgentAdapter>(new AdapterEvents(this, deviceId), p => p.StartScan(now, before, changes, root));
                if (agent == null)
                    return;
                Call(() => agent.ChangePrio(new AgentPrio(prio)), "ChangePrio");
                bool running;
                lock (syncRoot)
                {
                    running = eventsRunning;
                    if (running)
                        adapterAgents[deviceId] = agent;
                }
                if (!running)
                    EndAgent(agent);
                return;
            }
            IPAddressesChange addressChange = (changes & AdapterInfoChanges.IPAddresses) != 0 ? IPAddressesChange.IP
                : (changes & AdapterInfoChanges.Gateways) != 0 ? IPAddressesChange.Gateway : IPAddressesChange.None;
            Call(() => agent.ChangeEvent(now, before, changes, addressChange), "ChangeEvent");
        }

        void OnAdapterCountChange(string deviceId, bool add)
        {
            lock (syncRoot)
            {
                if (add)
                    scanningAdapters.Add(deviceId);
                else
                    scanningAdapters.Remove(deviceId);
            }
        }

        #endregion

        #region event thread

        void StartEvents()
        {
            lock (events)
            {
                if (eventsRunning)
                    return;
                eventsRunning = true;
                eventThread = new Thread(EventLoop) { IsBackground = true, Name = "ManagAdapter events" };
                eventThread.Start();
            }
        }

        void StopEvents()
        {
            Thread thread;
            lock (events)
            {
                eventsRunning = false;
                events.Clear();
                Monitor.PulseAll(events);
                thread = eventThread;
                eventThread = null;
            }
            if ((thread != null) && (thread != Thread.CurrentThread))
                thread.Join(TimeSpan.FromSeconds(60));
        }

        void Post(Action work)
        {
            lock (events)
            {
                if (!eventsRunning)
                    return;
                events.Enqueue(work);
                Monitor.Pulse(events);
            }
        }

        void EventLoop()
        {
            while (true)
            {
                Action work;
                lock (events)
                {
                    while (eventsRunning && (events.Count == 0))
                        Monitor.Wait(events);
                    if (!eventsRunning)
                        return;
                    work = events.Dequeue();
                }
                Call(work, "adapter report");
            }
        }

        static void Call(Action call, string what)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("ManagAdapter: " + what + " failed: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// The agents run in-process outside of WCF: the operation of the client that asked for
        /// the scan must not become the agents' session or callback channel (AgentBase reads both
        /// from OperationContext.Current).
        /// </summary>
        static T OutsideWcf<T>(Func<T> call)
        {
            OperationContext caller = OperationContext.Current;
            OperationContext.Current = null;
            try
            {
                return call();
            }
            finally
            {
                OperationContext.Current = caller;
            }
        }

        /// <summary>Receives the system network agent's reports (and the base notices of the other system agents).</summary>
        [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
        sealed class NetworkEvents : IAgentSystemNetworkCallback, IAgentMbnCallback, IAgentRasCallback, IAgentCompExtendedCallback, IAgentINetAvailabilityCallback
        {
            readonly ManagAdapter manager;

            internal NetworkEvents(ManagAdapter manager)
            {
                this.manager = manager;
            }

            public void SyncEvent(AdapterInfo pAdaInfo)
            {
                manager.Post(() => manager.OnAdapterReport(null, pAdaInfo, AdapterInfoChanges.Added));
            }

            public void AllSyncEventsFired()
            {
                OutputHelper.WriteLine("ManagAdapter: all adapters reported");
            }

            public void EntryListReceived(CMIOB_RASEntry[] entryList)
            {
                OutputHelper.WriteLine("ManagAdapter: " + (entryList != null ? entryList.Length : 0) + " RAS entries");
            }

            public void ConnectionStateReceived(CMIOB_Connection connection)
            {
                OutputHelper.WriteLine("ManagAdapter: RAS connection " + connection);
            }

            public void Finished()
            {
                OutputHelper.WriteLine("ManagAdapter: shares and drives read");
            }

            public void ChangeEvent(AdapterInfo pLastAdaInfo, AdapterInfo pActAdaInfo, AdapterInfoChanges pAdapterChanges)
            {
                manager.Post(() => manager.OnAdapterReport(pLastAdaInfo, pActAdaInfo, pAdapterChanges));
            }

            public void StateChanged(StateChange args)
            {
                if (args != null)
                    OutputHelper.WriteLine("ManagAdapter: " + args.agentType + " " + args.actState);
            }

            public void PrioChanged(PrioChange args)
            {
                if (args != null)
                    OutputHelper.WriteLine("ManagAdapter: a system agent runs at priority " + args.actPrio);
            }

            public void IsAlive()
            {
                OutputHelper.WriteLine("ManagAdapter: a system agent is alive");
            }
        }

        /// <summary>Receives the reports of the agent of one adapter.</summary>
        [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
        sealed class AdapterEvents : IAgentAdapterCallback
        {
            readonly ManagAdapter manager;
            readonly string deviceId;

            internal AdapterEvents(ManagAdapter manager, string deviceId)
            {
                this.manager = manager;
                this.deviceId = deviceId;
            }

            public void IPMacResult(IPMacResult IPMacResult)
            {
                // the IP/MAC agent has already counted the scan in the adapter's object
                if (IPMacResult != null && IPMacResult.IPMacList != null)
                    OutputHelper.WriteLine("ManagAdapter: IP/MAC scan of adapter " + deviceId + ": " + IPMacResult.IPMacList.Length + " host(s)");
            }

            public void ScanErrors(int error)
            {
                OutputHelper.WriteLine("ManagAdapter: " + error + " agent(s) of adapter " + deviceId + " not started");
            }

            public void AdapterCountChange(string AdapterDeviceID, bool add)
            {
                manager.OnAdapterCountChange(AdapterDeviceID ?? deviceId, add);
            }

            public void StateChanged(StateChange args)
            {
                if (args != null)
                    OutputHelper.WriteLine("ManagAdapter: adapter agent " + deviceId + " " + args.actState);
            }

            public void PrioChanged(PrioChange args)
            {
                if (args != null)
                    OutputHelper.WriteLine("ManagAdapter: adapter agent " + deviceId + " at priority " + args.actPrio);
            }

            public void IsAlive()
            {
                OutputHelper.WriteLine("ManagAdapter: adapter agent " + deviceId + " is alive");
            }
        }
    }
}
