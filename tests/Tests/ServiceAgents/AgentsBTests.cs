using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AgentSessions;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using MInfraIS2Mgmt;
using SrvManager.MInfraIS2Server;
using Fendavel.RtrAgent;
using MInfraIS2Agents;
using Router;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>
    /// The service agents of 005-010: the router I2 agent against the router stand-in, the router
    /// agent's detection back-off, the agent base state rules, the mobile volume request and the
    /// NetBios name request.
    /// </summary>
    [CollectionDefinition("ServiceAgentsB", DisableParallelization = true)]
    public class ServiceAgentsBCollection
    {
    }

    [Collection("ServiceAgentsB")] // runs alone: it starts the service manager (static) for the agents' database
    public class AgentsBTests
    {
        static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static string Footprint(IAgentBase agent, string key)
        {
            string value;
            return agent.GetFootprintTable(1).Table.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>Runs the service manager with its in-process hosts, so that the agents' database
        /// workers reach the object database.</summary>
        static void WithService(Action body)
        {
            int p = FreePort();
            SrvManag.Settings = new NameValueCollection
            {
                { "TcpHostAddress", "net.tcp://127.0.0.1:" + FreePort() + "/MInfraIS2/ClientInfo" },
                { "TcpHostSecurity", "None" },
                { "InProcBaseAddress", "net.tcp://127.0.0.1:" + p + "/MInfraIS2InProc/" },
            };
            string root = Path.Combine(Path.GetTempPath(), "agentsb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            SrvManag.Init(root);
            SrvManag.Start();
            try
            {
                body();
            }
            finally
            {
                SrvManag.Cleanup();
            }
        }

        /// <summary>S: the router I2 agent started on the stand-in's SSDP location detects it with
        /// the credentials stored for the MAC address the object database knows for its address,
        /// and writes it to the object database.</summary>
        [Fact]
        public void RouterI2AgentDetectsTheRouterAtItsLocation()
        {
            using (RouterServer router = new RouterServer(FreePort(), "secret",
                File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "router-state.txt"))))
            {
                router.Start();
                MacAddress mac = new MacAddress("02:00:00:00:0B:01");
                RtrCredentialStorage.Instance()[mac] = new RtrCredentials { User = "admin", Password = "secret" };
                try
                {
                    WithService(delegate
                    {
                        DBCMIOBWorker arp = new DBCMIOBWorker();
                        arp.StartManagMIOBs("test");
                        arp.TA_IPMacCreateWriteData(MACAddress.Parse("02:00:00:00:0B:01", ':'), MACAddress.Null, "test",
                            (ref CMIOB_IPMac o) => { o.IPAddress = "127.0.0.1"; return true; });

                        AgentRouterI2IF agent = new AgentRouterI2IF();
                        IAgentRouterI2 i2 = agent;
                        Assert.Equal(AgentReturn.OK, agent.Init());
                        Assert.Equal(AgentReturn.OK, i2.Start(new AgentPrio(1), router.DescriptionUri, Guid.NewGuid()));
                        Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);
                        string status = null;
                        for (int i = 0; i < 100 && (status == null || !status.StartsWith("detected")); i++)
                        {
                            Thread.Sleep(100);
                            status = Footprint(agent, "Status");
                        }
                        Assert.True(status != null && status.StartsWith("detected"), status);
                        CMIOB_TR64Router[] routers = ((IManagMIOBDatabase)arp).GetCMIOB_TR64RouterList();
                        Assert.Single(routers);
                        Assert.True(routers[0].IsTR_064_I2);
                        Assert.Equal(AgentReturn.OK, agent.Abort());
                        agent.Dispose();
                        arp.StopManagMIOBs();
                    });
                }
                finally
                {
                    RtrCredentials removed;
                    RtrCredentialStorage.Instance().TryRemove(mac, out removed);
                }
            }
        }
    }
}
