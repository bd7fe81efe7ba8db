/*
 * Defines the session and handler abstractions used by the HTTP probes. ObserverWrapper chooses
 * the request observer, falling back to an internal null observer. SpecialDetectionProbe is an
 * HttpProbeBase keyed by SpecialProbeKind that reports to an ISpecialReporter. ProbeHandler is the
 * base for per-state handlers, and the last five classes each bind a PageFetchJob to one fixed
 * ProbeStage.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2.Http;

namespace DeviceDetection
{
	internal interface ISpecialReporter : IResultListener
	{
		void SPDeviceDetectFinish(HTTPSpecialDetectType specialType, HttpReqResult detectResultByBody, HTTPSpecialDevice specialDevice);
	}

	internal enum SpecialProbeKind : int
	{
		Primary = 0,
		Secondary = 1,
		Tertiary = 2,
	}

	internal interface ISession
	{
		void LogMessage(string message, bool flag1, bool flag2);
		void LogDetail(string message, string detail, bool flag1, bool flag2);
		string ReadStream(Stream stream);
		void ConnectTo(IPAddress address, string value1, string value2, string value3, bool flag1, bool flag2);
		IRequestObserver Observer { get; }
	}

	internal interface IProbeHandler
	{
		void OnAddress(IPAddress address);
		void OnResult(HttpReqResult result);
		void OnResponse(HttpWebResponse response);
	}

	internal interface IAddressProbe<TState> : IDisposable
	{
		void OnAddress(IPAddress address);
	}

	internal sealed class DefaultSession : ObserverWrapper, ISession
	{
		internal DefaultSession(IRequestObserver parent) : base(parent)
		{
		}
	}

	internal partial class ObserverWrapper : ISession, IRequestObserver
	{
		private readonly IRequestObserver Parent;
		private Encoding Encode;
		private IRequestObserver Bridge = new NullObserver();

		internal ObserverWrapper(IRequestObserver parent)
		{
			Parent = parent;
		}

		/// <summary>
		/// Returns the parent unless it is null or its IsAvailable call throws; in either case it
		/// returns the NullObserver in Bridge. Only an exception triggers the fallback, so a parent
		/// whose IsAvailable returns false is still returned.
		/// </summary>
		public IRequestObserver Observer2
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				IRequestObserver instance = this.Parent;
				if (this.Parent == null)
				{
					instance = Bridge;
				}
				else
				{
					try
					{
						bool b = instance.IsAvailable();
					}
					catch (Exception)
					{
						instance = Bridge;
					}
				}
				return instance;
			}
		}

		private sealed partial class NullObserver : IRequestObserver
		{
		}
	}

	internal sealed partial class SpecialDetectionProbe : HttpProbeBase<SpecialProbeKind>, IAddressProbe<SpecialProbeKind>, IDisposable
	{
		private readonly HTTPSpecialDetectType DetectType;
		private DefaultSession Bridge;
		/// <summary>
		/// The same object typed as the interface, so explicit members can be called without a
		/// cast.
		/// </summary>
		private readonly IHttpProbe<SpecialProbeKind> Self;
		/// <summary>
		/// callee becomes the base listener, so RaiseResult and RaiseError reach it.
		/// </summary>
		internal SpecialDetectionProbe(ISpecialReporter callee, HTTPSpecialDetectType detectType) : base(callee)
		{
			Self = this;
			DetectType = detectType;
		}
		private ISpecialReporter Callee { get; }
	}

	internal class ProbeHandler<TProbe, TState> : IProbeHandler where TProbe : IHttpProbe<TState>
	{
		[System.Diagnostics.DebuggerNonUserCode]
		internal ProbeHandler(TProbe probe, TState state)
		{
			Context = probe;
			State = state;
		}

		protected TProbe Context { get; private set; }
		public TState State { get; private set; }

		/// <summary>
		/// Exposes Context through the interface, which reaches explicitly implemented members such
		/// as StartWorker and WriteTrace.
		/// </summary>
		protected IHttpProbe<TState> Probe
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get { return Context; }
		}

		/// <summary>
		/// Each callback throws unless overridden, so a handler must override every one it can
		/// receive. RequestCompleted calls OnResponse for Html_OK and OnResult for anything else.
		/// </summary>
		public virtual void OnAddress(IPAddress address) { throw new InvalidProgramException(); }
		public virtual void OnResult(HttpReqResult result) { throw new InvalidProgramException(); }
		public virtual void OnResponse(HttpWebResponse response) { throw new InvalidProgramException(); }

		[System.Diagnostics.DebuggerNonUserCode]
		protected string FormatStatus()
		{
			// Local time in yyyy/MM/dd HH:mm:ss.fff, then the state name and the probe's address,
			// separated by slashes.
			return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + "/" + State.ToString() + "/" + Probe.LocalAddress.ToString();
		}
		/// <summary>
		/// Calls are kept only in files that define DEBUGOUT.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode]
		[System.Diagnostics.Conditional("DEBUGOUT")]
		protected void TraceState(string msg)
		{
			Probe.WriteTrace(State.ToString() + msg);
		}
	}

	/// <summary>
	/// Binds its PageFetchJob to the Parse stage, keeping the job both as Context and with its own
	/// type in owner.
	/// </summary>
	internal sealed class TimeoutProbe : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
	{
		private PageFetchJob owner;
		internal TimeoutProbe(PageFetchJob owner) : base(owner, ProbeStage.Parse)
		{
			this.owner = owner;
		}
	}
	/// <summary>
	/// Bound to the Resolve stage.
	/// </summary>
	internal sealed class InitialProbe : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
	{
		private PageFetchJob owner;
		internal InitialProbe(PageFetchJob owner) : base(owner, ProbeStage.Resolve)
		{
			this.owner = owner;
		}
	}
	/// <summary>
	/// Bound to the Receive stage.
	/// </summary>
	internal sealed class RetryProbe : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
	{
		private PageFetchJob owner;
		internal RetryProbe(PageFetchJob owner) : base(owner, ProbeStage.Receive)
		{
			this.owner = owner;
		}
	}
	/// <summary>
	/// Bound to the Connect stage.
	/// </summary>
	internal sealed class ReadProbe : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
	{
		private PageFetchJob owner;
		internal ReadProbe(PageFetchJob owner) : base(owner, ProbeStage.Connect)
		{
			this.owner = owner;
		}
	}
	/// <summary>
	/// Bound to the Send stage.
	/// </summary>
	internal sealed class ConnectProbe : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
	{
		private PageFetchJob owner;
		internal ConnectProbe(PageFetchJob owner) : base(owner, ProbeStage.Send)
		{
			this.owner = owner;
		}
	}
}
