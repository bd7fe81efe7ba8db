/*
 * Client-side model of the MInfraIS2 service: it creates the client and callback objects,
 * registers and starts a scan in Init, and tears them down in Cleanup. Connection-change callbacks
 * go through DetecobleNorStateConnectionAndRaiseEvent, which reads the WAN "OnlineState"
 * connection and raises the internet-availability events. A second handler prunes connections that
 * were added through AddConnectedConnectionFromNM. As IMInfraISSerivceWatcher it keeps a watchdog
 * timer that alive requests re-arm; when the timer expires, it queries IsScanActive and raises
 * ServiceStateChanged if that call throws. Debugout produces output only while DEBUG_OUT is
 * defined.
 */
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using MCommon.Container;

namespace MCommon
{
    public class ModelMain : IMInfraISSerivceWatcher
    {
        #region Member

        /// <summary>
        /// Set to true in the constructor and used only there, where it is passed to
        /// MInfraISClientInfoCBImpl.
        /// </summary>
        private readonly bool UseShadowsLists;

        /// <summary>
        /// The last online state that RaiseINetAvailabilityChanged acted on. It is null until the
        /// first WAN state arrives, so the first state of either value counts as a transition.
        /// </summary>
        private bool? _lasobleNorState;

        public Guid ID { get; set; }

        public MInfraISClientInfoMain MISClientMain { get; set; }

        public MInfraISClientInfoCBImpl MISClientCBImpl { get; set; }

        /// <summary>
        /// Runs getter against MISClientMain and returns default(T) (null, 0 or false) when there
        /// is no client, so callers need no null check.
        /// </summary>
        public T MisMain<T>(Func<MInfraISClientInfoMain, T> getter)
        {
            if (MISClientMain != null)
            {
                return getter(MISClientMain);
            }

            return default(T);
        }

        /// <summary>
        /// Same guard as the getter overload, for calls that return nothing.
        /// </summary>
        public void MisMain(Action<MInfraISClientInfoMain> forcer)
        {
            if (MISClientMain != null)
            {
                forcer(MISClientMain);
            }
        }

        /// <summary>
        /// Runs eventsrc only when the callback implementation exists, for example to subscribe to
        /// its events.
        /// </summary>
        public void CBMain(Action<MInfraISClientInfoCBImpl> eventsrc)
        {
            if (MISClientCBImpl != null)
            {
                eventsrc(MISClientCBImpl);
            }
        }

        #region INetAvailable Events

        /// <summary>
        /// send after a new State is recognized, my be the same as the last State
        /// </summary>
        public event EventHandler<MISCBCustomEventArgs<bool?>> INetAvailableStateChanged;

        /// <summary>
        /// The handler is copied to a local so that an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        private void RaiseINetAvailableStateChanged(bool? state)
        {
            var h = INetAvailableStateChanged;
            if (h != null)
            {
                h(this, new MISCBCustomEventArgs<bool?>(state));
            }
        }

        /// <summary>
        /// send after a new State is recognized when the state changed to the opposite of the last State
        /// </summary>
        /// <remarks>
        /// doenes nur zur Info, Events nach außen nur wenn sich der Online zustand geändert hat und nach einem Reconnect
        /// </remarks>
        public event EventHandler<InetAvailabilityStateArgs> InetAvailabilityStateChanged;

        public DateTime? OfflineSince { get; private set; }

        public DateTime? OnlineSince { get; private set; }

        public bool? InetAvailabilityState { get; private set; }

        /// <summary>
        /// Raises online/offline event if state changed
        /// override InetAvailabilityStateChanged to change the behavior
        /// </summary>
        /// <param name="state"></param>
        private void RaiseINetAvailabilityChanged(bool state)
        {
            // raise is set only on a real transition, so repeated identical states stay silent
            // here.
            bool raise = false;
            // The previous state is captured before it is overwritten, so the event args can carry
            // both the old and the new value.
            bool? olastate = _lasobleNorState;

            // The public state is updated on every call, even when no event follows.
            InetAvailabilityState = state;

            // Example: states true, true, false. The first true moves from null, sets OnlineSince
            // and raises (null to true). The second true changes nothing. The false raises (true
            // to false), clears OnlineSince and sets OfflineSince.
            if (state)
            {
                if ( _lasobleNorState != true) //==> alt eq false or null
                {
                    _lasobleNorState = true;
                    OfflineSince = null;
                    OnlineSince = DateTime.Now;
                    raise = true;
                }
            }
            else if ( !state)
            {
                if (_lasobleNorState != false) //==> alt eq true or null
                {
                    _lasobleNorState = false;
                    OfflineSince = DateTime.Now;
                    OnlineSince = null;
                    raise = true;
                }
            }

            // Subscribers see only transitions, with the state from before this call as OldState.
            if (raise && InetAvailabilityStateChanged != null)
            {
                InetAvailabilityStateChanged(this,new InetAvailabilityStateArgs(olastate, state));
            }
        }

        #endregion INetAvailable Events

        #region Helper

        private MCommon.Helper.InetAvail4OnlineNotifyHelper _inetAvail4OnlineNotifyHelper = new MCommon.Helper.InetAvail4OnlineNotifyHelper();

        public event EventHandler<MISCBCustomEventArgs<bool?>> INetAvailability4OnlineNotifyChanged;

        /// <summary>
        /// Passes the current state and the client's default internet connection to the helper. The
        /// event is raised only when the helper returns true, so its value is always true.
        /// </summary>
        private void CheckAndRaiseINetAvail4OnlineNotifyChanged(bool inetState)
        {
            var connection = MISClientMain.GetDefaultInetConnection();
            var res = _inetAvail4OnlineNotifyHelper.CheckConnections(inetState, connection);

            if (!res)
                return;

            var handler = INetAvailability4OnlineNotifyChanged;
            if (handler != null)
            {
                handler(this, new MISCBCustomEventArgs<bool?>(res));
            }
        }


        /// <summary>
        /// Connections added through AddConnectedConnectionFromNM and removed when a change event
        /// shows them disconnected. Every access locks _lockConnectedConnectionsFromNM.
        /// </summary>
        private List<MConnection> _connectedConnectionsFromNM = new List<MConnection>();

        private object _lockConnectedConnectionsFromNM = new object();

        #endregion Helper

        #region ServiceWatcher

        /// <summary>
        /// RaiseServiceStateChanged creates these args without setting SignalTyp, so subscribers
        /// receive its default value.
        /// </summary>
        public class ServiceStateEventArgs : EventArgs
        {
            public SignalTyp SignalTyp { get; set; }
        }
        
        /// <summary>
        /// event to ask if service is alive
        /// alive means termination signal from watcher within ~95sec
        /// </summary>
        public event EventHandler<ServiceStateEventArgs> ServiceStateChanged;

        private void RaiseServiceStateChanged()
        {
            var h = ServiceStateChanged;
            if (h != null )
            {
                h(this, new ServiceStateEventArgs());
            }
        }

        #endregion ServiceWatcher

        #endregion Member

        #region Konstruktion

        /// <summary>
        /// The client and callback objects are created here so the MisMain and CBMain wrappers find
        /// them non-null; each instance gets its own ID, which Init uses to register.
        /// </summary>
        public ModelMain()
        {
            // this is set on startup
            UseShadowsLists = true;

            MISClientMain = new MInfraISClientInfoMain();
            MISClientCBImpl = new MInfraISClientInfoCBImpl(this, UseShadowsLists);
            ID = Guid.NewGuid();
        }

        #endregion Konstruktion

        #region Aktion

        /// <summary>
        /// The order matters: connect with the callback implementation, then register with ID. Only
        /// after an OK result does it select all objects, start the scan, read the current online
        /// state and subscribe both connection handlers. _CanObserveService is set first, so
        /// InitializeTimer may start the watchdog from then on. Any exception results in
        /// ServerFault.
        /// </summary>
        public Fendavel.MInfraIS2.ClientRegisterReturn Init(string ClientDataRootPath, IStartScanParamsCallback startParamsCB)
        {
            Fendavel.MInfraIS2.ClientRegisterReturn retVal = Fendavel.MInfraIS2.ClientRegisterReturn.ServerFault;

            try
            {
                _CanObserveService = true;
                MISClientMain.Connect(MISClientCBImpl);
                retVal = MISClientMain.Register(ID);
                if ( retVal == ClientRegisterReturn.OK)
                {
                    MISClientMain.SelectMask(CMIOBObjectMask.All);

                    MISClientMain.StartScan(1, ClientDataRootPath, startParamsCB);


                    // Reads the current connections once, so the online state is known before
                    // change events take over.
                    GetConnectionsAndExtractGlobalOnlineState();
                    MISClientCBImpl.InfoCMIOB_Connection_Changed += MISClientCBImpl_InfoCMIOB_Connection_Changed;
                    MISClientCBImpl.InfoCMIOB_Connection_Changed += MISClientCBImpl_InfoCMIOB_Connection_Changed_ConnectedConnectionsFromNM;



                }
            }
            catch (Exception ex)
            {
                Debugout("Verbindung zu MInfraIS2 konnte nicht hergestellt werden! Exception:" + ex.Message);
                retVal = ClientRegisterReturn.ServerFault;
            }

            return retVal;
        }
        
        /// <summary>
        /// Reverses Init. Observation stops first, so TimerElapsed skips its query afterwards; then
        /// the scan stops, the client unregisters and disconnects, and the handlers are removed.
        /// Returns true when there is no client or when every step succeeded. An exception skips
        /// the remaining steps and returns false.
        /// </summary>
        public bool Cleanup()
        {
            if (MISClientMain == null)
                return true;

            bool res = false;

            try
            {
                _CanObserveService = false;
                DisposeTimer();

                MISClientMain.StopScan();
                MISClientMain.Unregister();
                MISClientMain.Disconnect();

                MISClientCBImpl.InfoCMIOB_Connection_Changed -= MISClientCBImpl_InfoCMIOB_Connection_Changed;
                MISClientCBImpl.InfoCMIOB_Connection_Changed -= MISClientCBImpl_InfoCMIOB_Connection_Changed_ConnectedConnectionsFromNM;

                res = true;
            }
            catch (Exception ex)
            {
                Debugout("Cleanup not possible. Exception:" + ex.Message);
            }

            return res;
        }

        /// <summary>
        /// Stops at the first connection that DetecobleNorStateConnectionAndRaiseEvent recognizes
        /// as the online-state connection, whether or not it raised anything. Failures are only
        /// logged.
        /// </summary>
        protected void GetConnectionsAndExtractGlobalOnlineState()
        {
            try
            {
                var dbConns = MISClientMain.GetConnectionObjects();
                if (dbConns != null)
                {
                    foreach (var conn in dbConns)
                    {
                        if(DetecobleNorStateConnectionAndRaiseEvent(conn))
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                Debugout("GetConnectionsAndExtractGlobalOnlineState not possible. Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Checkt ob die übergebene conn als Online state interpretiert werden kann und ruft gg. INetAvailability... auf
        /// </summary>
        /// <param name="conn"></param>
        /// <returns>true wenn das conn-Objekt als Online state interpretiert wurde, false sonst</returns>
        private bool DetecobleNorStateConnectionAndRaiseEvent(CMIOB_Connection conn)
        {
            bool res = false;

            // Only a WAN connection with RtrSerialnumber_Key "OnlineState" and
            // ReliableINetAvailable set counts. The result is then true even when nothing is
            // raised, because events go out only while the WAN view isSignaled.
            if (conn.eConnectionType == ConnectionType.WAN && conn.RtrSerialnumber_Key == "OnlineState" && conn.ReliableINetAvailable )
            {
                var wanConn = CMIOB_Connection.GetAs<IWAN_Connection>(conn);
                res = true;

                if (wanConn.isSignaled)
                {
                    // All three receive bHttpINetAvailable: first the transition event, then the
                    // every-state event, then the online-notify check.
                    RaiseINetAvailabilityChanged(wanConn.bHttpINetAvailable);
                    RaiseINetAvailableStateChanged(wanConn.bHttpINetAvailable);
                    CheckAndRaiseINetAvail4OnlineNotifyChanged(wanConn.bHttpINetAvailable);
                }
                
            }

            return res;
        }

        /// <summary>
        /// Only New and Update signals are handled; other SignalTyp values are ignored.
        /// </summary>
        protected void MISClientCBImpl_InfoCMIOB_Connection_Changed(object sender, MISCBCustomEventArgs<CMIOB_Connection> e)
        {
            if (e.SignalTyp == SignalTyp.Update || e.SignalTyp == SignalTyp.New)
            {
                // wan state interesst not here - always new signaled if wlan or ras state changed
                DetecobleNorStateConnectionAndRaiseEvent(e.Data);
            }
        }

        /// <summary>
        /// Removes at most one tracked connection per event. That is the first entry
        /// CompareToCMIOB_Connection matches whose data shows it no longer connected. A matching
        /// entry that is still connected does not stop the search.
        /// </summary>
        protected void MISClientCBImpl_InfoCMIOB_Connection_Changed_ConnectedConnectionsFromNM(object sender, MISCBCustomEventArgs<CMIOB_Connection> e)
        {
            if (e == null || e.Data == null)
                return;

            lock(_lockConnectedConnectionsFromNM)
            {
                MConnection toDelete = null;
                foreach (var item in _connectedConnectionsFromNM)
                {
                    if (item.CompareToCMIOB_Connection(e.Data))
                    {
                        if (item.Type == MConnectionType.WLAN)
                        {
                            // Example: a WLAN in Authenticating stays in the list, while any state
                            // other than Connected or Authenticating removes it.
                            if (e.Data.WLANConnectedState != WlanConnectionState.Connected && e.Data.WLANConnectedState != WlanConnectionState.Authenticating)
                            {
                                toDelete = item;
                                break;
                            }
                        }
                        else if (item.Type == MConnectionType.RAS)
                        {
                            // A RAS entry goes as soon as RASConnected is false.
                            if (!e.Data.RASConnected)
                            {
                                toDelete = item;
                                break;
                            }

                        }    
                    }
                }
                // The removal happens after the loop because changing a List during foreach throws
                // InvalidOperationException.
                if (toDelete != null)
                {
                    _connectedConnectionsFromNM.Remove(toDelete);
                }
            }    
        }

        /// <summary>
        /// give you all connected Connections (also intial called from the by registered Networkmonitor) as a copy of the internal list (maybe useless if you can't modifie the connection)
        /// </summary>
        /// <returns>null if no connected connection is there or the copy of the internal list</returns>
        public MConnection[] GetEstablishedConnectionsFromNM()
        {
            // Returns null rather than an empty array when nothing is tracked. The array is a
            // snapshot taken under the lock, but its MConnection objects are the same instances
            // held in the list.
            lock (_lockConnectedConnectionsFromNM)
            {
                if (_connectedConnectionsFromNM.Count == 0)
                    return null;
                else
                    return _connectedConnectionsFromNM.ToArray();
            }
        }

        /// <summary>
        /// Ignores null and any connection that Equals a tracked one, so each connection is held
        /// once.
        /// </summary>
        public void AddConnectedConnectionFromNM(MConnection connection)
        {
            if (connection == null)
                return;

            lock (_lockConnectedConnectionsFromNM)
            {
                foreach (var item in _connectedConnectionsFromNM)
                {
                    if (item.Equals(connection))
                        return;
                }

                _connectedConnectionsFromNM.Add(connection);
            }
        }


        public void ClearConnectedConnectionsFromNM()
        {
            lock(_lockConnectedConnectionsFromNM)
            {
                _connectedConnectionsFromNM.Clear();
            }
        }


        /// <summary>
        /// Counts connections that are hotspot WLANs or RAS; singleconnection holds the match only
        /// when there is exactly one. Example: [RAS, a connection of another type, hotspot WLAN]
        /// gives count 2 and singleconnection null, while [another type, RAS] gives 1 and that RAS
        /// connection.
        /// </summary>
        public int CountOfDisconnectableConnections(MConnection[] connections, out MConnection singleconnection)
        {
            int count = 0;

            singleconnection = null;
            if (connections == null || connections.Length == 0)
                return count;

            foreach (var connection in connections)
            {
                if(IsDisconnectableHotSpotConnection(connection) || IsDisconnectableRASConnection(connection) )
                {
                    if (singleconnection == null)
                    {
                        singleconnection = connection;
                    }
                    count++;
                }
            }
            if (count > 1)
            {
                singleconnection = null;
            }

            return count;
        }

        public bool IsDisconnectableHotSpotConnection(MConnection connection)
        {
            bool res = false;
            if (connection == null)
                return res;

            if (connection.Type != MConnectionType.WLAN)
                return res;

            // Looks up the WLAN's BSSID through the client. An unknown BSSID (a null result)
            // counts as not disconnectable.
            var s = MISClientMain.GetWLanBssid4Bssid(connection.WLANBSSID);
            if (s == null)
                return res;

            if (s.IsHotspot)
            {
                res = true;
            }

            return res;
        }


        public bool IsDisconnectableRASConnection(MConnection connection)
        {
            bool res = false;
            if (connection == null)
                return res;

            // Every RAS connection counts, with no further check.
            if (connection.Type == MConnectionType.RAS )
            {
                res = true;
            }

            return res;
        }

        #endregion Aktion

        #region ServiceWatcher

        /// <summary>
        /// Allows timer creation and the TimerElapsed query. Init and a resume set it true; Cleanup
        /// and a suspend set it false.
        /// </summary>
        protected bool _CanObserveService;

        /// <summary>
        /// An object to call the periodic timer event
        /// </summary>
        private Timer _serviceTimer;

        /// <summary>
        /// The watchdog delay in milliseconds, which is 90 seconds.
        /// </summary>
        private int _defaultCloseTime = 90000;

        /// <summary>
        /// Initialise a Timer and this callback for notification of system changes.
        /// </summary>
        private void InitializeTimer(int period)
        {
            // Does nothing while observation is off. Otherwise any existing timer is replaced, so
            // only one runs at a time.
            Debugout("InitializeTimer(" + period.ToString() + ") CanObserveService: " + _CanObserveService.ToString());
            if (_CanObserveService)
            {
                TimerCallback timerDelegate =
                    new TimerCallback(TimerElapsed);

                if (_serviceTimer != null)
                {
                    DisposeTimer();
                }

                // Due time and period are both period, but TimerElapsed disposes the timer on its
                // first tick, so it fires once unless it is re-armed first.
                _serviceTimer = new Timer(timerDelegate, null, period, period);
            }
        }

        private void DisposeTimer()
        {
            if (_serviceTimer != null)
            {
                Debugout("DisposeTimer");
                if (_serviceTimer != null)
                {
                    _serviceTimer.Dispose();
                }
                // Nulling the field lets SignalRequestAlive choose between re-arming and creating
                // a timer.
                _serviceTimer = null;
            }
        }

        /// <summary>
        /// is called on a lost service when resume
        /// </summary>
        void IMInfraISSerivceWatcher.SignalConnected2NewService()
        {
            // After a reconnect to a new service, all lists held by the callback implementation
            // are cleared.
            Debugout(">>SignalConnected2NewService so clear all old lists");
            //alte Lists löschen
            MISClientCBImpl.ClearAllListsWithSignals();

            Debugout("<<SignalConnected2NewService");
        }

        void IMInfraISSerivceWatcher.SignalRequestAlive()
        {
            // Each alive request pushes the expiry 90 s into the future. With no timer it creates
            // one, which InitializeTimer allows only while observing.
            if (_serviceTimer != null)
            {
                _serviceTimer.Change(_defaultCloseTime, _defaultCloseTime);
            }
            else
            {
                InitializeTimer(_defaultCloseTime);
            }
        }

        void IMInfraISSerivceWatcher.InfoServiceState(ServiceState ServiceState)
        {
            // A report with an active scan starts a fresh timer and replaces any running one; null
            // or an inactive scan leaves the timer as it is.
            if (ServiceState != null)
            {
                if (ServiceState.ScanActive)
                {
                    InitializeTimer(_defaultCloseTime);
                }
            }
        }

        void IMInfraISSerivceWatcher.SignalPowerEvent(Microsoft.Win32.PowerModes Mode)
        {
            Debugout("SignalPowerEvent: " + Mode.ToString());
            // Resume only re-allows observing, and the next alive request or active-scan report
            // starts the timer. Suspend also drops the current timer.
            if (Mode == Microsoft.Win32.PowerModes.Resume)
            {
                _CanObserveService = true;
            }
            else if (Mode == Microsoft.Win32.PowerModes.Suspend)
            {
                _CanObserveService = false;
                DisposeTimer();
            }
        }

        /// <summary>
        /// The procedure that is called when the state is changed at a regular interval.
        /// </summary>
        /// <param name="state">an object when TimerCallback is called</param>
        private void TimerElapsed(object state)
        {
            Debugout("TimerElapsed CanObserveService: " + _CanObserveService.ToString());
            // Disposing the timer first makes each arming a single expiry.
            DisposeTimer();

            if(_CanObserveService)
            {
                try
                {
                    Debugout("TimerElapsed >>IsScanActive: ");
                    // A null result counts as a lost service: a new 90 s timer starts instead of
                    // an event being raised.
                    bool? isNotAlive = MISClientMain.IsScanActive();
                    if (!isNotAlive.HasValue)
                    {
                        Debugout("TimerElapsed >>IsScanActive: service lost?");
                        ((IMInfraISSerivceWatcher)this).SignalRequestAlive();
                        return;
                    }

                    //isNotAlive = true wenn die Verbindung zum Service besteht aber 
                    // der Service im FailureState - also min. einmal gestoppt und neu gestartet wurde
                    if (isNotAlive == true)
                    {
                        //wenn es alive ist gehen wir erstmal davon aus 
                        //das der Service einfach nur noch nicht angefangen hat selber zu signalisieren
                        Debugout("TimerElapsed >>IsScanActive: alive so do noting");
                    }
                    else
                    {
                        //kommt nach einem Restart des Service (nachdem es gecrashed ist)
                        Debugout("TimerElapsed >>IsScanActive: " + isNotAlive.ToString());
                    }
                }
                catch (Exception ex)
                {
                    //dann wird das MIS wohl gecrasht sein
                    Debugout("TimerElapsed IsScanActive: ex: " + ex.ToString());

                    // Only an exception from IsScanActive reaches subscribers, as a
                    // ServiceStateChanged event.
                    RaiseServiceStateChanged();
                }
            }
            return;
        }
        /// <summary>
        /// Because of the Conditional attribute, calls are dropped entirely when DEBUG_OUT is
        /// undefined, including the building of their argument strings.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        protected void Debugout(string str)
        {
            OutputHelper.WriteLine("ModelMain: " + str);
        }
        #endregion ServiceWatcher
    }

    /// <summary>
    /// is the old state and the new state for Inet online/offline events
    /// </summary>
    public class InetAvailabilityStateArgs : EventArgs
    {
        /// <summary>
        /// This is null for the first transition, because the stored state starts out null.
        /// </summary>
        public bool? OldState { get; set; }

        public bool? NewState { get; set; }

        public InetAvailabilityStateArgs(bool? oldState, bool? newState)
        {
            OldState = oldState;
            NewState = newState;
        }
    }
}
