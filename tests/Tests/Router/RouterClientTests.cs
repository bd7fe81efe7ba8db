using System;
using System.Collections;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Xml;
using FENLENOR;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.TOTR064_I2V2_Methods;
using Fendavel.MSystemHlp.Container;
using Fendavel.RtrAgent;
using MCommon.Router;
using Router;
using TRtrAgentI2;
using Xunit;

namespace Tests.Router
{
    /// <summary>
    /// The router clients (TR-064, TRtrAgent, TRtrAgentI2) against the router stand-in on 127.0.0.1.
    /// </summary>
    public class RouterClientTests : IDisposable
    {
        private const string Password = "secret";
        private readonly RouterServer _router;

        public RouterClientTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _router = new RouterServer(port, Password, System.IO.File.ReadAllLines(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "router-state.txt")));
            _router.Start();
        }

        public void Dispose()
        {
            _router.Dispose();
        }

        private string Description()
        {
            using (WebClient client = new WebClient())
            {
                client.Proxy = new WebProxy();
                return client.DownloadString(_router.DescriptionUri);
            }
        }

        private CRouterProxy CreateProxy()
        {
            CRouterProxy proxy = new CRouterProxy(Description(), "127.0.0.1:" + _router.Port);
            proxy.createServices();
            proxy.Set_Break_Handle(new ManualResetEvent(false));
            return proxy;
        }

        [Fact]
        public void DescriptionGivesEveryServiceItsControlUrl()
        {
            ArrayList services = CreateProxy().GetServices();

            Assert.Equal("/upnp/control/deviceinfo", services.OfType<CDeviceInfo>().Single().pstrControlURL);
            // the RPC service is the last one in the description
            Assert.Equal("/upnp/control/rpc", services.OfType<CRPCMethods>().Single().pstrControlURL);
            Assert.Equal(11, services.Count);
        }

        [Fact]
        public void RpcRebootReachesTheRouterOnlyWithTheRightPassword()
        {
            CRouterProxy proxy = CreateProxy();
            CRPCMethods rpc = proxy.GetServices().OfType<CRPCMethods>().Single();

            proxy.SetAuthenticationOptions(true, "wrong");
            Assert.Equal(TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_AUTHORIZATION_ERROR, rpc.Reboot(new RebootIN()).eResult);
            Assert.Equal(0, _router.RebootCount);

            proxy.SetAuthenticationOptions(true, Password);
            Assert.Equal(TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK, rpc.Reboot(new RebootIN()).eResult);
            Assert.Equal(1, _router.RebootCount);
        }

        [Fact]
        public void SetParameterValuesListHoldsEachParameter()
        {
            SetParameterValuesIN request = new SetParameterValuesIN();
            request.ParameterList = new[]
            {
                new ParameterValueStruct { Name = "InternetGatewayDevice.X_EasySupport.Enable", Value = true },
                new ParameterValueStruct { Name = "InternetGatewayDevice.X_EasySupport.Interval", Value = 30 }
            };
            XmlDocument doc = new XmlDocument();
            XmlNode body = doc.AppendChild(doc.CreateElement("Body"));

            Assert.True(request.createParameterValueStructList_XML(doc, body, request.ParameterList));

            XmlNode list = body.FirstChild;
            Assert.Equal("ParameterValueStructList", list.LocalName);
            Assert.Equal("xsd:anyType[2]", list.Attributes["arrayType", "http://schemas.xmlsoap.org/soap/encoding/"].Value);
            Assert.Equal(new[] { "InternetGatewayDevice.X_EasySupport.Enable=1", "InternetGatewayDevice.X_EasySupport.Interval=30" },
                list.ChildNodes.Cast<XmlNode>().Select(n => n["Name"].InnerText + "=" + n["Value"].InnerText).ToArray());
        }

        [Fact]
        public void WebUIHostReadsTheRoutersWholePage()
        {
            // the web-UI dialers read the router's pages through getWebPage, which waits for the whole answer
            System.IO.TextReader page = new WebUIHost(new ManualResetEvent(false)).getWebPage(_router.DescriptionUri);

            Assert.Equal(Description(), page.ReadToEnd());
        }

        [Fact]
        public void TRtrAgentI2DetectsChecksPasswordAndReboots()
        {
            PhysicalAddress mac = PhysicalAddress.Parse("0200000000A1");
            TOTR64I2DataContainer container = new TOTR64I2DataContainer(new SSDP_Data { m_SSDP_Location = _router.DescriptionUri, mac = mac });
            TRtrAgentI2.TRtrAgentI2 agent = new TRtrAgentI2.TRtrAgentI2();
            RtrCredentialStorage.Instance()[new MacAddress(mac.ToString())] = new RtrCredentials { User = "admin", Password = Password };
            try
            {
                TR64I2DetectResult detect = null;
                Assert.True(agent.DoTR64Detect(ref container, ref detect, new ManualResetEvent(false)));
                Assert.Equal(AGENT_RTRI2Type.TR64I2, detect.m_rtrType);
                Assert.Equal("127.0.0.1", detect.m_LocalIP);

                TR64I2SetParamValueResult result = null;
                Assert.True(agent.DoCheckRouterPWD(ref container, ref result, new ManualResetEvent(false)));
                Assert.True(agent.DoRequestReboot(ref container, ref result, new ManualResetEvent(false)));
                Assert.Equal(1, _router.RebootCount);

                RtrCredentialStorage.Instance()[new MacAddress(mac.ToString())] = new RtrCredentials { User = "admin", Password = "wrong" };
                Assert.False(agent.DoCheckRouterPWD(ref container, ref result, new ManualResetEvent(false)));
                Assert.Equal(TOTR64V2_MethodResponseFault.E_METHODRESULT.TR_SECURITY_FAILURE, result.methodResp.eResult);
            }
            finally
            {
                RtrCredentials removed;
                RtrCredentialStorage.Instance().TryRemove(new MacAddress(mac.ToString()), out removed);
            }
        }

        [Fact]
        public void TRtrAgentI2SetIsAcceptedByTheRoutersRpcService()
        {
            PhysicalAddress mac = PhysicalAddress.Parse("0200000000A2");
            TOTR64I2DataContainer container = new TOTR64I2DataContainer(new SSDP_Data { m_SSDP_Location = _router.DescriptionUri, mac = mac });
            TRtrAgentI2.TRtrAgentI2 agent = new TRtrAgentI2.TRtrAgentI2();
            RtrCredentialStorage.Instance()[new MacAddress(mac.ToString())] = new RtrCredentials { User = "admin", Password = Password };
            try
            {
                TR64I2DetectResult detect = null;
                Assert.True(agent.DoTR64Detect(ref container, ref detect, new ManualResetEvent(false)));

                // SetParameterValues reaches the RPC service and its answer is read as accepted (a wrong action name would
                // come back as a router fault, TR_ERROR); the parameter list itself is built from hidden element names
                // and arrives empty (README, stubs/Router)
                TR64I2SetParamValueResult result = null;
                Assert.True(agent.DoSetEasySupportState(ref container, true, ref result, new ManualResetEvent(false)));
                Assert.Equal(TOTR64V2_MethodResponseFault.E_METHODRESULT.METHODRESULT_OK, result.methodResp.eResult);
            }
            finally
            {
                RtrCredentials removed;
                RtrCredentialStorage.Instance().TryRemove(new MacAddress(mac.ToString()), out removed);
            }
        }

        [Fact]
        public void TRtrAgentI2StatusOfAConnectedRouterWithoutProvisioningCode()
        {
            // the router scan writes this state for every status it reads; an empty code has no C or D access character
            TR64I2StatusResult status = new TR64I2StatusResult { m_ConnectionStatusPPP = "Connected", m_ProvisioningCode = "" };
            Assert.Equal(TRtrAgentI2.RTR_CONNECTION_STATUS.CONNECTED, status.GetPPPConnectionState());
            Assert.True(status.m_bIsWANConnected);
        }

        [Fact]
        public void TRtrAgentTakesTheRouterItsDiscoveryHandsOn()
        {
            // what FindSSDP4Mac does with a router the native SSDP search found: the device layer must find every
            // service its jobs use (status, WLAN, hosts, configuration session) or it refuses the router
            RtRAgentTR64 agent = new RtRAgentTR64(new RtrManagment(null));
            agent.Set_BreakEvent(new ManualResetEvent(false));

            Assert.True(agent.Init("127.0.0.1:" + _router.Port, Description(), new MacAddress("02:00:00:00:00:A3"), "127.0.0.1", "uuid:00000000-0000-0000-0000-000000000001", null));
        }

        [Fact]
        public void TRtrAgentDeviceInfoThatFailsIsNotReportedOK()
        {
            // the typed GetInfo ends with a client exception before its request (hidden strings, README)
            RtRAgentTR64 agent = new RtRAgentTR64(new RtrManagment(null));
            agent.Set_BreakEvent(new ManualResetEvent(false));
            MacAddress mac = new MacAddress("02:00:00:00:00:A4");
            Assert.True(agent.Init("127.0.0.1:" + _router.Port, Description(), mac, "127.0.0.1", "uuid:00000000-0000-0000-0000-000000000002", null));

            TDeviceInfoGetInfoResult result = agent.GetDeviceInfoGetInfo(mac, 1);

            Assert.Equal(E_ACTIONRESULT.CLIENTEXCEPTION, result.m_eResult);
        }

        [Fact]
        public void CheckRouterPWDFailsForARouterThatWasNeverDetected()
        {
            TRtrProxy proxy = new TRtrProxy();
            Assert.True(proxy.Init());

            TRtrAgentDoXXXEventArgs result = proxy.CheckRouterPWD(new MACAddress(new byte[] { 2, 0, 0, 0, 0, 0xA5 }), "127.0.0.1");
            proxy.Dispose();

            Assert.Equal(E_ACTIONRESULT.CLIENTERROR, result.m_eResult);
            Assert.False(result.m_configready);
        }

        [Fact]
        public void SsdpSearchThatGetsTheLockAfterAnotherSearchTimedOutStillRuns()
        {
            // while a search of another manager holds the shared lock, the detection thread and a per-MAC request
            // both start a search on one manager; the first gives up after 10 s, the second gets the lock after it
            MethodInfo listSsdp = typeof(RtrManagment).GetMethod("ListSSDP", BindingFlags.NonPublic | BindingFlags.Instance);
            AutoResetEvent ssdpLock = (AutoResetEvent)typeof(RtrManagment).GetField("m_AutoResetEvFindSSDP", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            RtrManagment manager = new RtrManagment(null);
            Exception[] errors = new Exception[2];
            Thread[] searches = new Thread[2];
            Assert.True(ssdpLock.WaitOne(30000));
            try
            {
                for (int i = 0; i < 2; i++)
                {
                    int n = i;
                    searches[n] = new Thread(() =>
                    {
                        try { listSsdp.Invoke(manager, new object[] { "127.0.0.1", 1, 1, false }); }
                        catch (Exception e) { errors[n] = e; }
                    });
                    searches[n].Start();
                    Thread.Sleep(2000);
                }
                Assert.True(searches[0].Join(15000));
            }
            finally
            {
                ssdpLock.Set();
            }
            Assert.True(searches[1].Join(15000));

            Assert.Null(errors[0]);
            Assert.Null(errors[1]);
        }

        [Fact]
        public void RouterManagerKeepsEveryRouterThatThreadsAddAtOnce()
        {
            // callers and request threads for different routers add their routers at the same time
            RtrManagment manager = new RtrManagment(null);
            Exception[] errors = new Exception[8];
            Thread[] threads = new Thread[8];
            for (int i = 0; i < threads.Length; i++)
            {
                int n = i;
                threads[n] = new Thread(() =>
                {
                    try { for (int m = 0; m < 2000; m++) manager.doBlock(new MacAddress(string.Format("02:00:{0:X2}:00:{1:X4}", n, m))); }
                    catch (Exception e) { errors[n] = e; }
                }) { IsBackground = true };
            }
            foreach (Thread thread in threads) thread.Start();
            foreach (Thread thread in threads) Assert.True(thread.Join(30000));

            Assert.All(errors, Assert.Null);
            Assert.All(Enumerable.Range(0, threads.Length * 2000), k => Assert.True(manager.TRtrAgentIsValidMac(new MacAddress(string.Format("02:00:{0:X2}:00:{1:X4}", k / 2000, k % 2000)))));
        }

        [Fact]
        public void BreakReachesTheWebUIWhenARouterHasNoAgentYet()
        {
            // blocking a router the manager does not know yet gives it an operator without an agent
            RtrManagment manager = new RtrManagment(null);
            ManualResetEvent breakEvent = new ManualResetEvent(false);
            manager.doBlock(new MacAddress("02:00:00:00:00:A6"));

            manager.TRtrAgentInit(breakEvent);

            Assert.True(manager.Break());
            Assert.True(breakEvent.WaitOne(0));
        }

        [Fact]
        public void ResponseReadersKeepACharacterSplitBetweenTwoReads()
        {
            // the readers read 1024 bytes at a time; the two bytes of the umlaut come in two reads
            string body = new string('a', 1023) + "\u00e4b";
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body);
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Thread serving = new Thread(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    using (TcpClient client = server.AcceptTcpClient())
                    {
                        System.IO.Stream stream = client.GetStream();
                        System.IO.StreamReader request = new System.IO.StreamReader(stream);
                        while (request.ReadLine().Length > 0) { }
                        byte[] head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(bytes, 0, 1024);
                        stream.Flush();
                        Thread.Sleep(300);
                        stream.Write(bytes, 1024, bytes.Length - 1024);
                    }
                }
            }) { IsBackground = true };
            serving.Start();
            try
            {
                string uri = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/";
                Func<HttpWebRequest> create = () => { HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri); request.Proxy = new WebProxy(); return request; };
                int error = -1;
                Assert.Equal(body, new FENLENOR.AsynHttpWebResponse.CAsynHttpWebResponse(new ManualResetEvent(false)).MakeAsyncResponse(create(), ref error).ReadToEnd());
                error = -1;
                Assert.Equal(body, new TRtrAgentI2.AsynHttpWebResponse.CAsynHttpWebResponse(new ManualResetEvent(false)).MakeAsyncResponse(create(), ref error).ReadToEnd());
                Exception failure = null;
                Assert.Equal(body, new CAsynHttpWebResponse().MakeAsyncResponse(create(), ref failure, new ManualResetEvent(false)).ReadToEnd());
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void TRtrAgentRefusesJobsForARouterThatWasNotDetected()
        {
            TRtrAgent agent = new TRtrAgent(false);
            agent.Init(false);

            Assert.False(agent.StartRtrState(new MacAddress("02:00:00:00:00:99"), 1));
        }
    }
}
