using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AgentClients;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SystemNetwork;
using MInfraIS2Agents;
using MInfraIS2Mgmt;
using MInfraIS2Mgmt.MIOBSignals;
using SrvManager.MInfraIS2Server;
using Tests.Service;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>An agent client that only writes down what the adapter agent does with it.</summary>
    sealed class FakeAgentClient : IAgentLifecycle
    {
        readonly string name;
        readonly List<string> log;
        readonly IAgentSink sink;

        internal FakeAgentClient(string name, List<string> log, IAgentSink sink)
        {
            this.name = name;
            this.log = log;
            this.sink = sink;
        }

        public void Start()
        {
            lock (log) log.Add("start " + name);
            if (name == AgentAdapterIF.IpMac)
                sink.ReportIpMacResult(new IPMacResult { AdapterDeviceID = "dev", IPMacList = new CMIOB_IPMac[0] }, name);
        }

        public void Close() { lock (log) log.Add("close " + name); }
        public void Stop() { }
        public void Reconnect() { }
        public void SetPrio(AgentPrio prio) { }
        public void Dispose() { }
    }

    /// <summary>Records what an adapter agent reports to its client.</summary>
    public sealed class AdapterAgentRecorder : IAgentAdapterCallback
    {
        public readonly List<string> Calls = new List<string>();

        void Add(string s) { lock (Calls) Calls.Add(s); }
        public void IPMacResult(IPMacResult IPMacResult) { Add("IPMacResult " + IPMacResult.AdapterDeviceID); }
        public void ScanErrors(int error) { Add("ScanErrors " + error); }
        public void AdapterCountChange(string AdapterDeviceID, bool add) { Add("AdapterCountChange " + AdapterDeviceID + " " + add); }
        public void StateChanged(StateChange args) { }
        public void PrioChanged(PrioChange args) { }
        public void IsAlive() { }
    }

    [Collection("ProcessWide")] // SrvManag and Managers are process-wide
    public class OrchestrationTests
    {
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static CMIOB_Adapter Adapter(NetwInterfaceTypeValues type, string ip, string gateway)
        {
            return new CMIOB_Adapter("dev")
            {
                Name = "test",
                NetwInterfaceType = type,
                MACAddress = "02:00:00:00:00:01",
                IPAddressv4 = ip == null ? new string[0] : new[] { ip },
                DefaultIPGatewayIPv4 = gateway == null ? new string[0] : new[] { gateway },
            };
        }

        /// <summary>A client's scan start makes the scan manager write each adapter of this machine
        /// as CMIOB_Adapter (the client gets InfoCMIOB_Adapter) and run one adapter agent for each;
        /// the scan's end ends them.</summary>
        [Fact]
        public void ScanStartWritesThisMachinesAdaptersAndRunsOneAdapterAgentEach()
        {
            SrvManag.Settings = new NameValueCollection
            {
                { "InProcBaseAddress", "net.tcp://127.0.0.1:" + FreePort() + "/MInfraIS2InProc/" },
            };
            string root = Path.Combine(Path.GetTempPath(), "orch-" + Guid.NewGuid().ToString("N"));
            SrvManag.Init(root);
            SrvManag.Start();
            try
            {
                SrvManagSignalsImpl signals = SrvManag.Signals;
                RecordingClient client = new RecordingClient();
                Guid id = Guid.NewGuid();
                signals.Register(id, client, ClientType.LORRAVEX, "1.0", "u", "s", null, ";s");
                signals.SelectMask(id, "s", CMIOBObjectMask.Adapter);
                // the internet availability agent checks at a closed port of this machine
                signals.StartScan(id, "s", 1, new StartScanParams { ClientDataRootPath = root, OnlineCheckURI = "http://127.0.0.1:" + FreePort() + "/" });

                string[] machine = SystemNetworkWorker.ReadAdapters().Values.Select(ManagAdapter.DeviceIdOf).OrderBy(s => s).ToArray();
                ManagAdapter scan = (ManagAdapter)signals.ScanManager;
                for (int i = 0; i < 1200 && !scan.ScanningAdapters.OrderBy(s => s).SequenceEqual(machine); i++)
                    Thread.Sleep(100);
                Assert.Equal(machine, scan.ScanningAdapters.OrderBy(s => s));
                foreach (string deviceId in machine)
                    Assert.True(client.WaitFor("Adapter New " + deviceId));
                CMIOB_Adapter[] written = SrvManag.Database.GetCMIOB_AdapterList();
                Assert.Equal(machine, written.Select(a => a.DeviceID).OrderBy(s => s));
                // the IP/MAC scan finds its range: each IPv4 address with its mask
                foreach (CMIOB_Adapter a in written)
                    Assert.All(a.IPSubnetv4, mask => Assert.NotNull(mask));

                signals.StopScan(id, "s");
                Assert.Empty(scan.ScanningAdapters);
            }
            finally
            {
                SrvManag.Cleanup();
            }
        }

        /// <summary>The agents an adapter gets: IP/MAC with an address, the router agents with a
        /// gateway too, HomePlug on Ethernet, WLAN on a wireless adapter; the action mode and its
        /// volatile override block each of them.</summary>
        [Fact]
        public void AdapterGetsTheAgentsThatFitItsKindAndMode()
        {
            Assert.Equal(new[] { "IpMac", "Router", "RouterI2", "HomePlug" },
                AgentAdapterIF.AgentsFor(Adapter(NetwInterfaceTypeValues.Ethernet, "192.168.1.2", "192.168.1.1")));
            Assert.Equal(new[] { "IpMac", "WLan" },
                AgentAdapterIF.AgentsFor(Adapter(NetwInterfaceTypeValues.IEEE80211, "192.168.1.2", null)));
            Assert.Equal(new[] { "HomePlug" },
                AgentAdapterIF.AgentsFor(Adapter(NetwInterfaceTypeValues.GigabitEthernet, "0.0.0.0", "192.168.1.1")));
            Assert.Empty(AgentAdapterIF.AgentsFor(Adapter(NetwInterfaceTypeValues.WWANPP, null, null)));

            CMIOB_Adapter blocked = Adapter(NetwInterfaceTypeValues.Ethernet80211, "10.0.0.2", "10.0.0.1");
            blocked.ActionMode = ActionMode.BlockRouterScan | ActionMode.BlockWLanScan;
            Assert.Equal(new[] { "IpMac" }, AgentAdapterIF.AgentsFor(blocked));
            blocked.volActionState = ActionMode.BlockIPMacScan;
            Assert.Empty(AgentAdapterIF.AgentsFor(blocked));
        }

        /// <summary>The adapter agent starts the fitting clients, reports the one that fails and
        /// the adapter joining and leaving the scan, hands IP/MAC results on, starts anew what
        /// depends on a changed address or gateway and follows the volatile action mode.</summary>
        [Fact]
        public void AdapterAgentStartsItsClientsAndHandsChangesOn()
        {
            List<string> log = new List<string>();
            AdapterAgentRecorder rec = new AdapterAgentRecorder();
            AgentAdapterIF agent = new AgentAdapterIF();
            ((ICallbackMgmt<IAgentAdapterCallback>)agent.GetCallbackInstance()).SetCallback(rec);
            agent.CreateClient = (name, a, sink) =>
            {
                if (name == AgentAdapterIF.HomePlug)
                    throw new InvalidOperationException("No in-process host for IAgentHomePlug");
                return new FakeAgentClient(name, log, sink);
            };
            try
            {
                CMIOB_Adapter adapter = Adapter(NetwInterfaceTypeValues.Ethernet, "192.168.1.2", "192.168.1.1");
                Assert.Equal(AgentReturn.ErrorNotAllowed, agent.ChangeEvent(adapter, adapter, AdapterInfoChanges.Gateways, IPAddressesChange.Gateway));
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.OK, agent.StartScan(adapter, null, AdapterInfoChanges.Added, "root"));
                Assert.Equal(new[] { "start IpMac", "start Router", "start RouterI2" }, log);
                Assert.Equal(new[] { "IPMacResult dev", "AdapterCountChange dev True", "ScanErrors 1" }, rec.Calls);
                Assert.Equal("IpMac,Router,RouterI2", agent.GetFootprintTable(0).Table["Agents"]);

                log.Clear();
                Assert.Equal(AgentReturn.OK, agent.ChangeEvent(Adapter(NetwInterfaceTypeValues.Ethernet, "192.168.1.2", "192.168.1.254"), adapter,
                    AdapterInfoChanges.Gateways, IPAddressesChange.Gateway));
                Assert.Equal(new[] { "close Router", "close RouterI2", "start Router", "start RouterI2" }, log);

                log.Clear();
                agent.ChangeEvent(Adapter(NetwInterfaceTypeValues.Ethernet, "192.168.2.2", null), adapter,
                    AdapterInfoChanges.IPAddresses | AdapterInfoChanges.Gateways, IPAddressesChange.IP);
                Assert.Equal(new[] { "close IpMac", "close Router", "close RouterI2", "start IpMac" }, log);

                log.Clear();
                agent.VolatileOverrideActionMode(ActionMode.BlockIPMacScan, ActionMode.ScanAll);
                Assert.Equal(new[] { "close IpMac" }, log);
                agent.ChangeEvent(Adapter(NetwInterfaceTypeValues.Ethernet, "192.168.2.3", null), adapter, AdapterInfoChanges.IPAddresses, IPAddressesChange.IP);
                Assert.Equal(new[] { "close IpMac" }, log);
                agent.VolatileOverrideActionMode(ActionMode.ScanAll, ActionMode.BlockIPMacScan);
                Assert.Equal(new[] { "close IpMac", "start IpMac" }, log);

                rec.Calls.Clear();
                Assert.Equal(AgentReturn.OK, agent.Cleanup());
                Assert.Contains("AdapterCountChange dev False", rec.Calls);
                Assert.Equal("close IpMac", log.Last());
            }
            finally
            {
                agent.Dispose();
            }
        }

        /// <summary>A client's action mode for an adapter goes into its object (and the clients hear
        /// of it); a malformed one is dropped without harm to the one-way call.</summary>
        [Fact]
        public void ActionModeCommandWritesTheAdaptersObject()
        {
            SrvManagSignalsImpl signals = new SrvManagSignalsImpl(null);
            RecordingClient client = new RecordingClient();
            Guid id = Guid.NewGuid();
            signals.Register(id, client, ClientType.LORRAVEX, "1.0", "u", "s", null, ";s");
            signals.SelectMask(id, "s", CMIOBObjectMask.Adapter);
            ManagMIOBDatabase db = new ManagMIOBDatabase(null);
            Managers.MioDatabase4Signal = db;
            Managers.SrvManagSignalsCB = signals;
            Managers.ManagMIOBSignalsImplSigleton = new ManagMIOBSignalsImpl();
            db.GetOrCreateCMIOB_Adapter("dev").Name = "eth0";
            ManagAdapter scan = new ManagAdapter();

            scan.Command(ServiceCmd.ForceAdapterActionMode, "dev", "BlockWLanScan:2");
            Assert.Equal(ActionMode.BlockWLanScan, db.FindCMIOB_Adapter("dev").ActionMode);
            Assert.Equal(2, db.FindCMIOB_Adapter("dev").MaxIPMacScans);
            Assert.Contains("Adapter Update dev eth0", client.Calls);

            scan.Command(ServiceCmd.ForceAdapterActionMode, "dev", "nonsense");
            Assert.Equal(ActionMode.BlockWLanScan, db.FindCMIOB_Adapter("dev").ActionMode);
        }

        /// <summary>A report of the system network agent becomes the adapter's object: addresses by
        /// family, the state from link and address, what the clients set kept.</summary>
        [Fact]
        public void AdapterReportBecomesItsObjectKeepingTheClientsSettings()
        {
            AdapterInfo info = new AdapterInfo
            {
                AdapterGuid = Guid.NewGuid(), Name = "WLAN", Description = "Wireless", InterfaceType = NetwInterfaceTypeValues.IEEE80211,
                MAC = new MACAddress(new byte[] { 2, 0, 0, 0, 0, 1 }), IsUp = true,
                IPAddresses = new[] { "fe80::1", "192.168.1.2" }, Gateways = new[] { "192.168.1.1" }, DnsServers = new[] { "192.168.1.1", "fd00::1" },
            };
            CMIOB_Adapter stored = new CMIOB_Adapter(ManagAdapter.DeviceIdOf(info)) { ActionMode = ActionMode.BlockWLanScan, MaxIPMacScans = 3 };

            CMIOB_Adapter a = ManagAdapter.ToCMIOB_Adapter(info, stored, false);
            Assert.Equal(stored.DeviceID, a.DeviceID);
            Assert.Equal(new[] { "192.168.1.2" }, a.IPAddressv4);
            Assert.Equal(new[] { "fe80::1" }, a.IPAddressv6);
            Assert.Equal(new[] { "fd00::1" }, a.DNSServerIPv6);
            Assert.Equal("02:00:00:00:00:01", a.MACAddress);
            Assert.Equal(AdapterStateValues.L3IP_Up, a.AdapterState);
            Assert.Equal(ActionMode.BlockWLanScan, a.ActionMode);
            Assert.Equal(3, a.MaxIPMacScans);

            info.IsUp = false;
            Assert.Equal(AdapterStateValues.L2MediaWLan_Down, ManagAdapter.ToCMIOB_Adapter(info, null, false).AdapterState);
            Assert.Equal(AdapterStateValues.HardwareRemoved, ManagAdapter.ToCMIOB_Adapter(info, stored, true).AdapterState);
        }
    }
}
