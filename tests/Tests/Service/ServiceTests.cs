using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using MInfraIS2Agents;
using MInfraIS2Agents.ARPLib;
using MInfraIS2Agents.Http;
using MInfraIS2Mgmt;
using MInfraIS2Mgmt.MIOBSignals;
using SrvManager.MInfraIS2Server;
using Xunit;

namespace Tests.Service
{
    /// <summary>Records what the service calls back on a client.</summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public sealed class RecordingClient : IClientInfoCallback, IManagMIOBSignalsCallback
    {
        public readonly List<string> Calls = new List<string>();
        public readonly AutoResetEvent Got = new AutoResetEvent(false);

        void Add(string s) { lock (Calls) Calls.Add(s); Got.Set(); }

        public void InfoCMIOB_Adapter(SignalTyp typ, CMIOB_Adapter ob) { Add("Adapter " + typ + " " + ob.DeviceID + " " + ob.Name); }
        public void InfoCMIOB_IPMac(SignalTyp typ, CMIOB_IPMac ob) { Add("IPMac " + typ + " " + ob.IPAddress); }
        public void InfoCMIOB_ComputerExtended(SignalTyp typ, CMIOB_ComputerExtended ob) { Add("ComputerExtended " + typ); }
        public void InfoCMIOB_Connection(SignalTyp typ, CMIOB_Connection ob) { Add("Connection " + typ); }
        public void InfoCMIOB_TR64Router(SignalTyp typ, CMIOB_TR64Router ob) { Add("TR64Router " + typ); }
        public void InfoCMIOB_RASEntry(SignalTyp typ, CMIOB_RASEntry ob) { Add("RASEntry " + typ); }
        public void InfoCMIOB_WLanBssid(SignalTyp typ, CMIOB_WLanBssid ob) { Add("WLanBssid " + typ); }
        public void InfoCMIOB_WLanProfile(SignalTyp typ, CMIOB_WLanProfile ob) { Add("WLanProfile " + typ); }
        public void InfoCMIOB_UPnPDevice(SignalTyp typ, CMIOB_UPnPDevice ob) { Add("UPnPDevice " + typ); }
        public void InfoCMIOB_MedienCenter(SignalTyp typ, CMIOB_MedienCenter ob) { Add("MedienCenter " + typ); }
        public void InfoCMIOB_MBDevice(SignalTyp typ, CMIOB_MBDevice ob) { Add("MBDevice " + typ); }
        public void RequestAlive(ServiceState serviceState) { Add("RequestAlive"); }
        public void InfoServiceState(SignalTyp typ, ServiceState serviceState) { Add("ServiceState " + serviceState.ScanActive + " " + serviceState.ClientCount); }
        public void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2) { Add("ClientCommand " + cmd); }
        public void LEASpeedportFWUpgrade(HomeplugUpgradeProgress progress, SystemErrorCodes ec, LEAUpgradeResult res, MACAddress mac) { Add("FWUpgrade"); }
        public void IsInited(ManagerState State) { }
        public void IsAlive() { }

        public bool WaitFor(string prefix)
        {
            for (int i = 0; i < 300; i++)
            {
                lock (Calls)
                    if (Calls.Exists(c => c.StartsWith(prefix)))
                        return true;
                Got.WaitOne(200);
            }
            return false;
        }
    }

    [Collection("ProcessWide")] // SrvManag and Managers are process-wide
    public class ServiceTests
    {
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return free;
        }

        static string NewDataRoot()
        {
            string dir = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The service manager starts, a client registers over net.tcp on
        /// 127.0.0.1, an agent report reaches it as a callback and through the list query, and
        /// Cleanup saves the object database.</summary>
        [Fact]
        public void ClientRegistersOverTcpAndReceivesAgentReports()
        {
            int p = FreePort();
            string tcp = "net.tcp://127.0.0.1:" + p + "/MInfraIS2/ClientInfo";
            SrvManag.Settings = new NameValueCollection
            {
                { "TcpHostAddress", tcp },
                { "TcpHostSecurity", "None" },
                { "InProcBaseAddress", "net.tcp://127.0.0.1:" + FreePort() + "/MInfraIS2InProc/" },
            };
            string root = NewDataRoot();
            SrvManag.Init(root);
            SrvManag.Start();
            RecordingClient client = new RecordingClient();
            IClientInfo proxy = null;
            try
            {
                // StopScan returns when every agent has ended, which may wait out an adapter agent
                // still starting (up to a minute), longer than a call's default time
                proxy = DuplexChannelFactory<IClientInfo>.CreateChannel(new InstanceContext(client),
                    new NetTcpBinding(SecurityMode.None) { SendTimeout = TimeSpan.FromMinutes(3) }, new EndpointAddress(tcp));
                Guid id = Guid.NewGuid();
                Assert.Equal(ClientRegisterReturn.OK, proxy.Register(id, ClientType.LORRAVEX, "1.0", "user"));
                Assert.Equal(CommonReturn.OK, proxy.SelectMask(id, CMIOBObjectMask.Adapter | CMIOBObjectMask.ServiceState));
                proxy.StartScan(id, 3, new StartScanParams());
                Assert.True(client.WaitFor("ServiceState True 1"));
                // the scan manager runs the agents in-process while a client scans
                ManagAdapter scan = (ManagAdapter)SrvManag.Signals.ScanManager;
                for (int i = 0; i < 600 && scan.UPnPAgentState != AgentState.TaskRunning; i++)
                    Thread.Sleep(100);
                Assert.Equal(AgentState.TaskRunning, scan.UPnPAgentState);

                // an agent writes through its database worker (in-process hosts of the management)
                DBCMIOBWorker worker = new DBCMIOBWorker();
                worker.StartManagMIOBs("test");
                Assert.True(worker.IsInited());
                worker.TA_AdapterCreateWriteData("dev-1", "test", (ref CMIOB_Adapter a) => { a.Name = "eth0"; return true; });

                Assert.True(client.WaitFor("Adapter Update dev-1 eth0"));
                // beside this machine's adapters, which the scan manager writes
                CMIOB_Adapter[] list = proxy.GetCMIOB_AdapterList();
                Assert.Equal("eth0", Assert.Single(list, a => a.DeviceID == "dev-1").Name);
                worker.StopManagMIOBs();
                proxy.StopScan(id);
                Assert.Equal(AgentState.NotInit, scan.UPnPAgentState);
            }
            finally
            {
                if (proxy != null)
                    ((ICommunicationObject)proxy).Abort();
                SrvManag.Cleanup();
            }
            Assert.True(File.Exists(Path.Combine(root, ManagMIOBDatabase.FileName)));
            Assert.Single(new ManagMIOBDatabase(root).GetCMIOB_AdapterList(), a => a.DeviceID == "dev-1");
        }

        sealed class StartableHost : NMInfraIS2Svc.WinSrvHost
        {
            public void Start() { OnStart(new string[0]); }
        }

        /// <summary>A manager that cannot start (its data folder is a file) fails the service
        /// start instead of leaving the service running without it.</summary>
        [Fact]
        public void ServiceStartFailsWhenTheManagerCannotStart()
        {
            string file = Path.Combine(NewDataRoot(), "data");
            File.WriteAllText(file, "");
            SrvManag.Settings = new NameValueCollection { { "DataRootPath", file } };
            try
            {
                using (StartableHost host = new StartableHost())
                    Assert.ThrowsAny<IOException>(() => host.Start());
            }
            finally
            {
                SrvManag.Cleanup();
            }
        }

        [Fact]
        public void RegisterRefusesEmptyIdAndSecondInstance()
        {
            SrvManagSignalsImpl signals = new SrvManagSignalsImpl(null);
            RecordingClient first = new RecordingClient();
            Guid id = Guid.NewGuid();

            Assert.Equal(ClientRegisterReturn.InvalidGuid, signals.Register(Guid.Empty, first, ClientType.LORRAVEX, "1.0", "u", "s1", null, ";1"));
            Assert.Equal(ClientRegisterReturn.VersionNotSupported, signals.Register(id, first, ClientType.LORRAVEX, "", "u", "s1", null, ";1"));
            Assert.Equal(ClientRegisterReturn.OK, signals.Register(id, first, ClientType.LORRAVEX, "1.0", "u", "s1", null, ";1"));
            Assert.Equal(ClientRegisterReturn.AlreadyRegistered, signals.Register(id, first, ClientType.LORRAVEX, "1.0", "u", "s1", null, ";1"));
            Assert.Equal(ClientRegisterReturn.DuplicateInstance, signals.Register(id, new RecordingClient(), ClientType.LORRAVEX, "1.0", "u", "s2", null, ";2"));
            Assert.Contains("ClientCommand ShowInstance", first.Calls);
            Assert.Equal(ClientRegisterReturn.DuplicateInstanceOtherUser, signals.Register(id, new RecordingClient(), ClientType.LORRAVEX, "1.0", "other", "s3", null, ";3"));
            Assert.Equal(CommonReturn.InvalidCall, signals.SelectMask(id, "s2", CMIOBObjectMask.All));
        }

        [Fact]
        public void ScanRunsWhileAnyClientWantsItAndStopsOnSuspend()
        {
            SrvManagSignalsImpl signals = new SrvManagSignalsImpl(null);
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();
            signals.Register(a, new RecordingClient(), ClientType.LORRAVEX, "1.0", "u", "sa", null, ";a");
            signals.Register(b, new RecordingClient(), ClientType.InfoView, "1.0", "u", "sb", null, ";b");

            signals.StartScan(a, "sa", 1, null);
            signals.StartScan(b, "sb", 1, null);
            signals.StopScan(a, "sa");
            Assert.True(signals.GetServiceState(a).ScanActive);

            signals.UnRegister(b, "sb", null, ";b");
            Assert.False(signals.GetServiceState(a).ScanActive);
            Assert.Equal(1, signals.GetServiceState(a).ClientCount);

            signals.StartScan(a, "sa", 1, null);
            signals.StopScanOnPowerSuspend(DateTime.Now);
            Assert.False(signals.GetServiceState(a).ScanActive);
        }

        /// <summary>ManagMIOBSignalsImpl: the first report of a key signals New, later ones Update
        /// with the merged object; the mask of a client filters by type.</summary>
        [Fact]
        public void SignalsMergeAndNotifyPerObjectType()
        {
            SrvManagSignalsImpl signals = new SrvManagSignalsImpl(null);
            RecordingClient client = new RecordingClient();
            Guid id = Guid.NewGuid();
            signals.Register(id, client, ClientType.LORRAVEX, "1.0", "u", "s", null, ";s");
            signals.SelectMask(id, "s", CMIOBObjectMask.IPMac);
            Managers.MioDatabase4Signal = new ManagMIOBDatabase(null);
            Managers.SrvManagSignalsCB = signals;
            ManagMIOBSignalsImpl impl = new ManagMIOBSignalsImpl();
            MACAddress mac = new MACAddress(new byte[] { 0, 1, 2, 3, 4, 5 });

            impl.InfoCMIOB_IPMacChange(new CMIOB_IPMac(mac, MACAddress.Null) { IPAddress = "192.168.1.7" });
            impl.InfoCMIOB_IPMacChange(new CMIOB_IPMac(mac, MACAddress.Null) { IPAddress = "192.168.1.7" });
            impl.InfoCMIOB_IPMacChange(new CMIOB_IPMac(mac, MACAddress.Null) { IPAddress = "192.168.1.8" });
            impl.InfoCMIOB_AdapterChange(new CMIOB_Adapter("dev") { Name = "a" });

            string[] ipMacCalls = client.Calls.FindAll(c => c.StartsWith("IPMac")).ToArray();
            Assert.Equal("IPMac New 192.168.1.7", ipMacCalls[0]);
            Assert.Equal("IPMac Update 192.168.1.8", ipMacCalls[ipMacCalls.Length - 1]);
            Assert.DoesNotContain(client.Calls, c => c.StartsWith("Adapter"));
            Assert.Single(Managers.MioDatabase4Signal.FindCMIOB_IPMac4IP("192.168.1.8"));
            Assert.NotNull(Managers.MioDatabase4Signal.FindCMIOB_Adapter("dev"));
        }

        [Fact]
        public void HtmlParseFindsTitleAndBody()
        {
            HtmlPage page = HtmlContentAnalyzer.Parse("<html><head><title>Router</title></head><body class=x>hi</body></html>");
            Assert.Equal("Router", page.Title);
            Assert.Equal("class=x>hi", page.Body);
        }

        [Fact]
        public void ArpRangeCoversTheHostsOfTheSubnet()
        {
            HelperIPSubnet net24 = new HelperIPSubnet(IPAddress.Parse("192.168.1.20"), IPAddress.Parse("255.255.255.0"));
            Assert.Equal(IPAddress.Parse("192.168.1.1"), net24.HostMin);
            Assert.Equal(IPAddress.Parse("192.168.1.254"), net24.HostMax);
            Assert.Equal(254, net24.IterateGetIpCount());
        }
    }
}
