using System;
using System.Threading;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using Fendavel.MSystemHlp.Web;


namespace MCommon.Dialer.HSSession
{
    /// <summary>
    /// This class will represent the http session
    /// </summary>
    internal class HttpSession
    {
        // private members
        private string _UserAgent = null;
        private HttpFile _HttpFile = null;
        private HttpRequest _HttpRequest = null;
        /// <summary>
        /// Serializes Navigate so only one request uses the shared HttpRequest and HttpFile at a
        /// time.
        /// </summary>
        private object _RequestEngineLock = new object();
        /// <summary>
        /// Guards the current request number, _HttpFile and the finish event against engine
        /// callbacks that belong to an earlier request.
        /// </summary>
        private object _CallbackLock = new object();
        private int _nRequestGeneration = 0;
        /// <summary>
        /// Set by ResultEventHandler when the engine finishes; Navigate waits on it as wait index
        /// 0.
        /// </summary>
        private ManualResetEvent _heventTerminateThread = null;

        //
        // The class can receive a user break event handle that will cause an interrupt in a connection attempt process.
        //
        // class data members
        private ManualResetEvent m_hUserBreakEvent = null;
        /// <summary>
        /// Set by Break to stop a wait in progress; Navigate resets it before each request, so a
        /// Break made before Navigate starts has no effect.
        /// </summary>
        private ManualResetEvent m_hDestroyEvent = null;

        // sets the user break event event handle.
        public void SetUserBreakEvent(ManualResetEvent hUserBreakEvent)
        {
            // The caller owns this event; it is only waited on here, never set or reset, so it
            // stays signalled until the owner resets it.
            m_hUserBreakEvent = hUserBreakEvent;
        }

        //
        // Break - breaks the process of the Http Session if such exist.
        //
        public void Break()
        {
            // If we are in the middle of a navigation, signal it to break.
            if (m_hDestroyEvent != null)
            {
                // Wakes a waiting Navigate with NAVIGATE_NOTOK; it does not stop the engine
                // itself.
                m_hDestroyEvent.Set();
            }
        }

        //
        // HttpSession constructor
        //
        public HttpSession()
        {
            string m_strUserAgent = "Mozilla/4.0 (compatible; Online Manager V2.101 talvozo_wispr1)";

            //
            // initialize the members
            //
            // HttpSession object data.
            _UserAgent = m_strUserAgent;
            _heventTerminateThread = new ManualResetEvent(false);
            // Redundant after constructing with false, but harmless.
            _heventTerminateThread.Reset();
            m_hDestroyEvent = new ManualResetEvent(false);
            m_hDestroyEvent.Reset();
            m_hUserBreakEvent = null;

            _HttpRequest = new HttpRequest();
            _HttpRequest.EnableDebugHttpRequest(true);
            // Each navigation opens a fresh connection instead of reusing one.
            _HttpRequest.KeepAlive = false;

            _HttpFile = null;
        }

        /// <summary>
        /// This function will navigate to a given URL.
        /// </summary>
        /// <param name="nVerb">The web verb (GET, PUT etc). </param>
        /// <param name="strUrl">The URL that is the target. </param>
        /// <param name="bAllowSecurityUserPrompt">Not used.</param>
        /// <param name="dwRequestServiceType">Not used.</param>
        /// <param name="lpOptional">depends on method.</param>
        /// <param name="ReadTimeout">Not used.</param>
        /// <returns>an HttpFile object (will be treated as pointer to the file).</returns>
        public HttpFile Navigate(
            HttpRequest.HTTP_VERB nVerb,
            string strUrl,
            bool bAllowSecurityUserPrompt = false,
            long dwRequestServiceType = 0,
            string lpOptional = null,          // POST data in a string: "a=b&b=c" or XML context: "<tag><message>testtext</message></tag>"
            int ReadTimeout = 60)
        {
            WLANERRES nRetVal = WLANERRES.NONE;

            //
            // start the request,
            // Allow only one request in the same time.
            //
            lock (_RequestEngineLock)
            {
                // set the custom headers
                _HttpRequest.UserAgent = _UserAgent;

                // Set some HttpRequest options
                _HttpRequest.AllowAutoRedirect = false;
                _HttpRequest.Method = nVerb;
                // ReadTimeout from the caller is ignored; this fixed value is always used.
                _HttpRequest.ReadTimeout = 240;
                _HttpRequest.PostData = lpOptional;

                // Both events must be cleared before starting, or a signal left over from the last
                // request would end this wait at once.
                int nGeneration;
                lock (_CallbackLock)
                {
                    nGeneration = ++_nRequestGeneration;
                    _heventTerminateThread.Reset();
                    // A new HttpFile per call, so a result returned earlier is not overwritten; the
                    // engine callbacks of this request only write into this field.
                    _HttpFile = new HttpFile();
                }
                m_hDestroyEvent.Reset();
                SignalNavigate_PreRequest(_HttpFile);

                //
                // start the engine
                //
                Uri workingUri = new Uri(strUrl);
                if (!_HttpRequest.Start(
                    new HttpRequest.WebCBEventHandler(delegate(object s, HttpRequest.WebCBEventArgs a) { lock (_CallbackLock) { return (nGeneration == _nRequestGeneration) ? WebCBEventHandler(s, a) : HttpRequest.WebCBRet.ABORT; } }),
                    new HttpRequest.ResultEventHandler(delegate(object s, HttpRequest.ResultEventArgs a) { lock (_CallbackLock) { if (nGeneration == _nRequestGeneration) { ResultEventHandler(s, a); } } }),
                    "HttpSession",          // logtimestamp
                    workingUri,             // Uri 
                    null)                   // InternetProxySettings
                )
                {
                    // A start failure is reported as BadRequest with IsFinished set, so the
                    // getters return the empty result.
                    nRetVal = WLANERRES.NAVIGATE_NOTOK;
                    _HttpFile.StatusCode = HttpStatusCode.BadRequest;
                    _HttpFile.NavigateCode = nRetVal;
                    _HttpFile.IsFinished = true;
                    SignalNavigate_PostRequest(_HttpFile);
                    return _HttpFile;
                }

                SignalNavigate_PostRequest(_HttpFile);

                //
                // Wait until request is finished, Timeout or User break event.
                //
                Trace("HttpSession.Navigate() == about to wait for the termination. Sync using: ResultEventHandler");

                DateTime startTime = DateTime.Now;
                // The order fixes the WaitAny indexes checked below: 0 finished, 1 Break, 2 user
                // break; the third slot exists only when a user break event was set.
                WaitHandle[] a_hAll = (m_hUserBreakEvent != null) ? new WaitHandle[3] { _heventTerminateThread, m_hDestroyEvent, m_hUserBreakEvent } : new WaitHandle[2] { _heventTerminateThread, m_hDestroyEvent };

                int dwRet;
                // The remaining budget is two minutes less time already used; it can never be
                // negative, because negative TimeSpans other than infinite make WaitAny throw.
                TimeSpan tsUsed = DateTime.Now - startTime;

                TimeSpan TwoMinutes = new TimeSpan(0, 2, 0);
                if (TwoMinutes > tsUsed)
                {
                    tsUsed = TwoMinutes - tsUsed;
                }
                else
                {
                    // Yields zero, so WaitAny only polls.
                    tsUsed = tsUsed - tsUsed;
                }

                // WaitAny returns the lowest signalled index, so a finished request wins over a
                // simultaneous Break or user break.
                dwRet = WaitHandle.WaitAny(a_hAll, tsUsed, false);

                // In case we waited till timeout
                if (WaitHandle.WaitTimeout == dwRet)
                {
                    TimeSpan dTime = DateTime.Now - startTime;
                    nRetVal = WLANERRES.NAVIGATE_NOTOK;

                    System.Diagnostics.Debug.WriteLine("HttpSession.Navigate() == Terminated by timeout <WaitHandle.WaitTimeout>, Time since started=" + dTime.TotalSeconds);
                }
                else if (0 == dwRet)        // _heventTerminateThread
                {
                    // ResultEventHandler has already stored the outcome, so it is kept as is.
                    nRetVal = _HttpFile.NavigateCode;
                }
                else if (1 == dwRet)        // m_hDestroyEvent
                {
                    nRetVal = WLANERRES.NAVIGATE_NOTOK;
                }
                else if (2 == dwRet)        // m_hUserBreakEvent
                {
                    nRetVal = WLANERRES.USERBREAK;
                }

                // On timeout or break the engine may still run and write into this same HttpFile
                // after it is returned.
                _HttpFile.NavigateCode = nRetVal;

            }// end of lock(_RequestEngineLock)

            // send out the http file object.
            return _HttpFile;
        }


        // This function on the engine starting.
        private HttpRequest.WebCBRet WebCBEventHandler(object sender, HttpRequest.WebCBEventArgs args)
        {

            // Runs on the engine's thread; it writes into _HttpFile while Navigate waits.
            HttpRequest.WebCBRet webCBRet = HttpRequest.WebCBRet.APPLICATIONDATA;

            // Before the response is read only the request side is known; CONTINUE lets the engine
            // go on and read it.
            if (args.IsResponseNotRead == true)
            {
                // Getting all (needed) values from the REQUEST (not from RESPONSE)
                HttpWebRequest httpreq = (HttpWebRequest)args.Request;
                if (httpreq != null)
                {
                    // The certificate is taken from the service point, shared by requests to the
                    // same host, and is null for plain HTTP.
                    _HttpFile.ServicePoint_Certificate = httpreq.ServicePoint.Certificate;
                    _HttpFile.Address = httpreq.Address;
                }

                webCBRet = HttpRequest.WebCBRet.CONTINUE;
            }
            else
            {
                bool bIsNotEmpty = false;

                // Returned object from the engine (HttpRequest) after channel open, data was sent and response arrived.

                // Getting all (needed) values from the REQUEST (not from RESPONSE)
                HttpWebRequest httpreq = (HttpWebRequest)args.Request;
                if (httpreq != null)
                {
                    _HttpFile.ServicePoint_Certificate = httpreq.ServicePoint.Certificate;
                    _HttpFile.Address = httpreq.Address;
                }

                // Will be called only in cases the RESPONSE is valid (HTTP status code 200, 400, ...etc.
                HttpWebResponse httpres = (HttpWebResponse)args.Response;
                // Non-2xx responses also arrive here, so 302, 403 and similar statuses are
                // recorded like 200.
                if (httpres != null)
                {
                    _HttpFile.Headers = httpres.Headers;
                    bIsNotEmpty = true;
                    _HttpFile.StatusCode = httpres.StatusCode;
                    _HttpFile.Content = args.RequestReadData.ToString();
                    _HttpFile.IsFinished = true;
                }

                if (bIsNotEmpty == false)
                {   // Means the engine haven't received any information
                    // No response object means nothing to hand to the application, so the engine
                    // is told to stop.
                    webCBRet = HttpRequest.WebCBRet.ABORT;
                }
                else
                {   // There are some external data to be obtained
                    webCBRet = HttpRequest.WebCBRet.APPLICATIONDATA;
                }

            }

            Trace("inside the finished loop");
            return webCBRet;
        }

        // This function is called on the engine finish.
        private void ResultEventHandler(object sender, HttpRequest.ResultEventArgs args)
        {
            Trace("Got the ResultEventHandler");
            Trace("Session was " + ((args.Success) ? "Success" : "Failed"));

            if (args.Success == true)
            {
                _HttpFile.NavigateCode = WLANERRES.NONE;
            }
            else
            {
                // A binding timeout is reported as TIMEOUT with an empty message; any other
                // failure keeps the engine's status and message.
                if (args.Reason == HttpRequest.EndHttpRequestReason.BindingTimeout)
                {
                    _HttpFile.NavigateCode = WLANERRES.TIMEOUT;
                    _HttpFile.WebStatus = WebExceptionStatus.Timeout;
                    _HttpFile.WebExceptionStatusMessage = string.Empty;
                }
                else
                {
                    _HttpFile.NavigateCode = WLANERRES.NAVIGATE_NOTOK;
                    _HttpFile.WebStatus = args.Status;
                    _HttpFile.WebExceptionStatusMessage = args.WebExceptionStatusMessage;
                }
            }

            // alert the waiting thread that the operation is done.
            _heventTerminateThread.Set();
        }

        void SignalNavigate_PreRequest(HttpFile httpFile)
        {
            if (m_pcSessionNavigateCB != null)
            {
                m_pcSessionNavigateCB.OnNavigate_PreRequest(httpFile);
            }
        }

        void SignalNavigate_PostRequest(HttpFile httpFile)
        {
            // Remembers the file for the session; it is written but not read in this class.
            m_hWorking = httpFile;
            if (m_pcSessionNavigateCB != null)
            {
                m_pcSessionNavigateCB.OnNavigate_PostRequest(httpFile);
            }
        }

        /// <summary>
        /// allow to set a ISessionNavigateCB callback class to be used.
        /// Could be used in order to alert who creates the object about events happining
        /// in the session.
        /// </summary>
        /// <param name="pcSessionNavigateCB">The passed callback object that will be used.</param>
        public void SetSessionNavigateCB(ISessionNavigateCB pcSessionNavigateCB)
        {
            m_pcSessionNavigateCB = pcSessionNavigateCB;
        }

        // m_pcSessionNavigateCB to be used on callback events.
        private HttpSession.ISessionNavigateCB m_pcSessionNavigateCB = null;
        private HttpFile m_hWorking = null;

        //
        // interface ISessionNavigateCB
        //
        public interface ISessionNavigateCB
        {
            void OnNavigate_PreRequest(HttpFile httpFile);
            void OnNavigate_PostRequest(HttpFile httpFile);
        }

        /// <summary>
        /// Calls vanish unless TRACE_ON is defined; the string concatenations in the arguments are
        /// then not evaluated either.
        /// </summary>
        [Conditional("TRACE_ON")]
        private void Trace(string str)
        {
        }
    }
}
