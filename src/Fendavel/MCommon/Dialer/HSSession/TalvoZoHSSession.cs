/*
 * Runs a hotspot login session as a state machine that reports each transition through a
 * caller-supplied callback. Connect picks a provider from the hotspot authentication type, starts
 * authentication, and for authenticated hotspots starts a background thread that calls TimerAction
 * on a changing interval. TimerAction moves the state from AUTHENTICATE through AUTHSAMSECURE to
 * AUTHENTICATED. Provider events (OnProviderEvent) move it on to CONNECTED or DISCONNECTED.
 * Internet availability reported through SignalInetAvailability feeds a countdown that can tear
 * the session down. Hangup and BreakRequest stop the provider and set the terminate event that
 * ends the background thread; the define keeps the Conditional Trace calls in this file.
 */
#define TRACE_ON

using System;
using System.Threading;
using System.Net;
using System.Diagnostics;


using System.Collections.Generic;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
 
namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// main class
    /// manages the connection and constitutes simple interface
    /// </summary>
    internal class TalvoZoHSSession : WLanProvider.IProviderEvents, IWisprSession, IDialerSession
    {
        /// <summary>
        /// Set by IDialerSession.Attach; when null, hangup, alive-error and alive-message
        /// notifications are skipped.
        /// </summary>
        private IDialerSessionCallback _dialerSessionCB;
        /// <summary>
        /// When true, TimerAction goes from AUTHENTICATED straight to CONNECTED without starting
        /// session management; set externally or by a LOGINFinished event whose lParam is 1.
        /// </summary>
        private volatile bool _isOnlineWithoutWISPr;
        
        /// <summary>
        /// Receives every state change and internal-information message, always with the stored
        /// m_hConnection handle rather than the handle passed to the signalling method.
        /// </summary>
        TalvoZoHS_CBFUNC_T M_lpCbFunc;
        WLanProvider     m_pcProvider;
        /// <summary>
        /// Countdown in timer steps before the next availability check; Connect sets it to 4 and
        /// TimerAction resets it to iOnlineCheckIntervalTrigger whenever it reaches zero or goes
        /// below zero.
        /// </summary>
        int              m_iConnectedTimerCount;
        nint        m_hConnection = 0;
        
        /// <summary>
        /// Current session state, read by TimerAction and the provider event handler from the alive
        /// thread and by Hangup from the caller's thread.
        /// </summary>
        WLANCONNSTATE m_eConnState = WLANCONNSTATE.DISCONNECTED;

		/// <summary>
		/// Error of the most recent signalled transition; TimerAction stops advancing the
		/// AUTHENTICATE and AUTHSAMSECURE states while this holds anything other than NONE.
		/// </summary>
		WLANERRES m_lLastError;
		/// <summary>
		/// Extended error text and network status captured from the provider after a failed
		/// authentication step, returned by GetLastErrorExtInfo.
		/// </summary>
		string    m_strExtError;
		WebExceptionStatus m_lExtError;
		/// <summary>
		/// Credentials handed to the provider by TimerAction's DoAuthenticate call; Connect
		/// requires both to be non-empty when the provider needs authentication.
		/// </summary>
		String m_secstrWebUser;
		String m_secstrWebPassword;

        bool _StartTMobVPN;

        // Members
        // ThreadDesire
        private ManualResetEvent _heventTerminateThread;

        const int iOnlineCheckIntervalTrigger = 10; // seconds until a check occurs
		/// <summary>
		/// Snapshot of the values last traced by TimerAction, so the diagnostic line is written
		/// only when one of them has changed.
		/// </summary>
		bool last_IsINetAvail;
		WLANCONNSTATE last_m_eConnState;
		int last_iTimerIntervall;
		int last_m_iConnectedTimerCount;

		/// <summary>
		/// Static, so shared by every session instance: TimerAction runs its state switch only
		/// while this is false.
		/// </summary>
		static bool bSem = false;
		static WLANCONNSTATE eOldCState = WLANCONNSTATE.DISCONNECTED;

        /// <summary>
        /// Optional external cancel event; AliveThread waits on it next to the terminate event, and
        /// providers created by SelectProvider receive it too.
        /// </summary>
        ManualResetEvent m_hUserBreakEvent = null;

        /// <summary>
        /// Last availability value reported through SignalInetAvailability; it starts false, so
        /// until a true report arrives TimerAction treats the network as unavailable.
        /// </summary>
        private volatile bool _IsINetAvail;

        /// <summary>
        /// we know from outside if it is already online
        /// </summary>
        public void SeobleNorProcessing(bool isOnlineWithoutWISPr)
        {
            // Only stores the flag; it takes effect the next time TimerAction handles the
            // AUTHSAMSECURE state.
            this._isOnlineWithoutWISPr = isOnlineWithoutWISPr;
        }

        /// <summary>
        /// Records the error, moves to the new state and forwards it to the callback. While the
        /// current state is DISCONNECTING, the state and error are still updated but the callback
        /// is not invoked. That is why Hangup sets DISCONNECTED directly before signalling it.
        /// </summary>
        private void SignalConnectionEvent(nint hConnection, WLANCONNSTATE eState, WLANERRES lWLanError)
        {

            Trace(String.Format(">>SignalConnectionEvent({0}, {1}, {2}) ", hConnection, eState, lWLanError)); ;

			m_lLastError  = lWLanError;
			// Checked before the assignment below, so only the first transition out of
			// DISCONNECTING is silent; the transition after it reaches the callback again.
			if(m_eConnState == WLANCONNSTATE.DISCONNECTING)
			{
				m_eConnState = eState;
				return;
			}

			m_eConnState = eState;
            if (M_lpCbFunc != null)
            {
                M_lpCbFunc(m_hConnection, MSG_WLANCB.WLANCONNEVENT, (int)eState, lWLanError);
            }

            Trace(String.Format("<<SignalConnectionEvent ")); ;
        }

        /// <summary>
        /// Forwards a text message (a redirect URL or a page message) to the callback under the
        /// given level, without touching the state.
        /// </summary>
        private void SignalConnectionInternalInformation(CONNINTERNAL_LEVEL lLevel, string pszText)
        {
            Trace(string.Format(">>SignalConnectionProgress({0}, {1}) ", lLevel, pszText)); ;
            if (M_lpCbFunc != null)
            {
                M_lpCbFunc(m_hConnection, MSG_WLANCB.WLANCONNINTERNAL, (int)lLevel, pszText);
            }
            Trace(String.Format("<<SignalConnectionProgress ")); ;
        }

        private WLANCONNSTATE GetState()
        {
			return m_eConnState;
        }

        public void SetStartTMobVPN(bool StartTMobVPN)
        {
            _StartTMobVPN = StartTMobVPN;
        }

        /// <summary>
        /// step 1) start connection
        /// </summary>
        public WLANERRES Connect(nint hConnection, TalvoZoHS_CBFUNC_T lpCbFunc, ManualResetEvent hUserBreakEvent, string strAPSsid,
			string psecstrWebUser , string psecstrWebPassword, WlanHotspotAuthentication HotspotAuth)
		{

            // Credentials are stored before STARTSERVICE is signalled, and the user break event is
            // stored before SelectProvider runs, because the new provider is given that event at
            // creation.
            WLANERRES lRet = WLANERRES.NONE;

            Trace(String.Format(">>Connect({0})", strAPSsid));
            

            // A fresh unsignalled terminate event per Connect; StartTimerThread checks it before
            // launching the alive thread, and Hangup or BreakRequest set it to end that thread.
            _heventTerminateThread = new ManualResetEvent(false);
            _heventTerminateThread.Reset();

            SetUserBreakEvent(hUserBreakEvent);


            m_hConnection = hConnection;
            // With the first TimerAction interval of 1, the count goes 4, 3, 2, 1, 0. The first
            // availability check therefore happens on the fourth TimerAction call.
            m_iConnectedTimerCount = 4;
            this.M_lpCbFunc = lpCbFunc;
            m_secstrWebUser = psecstrWebUser;
            m_secstrWebPassword = psecstrWebPassword;


            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.STARTSERVICE, WLANERRES.NONE);
            Trace(string.Format(String.Format(@"<>Connect ({0}) . ACTION3", m_eConnState)));

            // A null result means the authentication type matched none of the cases in
            // SelectProvider; that is reported below as PROVSESSHANDLERIDNOTSUPP under AUTHNOTIFY.
            m_pcProvider = SelectProvider(strAPSsid, HotspotAuth);

            if (m_pcProvider != null)
            {
                // Providers without authentication go straight to CONNECTED and no alive thread is
                // started; only authenticated ones continue to the credential check and the
                // timer-driven steps.
                if (m_pcProvider.WithAuthentication())
                {
                    Trace(string.Format(String.Format(@"<>Connect ({0}) . ACTION4", m_eConnState)));

                    lRet = WLANERRES.NONE;
                    bool bE = false;
                    // The password is checked first and the user name only if the password is
                    // present; either being empty yields LOGINDATAMISSING and no authentication
                    // attempt.
                    if (m_secstrWebPassword.Length == 0)
                    {
                        bE = true;
                    }

                    if (!bE && m_secstrWebUser.Length == 0)
                    {
                        bE = true;
                    }

                    if (bE)
                    {
                        lRet = WLANERRES.LOGINDATAMISSING;
			            eOldCState = m_eConnState;
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lRet);
                    }

                    if (lRet == WLANERRES.NONE)
                    {
                        // Go2Authenticate is the first provider step; on success the state is set
                        // to AUTHENTICATE with no error, so TimerAction's AUTHENTICATE case
                        // performs the actual DoAuthenticate.
                        lRet = m_pcProvider.Go2Authenticate();
                        if (lRet != WLANERRES.NONE)
                        {
							if( m_pcProvider != null )
							{
								m_strExtError = m_pcProvider.GetErrText(); 
								m_lExtError = m_pcProvider.GetErrorFromInternet();
								Trace(String.Format(" Go2Authenticate error m_lExtError:{0}, m_strExtError: {1} ", m_lExtError.ToString(), m_strExtError));
							}
							eOldCState = m_eConnState;
                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lRet);
                        }
                        else
                        {
                            if (m_pcProvider != null)
                            {
                                // A non-empty redirect URL from the provider is passed to the
                                // callback as PROVIDER-level internal information before the state
                                // change is signalled.
                                string stringName = m_pcProvider.GetRedirectURL2DoAuthenticate();
                                if (!String.IsNullOrEmpty(stringName))
                                {
                                    SignalConnectionInternalInformation(CONNINTERNAL_LEVEL.PROVIDER, stringName);
                                }
                            }
							eOldCState = m_eConnState;
                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, WLANERRES.NONE);

                            // The alive thread is started only on this success path, so failed or
                            // missing-credential connects leave no TimerAction running.
                            StartTimerThread();
                        }
                    }
                }
                else
                {
                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, WLANERRES.NONE);
                }
            }
            else
            {
                lRet = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
                eOldCState = m_eConnState;
                SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lRet);
            }


			// Overwrites whatever the signalled events stored, so the value returned by Connect is
			// also what GetLastErrorExtInfo reports afterwards.
			m_lLastError = lRet;

            Trace(String.Format("<<Connect ():{0}", lRet)); ;
            return lRet;
        }




        // Main thread:
        private bool AliveThread()
        {
            // ConnectionLevel is the interval in seconds between TimerAction calls; TimerAction
            // changes it by reference, to 1 for quick authentication steps, to 20 to slow down
            // after an error, and to 10 after the authenticated step.
            int ConnectionLevel = 1;

            try
            {

                // Index 0 is the terminate event and index 1 the optional user break event; the
                // WaitAny result below relies on this order.
                List<WaitHandle> cWaitObjectsArray = new List<WaitHandle>();
                cWaitObjectsArray.Add(_heventTerminateThread);
				if( m_hUserBreakEvent != null ) 
                // userbreak we need it because the hangup of session manger is to late (maybe)
                    cWaitObjectsArray.Add(m_hUserBreakEvent);

                // One TimerAction runs at once, before any waiting, so the first countdown step
                // happens as soon as the thread starts.
                TimerAction(m_hConnection, ref ConnectionLevel);
                DateTime datestart = System.DateTime.Now;
                TimeSpan uage = System.DateTime.Now - datestart;
                TimeSpan RemainTime = uage;

                // Each pass polls the terminate event for iOnlineCheckIntervalTrigger milliseconds
                // before working out the remaining wait.
                while (!_heventTerminateThread.WaitOne(iOnlineCheckIntervalTrigger, false)) // without alarms
                {
                    TimeSpan remTime = new TimeSpan(0, 0, ConnectionLevel);
                    int iRet = WaitHandle.WaitTimeout;

                    uage = System.DateTime.Now - datestart;

                    // When the elapsed time since the last TimerAction already covers the
                    // interval, the wait is skipped. Example: interval 1 s and 1.2 s elapsed means
                    // TimerAction runs at once; with 0.3 s elapsed it waits the remaining 0.7 s.
                    if (remTime <= uage)
                    {
                        iRet = WaitHandle.WaitTimeout;
                    }
                    else
                    {
                        RemainTime = remTime - uage;
                        // If the user break event has been cleared since the list was built, the
                        // list is rebuilt with only the terminate event so WaitAny is not given
                        // the stale handle.
                        if( m_hUserBreakEvent == null && cWaitObjectsArray.Count > 1 ) 
                        {
                            cWaitObjectsArray.Clear();
                            cWaitObjectsArray.Add(_heventTerminateThread);
                        }
                        // Returns WaitTimeout when the remaining time passes without a signal,
                        // otherwise the index of the signalled event.
                        iRet = WaitHandle.WaitAny(cWaitObjectsArray.ToArray(), RemainTime, false);
                        uage += RemainTime;
                    }
                    // After a timeout the interval clock restarts before TimerAction, so the next
                    // wait is measured from this call.
                    if (WaitHandle.WaitTimeout == iRet) // timed out, after period of waiting cycle
                    {
                        TimeSpan uage1 = System.DateTime.Now - datestart;
                        datestart = System.DateTime.Now;
                        TimerAction(m_hConnection, ref ConnectionLevel);
                    }
                    else if (0 == iRet) // _heventTerminateThread.WaitOne()
                    {
                        // Terminate was set by Hangup, BreakRequest or a user break, so the loop
                        // ends.
                        break;
                    }
                    else if (1 == iRet) // userbreak
                    {
                        // A user break also sets the terminate event, so StartTimerThread sees the
                        // session as stopped.
                        _heventTerminateThread.Set();
                        break;
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // ResetAbort keeps an abort from being rethrown; any other exception also ends the
                // thread silently, and the method returns true in every case.
                Thread.ResetAbort();
            }
            catch (System.Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Thread to do the online check
        /// </summary>
        private void StartTimerThread()
        {
            // Launches AliveThread as a background thread named "_Alv" unless the terminate event
            // is already set, so a session stopped before this point starts no thread. Exceptions
            // during the check or the start are swallowed.
            Trace("start StartAlive ");


            try
            {

                if (!_heventTerminateThread.WaitOne(iOnlineCheckIntervalTrigger, false))
                {
                    var thread = new Thread(() => AliveThread()) { Name = @"_Alv", IsBackground = true };
                    thread.Start();
                }
                else
                    Trace("<<StartAlive already running");
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// Logs out through the provider only when the state is CONNECTED; in any other state it
        /// signals DISCONNECTING, which silences the callback for further transitions until the
        /// state leaves DISCONNECTING.
        /// </summary>
        public WLANERRES Hangup(nint hConnection)
        {
            var lRet = WLANERRES.NONE;

            Trace(String.Format(">>Hangup ({0})", hConnection));

            if ( m_pcProvider != null && WLANCONNSTATE.CONNECTED == GetState() )
            {
                lRet = m_pcProvider.Logout();
            }
            else
            {
                // After this, provider events that arrive while hanging up change the state
                // without notifying the callback.
                SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTING, WLANERRES.NONE);
            }


            if ( m_pcProvider != null )
            {
                if (m_pcProvider != null)
                {
                    // The provider's alive ticker is stopped and any running request interrupted
                    // whether or not a logout was made.
                    m_pcProvider.StopAliveTicker();
                    m_pcProvider.Break();
                }
            }

            // A provider reporting NOTCONNECTED on logout is treated as a successful hangup.
            if (lRet == WLANERRES.NOTCONNECTED)
            {
                lRet = WLANERRES.NONE;
            }

			// Setting DISCONNECTED directly first lets the following signal reach the callback
			// even when the state was DISCONNECTING.
			m_eConnState = WLANCONNSTATE.DISCONNECTED;
            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.NONE);


            if (_heventTerminateThread != null)
            {
                // Ends AliveThread at its next wait; a null check is needed because the event
                // exists only after Connect.
                _heventTerminateThread.Set();
            }


            if (_dialerSessionCB != null)
            {
                // The dialer callback is told last, after the state callback has already received
                // DISCONNECTED.
                _dialerSessionCB.OnDialerHangup();
            }

            Trace(string.Format("<<Hangup ():{0} ", lRet));
            return lRet;
        }

        /// <summary>
        /// Interrupts the provider and stops the alive thread without changing the state or
        /// notifying either callback, unlike Hangup.
        /// </summary>
        public WLANERRES BreakRequest()
        {
            if (m_pcProvider != null)
            {
                m_pcProvider.Break();
            }

            if (_heventTerminateThread != null)
            {
                _heventTerminateThread.Set();
            }


            return WLANERRES.NONE;
        }


        /// <summary>
        /// Handles events raised by the provider and turns them into state transitions; wParam
        /// carries a WLANERRES code and lParam a value whose type depends on the event.
        /// </summary>
        void WLanProvider.IProviderEvents.OnProviderEvent(WLanProvider.ENAVEVENTS eEvent, long wParam, object lParam)
        {
            HttpFile pHF;

            switch (eEvent)
            {
                case WLanProvider.ENAVEVENTS.HttpRedirection:
                    Trace("<>ENAVEVENTS.HttpRedirection");
                    break;
                case WLanProvider.ENAVEVENTS.ServerNameResolved:
                    Trace("<>ENAVEVENTS.ServerNameResolved");
                    break;
                case WLanProvider.ENAVEVENTS.LOGINNotFound:
                    Trace(String.Format(@">>ENAVEVENTS.LOGINNotFound, signal WLANCONNSTATE.AUTHENTICATE ({0})", wParam));
                    // LOGINNotFound returns the session to AUTHENTICATE with the provider's error
                    // code, which stops TimerAction's AUTHENTICATE case from retrying when it is
                    // not NONE.
                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, (WLANERRES)wParam);
                    break;

                case WLanProvider.ENAVEVENTS.LOGINFinished:
                    Trace(String.Format(@">>ENAVEVENTS.LOGINFinished, signal WLANCONNSTATE.AUTHENTICATE prematurely_Online: {0})", lParam));
                    // lParam must be a boxed long here; the value 1 marks the session as online
                    // without session management.
                    long bForcedOnline = (long)lParam;
                    _isOnlineWithoutWISPr = (bForcedOnline == 1);
                    Trace(String.Format(@">>ENAVEVENTS.LOGINFinished signal WLANCONNSTATE.AUTHSAMSECURE ({0})", wParam));
                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, (WLANERRES)wParam);
                    Trace(String.Format("<<ENAVEVENTS.LOGINFinished "));
                    break;

                case WLanProvider.ENAVEVENTS.ProviderSessManagResult:
                    // The first session-management result after AUTHENTICATED promotes the session
                    // to CONNECTED, carrying either NONE or the error from the result or from
                    // ProcessSessManagOK.
                    if (WLANCONNSTATE.AUTHENTICATED == GetState())
                    {
                        if (wParam == (int)WLANERRES.NONE)
                        {
                            if (this.m_pcProvider != null)
                            {
                                // A successful result still has to pass the provider's own check;
                                // its error, if any, replaces wParam and so flows into the checks
                                // below.
                                WLANERRES rr = m_pcProvider.ProcessSessManagOK();
                                if (rr != WLANERRES.NONE)
                                {
                                    Trace("ERR SessManagResult ProcessSessManagOK() error: " + rr);
                                    wParam = (int)rr;
                                }
                            }
                            else
                            {
                                Trace("ERR SessManagResult but provider unknown");
                            }
                        }

                        Trace(String.Format(" _ProviderSessManagResult signal WLANCONNSTATE.CONNECTED ({0})", wParam));
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, (WLANERRES)wParam);


                    }

                    // Runs right after the block above, so an error on the first result produces
                    // CONNECTED and then DISCONNECTED in the same event. An error on a later
                    // result disconnects an established session, after the dialer callback is told
                    // through OnSessionAliveError.
                    if (WLANCONNSTATE.CONNECTED == GetState() && (WLANERRES)wParam != WLANERRES.NONE)
                    {
                        Trace(String.Format("*** _ProviderSessManagResult error signal WLANCONNSTATE.DISCONNECTED ({0}), {1}",
                            ((int)WLANERRES.UNEXP_NET_ERR == wParam) ? lParam : wParam, lParam.ToString()));
                        if (_dialerSessionCB != null)
                        {
                            _dialerSessionCB.OnSessionAliveError((int)wParam);
                        }
                       SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, (WLANERRES)wParam);
                    }

                    // A result that leaves the session CONNECTED counts as a keep-alive and is
                    // forwarded to the dialer callback.
                    if (WLANCONNSTATE.CONNECTED == GetState() && _dialerSessionCB != null)
                    {
                        _dialerSessionCB.OnSessionAliveMessage();
                    }
                    Trace("<<ENAVEVENTS.ProviderSessManagResult ");
                    break;

                case WLanProvider.ENAVEVENTS.ProgressText:
                    {
                        // massage from redirect
                        string pszText = (string)lParam;
                        // lParam is cast to string and passed on as HTML-level internal
                        // information.
                        SignalConnectionInternalInformation(CONNINTERNAL_LEVEL.HTML, pszText);
                        Trace(String.Format("<<ENAVEVENTS.ProgressText({0})", pszText));

                        break;
                    }

                case WLanProvider.ENAVEVENTS.PreRequest:
                    // Pre- and post-request events only trace the request address and completion
                    // flag when lParam is an HttpFile.
                    pHF = (HttpFile)lParam;
                    if( pHF != null )
                        Trace(String.Format("<>ENAVEVENTS.PreRequest ({0}[{1}])", pHF.Address.ToString(), pHF.IsFinished.ToString()));
                    break;

                case WLanProvider.ENAVEVENTS.PostRequest:
                    pHF = (HttpFile)lParam;
                    if (pHF != null)
                        Trace(String.Format("<>ENAVEVENTS.PostRequest ({0}[{1}])", pHF.Address.ToString(), pHF.IsFinished.ToString()));
                    break;

                // handled by this main session!!
                case WLanProvider.ENAVEVENTS.ProviderTimerEvent:
                    Trace( String.Format( "<>ENAVEVENTS.ProviderTimerEvent ({0}[{1}]),({2}[{3}])", wParam, wParam, lParam, lParam ));
                    // A non-null lParam marks a failed provider timer tick; the session is
                    // disconnected with wParam as the error, while a null lParam is only traced.
                    if (lParam != null)
                    {
                        Trace(String.Format("*** _ProviderTimerEvent error signal WLANCONNSTATE.DISCONNECTED ({0})", wParam));
                        WLANERRES lResp = (WLANERRES)wParam;
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, lResp);
                    }
                    break;
            }


        }

        /// <summary>
        /// Returns the last error as an int, and through the out parameters the network status and
        /// text captured from the provider's most recent failed authentication step.
        /// </summary>
        public long GetLastErrorExtInfo(out WebExceptionStatus plExtrror, out string pszBuffer)
        {
            plExtrror = m_lExtError;
            pszBuffer = m_strExtError;
    		Trace(String.Format("<<  GetLastErrorExtInfo m_lLastError:{0}, dwTalvoZoError: {1}, strTalvoZoError: {2} ", m_lLastError.ToString(), m_lExtError.ToString(), m_strExtError));

            return (int)m_lLastError;
        }




        /// <summary>
        /// Called by AliveThread once per interval. It first runs the availability countdown, then
        /// advances the authentication state machine by at most one step, and sets the next
        /// interval through iTimerIntervall. lRet is never changed, so the result is always NONE.
        /// </summary>
        private WLANERRES TimerAction(nint m_hConnection, ref int iTimerIntervall)
        {
            // Tracing only on change keeps the one-second authentication ticks from flooding the
            // output.
            if (last_IsINetAvail != _IsINetAvail || last_m_eConnState != m_eConnState || last_iTimerIntervall != iTimerIntervall || last_m_iConnectedTimerCount != m_iConnectedTimerCount)
            {
                Trace(String.Format("TEST TimerAction _IsINetAvail:{0}, m_eConnState:{1}, iTimerIntervall:{2}, m_iConnectedTimerCount:{3}", _IsINetAvail.ToString(), m_eConnState.ToString(), iTimerIntervall.ToString(), m_iConnectedTimerCount.ToString()));
                last_IsINetAvail = _IsINetAvail;
                last_m_eConnState = m_eConnState;
                last_iTimerIntervall = iTimerIntervall;
                last_m_iConnectedTimerCount = m_iConnectedTimerCount;
            }

            WLANERRES lRet = WLANERRES.NONE;

            // A positive count drops by the interval when the interval is smaller, otherwise by
            // one. Example: count 10 with interval 20 becomes 9, while count 4 with interval 1
            // becomes 3.
            if (m_iConnectedTimerCount > 0)
            {
                if (iTimerIntervall < m_iConnectedTimerCount)
                {
                    m_iConnectedTimerCount -= iTimerIntervall;
                }
                else
                {
                    m_iConnectedTimerCount--;
                }
            }
            else if (m_iConnectedTimerCount < 0)
            {
                // A negative count is brought back to a full period instead of triggering a check.
                m_iConnectedTimerCount = iOnlineCheckIntervalTrigger;
            }

            // Reaching zero both restarts the countdown and triggers the availability check.
            if (m_iConnectedTimerCount == 0)
            {
                m_iConnectedTimerCount = iOnlineCheckIntervalTrigger;
                // An unavailable network during any state except DISCONNECTED or DISCONNECTING
                // ends the session with UNEXP_NET_ERR, including while authentication is still
                // under way.
                if (!_IsINetAvail && m_eConnState != WLANCONNSTATE.DISCONNECTED
                    && m_eConnState != WLANCONNSTATE.DISCONNECTING
                    )
                {
                    Trace(String.Format("TEST is session alive ?? _IsINetAvail:{0}, m_eConnState:{1} ", _IsINetAvail.ToString(), m_eConnState.ToString()));
                    if (_dialerSessionCB != null)
                    {
                        _dialerSessionCB.OnSessionAliveError(1024); // "TalvoZoHSAPI.cs doesn't know the internal WLANERRES, MagicValues must be enough"
                    }
                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.UNEXP_NET_ERR);
                }
            }


            // logic come here only after timeout
            if (lRet == WLANERRES.NONE)
            {
                // The switch runs only while the static flag is clear, and the flag is cleared
                // again after the block.
                if (!bSem)
                {
                    bSem = true;
                    switch (m_eConnState)
                    {
                        case WLANCONNSTATE.AUTHENTICATE:
                            // A recorded error leaves the session parked in AUTHENTICATE and slows
                            // the timer to 20 seconds, so no further authentication attempt is
                            // made.
                            if (!ISWLANERROR(m_lLastError))
                            {
                                // Set before the attempt so a successful step is followed by a
                                // one-second tick that handles AUTHSAMSECURE.
                                iTimerIntervall = 1; // only for Direct Authenticate use
                                WLANERRES lInnerRet;
                                if (m_pcProvider == null)
                                {
                                    lInnerRet = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
                                    eOldCState = m_eConnState;
                                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lInnerRet);
                                    iTimerIntervall = 20; // stop timer and enable dialog to pop-up
                                }
                                else
                                {
                                    Trace(string.Format(String.Format(@"<>TimerAction ({0}) . ACTION5", m_eConnState)));
                                    // The credentials stored by Connect are sent here; the two
                                    // null arguments are passed through to the provider as they
                                    // stand.
                                    lInnerRet = m_pcProvider.DoAuthenticate(null, null, m_secstrWebUser, m_secstrWebPassword);
                                    if (lInnerRet != WLANERRES.NONE)
                                    {
                                        if (m_pcProvider != null)
                                        {
                                            // A non-zero authentication error from the provider is
                                            // kept with its text; otherwise the provider's general
                                            // error text and network status are used.
                                            m_lExtError = (WebExceptionStatus)m_pcProvider.GetAuthenticateError(out m_strExtError);
                                            if (m_lExtError != 0)
                                            {
                                                Trace(String.Format(" TA SAM Error: ({0})<{1}>", m_lExtError, m_strExtError));
                                            }
                                            else
                                            {
                                                m_strExtError = m_pcProvider.GetErrText();
                                                m_lExtError = m_pcProvider.GetErrorFromInternet();
                                                Trace(String.Format(" TA other Error: ({0}) <{1}>", m_lExtError, m_strExtError));
                                            }
                                        }

                                        eOldCState = m_eConnState;
                                        // A network error sends the state back to AUTHENTICATE
                                        // with the error; any other error is recorded under
                                        // AUTHSAMSECURE. In both cases the error then blocks the
                                        // next step.
                                        if (lInnerRet == WLANERRES.UNEXP_NET_ERR)
                                        {
                                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lInnerRet);
                                        }
                                        else
                                        {
                                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, lInnerRet); // outages
                                        }
                                    }
                                    else
                                    {
                                        eOldCState = m_eConnState;
                                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, lInnerRet); // outages
                                    }
                                }
                                // Only AUTHSAMSECURE with no error keeps the one-second interval;
                                // every other outcome reaches the 20-second setting below.
                                if (WLANCONNSTATE.AUTHSAMSECURE == m_eConnState)
                                {
                                    if (m_lLastError == WLANERRES.NONE)
                                    {
                                        break;
                                    }
                                }
                                iTimerIntervall = 20; // stop timer and enable dialog to pop-up
                            }
                            else
                            {
                                Trace(String.Format("ERR c2 but error no processing"));
                                iTimerIntervall = 20; // stop timer and enable dialog to pop-up
                            }
                            break;

                        // Reached on the tick after a successful DoAuthenticate or after a
                        // LOGINFinished event; a recorded error makes this a no-op that keeps the
                        // current interval.
                        case WLANCONNSTATE.AUTHSAMSECURE:
                            {
                                // come from c3 timeout
                                if (ISWLANERROR(m_lLastError))
                                {
                                    break;
                                }
                                WLANERRES lInnerRet;
                                if (m_pcProvider == null)
                                {
                                    Trace("ERR t2 but provider unknown");
                                    lInnerRet = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
                                    eOldCState = m_eConnState;
                                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lInnerRet);
                                    iTimerIntervall = 20; // stop timer and enable dialog to pop-up
                                }
                                else
                                {
                                    Trace(string.Format(String.Format(@"<>TimerAction ({0}) . ACTION6", m_eConnState)));

                                    // On failure the state returns to AUTHENTICATE carrying the
                                    // error, which stops the AUTHENTICATE case from retrying.
                                    lInnerRet = m_pcProvider.ProcessAuthenticateOK(); // we expected a forward and false the same time?? 
                                    if (lInnerRet != WLANERRES.NONE)
                                    {
                                        if (m_pcProvider != null)
                                        {
                                            m_lExtError = (WebExceptionStatus)m_pcProvider.GetAuthenticateError(out m_strExtError);
                                            m_strExtError = m_pcProvider.GetErrText();
                                            m_lExtError = m_pcProvider.GetErrorFromInternet();
                                        }

                                        eOldCState = m_eConnState;
                                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lInnerRet); // proxy
                                    }
                                    else
                                    {
                                        eOldCState = m_eConnState;
                                        Trace(string.Format(String.Format(@"<>TimerAction ({0}) . ACTION7", m_eConnState)));

                                        if (this.m_pcProvider != null)
                                        {
                                            // AUTHENTICATED is signalled before session management
                                            // starts, so the provider event handler sees
                                            // AUTHENTICATED when the first session-management
                                            // result arrives.
                                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATED, lInnerRet);
                                            
                                            // When online without session management, the session
                                            // becomes CONNECTED here and the break skips the
                                            // interval update, leaving the previous interval in
                                            // place.
                                            if (_isOnlineWithoutWISPr)
                                            {
                                                SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, lInnerRet);
                                                break;
                                            }
                                            else
                                            {
                                                // A failed start still moves to CONNECTED but with
                                                // the error. On success, CONNECTED comes later
                                                // through the ProviderSessManagResult event.
                                                lInnerRet = m_pcProvider.StartSessionManagement();
                                                if( lInnerRet != WLANERRES.NONE )
                                                {
                                                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, lInnerRet); // notfound
                                                }
                                            }
                                        }
                                        else
                                        {
                                            lInnerRet = WLANERRES.USERBREAK;

                                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATED, lInnerRet); // notfound
                                        }

                                    }
                                    // After the authenticated step, ticks fall back to the regular
                                    // check interval.
                                    iTimerIntervall = iOnlineCheckIntervalTrigger;
                                }
                                break;
                            }
                        // AUTHENTICATED waits for the asynchronous session-management result, so
                        // the timer only keeps the regular interval; other states do nothing here.
                        case WLANCONNSTATE.AUTHENTICATED:
                            // we are bothered with asynchronicity?
                            iTimerIntervall = iOnlineCheckIntervalTrigger;
                            break;
                        default:
                            break;
                    }
                }
                // Cleared whether or not this call ran the switch.
                bSem = false;
            }

            return (lRet);
        }


        /// <summary>
        /// checks signatures and select a matching wlan provider for authentification
        /// </summary>
        private WLanProvider SelectProvider(string strAPSsid, WlanHotspotAuthentication hotspotAuth)
        {

            // Builds a new provider for the hotspot authentication type. Open and basic
            // authentication get the manual provider, and both WISPr versions get the WISPr
            // provider with fixed login and logoff endpoints and the value 30 passed through as
            // given. Any other type returns null. The caller's old provider reference is dropped
            // first, so a failed selection also leaves m_pcProvider null once Connect assigns the
            // result.
            WLanProvider lProvider = null;

            Trace(string.Format(">>SelectProvider ({0},{1})", strAPSsid, hotspotAuth.ToString()));

            if (m_pcProvider != null)
            {
                m_pcProvider = null;
            }

            switch (hotspotAuth)
            {
                case WlanHotspotAuthentication.Open:
                case WlanHotspotAuthentication.BasicAuthentication:
                    lProvider = new WPTMobManual(this, hotspotAuth);
                    if (lProvider != null)
                    {
                        // The user break event must already be stored, which Connect ensures by
                        // calling SetUserBreakEvent before SelectProvider.
                        lProvider.SetUserBreakEvent(m_hUserBreakEvent);
                    }
                    break;

                case WlanHotspotAuthentication.Wisprv1:
                case WlanHotspotAuthentication.Wisprv2:

                    String logon = "https://hotspot.talvozo.net/wisp/gis_login.do";
                    String logoff = "https://hotspot.talvozo.net/wisp/gis_logoff.do";

                    lProvider = new WPTalvoZoWISPr(this, hotspotAuth, logon, logoff, 30);
                    if (lProvider != null)
                    {
                        lProvider.SetUserBreakEvent(m_hUserBreakEvent);
                    }
                    break;
            }


            Trace(String.Format("<<SelectProvider ", ""));
            return lProvider;
        }


        /// <summary>
        /// Stores the external break event for AliveThread and for the provider created afterwards;
        /// null is allowed and means only the terminate event is waited on.
        /// </summary>
        private void SetUserBreakEvent(ManualResetEvent hUserBreakEvent)
        {
            m_hUserBreakEvent = hUserBreakEvent;
        }


        /// <summary>
        /// Treats every value other than NONE as an error; TimerAction uses it to stop advancing
        /// states once a failure has been recorded.
        /// </summary>
        public bool ISWLANERROR(WLANERRES ert)
        {
            bool erslt = false;
            if (ert != WLANERRES.NONE)
            {
                erslt = true;
            }
            return erslt;
        }

        /// <summary>
        /// Calls to this method are compiled only where TRACE_ON is defined, which the define at
        /// the top of this file provides.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-TSess: " + str);
        }


        #region IDialerSession Member

        /// <summary>
        /// Identifies this session to the dialer engine as the hotspot engine type.
        /// </summary>
        DialerEngineType IDialerSession.Type
        {
            get { return DialerEngineType.TalvoZoHS; }
        }

        /// <summary>
        /// Replaces any earlier callback; a later Attach call redirects all further dialer
        /// notifications.
        /// </summary>
        void IDialerSession.Attach(IDialerSessionCallback callback)
        {
            _dialerSessionCB = callback;
        }

        /// <summary>
        /// Only a change from available to unavailable acts at once, disconnecting a session that
        /// is not already DISCONNECTED or DISCONNECTING. Because the stored value starts false, a
        /// first false report only traces "still offline". Repeated true reports only trace, and
        /// every report is stored for TimerAction's countdown check.
        /// </summary>
        void IDialerSession.SignalInetAvailability(bool iNetAvail)
        {
            if (!iNetAvail)
            {
                if (_IsINetAvail != iNetAvail)
                {
                    Trace(String.Format("<<SignalInetAvailability CHANGE  {0}, st:{1}", iNetAvail.ToString(), m_eConnState.ToString()));

                    if (!iNetAvail && m_eConnState != WLANCONNSTATE.DISCONNECTED
                        && m_eConnState != WLANCONNSTATE.DISCONNECTING
                        )
                    {
                        if (_dialerSessionCB != null)
                        {
                            _dialerSessionCB.OnSessionAliveError(1024); // "TalvoZoHSAPI.cs doesn't know the internal WLANERRES, MagicValues must be enough"
                        }

                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.UNEXP_NET_ERR);
                    }
                }
                else
                {
                    Trace(String.Format("<<SignalInetAvailability still offline ", ""));
                }
            }
            else
            {
                Trace(String.Format("<<SignalInetAvailability still online ", ""));
            }

            // Stored after the comparison above so the next call can detect the change.
            _IsINetAvail = iNetAvail;
        }
    
        #endregion
    }

}
