/*
 * Keeps a hotspot login alive by fetching a cached URL on a timer and checking the XML reply with
 * the TalvoZoWISPrAuth object. SetTickerURL must run before Start, because Start refuses an empty
 * URL. Start launches the base class's background thread, which first waits 2 seconds. Start then
 * calls SetAction so that later waits use the proof-of-life timeout instead. Each time a wait runs
 * out, the base thread calls HandleTickerOnTimer, which runs ProcessOneTick and passes its result
 * through SignalTickerEvent; any result other than NONE makes the base thread call Stop.
 * _RepeatingErrorCount is shared across ticks and turns the first four failures in a row into
 * NONE.
 */
#define TRACE_ON

using System;
using System.Diagnostics;
using System.Net;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;

namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// The base class's timer thread calls HandleTickerOnTimer on every timeout, so overriding it
    /// is what ties the keep-alive check into the base loop.
    /// </summary>
    internal class TalvoZoWISPrTicker : WlanAliveTicker
    {
        
        /// <summary>
        /// ProcessOneTick calls this object without checking for null, so it must be set before the
        /// first tick, either here or through the constructor.
        /// </summary>
        TalvoZoWISPrAuth m_pcTalvoZoAuth;
        public void SetTalvoZoWISPrAuth(TalvoZoWISPrAuth pcTalvoZoAuth)
        {
            m_pcTalvoZoAuth = pcTalvoZoAuth;
        }
        // Used for the keep alive requests
        string m_strTickerURL;
        
        // Timeout passed to Start to be used later for SetAction 
        Int64 m_dwProofOfLiveTimeout;
        
        
        // Counter for repeating errors, this prevents the immediate stop of the 
        //  ticker on issues like ERR_CONNECTIONABORTED
        Int32 _RepeatingErrorCount = 0;

        public TalvoZoWISPrTicker(HttpSession pcWLanSession, TalvoZoWISPrAuth pcTalvoZoAuth)
            : base(pcWLanSession)
        {
            m_pcTalvoZoAuth     = pcTalvoZoAuth;
            // This default is kept only until Start stores the timeout it was given.
            m_dwProofOfLiveTimeout = 30;
        }

        /// <summary>
        /// Ticker related functions are under here...........
        /// </summary>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="pResult"></param>
        /// <returns></returns>
        public override WLANERRES SignalTimerSec(long wParam, long lParam, out long pResult)
        {
            // Does no work and always reports success; the base thread never calls this, because
            // ticks arrive through HandleTickerOnTimer.
            pResult = 0;
            return WLANERRES.NONE;
        }

        public override WLANERRES HandleTickerOnTimer()
        {
            // Returns NONE on success and while errors are still being tolerated; any other value
            // is the reason to stop.
            WLANERRES eRes = ProcessOneTick(this.m_strTickerURL);

            // The listener's return value replaces eRes and decides whether timerCb stops the
            // ticker; with no listener, eRes passes through unchanged. m_dwErrorFromInternet is
            // only written when navigation fails, so after a success it still holds the status of
            // an earlier failure.
            eRes = SignalTickerEvent(TickerEvents.ETICKEVENTS.Ticker_OnTimerResult, eRes, (long)m_dwErrorFromInternet);

            return eRes;
        }


        /// <summary>
        /// Starts the keep alive ticker with the given proof of live timeout.
        /// </summary>
        /// <param name="pcTickerEvents"></param>
        /// <returns></returns>
        public WLANERRES Start(TickerEvents pcTickerEvents, long dwProofOfLiveTimeout)
        {
            // This stays as the result if base.Start returns anything other than 0.
            WLANERRES dwRes = WLANERRES.NAVIGATE_NOTOK;

            // Without a URL there is nothing to poll, so the base thread is never started.
            if (string.IsNullOrEmpty(m_strTickerURL))
            {
                return WLANERRES.EXPECTEDREDIRECTIONMISSES;
            }

            // Each new run begins with a full allowance of four tolerated failures.
            _RepeatingErrorCount = 0;

            // The base Start creates and starts the thread with a 2-second interval and registers
            // pcTickerEvents as the listener.
            long lRet = base.Start(pcTickerEvents);

            if (lRet == 0)
            {
                SetTickerURL(m_strTickerURL);
                // start the timer...
                SetAction(dwProofOfLiveTimeout);
                // The timeout is stored so that a successful tick can re-arm the timer with the
                // same value.
                m_dwProofOfLiveTimeout = dwProofOfLiveTimeout;
                dwRes = WLANERRES.NONE;
            }

            return dwRes;
        }

        public override WLANERRES Stop()
        {
            // The base Stop sets the abort event, which ends the thread's wait loop, and clears
            // the listener, so later results are no longer forwarded.
            base.Stop();
            return WLANERRES.NONE;
        }


        public void SetTickerURL(string pcTickerURL)
        {
            m_strTickerURL = pcTickerURL;  // just cache them for the timer

        }
        
        /// <summary>
        ///  Does the navigation for the keep alive mechanism.
        /// </summary>
        /// <param name="strStartUrl"></param>
        /// <returns></returns>
        private WLANERRES ProcessOneTick(string strStartUrl)
        {

            Trace("NOTICE ProcessOneTick " + strStartUrl);

            WLANERRES eRes = WLANERRES.NONE;
            HttpFile httpFile = null;

            // navigate

            Trace("ProcessOneTick navigate to (" + strStartUrl + ")");

            // Issues a GET to the cached URL. The returned file is read right away without a null
            // check.
            httpFile = m_pcWLanSession.Navigate(Fendavel.MSystemHlp.Web.HttpRequest.HTTP_VERB.HTTP_VERB_GET,
                            strStartUrl, false, 0, null, 30);

            // A transport-level failure, as opposed to an HTTP status from the server.
            if (httpFile.NavigateCode != WLANERRES.NONE)
            {
                // Stored in the shared field so that HandleTickerOnTimer can pass it to the
                // listener as lParam.
                m_dwErrorFromInternet = httpFile.WebStatus;

                Trace("ERR ProcessOneTick:: Error: ist "
                                        + m_dwErrorFromInternet);
                Trace("NOTICE <" + httpFile.WebExceptionStatusMessage + ">");

                eRes = WLANERRES.UNEXP_NET_ERR;

                // TLS handshake and certificate trust failures get their own codes, so that a
                // listener which stops the ticker can tell them apart from plain network errors.
                if (WebExceptionStatus.SecureChannelFailure == m_dwErrorFromInternet)
                {
                    eRes = WLANERRES.PROVIDERHTTPSCERTEXPINVAL;
                }
                else if (WebExceptionStatus.TrustFailure == m_dwErrorFromInternet)
                {
                    eRes = WLANERRES.PROVIDERHTTPSCERTINVALID;
                }

                // Failures count across ticks. With counts 1 to 4 the tick returns NONE and the
                // timer keeps running; at count 5 the error code is returned.
                this._RepeatingErrorCount++;
                //
                // exception to handle the repeating errors
                //
                if (this._RepeatingErrorCount > 4)
                {
                    // This signal's return value is ignored, so eRes is still returned and the
                    // ticker stops unless the listener's later answer to Ticker_OnTimerResult
                    // changes it.
                    SignalTickerEvent(TickerEvents.ETICKEVENTS.Ticker_InetError, m_dwErrorFromInternet, httpFile.WebExceptionStatusMessage);
                } 
                else 
                 {
                    this.Trace(" tolerate some errors #" + this._RepeatingErrorCount + " ProcessOneTick error ");
                    // Overrides the certificate-specific code too, so a tolerated TLS failure
                    // looks just like success to the caller.
                    eRes = WLANERRES.NONE;
                 }
                return eRes;
            }

            HttpStatusCode wStatusCode;

            // Get Status
            wStatusCode = httpFile.QueryInfoStatusCode();

            Trace("NOTICE ProcessOneTick status code is " + wStatusCode.ToString());

            string strContent;

            // Any status other than 200, redirects included, counts as a failure.
            if (wStatusCode != HttpStatusCode.OK)
            {
                Trace("ERR ProcessOneTick Error: Got status code "
                        + wStatusCode.ToString());

                // This uses the same counter and threshold as network errors: the fifth failure in
                // a row returns NAVIGATE_NOTOK.
                this._RepeatingErrorCount++;
                //
                // exception to handle the repeating errors
                //
                if (this._RepeatingErrorCount > 4)
                {
                    eRes = WLANERRES.NAVIGATE_NOTOK;
                }
                else
                {
                    this.Trace(" tolerate some errors #" + this._RepeatingErrorCount + " ProcessOneTick Got status code error ");
                    eRes = WLANERRES.NONE;
                }
            }
            else
            {

                // WLAN, parse content.. what redirects content is expected
                // read the relevant content...

                strContent = httpFile.GetContent();

                string strFilename = "tmo_ProcessOneTick";
                // The suffix is the event ID minus 41. timerCb increments the ID before each tick,
                // so the first tick sees 43 and writes "tmo_ProcessOneTick2".
                strFilename += (m_nTickerTimerEventID - 41); // this was a 42, map to 1
                httpFile.Save2File(strFilename);
                Trace("NOTICE ProcessOneTick pre parser start");

                // If the content cannot be parsed, that counts as a tolerated failure, handled in
                // the else branch below.
                if (m_pcTalvoZoAuth.ParseXMLContent(strContent))
                {
                    if (m_pcTalvoZoAuth.GetMessageType() == TalvoZoWISPrParser.EMESSAGETYPE.AUTHENTICATION_NOTIFICATION)
                    {
                        // The counter is reset by this message type alone, whatever the response
                        // code turns out to be.
                        this._RepeatingErrorCount = 0;
                        if (m_pcTalvoZoAuth.GetResponseCode() == TalvoZoWISPrParser.ERESPONSECODE.LOGINSUCCESS)
                        {
                            Trace("NOTICE ProcessOneTick parser ok");
                            
                            // SetAction re-applies the stored proof-of-life timeout, which the
                            // thread uses for its next wait.
                            SetTickerURL(strStartUrl);
                            SetAction(this.m_dwProofOfLiveTimeout);   
                                                                        
                            eRes = WLANERRES.NONE; // this provider needs to continue; we have to keep alive...					
                        }
                        else if (TalvoZoWISPrParser.ERESPONSECODE.LOGINFAILED
                                    == m_pcTalvoZoAuth.GetResponseCode())
                        {
                            Trace("ERR SignalTimerSec:: Error: message type redirection, resonse code not ok: "
                                + m_pcTalvoZoAuth.GetResponseCode().ToString());

                            // There is no tolerance here: a refused login ends the ticker on this
                            // very tick, unless the listener changes the result.
                            eRes = WLANERRES.TALVOZO_ACCESSNOTGRANTED;
                        }
                        else
                        {
                            Trace("ERR SignalTimerSec:: Error: message type redirection, resonse code not ok: "
                                + m_pcTalvoZoAuth.GetResponseCode().ToString());

                            // Any other response code also stops the ticker at once.
                            eRes = WLANERRES.NAVIGATE_NOTOK;
                        }
                    }
                    else
                    {
                        Trace("ERR SignalTimerSec:: Error: message type, not ok: "
                            + m_pcTalvoZoAuth.GetMessageType().ToString());

                        // A parsed reply of the wrong message type counts toward the same
                        // five-in-a-row limit.
                        this._RepeatingErrorCount++;
                        //
                        // exception to handle the repeating errors
                        //
                        if (this._RepeatingErrorCount > 4)
                        {
                            eRes = WLANERRES.NAVIGATE_NOTOK;
                        }
                        else
                        {
                            this.Trace(" tolerate some errors #" + this._RepeatingErrorCount + " ProcessOneTick message type, not ok error ");
                            eRes = WLANERRES.NONE;
                        }
                    }
                }
                else
                {
                    // Reached when ParseXMLContent returns false.
                    this._RepeatingErrorCount++;
                    //
                    // exception to handle the repeating errors
                    //
                    if (this._RepeatingErrorCount > 4)
                    {
                        eRes = WLANERRES.NAVIGATE_NOTOK;
                    }
                    else
                    {
                        this.Trace(" tolerate some errors #" + this._RepeatingErrorCount + " ProcessOneTick unknown response to the keepalive  url error ");
                        eRes = WLANERRES.NONE;
                    }
                }
            }
            return eRes;
        }

        /// <summary>
        /// The #define at the top of this file keeps these calls compiled in; without it they would
        /// be dropped.
        /// </summary>
        [Conditional("TRACE_ON")]
        void Trace(string str)
        {
            OutputHelper.WriteLine("TMH-FWPrTr: " + str);
        }
    }
}
