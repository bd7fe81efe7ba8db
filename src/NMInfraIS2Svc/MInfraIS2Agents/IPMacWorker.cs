using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2.NetBios;
using MInfraIS2Agents.ARPLib;

namespace MInfraIS2Agents
{
    /// <summary>
    /// Worker of the IP/MAC agent. Its scan thread scans the adapter's network once per interval:
    /// the adapter's IPv4 address and mask come from the object database, the hosts from the ARP
    /// agent (the hosts known on the adapter are asked first, the system's ARP table is reported
    /// before the rest), the names of hosts not named yet from a NetBIOS name request, the web
    /// device of hosts not detected yet from the HTTP device detection. Each host that answered
    /// is written as a detected CMIOB_IPMac, each host known on the adapter that did not answer
    /// as not detected, and the hosts of the adapter go back as one IPMacResult.
    /// </summary>
    internal sealed class IPMacWorker : IAgentArpCallback, IDisposable
    {
        private IAgentBaseMainProtected<IAgentIPMacCallback> baseAgent;
        private readonly DBCMIOBWorker db = new DBCMIOBWorker();
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent arpDone = new ManualResetEvent(false);
        private readonly Dictionary<string, IPMACEntry> answered = new Dictionary<string, IPMACEntry>();
        private readonly HashSet<string> tested = new HashSet<string>();
        private Thread scanThread;
        private volatile bool paused;
        private string label;
        private string adapterDeviceID;
        private int interval;
        private int scanCount;
        private int hostCount;

        /// <summary> Created on the scan thread (outside any WCF call), released by Cleanup. </summary>
        private AgentArpIF arp;
        private AgentNetBiosIF netBiosAgent;
        private NetBiosAgentHost.AgentWorker netBios;
        private AgentHttpIF http;
        private HttpDone httpDone;

        internal IPMacWorker(IAgentBaseMainProtected<IAgentIPMacCallback> agent)
        {
            baseAgent = agent;
        }

        internal AgentReturn Init()
        {
            label = "IPMacAgent" + baseAgent.GetShortSessionID();
            db.SetLabel(label);
            db.StartManagMIOBs(label);
            baseAgent.SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        /// <summary>
        /// Starts the scan of a known adapter: an empty id or an adapter the object database does
        /// not hold is refused, so is the start while the database cannot be reached. An interval
        /// of zero or less scans once.
        /// </summary>
        internal AgentReturn StartScan(string deviceID, int timerInterval, string clientDataRootPath)
        {
            if (string.IsNullOrEmpty(deviceID))
            {
                return AgentReturn.ErrorParameter;
            }
            CMIOB_Adapter adapter;
            try
            {
                adapter = ((IManagMIOBDatabase)db).FindCMIOB_Adapter(deviceID);
            }
            catch (Exception e)
            {
                Trace("no object database: " + e.Message);
                return AgentReturn.NotPossible;
            }
            if (adapter == null)
            {
                return AgentReturn.ErrorParameter;
            }

            adapterDeviceID = deviceID;
            interval = timerInterval;
            paused = false;
            stopEvent.Reset();
            baseAgent.SetState(AgentState.TaskRunning);
            scanThread = new Thread(ScanLoop);
            scanThread.Name = "IPMacScan";
            scanThread.IsBackground = true;
            scanThread.Start();
            return AgentReturn.OK;
        }

        internal AgentReturn Abort()
        {
            StopScan();
            baseAgent.SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        internal AgentReturn Pause()
        {
            paused = true;
            AgentArpIF a = arp;
            if (a != null && a.GetState().actState == AgentState.TaskRunning)
            {
                a.Pause();
            }
            baseAgent.SetState(AgentState.TaskPaused);
            return AgentReturn.OK;
        }

        internal AgentReturn Resume()
        {
            paused = false;
            AgentArpIF a = arp;
            if (a != null && a.GetState().actState == AgentState.TaskPaused)
            {
                a.Resume();
            }
            baseAgent.SetState(AgentState.TaskRunning);
            return AgentReturn.OK;
        }

        internal AgentReturn Cleanup()
        {
            StopScan();
            ReleaseAgents();
            db.StopManagMIOBs();
            baseAgent.SetState(AgentState.NotInit);
            return AgentReturn.OK;
        }

        internal void ChangePrio(AgentPrio prio)
        {
            baseAgent.SetPrioSuccess(prio);
            AgentArpIF a = arp;
            if (a != null)
            {
                // the ARP agent is this worker's own: the caller's WCF call must not become its
                // callback channel (AddCallback would take the IP/MAC client's channel and throw)
                OperationContext caller = OperationContext.Current;
                OperationContext.Current = null;
                try
                {
                    a.ChangePrio(prio);
                }
                finally
                {
                    OperationContext.Current = caller;
                }
            }
        }

        internal Footprint GetFootprintTable(int label)
        {
            Footprint fp = new Footprint();
            fp.Label = label;
            fp.Table["State"] = baseAgent.GetState().actState.ToString();
            fp.Table["Adapter"] = adapterDeviceID ?? string.Empty;
            fp.Table["Scans"] = scanCount.ToString();
            fp.Table["Hosts"] = hostCount.ToString();
            lock (answered)
            {
                fp.Table["Tested"] = tested.Count.ToString();
            }
            return fp;
        }

        /// <summary>
        /// Ends the scan thread: the running ARP scan is aborted and the thread is given the abort
        /// timeout to end.
        /// </summary>
        private void StopScan()
        {
            stopEvent.Set();
            AgentArpIF a = arp;
            if (a != null)
            {
                AgentState s = a.GetState().actState;
                if (s == AgentState.TaskRunning || s == AgentState.TaskPaused)
                {
                    a.Abort();
                }
            }
            Thread t = scanThread;
            if (t != null && t != Thread.CurrentThread)
            {
                t.Join(baseAgent.GetAbortTimeout());
            }
            scanThread = null;
        }

        private void ReleaseAgents()
        {
            if (arp != null)
            {
                if (arp.GetState().actState != AgentState.NotInit)
                {
                    arp.Cleanup();
                }
                arp.Dispose();
                arp = null;
            }
            if (netBios != null)
            {
                netBios.Dispose();
                netBios = null;
            }
            if (netBiosAgent != null)
            {
                netBiosAgent.Dispose();
                netBiosAgent = null;
            }
            if (http != null)
            {
                if (http.GetState().actState != AgentState.NotInit)
                {
                    http.Cleanup();
                }
                http.Dispose();
                http = null;
            }
        }

        /// <summary>
        /// The scan thread: one scan per interval until stopped; while paused it waits. An interval
        /// of zero or less ends after the first scan, and the agent goes back to Idle.
        /// </summary>
        private void ScanLoop()
        {
            try
            {
                do
                {
                    while (paused && !stopEvent.WaitOne(100))
                    {
                    }
                    if (stopEvent.WaitOne(0))
                    {
                        return;
                    }
                    ScanOnce();
                }
                while (interval > 0 && !stopEvent.WaitOne(interval));

                if (!stopEvent.WaitOne(0))
                {
                    baseAgent.SetState(AgentState.Idle);
                }
            }
            catch (Exception e)
            {
                // nothing of a scan may end the service process
                Trace("scan thread ended: " + e);
            }
        }

        /// <summary>
        /// One scan. What fails (the database, or a platform without the IP helper API) is traced
        /// and kept as the agent's last error; the next interval scans again.
        /// </summary>
        private void ScanOnce()
        {
            try
            {
                IPMacResult result = Scan();
                if (result == null)
                {
                    return;
                }
                scanCount++;
                hostCount = result.IPMacList.Length;
                IAgentIPMacCallback callback = baseAgent.GetCallbackInstance();
                if (callback != null)
                {
                    callback.IPMacResult(result);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                Trace("scan failed: " + e);
                baseAgent.SetLastError(e.HResult);
            }
        }

        /// <summary>
        /// Scans the adapter's network and writes what it found. Null when the scan was stopped
        /// before it ended; an adapter without IPv4 address gives an empty result.
        /// </summary>
        private IPMacResult Scan()
        {
            IManagMIOBDatabase database = db;
            IPMacResult result = new IPMacResult();
            result.AdapterDeviceID = adapterDeviceID;
            result.IPMacList = new CMIOB_IPMac[0];

            CMIOB_Adapter adapter = database.FindCMIOB_Adapter(adapterDeviceID);
            IPAddress ip, mask;
            if (adapter == null)
            {
                baseAgent.SetLastError((int)SystemErrorCodes.ERROR_NOT_FOUND);
                return result;
            }
            if (!GetIPv4(adapter, out ip, out mask))
            {
                baseAgent.SetLastError((int)SystemErrorCodes.ERROR_NO_NETWORK);
                return result;
            }
            HelperIPSubnet subnet = new HelperIPSubnet(ip, mask);

            // the hosts seen on this adapter before are asked first (a node without address, such
            // as a powerline device the HomePlug agent found, is not the ARP scan's to judge)
            List<CMIOB_IPMac> known = new List<CMIOB_IPMac>();
            List<IPAddress> preferred = new List<IPAddress>();
            CMIOB_IPMac[] all = database.GetCMIOB_IPMacList();
            foreach (CMIOB_IPMac host in all ?? new CMIOB_IPMac[0])
            {
                if (host.Adapter_RefList == null || !host.Adapter_RefList.IsDetectedOnAdapter(adapterDeviceID) || string.IsNullOrEmpty(host.IPAddress))
                {
                    continue;
                }
                known.Add(host);
                IPAddress hostIp;
                if (IPAddress.TryParse(host.IPAddress, out hostIp) && subnet.IsIpInRange(hostIp) && !preferred.Contains(hostIp))
                {
                    preferred.Add(hostIp);
                }
            }

            List<IPMACEntry> found = RunArp(ip, mask, preferred);
            if (found == null)
            {
                return null;
            }
            return Write(adapter, found, known);
        }

        /// <summary>
        /// Asks every host address of the subnet through the ARP agent and returns the hosts that
        /// answered; null when the scan was stopped first.
        /// </summary>
        private List<IPMACEntry> RunArp(IPAddress ip, IPAddress mask, List<IPAddress> preferred)
        {
            if (arp == null)
            {
                arp = new AgentArpIF();
                ((ICallbackMgmt<IAgentArpCallback>)arp.GetCallbackInstance()).SetCallback(this);
                arp.Init();
            }
            // an aborted scan of the ARP agent ends with its current address
            for (int i = 0; i < 100 && arp.GetState().actState == AgentState.Aborting; i++)
            {
                Thread.Sleep(100);
            }
            lock (answered)
            {
                answered.Clear();
                tested.Clear();
            }
            arpDone.Reset();
            AgentPrio prio = baseAgent.GetPrio().actPrio;
            AgentReturn ret = arp.ScanIPRange4List(prio, new SingleAdapterIPOptionsRange(ip, mask, null, null), preferred, true);
            if (ret != AgentReturn.OK)
            {
                throw new InvalidOperationException("ARP scan not started: " + ret);
            }
            if (WaitHandle.WaitAny(new WaitHandle[] { arpDone, stopEvent }) != 0)
            {
                return null;
            }
            if (arp.GetLastError() != 0)
            {
                baseAgent.SetLastError(arp.GetLastError());
            }
            lock (answered)
            {
                return new List<IPMACEntry>(answered.Values);
            }
        }

        /// <summary>
        /// Writes the hosts that answered as detected on the adapter (behind its gateway) and the
        /// hosts known on the adapter that did not as not detected there; the adapter keeps the
        /// count and time of its scans.
        /// </summary>
        internal IPMacResult Write(CMIOB_Adapter adapter, List<IPMACEntry> found, List<CMIOB_IPMac> known)
        {
            IManagMIOBDatabase database = db;
            string deviceID = adapter.DeviceID;
            IPAddress ip, mask;
            GetIPv4(adapter, out ip, out mask);
            DateTime now = DateTime.Now;
            string adapterIp = ip.ToString();
            string adapterMask = mask.ToString();
            string gatewayIp = string.Empty;
            if (adapter.DefaultIPGatewayIPv4 != null)
            {
                foreach (string gw in adapter.DefaultIPGatewayIPv4)
                {
                    if (!string.IsNullOrEmpty(gw))
                    {
                        gatewayIp = gw;
                        break;
                    }
                }
            }
            string gatewayMac = string.Empty;
            foreach (IPMACEntry entry in found)
            {
                if (entry.Ip.ToString() == gatewayIp && entry.Mac != null)
                {
                    gatewayMac = entry.Mac.ToString();
                }
            }
            if (gatewayMac.Length == 0 && gatewayIp.Length > 0)
            {
                try
                {
                    gatewayMac = AgtHelper.FindActiveGatewayMac(deviceID, database);
                }
                catch (Exception e)
                {
                    Trace("gateway not known: " + e.Message);
                }
            }

            List<CMIOB_IPMac> hosts = new List<CMIOB_IPMac>();
            List<string> foundMacs = new List<string>();
            found.Sort(delegate(IPMACEntry a, IPMACEntry b) { return HelperIPSubnet.CompareIPs(a.Ip, b.Ip); });
            foreach (IPMACEntry entry in found)
            {
                if (entry.Mac == null || entry.Mac.IsNull() || foundMacs.Contains(entry.Mac.ToString()))
                {
                    continue;
                }
                foundMacs.Add(entry.Mac.ToString());

                NameRequestResult name = null;
                CMIOB_IPMac stored = database.FindCMIOB_IPMac(entry.Mac, MACAddress.Null);
                if (stored == null || string.IsNullOrEmpty(stored.NBName))
                {
                    name = AskName(entry.Ip);
                }
                HttpInfo httpInfo = stored == null || stored.HttpInfo == null ? AskHttp(entry.Ip) : null;
                IPMACEntry hit = entry;
                CMIOB_IPMac written = null;
                db.TA_IPMacCreateWriteData(entry.Mac, MACAddress.Null, label, delegate(ref CMIOB_IPMac o)
                {
                    o.IPAddress = hit.Ip.ToString();
                    o.IPAddressSubnetMask = adapterMask;
                    o.RTT = hit.RTT;
                    o.DeviceIDAdapterLastSeen_Ref = deviceID;
                    o.MacAddressAdapterLastSeen_Ref = adapter.MACAddress;
                    o.IPAdapterLastSeen_Ref = adapterIp;
                    o.DefaultIPGatewayIPv4 = gatewayIp;
                    if (name != null && !string.IsNullOrEmpty(name.Name))
                    {
                        o.NBName = name.Name;
                        o.NBWorkGroupOrDomain = name.WorkGroupOrDomainName;
                        o.CompType = name.CompType.ToString();
                    }
                    if (httpInfo != null)
                    {
                        o.HttpInfo = httpInfo;
                    }
                    // a type another agent found (router, powerline, ...) stays
                    if (o.NodeTyp == IPMacType.Unknown)
                    {
                        if (o.IPAddress == gatewayIp)
                        {
                            o.NodeTyp = IPMacType.Router;
                        }
                        else if (!string.IsNullOrEmpty(o.NBName))
                        {
                            o.NodeTyp = IPMacType.Computer;
                        }
                    }
                    o.Adapter_RefList.Add(deviceID, now, Visibility.Detected, gatewayMac, true, adapter.MACAddress, adapterIp, adapterMask);
                    o.ChangeLastVisibleState2Detected(now, gatewayMac, true);
                    o.Visibility = Visibility.Detected;
                    written = o;
                    return true;
                });
                if (written != null)
                {
                    hosts.Add(written);
                }
            }

            foreach (CMIOB_IPMac host in known)
            {
                if (host.MacAddress == null || foundMacs.Contains(host.MacAddress.ToString()))
                {
                    continue;
                }
                CMIOB_IPMac written = null;
                db.TA_IPMacFindWriteData(host.MacAddress, host.MACAddressNBUnitID, label, delegate(ref CMIOB_IPMac o)
                {
                    o.Adapter_RefList.Add(deviceID, now, Visibility.NotDetected, gatewayMac, true, adapter.MACAddress, adapterIp, adapterMask);
                    o.ChangeLastVisibleState2NotDetect(now, gatewayMac, false);
                    if (!o.Adapter_RefList.IsDetectedStillInList(deviceID))
                    {
                        o.Visibility = Visibility.NotDetected;
                    }
                    written = o;
                    return true;
                });
                if (written != null)
                {
                    hosts.Add(written);
                }
            }

            int testedCount;
            lock (answered)
            {
                testedCount = tested.Count;
            }
            db.TA_AdapterFindWriteData(deviceID, label, delegate(ref CMIOB_Adapter a)
            {
                a.IPMacScanCount++;
                a.IPMacTestMax = new HelperIPSubnet(ip, mask).IterateGetIpCount();
                a.IPMacTestedCount = testedCount;
                a.LastIPMacScanFinished = DateTime.Now;
                return true;
            });

            IPMacResult result = new IPMacResult();
            result.AdapterDeviceID = deviceID;
            result.IPMacList = hosts.ToArray();
            return result;
        }

        /// <summary> The adapter's first IPv4 address with its mask. </summary>
        private static bool GetIPv4(CMIOB_Adapter adapter, out IPAddress ip, out IPAddress mask)
        {
            ip = null;
            mask = null;
            if (adapter.IPAddressv4 == null || adapter.IPSubnetv4 == null)
            {
                return false;
            }
            for (int i = 0; i < adapter.IPAddressv4.Length && i < adapter.IPSubnetv4.Length; i++)
            {
                if (IPAddress.TryParse(adapter.IPAddressv4[i], out ip) && IPAddress.TryParse(adapter.IPSubnetv4[i], out mask)
                    && !IPAddress.Any.Equals(ip) && !IPAddress.Any.Equals(mask))
                {
                    return true;
                }
            }
            ip = null;
            mask = null;
            return false;
        }

        /// <summary>
        /// The NetBIOS name request of the NetBios agent; a host that does not answer (or a
        /// network that refuses the request) gives no name.
        /// </summary>
        private NameRequestResult AskName(IPAddress host)
        {
            try
            {
                if (netBios == null)
                {
                    netBiosAgent = new AgentNetBiosIF();
                    netBios = new NetBiosAgentHost.AgentWorker(netBiosAgent);
                }
                NameRequestResult name;
                netBios.NameRequest(host, out name);
                return name;
            }
            catch (Exception e)
            {
                Trace("no NetBIOS name of " + host + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// The HTTP device detection of the host: its main page and, where that page answered, the
        /// special pages (repeater status, LTE routers). A special device found is kept as the
        /// special result (HttpInfoSpecial), else the main page's; null when the scan was stopped
        /// or the detection could not run.
        /// </summary>
        private HttpInfo AskHttp(IPAddress host)
        {
            try
            {
                if (http == null)
                {
                    http = new AgentHttpIF();
                    httpDone = new HttpDone();
                    ((ICallbackMgmt<IAgentHttpCallback>)http.GetCallbackInstance()).SetCallback(httpDone);
                    http.Init();
                }
                IAgentHttp agent = http;
                if (!RunHttp(() => agent.StartGetMainPage(host)))
                {
                    return null;
                }
                MainPageResult main = http.GetMainPageResult();
                HttpInfo info = new HttpInfo();
                info.Device = main.HTTPType;
                info.ReqResult = main.HttpReqResult;
                info.StartPageTitle = main.Title;
                info.StartPageContent = main.Content;
                info.StartPageContentType = main.ContentType;
                info.HttpPort = main.HttpPort;
                if (main.HttpReqResult != HttpReqResult.Found && main.HttpReqResult != HttpReqResult.Html_OK)
                {
                    return info;
                }
                foreach (HTTPSpecialDetectType type in new[] { HTTPSpecialDetectType.Speedport_W_100_Repeater, HTTPSpecialDetectType.Speedport_LTE, HTTPSpecialDetectType.Speedport_LTE2 })
                {
                    if (!RunHttp(() => agent.StartGetSpecialPage(host, type)))
                    {
                        return null;
                    }
                    HTTPSpecialDevice special = http.GetSpecialDevicePageResult();
                    if (special.HttpReqResult == HttpReqResult.Found)
                    {
                        HttpInfo found = new HttpInfo();
                        found.IsSpecialDetect = true;
                        special.WriteContent2(new HttpInfoSpecial(found));
                        return found;
                    }
                }
                return info;
            }
            catch (Exception e)
            {
                Trace("no HTTP detection of " + host + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// One request of the HTTP agent, waited for; false when it did not start or the scan was
        /// stopped. The agent takes a new request once the thread of the last one has ended.
        /// </summary>
        private bool RunHttp(Func<AgentReturn> start)
        {
            httpDone.Finished.Reset();
            AgentReturn ret = start();
            for (int i = 0; i < 50 && ret == AgentReturn.NotPossible && !stopEvent.WaitOne(20); i++)
            {
                ret = start();
            }
            return ret == AgentReturn.OK && WaitHandle.WaitAny(new WaitHandle[] { httpDone.Finished, stopEvent }) == 0;
        }

        /// <summary> Tells the scan thread that the HTTP agent's request has finished. </summary>
        private sealed class HttpDone : IAgentHttpCallback
        {
            internal readonly ManualResetEvent Finished = new ManualResetEvent(false);

            public void MainPageFinished(MainPageResult res) { Finished.Set(); }
            public void SpecialPageFinished(HTTPSpecialDevice res, HTTPSpecialDetectType detectionType) { Finished.Set(); }
            public void StateChanged(StateChange args) { }
            public void PrioChanged(PrioChange args) { }
            public void IsAlive() { }
        }

        private void Trace(string msg)
        {
            OutputHelper.WriteLine("<IPMac " + adapterDeviceID + "> " + msg);
        }

        #region IAgentArpCallback: the ARP agent's reports

        public void ActiveIPFound(IPMACEntry hit)
        {
            lock (answered)
            {
                answered[hit.Ip.ToString()] = hit;
                tested.Add(hit.Ip.ToString());
            }
        }

        public void InactiveIPFound(IPMACEntry miss)
        {
            lock (answered)
            {
                tested.Add(miss.Ip.ToString());
            }
        }

        public void StateChanged(StateChange args)
        {
            if (args.actState == AgentState.Idle && args.lastState == AgentState.TaskRunning)
            {
                arpDone.Set();
            }
        }

        public void PrioChanged(PrioChange args)
        {
        }

        public void IsAlive()
        {
        }

        #endregion

        public void Dispose()
        {
            StopScan();
            ReleaseAgents();
            db.StopManagMIOBs();
        }
    }
}
