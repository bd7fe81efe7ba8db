using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>
    /// One usage report to the redirect service: a GET of the report address whose redirects are
    /// followed while they stay below the service's base address (the final target page is not
    /// loaded). It goes out only when a network is up or a dial-up connection is online, so that it
    /// never makes Windows dial.
    /// </summary>
    public class DorrolorRequest
    {
        public class DorrolorResultEventArgs : EventArgs
        {
            public bool Success { get; internal set; }
            public string Category { get; internal set; }
            public Uri RequestUri { get; internal set; }
            /// <summary>The last address requested (after the followed redirects).</summary>
            public Uri FinalUri { get; internal set; }
            public HttpStatusCode StatusCode { get; internal set; }
            public WebExceptionStatus Status { get; internal set; }
        }

        /// <summary>New proxy settings for the requests.</summary>
        public class ProxyChangeEventArgs : EventArgs
        {
            public ProxyChangeEventArgs(InternetProxySettings settings)
            {
                Settings = settings;
            }

            public InternetProxySettings Settings { get; private set; }
        }

        public delegate void DorrolorResultEventHandler(object sender, DorrolorResultEventArgs e);

        public event DorrolorResultEventHandler DorrolorResult;

        private const int MaxRedirects = 10;
        private volatile bool _stopped;
        private volatile HttpWebRequest _current;
        private Thread _thread;

        public DorrolorRequest()
        {
            ReadTimeout = 20;
        }

        /// <summary>Timeout of each request, in seconds.</summary>
        public int ReadTimeout { get; set; }

        /// <summary>The user's proxy settings (null: the system's proxy).</summary>
        public InternetProxySettings UserProxySettings { get; set; }

        /// <summary>Starts the report on its own thread; false when it may not go out now (no network) or runs already.</summary>
        public bool Start(IDorrolorRequestCB callback, Uri uri, string category, string baseUri)
        {
            if (uri == null || (_thread != null && _thread.IsAlive))
                return false;
            bool rasOnline = callback != null && callback.IsRasOnline();
            if (!rasOnline && !NetworkInterface.GetIsNetworkAvailable())
            {
                OutputHelper.WriteLine("DorrolorRequest: no network, report " + category + " not sent");
                return false;
            }
            _stopped = false;
            _thread = new Thread(() => Run(uri, category, baseUri));
            _thread.IsBackground = true;
            _thread.Name = "DorrolorRequest";
            _thread.Start();
            return true;
        }

        public void Stop()
        {
            _stopped = true;
            HttpWebRequest request = _current;
            if (request != null)
                request.Abort();
        }

        private void Run(Uri uri, string category, string baseUri)
        {
            DorrolorResultEventArgs result = new DorrolorResultEventArgs { Category = category, RequestUri = uri, FinalUri = uri, Status = WebExceptionStatus.Success };
            Uri next = uri;
            try
            {
                for (int i = 0; i <= MaxRedirects && next != null && !_stopped; i++)
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(next);
                    request.AllowAutoRedirect = false;
                    request.KeepAlive = false;
                    request.Timeout = ReadTimeout > 0 ? ReadTimeout * 1000 : Timeout.Infinite;
                    request.Proxy = UserProxySettings != null ? UserProxySettings.CreateWebProxy() : WebRequest.GetSystemWebProxy();
                    _current = request;
                    result.FinalUri = next;
                    HttpWebResponse response = HttpSession.GetResponse(request);
                    using (response)
                    {
                        result.StatusCode = response.StatusCode;
                        int status = (int)response.StatusCode;
                        string location = response.Headers[HttpResponseHeader.Location];
                        next = null;
                        if (status >= 300 && status < 400 && !string.IsNullOrEmpty(location))
                        {
                            Uri target = new Uri(result.FinalUri, location);
                            if (!string.IsNullOrEmpty(baseUri) && target.AbsoluteUri.StartsWith(baseUri, StringComparison.OrdinalIgnoreCase))
                                next = target;
                            result.Success = true;
                        }
                        else
                        {
                            result.Success = status < 400;
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                result.Success = false;
                result.Status = ex.Status;
                OutputHelper.WriteLine("DorrolorRequest: " + result.FinalUri + ": " + ex.Message);
            }
            catch (UriFormatException ex)
            {
                result.Success = false;
                OutputHelper.WriteLine("DorrolorRequest: " + ex.Message);
            }
            finally
            {
                _current = null;
            }
            if (_stopped)
                return;
            DorrolorResultEventHandler handler = DorrolorResult;
            if (handler != null)
                handler(this, result);
        }
    }
}
