/*
 * Two ProbeHandler implementations whose address callback starts another worker on their probe.
 * FailureProbe first writes a trace and reports ErrorWebException to the probe's listener. Both
 * ignore results and responses instead of throwing as the base class does.
 */
using System;
using System.Net;
using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	internal sealed class SuccessProbe<TState> : ProbeHandler<HttpProbeBase<TState>, TState>
	{
		internal SuccessProbe(HttpProbeBase<TState> probe, TState state) : base(probe, state) { }
		public override void OnAddress(IPAddress address)
		{
			Probe.StartWorker(HttpReqResult.none);
		}
		public override void OnResult(HttpReqResult result) { }
		public override void OnResponse(HttpWebResponse response) { }
	}
	internal sealed class FailureProbe<TState> : ProbeHandler<HttpProbeBase<TState>, TState>
	{
		internal FailureProbe(HttpProbeBase<TState> probe, TState state) : base(probe, state) { }
		public override void OnAddress(IPAddress address)
		{
			Probe.WriteTrace("TestDirecet開始");
			Context.RaiseResult(HttpReqResult.ErrorWebException);
			Probe.StartWorker(HttpReqResult.none);
		}
		public override void OnResult(HttpReqResult result) { }
		public override void OnResponse(HttpWebResponse response) { }
	}

}
