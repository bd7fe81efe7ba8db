/*
 * Serves as a base class for hotspot providers. Every virtual operation reports NAVIGATE_NOTOK,
 * false or an empty string until a subclass overrides it. The class also receives events from two
 * sources. As a TickerEvents subclass it can be handed to a ticker's Start, and as an
 * ISessionNavigateCB it gets navigation callbacks. The Signal methods pass events on to one
 * IProviderEvents listener, and each of them drops the event when no listener is set. Break and
 * SetUserBreakEvent pass user aborts on to the public m_session field.
 */
using System;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.Web;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// OnTickerEvent is not overridden in this class, so ticker results come back unchanged from
    /// the inherited default unless a subclass overrides it.
    /// </summary>
    internal class WLanProvider : WlanAliveTicker.TickerEvents, HttpSession.ISessionNavigateCB
    {
        /// <summary>
        /// The listener uses these values to tell events apart; what wParam and lParam carry
        /// depends on which Signal method raises the event.
        /// </summary>
        public enum ENAVEVENTS : int
        {
            HttpRedirection = 2,
            ServerNameResolved = 3,
            LOGINNotFound = 4,
            LOGINFinished = 5,
            ProviderSessManagResult = 6,
            ProgressText = 7,
            PreRequest = 8,
            PostRequest = 9,
            ProviderTimerEvent = 10
        }

        public interface IProviderEvents
        {
            /// <summary>
            /// lParam is an object so that one callback can carry strings, boxed longs and HttpFile
            /// objects.
            /// </summary>
            void OnProviderEvent(ENAVEVENTS eEvent, long wParam, object lParam);
        }

        public WlanHotspotAuthentication HotspotAuth { get; private set; }


        protected string m_str_ErrText = String.Empty;

        private string m_strRedirectURL2DoAuthenticate;
        protected System.Net.WebExceptionStatus m_dwErrorFromInternet;

        /// <summary>
        /// providerEvents may be null; events are then dropped until SetProviderEvent supplies a
        /// listener.
        /// </summary>
        public WLanProvider(IProviderEvents providerEvents, WlanHotspotAuthentication hotspotAuth)
        {
            m_pcProviderEvents = providerEvents;
            this.HotspotAuth    = hotspotAuth;
        }

        /// <summary>
        /// The default reports that this provider needs no authentication step.
        /// </summary>
        public virtual bool WithAuthentication()
        {
            return false;
        }
        public virtual WLANERRES StopAliveTicker()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }
        public virtual WLANERRES Go2Authenticate()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }

        public void SetRedirectURL2DoAuthenticate(string strUrl)
        {
            m_strRedirectURL2DoAuthenticate = strUrl;
        }
        public virtual string GetRedirectURL2DoAuthenticate()
        {
            return m_strRedirectURL2DoAuthenticate;
        }
        /// <summary>
        /// A provider that does not override this reports failure, so callers must check the result
        /// before they treat the user as logged in.
        /// </summary>
        public virtual WLANERRES DoAuthenticate(
                                                string psecstrUser,
                                                string psecstrPwd,
                                                string psecstrWebUser,
                                                string psecstrWebPassword)
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }
        /// <summary>
        /// strErr is always assigned, even on this default failure path, because it is an out
        /// parameter.
        /// </summary>
        public virtual WLANERRES GetAuthenticateError(out string strErr)
        {
            strErr = "";
            return WLANERRES.NAVIGATE_NOTOK;
        }
        public virtual WLANERRES ProcessAuthenticateOK()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }

        public virtual WLANERRES Logout()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }

        public virtual WLANERRES StartSessionManagement()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }
        public virtual WLANERRES ProcessSessManagOK()
        {
            return WLANERRES.NAVIGATE_NOTOK;
        }

        public virtual string GetErrText()
        {
            return m_str_ErrText;
        }
        public virtual System.Net.WebExceptionStatus GetErrorFromInternet()
        {
            return m_dwErrorFromInternet;
        }

        // notifications

        // Event collecting
        private IProviderEvents m_pcProviderEvents;
        public void SetProviderEvent(IProviderEvents pcProviderEvents)
        {
            m_pcProviderEvents = pcProviderEvents;
        }

        public void SignalHTTPRedirection(string lpStr)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.HttpRedirection, 0, lpStr);
            }
        }
        /// <summary>
        /// The flag is sent as 1 or 0, boxed into lParam, and the result code is cast to long for
        /// wParam.
        /// </summary>
        public void SignalLoginFinished(WLANERRES dwRet, bool PrematurelyOnline)
        {
            long lParam;
            lParam = PrematurelyOnline ? 1 : 0;
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.LOGINFinished, (long)dwRet, lParam);
            }
        }
        public void SignalProviderSessManagResult(WLANERRES wParam, long lParam)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.ProviderSessManagResult,
                                                    (long)wParam, lParam);
            }
        }

        /// <summary>
        /// The listener receives the text as lParam.
        /// </summary>
        public void SignalProviderProgressText(string lpStr)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.ProgressText, 33,
                                                    lpStr);
            }
        }

        public void SignalProviderNavigatePreRequest(object hWorking)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.PreRequest, 0, hWorking);
            }
        }
        public void SignalProviderNavigatePostRequest(object hWorking)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.PostRequest, 0, hWorking);
            }
        }

        public void SignalProviderTimerEvent(WLANERRES wParam, long lParam)
        {
            if (m_pcProviderEvents != null)
            {
                m_pcProviderEvents.OnProviderEvent(ENAVEVENTS.ProviderTimerEvent,
                                                    (long)wParam, lParam);
            }
        }

        #region IHttpSessionNavigateCallback Member

        /// <summary>
        /// This is an explicit interface implementation, so it can only be reached through an
        /// ISessionNavigateCB reference, as the session's callback. The HttpFile is passed on
        /// unchanged as the event's object parameter.
        /// </summary>
        void HttpSession.ISessionNavigateCB.OnNavigate_PreRequest(HttpFile httpFile)
        {
            SignalProviderNavigatePreRequest(httpFile);
        }

        void HttpSession.ISessionNavigateCB.OnNavigate_PostRequest(HttpFile httpFile)
        {
            SignalProviderNavigatePostRequest(httpFile);
        }

        #endregion


        // Support for user events - force abort
        public void SetUserBreakEvent(ManualResetEvent hUserBreakEvent)
        {
            m_hUserBreakEvent = hUserBreakEvent;

            // The event reaches the session only if m_session is already assigned, so the session
            // must be set before this call.
            if (m_session != null)
            {
                m_session.SetUserBreakEvent(hUserBreakEvent);
            }
        }

        /// <summary>
        /// This public field is assigned from outside the class; SetUserBreakEvent and Break do
        /// nothing to a session while it is null.
        /// </summary>
        public HttpSession m_session;
        private ManualResetEvent m_hUserBreakEvent;

        public void Break()
        {
            // Without a session there is nothing to abort, and the call does nothing.
            if (m_session != null)
            {
                m_session.Break();
            }
        }
    }
}
