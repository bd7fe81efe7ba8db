using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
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
    /// The service agents: the router I2 agent against the router stand-in, the
    /// router agent's detection back-off, the agent base state rules, the mobile volume request, the
    /// NetBios name request, and what the UPnP, powerline and mobile broadband agents write.
    /// </summary>
    [CollectionDefinition("ServiceAgentsB", DisableParallelization = true)]
    public class ServiceAgentsBCollection
    {
    }

    [Collection("ServiceAgentsB")] // runs alone: it starts the service manager (static) for the agents' database
    public class AgentsBTests
    {
        internal static int FreePort()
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
        internal static void WithService(Action body)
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

        /// <summary>The router I2 agent started on the stand-in's SSDP location detects it with
        /// the credentials stored for the MAC address the object database knows for its address;
        /// with a wrong password the detection fails on the router's security fault.</summary>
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
                        // the stand-in gets the RPC calls without their parameter names (hidden protocol
                        // strings), so the serial number that keys the router object stays empty
                        Assert.Equal("detected without serial number", status);
                        Assert.Equal(AgentReturn.OK, agent.Abort());
                        agent.Dispose();

                        RtrCredentialStorage.Instance()[mac] = new RtrCredentials { User = "admin", Password = "wrong" };
                        agent = new AgentRouterI2IF();
                        i2 = agent;
                        Assert.Equal(AgentReturn.OK, agent.Init());
                        Assert.Equal(AgentReturn.OK, i2.Start(new AgentPrio(1), router.DescriptionUri, Guid.NewGuid()));
                        status = null;
                        for (int i = 0; i < 100 && (status == null || !status.StartsWith("detect")); i++)
                        {
                            Thread.Sleep(100);
                            status = Footprint(agent, "Status");
                        }
                        Assert.Equal("detect failed: TR_SECURITY_FAILURE", status);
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

        /// <summary>The agent base and scan pool rules through the router I2 agent: starts only
        /// after Init, Init once, pause and data requests only while running; pause stops the
        /// workers and resume starts them again; abort ends in Idle once the workers have stopped,
        /// cleanup in NotInit.</summary>
        [Fact]
        public void AgentStateRulesOfTheScanPool()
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

                // a running master worker (the router scanner of a location where nothing answers; the
                // SSDP search behind an adapter address would end at once without the native library)
                Assert.Equal(AgentReturn.OK, i2.Start(new AgentPrio(1), "http://127.0.0.1:" + FreePort() + "/tr64desc.xml", Guid.NewGuid()));
                Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);
                Assert.Equal(AgentReturn.OK, i2.SetTransferRateScanning(true));
                Assert.Equal(AgentReturn.OK, agent.Pause());
                Assert.Equal(AgentState.TaskPaused, agent.GetState().actState);
                Assert.Equal(AgentReturn.OK, agent.Resume());
                Assert.Equal(AgentState.TaskRunning, agent.GetState().actState);
                Assert.Equal(AgentReturn.OK, agent.Abort());
                for (int i = 0; i < 100 && agent.GetState().actState != AgentState.Idle; i++)
                    Thread.Sleep(100);
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                Assert.Equal(AgentReturn.OK, agent.Cleanup());
                Assert.Equal(AgentState.NotInit, agent.GetState().actState);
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

        /// <summary>The mobile volume agent reads the volume of the mobile connection from the
        /// volume service (the override URL, a loopback page here) and writes it to the
        /// connection's object.</summary>
        [Fact]
        public void MobileVolumeAgentReadsTheVolumeFromItsService()
        {
            TcpListener page = new TcpListener(IPAddress.Loopback, 0);
            page.Start();
            int port = ((IPEndPoint)page.LocalEndpoint).Port;
            try
            {
                // the volume service: answers each request with the pass as JSON
                Thread server = new Thread(delegate()
                {
                    while (true)
                    {
                        TcpClient client;
                        try { client = page.AcceptTcpClient(); } catch (Exception) { return; }
                        using (client)
                        using (NetworkStream stream = client.GetStream())
                        {
                            new StreamReader(stream).ReadLine();
                            byte[] body = System.Text.Encoding.UTF8.GetBytes(
                                "{\"Title\":\"Day pass\",\"PassName\":\"Pass 1\",\"InitialVolume\":1000,\"UsedVolume\":250,\"UsedPercentage\":25,\"RemainingSeconds\":3600,\"IsRoaming\":false}");
                            byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: application/json\r\nContent-Length: "
                                + body.Length + "\r\nConnection: close\r\n\r\n");
                            stream.Write(head, 0, head.Length);
                            stream.Write(body, 0, body.Length);
                        }
                    }
                });
                server.IsBackground = true;
                server.Start();

                AgentalvoZoVolumeIF agent = new AgentalvoZoVolumeIF();
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.OK, agent.StartalvoZoVolumeScan(new AgentPrio(1), "mobile-1", ConnectionType.MBN,
                    DateTime.Now, "http://127.0.0.1:" + port + "/volume/"));
                string lastUpdate = null;
                for (int i = 0; i < 300 && (lastUpdate == null || lastUpdate.StartsWith("0001")); i++)
                {
                    Thread.Sleep(100);
                    lastUpdate = Footprint(agent, "LastUpdate");
                }
                Assert.False(lastUpdate.StartsWith("0001"), lastUpdate);
                Assert.Equal(AgentReturn.OK, agent.Abort());
                agent.Dispose();
            }
            finally
            {
                page.Stop();
            }
        }

        /// <summary>The NetBios agent's name request (node status over UDP) against a loopback
        /// responder: the names, the workgroup, the roles and the unit ID of the answer.</summary>
        [Fact]
        public void NetBiosNameRequestReadsTheNodeStatus()
        {
            using (UdpClient responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                Thread node = new Thread(delegate()
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] q = responder.Receive(ref from);
                    var a = new System.Collections.Generic.List<byte>();
                    a.AddRange(new byte[] { q[0], q[1], 0x84, 0x00, 0, 0, 0, 1, 0, 0, 0, 0 });
                    for (int k = 12; k < 46; k++)
                        a.Add(q[k]);
                    a.AddRange(new byte[] { 0, 0x21, 0, 1, 0, 0, 0, 0, 0, 61, 3 });
                    foreach (var entry in new[] { Tuple.Create("PC1", 0x00, 0x04), Tuple.Create("WORKGROUP", 0x00, 0x84), Tuple.Create("PC1", 0x20, 0x04) })
                    {
                        a.AddRange(System.Text.Encoding.ASCII.GetBytes(entry.Item1.PadRight(15)));
                        a.Add((byte)entry.Item2);
                        a.Add((byte)entry.Item3);
                        a.Add(0);
                    }
                    a.AddRange(new byte[] { 0x02, 0, 0, 0, 0x0B, 0x07 });
                    responder.Send(a.ToArray(), a.Count, from);
                });
                node.IsBackground = true;
                node.Start();

                AgentNetBiosIF agent = new AgentNetBiosIF();
                NetBiosAgentHost.AgentWorker worker = new NetBiosAgentHost.AgentWorker(agent);
                worker.NamePort = ((IPEndPoint)responder.Client.LocalEndPoint).Port;
                Fendavel.MInfraIS2.NetBios.NameRequestResult name;
                Fendavel.MInfraIS2.NetBios.NBNRResult result = worker.NameRequest(IPAddress.Loopback, out name);

                Assert.Equal(3, result.Pairs.Length);
                Assert.Equal("PC1", name.Name);
                Assert.Equal("WORKGROUP", name.WorkGroupOrDomainName);
                Assert.Equal(Fendavel.MInfraIS2.NetBios.ComputerType.WorkstationService | Fendavel.MInfraIS2.NetBios.ComputerType.ServerService, name.CompType);
                Assert.Equal(MACAddress.Parse("02:00:00:00:0B:07", ':').ToString(), result.MACAddressNBUnitID.ToString());
                Assert.True((result.Pairs[1].Flags & Fendavel.MInfraIS2.NetBios.NBNRFlags.GroupName) != 0);
            }
        }

        /// <summary>A UPnP device seen for the first time gets the devices of its description at
        /// the SSDP location (served on loopback), with the fields the clients read.</summary>
        [Fact]
        public void NewUPnPDeviceGetsTheDevicesOfItsDescription()
        {
            const string description = "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\"><device>"
                + "<deviceType>urn:schemas-upnp-org:device:InternetGatewayDevice:1</deviceType><friendlyName>Gateway</friendlyName>"
                + "<modelName>Box 100</modelName><modelNumber>100</modelNumber><presentationURL>http://192.168.1.1/</presentationURL>"
                + "<deviceList><device><deviceType>urn:schemas-upnp-org:device:WANDevice:1</deviceType><friendlyName>WAN</friendlyName></device></deviceList>"
                + "</device></root>";
            string location = "http://127.0.0.1:" + FreePort() + "/desc.xml";
            using (HttpListener server = new HttpListener())
            {
                server.Prefixes.Add(location.Replace("desc.xml", ""));
                server.Start();
                server.BeginGetContext(r =>
                {
                    HttpListenerContext ctx = server.EndGetContext(r);
                    byte[] data = System.Text.Encoding.UTF8.GetBytes(description);
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }, null);
                WithService(delegate
                {
                    AgentUPnPIF agent = new AgentUPnPIF();
                    UPnPAgentCore.UPnPScanContext context = new UPnPAgentCore.UPnPScanContext(agent);
                    Assert.Equal(AgentReturn.OK, context.Init());
                    context.OnDeviceAdded(new Fendavel.MSystemHlp.UPnP.DeviceAddedEventArgs(Fendavel.MSystemHlp.UPnP.UPnPScanTarget.Parse(
                        "HTTP/1.1 200 OK\r\nUSN: uuid:gw-1\r\nLOCATION: " + location + "\r\n\r\n", IPAddress.Loopback)));

                    CMIOB_UPnPDevice device = Managers.MioDatabase4Signal.FindCMIOB_UPnPDevice("uuid:gw-1");
                    Assert.Equal(location, device.DocumentURL);
                    UPnPEmbeddedDevice[] devices = device.EmbeddedDevices.Devices;
                    Assert.Equal(new[] { "urn:schemas-upnp-org:device:InternetGatewayDevice:1", "urn:schemas-upnp-org:device:WANDevice:1" },
                        devices.Select(d => d.DeviceTypeURI));
                    Assert.Equal(new[] { "Gateway", "Box 100", "100", "http://192.168.1.1/" },
                        new[] { devices[0].FriendlyName, devices[0].ModelName, devices[0].ModelNumber, devices[0].PresentationURL });
                    Assert.True(global::MCommon.Helper.UPnPDeviceHelper.IsRouter(new System.Collections.Generic.List<CMIOB_UPnPDevice> { device }));
                    context.Cleanup();
                    context.Dispose();
                    agent.Dispose();
                });
            }
        }

        /// <summary>The powerline devices of a search (the driver left out) become powerline
        /// nodes of the adapter, as the clients look for them; one gone from the next list is no
        /// longer detected there.</summary>
        [Fact]
        public void PowerlineDevicesOfASearchBecomeHomePlugNodes()
        {
            WithService(delegate
            {
                AgentHomePlugIF agent = new AgentHomePlugIF();
                HomePlugScanContext context = new HomePlugScanContext(agent);
                Assert.Equal(AgentReturn.OK, context.Init());
                MACAddress adapter = MACAddress.Parse("02:00:00:00:0C:01", ':');
                HomePlugScanStartParams p = new HomePlugScanStartParams("eth", context, "eth", adapter, agent.GetCallbackInstance());
                var local = new System.Collections.Generic.KeyValuePair<ulong, MInfraIS2Agents.Helper.LEAPlcStatus>(0x00000B3B0001UL, MInfraIS2Agents.Helper.LEAPlcStatus.LocalDevice);
                var remote = new System.Collections.Generic.KeyValuePair<ulong, MInfraIS2Agents.Helper.LEAPlcStatus>(0x00000B3B0002UL, MInfraIS2Agents.Helper.LEAPlcStatus.RemoteDevice);

                HomePlugScanner.Publish(p, HomePlugScanner.BuildResult("eth", adapter, new[] { local, remote }));
                CMIOB_IPMac plc = Managers.MioDatabase4Signal.FindCMIOB_IPMac(HomePlugScanner.ToMac(remote.Key), MACAddress.Null);
                Assert.Equal(IPMacType.HomePlug, plc.NodeTyp);
                Assert.Equal(HomePlugModel.LEAPowerline, plc.HomePlugInfo.HomePlugModel);
                Assert.True(plc.Adapter_RefList.IsDetectedOnAdapter("eth"));

                HomePlugScanner.Publish(p, HomePlugScanner.BuildResult("eth", adapter, new[] { local }));
                plc = Managers.MioDatabase4Signal.FindCMIOB_IPMac(HomePlugScanner.ToMac(remote.Key), MACAddress.Null);
                Assert.Equal(Visibility.NotDetected, plc.Visibility);
                Assert.True(Managers.MioDatabase4Signal.FindCMIOB_IPMac(HomePlugScanner.ToMac(local.Key), MACAddress.Null).Adapter_RefList.IsDetectedOnAdapter("eth"));
                context.Cleanup();
                context.Dispose();
                agent.Dispose();
            });
        }

        /// <summary>A mobile broadband interface reported with its connection active (the
        /// Mobile Broadband API left out) writes its connection, keyed by the interface, as the
        /// connected interface the internet availability agent starts the mobile volume for.</summary>
        [Fact]
        public void ActiveMobileBroadbandConnectionIsWrittenAsConnected()
        {
            WithService(delegate
            {
                AgentMbnIF agent = new AgentMbnIF();
                AgentInternals.MbnScanContext context = new AgentInternals.MbnScanContext(agent);
                Assert.Equal(AgentReturn.OK, context.Init());
                string id = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
                var state = new Fendavel.MSystemHlp.Mbn.ConnectionStateInfo { ActivationState = Fendavel.MSystemHlp.Mbn.MbnConnectionState.Activated, ProfileName = "internet" };
                ((AgentInternals.IMbnScanSignals)context).NotifyInterfaceChanged(new MInfraIS2Agents.Mbn.Scan.MbnInterfaceData(id) { ConnectionStateInfo = state });

                CMIOB_Connection connection = Managers.MioDatabase4Signal.FindCMIOB_Connection(ConnectionType.MBN, id);
                Assert.True(InetAvailability.Agent.InetObservation.IsConnected(connection));
                Assert.Equal(Managers.MioDatabase4Signal.FindCMIOB_MBDevice(id).InterfaceGUID, connection.AdapterGUID);
                Assert.Equal("internet", connection.RASEntryName);

                state.ActivationState = Fendavel.MSystemHlp.Mbn.MbnConnectionState.Deactivated;
                ((AgentInternals.IMbnScanSignals)context).NotifyInterfaceChanged(new MInfraIS2Agents.Mbn.Scan.MbnInterfaceData(id) { ConnectionStateInfo = state });
                Assert.False(InetAvailability.Agent.InetObservation.IsConnected(Managers.MioDatabase4Signal.FindCMIOB_Connection(ConnectionType.MBN, id)));
                context.Cleanup();
                context.Dispose();
                agent.Dispose();
            });
        }
    }
}
