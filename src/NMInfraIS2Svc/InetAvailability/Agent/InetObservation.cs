using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using MInfraIS2Agents;
using MInfraIS2Core;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The worker of the internet availability agent, on its own thread: it follows the connected
    /// interfaces (the connection objects of the object database that are up; the Network List
    /// Manager's events make it look again at once) and runs an InterfaceCheck for each of them, the
    /// one with the best route carrying the WAN online state. Without a connected interface in the
    /// database the checks run for the WAN connection itself. Mobile broadband connections get a
    /// client of the mobile volume agent, which is handed the override URL.
    /// </summary>
    internal sealed class InetObservation : IDisposable
    {
        /// <summary> Milliseconds between two looks at the checks that are due. </summary>
        private const int TickMilliseconds = 250;

        private readonly DBCMIOBWorker db = new DBCMIOBWorker();
        private readonly string label;
        private readonly object sync = new object();
        /// <summary> One call at a time reaches a mobile volume client (connect, restart, refresh). </summary>
        private readonly object mobileLock = new object();
        private readonly Dictionary<string, InterfaceCheck> checks = new Dictionary<string, InterfaceCheck>();
        private readonly Dictionary<string, MobileVolumeAgent> mobileClients = new Dictionary<string, MobileVolumeAgent>();
        private readonly AutoResetEvent wake = new AutoResetEvent(false);
        private Thread thread;
        private volatile bool stopping;
        private volatile bool paused;
        private NetworkEventMonitor networkEvents;
        private InternetProxySettings proxy;
        private string onlineCheckUri;
        private int interval;
        private string overrideUrl;
        private bool internetOffline;
        private volatile bool lookAgain;
        private DateTime nextLook = DateTime.MinValue;

        internal InetObservation(string label)
        {
            this.label = label;
        }

        /// <summary> Starts the observation (once); the NLM events are followed where Windows has them. </summary>
        internal void Start(InternetProxySettings userProxy, string checkUri, int checkInterval)
        {
            lock (sync)
            {
                proxy = userProxy;
                onlineCheckUri = checkUri;
                interval = checkInterval;
                if (thread != null)
                    return;
                stopping = false;
                paused = false;
                db.SetLabel(label);
                db.StartManagMIOBs(label);
                thread = new Thread(Run);
                thread.Name = "INetAvailability";
                thread.IsBackground = true;
                thread.Start();
            }
            NetworkEventMonitor monitor = new NetworkEventMonitor();
            try
            {
                monitor.NetworkConnected += delegate (NetworkEventMonitor.NetworkConnectedEventArgs e) { LookAgain(); };
                monitor.NetworkUpdated += delegate (NetworkEventMonitor.NetworkUpdatedEventArgs e) { LookAgain(); };
                monitor.NetworkAdded += delegate (NetworkEventMonitor.NetworkAddedEventArgs e) { LookAgain(); };
                monitor.CategoryChanged += delegate (NetworkEventMonitor.NetworkCategoryChangedEventArgs e) { LookAgain(); };
                monitor.Start();
                networkEvents = monitor;
            }
            catch (Exception ex)
            {
                // no Network List Manager (not Windows): the HTTP checks go on without its events
                Log("network events: " + ex.GetType().Name + " " + ex.Message);
                monitor.Dispose();
            }
        }

        internal void SetCheckParams(string checkUri, int checkInterval)
        {
            lock (sync)
            {
                onlineCheckUri = checkUri;
                interval = checkInterval;
                foreach (InterfaceCheck check in checks.Values)
                    check.SetCheckParams(checkUri, checkInterval);
            }
            wake.Set();
        }

        internal void SetProxy(InternetProxySettings userProxy)
        {
            lock (sync)
            {
                proxy = userProxy;
                foreach (InterfaceCheck check in checks.Values)
                    check.SetProxy(userProxy);
            }
            wake.Set();
        }

        /// <summary>
        /// Hands the override URL of the volume service to the mobile volume clients: a new URL
        /// starts their scan anew with it, forceReload reads the volume again at once.
        /// </summary>
        internal void SetOverrideUrl(string url, bool forceReload, bool inetOffline)
        {
            List<KeyValuePair<CMIOB_Connection, MobileVolumeAgent>> restart = new List<KeyValuePair<CMIOB_Connection, MobileVolumeAgent>>();
            List<MobileVolumeAgent> reload = new List<MobileVolumeAgent>();
            lock (sync)
            {
                bool changed = overrideUrl != url;
                overrideUrl = url;
                internetOffline = inetOffline;
                foreach (KeyValuePair<string, MobileVolumeAgent> client in mobileClients)
                {
                    if (changed)
                        restart.Add(new KeyValuePair<CMIOB_Connection, MobileVolumeAgent>(new CMIOB_Connection(ConnectionType.MBN, client.Key), client.Value));
                    else if (forceReload)
                        reload.Add(client.Value);
                }
            }
            foreach (KeyValuePair<CMIOB_Connection, MobileVolumeAgent> client in restart)
            {
                lock (mobileLock)
                {
                    ((IConnectionAgent)client.Value).Disconnect();
                    ConnectMobile(client.Value, client.Key);
                }
            }
            foreach (IConnectionAgent agent in reload)
                lock (mobileLock)
                    agent.SendMessage("override url", false);
        }

        internal void Pause()
        {
            paused = true;
            lock (sync)
                foreach (InterfaceCheck check in checks.Values)
                    check.Pause();
        }

        internal void Resume()
        {
            lock (sync)
                foreach (InterfaceCheck check in checks.Values)
                    check.Resume();
            paused = false;
            wake.Set();
        }

        /// <summary> Ends the thread, the checks (their interfaces go offline) and the clients. </summary>
        internal void Stop()
        {
            Thread t;
            lock (sync)
            {
                t = thread;
                thread = null;
                stopping = true;
            }
            NetworkEventMonitor monitor = networkEvents;
            networkEvents = null;
            if (monitor != null)
                monitor.Dispose();
            if (t == null)
                return;
            wake.Set();
            t.Join(TimeSpan.FromSeconds(10));
            List<InterfaceCheck> ended;
            List<MobileVolumeAgent> clients;
            lock (sync)
            {
                ended = new List<InterfaceCheck>(checks.Values);
                clients = new List<MobileVolumeAgent>(mobileClients.Values);
                checks.Clear();
                mobileClients.Clear();
            }
            foreach (InterfaceCheck check in ended)
                check.Close();
            foreach (MobileVolumeAgent client in clients)
                lock (mobileLock)
                    client.Dispose();
            db.StopManagMIOBs();
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary> The settings and the interfaces with their states, for the footprint. </summary>
        internal void Describe(Dictionary<string, string> table)
        {
            lock (sync)
            {
                table["OnlineCheckURI"] = onlineCheckUri ?? string.Empty;
                table["OnlineCheckInterval"] = interval.ToString();
                table["Proxy"] = proxy == null ? string.Empty : proxy.ToString();
                table["OverrideUrl"] = overrideUrl ?? string.Empty;
                table["INETOFFL"] = internetOffline.ToString();
                table["NetworkEvents"] = (networkEvents != null).ToString();
                StringBuilder text = new StringBuilder();
                foreach (InterfaceCheck check in checks.Values)
                    text.Append(check).Append("; ");
                table["Interfaces"] = text.ToString();
                table["MobileVolume"] = string.Join("; ", new List<string>(mobileClients.Keys).ToArray());
            }
        }

        private void LookAgain()
        {
            lookAgain = true;
            wake.Set();
        }

        private void Run()
        {
            while (!stopping)
            {
                try
                {
                    if (!paused)
                    {
                        DateTime now = DateTime.Now;
                        if (lookAgain || now >= nextLook)
                        {
                            lookAgain = false;
                            int seconds = interval > 0 ? interval : InterfaceCheck.DefaultIntervalSeconds;
                            nextLook = now.AddSeconds(seconds);
                            FollowInterfaces();
                        }
                        List<InterfaceCheck> due;
                        lock (sync)
                            due = new List<InterfaceCheck>(checks.Values);
                        foreach (InterfaceCheck check in due)
                        {
                            if (stopping || paused)
                                break;
                            check.Tick(now);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("check failed: " + ex);
                }
                wake.WaitOne(TickMilliseconds);
            }
        }

        /// <summary>
        /// Reads the connection objects: a check for each connected interface that has none, the
        /// checks of interfaces gone are closed; the best route carries the WAN state.
        /// </summary>
        private void FollowInterfaces()
        {
            CMIOB_Connection[] list;
            try
            {
                list = ((IManagMIOBDatabase)db).GetCMIOB_ConnectionList();
            }
            catch (Exception ex)
            {
                Log("connection list: " + ex.Message);
                return;
            }
            List<CMIOB_Connection> connected = new List<CMIOB_Connection>();
            if (list != null)
                foreach (CMIOB_Connection c in list)
                    if (c.eConnectionType != ConnectionType.WAN && IsConnected(c))
                        connected.Add(c);
            CMIOB_Connection best = connected.Find(c => c.IsBestRoute);
            if (best == null && connected.Count > 0)
                best = connected[0];

            Dictionary<string, CMIOB_Connection> wanted = new Dictionary<string, CMIOB_Connection>();
            foreach (CMIOB_Connection c in connected)
                wanted[c.eConnectionType + ";" + c.GetIdentifier4eConnectionType()] = c;
            if (wanted.Count == 0)
            {
                best = new CMIOB_Connection(ConnectionType.WAN, InterfaceCheck.OnlineStateKey);
                wanted[ConnectionType.WAN + ";" + InterfaceCheck.OnlineStateKey] = best;
            }

            List<InterfaceCheck> gone = new List<InterfaceCheck>();
            List<KeyValuePair<CMIOB_Connection, MobileVolumeAgent>> newMobile = new List<KeyValuePair<CMIOB_Connection, MobileVolumeAgent>>();
            List<MobileVolumeAgent> goneMobile = new List<MobileVolumeAgent>();
            lock (sync)
            {
                if (stopping)
                    return;
                foreach (string key in new List<string>(checks.Keys))
                {
                    if (!wanted.ContainsKey(key))
                    {
                        gone.Add(checks[key]);
                        checks.Remove(key);
                    }
                }
                foreach (KeyValuePair<string, CMIOB_Connection> w in wanted)
                {
                    InterfaceCheck check;
                    if (!checks.TryGetValue(w.Key, out check))
                    {
                        check = new InterfaceCheck(db, label, w.Value.eConnectionType, w.Value.GetIdentifier4eConnectionType(), onlineCheckUri, interval, proxy);
                        checks.Add(w.Key, check);
                    }
                    check.CarriesWan = w.Value == best;
                }
                foreach (string key in new List<string>(mobileClients.Keys))
                {
                    if (!wanted.ContainsKey(ConnectionType.MBN + ";" + key))
                    {
                        goneMobile.Add(mobileClients[key]);
                        mobileClients.Remove(key);
                    }
                }
                foreach (CMIOB_Connection c in connected)
                {
                    string key = c.GetIdentifier4eConnectionType();
                    if (c.eConnectionType == ConnectionType.MBN && !mobileClients.ContainsKey(key))
                    {
                        MobileVolumeAgent client = new MobileVolumeAgent(null);
                        mobileClients.Add(key, client);
                        newMobile.Add(new KeyValuePair<CMIOB_Connection, MobileVolumeAgent>(c, client));
                    }
                }
            }
            foreach (InterfaceCheck check in gone)
                check.Close();
            foreach (MobileVolumeAgent client in goneMobile)
                lock (mobileLock)
                    client.Dispose();
            foreach (KeyValuePair<CMIOB_Connection, MobileVolumeAgent> client in newMobile)
                lock (mobileLock)
                    ConnectMobile(client.Value, client.Key);
        }

        /// <summary> An interface is connected when it is the route, dialled, associated or has its IP. </summary>
        internal static bool IsConnected(CMIOB_Connection c)
        {
            return c.IsBestRoute || c.RASConnected || c.WLANConnectedState == WlanConnectionState.Connected
                || c.LanAdapterState == AdapterStateValues.L3IP_Up;
        }

        /// <summary>
        /// Starts the volume scan of the mobile connection at the in-process mobile volume agent, with
        /// the override URL in force (called under mobileLock).
        /// </summary>
        private void ConnectMobile(IConnectionAgent client, CMIOB_Connection connection)
        {
            try
            {
                string url;
                lock (sync)
                    url = overrideUrl;
                InProcFactory.Host<AgentalvoZoVolumeIF, IAgentalvoZoVolume>(null);
                client.Connect(connection, url);
            }
            catch (Exception ex)
            {
                Log("mobile volume " + connection + ": " + ex.Message);
            }
        }

        private void Log(string msg)
        {
            OutputHelper.WriteLine("<INetAvailability> " + msg);
        }
    }
}
