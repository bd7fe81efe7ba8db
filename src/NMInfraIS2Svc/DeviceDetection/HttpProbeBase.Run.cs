using System;
using System.Threading;
using System.Net;

using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The run half of HttpProbeBase: each worker thread takes one step of the probe's states.
	/// The result of the last step gives the next state (Process); the handler of that state
	/// (CreateHandler) gets the address; a state without handler ends the probe (DoneEvent).
	/// </summary>
	internal abstract partial class HttpProbeBase<TState>
	{
		private void Step(HttpReqResult result)
		{
			if (disposed) return;
			TState current = ((IHttpProbe<TState>)this).Target;
			TState next = Process(current, current, result);
			((IHttpProbe<TState>)this).Target = next;
			handler = CreateHandler(next, this);
			if (handler == null)
			{
				ManualResetEvent done = doneEvent;
				if (done != null) done.Set();
				return;
			}
			try
			{
				handler.OnAddress(address);
			}
			catch (Exception ex)
			{
				LogException(ex, next.ToString());
				RaiseResult(HttpReqResult.ErrorWebException);
				handler = null;
				ManualResetEvent done = doneEvent;
				if (done != null) done.Set();
			}
		}

		private sealed partial class WorkerArgs
		{
			public void Run()
			{
				owner.Step(result);
			}
		}
	}
}
