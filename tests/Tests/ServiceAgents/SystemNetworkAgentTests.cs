using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Proxy;
using Fendavel.MSystemHlp.SystemNetwork;
using MInfraIS2Agents;
using MInfraIS2Core;
using Xunit;

namespace Tests.ServiceAgents
{
    public class SystemNetworkAgentTests
    {
        // The agent, hosted as the service hosts it (net.tcp, InProcFactory's binding) and driven
        // through a duplex proxy, reports each adapter of this machine (loopback and tunnels aside)
        // once to the program's callback object, then that all are reported; Cleanup stops it.
        [Fact]
        public void AgentSyncsEachAdapterOfThisMachineThenAllSyncEventsFired()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var address = new Uri("net.tcp://127.0.0.1:" + port + "/SystemNetwork");
            var host = new ServiceHost(typeof(AgentSystemNetworkIF));
            host.AddServiceEndpoint(typeof(IAgentSystemNetwork), InProcFactory.CreateBinding(), address);
            host.Open();
            IAgentSystemNetwork agent = null;
            try
            {
                var events = new AgentSystemNetworkCB2Events();
                var synced = new List<AdapterInfo>();
                int count = -1;
                var allSynced = new ManualResetEvent(false);
                events.SyncEventEvent += (s, e) => { lock (synced) synced.Add(e.Adaptinfo); };
                events.AllSyncEventsFiredEvent += (s, e) => { count = e.Count; allSynced.Set(); };
                agent = DuplexChannelFactory<IAgentSystemNetwork>.CreateChannel(new InstanceContext(events), InProcFactory.CreateBinding(), new EndpointAddress(address));

                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.OK, agent.StartNetworkChangeEventing(new AgentPrio(1)));
                Assert.True(allSynced.WaitOne(60000));
                Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);

                var machine = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                    .ToList();
                Assert.Equal(machine.Count, count);
                lock (synced)
                    Assert.Equal(machine.Select(n => n.Name).OrderBy(s => s), synced.Select(a => a.Name).OrderBy(s => s));
                foreach (NetworkInterface n in machine)
                {
                    AdapterInfo info = synced.Single(a => a.Name == n.Name);
                    Assert.Equal(n.GetPhysicalAddress().GetAddressBytes(), info.MAC.MAC);
                    Assert.Equal(n.GetIPProperties().UnicastAddresses.Select(a => a.Address.ToString()).OrderBy(s => s), info.IPAddresses.OrderBy(s => s));
                }

                Assert.Equal(AgentReturn.OK, agent.Cleanup());
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
            }
            finally
            {
                if (agent != null)
                    ((ICommunicationObject)agent).Abort();
                host.Abort();
            }
        }

        static AdapterInfo Adapter(string name, bool up, string[] ips, string[] gateways)
        {
            return new AdapterInfo
            {
                AdapterGuid = Guid.NewGuid(), Name = name, IsUp = up, Speed = 100000000,
                IPAddresses = ips, Gateways = gateways, DnsServers = new[] { "192.168.1.1" },
            };
        }

        static AdapterInfo Copy(AdapterInfo a)
        {
            return new AdapterInfo
            {
                AdapterGuid = a.AdapterGuid, Name = a.Name, IsUp = a.IsUp, Speed = a.Speed,
                IPAddresses = a.IPAddresses, Gateways = a.Gateways, DnsServers = a.DnsServers,
            };
        }

        // Between two readings a new adapter is Added, a gone one Removed, an unchanged one not told.
        [Fact]
        public void ChangeRuleTellsAddedAndRemovedAdaptersAndNotTheUnchanged()
        {
            AdapterInfo eth = Adapter("Ethernet", true, new[] { "192.168.1.20" }, new[] { "192.168.1.1" });
            AdapterInfo wlan = Adapter("WLAN", true, new[] { "192.168.1.21" }, new[] { "192.168.1.1" });
            AdapterInfo wwan = Adapter("Mobile", true, new[] { "10.64.1.2" }, new string[0]);
            var last = new Dictionary<Guid, AdapterInfo> { { eth.AdapterGuid, eth }, { wlan.AdapterGuid, wlan } };
            var act = new Dictionary<Guid, AdapterInfo> { { eth.AdapterGuid, Copy(eth) }, { wwan.AdapterGuid, wwan } };

            var told = new List<Tuple<AdapterInfo, AdapterInfo, AdapterInfoChanges>>();
            SystemNetworkWorker.CompareAdapterLists(last, act, (l, a, c) => told.Add(Tuple.Create(l, a, c)));

            Assert.Equal(2, told.Count);
            Assert.Contains(Tuple.Create((AdapterInfo)null, wwan, AdapterInfoChanges.Added), told);
            Assert.Contains(Tuple.Create(wlan, (AdapterInfo)null, AdapterInfoChanges.Removed), told);
        }

        // Per adapter: addresses and gateways count as sets (another order is no change), a new
        // address, a new gateway and the link going down are each flagged, and together all at once.
        [Fact]
        public void ChangeRuleFlagsAddressGatewayAndStatusChanges()
        {
            AdapterInfo last = Adapter("Ethernet", true, new[] { "192.168.1.20", "fe80::1" }, new[] { "192.168.1.1" });

            AdapterInfo reordered = Copy(last);
            reordered.IPAddresses = new[] { "fe80::1", "192.168.1.20" };
            Assert.Equal(AdapterInfoChanges.None, SystemNetworkWorker.CompareAdapter(last, reordered));

            AdapterInfo readdressed = Copy(last);
            readdressed.IPAddresses = new[] { "192.168.1.33", "fe80::1" };
            Assert.Equal(AdapterInfoChanges.IPAddresses, SystemNetworkWorker.CompareAdapter(last, readdressed));

            AdapterInfo newGateway = Copy(last);
            newGateway.Gateways = new[] { "192.168.1.254" };
            Assert.Equal(AdapterInfoChanges.Gateways, SystemNetworkWorker.CompareAdapter(last, newGateway));

            AdapterInfo down = Copy(last);
            down.IsUp = false;
            down.IPAddresses = null;
            down.Gateways = null;
            Assert.Equal(AdapterInfoChanges.OperationalStatus | AdapterInfoChanges.IPAddresses | AdapterInfoChanges.Gateways,
                SystemNetworkWorker.CompareAdapter(last, down));
        }
    }
}
