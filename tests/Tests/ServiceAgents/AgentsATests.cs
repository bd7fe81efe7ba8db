using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;
using System.Text;
using MInfraIS2Agents;
using InetAvailability.Agent;
using AgentState = Fendavel.MInfraIS2.AgentState;
using InetState = InetAvailability.Agent.AgentState;
using MInfraIS2Agents.INetAvailability.StateMachine;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>Records what the ARP agent reports to its client.</summary>
    public sealed class ArpRecorder : IAgentArpCallback
    {
        public readonly List<IPMACEntry> Active = new List<IPMACEntry>();
        public readonly List<IPMACEntry> Inactive = new List<IPMACEntry>();
        public readonly List<AgentState> States = new List<AgentState>();
        public readonly ManualResetEvent BackToIdle = new ManualResetEvent(false);

        public void ActiveIPFound(IPMACEntry hit) { lock (Active) Active.Add(hit); }
        public void InactiveIPFound(IPMACEntry miss) { lock (Inactive) Inactive.Add(miss); }
        public void StateChanged(StateChange args)
        {
            lock (States) States.Add(args.actState);
            if (args.actState == AgentState.Idle && args.lastState == AgentState.TaskRunning) BackToIdle.Set();
        }
        public void PrioChanged(PrioChange args) { }
        public void IsAlive() { }

        public List<string> InactiveIps() { lock (Inactive) return Inactive.Select(e => e.Ip.ToString()).ToList(); }
    }

    /// <summary>Records what the HTTP device detection reports to its client.</summary>
    public sealed class HttpRecorder : IAgentHttpCallback
    {
        public MainPageResult Main;
        public HTTPSpecialDevice Special;
        public readonly ManualResetEvent Finished = new ManualResetEvent(false);

        public void MainPageFinished(MainPageResult res) { Main = res; Finished.Set(); }
        public void SpecialPageFinished(HTTPSpecialDevice res, HTTPSpecialDetectType detectionType) { Special = res; Finished.Set(); }
        public void StateChanged(StateChange args) { }
        public void PrioChanged(PrioChange args) { }
        public void IsAlive() { }
    }

    /// <summary>A device's web server on port 80 of a loopback address of its own (127.0.0.x).</summary>
    public sealed class DevicePage : IDisposable
    {
        static int next = new Random().Next(2, 200);
        public readonly IPAddress Address;
        readonly HttpListener listener = new HttpListener();
        public readonly List<string> Requests = new List<string>();

        public DevicePage(Func<HttpListenerRequest, string> answer, string contentType)
        {
            Address = IPAddress.Parse("127.0.0." + Interlocked.Increment(ref next));
            listener.Prefixes.Add("http://" + Address + ":80/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    lock (Requests) Requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath);
                    string text = answer(ctx.Request);
                    if (text == null) { ctx.Response.StatusCode = 404; ctx.Response.Close(); continue; }
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    ctx.Response.ContentType = contentType;
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Close(); }
    }

    /// <summary>Records what the internet availability state machine tells its agent.</summary>
    public sealed class InetRecorder : InetStateMachineCallback
    {
        public readonly List<string> Calls = new List<string>();
        public void ChangeDorrolorTimer(int interval) { Calls.Add("DorrolorTimer " + interval); }
        public void UpdateOnlineStateConnection(INetSMDorrolorResult res) { Calls.Add("Online " + res.Found); }
        public bool UpdateRemoteIp(string WANIpAddr) { Calls.Add("RemoteIp " + WANIpAddr); return true; }
        public void ChangeRemoteIPTimer(int interval) { Calls.Add("RemoteIpTimer " + interval); }
        public void UpdateOnlineStateConnectionRtrInfo(string rtrSerialNumber) { Calls.Add("Router " + rtrSerialNumber); }
        public void RouteLostDorrolorWaiting() { Calls.Add("PortalLost"); }
        public bool UpdateCaptivePortal(string CaptivePortalAddr) { Calls.Add("Portal " + CaptivePortalAddr); return true; }
        public void ChangeCaptivePortalTimer(int interval) { Calls.Add("PortalTimer " + interval); }
    }

    /// <summary>An agent client that records what the session asks of it.</summary>
    sealed class RecordingAgentClient : AgentClients.IAgentLifecycle
    {
        public readonly List<string> Calls = new List<string>();
        public void Start() { Calls.Add("Start"); }
        public void Stop() { Calls.Add("Stop"); }
        public void Reconnect() { Calls.Add("Reconnect"); }
        public void SetPrio(AgentPrio prio) { Calls.Add("Prio " + prio.Prio); }
        public void Close() { Calls.Add("Close"); }
        public void Dispose() { Calls.Add("Dispose"); }
    }

    public class AgentsATests
    {
        static readonly IPAddress Adapter = IPAddress.Parse("10.9.8.5");
        static readonly IPAddress Mask29 = IPAddress.Parse("255.255.255.248");

        static AgentArpIF NewArpAgent(ArpRecorder rec)
        {
            var agent = new AgentArpIF();
            ((ICallbackMgmt<IAgentArpCallback>)agent.GetCallbackInstance()).SetCallback(rec);
            Assert.Equal(AgentReturn.OK, agent.Init());
            return agent;
        }

        // the ARP scan of a range asks every host address but the blocked ones (where SendARP is
        // missing, as here, each address is reported as not answering) and returns to Idle.
        [Fact]
        public void ArpRangeScanReportsEachHostButTheBlockedOnes()
        {
            var rec = new ArpRecorder();
            var agent = NewArpAgent(rec);
            var options = new SingleAdapterIPOptionsRange(Adapter, Mask29, null, null);
            options.BlockedIPs = new[] { IPAddress.Parse("10.9.8.3") };

            Assert.Equal(AgentReturn.OK, agent.ScanIPRange(new AgentPrio(1), options, false));
            Assert.True(rec.BackToIdle.WaitOne(60000));

            Assert.Equal(new[] { "10.9.8.1", "10.9.8.2", "10.9.8.4", "10.9.8.5", "10.9.8.6" }, rec.InactiveIps());
            Assert.Empty(rec.Active);
            Assert.Equal(AgentState.Idle, agent.GetState().actState);
        }

        [Fact]
        public void ArpRangeWithPreferredAddressesAsksThemFirstAndOnce()
        {
            var rec = new ArpRecorder();
            var agent = NewArpAgent(rec);
            var options = new SingleAdapterIPOptionsRange(Adapter, Mask29, IPAddress.Parse("10.9.8.2"), IPAddress.Parse("10.9.8.5"));
            var preferred = new List<IPAddress> { IPAddress.Parse("10.9.8.4") };

            Assert.Equal(AgentReturn.OK, agent.ScanIPRange4List(new AgentPrio(1), options, preferred, false));
            Assert.True(rec.BackToIdle.WaitOne(60000));

            Assert.Equal(new[] { "10.9.8.4", "10.9.8.2", "10.9.8.3", "10.9.8.5" }, rec.InactiveIps());
        }

        [Fact]
        public void ArpCallbackFlagsFilterWhatIsReported()
        {
            var rec = new ArpRecorder();
            var agent = NewArpAgent(rec);
            agent.SetEnableCallback(CallbackFlag.ActiveIp);
            var list = new List<IPAddress> { IPAddress.Parse("10.9.8.1"), IPAddress.Parse("10.9.8.2") };

            Assert.Equal(AgentReturn.OK, agent.ScanIPList(new AgentPrio(1), new SingleAdapterIPOptionsIPList(Adapter, Mask29, list)));
            Assert.True(rec.BackToIdle.WaitOne(60000));
            Assert.Empty(rec.Inactive);
        }

        [Fact]
        public void ArpScanRefusesBadOptionsAndAnUninitialisedAgent()
        {
            var rec = new ArpRecorder();
            var fresh = new AgentArpIF();
            Assert.Equal(AgentReturn.ErrorNotAllowed, fresh.ScanIPRange(new AgentPrio(1), new SingleAdapterIPOptionsRange(Adapter, Mask29, null, null), false));

            var agent = NewArpAgent(rec);
            // a bound outside the adapter's subnet
            Assert.Equal(AgentReturn.ErrorParameter, agent.ScanIPRange(new AgentPrio(1),
                new SingleAdapterIPOptionsRange(Adapter, Mask29, IPAddress.Parse("10.9.8.1"), IPAddress.Parse("10.9.8.9")), false));
            // min above max
            Assert.Equal(AgentReturn.ErrorParameter, agent.ScanIPRange(new AgentPrio(1),
                new SingleAdapterIPOptionsRange(Adapter, Mask29, IPAddress.Parse("10.9.8.5"), IPAddress.Parse("10.9.8.2")), false));
            // an empty address list
            Assert.Equal(AgentReturn.ErrorParameter, agent.ScanIPList(new AgentPrio(1),
                new SingleAdapterIPOptionsIPList(Adapter, Mask29, new List<IPAddress>())));
            Assert.Equal(AgentState.Idle, agent.GetState().actState);
        }
    
        static AgentHttpIF NewHttpAgent(HttpRecorder rec)
        {
            var agent = new AgentHttpIF();
            ((ICallbackMgmt<IAgentHttpCallback>)agent.GetCallbackInstance()).SetCallback(rec);
            Assert.Equal(AgentReturn.OK, agent.Init());
            return agent;
        }

        // the main page of a device is read and the device is told by its title.
        [Fact]
        public void HttpMainPageIdentifiesTheDevice()
        {
            using (var page = new DevicePage(r => r.Url.AbsolutePath == "/"
                ? "<html><head><TITLE>Speedport W 100 Router Adapter</TITLE></head><body>ok</body></html>" : null, "text/html"))
            {
                var rec = new HttpRecorder();
                var agent = NewHttpAgent(rec);
                Assert.Equal(AgentReturn.OK, ((IAgentHttp)agent).StartGetMainPage(page.Address));
                Assert.True(rec.Finished.WaitOne(60000));

                MainPageResult res = agent.GetMainPageResult();
                Assert.Same(res, rec.Main);
                Assert.Equal(HttpReqResult.Found, res.HttpReqResult);
                Assert.Equal(HTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter, res.HTTPType);
                Assert.Equal("Speedport W 100 Router Adapter", res.Title);
                Assert.Contains("<body>ok</body>", res.Content);
            }
        }

        [Fact]
        public void HttpMainPageOfAnUnknownDeviceIsReadButNotIdentified()
        {
            using (var page = new DevicePage(r => "<html><head><title>Printer</title></head></html>", "text/html"))
            {
                var rec = new HttpRecorder();
                var agent = NewHttpAgent(rec);
                ((IAgentHttp)agent).StartGetMainPage(page.Address);
                Assert.True(rec.Finished.WaitOne(60000));
                Assert.Equal(HttpReqResult.Html_OK, rec.Main.HttpReqResult);
                Assert.Equal(HTTPDeviceType.none, rec.Main.HTTPType);
                Assert.Equal("Printer", rec.Main.Title);
            }
        }

        // the repeater's status page gives firmware version, serial number and model.
        [Fact]
        public void HttpSpecialPageReadsTheRepeaterStatus()
        {
            string posted = null;
            using (var page = new DevicePage(r =>
            {
                if (r.Url.AbsolutePath != "/html/getstatus.cgi" || r.HttpMethod != "POST") return null;
                using (var reader = new System.IO.StreamReader(r.InputStream)) posted = reader.ReadToEnd();
                return "InternetGatewayDevice.DeviceInfo,\"1.2.3\"|\"S100-42\"|\"W 100\"|";
            }, "text/plain"))
            {
                var rec = new HttpRecorder();
                var agent = NewHttpAgent(rec);
                Assert.Equal(AgentReturn.OK, ((IAgentHttp)agent).StartGetSpecialPage(page.Address, HTTPSpecialDetectType.Speedport_W_100_Repeater));
                Assert.True(rec.Finished.WaitOne(60000));

                HTTPSpecialDevice dev = agent.GetSpecialDevicePageResult();
                Assert.Equal("InternetGatewayDevice.DeviceInfo,SoftwareVersion|SerialNumber|ModelName", posted);
                Assert.Equal(HttpReqResult.Found, dev.HttpReqResult);
                Assert.Equal(HTTPSpecialDetectType.Speedport_W_100_Repeater, dev.SpecialType);
                Assert.Equal("1.2.3", dev.FirmwareVersion);
                Assert.Equal("S100-42", dev.SerialNumber);
                Assert.Equal("W 100", dev.ModelName);
            }
        }

        [Fact]
        public void HttpSpecialPageTriesFiveTimesThenReportsTheError()
        {
            using (var page = new DevicePage(r => null, "text/plain"))
            {
                var rec = new HttpRecorder();
                var agent = NewHttpAgent(rec);
                ((IAgentHttp)agent).StartGetSpecialPage(page.Address, HTTPSpecialDetectType.Speedport_W_100_Repeater);
                Assert.True(rec.Finished.WaitOne(60000));
                Assert.Equal(HttpReqResult.ErrorWebException, rec.Special.HttpReqResult);
                lock (page.Requests) Assert.Equal(5, page.Requests.Count);
            }
        }

        // the meta http-equiv tags of a device page are all collected, each from its attribute
        // value up to its '>'.
        [Fact]
        public void HtmlAnalyzerCollectsEveryMetaHttpEquivTag()
        {
            MInfraIS2Agents.Http.HtmlPage page = MInfraIS2Agents.Http.HtmlContentAnalyzer.Parse(
                "<html><head><meta http-equiv=\"content-type\" content=\"text/html\"><META HTTP-EQUIV=\"refresh\" content=\"0; url=/home\"></head></html>");
            Assert.Equal(new[] { "\"content-type\" content=\"text/html\"", "\"refresh\" content=\"0; url=/home\"" }, page.MetaTags);
        }

        // a script tag with attributes before a plain one is collected too, in page order.
        [Fact]
        public void HtmlAnalyzerCollectsScriptsWithAndWithoutAttributesInOrder()
        {
            MInfraIS2Agents.Http.HtmlPage page = MInfraIS2Agents.Http.HtmlContentAnalyzer.Parse(
                "<html><head><script type=\"text/javascript\">var a=1;</script></head><body><script>var b=2;</script></body></html>");
            Assert.Equal(new[] { "type=\"text/javascript\">var a=1;", "var b=2;" }, page.Scripts);
        }

        // a state change is checked from the current state to the new one: a fresh agent asked for
        // Initializing still goes to Idle afterwards and can start.
        [Fact]
        public void AgentStateFreshAgentAskedForInitializingStillGoesToIdle()
        {
            var agent = new AgentHttpIF();
            ((ICallbackMgmt<IAgentHttpCallback>)agent.GetCallbackInstance()).SetCallback(new HttpRecorder());
            agent.SetState(AgentState.Initializing);

            Assert.True(agent.SetState(AgentState.Idle));
            Assert.Equal(AgentState.Idle, agent.GetState().actState);
            Assert.True(agent.SetState(AgentState.TaskRunning));
        }

        // a pause that reaches an agent whose task has just ended (Idle) is refused, so the agent
        // can still start, pause, resume, stop and be cleaned up.
        [Fact]
        public void AgentStatePauseOfAnIdleAgentIsRefusedAndTheAgentStaysUsable()
        {
            var agent = NewHttpAgent(new HttpRecorder());
            Assert.False(agent.SetState(AgentState.TaskPaused));
            Assert.Equal(AgentState.Idle, agent.GetState().actState);

            Assert.True(agent.SetState(AgentState.TaskRunning));
            Assert.True(agent.SetState(AgentState.TaskPaused));
            Assert.True(agent.SetState(AgentState.TaskRunning));
            Assert.True(agent.SetState(AgentState.Aborting));
            Assert.True(agent.SetState(AgentState.Idle));
            Assert.True(agent.SetState(AgentState.NotInit));
            Assert.Equal(AgentState.NotInit, agent.GetState().actState);
        }
    
        static RouterDecisionMachine NewMachine(InetRecorder rec)
        {
            return new RouterDecisionMachine(rec, null, null, "adapter-1", null);
        }

        static void Online(IStateMachineEvents m, bool found)
        {
            m.OnDorrolorResult(new INetSMDorrolorResult { Found = found, RequestSendTime = DateTime.Now });
        }

        // started, the machine checks availability, then connectivity, and stays in the internet
        // check while the online check answers; each result goes to the agent.
        [Fact]
        public void InetMachineGoesOnlineThroughItsChecks()
        {
            var rec = new InetRecorder();
            var m = NewMachine(rec);
            IStateMachineEvents ev = m;
            Assert.Equal(InetState.Stopped, m.CurrentState);

            ev.Begin();
            Assert.Equal(InetState.Availability, m.CurrentState);
            Online(ev, true);
            Assert.Equal(InetState.Connectivity, m.CurrentState);
            Online(ev, true);
            Assert.Equal(InetState.InternetCheck, m.CurrentState);
            Online(ev, true);
            Assert.Equal(InetState.InternetCheck, m.CurrentState);
            Assert.Equal(new[] { "Online True", "Online True", "Online True" }, rec.Calls);

            Online(ev, false);
            Assert.Equal(InetState.Connectivity, m.CurrentState);
            ev.Stop();
            Assert.Equal(InetState.Stopped, m.CurrentState);
        }

        [Fact]
        public void InetMachineAsksTheRouterAfterTheConnectivityRetries()
        {
            var rec = new InetRecorder();
            var m = NewMachine(rec);
            IStateMachineEvents ev = m;
            ev.Begin();
            Online(ev, true);
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(InetState.Connectivity, m.CurrentState);
                Online(ev, false);
            }
            Assert.Equal(InetState.RouterCheck, m.CurrentState);

            ev.OnRouterFound(new INetSMRouter { KeyIdentifier = "SN1", IsWANConnected = true, WANIpAddr = "198.51.100.7", SignalTyp = MInfraIS2Agents.INetAvailability.StateMachine.SignalTyp.Update });
            Assert.Equal(InetState.RouterPublicIp, m.CurrentState);
            Assert.Contains("Router SN1", rec.Calls);
            Assert.Contains("RemoteIp 198.51.100.7", rec.Calls);

            ev.OnRemoteIpResult(new INetSMRemoteIpResult { Found = true, WANIpAddr = "198.51.100.7" });
            Assert.Equal(InetState.WaitingForRouter, m.CurrentState);
            Online(ev, true);
            Assert.Equal(InetState.InternetCheck, m.CurrentState);
        }

        [Fact]
        public void InetMachineRoutingDecisionsAndNetworkDown()
        {
            var rec = new InetRecorder();
            var m = NewMachine(rec);
            IStateMachineEvents ev = m;

            // no transition from Stopped other than Started: an error leaves it stopped
            ev.OnError(this);
            Assert.Equal(InetState.Stopped, m.CurrentState);

            ev.Begin();
            Online(ev, false);
            Assert.Equal(InetState.NetworkDown, m.CurrentState);
            Online(ev, false);
            Assert.Equal(InetState.NetworkDown, m.CurrentState);
            Online(ev, true);
            Assert.Equal(InetState.Connectivity, m.CurrentState);

            // a changed router is asked at once; one without WAN leads to the routing decision
            ev.OnRouterFound(new INetSMRouter { KeyIdentifier = "A", IsWANConnected = true, SignalTyp = MInfraIS2Agents.INetAvailability.StateMachine.SignalTyp.Update });
            Assert.Equal(InetState.Connectivity, m.CurrentState);
            ev.OnRouterFound(new INetSMRouter { KeyIdentifier = "B", IsWANConnected = true, SignalTyp = MInfraIS2Agents.INetAvailability.StateMachine.SignalTyp.Update });
            Assert.Equal(InetState.RouterCheck, m.CurrentState);
            ev.OnRouterFound(new INetSMRouter { KeyIdentifier = "B", IsWANConnected = false, SignalTyp = MInfraIS2Agents.INetAvailability.StateMachine.SignalTyp.Update });
            Assert.Equal(InetState.RoutingDecision, m.CurrentState);
            Online(ev, false);
            Assert.Equal(InetState.DelayedDecision, m.CurrentState);
            Online(ev, false);
            Assert.Equal(InetState.RouterCheck, m.CurrentState);

            ev.OnCaptivePortalResult(new INetSMCaptivePortalResult { Found = true, CaptivePortalAddr = "http://portal.invalid/login" });
            Assert.Equal("Portal http://portal.invalid/login", rec.Calls.Last());
            ev.OnError(this);
            Assert.Equal(InetState.NetworkDown, m.CurrentState);
        }
    
        // The agent session of an adapter hands a new priority to its agent clients once, keeps
        // results only of the agents it knows, and closes them at its end.
        [Fact]
        public void AgentSessionSpreadsPrioAndClosesItsAgents()
        {
            var session = new AgentClients.AgentSession();
            var client = new RecordingAgentClient();
            session.AddAgent("ipmac", client);
            session.ApplyPrio(new AgentPrio(3));
            session.ApplyPrio(new AgentPrio(3));
            PrioChange change = session.RequestPrioChange();
            Assert.Equal(3, change.actPrio.Prio);
            Assert.Equal(1, change.lastPrio.Prio);

            var result = new IPMacResult { AdapterDeviceID = "dev" };
            Assert.True(session.IsKnownAgent("ipmac"));
            Assert.False(session.IsKnownAgent("other"));
            session.ReportIpMacResult(result, "ipmac");
            Assert.Same(result, session.GetIpMacResult("ipmac"));

            session.Dispose();
            Assert.Equal(new[] { "Prio 1", "Start", "Prio 3", "Reconnect", "Close", "Dispose" }, client.Calls);
            Assert.False(session.IsKnownAgent("ipmac"));
        }
    }
}
