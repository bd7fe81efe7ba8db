using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>
    /// One HTTP request at a time on its own thread, through HttpWebRequest. The caller's web
    /// callback sees the request before it is sent (IsResponseNotRead, ABORT stops here) and the
    /// response with its body read (also for HTTP error statuses); the result callback ends each
    /// request with its reason.
    /// </summary>
    public class HttpRequest : IDisposable
    {
        public enum HTTP_VERB
        {
            GET,
            POST,
            HTTP_VERB_GET = GET,
            HTTP_VERB_POST = POST,
        }

        /// <summary>What the web callback wants next.</summary>
        public enum WebCBRet
        {
            /// <summary>The application has taken its data; the request ends.</summary>
            APPLICATIONDATA,
            /// <summary>Go on (send the request, read the response).</summary>
            CONTINUE,
            /// <summary>Stop now.</summary>
            ABORT,
            Abort = ABORT,
            Continue = CONTINUE,
        }

        public enum EndHttpRequestReason
        {
            /// <summary>A response was received.</summary>
            Success,
            /// <summary>No connection could be made in time.</summary>
            BindingTimeout,
            /// <summary>The request failed (see Status and WebExceptionStatusMessage).</summary>
            WebError,
            /// <summary>The request body could not be sent.</summary>
            UploadError,
            /// <summary>The web callback or Stop ended the request before a response.</summary>
            Aborted,
        }

        public enum DownloadResultError
        {
            NoError,
            None = NoError,
            FileDownloadCancelled,
            HostNameNotFound,
            /// <summary>The server could not be reached or the transfer broke off.</summary>
            ConnectionError,
            /// <summary>The server answered with an error status (see the HTTP status).</summary>
            ServerError,
            /// <summary>The local file could not be written.</summary>
            FileError,
        }

        public class WebCBEventArgs : EventArgs
        {
            internal WebCBEventArgs(WebRequest request, WebResponse response, StringBuilder data)
            {
                Request = request;
                Response = response;
                RequestReadData = data;
            }

            /// <summary>True before the request is sent; the response is not there yet.</summary>
            public bool IsResponseNotRead
            {
                get { return Response == null; }
            }

            public WebRequest Request { get; private set; }

            public WebResponse Response { get; private set; }

            /// <summary>The response body as text (empty before the response is read).</summary>
            public StringBuilder RequestReadData { get; private set; }
        }

        public class ResultEventArgs : EventArgs
        {
            public bool Success { get; internal set; }
            public EndHttpRequestReason Reason { get; internal set; }
            public WebExceptionStatus Status { get; internal set; }
            public string WebExceptionStatusMessage { get; internal set; }
            public DownloadResultError DownloadError { get; internal set; }
            /// <summary>Number of the request on this HttpRequest (1 for the first).</summary>
            public int RequestCounter { get; internal set; }
        }

        public delegate WebCBRet WebCBEventHandler(object sender, WebCBEventArgs e);

        public delegate void ResultEventHandler(object sender, ResultEventArgs e);

        private readonly object _lock = new object();
        private Thread _thread;
        // true from Start until the result is about to be delivered, so the result callback (and a caller
        // woken by it) may start the next request
        private bool _running;
        private HttpWebRequest _current;
        private volatile bool _stopped;
        private int _requestCounter;
        private bool _debug;

        public HttpRequest()
        {
            Method = HTTP_VERB.GET;
            KeepAlive = true;
            AllowAutoRedirect = true;
            ReadTimeout = 30;
        }

        public string UserAgent { get; set; }

        public HTTP_VERB Method { get; set; }

        /// <summary>The POST body as text (sent as application/x-www-form-urlencoded, UTF-8).</summary>
        public string PostData { get; set; }

        /// <summary>The POST body as bytes; wins over PostData.</summary>
        public byte[] PostDataRaw { get; set; }

        /// <summary>Use the system's proxy when no proxy settings are handed to Start.</summary>
        public bool UseSystemDefaultProxy { get; set; }

        /// <summary>Go direct, whatever the settings say (devices in the home network).</summary>
        public bool DontUseProxy { get; set; }

        public bool KeepAlive { get; set; }

        public bool AllowAutoRedirect { get; set; }

        /// <summary>Timeout of connecting and of each read, in seconds.</summary>
        public int ReadTimeout { get; set; }

        /// <summary>Traces each step of the requests.</summary>
        public void EnableDebugHttpRequest(bool enable)
        {
            _debug = enable;
        }

        /// <summary>
        /// Starts the request on its own thread; false when one is still running or an argument is
        /// missing (then no callback comes).
        /// </summary>
        public bool Start(WebCBEventHandler webCallback, ResultEventHandler resultCallback, string logTag, Uri uri, InternetProxySettings proxySettings)
        {
            if (uri == null || resultCallback == null)
                return false;
            lock (_lock)
            {
                if (_running)
                    return false;
                _running = true;
                _stopped = false;
                int counter = ++_requestCounter;
                _thread = new Thread(() => Run(webCallback, resultCallback, logTag, uri, proxySettings, counter));
                _thread.IsBackground = true;
                _thread.Name = "HttpRequest " + logTag;
                _thread.Start();
                return true;
            }
        }

        /// <summary>Aborts the running request; its result callback reports Aborted.</summary>
        public void Stop()
        {
            _stopped = true;
            HttpWebRequest request;
            lock (_lock)
            {
                request = _current;
            }
            if (request != null)
                request.Abort();
        }

        public void Dispose()
        {
            Stop();
        }

        private void Trace(string logTag, string text)
        {
            if (_debug)
                OutputHelper.WriteLine("HttpRequest[" + logTag + "] " + text);
        }

        private void Run(WebCBEventHandler webCallback, ResultEventHandler resultCallback, string logTag, Uri uri, InternetProxySettings proxySettings, int counter)
        {
            ResultEventArgs result = new ResultEventArgs { RequestCounter = counter, Status = WebExceptionStatus.Success, DownloadError = DownloadResultError.NoError };
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = Method == HTTP_VERB.POST ? "POST" : "GET";
                request.UserAgent = UserAgent;
                request.KeepAlive = KeepAlive;
                request.AllowAutoRedirect = AllowAutoRedirect;
                request.Timeout = ReadTimeout > 0 ? ReadTimeout * 1000 : Timeout.Infinite;
                request.ReadWriteTimeout = request.Timeout;
                if (DontUseProxy)
                    request.Proxy = null;
                else if (proxySettings != null)
                    request.Proxy = proxySettings.CreateWebProxy();
                else if (UseSystemDefaultProxy)
                    request.Proxy = WebRequest.GetSystemWebProxy();
                lock (_lock)
                {
                    _current = request;
                }

                Trace(logTag, request.Method + " " + uri);
                if (_stopped || (webCallback != null && webCallback(this, new WebCBEventArgs(request, null, new StringBuilder())) == WebCBRet.ABORT))
                {
                    result.Reason = EndHttpRequestReason.Aborted;
                    result.DownloadError = DownloadResultError.FileDownloadCancelled;
                    return;
                }

                if (request.Method == "POST")
                {
                    byte[] body = PostDataRaw ?? Encoding.UTF8.GetBytes(PostData ?? string.Empty);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    try
                    {
                        using (Stream stream = request.GetRequestStream())
                        {
                            stream.Write(body, 0, body.Length);
                        }
                    }
                    catch (WebException ex)
                    {
                        Fail(result, ex, EndHttpRequestReason.UploadError);
                        return;
                    }
                    catch (IOException ex)
                    {
                        result.Reason = EndHttpRequestReason.UploadError;
                        result.Status = WebExceptionStatus.SendFailure;
                        result.WebExceptionStatusMessage = ex.Message;
                        return;
                    }
                }

                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex)
                {
                    response = ex.Response as HttpWebResponse;
                    if (response == null)
                    {
                        Fail(result, ex, EndHttpRequestReason.WebError);
                        return;
                    }
                }

                StringBuilder data = new StringBuilder();
                Encoding encoding = Encoding.UTF8;
                if (!string.IsNullOrEmpty(response.CharacterSet))
                {
                    try
                    {
                        encoding = Encoding.GetEncoding(response.CharacterSet);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                using (Stream stream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(stream, encoding))
                {
                    data.Append(reader.ReadToEnd());
                }
                Trace(logTag, "response " + (int)response.StatusCode + ", " + data.Length + " chars");
                result.Success = true;
                result.Reason = EndHttpRequestReason.Success;
                if (webCallback != null)
                    webCallback(this, new WebCBEventArgs(request, response, data));
            }
            catch (WebException ex)
            {
                Fail(result, ex, EndHttpRequestReason.WebError);
            }
            catch (IOException ex)
            {
                result.Success = false;
                result.Reason = _stopped ? EndHttpRequestReason.Aborted : EndHttpRequestReason.WebError;
                result.Status = WebExceptionStatus.ReceiveFailure;
                result.WebExceptionStatusMessage = ex.Message;
            }
            catch (NotSupportedException ex)
            {
                result.Reason = EndHttpRequestReason.WebError;
                result.Status = WebExceptionStatus.ProtocolError;
                result.WebExceptionStatusMessage = ex.Message;
            }
            finally
            {
                if (response != null)
                    response.Close();
                lock (_lock)
                {
                    _current = null;
                    _running = false;
                }
                Trace(logTag, "end: " + result.Reason + " " + result.Status);
                resultCallback(this, result);
            }
        }

        private void Fail(ResultEventArgs result, WebException ex, EndHttpRequestReason reason)
        {
            result.Success = false;
            result.Status = ex.Status;
            result.WebExceptionStatusMessage = ex.Message;
            if (_stopped || ex.Status == WebExceptionStatus.RequestCanceled)
            {
                result.Reason = EndHttpRequestReason.Aborted;
                result.DownloadError = DownloadResultError.FileDownloadCancelled;
            }
            else if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectionClosed && reason == EndHttpRequestReason.UploadError)
            {
                result.Reason = reason == EndHttpRequestReason.UploadError ? reason : EndHttpRequestReason.BindingTimeout;
            }
            else
            {
                result.Reason = reason;
            }
            if (ex.Status == WebExceptionStatus.NameResolutionFailure)
                result.DownloadError = DownloadResultError.HostNameNotFound;
        }
    }
}
