using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using MInfraIS2Agents;
using MInfraIS2Core;
using MInfraIS2Mgmt;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>Records the scan results the IP/MAC agent calls back.</summary>
    public sealed class IPMacRecorder : IAgentIPMacCallback
    {
        public readonly List<IPMacResult> Results = new List<IPMacResult>();
        public readonly ManualResetEvent Got = new ManualResetEvent(false);

        public void IPMacResult(IPMacResult result) { lock (Results) Results.Add(result); Got.Set(); }
        public void StateChanged(StateChange args) { }
        public void PrioChanged(PrioChange args) { }
        public void IsAlive() { }
    }

    /// <summary>Records the statuses an agent client reports to its session.</summary>
    sealed class StatusSink : AgentClients.IAgentSink
    {
        public readonly List<string> Statuses = new List<string>();

        public void ReportStatus(string status) { lock (Statuses) Statuses.Add(status); }
        public void ReportIpMacResult(IPMacResult result, string agentName) { }
        public bool IsKnownAgent(string agentName) { return true; }
        public void ReportMessage(string message) { }
        public void ApplyPrio(AgentPrio prio) { }
        public void OnReset() { }
        public PrioChange RequestPrioChange() { return null; }
    }

    /// <summary>
    /// The IP/MAC agent in-process against the object database of the service manager: the adapter
    /// and the hosts known on it are read from the database, the hosts are asked by the ARP agent
    /// (which without SendARP, as here, reports no address as answering) and written back.
    /// </summary>
    [Collection("ServiceAgentsB")] // the service manager (static) holds the object database
    public class IPMacAgentTests
    {
        const string Dev = "dev-ipmac";
        static readonly MACAddress HostMac = MACAddress.Parse("02:00:00:00:0C:03", ':');

        static CMIOB_Adapter PutAdapter(string ip, string mask)
        {
            CMIOB_Adapter a = Managers.MioDatabase4Signal.GetOrCreateCMIOB_Adapter(Dev);
            a.MACAddress = "02:00:00:00:0C:05";
            a.IPAddressv4 = ip == null ? new string[0] : new[] { ip };
            a.IPSubnetv4 = mask == null ? new string[0] : new[] { mask };
            a.DefaultIPGatewayIPv4 = new[] { "127.0.0.1" };
            return a;
        }

        static AgentIPMacIF NewAgent(IPMacRecorder rec)
        {
            AgentIPMacIF agent = new AgentIPMacIF();
            ((ICallbackMgmt<IAgentIPMacCallback>)agent.GetCallbackInstance()).SetCallback(rec);
            Assert.Equal(AgentReturn.OK, agent.Init());
            return agent;
        }

        // a scan of the adapter's network: the host seen on the adapter before no longer
        // answers, so it is written as not detected there, and the scan reports it in one result.
        [Fact]
        public void ScanWritesTheHostsOfTheAdapterAndReportsThem()
        {
            AgentsBTests.WithService(delegate
            {
                PutAdapter("127.0.0.2", "255.255.255.248");
                CMIOB_IPMac known = Managers.MioDatabase4Signal.GetOrCreateCMIOB_IPMac(HostMac, MACAddress.Null);
                known.IPAddress = "127.0.0.3";
                known.Adapter_RefList.Add(Dev, DateTime.Now, Visibility.Detected, "", true, "02:00:00:00:0C:05", "127.0.0.2", "255.255.255.248");
                known.Visibility = Visibility.Detected;

                IPMacRecorder rec = new IPMacRecorder();
                AgentIPMacIF agent = NewAgent(rec);
                Assert.Equal(AgentReturn.OK, agent.StartScan(Dev, 600000, null));
                Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);
                Assert.True(rec.Got.WaitOne(60000));

                IPMacResult result = rec.Results[0];
                Assert.Equal(Dev, result.AdapterDeviceID);
                Assert.Equal("127.0.0.3", Assert.Single(result.IPMacList).IPAddress);
                CMIOB_IPMac stored = Assert.Single(Managers.MioDatabase4Signal.FindCMIOB_IPMac4IP("127.0.0.3"));
                Assert.Equal(Visibility.NotDetected, stored.Visibility);
                Assert.False(stored.Adapter_RefList.IsDetectedOnAdapter(Dev));
                Assert.Equal(1, Managers.MioDatabase4Signal.FindCMIOB_Adapter(Dev).IPMacScanCount);

                Assert.Equal(AgentReturn.OK, agent.Abort());
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                Assert.Single(rec.Results);
                Assert.Equal(AgentReturn.OK, agent.Cleanup());
                agent.Dispose();
            });
        }

        // A host that answered ARP is written as detected on the adapter, behind its gateway; the
        // gateway itself is the router.
        [Fact]
        public void AnsweringHostIsDetectedAndTheGatewayIsTheRouter()
        {
            AgentsBTests.WithService(delegate
            {
                CMIOB_Adapter adapter = PutAdapter("127.0.0.2", "255.255.255.248");
                AgentIPMacIF agent = new AgentIPMacIF();
                IPMacWorker worker = new IPMacWorker(agent);
                worker.Init();

                var answered = new List<IPMACEntry> { new IPMACEntry(IPAddress.Parse("127.0.0.1"), HostMac, true, 2) };
                IPMacResult result = worker.Write(adapter, answered, new List<CMIOB_IPMac>());

                Assert.Single(result.IPMacList);
                CMIOB_IPMac stored = Managers.MioDatabase4Signal.FindCMIOB_IPMac(HostMac, MACAddress.Null);
                Assert.Equal("127.0.0.1", stored.IPAddress);
                Assert.Equal(Visibility.Detected, stored.Visibility);
                Assert.Equal(IPMacType.Router, stored.NodeTyp);
                Assert.True(stored.Adapter_RefList.IsDetectedOnAdapter(Dev));
                Assert.Equal(HostMac.ToString(), stored.Adapter_RefList.Find(Dev).GatewayMacAddressLastSeen_Ref);
                worker.Dispose();
                agent.Dispose();
            });
        }

        // a host the scan finds gets the HTTP device detection: a repeater's main page answers,
        // so its status page is read, and the repeater lands in the host's object as the special
        // result that the firmware update wizard takes it from.
        [Fact]
        public void AnsweringHostGetsTheHttpDeviceDetection()
        {
            using (var page = new DevicePage(r => r.Url.AbsolutePath == "/html/getstatus.cgi"
                ? "InternetGatewayDevice.DeviceInfo,\"1.2.3\"|\"S100-42\"|\"W 100\"|" : "<html><head><title>Repeater</title></head></html>", "text/html"))
            {
                AgentsBTests.WithService(delegate
                {
                    CMIOB_Adapter adapter = PutAdapter("127.0.0.2", "255.255.255.248");
                    AgentIPMacIF agent = new AgentIPMacIF();
                    IPMacWorker worker = new IPMacWorker(agent);
                    worker.Init();

                    worker.Write(adapter, new List<IPMACEntry> { new IPMACEntry(page.Address, HostMac, true, 2) }, new List<CMIOB_IPMac>());

                    HttpInfoSpecial special = Managers.MioDatabase4Signal.FindCMIOB_IPMac(HostMac, MACAddress.Null).HttpInfoSpecial;
                    Assert.Equal(HTTPSpecialDetectType.Speedport_W_100_Repeater, special.SpecialType);
                    Assert.Equal(HttpReqResult.Found, special.ReqResult);
                    Assert.Equal("1.2.3", special.FirmwareVersion);
                    Assert.Equal("S100-42", special.SerialNumber);
                    Assert.Equal("W 100", special.ModelName);
                    lock (page.Requests) Assert.Equal(new[] { "GET /", "POST /html/getstatus.cgi" }, page.Requests);
                    worker.Dispose();
                    agent.Dispose();
                });
            }
        }

        // The agent hosted as the adapter agent's client reaches it: a new priority during the scan
        // goes to its ARP agent, which keeps the worker as its callback.
        [Fact]
        public void PriorityChangeDuringTheScanReachesTheHostedAgent()
        {
            AgentsBTests.WithService(delegate
            {
                PutAdapter("127.0.0.2", "255.255.255.248");
                InProcFactory.Host<AgentIPMacIF, IAgentIPMac>(null);
                IPMacRecorder rec = new IPMacRecorder();
                IAgentIPMac agent = InProcFactory.CreateProxy<IAgentIPMac>(rec);
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.OK, agent.StartScan(Dev, 600000, null));
                Assert.True(rec.Got.WaitOne(60000));

                agent.ChangePrio(new AgentPrio(3));
                Assert.Equal(3, agent.GetPrio().actPrio.Prio);
                Assert.Equal(AgentReturn.OK, agent.Cleanup());
                InProcFactory.CloseProxy(agent);
            });
        }

        // The adapter's agent session closes its IP/MAC client (Reconnect, Close, Dispose) without
        // starting the running scan again.
        [Fact]
        public void ClosingTheSessionEndsTheScanWithoutStartingItAgain()
        {
            AgentsBTests.WithService(delegate
            {
                PutAdapter("127.0.0.2", "255.255.255.248");
                InProcFactory.Host<AgentIPMacIF, IAgentIPMac>(null);
                StatusSink sink = new StatusSink();
                AgentClients.AgentSession session = new AgentClients.AgentSession();
                session.AddAgent("IpMac", new AgentClients.IpMacAgent(sink, "IpMac", Dev, 600000, null));
                session.Dispose();
                lock (sink.Statuses)
                    Assert.Equal(new[] { "IpMac start: OK" }, sink.Statuses.FindAll(s => s.Contains(" start: ")));
            });
        }

        [Fact]
        public void ScanNeedsAnInitialisedAgentAndAKnownAdapterWithAnAddress()
        {
            Assert.Equal(AgentReturn.ErrorNotAllowed, new AgentIPMacIF().StartScan(Dev, 1000, null));
            AgentsBTests.WithService(delegate
            {
                IPMacRecorder rec = new IPMacRecorder();
                AgentIPMacIF agent = NewAgent(rec);
                Assert.Equal(AgentReturn.ErrorParameter, agent.StartScan("", 1000, null));
                Assert.Equal(AgentReturn.ErrorParameter, agent.StartScan("unknown", 1000, null));
                Assert.Equal(AgentState.Idle, agent.GetState().actState);

                // an adapter without IPv4 address has no network: an empty result, and its error
                PutAdapter(null, null);
                Assert.Equal(AgentReturn.OK, agent.StartScan(Dev, 0, null));
                Assert.True(rec.Got.WaitOne(60000));
                Assert.Empty(rec.Results[0].IPMacList);
                Assert.Equal((int)SystemErrorCodes.ERROR_NO_NETWORK, agent.GetLastError());
                for (int i = 0; i < 100 && agent.GetState().actState != AgentState.Idle; i++)
                    Thread.Sleep(100);
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                agent.Dispose();
            });
        }
    }
}
