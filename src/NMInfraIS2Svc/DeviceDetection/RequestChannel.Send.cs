using System;
using System.IO;
using System.Net;
using System.Text;

using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The sending half of RequestChannel: one HTTP request, its steps told to the host.
	/// </summary>
	internal sealed partial class RequestChannel
	{
		/// <summary>
		/// Sends the request (GET, or POST with the body) without a proxy and hands the host the
		/// response; Html_OK for a 2xx answer, Timeout or ErrorWebException otherwise.
		/// </summary>
		internal void Send(Uri uri, string method, string body, string userAgent, int timeoutMs)
		{
			HttpReqResult result = HttpReqResult.ErrorWebException;
			if (host.IsCancelled())
			{
				host.OnRequestFinished(result, null);
				return;
			}
			try
			{
				request = (HttpWebRequest)WebRequest.Create(uri);
				request.Method = string.IsNullOrEmpty(method) ? "GET" : method;
				request.Proxy = null;
				request.Timeout = timeoutMs;
				request.ReadWriteTimeout = timeoutMs;
				request.KeepAlive = false;
				if (!string.IsNullOrEmpty(userAgent)) request.UserAgent = userAgent;
				host.OnRequestCreated(request);
				if (body != null)
				{
					byte[] data = Encoding.ASCII.GetBytes(body);
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = data.Length;
					using (Stream s = request.GetRequestStream())
					{
						s.Write(data, 0, data.Length);
					}
				}
				host.OnRequestSending(request);
				response = (HttpWebResponse)request.GetResponse();
				host.OnResponseReceived(response);
				result = HttpReqResult.Html_OK;
			}
			catch (WebException e)
			{
				response = e.Response as HttpWebResponse;
				result = e.Status == WebExceptionStatus.Timeout ? HttpReqResult.Timeout : HttpReqResult.ErrorWebException;
			}
			catch (UriFormatException)
			{
				result = HttpReqResult.ErrorCreateUri4IP;
			}
			try
			{
				host.OnRequestFinished(result, response);
			}
			finally
			{
				if (response != null) response.Close();
				response = null;
				request = null;
			}
		}
	}
}
