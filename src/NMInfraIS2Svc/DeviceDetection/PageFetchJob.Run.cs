using System;
using System.Net;

using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents.Http;

namespace DeviceDetection
{
	/// <summary>
	/// The run half of PageFetchJob: it reads the main page of a device (Resolve), identifies the
	/// device by the page (ResultPublisher) and reports it (Finish).
	/// </summary>
	internal sealed partial class PageFetchJob
	{
		internal override ProbeStage CreateInitialState()
		{
			return ProbeStage.Resolve;
		}

		/// <summary> The start (no result yet) runs the current stage; any result of Resolve finishes. </summary>
		internal override ProbeStage Process(ProbeStage current, ProbeStage next, HttpReqResult result)
		{
			if (result == HttpReqResult.none) return next;
			return ProbeStage.Finish;
		}

		internal override ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage> CreateHandler(ProbeStage state, HttpProbeBase<ProbeStage> probe)
		{
			if (state == ProbeStage.Resolve) return new MainPageHandler(this);
			return null;
		}

		public void OnAddress(IPAddress address)
		{
			publisher = new ResultPublisher(this);
			Start2(address, publisher, new DefaultSession(this));
		}

		private IDeviceReporter DeviceReporter
		{
			get { return Reporter ?? listener as IDeviceReporter; }
		}

		/// <summary> GETs "/" of the device and reports what the page identifies. </summary>
		private sealed class MainPageHandler : ProbeHandler<HttpProbeBase<ProbeStage>, ProbeStage>
		{
			private readonly PageFetchJob job;

			internal MainPageHandler(PageFetchJob job) : base(job, ProbeStage.Resolve)
			{
				this.job = job;
			}

			public override void OnAddress(IPAddress address)
			{
				Context.Session.ConnectTo(address, "/", null, null, false, true);
			}

			public override void OnResponse(HttpWebResponse response)
			{
				string body = Probe.ReadResponse(null, response);
				Probe.Message = body;
				Probe.Detail = response.ContentType;
				HtmlPage page;
				HTTPDeviceType type = Probe.Resolver.ResolvePage(State, body, out page);
				Probe.Tag = page == null ? null : page.Title;
				IDeviceReporter reporter = job.DeviceReporter;
				if (reporter != null)
				{
					reporter.ReportDevice(type, type == HTTPDeviceType.none ? HttpReqResult.Html_OK : HttpReqResult.Found,
						Probe.Tag, Probe.LocalAddress.ToString(), response.Headers[HttpResponseHeader.Server], null);
				}
				Probe.StartWorker(HttpReqResult.Html_OK);
			}

			public override void OnResult(HttpReqResult result)
			{
				Context.RaiseResult(result);
				Probe.StartWorker(result);
			}
		}
	}
}
