using System;
using System.Net;
using System.Threading;

using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The run half of DeviceInfoFetcher: POSTs the status query to the status page (up to
	/// MaxAttempts tries) and reads firmware version, serial number and model from the answer
	/// <c>InternetGatewayDevice.DeviceInfo,"version"|"serial"|"model"|</c>.
	/// </summary>
	internal sealed partial class DeviceInfoFetcher
	{
		private int attempts;

		public override void OnAddress(IPAddress address)
		{
			attempts++;
			Context.Session.ConnectTo(address, StatusPage, StatusQuery, null, false, true);
		}

		public override void OnResponse(HttpWebResponse response)
		{
			string body = Probe.ReadResponse(null, response);
			string[] parts = (body ?? string.Empty).Trim().Split(separators);
			if (parts.Length < 4 || parts[0] != DeviceInfoNode)
			{
				OnResult(HttpReqResult.Html_OK);
				return;
			}
			HTTPSpecialDevice device = new HTTPSpecialDevice();
			device.Content = body;
			device.FirmwareVersion = parts[1].Trim('"');
			device.SerialNumber = parts[2].Trim('"');
			device.ModelName = parts[3].Trim('"');
			detector.Finish(HttpReqResult.Found, device);
			Probe.StartWorker(HttpReqResult.Found);
		}

		/// <summary> A failed try is repeated after a short wait until MaxAttempts; then the failure is reported. </summary>
		public override void OnResult(HttpReqResult result)
		{
			if (attempts < MaxAttempts && Probe.DoneEvent != null)
			{
				Thread.Sleep(200);
				OnAddress(Probe.LocalAddress);
				return;
			}
			detector.Finish(result, new HTTPSpecialDevice());
			Probe.StartWorker(result);
		}
	}
}
