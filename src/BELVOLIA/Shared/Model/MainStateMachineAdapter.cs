/*
 * Links the UI to the main state machine: UI events become state-machine triggers, and the
 * machine's callbacks switch pages and start or stop the main management components. The
 * constructor builds Main_StateMachine with this object as its callback. The interface Start
 * records the model and the autostart flag and then starts the machine. On the SplashScreen state,
 * ReactOnState subscribes to MainStateChanged, starts the main manager and sets up the
 * MeinSpeedport helper. From then on, check_OnlineStateChanged turns router and internet changes
 * into SpeedportDetected, SpeedportLost, INeobleNor or Offline triggers. Leaving Loading for any
 * state except Leave creates ConnectionManagement and runs the loading-complete callback. Stop and
 * OnDispose shut the manager down again.
 */
using MCommon;
using Fendavel.MSystemHlp;
using Fendavel.CommonUtils;
using System;
using System.Windows;
using LORRAVEX.Model.INetAvailManager;
using System.Windows.Threading;
using ObmeRia.Model;
using ObmeRia.MView;
using BELVOLIA.Shared.Model.StateMachine;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.View.Helper;


namespace BELVOLIA.Shared.Model
{
    using ILogger = Fendavel.MSystemHlp.OutputHelper;


    #region Class: MainStateMachineAdapter
    /// <summary>
    /// Acts as the UI-facing adapter and also as the callback target of the state machine, so state
    /// changes loop back into ReactOnState below.
    /// </summary>
    internal class MainStateMachineAdapter : StateMachineAdapterBase<BELVOLIA.Shared.Model.StateMachine.IMain_StateMachine, MainAdapterSettings, IMainAdapterSettings>, IMainStateMachineAdapter, BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB
    {
        #region Class: Attributes
        /// <summary>
        /// Set by the constructor and replaced by the interface Start, so the main manager starts
        /// with whichever model was passed last.
        /// </summary>
        MCommon.ModelMain _modelMain;
        bool _AppWasAutostarted;
        ObmeRia.Model.IConfiguration _config;
        ObmeRia.Model.IAppBaseData _appBaseData;
        Func<BELVOLIA.Shared.MView.LORRAVEXAppParameter> _getAppParams;
        Action _loadingComplete;
        IVMLOM2bMainManagement _mainManager;
        /// <summary>
        /// Stays null until Loading is left, and Stop sets it back to null after disposing it.
        /// </summary>
        ConnectionManagement _connManager;
        MeinSpeedport_Helper _meinSpeedportHelper;
        Dispatcher _toRunOn;
        Action<PageIDApp> _gotoPage;
        /// <summary>
        /// Reported by GetCurrentPage until the first state with a page mapping is reached; each
        /// such state overwrites it before the page switch.
        /// </summary>
        PageIDApp _currentPage = PageIDApp.PageOM2b_nospeedport;

        #endregion
        #region Class: Constructors
        public MainStateMachineAdapter(ITraceFactory tFactory, Dispatcher toRunOn, MCommon.ModelMain modelMain, ObmeRia.Model.IConfiguration config, Func<LORRAVEXAppParameter> getAppParams, Action<PageIDApp> gotoPage, ObmeRia.Model.IAppBaseData appBaseData, Action loadingComplete) :
         base(tFactory, toRunOn, "MainStateMachineAdapter")
        {
            this._toRunOn = toRunOn;
            this._modelMain = modelMain;
            this._config = config;
            this._getAppParams = getAppParams;
            _appBaseData = appBaseData;
            this._mainManager = VMLOM2bMainManagement.GetInstance();
            _gotoPage = gotoPage;
            _loadingComplete = loadingComplete;
            // The machine gets this object as its callback, so its transitions call ReactOnState
            // and the query methods below.
            _stateMachine = new StateMachine.Main_StateMachine(tFactory, toRunOn, this, "&STATEMACHINE&");
        }
        #endregion

        #region Class: Methods

        /// <summary>
        /// Returns the manager obtained in the constructor, which is the one started in
        /// SplashScreen and stopped in Stop.
        /// </summary>
        IVMLOM2bMainManagement IMainStateMachineAdapter.GetMainManagement()
        {
            return _mainManager;
        }

        /// <summary>
        /// Only constructs the adapter. The machine does not run until the interface Start is
        /// called.
        /// </summary>
        public static MainStateMachineAdapter Start(ITraceFactory tFactory, Dispatcher toRunOn, MCommon.ModelMain modelMain, ObmeRia.Model.IConfiguration config, Func<LORRAVEXAppParameter> getAppParams, Action<PageIDApp> gotoPage, ObmeRia.Model.IAppBaseData appBaseData, Action loadingComplete)
        {
            return new MainStateMachineAdapter(tFactory, toRunOn, modelMain, config, getAppParams, gotoPage, appBaseData, loadingComplete);
        }

        PageIDApp IMainStateMachineAdapter.GetCurrentPage()
        {
            return _currentPage;
        }

        /// <summary>
        /// Closing the splash screen fires the machine's Started trigger; the current state is
        /// written to the tracker first.
        /// </summary>
        void IMainStateMachineAdapter.ClosedSplashScreen()
        {
            Tracker_AddEntry("&Evt& ClosedSplashScreen in {0}", _stateMachine.GetState());
            _stateMachine.Started();

        }

        /// <summary>
        /// Each Switch2 method follows one pattern: trace the UI event with the current state, then
        /// fire the matching trigger. The resulting page change arrives later through ReactOnState.
        /// </summary>
        void IMainStateMachineAdapter.Switch2StatusPage()
        {
            Tracker_AddEntry("&Evt& ButtonStatus_Click in {0}", _stateMachine.GetState());
            _stateMachine.Switch2Status();
        }

        void IMainStateMachineAdapter.Switch2Einstellung()
        {
            Tracker_AddEntry("&Evt& ButtonEinstellungen in {0}", _stateMachine.GetState());
            _stateMachine.Switch2Einstellung();
        }
        void IMainStateMachineAdapter.Switch2NetworkOverview()
        {
            Tracker_AddEntry("&Evt& ButtonNetwork in {0}", _stateMachine.GetState());
            _stateMachine.Switch2NetworkOverview();
        }
        void IMainStateMachineAdapter.Switch2Security()
        {
            Tracker_AddEntry("&Evt& ButtonSecure in {0}", _stateMachine.GetState());
            _stateMachine.Switch2Security();
        }
        void IMainStateMachineAdapter.Switch2Feedback()
        {
            Tracker_AddEntry("&Evt& ButtonFeedback in {0}", _stateMachine.GetState());
            _stateMachine.Switch2Feedback();
        }
        void IMainStateMachineAdapter.Switch2MeinSpeedport()
        {
            Tracker_AddEntry("&Evt& ButtonMeinSpeedport in {0}", _stateMachine.GetState());
            _stateMachine.Switch2MeinSpeedport();
        }

        /// <summary>
        /// Stops the machine before the manager so that no more state reactions come in while the
        /// components shut down. The connection management is then disposed if it was ever created.
        /// </summary>
        void IMainStateMachineAdapter.Stop()
        {
            Tracker_AddEntry("&Evt& Stop in {0}", _stateMachine.GetState());
            _stateMachine.Stop();

            _mainManager.Stop();

            if (_connManager != null)
            {
                _connManager.Dispose();
                _connManager = null;
            }
        }

        /// <summary>
        /// The model and the autostart flag are stored before Start fires, because the SplashScreen
        /// reaction reads both when it starts the main manager.
        /// </summary>
        void IMainStateMachineAdapter.Start(MCommon.ModelMain modelMain, bool appWasAutostarted)
        {
            Tracker_AddEntry("&Evt& Start im {0}", _stateMachine.GetState());
            _modelMain = modelMain;
            _AppWasAutostarted = appWasAutostarted;
            _stateMachine.Start();
        }

        /// <summary>
        /// Passes both page ids to the machine, which decides how to recover.
        /// </summary>
        void IMainStateMachineAdapter.WrongPage(PageIDApp currentPageId, PageIDApp InsteadOfPageid)
        {
            Tracker_AddEntry("&Evt& WrongPage im {0}", _stateMachine.GetState());
            _stateMachine.WrongPage(currentPageId, InsteadOfPageid);
        }

        /// <summary>
        /// Handler for MainStateChanged. Any exception is logged with its full text and then
        /// rethrown unchanged.
        /// </summary>
        void _connMonitor_OnlineStateChanged(object sender, VMDMainStateEventArgs e)
        {
            try
            {
                VMDMain newState = e._newState;
                VMDMain oldState = e._oldState;
                check_OnlineStateChanged(oldState, newState);      // caller catches exceptions
            }
            catch (Exception ex)
            {
                WriteHere("&State& _connMonitor_OnlineStateChanged error <{0}>", ex.ToString());
                
                throw;
            }
        }

        /// <summary>
        /// Compares two snapshots. Router presence or identity is checked first, then internet
        /// availability. Each early return skips the final log line. For example, going from no
        /// router and online to a router and offline fires SpeedportDetected, then Offline.
        /// </summary>
        void check_OnlineStateChanged(VMDMain oldState, VMDMain newState)
        {
            System.Text.StringBuilder state = new System.Text.StringBuilder("&State& State Speedport: ");
            // True only when exactly one of the two snapshots has a best router.
            if (newState.bestRtrVMD == null && oldState.bestRtrVMD != null
                 || newState.bestRtrVMD != null && oldState.bestRtrVMD == null)
            {
                state.Append("no Speedport");
                if (newState.bestRtrVMD != null && oldState.bestRtrVMD == null)
                {
                    Tracker_AddEntry(string.Format("&State& SD detected: {0}", newState.bestRtrVMD));
                    _stateMachine.SpeedportDetected();
                }
                else if (oldState.bestRtrVMD != null)
                {
                    Tracker_AddEntry(string.Format("&State& SD was lost, former state: {0}", oldState.bestRtrVMD));
                    _stateMachine.SpeedportLost();
                }
            }
            else if (newState.bestRtrVMD != null
                && oldState.bestRtrVMD != null
                && newState.bestRtrVMD.SerialNumber != oldState.bestRtrVMD.SerialNumber)
            {
                Tracker_AddEntry(string.Format("&State& SD has changed from {0} to {1}%", newState.bestRtrVMD, oldState.bestRtrVMD));
                _stateMachine.SpeedportDetected();
                state.Append(" same as before");
            }

            state.Append(", check for INetAvailable");

            // An unknown state (null) leads to Offline only when the old state was known. Null to
            // null returns with no trigger and no log.
            if (! newState.INetAvailable.HasValue)
            {
                // When the new value is null, the two parts of this condition are the same test.
                if (oldState.INetAvailable ==  newState.INetAvailable || !oldState.INetAvailable.HasValue)
                    return;
                
                state.Append(" which is undefined");
                Tracker_AddEntry(string.Format("&State& Internet State: Not availabe anymore"));
                _stateMachine.Offline();
            }

            // Fires INeobleNor on every event whose value is true, even when the old value was
            // already true.
            if (newState.INetAvailable == true)
            {
                state.Append(" available");
                Tracker_AddEntry(string.Format("&State& Internet State: Available again : {0}", newState));
                _stateMachine.INeobleNor();
            }
            if (newState.INetAvailable == false)
            {
                state.AppendFormat(" NOT Available => INetAvailable:{0} , BestRouteConnected:{1}%", newState.INetAvailable, newState.BestRouteConnected);

                // False followed by false returns, so Offline fires only on a change into false,
                // from either true or null.
                if (oldState.INetAvailable == newState.INetAvailable)
                    return;  // Avoid repeated state change

                Tracker_AddEntry(string.Format("&State& Internet State: Not availabe anymore"));
                _stateMachine.Offline();
            }

            WriteHere(state.ToString());
        }

        /// <summary>
        /// Stops the manager and removes the MainStateChanged handler, so no later manager event
        /// reaches this adapter.
        /// </summary>
        protected override void OnDispose()
        {
            _mainManager.Stop();

            UnregisterFromEvents();
        }

        /// <summary>
        /// The connection management is created before the loading-complete callback runs, so the
        /// callback can rely on it existing.
        /// </summary>
        void StartDynamicComponentsAfterLoading()
        {
            _connManager = new ConnectionManagement(_toRunOn);
            if (null != _loadingComplete)
                _loadingComplete();
        }

        /// <summary>
        /// Only logs and delegates; the page id is passed to the constructor-supplied callback as
        /// it is.
        /// </summary>
        void TryToSwitchToPage(PageIDApp id)
        {
            WriteHere("&SwitchTo& {0}", id);
            _gotoPage(id);
        }

        void RegisterForEvents()
        {
            _mainManager.MainStateChanged += _connMonitor_OnlineStateChanged;
        }

        void UnregisterFromEvents()
        {
            _mainManager.MainStateChanged -= _connMonitor_OnlineStateChanged;
        }
        #endregion


        #region Implements: BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB

        /// <summary>
        /// Called by the state machine with the destination state first and the source state
        /// second, the reverse of the log line's order.
        /// </summary>
        void BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.ReactOnState(StateMachine.AsyncMain_State dest, StateMachine.AsyncMain_State source)
        {
            WriteHere("&React& ReactOnState: entering source<{0}>, dest<{1}>", source, dest);

            // Runs before the page switch, so after Loading the connection management exists by
            // the time the next page is shown.
            if (source == StateMachine.AsyncMain_State.Loading
                 && dest != StateMachine.AsyncMain_State.Leave)
            {
                StartDynamicComponentsAfterLoading(); // Network connection mgmt running after StateLoading
            }

            // Each page state stores its page in _currentPage before switching, so GetCurrentPage
            // already reports the new page while the switch runs.
            switch (dest)
            {
                case StateMachine.AsyncMain_State.Offline:
                    {
                        _currentPage = PageIDApp.PageOM2b_nospeedport;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.Online:
                    {
                        _currentPage = PageIDApp.PageOM2b_online_nospeedport;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.SpeedportManagement:
                    {
                        _currentPage = PageIDApp.PageOM2b_main;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }
                case StateMachine.AsyncMain_State.MeinSpeedport:
                    {
                        _currentPage = PageIDApp.PageOM2b_meinSpeedport;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.Einstellung:
                    {
                        _currentPage = PageIDApp.PageOM2b_Settings;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.Loading:
                    {
                        _currentPage = PageIDApp.PageOM2b_Loading;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.Feedback:
                    {
                        _currentPage = PageIDApp.PageOM2b_feedback;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.NetworkOverview:
                    {
                        _currentPage = PageIDApp.PageOM2b_NetworkOverview;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                case StateMachine.AsyncMain_State.Security:
                    {
                        _currentPage = PageIDApp.PageOM2b_Security;
                        TryToSwitchToPage(_currentPage);
                        break;
                    }

                // SplashScreen shows no page of its own. It is where monitoring begins: the event
                // subscription is made first so that no state change from the starting manager is
                // missed.
                case StateMachine.AsyncMain_State.SplashScreen:
                    {
                        RegisterForEvents();
                        _mainManager.Start(_toRunOn, _modelMain,
                            _config,
                            _appBaseData, _AppWasAutostarted
                         );

                        _meinSpeedportHelper = new MeinSpeedport_Helper();
                        // _getAppParams is called here, at this moment, rather than being captured
                        // at construction.
                        _meinSpeedportHelper.Register4MainstateEvents(_config, _getAppParams());

                        break;
                    }

                // Enter, and any state with no case here, changes neither the page nor the
                // components.
                case StateMachine.AsyncMain_State.Enter:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// This and the query methods below read the manager's current snapshot at call time, so
        /// the machine sees fresh values.
        /// </summary>
        bool BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.HasSpeedport()
        {
            return _mainManager.CurrentMainState.bestRtrVMD != null;
        }

        /// <summary>
        /// Needs an explicit true. A null or false availability makes this false.
        /// </summary>
        bool BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.IsOnline_NoSpeedport()
        {
            VMDMain CurrentMainState = _mainManager.CurrentMainState;
            return
                  CurrentMainState.bestRtrVMD == null
               && CurrentMainState.INetAvailable == true;
        }

        /// <summary>
        /// Counts null and false as offline. With no router, exactly one of this method and
        /// IsOnline_NoSpeedport is true.
        /// </summary>
        bool BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.IsOffline_NoSpeedport()
        {
            VMDMain CurrentMainState = _mainManager.CurrentMainState;
            return
                  CurrentMainState.bestRtrVMD == null
                  && CurrentMainState.INetAvailable != true;
        }

        bool BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.HasBestRouteConnection()
        {
            return _mainManager.CurrentMainState.HasBestRouteConnection();
        }

        /// <summary>
        /// Returns the flag stored by the interface Start; the snapshot read has no effect on the
        /// result.
        /// </summary>
        bool BELVOLIA.Shared.Model.StateMachine.IMain_StateMachineCB.WasAppAutostarted()
        {
            VMDMain CurrentMainState = _mainManager.CurrentMainState;
            return _AppWasAutostarted;
        }

        #endregion
    }
    #endregion


    #region Class: MainAdapterSettings
    /// <summary>
    /// Holds the keep-alive interval in a field, starting at TimeSpan.Zero.
    /// </summary>
    internal class MainAdapterSettings : IMainAdapterSettings
    {
        #region Class: Attributes
        TimeSpan _authenticatedKeepAliveInterval;
        #endregion

        #region Class: Constructors
        public MainAdapterSettings()
        {
        }

        #endregion

        #region Implements: IMainAdapterSettings
        TimeSpan IMainAdapterSettings.AuthenticatedKeepAliveInterval
        {
            get { return _authenticatedKeepAliveInterval; }
            set { _authenticatedKeepAliveInterval = value; }
        }

        /// <summary>
        /// The add and remove accessors do nothing, so handlers are discarded and PropertyChanged
        /// is never raised.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Has nothing to release, so disposing leaves the stored interval unchanged.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        #endregion
    }
    #endregion
}
