/*
 * Queues usage-report URIs under a category and sends them in the background. The Enqueue and Send
 * wrappers pass through ProcessEnqueue, which drops bad input and repeated categories, and a
 * thread-pool timer created after Start sends one queued entry every five seconds with a web
 * request, following one client-side meta refresh. SendNow instead runs a DorrolorRequest directly
 * and waits for its result event or the terminate event, falling back to the queue on timeout or
 * stop. Start must run first, because it creates the wait handles and the queue and reloads the
 * entries that the previous Stop wrote to a per-user XML file. The queue is shared by callers, the
 * timer callback and persistence, and every access locks on the queue object itself.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using System.Windows;
using ELBEREN.CoreStorage;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;
using Fendavel.MSystemHlp;
using MCommon;
using Common;
using ObmeRia.Model;

namespace BELVOLIA.Main
{
    /// <summary>
    /// Also acts as the request callback: SendNow passes this instance to DorrolorRequest.Start, so
    /// the request can query IsRasOnline on it.
    /// </summary>
    internal class DorroLorReporting : IDorrolorRequestCB, IDorroLorReporting
    {
        /// <summary>
        /// One queued report: Category is the key for duplicate checks, Uri is the absolute address
        /// requested by BufferChecker, and AllowRedirects becomes the request's AllowAutoRedirect.
        /// </summary>
        private class DorroLorCommand
        {
            public String Category;
            public String Uri;
            public Boolean AllowRedirects;
        }

        /// <summary>
        /// Created in Start, and every access takes a lock on the queue itself. Before Start it is
        /// null, so enqueueing throws and EnqueueDorroLorFollowRedirects swallows the exception.
        /// </summary>
        private Queue<DorroLorCommand> transmissionQueue;

        /// <summary>
        /// Prefix for every URI built by the wrapper methods below, and also passed to
        /// DorrolorRequest.Start as the base URI.
        /// </summary>
        private const string OMDorrolorBaseURI = "http://redirect.example/access-software/om/";
        /// <summary>
        /// Total wait budget in SendNow, measured from the moment the request is built, so setup
        /// time is subtracted from it.
        /// </summary>
        private int _ReadTimeout = 25; // DorroLor-Anfrage Timeout in Sekunden
        /// <summary>
        /// Holds the request currently running in SendNow, so that a later SendNow or Stop can stop
        /// it before replacing or dropping it.
        /// </summary>
        private DorrolorRequest _ProgramUsedInPixer = null;
        private IConfiguration _config;
        private ITAHMAppModelMain _lorravexApp;
        /// <summary>
        /// Set only by Stop; SendNow checks it before sending and waits on it together with
        /// InPixallDone.
        /// </summary>
        private ManualResetEvent _heventTerminateThread;

        /// <summary>
        /// Signalled by the DorrolorResult handler and reset before and after each SendNow so that
        /// a stale signal cannot count as success.
        /// </summary>
        private ManualResetEvent InPixallDone;
        private int _Counter = 0;

        Thread sendingReportsThread;
        System.Threading.Timer stateTimer;
        Boolean isSystemShuttingDown;
        /// <summary>
        /// Taken with Monitor.TryEnter so that timer ticks never run BufferChecker at the same
        /// time.
        /// </summary>
        private readonly object _lock_BufferChecker = new object();

        #region Persistieren offline versandter DorroLor-Requests
        /// <summary>
        /// {0} is filled with Environment.UserName, so each Windows user gets a separate report
        /// file in user storage.
        /// </summary>
        private const string FileNameReports = @"\DorroLor{0}Reports.xml";
        private const string LabelReportList = "Reports";
        private const string LabelReport = "Report";
        private const string LabelTime = "Time";
        private const string LabelEntry = "Value";
        private const string LabelCategory = "Type";
        private const string LabelOption = "Option";

        #endregion //Persistieren offline versandter DorroLor-Requests

        public DorroLorReporting()
        {
        }

        /// <summary>
        /// Exceptions from ProcessEnqueue are swallowed here, so callers never see a failure,
        /// including the one thrown before Start when the queue is still null.
        /// </summary>
        public void EnqueueDorroLorFollowRedirects(string uri, string category)
        {
            _Counter++;//is for debugging only

            try
            {
                ProcessEnqueue(uri, category, true);
            }
            catch (Exception)
            {
            } 
        }

        /// <summary>
        /// Silently ignores empty URIs, empty categories and URIs that are not well-formed absolute
        /// URIs, so a relative path such as "guide/x" is never queued.
        /// </summary>
        private void ProcessEnqueue(string uri, string category, Boolean allowRedirects)
        {
            if (String.IsNullOrEmpty(uri)) return;
            if (String.IsNullOrEmpty(category)) return;
            if (!System.Uri.IsWellFormedUriString(uri, UriKind.Absolute)) return;

            lock (transmissionQueue)
            {
                // Category comparison is ordinal and case-sensitive, so "WLAN I Bandwidth test"
                // queued twice keeps one entry, but a variant differing only in case is added.
                Boolean isNewEntry = true;
                if (category.Equals(@"prolongation"))
                {
                    // immer dabei
                    isNewEntry = true;
                }
                else
                {
                    // jede Kategorie ist aber nur einmal in der Queue enthalten
                    foreach (var _Request in transmissionQueue)
                    {
                        if (_Request.Category.Equals(category))
                        {
                            isNewEntry = false;
                            break;
                        }
                    }
                }

                if (isNewEntry)
                {
                    DorroLorCommand _Request = new DorroLorCommand();
                    _Request.Category = category;
                    _Request.Uri = uri;
                    _Request.AllowRedirects = allowRedirects;

                    transmissionQueue.Enqueue(_Request);
                }
            }// lock
        }

        /// <summary>
        /// Order matters: the events and the queue must exist before persisted entries are loaded
        /// into the queue, and the timer is started only after that.
        /// </summary>
        public void Start(IConfiguration config, ITAHMAppModelMain lorravexApp)
        {
            // Global variables that the worker threads need:
            _heventTerminateThread = new ManualResetEvent(false);
            _heventTerminateThread.Reset();
            InPixallDone = new ManualResetEvent(false);
            InPixallDone.Reset();
            _config = config;
            _lorravexApp = lorravexApp;
            isSystemShuttingDown = false;

            transmissionQueue = new Queue<DorroLorCommand>();
            // Loading does not run the duplicate check, so entries come back exactly as they were
            // written.
            LoadPersistedInpixe();

            StartReporting();
        }

        /// <summary>
        /// Works before Start as well, because the event and the queue are null-checked.
        /// </summary>
        public void Stop()
        {
            // Wakes a SendNow that is blocked in WaitAny on index 0, which then requeues its
            // report if it was allowed to.
            if (_heventTerminateThread != null)
                _heventTerminateThread.Set();
            // DorroLorRequest stoppen - bei Timeout stießen wir hier u.U. auf eine Exception
            if (_ProgramUsedInPixer != null)
            {
                _ProgramUsedInPixer.Stop();
                _ProgramUsedInPixer = null;
            }

            _config = null;
            _lorravexApp = null;

            // Makes a timer tick that is already running return before it dequeues anything.
            isSystemShuttingDown = true;

            if (stateTimer != null)
            {
                // The timer is disposed but not set to null.
                stateTimer.Dispose();
            }

            // Runs last, so entries left in the queue by the steps above are written to the
            // per-user file.
            PersistInpixe();
        }

        /// <summary>
        /// Blocks for up to _ReadTimeout seconds. Returns true only when DorrolorResult fired. On
        /// timeout or stop, the event is requeued if allowEnqueue is set. A null config counts as
        /// reporting allowed. Start must have run first, because the wait handles are created
        /// there.
        /// </summary>
        public Boolean SendNow(string uri, string category, Boolean allowEnqueue = true, Boolean ignoreConfigSetting = false)
        {
            Boolean success = false;

            _Counter++;//is for debugging only 

            if ((!ignoreConfigSetting) && (_config != null) && (!_config.UsageDataReportingEnabled))
                return success;

            // Waits 10 ms on the terminate event; once Stop has set it, the report is only queued
            // for persistence, not sent.
            if (_heventTerminateThread.WaitOne(10, false))  // Stoppen des Programms
            {
                if (allowEnqueue)
                    EnqueueDorroLorFollowRedirects(uri, category);
                return success;
            }

            DateTime StTime = DateTime.Now;

            // Stops any earlier request that is still referenced, so only one DorrolorRequest is
            // tracked at a time.
            if (_ProgramUsedInPixer != null)
            {
                _ProgramUsedInPixer.Stop();
                _ProgramUsedInPixer = null;
            }

            DorrolorRequest request = new DorrolorRequest();
            _ProgramUsedInPixer = request;
            // The request's own ReadTimeout is set separately from the _ReadTimeout budget used
            // for the wait below.
            request.ReadTimeout = 20;
            request.DorrolorResult += new DorrolorRequest.DorrolorResultEventHandler(_ProgramUsedInPixer_DorrolorResult);

            try
            {
                // Proxyeinstellungen des Systems holen
                InternetProxySettings pSettings;
                SystemErrorCodes ec = IpRoutingHelper.GetProxySettings(out pSettings);
                request.UserProxySettings = pSettings;

                // Cleared before Start so a signal left over from an earlier request cannot end
                // this wait early.
                InPixallDone.Reset();
                Boolean bRStart = request.Start(this, new Uri(uri), category, OMDorrolorBaseURI);

                WaitHandle[] event_handles = new WaitHandle[2];
                event_handles[0] = _heventTerminateThread;
                event_handles[1] = InPixallDone;

                // Errechne Restzeit für die DorroLor Anfrage
                TimeSpan doneTime = DateTime.Now - StTime;
                TimeSpan remainingTime = new TimeSpan(0, 0, _ReadTimeout);
                // Remaining wait is clamped at zero: if setup took 2 s the wait is 23 s, and if it
                // took 30 s the wait is zero, since doneTime - doneTime is TimeSpan.Zero.
                TimeSpan fuzzyTime = (remainingTime > doneTime) ? (remainingTime - doneTime) : (doneTime - doneTime);
                // Index 0 means Stop was called, index 1 means the result event fired, and
                // WaitTimeout means neither happened within the time left.
                int result = WaitHandle.WaitAny(event_handles, fuzzyTime, false);

                // Timeout?
                if (System.Threading.WaitHandle.WaitTimeout == result)
                {
                    TimeSpan enqueueTime = DateTime.Now - StTime;

                    // Requeued entries always follow redirects, because
                    // EnqueueDorroLorFollowRedirects passes true.
                    if (allowEnqueue)
                        EnqueueDorroLorFollowRedirects(uri, category);
                }
                else if (result == 0) // Programm-Stop?
                {
                    if (allowEnqueue)
                        EnqueueDorroLorFollowRedirects(uri, category);
                }
                else if (1 == result) // DorroLor-Antwort erhalten
                {
                    success = true;
                }
            }
            finally
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added above.
                request.DorrolorResult -= new DorrolorRequest.DorrolorResultEventHandler(_ProgramUsedInPixer_DorrolorResult);
                InPixallDone.Reset();
            }
            
            return success;
        }

        /// <summary>
        /// Runs SendNow on its own background thread and discards its result, so the caller does
        /// not block for up to 25 seconds.
        /// </summary>
        public void SendNowAysnc(string uri, string category, Boolean allowEnqueue = true, Boolean ignoreConfigSetting = false)
        {
            Common.ThreadingHelper.DoAsyncInOwnBGThread(() =>
            {
                var _Sended = SendNow(uri, category, allowEnqueue, ignoreConfigSetting);
            }, "NotTrackingDorroLor");
        }

        public void EnqueueFAQFachglossar(bool? inetAvailability)
        {
            // Both null and false skip the report; only a known true availability queues it.
            if (inetAvailability != true)
                return;

            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"guide/r100-ver/r100-ver2014/faq-fachglossar/",
                @"R100_VER_2013.1 FAQ Fachglossar");
        }

        public void EnqueueDorroLorCnfWLANChannelCalled()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"guide/wlan/c1/ac_wo_eu/",
                @"WLAN I Channel change called");
        }

        public void EnqueueDorroLorCnfWLANChannelSuccess()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"guide/wlan/c1/ac_eu/",
                @"WLAN I Channel change was successfull");
        }

        public void EnqueueDorroLorBandwidthTestCalled()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"guide/wlan/c1/tp/",
                @"WLAN I Bandwidth test");
        }

        public void EnqueueDorroLorReepaterW100FirmwareupgradeSuccess()
        {
            // The category ends with the current time of day in seconds, for example "…at
            // 36000.5s" at 10:00:00.5, so almost every call has a different category and passes
            // the duplicate check.
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"guide/wlan/c1/firm/",
                String.Format(@"WLAN I Repeater W100 succesfull firmware upgrade at {0}s", DateTime.Now.TimeOfDay.TotalSeconds));
        }

        public void SendMobileContractBooked()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"tarif/mo/b/cav/",
                @"Mobile contract booked from CAV.");
        }

        public void SendMobileContractReactivated()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"tarif/mo/r/cav/",
                @"Mobile contract reactivated after deactivation from CAV.");
        }

        public void SendSpeedportTroubleshooting()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"campaign/speedport_fehlersuche/",
                @"Called speedport website from troubleshooting tooltip.");
        }

        public void SendHotspotCredentialsSaved()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"units/4/track/stp-confirm/",
                @"Direct Login hotspot credentials saved.");
        }

        public void SendHotspotAuthenticating()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"units/4/track/stp-success/",
                @"Direct Login hotspot authentication success.");
        }

        public void SendManualDownload()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"download/om/open3/",
                @"Manual download Smart OM open3");
        }

        public void SendSpeedportWLan()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"support/speedport/l2/wlan/",
                @"D100 WLAN support page requested.");
        }

        public void SendBrowserOpened()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"connect/browser/",
                @"Internet browser opened.");
        }

        public void SendHotSpotUsingIsActive()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"units/4/track/start/",
                @"WLAN hotspot is actively used at this moment.");
        }

        public void SendHotSpotUsingIsInactive()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"units/4/track/stop/",
                @"WLAN hotspot is not used at this moment.");
        }

        public void SendMobileOnlineDuringLastSignallingMonth()
        {
            EnqueueDorroLorFollowRedirects(
                OMDorrolorBaseURI + @"connect/mobile/online/",
                @"Mobile internet was online at least one time during last signalling month.");
        }
        #region IDorrolorRequestCB Members

        /// <summary>
        /// Returns false when the app model or its client-info source is missing, and otherwise
        /// reports that source's IsRasOnline result.
        /// </summary>
        bool IDorrolorRequestCB.IsRasOnline()
        {
            // If: we're not online, we can't use DorroLor
            bool israsOnline = false;
            if (_lorravexApp != null)
            {
                MInfraISClientInfoMain infoSrc = _lorravexApp.GetMInfraISClientInfoMain();
                if (infoSrc != null)
                    israsOnline = infoSrc.IsRasOnline();
            }

            return israsOnline;
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Called when the request raises DorrolorResult; setting InPixallDone makes WaitAny in
        /// SendNow return 1, which counts as success.
        /// </summary>
        public void _ProgramUsedInPixer_DorrolorResult(Object sender, DorrolorRequest.DorrolorResultEventArgs e)
        {
            InPixallDone.Set();
        }

        #endregion

        #region Persistieren offline versandter DorroLor-Requests

        /// <summary>
        /// Offline-Reports aus dem Storage einlesen
        /// </summary>
        private void LoadPersistedInpixe()
        {
            string strEntry = String.Empty, strCategory = String.Empty,
                strTime = String.Empty, strOption = String.Empty, strRedirects = String.Empty;

            try
            {
                // A missing document or a missing root element loads nothing; each Report child is
                // read for its Value, Type and Option attributes, and Time is ignored.
                var doc = ELBERENCoreStorage.ReadDocument(ELBERENStorageLocation.User, String.Format(FileNameReports, Environment.UserName));
                if (doc != null && doc.DocumentElement != null)
                {
                    foreach (XmlElement node in doc.DocumentElement.SelectNodes(LabelReport))
                    {
                        strEntry = node.GetAttribute(LabelEntry);
                        if (String.IsNullOrEmpty(strEntry)) continue; // der Value darf nicht leer sein

                        strCategory = node.GetAttribute(LabelCategory);
                        if (String.IsNullOrEmpty(strCategory)) continue; // der Category darf nicht leer sein

                        Boolean allowRedirects = false;
                        strOption = node.GetAttribute(LabelOption);

                        if (!String.IsNullOrEmpty(strOption))
                        {
                            // Any Option containing FOLLOW_REDIRECTS turns redirects on; an empty
                            // or absent Option leaves them off.
                            if (strOption.Contains(@"FOLLOW_REDIRECTS"))
                                allowRedirects = true;
                        }

                        // If an exception stops the loop, the entries already enqueued before it
                        // stay in the queue.
                        lock (transmissionQueue)
                        {
                            DorroLorCommand _Request = new DorroLorCommand();
                            _Request.Category = strCategory;
                            _Request.Uri = strEntry;
                            _Request.AllowRedirects = allowRedirects;

                            transmissionQueue.Enqueue(_Request);
                        }// lock
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Offline versandte Reports persistieren
        /// </summary>
        private void PersistInpixe()
        {
            try
            {
                if (transmissionQueue != null)
                {
                    XmlElement nodeReport;

                    var doc = new XmlDocument();
                    // The declaration is created first but is inserted before the root element
                    // only after the root has been appended.
                    XmlDeclaration xmldecl = doc.CreateXmlDeclaration(@"1.0", System.Text.Encoding.UTF8.BodyName, null);

                    var nodeReports = doc.CreateElement(LabelReportList);
                    XmlNode root = doc.AppendChild(nodeReports);
                    doc.InsertBefore(xmldecl, doc.DocumentElement);

                    lock (transmissionQueue)
                    {
                        foreach (var _Request in transmissionQueue)
                        {
                            nodeReport = doc.CreateElement(LabelReport);
                            // Time records when the entry was persisted, not when the report was
                            // queued.
                            nodeReport.SetAttribute(LabelTime, DateTime.Now.ToString());
                            nodeReport.SetAttribute(LabelCategory, _Request.Category);
                            nodeReport.SetAttribute(LabelEntry, _Request.Uri);
                            // Written as FOLLOW_REDIRECTS or an empty string, which is the form
                            // LoadPersistedInpixe checks for.
                            nodeReport.SetAttribute(LabelOption, _Request.AllowRedirects ? @"FOLLOW_REDIRECTS" : @"" );

                            XmlNode retVal = nodeReports.AppendChild(nodeReport);
                        }
                    }
                    // Overwrites the per-user file with the current queue, so an empty queue
                    // leaves a document holding only the Reports root element.
                    ELBEREN.CoreStorage.ELBERENCoreStorage.WriteDocument(ELBERENStorageLocation.User, String.Format(FileNameReports, Environment.UserName), doc);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Persistieren offline versandter DorroLor-Requests

        #region Sending

        private void StartReporting()
        {
            // This low-priority background thread only creates the timer and then ends; the
            // callbacks themselves run on thread-pool threads.
            sendingReportsThread = new Thread(this.ReportingThread);
            sendingReportsThread.Name = @"DorroLorThread";
            sendingReportsThread.Priority = ThreadPriority.Lowest;
            sendingReportsThread.IsBackground = true;
            sendingReportsThread.Start();
        }

        private void ReportingThread()
        {
            try
            {
                TimerCallback timerDelegate = new TimerCallback(BufferChecker);

                // Because each tick sends at most one entry, ten queued reports need at least 50
                // seconds to drain.
                stateTimer = new System.Threading.Timer(timerDelegate, null, 5000, 5000);  // Start nach 5s, Intervall 5s
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Each tick checks the setting, the network and shutdown before removing exactly one entry
        /// from the head of the queue and requesting its URI.
        /// </summary>
        private void BufferChecker(Object stateInfo)
        {
            WebRequest webReq;

            // Achtung: Content-Type can befindet sich nicht zuverlässig im response
            // erst nach einem redirect kommt der Content-Type auch ohne 'application/octet-stream' zum Tragen

            bool allowRedirects = false;
            bool netAvailable = false;

            // falls er schon läuft nicht starten
            if (!Monitor.TryEnter(_lock_BufferChecker))
                return;

            try
            {
                // When reporting is disabled, all queued entries are discarded rather than kept
                // for later; a null config counts as enabled.
                if ((_config != null) && (!_config.UsageDataReportingEnabled))
                {
                    lock (transmissionQueue)
                    {
                        transmissionQueue.Clear();
                    }
                    return;
                }

                netAvailable = false;
                // A missing app model or an unknown (null) availability is treated as offline, and
                // the entry stays queued for a later tick.
                var inetAvail = _lorravexApp != null
                                    ? _lorravexApp.IsINetAvailable()
                                    : null;
                if (inetAvail.HasValue)
                    netAvailable = inetAvail.Value;

                if (!netAvailable)// keine Internetverbindung
                    return;

                if (isSystemShuttingDown)
                    return;

                if (transmissionQueue.Count > 0)
                {
                    DorroLorCommand _Request;

                    lock (transmissionQueue)
                    {
                        // The entry leaves the queue before the request is sent, so if the request
                        // throws, the catch below returns without putting it back.
                        _Request = transmissionQueue.Dequeue();
                    }
                    string strURL = _Request.Uri;
                    webReq = WebRequest.Create(strURL);
                    // user agent muss auf 'Speedport Manager' gesetzt werden, damit eine Zielseite ihre clientseitgen Redirects fährt
                    String newUserAgent = @"Speedport Manager";
                    (webReq as HttpWebRequest).UserAgent = newUserAgent;
                    // let's background-request redirects as they are originally clicked within the form/page

                    if ((webReq as HttpWebRequest).AllowAutoRedirect != _Request.AllowRedirects)
                    {
                        allowRedirects = _Request.AllowRedirects;
                        (webReq as HttpWebRequest).AllowAutoRedirect = allowRedirects;
                    }

                    // send request
                    WebResponse response = webReq.GetResponse();

                    // detect client-side redirects
                    if (response.ContentType.ToLower().StartsWith(@"text/html"))
                    {
                        response = GetClientRedirectResponse(response);
                    }

                    // Closes whichever response is current, either the original one or the one
                    // returned by the redirect request.
                    response.Close();
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                Monitor.Exit(_lock_BufferChecker);
            }
        }
        /// <summary>
        /// Helper to detect if a meta-html content returns redirect information
        /// </summary>
        /// <param name="response">The server's response as WebResponse-Object</param>
        /// <returns>Returns the new response object generated by client-side redirect information contained within the response</returns>
        public WebResponse GetClientRedirectResponse(WebResponse response)
        {
            try
            {
                // Stream, um den Rückgabewert zu lesen.
                System.IO.StreamReader fs = new System.IO.StreamReader(response.GetResponseStream());

                // schreibe den Rückgabewert in einen Text
                String strResults = fs.ReadToEnd();
                fs.Close();
                fs.Dispose();

                // analyze content if clior-sided redirects are requested
                if (!String.IsNullOrEmpty(strResults))
                {
                    String strToken = @"<meta http-equiv='refresh' content='0;url=";
                    String strTerminator = @"'/>";
                    // The token check is case-insensitive in both places, so an upper-case META
                    // tag is also matched.
                    if (strResults.ToLower().Contains(strToken))
                    {
                        int iStart = strResults.IndexOf(strToken, StringComparison.OrdinalIgnoreCase) + strToken.Length;
                        // If the terminator is missing, iEnd is -1, Substring throws, and the
                        // catch returns the response held at that point.
                        int iEnd = strResults.IndexOf(strTerminator, iStart);

                        String strRedirectTarget = strResults.Substring(iStart, iEnd - iStart); // Ziel-URL
                        if (!String.IsNullOrEmpty(strRedirectTarget))
                        {
                            // close initial response
                            response.Close();
                            // create new request
                            WebRequest redirectReq = WebRequest.Create(strRedirectTarget);
                            // user agent muss auf 'Speedport Manager' gesetzt werden, damit eine Zielseite ihre clientseitgen Redirects fährt
                            String newUserAgent = @"Speedport Manager";
                            (redirectReq as HttpWebRequest).UserAgent = newUserAgent;
                            redirectReq.Method = @"GET";
                            // send request to redirect target
                            response = redirectReq.GetResponse();
                        }
                    }
                }
            }
            catch (Exception)
            {
                return response;
            }

            return response;
        }

        #endregion

        #region Debugging

        /// <summary>
        /// The #define DEBUG at the top of the file keeps calls to this Conditional method in the
        /// build.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugOut(String str)
        {
            OutputHelper.WriteLine(@"### DorroLor: " + str);
        }

        #endregion
    }
}
