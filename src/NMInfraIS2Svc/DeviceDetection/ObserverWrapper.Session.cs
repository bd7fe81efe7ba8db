using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The session half of ObserverWrapper: it sends the requests of a probe (ConnectTo) through a
	/// RequestChannel and passes each step on to the observer (the probe), or to the null
	/// observer when there is none.
	/// </summary>
	internal partial class ObserverWrapper
	{
		/// <summary> Milliseconds a request may take. </summary>
		private const int RequestTimeout = 5000;

		/// <summary> A session for a channel host: the host's steps are the observer's. </summary>
		internal ObserverWrapper(RequestChannel.IRequestChannelHost host)
			: this(new HostObserver(host))
		{
		}

		public IRequestObserver Observer
		{
			get { return Observer2; }
		}

		public void LogMessage(string message, bool flag1, bool flag2)
		{
			OutputHelper.WriteLine("[HTTP] " + message);
		}

		public void LogDetail(string message, string detail, bool flag1, bool flag2)
		{
			OutputHelper.WriteLine("[HTTP] " + message + ": " + detail);
		}

		public string ReadStream(Stream stream)
		{
			if (stream == null) return string.Empty;
			using (StreamReader reader = new StreamReader(stream, Encode ?? Encoding.UTF8, true))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Requests http://address/path (https with useHttps): a POST of postData, else a GET, with
		/// the user agent given; on this thread when wait is set, else on a pool thread.
		/// </summary>
		public void ConnectTo(IPAddress address, string path, string postData, string userAgent, bool useHttps, bool wait)
		{
			UriBuilder builder = new UriBuilder(useHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, address.ToString());
			int query = (path ?? string.Empty).IndexOf('?');
			builder.Path = query < 0 ? path : path.Substring(0, query);
			if (query >= 0) builder.Query = path.Substring(query + 1);
			Uri uri = builder.Uri;
			RequestChannel channel = new RequestChannel(new ChannelHost(this));
			string method = postData == null ? "GET" : "POST";
			if (wait)
			{
				channel.Send(uri, method, postData, userAgent, RequestTimeout);
			}
			else
			{
				ThreadPool.QueueUserWorkItem(delegate { channel.Send(uri, method, postData, userAgent, RequestTimeout); });
			}
		}

		bool IRequestObserver.IsAvailable()
		{
			return Observer2.IsAvailable();
		}

		void IRequestObserver.RequestStarting(HttpWebRequest request)
		{
			Observer2.RequestStarting(request);
		}

		void IRequestObserver.RequestConnected(HttpWebRequest request)
		{
			Observer2.RequestConnected(request);
		}

		void IRequestObserver.ResponseConnected(HttpWebResponse response)
		{
			Observer2.ResponseConnected(response);
		}

		void IRequestObserver.RequestCompleted(HttpReqResult result, HttpWebResponse response)
		{
			Observer2.RequestCompleted(result, response);
		}

		/// <summary> Observes nothing: a request with no observer is dropped. </summary>
		private sealed partial class NullObserver
		{
			public bool IsAvailable() { return false; }
			public void RequestStarting(HttpWebRequest request) { }
			public void RequestConnected(HttpWebRequest request) { }
			public void ResponseConnected(HttpWebResponse response) { }
			public void RequestCompleted(HttpReqResult result, HttpWebResponse response) { }
		}

		/// <summary> The channel's steps, told to the session's observer. </summary>
		private sealed class ChannelHost : RequestChannel.IRequestChannelHost
		{
			private readonly ObserverWrapper session;

			internal ChannelHost(ObserverWrapper session)
			{
				this.session = session;
			}

			public bool IsCancelled() { return !session.Observer2.IsAvailable(); }
			public void OnRequestCreated(HttpWebRequest request) { session.Observer2.RequestStarting(request); }
			public void OnRequestSending(HttpWebRequest request) { session.Observer2.RequestConnected(request); }
			public void OnResponseReceived(HttpWebResponse response) { session.Observer2.ResponseConnected(response); }
			public void OnRequestFinished(HttpReqResult result, HttpWebResponse response) { session.Observer2.RequestCompleted(result, response); }
		}

		/// <summary> A channel host seen as an observer. </summary>
		private sealed class HostObserver : IRequestObserver
		{
			private readonly RequestChannel.IRequestChannelHost host;

			internal HostObserver(RequestChannel.IRequestChannelHost host)
			{
				this.host = host;
			}

			public bool IsAvailable() { return !host.IsCancelled(); }
			public void RequestStarting(HttpWebRequest request) { host.OnRequestCreated(request); }
			public void RequestConnected(HttpWebRequest request) { host.OnRequestSending(request); }
			public void ResponseConnected(HttpWebResponse response) { host.OnResponseReceived(response); }
			public void RequestCompleted(HttpReqResult result, HttpWebResponse response) { host.OnRequestFinished(result, response); }
		}
	}
}
