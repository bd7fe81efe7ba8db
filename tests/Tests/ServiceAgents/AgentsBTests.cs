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
                MacAddress mac = new MacAddress(System.Net.NetworkInformation.PhysicalAddress.Parse("020000000B01").ToString());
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

        /// <summary>The agent base rules through the router I2 agent: starts only after Init, Init
        /// once, pause only while running; a master worker that ends with an error resets the
        /// session to NotInit with its code as the last error (here: the SSDP search has no native
        /// library).</summary>
        [Fact]
        public void AgentStateRulesAndMasterWorkerFailure()
        {
            WithService(delegate
            {
                AgentRouterI2IF agent = new AgentRouterI2IF();
                IAgentRouterI2 i2 = agent;
                Assert.Equal(AgentReturn.ErrorNotAllowed, i2.Start(new AgentPrio(1), "192.0.2.1", Guid.NewGuid()));
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                Assert.Equal(AgentReturn.ErrorInitAlready, agent.Init());
                Assert.Equal(AgentReturn.ErrorNotAllowed, agent.Pause());
                Assert.Equal(AgentReturn.ErrorNotAllowed, i2.GetHostList());
                Assert.Equal(AgentReturn.ErrorParameter, i2.Start(new AgentPrio(1), "", Guid.NewGuid()));
                Assert.Equal(AgentState.Idle, agent.GetState().actState);

                Assert.Equal(AgentReturn.OK, i2.Start(new AgentPrio(1), "192.0.2.1", Guid.NewGuid()));
                for (int i = 0; i < 100 && agent.GetState().actState != AgentState.NotInit; i++)
                    Thread.Sleep(100);
                Assert.Equal(AgentState.NotInit, agent.GetState().actState);
                Assert.Equal(-1, agent.GetLastError());
                agent.Dispose();
            });
        }

        /// <summary>The router agent's detection back-off: 0 s at first, 5 s after a change, then
        /// doubling up to 80 s while the detection finds nothing new; a changed result starts over.</summary>
        [Fact]
        public void RouterDetectionBacksOffWhileNothingChanges()
        {
            DetectionMonitor monitor = new DetectionMonitor(null);
            Assert.Equal(0, monitor.CurrentPeriod);
            Assert.True(monitor._Evaluate(null));
            Assert.Equal(5000, monitor.CurrentPeriod);
            int[] expected = { 10000, 20000, 40000, 80000, 80000 };
            foreach (int period in expected)
            {
                Assert.False(monitor._Evaluate(null));
                Assert.Equal(period, monitor.CurrentPeriod);
            }

            TDetectResult router = new TDetectResult { m_bLastDetectSuccessfull = true, m_strSerialNumber = "S1", m_strRouterAddress = "192.168.2.1" };
            Assert.True(monitor._Evaluate(new TRtrAgentDetectionEventArgs(router, 1)));
            Assert.Equal(5000, monitor.CurrentPeriod);
            Assert.False(monitor._Evaluate(new TRtrAgentDetectionEventArgs(router, 1)));
            Assert.Equal(10000, monitor.CurrentPeriod);
            router.m_bIsWANConnected = true;
            Assert.True(monitor._Evaluate(new TRtrAgentDetectionEventArgs(router, 1)));
            Assert.Equal(5000, monitor.CurrentPeriod);
        }

        /// <summary>S: the mobile volume agent reads the volume of the mobile connection from the
        /// volume service (the override URL, a loopback page here) and writes it to the
        /// connection's object.</summary>
        [Fact]
        public void MobileVolumeAgentWritesTheVolumeToTheConnection()
        {
            int port = FreePort();
            using (HttpListener page = new HttpListener())
            {
                page.Prefixes.Add("http://*:" + port + "/volume/");
                page.Start();
                Thread server = new Thread(delegate()
                {
                    while (page.IsListening)
                    {
                    HttpListenerContext ctx;
                    try { ctx = page.GetContext(); } catch (Exception) { return; }
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(
                        "{\"Title\":\"Day pass\",\"PassName\":\"Pass 1\",\"InitialVolume\":1000,\"UsedVolume\":250,\"UsedPercentage\":25,\"RemainingSeconds\":3600,\"IsRoaming\":false}");
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                    }
                });
                server.IsBackground = true;
                server.Start();

                WithService(delegate
                {
                    System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener("/tmp/agentsB/trace.txt")); System.Diagnostics.Trace.AutoFlush = true; //DEBUGX
                    System.Diagnostics.Trace.WriteLine("DIRECT " + new WebClient().DownloadString("http://127.0.0.1:" + port + "/volume/")); //DEBUGX
                    DBCMIOBWorker db = new DBCMIOBWorker();
                    db.StartManagMIOBs("test");
                    db.TA_ConnectionCreateWriteData(ConnectionType.MBN, "mobile-1", "test", (ref CMIOB_Connection c) => true);

                    AgentalvoZoVolumeIF agent = new AgentalvoZoVolumeIF();
                    Assert.Equal(AgentReturn.OK, agent.Init());
                    Assert.Equal(AgentReturn.OK, agent.StartalvoZoVolumeScan(new AgentPrio(1), "mobile-1", ConnectionType.MBN,
                        DateTime.Now, "http://127.0.0.1:" + port + "/volume/"));
                    CMIOB_Connection connection = null;
                    for (int i = 0; i < 300 && (connection == null || connection.MobileVolData == null); i++)
                    {
                        Thread.Sleep(100);
                        connection = ((IManagMIOBDatabase)db).FindCMIOB_Connection(ConnectionType.MBN, "mobile-1");
                    }
                    Assert.True(connection.MobileVolData != null, Footprint(agent, "State") + " " + Footprint(agent, "LastUpdate") + " " + Footprint(agent, "Connection"));
                    Assert.Equal(250, connection.MobileVolData.UsedVolume);
                    Assert.Equal("Pass 1", connection.MobileVolData.PassName);
                    Assert.True(connection.IsApolloAvailable());
                    Assert.Equal(AgentReturn.OK, agent.Abort());
                    agent.Dispose();
                    db.StopManagMIOBs();
                });
            }
        }
    }
}
