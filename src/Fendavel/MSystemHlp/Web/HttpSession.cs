using System;
using System.IO;
using System.Net;
using System.Text;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Web
{
    /// <summary>
    /// A synchronous HTTP navigation: Navigate sends one request and returns the answer (status,
    /// headers, body decoded with the given encoding).
    /// </summary>
    public class HttpSession : IDisposable
    {
        /// <summary>The answer of one navigation.</summary>
        public class HttpFile
        {
            /// <summary>ERROR_SUCCESS when a response came (also with an HTTP error status).</summary>
            public SystemErrorCodes NavigateCode { get; internal set; }
            public HttpStatusCode StatusCode { get; internal set; }
            public WebHeaderCollection Headers { get; internal set; }
            public string Content { get; internal set; }
            /// <summary>The address that answered (after redirects).</summary>
            public Uri Address { get; internal set; }
        }

        private HttpWebRequest _current;

        /// <summary>
        /// Requests url and waits for the answer (at most timeoutSeconds). postData is sent with a
        /// POST (contentType default application/x-www-form-urlencoded), headers are added to the
        /// request. NavigateCode: ERROR_SUCCESS, ERROR_TIMEOUT, ERROR_NO_NETWORK, ERROR_CANCELLED
        /// (Dispose) or ERROR_INVALID_PARAMETER.
        /// </summary>
        public HttpFile Navigate(HttpRequest.HTTP_VERB verb, string url, string userAgent, string logTag, string postData, string contentType,
            WebHeaderCollection headers, int timeoutSeconds, InternetProxySettings proxySettings, bool allowAutoRedirect, Encoding encoding, bool keepAlive)
        {
            HttpFile file = new HttpFile();
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                file.NavigateCode = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                return file;
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                _current = request;
                request.Method = verb == HttpRequest.HTTP_VERB.POST ? "POST" : "GET";
                request.UserAgent = userAgent;
                request.AllowAutoRedirect = allowAutoRedirect;
                request.KeepAlive = keepAlive;
                request.Timeout = timeoutSeconds > 0 ? timeoutSeconds * 1000 : System.Threading.Timeout.Infinite;
                request.ReadWriteTimeout = request.Timeout;
                if (proxySettings != null)
                    request.Proxy = proxySettings.CreateWebProxy();
                if (headers != null)
                {
                    foreach (string name in headers.AllKeys)
                        request.Headers[name] = headers[name];
                }
                if (request.Method == "POST")
                {
                    byte[] body = (encoding ?? Encoding.UTF8).GetBytes(postData ?? string.Empty);
                    request.ContentType = contentType ?? "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }
                OutputHelper.WriteLine("HttpSession[{0}]: {1} {2}", logTag, request.Method, uri);
                HttpWebResponse response = GetResponse(request);
                using (response)
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding ?? Encoding.UTF8))
                {
                    file.StatusCode = response.StatusCode;
                    file.Headers = response.Headers;
                    file.Address = response.ResponseUri;
                    file.Content = reader.ReadToEnd();
                    file.NavigateCode = SystemErrorCodes.ERROR_SUCCESS;
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.Timeout)
                    file.NavigateCode = SystemErrorCodes.ERROR_TIMEOUT;
                else if (ex.Status == WebExceptionStatus.RequestCanceled)
                    file.NavigateCode = SystemErrorCodes.ERROR_CANCELLED;
                else
                    file.NavigateCode = SystemErrorCodes.ERROR_NO_NETWORK;
                OutputHelper.WriteLine("HttpSession[{0}]: {1}: {2}", logTag, uri, ex.Message);
            }
            catch (IOException ex)
            {
                file.NavigateCode = SystemErrorCodes.ERROR_NO_NETWORK;
                OutputHelper.WriteLine("HttpSession[{0}]: {1}: {2}", logTag, uri, ex.Message);
            }
            finally
            {
                _current = null;
            }
            return file;
        }

        /// <summary>The response of the request, an error status (4xx, 5xx) included; other failures throw.</summary>
        internal static HttpWebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response == null)
                    throw;
                return response;
            }
        }

        /// <summary>Aborts a navigation that is still running on another thread.</summary>
        public void Dispose()
        {
            HttpWebRequest request = _current;
            if (request != null)
                request.Abort();
        }
    }
}
