/*
 * Runs HTTP device probes on background worker threads. Start2 or Start3 stores the target
 * address, session and optional resolver, builds the initial state through the subclass's
 * CreateInitialState, and starts the first worker. Request callbacks arrive through
 * IRequestObserver and go to the current ProbeHandler, while results and errors go out to the
 * IResultListener. Dispose clears the listener, handler and done event, after which callbacks and
 * raised results are dropped. DEBUGOUT is defined here, so TraceDebug calls in this file are
 * compiled in.
 */
#define DEBUGOUT

using System;
using System.IO;
using System.Net;
using System.Threading;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents.Http;

namespace DeviceDetection
{
	internal interface IDeviceReporter : IResultListener
	{
		void ReportDevice(HTTPDeviceType result, HttpReqResult detectResultByBody, string name, string ipAddress, string userAgent, string userAgentByTCP);
	}

	internal interface IResultListener
	{
		void ReportResult(HttpReqResult result);
		void ReportError(HttpStatusCode result, string htmlText);
	}

	internal enum ProbeStage : int
	{
		Unknown = 0,
		Resolve = 1,
		Connect = 2,
		Send = 3,
		Receive = 4,
		Parse = 5,
		Finish = 6,
	}

	internal interface IDeviceResolver
	{
		HTTPDeviceType ResolvePage(ProbeStage stage, string url, out HtmlPage htmlPage);
		HTTPDeviceType DetectWithPage(ProbeStage stage, string url, out HtmlPage htmlPage);
		HTTPDeviceType Detect(ProbeStage stage, string url);
		HTTPDeviceType Notify(ProbeStage stage, string url);
	}

	/// <summary>
	/// The probe surface that handlers see. HttpProbeBase implements most of it explicitly, so
	/// those members are reached through an IHttpProbe&lt;TState&gt; reference such as
	/// ProbeHandler.Probe.
	/// </summary>
	internal interface IHttpProbe<TState>
	{
		void WriteTrace(string msg);
		string ReadBody(Stream stream);
		string ReadResponse(string key, HttpWebResponse webResponse);
		void StartWorker(HttpReqResult result);
		ManualResetEvent DoneEvent { get; }
		IPAddress LocalAddress { get; }
		IDeviceResolver Resolver { get; }
		TState Target { get; set; }
		string Tag { get; set; }
		string Message { get; set; }
		string Detail { get; set; }
	}

	// HTTP 汎用 ワーカスレッド
	internal abstract partial class HttpProbeBase<TState> : IHttpProbe<TState>, IDisposable, IRequestObserver
	{
		protected string hostName;
		protected IPAddress address;
		private IDeviceResolver resolver;
		/// <summary>
		/// Set first in Dispose, and volatile so other threads see the write without a lock.
		/// </summary>
		private volatile bool disposed;
		protected IResultListener listener;
		private ManualResetEvent doneEvent;
		private TState identity;
		private ProbeHandler<HttpProbeBase<TState>, TState> handler;
		/// <summary>
		/// Filled by InitState and exposed as Target.
		/// </summary>
		private TState initialState;
		private string label;
		protected string message;
		protected string detail;
		/// <summary>
		/// Incremented for each started worker and put into its thread name, so successive workers
		/// get distinct numbers.
		/// </summary>
		private int threadCount;
		private ISession session;

		internal abstract TState CreateInitialState();
		internal abstract TState Process(TState current, TState next, HttpReqResult result);
		internal abstract ProbeHandler<HttpProbeBase<TState>, TState> CreateHandler(TState state, HttpProbeBase<TState> probe);

		internal HttpProbeBase(IResultListener listener)
		{
			this.doneEvent = new ManualResetEvent(false);
			this.listener = listener;
		}

		/// <summary>
		/// Does nothing when no listener was given or after Dispose has cleared it.
		/// </summary>
		internal void RaiseResult(HttpReqResult result)
		{
			if (this.listener != null)
			{
				this.listener.ReportResult(result);
			}
		}
		internal void RaiseError(HttpStatusCode result, string htmlText)
		{
			if (this.listener == null)
			{
				return;
			}
			this.listener.ReportError(result, htmlText);
		}

		/// <summary>
		/// A second call skips Close because doneEvent is already null. After disposal, DoneEvent
		/// returns null and RequestCompleted, RaiseResult and RaiseError do nothing.
		/// </summary>
		public void Dispose()
		{
			disposed = true;

			if (doneEvent != null)
			{
				doneEvent.Close();
				doneEvent = null;
			}

			message = null;
			detail = null;
			listener = null;
			handler = null;
		}

		/// <summary>
		/// Same as Start2 with no resolver, so Resolver returns null for this probe.
		/// </summary>
		protected void Start3(IPAddress ipAddress, ISession session)
		{
			this.Start2(ipAddress, null, session);
		}
		protected void Start2(IPAddress ipAddress, IDeviceResolver resolver, ISession session)
		{
			this.hostName = "WordEater";
			this.address = ipAddress;
			this.session = session;
			this.resolver = resolver;

			// The state is built before the thread starts, so Target already holds it when the
			// worker runs.
			InitState();
			((IHttpProbe<TState>)this).StartWorker(HttpReqResult.none);
		}

		bool IRequestObserver.IsAvailable()
		{
			// Returns false while the current AppDomain is being unloaded.
			return !AppDomain.CurrentDomain.IsFinalizingForUnload();
		}
		void IRequestObserver.RequestStarting(HttpWebRequest request)
		{
		}
		void IRequestObserver.RequestConnected(HttpWebRequest request)
		{
		}
		void IRequestObserver.ResponseConnected(HttpWebResponse response)
		{
		}
		/// <summary>
		/// Html_OK goes to the handler's OnResponse with the response, and every other result,
		/// including errors, goes to OnResult. A null handler, as after Dispose, drops the
		/// callback.
		/// </summary>
		void IRequestObserver.RequestCompleted(HttpReqResult result, HttpWebResponse response)
		{
			if (this.handler == null)
			{
				return;
			}
			if (result == HttpReqResult.Html_OK)
			{
				this.handler.OnResponse(response);
			}
			else
			{
				this.handler.OnResult(result);
			}
		}

		ManualResetEvent IHttpProbe<TState>.DoneEvent { get { return doneEvent; } }

		[System.Diagnostics.DebuggerNonUserCode]
		void IHttpProbe<TState>.WriteTrace(string msg)
		{
		}
		[System.Diagnostics.DebuggerNonUserCode]
		string IHttpProbe<TState>.ReadBody(Stream stream)
		{
			return Session.ReadStream(stream);
		}
		IPAddress IHttpProbe<TState>.LocalAddress
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return address; }
		}
		IDeviceResolver IHttpProbe<TState>.Resolver
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return resolver; }
		}

		public virtual string ReadResponse(string key, HttpWebResponse webResponse)
		{
			string body = string.Empty;
			// The check is a case-sensitive substring test. For example, "text/html;
			// charset=utf-8" is read, but "application/json" returns an empty string. The stream
			// is disposed even if reading throws.
			if (webResponse.ContentType.Contains("text"))
			{
				Stream st = webResponse.GetResponseStream();
				try
				{
					body = ((IHttpProbe<TState>)this).ReadBody(st);
				}
				finally
				{
					if (st != null) st.Dispose();
				}
			}
			return body;
		}

		TState IHttpProbe<TState>.Target
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return initialState; }
			[System.Diagnostics.DebuggerNonUserCode]
			set { initialState = value; }
		}
		string IHttpProbe<TState>.Tag
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return label; }
			[System.Diagnostics.DebuggerNonUserCode]
			set { label = value; }
		}
		string IHttpProbe<TState>.Message
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return message; }
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// Values longer than 1024 characters keep only their first 1024 plus a resource
				// suffix, so a 1500-character message stores 1024 characters and the suffix. A
				// value of exactly 1024 is stored unchanged. A null value throws here because
				// Length is read first.
				if (value.Length > 1024)
				{
					message = value.Substring(0, 1024) + StringResource.Get(1523);
					return;
				}
				message = value;
			}
		}
		string IHttpProbe<TState>.Detail
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return detail; }
			[System.Diagnostics.DebuggerNonUserCode]
			set { detail = value; }
		}

		internal void InitState()
		{
			initialState = CreateInitialState();
		}

		void IHttpProbe<TState>.StartWorker(HttpReqResult result)
		{
			// Each call starts a new thread, and the thread's Run gets this owner and result.
			WorkerArgs args = new WorkerArgs();
			args.owner = this;
			args.result = result;

			this.threadCount++;
			Thread worker = new Thread(new ThreadStart(args.Run));
			worker.Name = StringResource.Get(1534) + this.threadCount.ToString() + this.identity.ToString();
			worker.IsBackground = true; // 強制終了したフォアグラウンドスレッドが残留する

			worker.Start();
		}

		/// <summary>
		/// Compiled out unless EXTENDED_DEBUGOUT is defined in the calling file, which this file
		/// does not do.
		/// </summary>
		[System.Diagnostics.Conditional("EXTENDED_DEBUGOUT")]
		[System.Diagnostics.DebuggerNonUserCode]
		private void TraceExtended(string msg)
		{
			string ip = this.address != null ? address.ToString() : string.Empty;
			OutputHelper.WriteLine("【" + hostName + "】[ " + ip + " ]" + msg);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.Diagnostics.Conditional("DEBUGOUT")]
		private void TraceDebug(string msg)
		{
			string ip;
			if (this.address == null)
			{
				ip = string.Empty;
			}
			else
			{
				ip = address.ToString();
			}
			OutputHelper.WriteLine("【" + hostName + "】[ " + ip + " ]" + msg);
		}

		/// <summary>
		/// Goes through TraceDebug, so it produces output only where DEBUGOUT applies.
		/// </summary>
		private void LogException(Exception ex, string context)
		{
			TraceDebug(StringResource.Get(1545) + context.ToString() + StringResource.Get(1572) + Environment.NewLine + ex.ToString());
		}

		public ISession Session
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return session; }
		}

		private sealed partial class WorkerArgs
		{
			public HttpReqResult result;
			public HttpProbeBase<TState> owner;
		}
	}
}
