/*
 * Receives the service's callbacks about network objects, service state, client commands and
 * firmware upgrade progress, and republishes each one as a .NET event. Each callback first calls
 * SignalRequestAlive on the watcher. Object callbacks may also record the object in a per-type
 * shadow list. Matching event handlers are then passed to DoAsync, which hands them to a delegate
 * built for a private dispatcher thread that the constructor starts. The Get*List methods answer
 * from those lists or fetch from IClientInfo and cache the result, and the clearing methods reset
 * cached entries and re-raise them as updates. The define keeps DebugOut calls compiled in.
 */
#define DEBUGOUT

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;
using Common;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

namespace MCommon
{
    public class MInfraISClientInfoCBImpl :IClientInfoCallback, IDisposable
    {
        /// <summary>
        /// Told of activity by every callback through SignalRequestAlive. InfoServiceState also
        /// passes it the raw incoming state, and power events are forwarded to it.
        /// </summary>
        internal readonly IMInfraISSerivceWatcher _IMInfraISSerivceWatcher;
        /// <summary>
        /// Fixed at construction. It decides whether callbacks record objects and whether the two
        /// ClearAll methods do anything; the Get*List methods cache whatever its value.
        /// </summary>
        public readonly bool UseShadowLists;
        /// <summary>
        /// Each list stays null until its first callback or Get*List call. ClearList sets it back
        /// to null, so the next use builds a fresh one.
        /// </summary>
        private ListCMIOBs<CMIOB_ComputerExtended> _ListComputerExtended;
        private ListCMIOBs<CMIOB_IPMac> _ListIPMac;
        private ListCMIOBs<CMIOB_Adapter> _ListAdapter;
        private ListCMIOBs<CMIOB_Connection> _ListConnection;
        private ListCMIOBs<CMIOB_TR64Router> _ListTR64Router;
        private ListCMIOBs<CMIOB_RASEntry> _ListRASEntry;
        private ListCMIOBs<CMIOB_WLanBssid> _ListWLanBssid;
        private ListCMIOBs<CMIOB_WLanProfile> _ListWLanProfile;
        private ListCMIOBs<CMIOB_UPnPDevice> _ListUPnPDevice;
        private ListCMIOBs<CMIOB_MedienCenter> _ListMedienCenter;
        private ListCMIOBs<CMIOB_MBDevice> _ListMBDevice;

        /// <summary>
        /// Handlers of these events are invoked only from actions passed to DoAsync, never directly
        /// inside the service callback.
        /// </summary>
        public event EventHandler<MISCBCustomEventArgs<CMIOB_ComputerExtended>> InfoCMIOB_ComputerExtended_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_IPMac>> InfoCMIOB_IPMac_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_Adapter>> InfoCMIOB_Adapter_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_Connection>> InfoCMIOB_Connection_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_TR64Router>> InfoCMIOB_TR64Router_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_RASEntry>> InfoCMIOB_RASEntry_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_WLanBssid>> InfoCMIOB_WLanBssid_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_WLanProfile>> InfoCMIOB_WLanProfile_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_UPnPDevice>> InfoCMIOB_UPnPDevice_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_MedienCenter>> InfoCMIOB_MedienCenter_Changed;
        public event EventHandler<MISCBCustomEventArgs<CMIOB_MBDevice>> InfoCMIOB_MBDevice_Changed;
        public event EventHandler<ClientCommandEventArgs> ClientCommand_Changed;
        public event EventHandler<MISCBCustomEventArgs<ServiceState>> InfoServiceState_Changed;
        /// <summary>
        /// Null until the first RequestAlive call or the first non-null InfoServiceState. After
        /// that, later states are merged into this same object rather than replacing it.
        /// </summary>
        public ServiceState ServiceState { get; private set; }
        public event EventHandler<Fendavel.MSystemHlp.SELROLIA.Firmware.LEASpeedportFWUpgradeEventArgs> LEASpeedportFWUpgrade_Changed;




        /// <summary>
        /// Starts a background thread that owns its own Dispatcher and runs its loop, then returns
        /// that dispatcher once the thread has created it. The thread is also stored in
        /// _offlineStateMachineThread. For example, the constructor's label gives a thread named
        /// "MInfraISClientInfoCBImpl_SMTrd".
        /// </summary>
        private Dispatcher CreateWCFDispatcherThread(string label, Action<string> debugout)
        {
            // Handshake between the two threads: the caller must not read retVal until the new
            // thread has assigned it.
            var startEvent = new AutoResetEvent(false);
            Dispatcher retVal = null;
            _offlineStateMachineThread = new Thread(() =>
            {
                // Runs on the new thread, so CurrentDispatcher creates and returns the dispatcher
                // bound to that thread, not to the caller's.
                retVal = Dispatcher.CurrentDispatcher;
                // A queued job that throws is reported and marked handled, so the loop keeps
                // running for later jobs.
                retVal.UnhandledException += (s, a) =>
                {
                    debugout(String.Format(" ###{0} ## unexp: {1}", label, a.Exception.ToString()));
                    a.Handled = true;
                };
                // Must be signalled before Dispatcher.Run, because Run blocks for the life of the
                // loop and the caller would otherwise wait forever.
                startEvent.Set();
                try
                {
                    Dispatcher.Run(); }
                catch (System.Reflection.TargetInvocationException e)
                {
                    // Exceptions from queued jobs are handled above; anything that still reaches
                    // here ends the loop and the thread.
                    debugout(String.Format(" ###{0} ## unexp: {1}", label, e.ToString())); }
            });
            _offlineStateMachineThread.Name = label + "_SMTrd";
            // As a background thread, it does not keep the process alive after the foreground
            // threads end.
            _offlineStateMachineThread.IsBackground = true;
            _offlineStateMachineThread.Start();
            startEvent.WaitOne(); //blockt bis der thread aus dem fkt callback startEvent.Set() ruft
            // Jetzt ist retVal valid
            if (retVal == null)
                throw new System.ApplicationException("Error initializing StateMachine Thread 4 " + label);
            return retVal;
        }
        /// <summary>
        /// The dispatcher owned by the private thread. The constructor builds _doOnOwnDispatcher
        /// from it.
        /// </summary>
        private Dispatcher _maiDispatcher;
        private Thread _offlineStateMachineThread;
        /// <summary>
        /// Built once in the constructor at DispatcherPriority.Normal. DoAsync is its only caller.
        /// </summary>
        private DoOnDispatcherDelegate _doOnOwnDispatcher;
        /// <summary>
        /// Passes the action to the delegate built for the private dispatcher. Until the
        /// constructor has assigned that delegate, the action is dropped without running.
        /// </summary>
        private void DoAsync(Action thingToDo, string ThreadName)
        {
            if (_doOnOwnDispatcher != null)
                _doOnOwnDispatcher(thingToDo);
        }

        /// <summary>
        /// Runs the action on the caller's thread. A bare throw lets any exception leave with its
        /// original stack trace.
        /// </summary>
        private void DoWithCatchThrow(string label, Action act)
        {
            try
            {
                act();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        #region IClassicInfoClient_Members

        /// <summary>
        /// Each object callback follows this order: report activity, optionally record the object,
        /// then pass the event to DoAsync with the caller's SignalTyp.
        /// </summary>
        [SuppressMessage("Style", "CC0091:Use static method", Justification = "Commands receiver implements this interface")]
        public void InfoCMIOB_ComputerExtended(SignalTyp Typ, CMIOB_ComputerExtended CMIOB_ComputerExtended)
        {
            DoWithCatchThrow("InfoCMIOB_ComputerExtended", () =>
            {
                // Comes before any list or event work, so the watcher sees the activity even if a
                // later step throws.
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    // Created lazily without initial data. A later GetComputerExtendedList call
                    // then relies on GotList to decide whether the full list still has to be
                    // fetched.
                    if (_ListComputerExtended == null)
                        _ListComputerExtended = new ListCMIOBs<CMIOB_ComputerExtended>();
                    // Only the object reaches the shadow list; the SignalTyp travels only in the
                    // event arguments.
                    _ListComputerExtended.Signal(CMIOB_ComputerExtended);
                }
                if (InfoCMIOB_ComputerExtended_Changed != null)
                {
                    // The handler list is copied into a local, so the queued action uses the
                    // subscribers present now, whatever is added or removed before it runs.
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_ComputerExtended>>) InfoCMIOB_ComputerExtended_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_ComputerExtended>(CMIOB_ComputerExtended) { SignalTyp = Typ }), "InfoCMIOB_ComputerExtended");
                }
            }
            );
        }


        /// <summary>
        /// In ClearAllListsWithSignals, adapters are the only entries reset to
        /// AdapterStateValues.HardwareRemoved rather than a visibility or validity flag.
        /// </summary>
        public void InfoCMIOB_Adapter(SignalTyp Typ, CMIOB_Adapter CMIOB_Adapter)
        {
            DoWithCatchThrow("InfoCMIOB_Adapter", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListAdapter == null)
                        _ListAdapter = new ListCMIOBs<CMIOB_Adapter>();
                    _ListAdapter.Signal(CMIOB_Adapter);
                }
                if (InfoCMIOB_Adapter_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_Adapter>>) InfoCMIOB_Adapter_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_Adapter>(CMIOB_Adapter) { SignalTyp = Typ }), "InfoCMIOB_Adapter");
                }
            }
            );
        }

        /// <summary>
        /// In ClearAllListsWithSignals, entries recorded here are reset to Visibility.NotDetected
        /// and re-sent as updates.
        /// </summary>
        public void InfoCMIOB_IPMac(SignalTyp Typ, CMIOB_IPMac CMIOB_IPMac)
        {
            DoWithCatchThrow("InfoCMIOB_IPMac", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListIPMac == null)
                        _ListIPMac = new ListCMIOBs<CMIOB_IPMac>();
                    _ListIPMac.Signal(CMIOB_IPMac);
                }
                if (InfoCMIOB_IPMac_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_IPMac>>) InfoCMIOB_IPMac_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_IPMac>(CMIOB_IPMac) { SignalTyp = Typ }), "InfoCMIOB_IPMac");
                }
            }
            );
        }


        /// <summary>
        /// In ClearAllListsWithSignals, only WLAN connections recorded here get a state change
        /// (Disconnected); other connection types are re-sent after DBInit alone.
        /// </summary>
        public void InfoCMIOB_Connection(SignalTyp Typ, CMIOB_Connection CMIOB_Connection)
        {
            DoWithCatchThrow("InfoCMIOB_Connection", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListConnection == null)
                        _ListConnection = new ListCMIOBs<CMIOB_Connection>();
                    _ListConnection.Signal(CMIOB_Connection);
                }
                if (InfoCMIOB_Connection_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_Connection>>) InfoCMIOB_Connection_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_Connection>(CMIOB_Connection) { SignalTyp = Typ }), "InfoCMIOB_Connection");
                }
            }
            );
        }


        public void InfoCMIOB_TR64Router(SignalTyp Typ, CMIOB_TR64Router CMIOB_TR64Router)
        {
            DoWithCatchThrow("InfoCMIOB_TR64Router", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListTR64Router == null)
                        _ListTR64Router = new ListCMIOBs<CMIOB_TR64Router>();
                    _ListTR64Router.Signal(CMIOB_TR64Router);
                }
                if (InfoCMIOB_TR64Router_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_TR64Router>>) InfoCMIOB_TR64Router_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_TR64Router>(CMIOB_TR64Router) { SignalTyp = Typ }), "InfoCMIOB_TR64Router");
                }
            }
            );
        }


        public void InfoCMIOB_RASEntry(SignalTyp Typ, CMIOB_RASEntry CMIOB_RASEntry)
        {
            DoWithCatchThrow("InfoCMIOB_RASEntry", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListRASEntry == null)
                        _ListRASEntry = new ListCMIOBs<CMIOB_RASEntry>();
                    _ListRASEntry.Signal(CMIOB_RASEntry);
                }
                if (InfoCMIOB_RASEntry_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_RASEntry>>) InfoCMIOB_RASEntry_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_RASEntry>(CMIOB_RASEntry) { SignalTyp = Typ }), "InfoCMIOB_RASEntry");
                }
            }
            );
        }


        public void InfoCMIOB_WLanBssid(SignalTyp Typ, CMIOB_WLanBssid CMIOB_WLanBssid)
        {
            DoWithCatchThrow("InfoCMIOB_WLanBssid", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListWLanBssid == null)
                        _ListWLanBssid = new ListCMIOBs<CMIOB_WLanBssid>();
                    _ListWLanBssid.Signal(CMIOB_WLanBssid);
                }
                if (InfoCMIOB_WLanBssid_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_WLanBssid>>) InfoCMIOB_WLanBssid_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_WLanBssid>(CMIOB_WLanBssid) { SignalTyp = Typ }), "InfoCMIOB_WLanBssid");
                }
            }
            );
        }


        public void InfoCMIOB_WLanProfile(SignalTyp Typ, CMIOB_WLanProfile CMIOB_WLanProfile)
        {
            DoWithCatchThrow("InfoCMIOB_WLanProfile", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListWLanProfile == null)
                        _ListWLanProfile = new ListCMIOBs<CMIOB_WLanProfile>();
                    _ListWLanProfile.Signal(CMIOB_WLanProfile);
                }
                if (InfoCMIOB_WLanProfile_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_WLanProfile>>) InfoCMIOB_WLanProfile_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_WLanProfile>(CMIOB_WLanProfile) { SignalTyp = Typ }), "InfoCMIOB_WLanProfile");
                }
            }
            );
        }


        public void InfoCMIOB_UPnPDevice(SignalTyp Typ, CMIOB_UPnPDevice CMIOB_UPnPDevice)
        {
            DoWithCatchThrow("InfoCMIOB_UPnPDevice", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListUPnPDevice == null)
                        _ListUPnPDevice = new ListCMIOBs<CMIOB_UPnPDevice>();
                    _ListUPnPDevice.Signal(CMIOB_UPnPDevice);
                }
                if (InfoCMIOB_UPnPDevice_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_UPnPDevice>>) InfoCMIOB_UPnPDevice_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_UPnPDevice>(CMIOB_UPnPDevice) { SignalTyp = Typ }), "InfoCMIOB_UPnPDevice");
                }
            }
            );
        }


        /// <summary>
        /// In ClearAllListsWithSignals, entries recorded here are reset by setting isValid to
        /// false, not through a visibility value.
        /// </summary>
        public void InfoCMIOB_MedienCenter(SignalTyp Typ, CMIOB_MedienCenter CMIOB_MedienCenter)
        {
            DoWithCatchThrow("InfoCMIOB_MedienCenter", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListMedienCenter == null)
                        _ListMedienCenter = new ListCMIOBs<CMIOB_MedienCenter>();
                    _ListMedienCenter.Signal(CMIOB_MedienCenter);
                }
                if (InfoCMIOB_MedienCenter_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_MedienCenter>>) InfoCMIOB_MedienCenter_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_MedienCenter>(CMIOB_MedienCenter) { SignalTyp = Typ }), "InfoCMIOB_MedienCenter");
                }
            }
            );
        }


        public void InfoCMIOB_MBDevice(SignalTyp Typ, CMIOB_MBDevice CMIOB_MBDevice)
        {
            DoWithCatchThrow("InfoCMIOB_MBDevice", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (UseShadowLists)
                {
                    if (_ListMBDevice == null)
                        _ListMBDevice = new ListCMIOBs<CMIOB_MBDevice>();
                    _ListMBDevice.Signal(CMIOB_MBDevice);
                }
                if (InfoCMIOB_MBDevice_Changed != null)
                {
                    var evt = (EventHandler<MISCBCustomEventArgs<CMIOB_MBDevice>>) InfoCMIOB_MBDevice_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new MISCBCustomEventArgs<CMIOB_MBDevice>(CMIOB_MBDevice) { SignalTyp = Typ }), "InfoCMIOB_MBDevice");
                }
            }
            );
        }



        /// <summary>
        /// Keep-alive from the service carrying its current state. It records or merges that state,
        /// answers through ClientInfoClient when one is set, and raises InfoServiceState_Changed
        /// only on a first state or a changed one.
        /// </summary>
        public void RequestAlive(ServiceState newServiceState)
        {
            DoWithCatchThrow("RequestAlive", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                var wasToSignal = false;
                var signalTyp = SignalTyp.New;
                // First call: the incoming object becomes the stored state, and the event is sent
                // as SignalTyp.New. If newServiceState is null here, ServiceState stays null, and
                // the event is still raised carrying null.
                if (ServiceState == null)
                {
                    ServiceState = newServiceState;
                    wasToSignal = true;
                    signalTyp = SignalTyp.New;
                }
                else
                {
                    // The comparison must come before Merge. Once merged, the stored state would
                    // already match and no Update would ever be raised.
                    wasToSignal = !ServiceState.Equals(newServiceState);
                    signalTyp = SignalTyp.Update;
                    ServiceState.Merge(newServiceState);
                }
                // The reply is queued before the state event, so it goes out even when the state
                // is unchanged and nothing is signalled.
                if (ClientInfoClient != null) {
                    DoAsync(()=>ClientInfoClient.Info.IsAlive(ClientInfoClient.ClientGuid), "RequestAlive response");
            }

            if (wasToSignal)
                {
                    if (InfoServiceState_Changed != null)
                    {
                        var evt = (EventHandler<MISCBCustomEventArgs<ServiceState>>) InfoServiceState_Changed.Clone();
                        if (evt != null)
                            DoAsync(() => evt(this, new MISCBCustomEventArgs<ServiceState>(ServiceState) { SignalTyp = signalTyp }), "RequestAlive");
                    }
                }
            }
            );
        }


        /// <summary>
        /// Unlike RequestAlive, a null state changes nothing here and raises no event. The watcher
        /// still gets both calls, and the event uses the caller's Typ instead of choosing New or
        /// Update.
        /// </summary>
        public void InfoServiceState(SignalTyp Typ, ServiceState newServiceState)
        {
            DoWithCatchThrow("InfoServiceState", () =>
            {
                // Receives the raw incoming state, including null, before it is merged into
                // ServiceState.
                _IMInfraISSerivceWatcher.InfoServiceState(newServiceState);
                var toSignal = false;
                if (newServiceState != null)
                {
                    DebugOut("InfoServiceState: " + newServiceState.ToString());
                    if (ServiceState == null)
                    {
                        ServiceState = newServiceState;
                        toSignal = true;
                    }
                    else
                    {
                        // As in RequestAlive, compared before merging. For example, if the stored
                        // state already equals the incoming one, toSignal stays false and only the
                        // merge and watcher calls happen.
                        toSignal = !ServiceState.Equals(newServiceState);
                        ServiceState.Merge(newServiceState);
                    }
                }
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (toSignal)
                    if (InfoServiceState_Changed != null) {
                        var evt = (EventHandler<MISCBCustomEventArgs<ServiceState>>) InfoServiceState_Changed.Clone();
                        if (evt != null)
                            DoAsync(() => evt(this, new MISCBCustomEventArgs<ServiceState>(ServiceState) { SignalTyp = Typ }), "InfoServiceState");
                    }
                DebugOut("<<InfoServiceState: was-toSignal?: " + toSignal.ToString());
            }
            );
        }

      



        /// <summary>
        /// Raises ClientCommand_Changed with cmd, param1 and param2 in the event arguments. There
        /// is no shadow list and no state for this callback.
        /// </summary>
        public void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2)
        {
            DoWithCatchThrow("ClientCommand", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (ClientCommand_Changed != null)
                {
                    var evt = (EventHandler<ClientCommandEventArgs>) ClientCommand_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new ClientCommandEventArgs(cmd, param1, param2)), "ClientCommand");
                }
            }
            );
        }

        /// <summary>
        /// Forwards the four upgrade values unchanged into LEASpeedportFWUpgradeEventArgs and
        /// raises LEASpeedportFWUpgrade_Changed through DoAsync.
        /// </summary>
        public void LEASpeedportFWUpgrade(Fendavel.MSystemHlp.SELROLIA.Firmware.HomeplugUpgradeProgress progress, Fendavel.MSystemHlp.OS.SystemErrorCodes ec, Fendavel.MSystemHlp.SELROLIA.Firmware.LEAUpgradeResult res, Fendavel.MSystemHlp.Container.MACAddress mac)
        {
            DoWithCatchThrow("LEASpeedportFWUpgrade", () =>
            {
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                if (LEASpeedportFWUpgrade_Changed != null)
                {
                    var evt = (EventHandler<Fendavel.MSystemHlp.SELROLIA.Firmware.LEASpeedportFWUpgradeEventArgs>)LEASpeedportFWUpgrade_Changed.Clone();
                    if (evt != null)
                        DoAsync(() => evt(this, new Fendavel.MSystemHlp.SELROLIA.Firmware.LEASpeedportFWUpgradeEventArgs(progress, ec, res, mac)), "LEASpeedportFWUpgrade");
                }
            }
            );
        }

        /// <summary>
        /// Read by RequestAlive to send IsAlive with its ClientGuid. While it is null, keep-alives
        /// get no reply.
        /// </summary>
        public MInfraISClientInfo ClientInfoClient { get; set; }
        #endregion

        /// <summary>
        /// Held by both ClearAll methods while they replace or empty the lists.
        /// </summary>
        private object _lockLists = new object();
        /// <summary>
        /// Order matters. The fields are set first, then CreateWCFDispatcherThread blocks until the
        /// private dispatcher exists, and only then can the DoAsync delegate be built from it.
        /// </summary>
        internal MInfraISClientInfoCBImpl(IMInfraISSerivceWatcher watcher, bool UseShadowLists)
        {
            _IMInfraISSerivceWatcher = watcher;
            this.UseShadowLists = UseShadowLists;
            _maiDispatcher = CreateWCFDispatcherThread("MInfraISClientInfoCBImpl", str => DebugOut(str)  );
            _doOnOwnDispatcher = DispatcherHelper.CreateDoOnDispatcher(_maiDispatcher, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Forwards the power mode to the watcher only; no list or event here changes.
        /// </summary>
        internal void SignalPowerEvent(Microsoft.Win32.PowerModes Mode)
        {
            _IMInfraISSerivceWatcher.SignalPowerEvent(Mode);
        }


        /// <summary>
        /// Handles a lost sync by resetting every cached entry and re-sending it, so subscribers
        /// learn that the objects they hold are no longer current.
        /// </summary>
        internal void SyncListLost()
        {
            ClearAllListsWithSignals();
        }

        /// <summary>
        /// Queues a single action that raises the event once per array element, in array order,
        /// each as SignalTyp.Update. With no handlers nothing is queued, and an empty array queues
        /// an action that raises nothing.
        /// </summary>
        private void HandleListSIgnal<T>(T[] tList, EventHandler<MISCBCustomEventArgs<T>> eventHandler) where T : CMIOB_BaseOb, IDBHelper<T>
        {
            if (eventHandler != null)
            {
                var evt = (EventHandler<MISCBCustomEventArgs<T>>) eventHandler.Clone();
                if (evt != null)
                    DoAsync(() =>
                    {
                        foreach (var entry in tList)
                        {
                            evt(this, new MISCBCustomEventArgs<T>(entry) { SignalTyp = SignalTyp.Update });
                        }
                    }
                        , "HandleListSIgnal");
            }
        }


        /// <summary>
        /// Detaches the list, empties it, resets each entry it held and re-sends those entries. For
        /// example, a list of three IPMac entries yields three Update events, each showing
        /// Visibility.NotDetected.
        /// </summary>
        private void ClearList<T>(ref ListCMIOBs<T> baseList, Action<T> ResetEntry, EventHandler<MISCBCustomEventArgs<T>> eventHandler) where T : CMIOB_BaseOb,IDBHelper<T>
        {
            var bl = baseList;
            // Writing through ref nulls the caller's field, so the next callback or Get*List call
            // starts a new list instead of reusing the emptied one.
            baseList = null;
            // The snapshot has to be taken before ClearList. The entries kept in it are the ones
            // reset and signalled below.
            var tList = bl.ToArray();
            bl.ClearList();
            foreach (var entry in tList)
            {
                entry.DBInit();
                // ResetEntry runs after DBInit, so the marker it writes is the last change made
                // before handlers receive the entry.
                ResetEntry(entry);
            }
            HandleListSIgnal(tList, eventHandler);
        }
        


        /// <summary>
        /// Only acts with shadow lists enabled. Lists never created are skipped, and each existing
        /// list gets its own reset marker before its entries are re-sent.
        /// </summary>
        public void ClearAllListsWithSignals()
        {
            if (UseShadowLists)
            {
                lock (_lockLists)
                {
                    if (_ListComputerExtended != null)
                        ClearList(ref _ListComputerExtended, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_ComputerExtended_Changed);
                    if (_ListIPMac != null)
                        ClearList(ref _ListIPMac, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_IPMac_Changed);

                    if (_ListAdapter != null)
                        ClearList(ref _ListAdapter, entry=>entry._AdapterState = AdapterStateValues.HardwareRemoved, InfoCMIOB_Adapter_Changed);

                    if (_ListConnection != null)
                        ClearList(ref _ListConnection, entry =>
                        {
                            // Connections of other types get no marker and are re-sent with only
                            // the DBInit reset.
                            if (entry.eConnectionType == ConnectionType.WLAN)
                                entry.WLANConnectedState = WlanConnectionState.Disconnected;
                        },
                        InfoCMIOB_Connection_Changed);
                    if (_ListTR64Router != null)
                        ClearList(ref _ListTR64Router, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_TR64Router_Changed);
                    if (_ListRASEntry != null)
                        ClearList(ref _ListRASEntry, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_RASEntry_Changed);
                    if (_ListWLanBssid != null)
                        ClearList(ref _ListWLanBssid, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_WLanBssid_Changed);
                    if (_ListWLanProfile != null)
                        ClearList(ref _ListWLanProfile, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_WLanProfile_Changed);
                    if (_ListUPnPDevice != null)
                        ClearList(ref _ListUPnPDevice, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_UPnPDevice_Changed);
                    if (_ListMedienCenter != null)
                        ClearList(ref _ListMedienCenter, entry => entry.isValid = false, InfoCMIOB_MedienCenter_Changed);
                    if (_ListMBDevice != null)
                        ClearList(ref _ListMBDevice, entry => entry._Visibility = Visibility.NotDetected, InfoCMIOB_MBDevice_Changed);
                }
            }
        }

        /// <summary>
        /// Empties the existing lists in place under the same lock. No list is replaced with null,
        /// no entry is reset and no event is raised.
        /// </summary>
        public void ClearAllLists()
        {
            if (UseShadowLists)
            {
                lock (_lockLists)
                {
                    if (_ListComputerExtended != null)
                        _ListComputerExtended.Clear();
                    if (_ListIPMac != null)
                        _ListIPMac.Clear();
                    if (_ListAdapter != null)
                        _ListAdapter.Clear();
                    if (_ListConnection != null)
                        _ListConnection.Clear();
                    if (_ListTR64Router != null)
                        _ListTR64Router.Clear();
                    if (_ListRASEntry != null)
                        _ListRASEntry.Clear();
                    if (_ListWLanBssid != null)
                        _ListWLanBssid.Clear();
                    if (_ListWLanProfile != null)
                        _ListWLanProfile.Clear();
                    if (_ListUPnPDevice != null)
                        _ListUPnPDevice.Clear();
                    if (_ListMedienCenter != null)
                        _ListMedienCenter.Clear();
                    if (_ListMBDevice != null)
                        _ListMBDevice.Clear();
                }
            }
        }
        public void FillLists(IClientInfo info)
        {
            if (UseShadowLists)
            {
            }
        }
        /// <summary>
        /// Works whatever the UseShadowLists setting. A null list is built from a fresh fetch, and
        /// that fetched array is returned directly. An existing list is filled from the service
        /// only if GotList says it has not got a full list yet. Every other call returns a copy
        /// from the cache without asking the service.
        /// </summary>
        public CMIOB_ComputerExtended[] GetComputerExtendedList(IClientInfo info)
        {
            if (_ListComputerExtended == null)
            {
                var retVal = info.GetCMIOB_ComputerExtendedList();
                _ListComputerExtended = new ListCMIOBs<CMIOB_ComputerExtended>(retVal);
                return retVal;
            } 
            // Covers lists created lazily by callbacks: their entries are merged in through
            // FillFromList rather than replaced by a new list.
            if (!_ListComputerExtended.GotList)
            {
                var retVal = info.GetCMIOB_ComputerExtendedList();
                _ListComputerExtended.FillFromList(retVal);
            }
            // Returns a new array from the cache, so callers work on a snapshot rather than on the
            // list itself.
            return _ListComputerExtended.ToArray();
        }

        public CMIOB_IPMac[] GetIPMacList(IClientInfo info)
        {
            if (_ListIPMac == null)
            {
                var retVal = info.GetCMIOB_IPMacList();
                _ListIPMac = new ListCMIOBs<CMIOB_IPMac>(retVal);
                return retVal;
            }
            if (!_ListIPMac.GotList)
            {
                var retVal = info.GetCMIOB_IPMacList();
                _ListIPMac.FillFromList(retVal);
            }
            return _ListIPMac.ToArray();
        }

        public CMIOB_Adapter[] GetAdapterList(IClientInfo info)
        {
            if (_ListAdapter == null)
            {
                var retVal = info.GetCMIOB_AdapterList();
                _ListAdapter = new ListCMIOBs<CMIOB_Adapter>(retVal);
                return retVal;
            }
            if (!_ListAdapter.GotList)
            {
                var retVal = info.GetCMIOB_AdapterList();
                _ListAdapter.FillFromList(retVal);
            }
            return _ListAdapter.ToArray();
        }

        public CMIOB_Connection[] GetConnectionList(IClientInfo info)
        {
            if (_ListConnection == null)
            {
                var retVal = info.GetCMIOB_ConnectionList();
                _ListConnection = new ListCMIOBs<CMIOB_Connection>(retVal);
                return retVal;
            }
            if (!_ListConnection.GotList)
            {
                var retVal = info.GetCMIOB_ConnectionList();
                _ListConnection.FillFromList(retVal);
            }
            return _ListConnection.ToArray();
        }

        public CMIOB_TR64Router[] GetTR64RouterList(IClientInfo info)
        {
            if (_ListTR64Router == null)
            {
                var retVal = info.GetCMIOB_TR64RouterList();
                _ListTR64Router = new ListCMIOBs<CMIOB_TR64Router>(retVal);
                return retVal;
            }
            if (!_ListTR64Router.GotList)
            {
                var retVal = info.GetCMIOB_TR64RouterList();
                _ListTR64Router.FillFromList(retVal);
            }
            return _ListTR64Router.ToArray();
        }

        public CMIOB_RASEntry[] GetRASEntryList(IClientInfo info)
        {
            if (_ListRASEntry == null)
            {
                var retVal = info.GetCMIOB_RASEntryList();
                _ListRASEntry = new ListCMIOBs<CMIOB_RASEntry>(retVal);
                return retVal;
            }
            if (!_ListRASEntry.GotList)
            {
                var retVal = info.GetCMIOB_RASEntryList();
                _ListRASEntry.FillFromList(retVal);
            }
            return _ListRASEntry.ToArray();
        }

        public CMIOB_WLanBssid[] GetWLanBssidList(IClientInfo info)
        {
            if (_ListWLanBssid == null)
            {
                var retVal = info.GetCMIOB_WLanBssidList();
                _ListWLanBssid = new ListCMIOBs<CMIOB_WLanBssid>(retVal);
                return retVal;
            }
            if (!_ListWLanBssid.GotList)
            {
                var retVal = info.GetCMIOB_WLanBssidList();
                _ListWLanBssid.FillFromList(retVal);
            }
            return _ListWLanBssid.ToArray();
        }

        public CMIOB_WLanProfile[] GetWLanProfileList(IClientInfo info)
        {
            if (_ListWLanProfile == null)
            {
                var retVal = info.GetCMIOB_WLanProfileList();
                _ListWLanProfile = new ListCMIOBs<CMIOB_WLanProfile>(retVal);
                return retVal;
            }
            if (!_ListWLanProfile.GotList)
            {
                var retVal = info.GetCMIOB_WLanProfileList();
                _ListWLanProfile.FillFromList(retVal);
            }
            return _ListWLanProfile.ToArray();
        }

        public CMIOB_UPnPDevice[] GetUPnPDeviceList(IClientInfo info)
        {
            if (_ListUPnPDevice == null)
            {
                var retVal = info.GetCMIOB_UPnPDeviceList();
                _ListUPnPDevice = new ListCMIOBs<CMIOB_UPnPDevice>(retVal);
                return retVal;
            }
            if (!_ListUPnPDevice.GotList)
            {
                var retVal = info.GetCMIOB_UPnPDeviceList();
                _ListUPnPDevice.FillFromList(retVal);
            }
            return _ListUPnPDevice.ToArray();
        }

        public CMIOB_MedienCenter[] GetMedienCenterList(IClientInfo info)
        {
            if (_ListMedienCenter == null)
            {
                var retVal = info.GetCMIOB_MedienCenterList();
                _ListMedienCenter = new ListCMIOBs<CMIOB_MedienCenter>(retVal);
                return retVal;
            }
            if (!_ListMedienCenter.GotList)
            {
                var retVal = info.GetCMIOB_MedienCenterList();
                _ListMedienCenter.FillFromList(retVal);
            }
            return _ListMedienCenter.ToArray();
        }

        public CMIOB_MBDevice[] GetMBDeviceList(IClientInfo info)
        {
            if (_ListMBDevice == null)
            {
                var retVal = info.GetCMIOB_MBDeviceList();
                _ListMBDevice = new ListCMIOBs<CMIOB_MBDevice>(retVal);
                return retVal;
            }
            if (!_ListMBDevice.GotList)
            {
                var retVal = info.GetCMIOB_MBDeviceList();
                _ListMBDevice.FillFromList(retVal);
            }
            return _ListMBDevice.ToArray();
        }
        /// <summary>
        /// The Conditional attribute drops calls, and the evaluation of their arguments, unless
        /// DEBUGOUT is defined. The define at the top of the file keeps them in.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT")]
        private void DebugOut(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("cbi: " + str);
        }
        /// <summary>
        /// Calls to both DebugOutEx overloads are removed unless DEBUGOUT_EX is defined, which this
        /// file does not do.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUGOUT_EX")]
        private void DebugOutEx(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("cbie: " + str);
        }
        [System.Diagnostics.Conditional("DEBUGOUT_EX")]
        private void DebugOutEx(string str, params object[] args)
        {
        }
        #region IDisposable Support
        /// <summary>
        /// Set by the first Dispose call, so later calls find it true and do nothing.
        /// </summary>
        private bool disposedValue = false; // Dient zur Erkennung redundanter Aufrufe.

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the references are cleared here. The dispatcher and its thread are left
                    // as they are.
                    _maiDispatcher = null;
                    _offlineStateMachineThread = null;
                }

                disposedValue = true;
            }
        }

        // Dieser Code wird hinzugefügt, um das Dispose-Muster richtig zu implementieren.
        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie Bereinigungscode in Dispose(ByVal disposing As Boolean) weiter oben ein.
            Dispose(true);
        }
        #endregion
    }
}
