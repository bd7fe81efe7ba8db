/*
 * Runs a hotspot login session for a dialer. Connect stores the caller's callback, credentials and
 * break event, then picks a WLanProvider by authentication type. It then either reports CONNECTED
 * at once or authenticates and starts a background keep-alive thread. That thread calls
 * TimerAction again and again; TimerAction moves m_eConnState through AUTHENTICATE, AUTHSAMSECURE,
 * AUTHENTICATED and CONNECTED and sets how many seconds to wait before the next tick. Provider
 * callbacks arrive in OnProviderEvent and network changes in SignalInetAvailability, and both
 * report through SignalConnectionEvent. Hangup and BreakRequest stop the provider and set the
 * terminate event that ends the thread.
 */
#define TRACE_ON
using System;
using System.Threading;
using Fendavel.MSystemHlp;
using System.Diagnostics;
using System.Collections.Generic;
using Fendavel.MSystemHlp.WLAN;

using System.Net;

using System.ServiceModel;
using System.Security;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

namespace MCommon.Dialer.HSSession
{
  using IDialerSessionCallback = MCommon.Dialer.IDialerSessionCallback;

  #region BrirenixFONSession
  /// <summary>
  /// common implementation of MHotspotSession interface
  /// </summary>
  class BrirenixFONSession : WLanProvider.IProviderEvents, IWisprSession, IDialerSession
  {
    #region threading
    /// <summary>
    /// Set by IDialerSession.Attach and null until then; every use checks for null first.
    /// </summary>
    private IDialerSessionCallback _dialerSessionCB;
    /// <summary>
    /// Set by SeobleNorProcessing or by the LOGINFinished event. When true, TimerAction signals
    /// CONNECTED directly instead of going through ProcessAuthenticateOK or StartSessionManagement.
    /// It is volatile because the keep-alive thread reads it.
    /// </summary>
    private volatile bool _isOnlineWithoutWISPr = false;
    #endregion

    /// <summary>
    /// Caller callback from Connect; it receives both state events and internal text messages, each
    /// tagged with m_hConnection.
    /// </summary>
    private TalvoZoHS_CBFUNC_T M_lpCbFunc = null;
    private WLanProvider m_pcProvider = null;
    /// <summary>
    /// Countdown in seconds before TimerAction first checks _IsINetAvail. Connect sets it to 4;
    /// once it reaches zero it is reset to 1, so from then on the check runs on every tick.
    /// </summary>
    private int m_iConnectedTimerCount;

    /// <summary>
    /// Handle passed to Connect and echoed back in every callback and in SignalConnectionEvent
    /// calls.
    /// </summary>
    private IntPtr m_hConnection = IntPtr.Zero;
    /// <summary>
    /// Written by every SignalConnectionEvent and at the end of Connect. While it holds an error,
    /// TimerAction skips its authentication step. GetLastErrorExtInfo returns it.
    /// </summary>
    private WLANERRES m_lLastError = WLANERRES.NONE;

    /// <summary>
    /// Provider error text, fetched after a failed authentication step and returned by
    /// GetLastErrorExtInfo.
    /// </summary>
    private string m_strExtError = null;
    private WebExceptionStatus m_lExtError = WebExceptionStatus.Success;

    /// <summary>
    /// Web login handed to DoAuthenticate on each AUTHENTICATE tick; Connect rejects an empty user
    /// or password.
    /// </summary>
    private string m_secstrWebUser = null;
    private string m_secstrWebPassword = null;
    private bool _StartTMobVPN;

	  /// <summary>
	  /// Ends the keep-alive loop once set. Connect creates a new one for each session; Hangup,
	  /// BreakRequest or a user break inside AliveThread sets it.
	  /// </summary>
	  private ManualResetEvent _heventTerminateThread;
    /// <summary>
    /// Static, so it is shared by all instances and starts false. TimerAction sets it while it runs
    /// its state switch; a tick that finds it already set skips the switch.
    /// </summary>
    private static Boolean bSem = new Boolean(); //false
    /// <summary>
    /// Static copy of m_eConnState, taken just before the transitions that Connect and TimerAction
    /// signal.
    /// </summary>
    private static WLANCONNSTATE eOldCState = WLANCONNSTATE.DISCONNECTED;

    /// <summary>
    /// Seconds until the next tick after an AUTHENTICATE step; overridden to 20 unless the step
    /// ended in a clean AUTHSAMSECURE.
    /// </summary>
    private const int iOnlineCheckIntervalTrigger = 1;
    [Conditional("TRACE_ON")]
    private void Trace(string str)
    {
      // The Conditional attribute removes every Trace call when TRACE_ON is not defined.
      OutputHelper.WriteLine("FON-TSess: " + str);
    }

    /// <summary>
    /// Set Flag if user is already Online and continues using the provider VPN
    /// </summary>
    /// <param name="isOnlineWithoutWISPr"></param>
    #region IWisprSession

    public void SeobleNorProcessing(bool isOnlineWithoutWISPr)
    {
      _isOnlineWithoutWISPr = isOnlineWithoutWISPr;
    }
    #endregion IWisprSession
    /// <summary>
    /// Status Change incl. Error
    /// </summary>
    /// <param name="hConnection"></param>
    /// <param name="eState"></param>
    /// <param name="lWLanError"></param>
    private void SignalConnectionEvent(IntPtr hConnection, WLANCONNSTATE eState, WLANERRES lWLanError)
    {
      Trace(string.Format(">>SignalConnectionEvent({0}, {1}, {2}) ", hConnection, eState, lWLanError));
      // The error is recorded even when the event itself is swallowed below.
      m_lLastError = lWLanError;
      // An event that arrives while the state is DISCONNECTING still replaces the state but is not
      // forwarded. Because the state changes, the next event is forwarded again.
      if (WLANCONNSTATE.DISCONNECTING == m_eConnState)
      {
        m_eConnState = eState;
        return;
      }
      else // WLANCONNSTATE.DISCONNECTING != m_eConnState
      {
        m_eConnState = eState;

        if (null != M_lpCbFunc)
        {
          // The stored m_hConnection is passed, not the hConnection parameter; the state goes as
          // an int and the error as the last argument.
          M_lpCbFunc(m_hConnection, MSG_WLANCB.WLANCONNEVENT, (int)eState, lWLanError);
        }
      } // if (WLANCONNSTATE.DISCONNECTING == m_eConnState)
      Trace(string.Format("<<SignalConnectionEvent "));
    }

    /// <summary>
    /// Internal information for the caller
    /// </summary>
    /// <param name="lLevel"></param>
    /// <param name="pszText"></param>
    private void SignalConnectionInternalInformation(CONNINTERNAL_LEVEL lLevel, string pszText)
    {
      Trace(string.Format(">>SignalConnectionProgress({0}, {1}) ", lLevel, pszText));
      if (null != M_lpCbFunc)
      {
        // Same callback as for state events, but with the WLANCONNINTERNAL message and free text
        // instead of an error code.
        M_lpCbFunc(m_hConnection, MSG_WLANCB.WLANCONNINTERNAL, (int)lLevel, pszText);
      }
      Trace(string.Format("<<SignalConnectionProgress "));
    }

    /// <summary>
    /// Get Satus
    /// </summary>
    /// <returns></returns>
    private WLANCONNSTATE GetState()
    {
      return m_eConnState;
    }

    /// <summary>
    /// Stores the flag for starting the provider VPN.
    /// </summary>
    /// <param name="StartTMobVPN"></param>
    public void SetStartTMobVPN(bool StartTMobVPN)
    {
      _StartTMobVPN = StartTMobVPN;
    }

    /// <summary>
    /// Selects the provider for the hotspot, authenticates with the given web login
    /// and starts the keep-alive thread.
    /// </summary>
    /// <param name="hConnection"></param>
    /// <param name="lpCbFunc"></param>
    /// <param name="hUserBreakEvent"></param>
    /// <param name="strAPSsid"></param>
    /// <param name="psecstrWebUser"></param>
    /// <param name="psecstrWebPassword"></param>
    /// <param name="HotspotAuth"></param>
    /// <returns></returns>
    public WLANERRES Connect(IntPtr hConnection, TalvoZoHS_CBFUNC_T lpCbFunc, ManualResetEvent hUserBreakEvent, 
                             string strAPSsid, string psecstrWebUser, string psecstrWebPassword, WlanHotspotAuthentication HotspotAuth)
    {
      WLANERRES lWlanRes = WLANERRES.NONE;
      Trace(string.Format(">>Connect()"));

      // A fresh, unset event for each session, so an event set by an earlier Hangup neither blocks
      // StartTimerThread nor stops the new thread.
      _heventTerminateThread = new ManualResetEvent(false);
      _heventTerminateThread.Reset();

      // Must be stored before SelectProvider, which passes m_hUserBreakEvent on to the new
      // provider.
      SetUserBreakEvent(hUserBreakEvent);

      m_hConnection = hConnection;
      m_iConnectedTimerCount = 4; //Wartezeit bis nach Anmeldung Start Alive Aktion
      M_lpCbFunc = lpCbFunc;
      m_secstrWebUser = psecstrWebUser;
      m_secstrWebPassword = psecstrWebPassword;      

      // STARTSERVICE is signalled before provider selection, so the caller sees the start even
      // when selection fails.
      SignalConnectionEvent(m_hConnection, WLANCONNSTATE.STARTSERVICE, WLANERRES.NONE);
      Trace(string.Format("<>Connect ({0}) . ACTION3", m_eConnState));

      // Select provider
      m_pcProvider = SelectProvider(strAPSsid, HotspotAuth);

      // SelectProvider returns null for authentication types it does not handle; this is reported
      // as AUTHNOTIFY with PROVSESSHANDLERIDNOTSUPP, and no thread is started.
      if (null == m_pcProvider)
      {
        lWlanRes = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
        eOldCState = m_eConnState;
        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lWlanRes);
      } //if (null == m_pcProvider)
      else if (m_pcProvider.WithAuthentication())
      {
        Trace(string.Format("<>Connect ({0}) . ACTION4", m_eConnState));
        lWlanRes = WLANERRES.NONE;
        Boolean bErr = false;

        // The password is checked first and the user only if the password is present; either one
        // empty gives LOGINDATAMISSING.
        bErr = string.IsNullOrEmpty(m_secstrWebPassword);
        if (!bErr)
        {
          bErr = string.IsNullOrEmpty(m_secstrWebUser);
        }

        if (bErr)
        {
          lWlanRes = WLANERRES.LOGINDATAMISSING;
          eOldCState = m_eConnState;
          SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lWlanRes);
        }
       // else OK

        if (WLANERRES.NONE == lWlanRes)
        {
          // First login step. On success the state becomes AUTHENTICATE, so the thread's first
          // TimerAction call performs DoAuthenticate.
          lWlanRes = m_pcProvider.Go2Authenticate();
          if (WLANERRES.NONE != lWlanRes)
          {
            if (m_pcProvider != null)
            {
              // Extended error details are kept for GetLastErrorExtInfo.
              m_strExtError = m_pcProvider.GetErrText();
              m_lExtError = m_pcProvider.GetErrorFromInternet();
              Trace(string.Format(" Go2Authenticate error m_lExtError:{0}, m_strExtError: {1}", m_lExtError.ToString(), m_strExtError));
            }
            eOldCState = m_eConnState;
            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lWlanRes);
          } // if (WLANERRES.NONE != lWlanRes)
          else
          {
            if (m_pcProvider != null && !string.IsNullOrEmpty(m_pcProvider.GetRedirectURL2DoAuthenticate()))
            {
              // in case of Targetting occurrs, inject it to HTML signal
              SignalConnectionInternalInformation(CONNINTERNAL_LEVEL.PROVIDER, m_pcProvider.GetRedirectURL2DoAuthenticate());

            }
            eOldCState = m_eConnState;
            // The state must be AUTHENTICATE before the thread starts, because AliveThread runs
            // TimerAction at once and switches on m_eConnState.
            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, WLANERRES.NONE);

            StartTimerThread();

          } // if (WLANERRES.NONE != lWlanRes)
        } // if (WLANERRES.NONE == WlanRes)
      } // if (m_pcProvider.WithAuthentication()){
      else
      {
        // A provider without authentication goes straight to CONNECTED; no keep-alive thread is
        // started.
        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, WLANERRES.NONE);
      } // if (m_pcProvider.WithAuthentication()){

      // allways execute last operation of Connect ... last Error can be other value
      m_lLastError = lWlanRes;
      Trace(string.Format("<<Connect ():{0}", lWlanRes));

      return lWlanRes;
    }

    /// <summary>
    /// Calls TimerAction once at start. It then waits the rest of lTimerInterval seconds on the
    /// terminate event and the optional user-break event, and on each timeout calls TimerAction
    /// again, which may change the interval. The loop ends when either event is set. Exceptions are
    /// caught here and end the thread with only a trace line.
    /// </summary>
    private bool AliveThread()
    {
      int lTimerInterval = 1;
      try
      {
        List<WaitHandle> lstWait = new List<WaitHandle>();
        lstWait.Add(_heventTerminateThread);
        if (null != m_hUserBreakEvent)
        {
          lstWait.Add(m_hUserBreakEvent);
        }

        TimerAction(m_hConnection, ref lTimerInterval);

        DateTime DateStart = DateTime.Now;
        TimeSpan Hyst = DateTime.Now - DateStart;
        TimeSpan Timeout = Hyst;
        // A 10 ms poll at the top of each pass leaves the loop as soon as Hangup or BreakRequest
        // sets the terminate event.
        while (false == _heventTerminateThread.WaitOne(10, false))
        {
          // Rebuilt on each pass because TimerAction may have changed the interval (1, 10 or 20
          // seconds).
          TimeSpan sto = new TimeSpan(0, 0, lTimerInterval);
          int iStop = WaitHandle.WaitTimeout;

          Hyst = DateTime.Now - DateStart;
          // Example: with a 10 s interval and 3 s elapsed since the last tick, it waits 7 s. If
          // the interval has already passed, the wait is skipped and the tick runs at once.
          if (sto > Hyst)
          {
            Timeout = sto - Hyst;
            // If m_hUserBreakEvent is null while the list still holds two handles, the list is cut
            // back to the terminate event alone.
            if (null == m_hUserBreakEvent && lstWait.Count > 1)
            {
              lstWait.Clear();
              lstWait.Add(_heventTerminateThread);
            }
            // WaitAny returns the list index: 0 for terminate, 1 for user break, or WaitTimeout.
            iStop = WaitHandle.WaitAny(lstWait.ToArray(), Timeout, false);
            Hyst += Timeout;
          }
          else
          {
            iStop = WaitHandle.WaitTimeout;
          }

          if (WaitHandle.WaitTimeout == iStop)
          {
            TimeSpan real = (DateTime.Now - DateStart);
            Trace("AliveThread TIMEOUT " + lTimerInterval.ToString() + " seconds, so keep alive:" + Hyst.ToString() + " now:" + real.ToString());
            // The start time is reset before TimerAction runs, so time spent inside TimerAction
            // counts toward the next interval.
            DateStart = DateTime.Now;
            TimerAction(m_hConnection, ref lTimerInterval);
          }
          else if (0 == iStop)
          {
            Trace("<<AliveThread TerminateThread, so abort request here");
            break;
          }
          else if (1 == iStop)
          {
            // A user break also sets the terminate event, so other checks of that event see the
            // session as ended.
            _heventTerminateThread.Set();
            Trace("<<AliveThread TerminateThread, so abort request here");
            break;
          }
        } // while 

      }
      catch (ThreadAbortException)
      {
        // ResetAbort cancels the pending abort so the thread method can return normally.
        Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        Trace("AliveThread handled Exception catch:"+ ex.Message + ":" + ex.StackTrace.ToString());
      }

      return true;
    }


    private void StartTimerThread()
    {
      Trace("start StartAlive "
        );
      try
      {
        // The thread starts only while the terminate event is unset. Because Connect just created
        // it, this branch fails only if something set it in between.
        if (false == _heventTerminateThread.WaitOne(10, false))
        {
          Thread thr = new Thread(new ThreadStart(delegate { AliveThread(); }));
          thr.Name = "_Alv";
          // A background thread does not keep the process alive on exit.
          thr.IsBackground = true;
          thr.Start();
        }
        else
        {
          Trace("<<StartAlive already running");
        }
      }
      catch (Exception)
      {
          Trace("StartAlive handled Exception  catch ");
      }
    }

    /// <summary>
    /// Logs out from the provider, stops the keep-alive and signals the disconnection.
    /// </summary>
    /// <param name="hConnection"></param>
    /// <returns></returns>
    public WLANERRES Hangup(IntPtr hConnection)
    {
      WLANERRES lWlanRes = WLANERRES.NONE;
      Trace(string.Format(">>Hangup ({0})", hConnection));

      // With a provider, logout is delegated to it; without one, DISCONNECTING is signalled
      // directly.
      if (m_pcProvider != null)
      {
        lWlanRes = m_pcProvider.Logout();
      }
      else
      {
        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTING, WLANERRES.NONE);
      }

      if (m_pcProvider != null)
      {
        if (m_pcProvider != null)
        {
          // Stops the provider's own alive ticker and interrupts its pending requests.
          m_pcProvider.StopAliveTicker();
          m_pcProvider.Break();
        }
      } // if (null != m_pcProvider){

      // NOTCONNECTED from Logout counts as success, since the session is being ended anyway.
      if (WLANERRES.NOTCONNECTED == lWlanRes)
      {
        lWlanRes = WLANERRES.NONE;
      }

      // The state is set first, so the DISCONNECTED event below is forwarded even if the state was
      // DISCONNECTING.
      m_eConnState = WLANCONNSTATE.DISCONNECTED;
      SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.NONE);

      if (_heventTerminateThread != null)
      {
        _heventTerminateThread.Set();
      }

      if (_dialerSessionCB != null)
      {
        // The dialer is notified last, after the state is DISCONNECTED and the thread has been
        // told to stop.
        _dialerSessionCB.OnDialerHangup();
      }
      
      Trace(string.Format("<<Hangup ():{0} ", lWlanRes));
      return lWlanRes;
    }
    /// <summary>
    /// Break Request
    /// </summary>
    /// <returns></returns>
    public WLANERRES BreakRequest()
    {
      // Interrupts the provider and stops the keep-alive thread but neither logs out nor changes
      // the state; it returns NONE in every case.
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

    #region WLanProvider.IEvents
    /// <summary>
    /// Callback function to snyphronize provider with specific session.
    /// </summary>
    /// <param name="eEvent"></param>
    /// <param name="wParam"></param>
    /// <param name="lParam"></param>
    void WLanProvider.IProviderEvents.OnProviderEvent(WLanProvider.ENAVEVENTS eEvent, long wParam, object lParam) 
    {
      // wParam mostly carries a WLANERRES code; lParam's type depends on the event.
      switch (eEvent)
      {
        case WLanProvider.ENAVEVENTS.HttpRedirection:
          {
            Trace("<>ENAVEVENTS.HttpRedirection");
            // new URL will be in lParam
            break;
          }

        case WLanProvider.ENAVEVENTS.ServerNameResolved:
          {
            Trace("<>ENAVEVENTS.ServerNameResolved");
            //response from preAuthRequest
            break;
          }

        case WLanProvider.ENAVEVENTS.LOGINNotFound:
          {
            Trace(string.Format(">>ENAVEVENTS.LOGINNotFound, signal WLANCONNSTATE.AUTHENTICATE ({0})", wParam));
            // A missing login page is reported as AUTHENTICATE with the provider's error code.
            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, (WLANERRES)wParam);
            break;
          }

        case WLanProvider.ENAVEVENTS.LOGINFinished:
          {
           
            // Unboxing needs a boxed long; a value of 1 sets _isOnlineWithoutWISPr and any other
            // value clears it.
            long premature = (long)lParam;
            _isOnlineWithoutWISPr = premature==1? true: false;

            Trace(string.Format(">>ENAVEVENTS.LOGINFinished, signal WLANCONNSTATE.AUTHENTICATE prematurely_Online: {0})",lParam));

            //hier ein anderes (neues) Event SPAMSecure   WLANCONNSTATE.AUTHSAMSECURE
            Trace(string.Format(">>ENAVEVENTS.LOGINFinished signal WLANCONNSTATE.AUTHSAMSECURE ({0})", wParam));
            // Moves the state to AUTHSAMSECURE, so if wParam holds no error the next tick runs
            // ProcessAuthenticateOK.
            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, (WLANERRES)wParam);
            Trace("<<ENAVEVENTS.LOGINFinished ");
            break;
          }

        case WLanProvider.ENAVEVENTS.ProviderSessManagResult:
          {
            
            // From AUTHENTICATED this is the result of StartSessionManagement. If wParam is 0,
            // ProcessSessManagOK runs and any error it returns replaces wParam; either way the
            // state becomes CONNECTED with wParam as the error.
            if (WLANCONNSTATE.AUTHENTICATED == GetState())
            {
              if (0 == (int)wParam)
              {
                if (m_pcProvider != null)
                {
                  WLANERRES WlanRes = m_pcProvider.ProcessSessManagOK();

                    if (WlanRes != WLANERRES.NONE)
                    {
                      Trace("ERR SessManagResult ProcessSessManagOK() error: " + WlanRes);
                      wParam = (int)WlanRes;
                    }
                  }
                else
                {
                  Trace("ERR SessManagResult but provider unknown");
                }
              }

              // Callback from StartSessionManagement();
              Trace(string.Format(" _ProviderSessManagResult signal WLANCONNSTATE.CONNECTED ({0})", wParam));
              SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, (WLANERRES)wParam);
            }// if (WLANCONNSTATE.AUTHENTICATED == GetState()){


            // Callback from AliveTicker in case of Session Lost or reason remains here
            if (WLANCONNSTATE.CONNECTED == GetState())
            {
              if (0 != (int)wParam)
              {
                // For UNEXP_NET_ERR, the trace shows lParam in place of the code.
                Trace(string.Format("*** _ProviderSessManagResult error signal WLANCONNSTATE.DISCONNECTED ({0}), {1}", ((int)WLANERRES.UNEXP_NET_ERR == (int)wParam ? lParam : wParam), lParam.ToString()));
                if (_dialerSessionCB != null)
                {
                  _dialerSessionCB.OnSessionAliveError((int)wParam);
                }
                SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, (WLANERRES)wParam);
              }
            }// if (WLANCONNSTATE.CONNECTED == GetState()){

            // Reached with CONNECTED only when no error moved the state to DISCONNECTED above, so
            // the alive message marks a good result.
            if (WLANCONNSTATE.CONNECTED == GetState())
            {
              if (_dialerSessionCB != null)
              {
                _dialerSessionCB.OnSessionAliveMessage();
              }
            }

            Trace("<<ENAVEVENTS.ProviderSessManagResult ");
            break;
          }

        case WLanProvider.ENAVEVENTS.ProgressText:
          {
            // lParam must be a string or null here.
            string str = (string)lParam;

            // Progress information from Provider
            SignalConnectionInternalInformation(CONNINTERNAL_LEVEL.HTML, str);
            Trace(string.Format("<<ENAVEVENTS.ProgressText({0})", str));
            break;
          }

        case WLanProvider.ENAVEVENTS.PreRequest:
          {
            // lParam must be an HttpFile or null; null only skips the trace.
            HttpFile req = (HttpFile)lParam;
            if (req != null)
            {
              Trace(string.Format("<>ENAVEVENTS.PreRequest ({0}[{1}])", req.Address.ToString(), req.IsFinished.ToString()));
            }
            break;
          }
        case WLanProvider.ENAVEVENTS.PostRequest:
          {
            HttpFile req = (HttpFile)lParam;
            if (req != null)
            {
              Trace(string.Format("<>ENAVEVENTS.PostRequest ({0}[{1}])", req.Address.ToString(), req.IsFinished.ToString()));
            }
            break;
          }
        case WLanProvider.ENAVEVENTS.ProviderTimerEvent:
          {
            Trace(string.Format("<>ENAVEVENTS.ProviderTimerEvent ({0}[{1}]),({2}[{3}])", wParam, wParam, lParam, lParam));

            // A non-null lParam marks a timer error and disconnects with wParam as the code; a
            // null lParam is ignored.
            if (null != lParam)
            {
              Trace(string.Format("*** _ProviderTimerEvent error signal WLANCONNSTATE.DISCONNECTED ({0})", wParam));
              WLANERRES lWlanRes = (WLANERRES)(int)wParam;
              SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, lWlanRes);
            }
            break;
          }

        default:
          {
            break;
          }
      } // switch (eEvent)
    }// OnProviderEvent(WLanProvider.ENAVEVENTS eEvent, long wParam, object lParam) 
    #endregion WLanProvider.IEvents

    /// <summary>
    /// returns in epXXX could be null
    /// </summary>
    /// <param name="plExtrror"></param>
    /// <param name="pszBuffer"></param>
    /// <returns></returns>
    public long GetLastErrorExtInfo(out WebExceptionStatus plExtrror, out string pszBuffer)
    {
      // If no error was recorded, these are null text and Success.
      plExtrror = m_lExtError;
      pszBuffer = m_strExtError;
      Trace(string.Format("<<  GetLastErrorExtInfo m_lLastError:{0}, dwTalvoZoError: {1}, strTalvoZoError: {2} ",
                                                  m_lLastError.ToString(), m_lExtError.ToString(), m_strExtError));
      return (int)m_lLastError;
    }

    /// <summary>
    /// Periodic work of the keep-alive thread
    /// </summary>
    /// <param name="iTimerIntervall"></param>
    /// <returns></returns>
    private WLANERRES TimerAction(IntPtr m_hConnection, ref int iTimerIntervall)
    {
      // The parameter m_hConnection hides the field of the same name; AliveThread passes the
      // field's value.
      Trace(string.Format("TEST TimerAction _IsINetAvail:{0}, m_eConnState:{1}, iTimerIntervall:{2}, m_iConnectedTimerCount:{3}", _IsINetAvail.ToString(), m_eConnState.ToString(), iTimerIntervall.ToString(), m_iConnectedTimerCount, ToString()));
      WLANERRES lWlanRes = WLANERRES.NONE;

      // Example with a 1 s interval: 4, 3, 2, 1, then 0, which triggers the check and resets the
      // count to 1. With a 10 s interval, 1 is not below 1, so the count drops to 0 and the check
      // runs on that tick.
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
        m_iConnectedTimerCount = 1;
      }

      if (m_iConnectedTimerCount == 0)
      {
        m_iConnectedTimerCount = 1;
        Trace(string.Format("TEST is session alive ?? _IsINetAvail:{0}, m_eConnState:{1} ", _IsINetAvail.ToString(), m_eConnState.ToString()));
        // _IsINetAvail starts false. Unless SignalInetAvailability(true) has arrived, this check
        // reports an alive error and DISCONNECTED once the countdown ends.
        if (!_IsINetAvail && m_eConnState != WLANCONNSTATE.DISCONNECTED
            && m_eConnState != WLANCONNSTATE.DISCONNECTING)
        {
          if (_dialerSessionCB != null)
          {
            _dialerSessionCB.OnSessionAliveError(0x400);
          }
          SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.UNEXP_NET_ERR);
        }
      }

      if (WLANERRES.NONE == lWlanRes)
      {
        // When a tick finds the flag already set, the state switch is skipped, and the flag is
        // cleared at the end either way.
        if (false == bSem)
        {
          bSem = true;

          // The state is read once; later signals within this tick do not change which case runs.
          WLANCONNSTATE WlanConnState = m_eConnState;
          switch (WlanConnState)
          {
            case WLANCONNSTATE.AUTHENTICATE:
              {
                // A pending error skips the attempt. The else branch clears the error and waits 20
                // s, so the tick after that retries DoAuthenticate.
                if (!ISWLANERROR(m_lLastError))
                {
                  iTimerIntervall = iOnlineCheckIntervalTrigger; // SAM secure() retry instantly after 1sec following #2

                  if (null != m_pcProvider)
                  {
                    Trace(string.Format("<>TimerAction ({0}) . ACTION5", m_eConnState));
                    lWlanRes = m_pcProvider.DoAuthenticate(null, null, m_secstrWebUser, m_secstrWebPassword);

                    if (WLANERRES.NONE != lWlanRes)
                    {
                      if (null != m_pcProvider)
                      {
                        // The authentication-specific error is used if it is not Success;
                        // otherwise the provider's general error text and status are used.
                        m_lExtError = (WebExceptionStatus)m_pcProvider.GetAuthenticateError(out m_strExtError);
                        if (m_lExtError != WebExceptionStatus.Success)
                        {
                          Trace(string.Format(" TA SAM Error: ({0})<{1}>", m_lExtError, m_strExtError)); 
                        }
                        else
                        {
                          m_strExtError = m_pcProvider.GetErrText();
                          m_lExtError = m_pcProvider.GetErrorFromInternet();
                          Trace(string.Format(" TA other Error: ({0}) <{1}>", m_lExtError, m_strExtError));
                        }
                      } //(null != m_pcProvider){
                      eOldCState = m_eConnState;
                      // UNEXP_NET_ERR stays in AUTHENTICATE with the error, which leads to the 20
                      // s retry path. Other errors move to AUTHSAMSECURE with the error.
                      if (WLANERRES.UNEXP_NET_ERR == lWlanRes)
                      {
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lWlanRes);
                      }
                      else
                      {
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, lWlanRes);
                      }
                    } // if (WLANERRES.NONE != lWlanRes) DoAuthenticate
                    else
                    {
                      // ok let strict work be done #2
                      eOldCState = m_eConnState;
                      // When already online, the step goes straight to CONNECTED and skips
                      // ProcessAuthenticateOK.
                      if (_isOnlineWithoutWISPr)
                      {
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, lWlanRes);
                      }
                      else
                      {
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHSAMSECURE, lWlanRes);
                      }
                    }// if (WLANERRES.NONE != lWlanRes) DoAuthenticate

                    // Only a clean AUTHSAMSECURE keeps the 1 s interval so the next step follows
                    // quickly; every other outcome waits 20 s.
                    if (WLANCONNSTATE.AUTHSAMSECURE == m_eConnState && WLANERRES.NONE == m_lLastError)
                    {
                      // Try starting session immediately, retry must be done in the ticker
                    }
                    else // if (WLANCONNSTATE.AUTHSAMSECURE == m_eConnState)
                    {
                      iTimerIntervall = 20; // SAM secure() retry in 20 sec
                    }

                  } // if (null != m_pcProvider){
                  else
                  {
                    lWlanRes = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
                    eOldCState = m_eConnState;
                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lWlanRes);
                    iTimerIntervall = 20; // wait at least for another connection attempt...
                  } // if (null != m_pcProvider){

                } // Error in error parameter
                else
                {
                  Trace(string.Format("ERR c2 but error no processing"));
                  // wait at least for another connection attempt...
                  iTimerIntervall = 20;
                  m_lLastError = WLANERRES.NONE;
                } // Error in error parameter
                break;
              } // case WLANCONNSTATE.AUTHENTICATE:

            case WLANCONNSTATE.AUTHSAMSECURE:
              {
                // While m_lLastError holds an error, this case does nothing and keeps the previous
                // interval.
                if (!ISWLANERROR(m_lLastError))
                {
                  if (null != m_pcProvider)
                  {
                    Trace(string.Format("<>TimerAction ({0}) . ACTION6", m_eConnState));
                    // Second login step; a failure sends the state back to AUTHENTICATE with the
                    // error.
                    lWlanRes = m_pcProvider.ProcessAuthenticateOK();

                    if (WLANERRES.NONE != lWlanRes)
                    {
                      if (null != m_pcProvider)
                      {
                        m_lExtError = (WebExceptionStatus)m_pcProvider.GetAuthenticateError(out m_strExtError);
                        m_strExtError = m_pcProvider.GetErrText();
                        m_lExtError = m_pcProvider.GetErrorFromInternet();
                      } // if (m_pcProvider != null){
                      eOldCState = m_eConnState;
                      SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATE, lWlanRes);
                    } // if (WLANERRES.NONE != lWlanRes)
                    else
                    {
                      eOldCState = m_eConnState;
                      Trace(string.Format("<>TimerAction ({0}) . ACTION7", m_eConnState));
                      // ok let strict work be done #3
                      if (null != m_pcProvider)
                      {
                        // AUTHENTICATED is signalled first. Session management then either
                        // succeeds later through the ProviderSessManagResult event, or fails at
                        // once and is reported as CONNECTED with the error code.
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATED, lWlanRes);

                        if (_isOnlineWithoutWISPr)
                        {
                          SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, lWlanRes);
                          // This break leaves the switch before the 10 s assignment below, so the
                          // previous interval stays.
                          break;
                        }
                        else
                        {
                          // Starting SessionManagesSAMSecureState does update stats that should be always running
                          lWlanRes = m_pcProvider.StartSessionManagement();
                          if (WLANERRES.NONE != lWlanRes)
                          {
                            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.CONNECTED, lWlanRes);
                          }
                        }
                      } // if (null != m_pcProvider){
                      else
                      {
                        lWlanRes = WLANERRES.USERBREAK;
                        SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHENTICATED, lWlanRes);
                      }
                    } // if (WLANERRES.NONE != lWlanRes)
                    // 10 s before the next tick.
                    iTimerIntervall = 10; // SAM secure() retry in 10 sec
                  } // if (null != m_pcProvider){
                  else
                  {
                    Trace(string.Format("ERR t2 but provider unknown"));
                    lWlanRes = WLANERRES.PROVSESSHANDLERIDNOTSUPP;
                    eOldCState = m_eConnState;

                    SignalConnectionEvent(m_hConnection, WLANCONNSTATE.AUTHNOTIFY, lWlanRes);
                    iTimerIntervall = 20; // wait at least for another connection attempt...
                  } // if (m_pcProvider != null){
                } // Error in error parameter
                break;
              } // case WLANCONNSTATE.AUTHSAMSECURE:

            case WLANCONNSTATE.AUTHENTICATED:
              {
                // Waits for the session-management result event, ticking every 10 s in the
                // meantime.
                iTimerIntervall = 10; // SAM secure() retry in 10 sec
                break;
              }

            // CONNECTED and all other states do nothing here and keep the interval; only the
            // availability check above applies to them.
            default:
              {
                break;
              }
          } // switch (WlanConnState){
        } // if (false == bSem)
      }// if (WLANERRES.NONE == lWlanRes){
      bSem = false;
      return lWlanRes;
    } // private WLANERRES TimerAction (IntPtr m_hConnection, ref int iTimerIntervall){


    /// <summary>
    /// Select a provider at first Connect-call according to the hotspot authentication type.
    /// </summary>
    /// <param name="strAPSsid"></param>
    /// <param name="hotspotAuth"></param>
    /// <returns></returns>
    private WLanProvider SelectProvider(string strAPSsid, WlanHotspotAuthentication hotspotAuth)
    {
      WLanProvider pProvider = null;
      Trace(string.Format(">>SelectProvider ({0},{1})", strAPSsid, hotspotAuth.ToString()));
      // Drops any earlier provider; Connect assigns the return value afterwards.
      if (m_pcProvider != null)
      {
        m_pcProvider = null;
      } // if (m_pcProvider != null){

      // Types not listed leave pProvider null, which Connect reports as unsupported.
      switch (hotspotAuth)
      {
        case WlanHotspotAuthentication.LegacyOss:
        case WlanHotspotAuthentication.Manual:
        {
          // The provider receives this session, which implements WLanProvider.IProviderEvents.
          pProvider = new WPTMobManual(this, hotspotAuth);
          // Take over user break from outside if required and override
          if (pProvider != null)
          {
            // Passes on the user-break event stored by Connect.
            pProvider.SetUserBreakEvent(m_hUserBreakEvent);
          }
          break;
        }
        case WlanHotspotAuthentication.OssWispr:
        case WlanHotspotAuthentication.WisprOss:
        {
          string firstUrl = "http://www.t-update.de";
          string logonurlPrefix = "http://172.17.2.1:3990/logoff";
          pProvider = new WPTkFONWISPr(this, hotspotAuth, firstUrl, logonurlPrefix, 30);
          // Take over user break from outside if required and override
          if (pProvider != null)
          {
            pProvider.SetUserBreakEvent(m_hUserBreakEvent);
          }
          break;
        }
      }

      Trace(string.Format("<<SelectProvider "));
      return pProvider;
    } // WLanProvider SelectProvider(string strAPSsid, WlanHotspotAuthentication hotspotAuth){


    /// <summary>
    /// Shared by the keep-alive thread, the provider callbacks and the public calls; it starts as
    /// DISCONNECTED.
    /// </summary>
    private WLANCONNSTATE m_eConnState = WLANCONNSTATE.DISCONNECTED;

    private ManualResetEvent m_hUserBreakEvent = null;
    private void SetUserBreakEvent(ManualResetEvent hUserBreakEvent)
    {
      m_hUserBreakEvent = hUserBreakEvent;
    }
    /// <summary>
    /// Returns true only for a value that is neither 0 nor NONE; for example, NONE gives false.
    /// </summary>
    public bool ISWLANERROR(WLANERRES ert)
    {
      Boolean bRes = false;
      if ((0 != (int)ert)
          && ((int)WLANERRES.NONE != (int)ert))
      {
        bRes = true;
      }

      return bRes;
    }

    #region IDailerSession implementation
    /// <summary>
    /// distinguish an internal dialer
    /// </summary>
    /// <returns></returns>
    DialerEngineType IDialerSession.Type
    {
      get
      {
        return DialerEngineType.TalvoZoHS;
      }
    }
    /// <summary>
    /// attach callback interface
    /// </summary>
    /// <param name="callback"></param>
    void IDialerSession.Attach(IDialerSessionCallback callback)
    {
      _dialerSessionCB = callback;
    }
    /// <summary>
    /// signal the session the connection of the underlying network
    /// </summary>
    /// <param name="iNetAvail"></param>
    void IDialerSession.SignalInetAvailability(bool iNetAvail)
    {
      Trace(string.Format("<<SignalInetAvailability {0}, st:{1}", iNetAvail.ToString(), m_eConnState.ToString()));

      // Only a change from available to unavailable acts: it raises an alive error and
      // DISCONNECTED unless the session is already ending. Because the flag starts false, a first
      // false signal is treated as still offline.
      if (iNetAvail == false)
      {
        if (_IsINetAvail != iNetAvail)
        {
          if (iNetAvail ==false && m_eConnState != WLANCONNSTATE.DISCONNECTED && m_eConnState != WLANCONNSTATE.DISCONNECTING)
          {
            if (_dialerSessionCB != null)
            {
              _dialerSessionCB.OnSessionAliveError(0x400);
            }

            SignalConnectionEvent(m_hConnection, WLANCONNSTATE.DISCONNECTED, WLANERRES.UNEXP_NET_ERR);
          }
        }
        else
        {
          Trace(string.Format("<<SignalInetAvailability still offline "));
        }
      }
      else
      {
        Trace(string.Format("<<SignalInetAvailability still online "));
      }
      // Stored in every case, so TimerAction's availability check sees the latest value.
      _IsINetAvail = iNetAvail;
    }

    /// <summary>
    /// Volatile because the keep-alive thread reads it in TimerAction.
    /// </summary>
    private volatile bool _IsINetAvail;
    #endregion IDailerSession implementation
  } // class BrirenixFONSession
  #endregion BrirenixFONSession
} // namespace ZalsaNix.Dialer.HSSession
