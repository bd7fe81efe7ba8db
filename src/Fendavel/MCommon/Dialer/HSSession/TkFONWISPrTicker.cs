/*
 * Keeps a hotspot login alive by polling a ticker URL on a timer and reporting each result as a
 * ticker event. A caller sets the URL with SetTickerURL and then calls Start, which starts the
 * base ticker and arms the repeating action with the proof-of-life interval. On each timer tick,
 * HandleTickerOnTimer runs ProcessOneTick: an HTTP GET that must return 302 Found with a body the
 * auth object can parse as an authentication poll reporting login success. The shared
 * _RepeatingErrorCount lets up to four failures pass as NONE before errors are returned. Defining
 * TRACE_ON keeps the Trace calls compiled in.
 */
#define TRACE_ON

using System;
using System.Diagnostics;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;

namespace MCommon.Dialer.HSSession
{
    class TkFONWISPrTicker : WlanAliveTicker
    {
        /// <summary>
        /// Parses the ticker reply and exposes MessageType and ResponseCode; it must be set before
        /// a 302 reply arrives, since ProcessOneTick reads it without a null check.
        /// </summary>
        TkFONWISPrAuth m_pcTkFONAuth;

        /// <summary>
        /// Start refuses to run while this is null or empty, so it must be set first.
        /// </summary>
        string m_strTickerURL;

        /// <summary>
        /// Holds 30 until Start stores the caller's interval; it is reused to re-arm the action
        /// after each successful login poll.
        /// </summary>
        long m_dwProofOfLiveTimeout;
        /// <summary>
        /// Counts failed ticks since the last reset. It is reset by Start and by any
        /// authentication-poll reply, including a failed login.
        /// </summary>
        int _RepeatingErrorCount;

        public void SetTkFONWISPrAuth(TkFONWISPrAuth pcTkFONAuth)
        {
            m_pcTkFONAuth=pcTkFONAuth;
        }
  
        public TkFONWISPrTicker(HttpSession pcWLanSession, TkFONWISPrAuth pcTkFONAuth) : base(pcWLanSession)
        {
            m_pcTkFONAuth = pcTkFONAuth;
            m_dwProofOfLiveTimeout = 30;
        }


        /// <summary>
        /// Seconds-timer signals are ignored here: always NONE with a zero result.
        /// </summary>
        public override WLANERRES SignalTimerSec(long wParam, long lParam, out long pResult)
        {
            pResult = 0;
            return WLANERRES.NONE;
        }


        // must override
        public override WLANERRES HandleTickerOnTimer()
        {
            WLANERRES iWlanErr = WLANERRES.NONE;

            iWlanErr = ProcessOneTick(m_strTickerURL);
            // The tick's result is replaced by SignalTickerEvent's return value.
            // m_dwErrorFromInternet is only assigned on navigate failure in this file, so after
            // other failures it carries an older value.
            iWlanErr = SignalTickerEvent(TickerEvents.ETICKEVENTS.Ticker_OnTimerResult, iWlanErr, (long) m_dwErrorFromInternet);
            
            return iWlanErr;
        }

        public WLANERRES Start(TickerEvents pcTickerEvents, long dwProofOfLiveTimeout)
        {
            WLANERRES iWlanErr = WLANERRES.NAVIGATE_NOTOK;

            // Checked before base.Start, so a missing URL never starts the ticker.
            if (string.IsNullOrEmpty(m_strTickerURL))
            {
                return WLANERRES.EXPECTEDREDIRECTIONMISSES;
            }

            _RepeatingErrorCount = 0;

            long dwErrCode = base.Start(pcTickerEvents);
            // Only a zero code from the base counts as started; any other code leaves
            // NAVIGATE_NOTOK.
            if (dwErrCode == 0)
            {
                SetTickerURL(m_strTickerURL);
                SetAction(dwProofOfLiveTimeout);
                m_dwProofOfLiveTimeout = dwProofOfLiveTimeout;
                iWlanErr = WLANERRES.NONE;
            }
            return iWlanErr;
        }


        public override WLANERRES Stop()
        {
            base.Stop();
            return WLANERRES.NONE;
        }
        
        public void SetTickerURL(string pcTickerURL)
        {
            m_strTickerURL = pcTickerURL;
        }

        // method that interacts with the TOP and checks the tickerURL in TOP and processes 
        private WLANERRES ProcessOneTick(string strStartUrl)
        {
            Trace("NOTICE ProcessOneTick " + strStartUrl);
            WLANERRES iWlanErr = WLANERRES.NONE;
            HttpFile file = null;
            

            Trace(String.Format("ProcessOneTick navigate to ({0})", strStartUrl));
            // The reply's NavigateCode separates transport failures from HTTP-level results.
            file = m_pcWLanSession.Navigate(HttpRequest.HTTP_VERB.HTTP_VERB_GET, strStartUrl, false, 0, null, 60);
            if (file.NavigateCode != WLANERRES.NONE)
            {
                m_dwErrorFromInternet = file.WebStatus;

                Trace(String.Format("ERR ProcessOneTick:: Error: ist {0}", m_dwErrorFromInternet));
                Trace(String.Format("NOTICE <{0}>", file.WebExceptionStatusMessage));

                iWlanErr= WLANERRES.UNEXP_NET_ERR;
                // TLS failures get their own codes: SecureChannelFailure gives
                // PROVIDERHTTPSCERTEXPINVAL, TrustFailure gives PROVIDERHTTPSCERTINVALID, and
                // anything else stays UNEXP_NET_ERR.
                if (System.Net.WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    iWlanErr= WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else
                    if (System.Net.WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                    {
                        iWlanErr= WLANERRES.PROVIDERHTTPSCERTINVALID;
                    }
              
                _RepeatingErrorCount++;
                // Example: failures 1 to 4 return NONE. The fifth raises Ticker_InetError with the
                // web status and message, and returns the mapped code.
                if ( _RepeatingErrorCount > 4)
                {
                    SignalTickerEvent(TickerEvents.ETICKEVENTS.Ticker_InetError, m_dwErrorFromInternet, file.WebExceptionStatusMessage );
                }else{
                    Trace(String.Format(" tolerate some errors #{0} ProcessOneTick error ", _RepeatingErrorCount));  
                    iWlanErr = WLANERRES.NONE;
                }                
                return iWlanErr;
            }

            // Get the status code
            System.Net.HttpStatusCode statusCode = file.QueryInfoStatusCode();

            Trace("NOTICE ProcessOneTick status code is " + statusCode.ToString());
            // Only 302 Found is a valid keep-alive reply; even 200 OK counts as a failure here.
            if (statusCode != System.Net.HttpStatusCode.Found)
            {
                Trace("ERR ProcessOneTick Error: Got status code " + statusCode.ToString());
                _RepeatingErrorCount++;
                if ( _RepeatingErrorCount > 4)
                {
                    iWlanErr = WLANERRES.NAVIGATE_NOTOK;
                }else{
                    Trace(String.Format(" tolerate some errors #{0} ProcessOneTick Got status code error ", _RepeatingErrorCount));  
                    iWlanErr = WLANERRES.NONE;
                }
            }
            else
            {
                // successful DL
                string content = file.GetContent();
                // Dump the content of the HTML file.
                string fname = String.Format("tmo_ProcessOneTick{0}", m_nTickerTimerEventID - 41);
                // The file name comes from the timer event id minus 41; for example, id 42 gives
                // "tmo_ProcessOneTick1".
                file.Save2File(fname);

                Trace("NOTICE ProcessOneTick pre parser start");

                // Content that fails to parse falls to the same four-failure tolerance as the
                // other errors.
                if (m_pcTkFONAuth.ParseXMLContent(content) == true )
                {
                    if (m_pcTkFONAuth.MessageType == TkFONWISPrParser.EMESSAGETYPE.AUTHENTICATION_POLL)
                    {
                        // Because an authentication-poll reply resets the counter, a LOGINFAILED
                        // reply is never tolerated and is reported on the first occurrence.
                        _RepeatingErrorCount = 0;
                        if (m_pcTkFONAuth.ResponseCode == TkFONWISPrParser.ERESPONSECODE.LOGINSUCCESS)
                        {
                            Trace("NOTICE ProcessOneTick parser ok");
                            // Re-arms the ticker with the same URL and the stored interval so
                            // polling continues.
                            SetTickerURL(strStartUrl);
                            
                            SetAction(m_dwProofOfLiveTimeout);

                            iWlanErr = WLANERRES.NONE;
                        }
                        else if (TkFONWISPrParser.ERESPONSECODE.LOGINFAILED == m_pcTkFONAuth.ResponseCode)
                            {
                                // not authenticated anymore
                                Trace("ERR SignalTimerSec:: Error: message type redirection, resonse code not ok: " + m_pcTkFONAuth.ResponseCode.ToString());
                                // LOGINFAILED maps to TALVOZO_ACCESSNOTGRANTED, and any other
                                // response code maps to NAVIGATE_NOTOK.
                                iWlanErr = WLANERRES.TALVOZO_ACCESSNOTGRANTED ;
                            }
                            else
                            {            
                                // not authenticated anymore
                                Trace("ERR SignalTimerSec:: Error: message type redirection, resonse code not ok: " + m_pcTkFONAuth.ResponseCode.ToString());
                                iWlanErr = WLANERRES.NAVIGATE_NOTOK;
                            }
                    }
                    else
                    {
                        // A parsed reply of any other message type counts as one more failure.
                        Trace("ERR SignalTimerSec:: Error: message type, not ok: " + m_pcTkFONAuth.MessageType.ToString());
                        _RepeatingErrorCount++;
                        if ( _RepeatingErrorCount > 4)
                        {
                            iWlanErr = WLANERRES.NAVIGATE_NOTOK;
                        }else{
                            Trace(String.Format(" tolerate some errors #{0} ProcessOneTick message type, not ok error ", _RepeatingErrorCount));  
                            iWlanErr = WLANERRES.NONE;
                        }
                    }
                }
                else
                {
                    // Unparsable content adds one failure, tolerated up to the fourth.
                    _RepeatingErrorCount++;
                    if ( _RepeatingErrorCount > 4)
                        {
                            iWlanErr = WLANERRES.NAVIGATE_NOTOK;
                        }
                    else{
                        Trace(String.Format(" tolerate some errors #{0} ProcessOneTick unknown response to the keepalive  url error ", _RepeatingErrorCount));  
                            iWlanErr = WLANERRES.NONE;
                        }                    
                }
            }

            return iWlanErr;
        }

        /// <summary>
        /// Calls are dropped at compile time unless TRACE_ON is defined, which the define at the
        /// top ensures.
        /// </summary>
        [Conditional("TRACE_ON")]
        void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-WPrTr: " + str);
        }
    }
}
