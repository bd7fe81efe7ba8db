using System;
using System.Net;

using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The run half of SpecialDetectionProbe: one step (Primary) reads the special page of the
	/// detect type, then the probe ends (Tertiary) and the reporter gets the device.
	/// </summary>
	internal sealed partial class SpecialDetectionProbe
	{
		internal HTTPSpecialDetectType Type
		{
			get { return DetectType; }
		}

		internal override SpecialProbeKind CreateInitialState()
		{
			return SpecialProbeKind.Primary;
		}

		internal override SpecialProbeKind Process(SpecialProbeKind current, SpecialProbeKind next, HttpReqResult result)
		{
			if (result == HttpReqResult.none) return next;
			return SpecialProbeKind.Tertiary;
		}

		/// <summary> The repeater answers its status page; the other special devices are told by a pattern of their main page. </summary>
		internal override ProbeHandler<HttpProbeBase<SpecialProbeKind>, SpecialProbeKind> CreateHandler(SpecialProbeKind state, HttpProbeBase<SpecialProbeKind> probe)
		{
			if (state != SpecialProbeKind.Primary || DetectType == HTTPSpecialDetectType.none) return null;
			if (DetectType == HTTPSpecialDetectType.Speedport_W_100_Repeater) return new DeviceInfoFetcher(this);
			return new SpecialPageProbe(this);
		}

		public void OnAddress(IPAddress address)
		{
			Bridge = new DefaultSession(this);
			Start2(address, null, Bridge);
		}

		/// <summary> Hands the reporter the result of the detection. </summary>
		internal void Finish(HttpReqResult result, HTTPSpecialDevice device)
		{
			device.HttpReqResult = result;
			device.SpecialType = DetectType;
			ISpecialReporter callee = Callee ?? listener as ISpecialReporter;
			if (callee != null) callee.SPDeviceDetectFinish(DetectType, result, device);
		}
	}
}
