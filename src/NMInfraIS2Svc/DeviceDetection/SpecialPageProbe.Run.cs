using System;
using System.Net;

using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// The run half of SpecialPageProbe: reads the device's main page and looks for the detect
	/// type's pattern; the text between prefix and suffix is the device's content.
	/// </summary>
	internal sealed partial class SpecialPageProbe
	{
		public override void OnAddress(IPAddress address)
		{
			remoteAddress = address;
			Context.Session.ConnectTo(address, "/", null, null, false, true);
		}

		public override void OnResponse(HttpWebResponse response)
		{
			string body = Probe.ReadResponse(null, response) ?? string.Empty;
			DetectPattern pattern = patterns[detector.Type];
			HTTPSpecialDevice device = new HTTPSpecialDevice();
			HttpReqResult result = HttpReqResult.Html_OK;
			int start = pattern.prefix.Length == 0 ? -1 : body.IndexOf(pattern.prefix, StringComparison.OrdinalIgnoreCase);
			if (start >= 0)
			{
				start += pattern.prefix.Length;
				int end = body.IndexOf(pattern.suffix, start, StringComparison.OrdinalIgnoreCase);
				if (end >= 0)
				{
					device.Content = body.Substring(start, end - start);
					result = HttpReqResult.Found;
				}
			}
			detector.Finish(result, device);
			Probe.StartWorker(result);
		}

		public override void OnResult(HttpReqResult result)
		{
			detector.Finish(result, new HTTPSpecialDevice());
			Probe.StartWorker(result);
		}
	}
}
