using System;
using System.IO;
using System.Net;
using Fendavel.MSystemHlp.Web;

namespace InetAvailability.Agent
{
    /// <summary>
    /// One GET of a check page, without following a redirect (a redirect of the check page is what
    /// tells a captive portal): the page's text, or the redirect's target.
    /// </summary>
    internal static class CheckHttp
    {
        internal static HttpRequest.EndHttpRequestReason Get(Uri uri, InternetProxySettings proxy, int timeoutSeconds,
            out string content, out string location)
        {
            content = null;
            location = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.AllowAutoRedirect = false;
                request.KeepAlive = false;
                request.Timeout = Math.Max(1, timeoutSeconds) * 1000;
                request.Proxy = proxy != null ? proxy.CreateWebProxy() : WebRequest.GetSystemWebProxy();
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException ex)
                {
                    response = ex.Response as HttpWebResponse;
                    if (response == null)
                    {
                        return ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ConnectFailure
                            ? HttpRequest.EndHttpRequestReason.BindingTimeout : HttpRequest.EndHttpRequestReason.WebError;
                    }
                }
                using (response)
                {
                    location = response.Headers[HttpResponseHeader.Location];
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        content = reader.ReadToEnd();
                    }
                }
                return HttpRequest.EndHttpRequestReason.Success;
            }
            catch (Exception)
            {
                return HttpRequest.EndHttpRequestReason.WebError;
            }
        }
    }
}
