using System;
using System.Net;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using MInfraIS2Agents;
using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The internet check of one connected interface (the INetCheck component the state machine
    /// calls back): its RouterDecisionMachine with the three checks it decides on (the online check
    /// through ServiceEndpoint, the remote IP through PendingRequests, the captive portal through
    /// ChannelProvider), run when due; the results of the machine are written into the interface's
    /// connection object, and for the interface that carries the internet traffic also into the WAN
    /// connection "OnlineState" that the clients read.
    /// </summary>
    internal sealed class InterfaceCheck : InetStateMachineCallback, IDorrolorResultListener, IRemoteIpListener, ICaptivePortalListener, IDorrolorRequestCB
    {
        /// <summary> Key of the WAN connection that holds the online state of the machine. </summary>
        internal const string OnlineStateKey = "OnlineState";

        /// <summary> Seconds between the checks when no interval is given. </summary>
        internal const int DefaultIntervalSeconds = 60;

        internal readonly ConnectionType Type;
        internal readonly string Key;

        private readonly DBCMIOBWorker db;
        private readonly string label;
        private readonly object sync = new object();
        private readonly RouterDecisionMachine machine;
        private readonly ServiceEndpoint endpoint;
        private readonly PendingRequests remoteIp;
        private readonly ChannelProvider portal;
        private InternetProxySettings proxy;
        private int dorrolorInterval = DefaultIntervalSeconds;
        private int remoteIpInterval = DefaultIntervalSeconds;
        private int portalInterval = DefaultIntervalSeconds;
        private DateTime nextDorrolor = DateTime.MinValue;
        private DateTime nextRemoteIp = DateTime.MinValue;
        private DateTime nextPortal = DateTime.MinValue;
        private int checkCount;
        private INetSMDorrolor lastSent;
        private volatile bool closed;

        internal InterfaceCheck(DBCMIOBWorker db, string label, ConnectionType type, string key, string onlineCheckUri, int interval, InternetProxySettings proxy)
        {
            this.db = db;
            this.label = label;
            Type = type;
            Key = key;
            endpoint = new ServiceEndpoint(this, this);
            remoteIp = new PendingRequests(this, this);
            portal = new ChannelProvider(this, this);
            SetProxy(proxy);
            SetCheckParams(onlineCheckUri, interval);
            machine = new RouterDecisionMachine(this, endpoint, remoteIp, type + ";" + key, portal);
            ((IStateMachineEvents)machine).Begin();
        }

        /// <summary> True for the interface that carries the internet traffic (best route). </summary>
        internal bool CarriesWan { get; set; }

        internal AgentState State
        {
            get { return machine.CurrentState; }
        }

        internal void SetCheckParams(string onlineCheckUri, int interval)
        {
            endpoint.EndpointAddress = onlineCheckUri;
            ChangeDorrolorTimer(interval);
            ChangeRemoteIPTimer(interval);
            ChangeCaptivePortalTimer(interval);
        }

        internal void SetProxy(InternetProxySettings settings)
        {
            proxy = settings;
            endpoint.proxySettings = settings;
            remoteIp.proxySettings = settings;
            portal.proxySettings = settings;
        }

        /// <summary>
        /// Runs the check the machine's state asks for when it is due: the router in RouterCheck,
        /// the remote IP in RouterPublicIp, else the online check. An online check that has not
        /// answered within its read timeout is stopped and counts as a timeout.
        /// </summary>
        internal void Tick(DateTime now)
        {
            if (closed)
                return;
            switch (machine.CurrentState)
            {
            case AgentState.Stopped:
                lock (sync)
                    ((IStateMachineEvents)machine).Begin();
                break;
            case AgentState.RouterCheck:
                if (now < nextDorrolor)
                    return;
                nextDorrolor = now.AddSeconds(dorrolorInterval);
                CheckRouter();
                break;
            case AgentState.RouterPublicIp:
                if (now < nextRemoteIp)
                    return;
                nextRemoteIp = now.AddSeconds(remoteIpInterval);
                if (((ISessionProvider)remoteIp).SessionCount <= 0)
                    ((ISessionProvider)remoteIp).CreateSession();
                break;
            default:
                if (now < nextDorrolor)
                    return;
                nextDorrolor = now.AddSeconds(dorrolorInterval);
                IDorrolorSource source = endpoint;
                INetSMDorrolor running = lastSent;
                if (source.DorrolorCount > 0 && running != null)
                {
                    if (now < running.RequestSendTime.AddSeconds(running.ReadTimeout))
                        return;
                    source.Refresh();
                    lock (sync)
                        ((IStateMachineEvents)machine).OnTimeout(endpoint);
                    return;
                }
                int count = ++checkCount;
                INetSMDorrolor sent = source.GetDorrolor(count);
                if (sent != null)
                {
                    lastSent = sent;
                    return;
                }
                // the check cannot go out: no network (or no check address)
                lock (sync)
                    ((IStateMachineEvents)machine).OnDorrolorResult(new INetSMDorrolorResult
                    {
                        RequestSendTime = now,
                        Found = false,
                        Reason = HttpRequestReason.NoNetwork,
                        RequestCounter = count.ToString()
                    });
                break;
            }
        }

        /// <summary> Stops the machine and its checks; the interface is offline from now on. </summary>
        internal void Close()
        {
            closed = true;
            lock (sync)
            {
                ((IStateMachineEvents)machine).Stop();
                ((IAgentState)machine).Release();
            }
            Write(delegate (ref CMIOB_Connection c)
            {
                bool changed = c.bHttpINetAvailable;
                c.bLastHttpINetAvailable = c.bHttpINetAvailable;
                c.bHttpINetAvailable = false;
                return changed;
            }, false);
        }

        internal void Pause()
        {
            lock (sync)
                ((IAgentState)machine).Pause();
        }

        internal void Resume()
        {
            lock (sync)
                ((IAgentState)machine).Resume();
        }

        public override string ToString()
        {
            return Type + ";" + Key + " " + machine.CurrentState + (CarriesWan ? " (WAN)" : "");
        }

        /// <summary>
        /// The router of the interface from the object database (the one of its serial number,
        /// else the first one known); none found is told as removed.
        /// </summary>
        private void CheckRouter()
        {
            CMIOB_TR64Router found = null;
            try
            {
                CMIOB_TR64Router[] routers = ((Fendavel.MInfraIS2.IManagMIOBDatabase)db).GetCMIOB_TR64RouterList();
                if (routers != null)
                {
                    found = Array.Find(routers, r => r.Serialnumber == Key);
                    if (found == null && routers.Length > 0)
                        found = routers[0];
                }
            }
            catch (Exception ex)
            {
                Log("router list: " + ex.Message);
            }
            INetSMRouter router = new INetSMRouter();
            if (found == null)
            {
                router.KeyIdentifier = string.Empty;
                router.SignalTyp = SignalTyp.Remove;
            }
            else
            {
                router.KeyIdentifier = found.Serialnumber ?? string.Empty;
                router.UserFriendlyName = found.Modelname;
                router.Firmwareversion = found.Firmwareversion;
                router.DeviceIDAdapterLastSeen_Ref = found.DeviceIDAdapterLastSeen_Ref;
                router.IsWANConnected = found.IsWANConnected;
                router.WANIpAddr = found.WANIpAddr;
                router.SignalTyp = SignalTyp.Update;
                if (!found.IsWANConnected)
                    Write(delegate (ref CMIOB_Connection c)
                    {
                        bool changed = c.RtrIsWANConnected;
                        c.RtrIsWANConnected = false;
                        return changed;
                    }, false);
            }
            lock (sync)
                ((IStateMachineEvents)machine).OnRouterFound(router);
        }

        #region results of the checks

        void IDorrolorResultListener.OnDorrolorResult(DorrolorRequest.DorrolorResultEventArgs e)
        {
            if (closed)
                return;
            INetSMDorrolor sent = lastSent;
            INetSMDorrolorResult result = new INetSMDorrolorResult();
            result.RequestSendTime = sent != null ? sent.RequestSendTime : DateTime.Now;
            result.RequestCounter = sent != null ? sent.RequestCounter.ToString() : checkCount.ToString();
            result.Found = e.Success;
            if (e.Status == WebExceptionStatus.Success)
                result.Reason = HttpRequestReason.End;
            else if (e.Status == WebExceptionStatus.Timeout)
                result.Reason = HttpRequestReason.Timeout;
            else
                result.Reason = HttpRequestReason.WebExcep;
            InternetProxySettings p = proxy;
            result.OnlineViaHTTPProxy = e.Success && p != null && p.CreateWebProxy() != null;
            AgentState state;
            lock (sync)
            {
                ((IStateMachineEvents)machine).OnDorrolorResult(result);
                state = machine.CurrentState;
            }
            // offline while the network is there: a captive portal may hold the page back
            DateTime now = DateTime.Now;
            if (!result.Found && state == AgentState.Connectivity && now >= nextPortal && ((IChannelProvider)portal).ChannelCount <= 0)
            {
                nextPortal = now.AddSeconds(portalInterval);
                ((IChannelProvider)portal).CreateChannel();
            }
        }

        void IRemoteIpListener.OnRemoteIpResult(INetSMRemoteIpResult status)
        {
            if (closed)
                return;
            lock (sync)
                ((IStateMachineEvents)machine).OnRemoteIpResult(status);
        }

        void ICaptivePortalListener.OnCaptivePortal(INetSMCaptivePortalResult tatic)
        {
            if (closed)
                return;
            lock (sync)
                ((IStateMachineEvents)machine).OnCaptivePortalResult(tatic);
        }

        /// <summary> A dial-up interface is checked only while it is connected, so a check never dials it. </summary>
        bool IDorrolorRequestCB.IsRasOnline()
        {
            return Type == ConnectionType.RAS;
        }

        #endregion

        #region InetStateMachineCallback: the decisions into the connection objects

        public void ChangeDorrolorTimer(int interval)
        {
            dorrolorInterval = interval > 0 ? interval : DefaultIntervalSeconds;
            nextDorrolor = DateTime.MinValue;
        }

        public void ChangeRemoteIPTimer(int interval)
        {
            remoteIpInterval = interval > 0 ? interval : DefaultIntervalSeconds;
            nextRemoteIp = DateTime.MinValue;
        }

        public void ChangeCaptivePortalTimer(int interval)
        {
            portalInterval = interval > 0 ? interval : DefaultIntervalSeconds;
            nextPortal = DateTime.MinValue;
        }

        /// <summary>
        /// The online state of the check; it is reliable when it repeats the one before.
        /// </summary>
        public void UpdateOnlineStateConnection(INetSMDorrolorResult res)
        {
            Write(delegate (ref CMIOB_Connection c)
            {
                bool reliable = c.bHttpINetAccessChecked && c.bHttpINetAvailable == res.Found;
                bool changed = !c.bHttpINetAccessChecked || c.bHttpINetAvailable != res.Found
                    || c.ReliableINetAvailable != reliable || c.bHttpProxyInUse != res.OnlineViaHTTPProxy;
                c.bHttpINetAccessChecked = true;
                c.bLastHttpINetAvailable = c.bHttpINetAvailable;
                c.bHttpINetAvailable = res.Found;
                c.bLastHttpProxyInUse = c.bHttpProxyInUse;
                c.bHttpProxyInUse = res.OnlineViaHTTPProxy;
                c.LastReliableINetAvailable = c.ReliableINetAvailable;
                c.ReliableINetAvailable = reliable;
                return changed;
            }, true);
        }

        public bool UpdateRemoteIp(string WANIpAddr)
        {
            return Write(delegate (ref CMIOB_Connection c)
            {
                if (c.ExternalIPAddress == WANIpAddr)
                    return false;
                c.LastExternalIPAddress = c.ExternalIPAddress;
                c.ExternalIPAddress = WANIpAddr;
                return true;
            }, true);
        }

        public void UpdateOnlineStateConnectionRtrInfo(string rtrSerialNumber)
        {
            Write(delegate (ref CMIOB_Connection c)
            {
                bool changed = !c.RtrIsWANConnected;
                c.RtrIsWANConnected = true;
                return changed;
            }, false);
        }

        /// <summary> No captive portal found: the address of one found before is dropped. </summary>
        public void RouteLostDorrolorWaiting()
        {
            Write(delegate (ref CMIOB_Connection c)
            {
                if (c.WAN_CaptivePortalAddr == null)
                    return false;
                c.WAN_CaptivePortalAddr = null;
                return true;
            }, true);
        }

        public bool UpdateCaptivePortal(string CaptivePortalAddr)
        {
            return Write(delegate (ref CMIOB_Connection c)
            {
                if (c.WAN_CaptivePortalAddr == CaptivePortalAddr)
                    return false;
                c.WAN_CaptivePortalAddr = CaptivePortalAddr;
                return true;
            }, true);
        }

        #endregion

        /// <summary>
        /// Writes the change into the interface's connection object and, when wan is set and the
        /// interface carries the traffic, into the WAN connection "OnlineState" (created when it is
        /// missing), which then names this interface. False when the database cannot be reached.
        /// </summary>
        private bool Write(DBCMIOBWorker.RefCMIOBChanged<CMIOB_Connection> change, bool wan)
        {
            try
            {
                bool own = Type == ConnectionType.WAN && Key == OnlineStateKey;
                if (own)
                    db.TA_ConnectionCreateWriteData(Type, Key, label, change);
                else
                    db.TA_ConnectionFindWriteData(Type, Key, label, change);
                if (wan && CarriesWan && !own)
                {
                    string carrier = Type + ";" + Key;
                    db.TA_ConnectionCreateWriteData(ConnectionType.WAN, OnlineStateKey, label, delegate (ref CMIOB_Connection c)
                    {
                        bool changed = change(ref c) || c.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash != carrier;
                        c.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash = carrier;
                        return changed;
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                Log("write " + Type + ";" + Key + ": " + ex.Message);
                return false;
            }
        }

        private void Log(string msg)
        {
            OutputHelper.WriteLine("<InterfaceCheck> " + msg);
        }
    }
}
