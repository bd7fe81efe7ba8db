/*
 * Drives automatic login to a public WLAN hotspot and records when the device was last online over
 * a qualifying connection. The constructor subscribes to MainStateChanged and evaluates the
 * current snapshot once. After that, each event runs the online check, then the hotspot check,
 * then the mobile tracking, in that order. A small state machine, read and changed only under its
 * own lock, tracks an attempt through Idle, CheckForAutoconnect, Dialing on a background thread,
 * and WaitingForOnline with a 30-second timeout. A failed dial, missing credentials or a timeout
 * block new attempts for 15 minutes, and a one-shot timer re-runs the check just after the block
 * ends.
 */
using MCommon;
using Fendavel.MCommon;
using Fendavel.MSystemHlp.Container;
using System;
using System.Threading;
using ObmeRia.MView;
using ObmeRia;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared.Model
{
    /// <summary>
    /// ein Objekt dieser Klasse wird im ersten OMOM-Login erzeugt und aktiviert die automatische Wahl eines öffentlichen WLAN-Netzes durch den OMOM.
    /// </summary>
    public class ConnectionManagement : IDisposable
    {

        /// <summary>
        /// The running application object, cast to the model interface; it supplies the event
        /// source, the state snapshot, the configuration and the overlay flag. The application must
        /// implement IOM2b_ModelMain, otherwise the cast yields null and the constructor throws on
        /// its next line.
        /// </summary>
        readonly ObmeRia.Model.IOM2b_ModelMain _om2bMM;



        /// <summary>
        /// Holds the autoconnect phase; every read or change in this class goes through
        /// CurrentState, TryChangeState or TryChangeStateIf, which take the machine's state lock.
        /// </summary>
        private AutoconnectStateMachine m_stateMachine = new AutoconnectStateMachine();

        private enum AutoconnectStates
        {
            Idle = 0
            , CheckForAutoconnect = 1                 // Automatischer Hotspot-Connect prüfen / Aktivierte WLAN-Hotspot-Verbindung suchen, die automatisch verbunden werden kann.
            , Dialing = 2                             // Einwählen bzw. Auswahl der öffentlichen Verbindung
            , WaitingForOnline = 3                    // Warten auf Onlinestatus
        }

        /// <summary>
        /// Starts in Idle and registers the cycle Idle → CheckForAutoconnect → Dialing →
        /// WaitingForOnline → Idle, and each non-Idle state may also return straight to Idle.
        /// </summary>
        private class AutoconnectStateMachine : StateMachine<AutoconnectStates>
        {
            internal AutoconnectStateMachine()
                : base(AutoconnectStates.Idle)
            {

                // No pair leads from Idle directly to Dialing, so StartDial relies on
                // HandleHotspotAutoconnect having already moved the machine into
                // CheckForAutoconnect.
                Allow(AutoconnectStates.Idle, AutoconnectStates.CheckForAutoconnect, "Hotspot-Autoconnect Start");
                Allow(AutoconnectStates.CheckForAutoconnect, AutoconnectStates.Idle, "Check Autoconnect abbrechen");
                Allow(AutoconnectStates.CheckForAutoconnect, AutoconnectStates.Dialing, "Save Dial Start");
                Allow(AutoconnectStates.Dialing, AutoconnectStates.WaitingForOnline, "Nach Dial auf Online warten");
                Allow(AutoconnectStates.Dialing, AutoconnectStates.Idle, "Dial abbrechen");
                Allow(AutoconnectStates.WaitingForOnline, AutoconnectStates.Idle, "Online, Timeout oder explizit abbrechen");
            }

            [System.Diagnostics.Conditional("EXT_DEBUGOUT")]
            static private void ExtDebugout(string label, string str)
            {
                Fendavel.MSystemHlp.OutputHelper.WriteLine(String.Format("CM.SM({0}) {1}", label, str));
            }


            public override void TransitionDebugOut(string str)
            {
            }

            public override void StateDebugOut(string str)
            {
            }
        }






        /// <param name="toRunOn">Thread, auf dem die Callbacks ausgeführt werden</param>
        public ConnectionManagement( System.Windows.Threading.Dispatcher toRunOn )
        {
            _om2bMM = System.Windows.Application.Current as ObmeRia.Model.IOM2b_ModelMain;
            // The subscription comes first and the current snapshot is evaluated right after, so a
            // device that is already offline is handled without waiting for the next change event.
            _om2bMM.GetMainStateMgmt().MainStateChanged += ConnectionManagement_MainStateChanged;

            var config = GetIConfiguration();
            VMDMain state = _om2bMM.MainState_Snap;

            HandleHotspotAutoconnect( state, config );
            HandleMobileConnectionTracking( state, config );
        }



        public void Dispose()
        {
            // Detaching is needed because the event's invocation list keeps this object reachable
            // from the state management for as long as the handler is attached.
            _om2bMM.GetMainStateMgmt().MainStateChanged -= ConnectionManagement_MainStateChanged;
        }



        #region Event-Bearbeitung

        public void ConnectionManagement_MainStateChanged( 
                                            Object sender, VMDMainStateEventArgs e )
        {
            // Runs first so that a finished WaitingForOnline session is back in Idle before
            // HandleHotspotAutoconnect tries Idle → CheckForAutoconnect on the same event.
            HandleOnlineSignal(e._newState);

            ObmeRia.Model.IConfiguration config = GetIConfiguration();

            HandleHotspotAutoconnect( e._newState, config );

            HandleMobileConnectionTracking( e._newState, config );
        }

        #endregion

        #region Going Online

        /// <summary>
        /// Guards creating and disposing both timers; the Start methods call the Stop methods while
        /// holding it, which works because C# lock is re-entrant on the same thread.
        /// </summary>
        readonly object _timerLock = new object();


        /** @brief  Autoconnect online signal handler
         *  
         *  Bestätigt, dass eine im Prozess befindliche Autoconnect-Sitzung erfolgreich beendet wurde,
         *  d.h. der Autoconnect-Zustand wird auf Idle gesetzt.
        */
        private void HandleOnlineSignal(ObmeRia.MView.VMDMain state)
        {
            // Any online report cancels the 30-second wait timer, but the overlay flag is cleared
            // only when the machine was actually in WaitingForOnline. An online event during
            // CheckForAutoconnect or Dialing therefore leaves the flag alone.
            if (state != null && state.INetAvailable == true)
            {

                StopOnlineWaitTimer();
                if (TryChangeStateIf(AutoconnectStates.WaitingForOnline, AutoconnectStates.Idle))
                { 
                    _om2bMM.GetMainStateMgmt().HotSpotAutologinInProgress(false);
                }

            }

        }

        #endregion




        #region Hotspot Autoconnect

        /// <summary>
        /// One-shot timer that re-runs the autoconnect check once the 15-minute block has passed.
        /// </summary>
        private Timer _autoconnectBlockedTimer;
        const Int32 _autoconnectBlockedInterval = 900000; //in Millisekunden: 900000 entspricht 15 Minuten
        /// <summary>
        /// MinValue means no block is set; HandleHotspotAutoconnect compares this value against
        /// DateTime.UtcNow.
        /// </summary>
        private DateTime _dtAutoconnectBlockedUntilUTC = DateTime.MinValue;

        /// <summary>
        /// If no online report arrives within this time after a successful dial,
        /// OnlineWaitTimerCallback ends the session and starts the block.
        /// </summary>
        const Int32 _onlineWaitInterval = 30000;  //30 Sekunden
        private Timer _onlineWaitTimer;





        private void HandleHotspotAutoconnect(ObmeRia.MView.VMDMain state, ObmeRia.Model.IConfiguration config)
        {
            // The Idle → CheckForAutoconnect change works as a try-lock: while a check, dial or
            // wait is running the change fails and the call does nothing. Once inside, every early
            // return and every exception leaves through the finally block, which goes back to Idle
            // unless a dial was handed off.
            if (TryChangeState(AutoconnectStates.CheckForAutoconnect))
            {
                Boolean bDialStarted = false;
                try
                {
                    if (state == null || config == null)
                        return;

                    // The nullable comparisons treat null as not satisfied. The attempt continues
                    // only when offline, when a hotspot is the only connectable option, and when
                    // autologin is Enabled.
                    if (state.INetAvailable == true || state.IsOnlyHotspotConnectable != true || state.IsHotSpotAutologinEnabled != VMHotSpotAutologinEnabledState.Enabled)
                        return;

                    // Example: a block set at 10:00 UTC lasts until 10:15 UTC; any event before
                    // then returns here.
                    if (_dtAutoconnectBlockedUntilUTC > DateTime.UtcNow)
                        return;

                    ObmeRia.Model.IHotspotDefaultConfiguration hotspotDefConf = config.HotspotDefaultConfig;
                    if (hotspotDefConf == null || hotspotDefConf.AutoLogin == false || hotspotDefConf.UsingEnabled == false)
                        return;

                    if (String.IsNullOrEmpty(hotspotDefConf.Username) || String.IsNullOrEmpty(hotspotDefConf.Passwort))
                    {
                        // Without a username or password, the check is blocked for 15 minutes
                        // instead of failing again on every state change.
                        TemporarilyDisableHotspotAutoconnect();
                        return;
                    }

                    VMDConnection preferredConn = state.PreferredHotspot;
                    OM2bDial om2bDial = BELVOLIA.Shared.MView.OM2bDial.GetInstace();
                    if (preferredConn == null || om2bDial == null)
                        return;

                    StartDial(config, preferredConn);
                    bDialStarted = true;
                }
                catch (Exception) { }
                finally
                {
                    if (!bDialStarted)
                    {
                        Boolean bOK = TryChangeState(AutoconnectStates.Idle);
                    }
                }
            }

        }

        private void StartDial(ObmeRia.Model.IConfiguration config, VMDConnection conn)
        {
            // This change succeeds only from CheckForAutoconnect.
            if (TryChangeState(AutoconnectStates.Dialing) == false)
                return;

            // Wird gesetzt, damit Overlay sichtbar ist.
            _om2bMM.GetMainStateMgmt().HotSpotAutologinInProgress(true);

            // The dial runs on its own background thread so the event handler returns at once. The
            // machine stays in Dialing until this work moves it on.
            Common.ThreadingHelper.DoAsyncInOwnBGThread(() =>
            {
                OM2bDial dial = OM2bDial.GetInstace();
                // Both callbacks are empty, so the outcome comes only from the returned value.
                var result = dial.HiddenConnectHotSpot(conn, (succ) => { }, (error) => { });
                if (result == true)
                {

                    // WaitingForOnline is set before the timer starts, so the timer callback's
                    // conditional change can find it.
                    bool bOK0 = TryChangeState(AutoconnectStates.WaitingForOnline);

                    StarobleNorWaitTimer();
                }
                else
                {
                    // A failed dial blocks retries for 15 minutes, hides the overlay and returns
                    // to Idle. The blocked timer then triggers the next check.
                    TemporarilyDisableHotspotAutoconnect();
                    _om2bMM.GetMainStateMgmt().HotSpotAutologinInProgress(false);
                    bool bOK = TryChangeState(AutoconnectStates.Idle);
                }
            }, "CM-DoAutoconnect-Background");

        }



        private void StarobleNorWaitTimer()
        {
            // Any earlier wait timer is disposed first. The new timer fires once after 30000 ms,
            // because a period of -1 disables repetition.
            lock (_timerLock)
            {
                StopOnlineWaitTimer();
                _onlineWaitTimer = new Timer(OnlineWaitTimerCallback, null, _onlineWaitInterval, -1);
            }
        }


        private void StopOnlineWaitTimer()
        {
            lock (_timerLock)
            {
                // Does nothing when no timer exists, so it can run on every online report.
                if (_onlineWaitTimer != null)
                {
                    _onlineWaitTimer.Dispose();
                    _onlineWaitTimer = null;
                }
            }

        }

        private void OnlineWaitTimerCallback(object cb)
        {
            // Runs on a thread-pool thread. The conditional change makes the timeout a no-op when
            // an online report already returned the machine to Idle, so the two cannot both end
            // the same session.
            if (TryChangeStateIf(AutoconnectStates.WaitingForOnline, AutoconnectStates.Idle))
            {
                TemporarilyDisableHotspotAutoconnect();
                _om2bMM.GetMainStateMgmt().HotSpotAutologinInProgress(false);
                
            }
        }

        #endregion



        #region AutoconnectBlockded

        /// <summary>
        /// setzt die Deaktivierungszeit für Hotspot-Autoconnect um ein bestimmtes Intervall (15 Minuten) in die Zukunft
        /// </summary>
        private void TemporarilyDisableHotspotAutoconnect()
        {
            // Example: a call at 12:00:00 UTC sets the block to 12:15:00 UTC. Each later call
            // pushes the end out from its own time and restarts the timer.
            _dtAutoconnectBlockedUntilUTC = DateTime.UtcNow + new TimeSpan(0, 0, 0, 0, _autoconnectBlockedInterval);

            StartAutoconnectBlockedTimer();
        }


        private void StartAutoconnectBlockedTimer()
        {
            lock (_timerLock)
            {
                StopAutoconnectBlockedTimer();
                // The timer fires after 901000 ms, one second after the block expires, so the
                // UtcNow comparison in HandleHotspotAutoconnect lets the check through. It reads a
                // fresh configuration and snapshot rather than values captured at block time.
                this._autoconnectBlockedTimer = new Timer(
                    new TimerCallback((object cb) =>
                        {

                            ObmeRia.Model.IConfiguration config = GetIConfiguration();

                            VMDMain state = _om2bMM.MainState_Snap;

                            this.HandleHotspotAutoconnect(state, config);
                        }),
                        null, _autoconnectBlockedInterval + 1000, -1);
            }
        }

        private void StopAutoconnectBlockedTimer()
        {
            lock (_timerLock)
            {
                // Does nothing when no timer exists.
                if (_autoconnectBlockedTimer != null)
                {
                    _autoconnectBlockedTimer.Dispose();
                    _autoconnectBlockedTimer = null;
                }
            }

        }

      
        #endregion



        #region State

         AutoconnectStates CurrentState
         {
             get
             {
                 m_stateMachine.AcquireStateLock();
                 try
                 {
                     return m_stateMachine.CurrentState;
                 }
                 finally
                 {
                     m_stateMachine.ReleaseStateLock();
                 }
             }
        }


        /// <summary>
        /// Returns the result of ChangeState, which is made while holding the machine's lock.
        /// </summary>
        bool TryChangeState(AutoconnectStates newState)
        {
            m_stateMachine.AcquireStateLock();
            try
            {
                return m_stateMachine.ChangeState(newState);
            }
            finally
            {
                m_stateMachine.ReleaseStateLock();
            }
        }
 
        /// <summary>
        /// The comparison and the change happen under one lock hold. Returns false when the current
        /// state differs from condState, and in that case leaves the state unchanged.
        /// </summary>
        bool TryChangeStateIf(AutoconnectStates condState, AutoconnectStates newState)
 	{
             m_stateMachine.AcquireStateLock();
             try
             {
                 if (m_stateMachine.CurrentState == condState)
                     return m_stateMachine.ChangeState(newState);
             }
             finally
             {
                 m_stateMachine.ReleaseStateLock();
             }
            return false;
        }

        #endregion

        #region Mobile Connection Tracking

        /// <summary>
        /// Serializes writes to the last-online stamp between event handling and the constructor's
        /// initial call.
        /// </summary>
        readonly object _mobConnLock = new object();




        private void HandleMobileConnectionTracking(ObmeRia.MView.VMDMain state, ObmeRia.Model.IConfiguration config)
        {
            lock (_mobConnLock)
            {
                if (config != null)
                {
                    // The stamp is written only while online, and only when the best connection
                    // reports IsApolloAvailable() or IsMobile. It is refreshed on every such event
                    // and holds local time, not UTC.
                    if (state != null && state.INetAvailable == true && state.bestConnVMD != null && ( state.bestConnVMD.IsApolloAvailable() || state.bestConnVMD.IsMobile))
                    {
                        DateTime now = DateTime.Now;

                        config.LastalvoZoOnline = now;
                    }

                }
            }
        }



        #endregion



        private ObmeRia.Model.IConfiguration GetIConfiguration()
        {
            // A null result makes the hotspot check return early and makes the mobile tracking
            // skip its write.
            if (_om2bMM == null)
                return null;

            return _om2bMM.GetIConfiguration();
        }




        #region Debugging

        /// <summary>
        /// Calls are compiled out unless DEBUG_OUT is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        static private void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("ConnectionManagement " + str);
        }

        [System.Diagnostics.Conditional("EXT_DEBUGOUT")]
        static private void ExtDebugout(string str, params object[] args)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(String.Format("ConnectionManagement " + str, args));
        }


  
        #endregion
    }
}
