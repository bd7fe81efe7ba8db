using System;

using Fendavel.MInfraIS2.Info;
using MInfraIS2Agents.Http;

namespace DeviceDetection
{
	/// <summary>
	/// The detection half of ResultPublisher: which device a page shows, by its title (or, where
	/// the title tells nothing, by its whole text).
	/// </summary>
	internal sealed partial class ResultPublisher
	{
		public HTTPDeviceType ResolvePage(ProbeStage stage, string url, out HtmlPage htmlPage)
		{
			htmlPage = HtmlContentAnalyzer.Parse(url ?? string.Empty);
			return Detect(stage, htmlPage.Title);
		}

		public HTTPDeviceType DetectWithPage(ProbeStage stage, string url, out HtmlPage htmlPage)
		{
			HTTPDeviceType type = ResolvePage(stage, url, out htmlPage);
			return type != HTTPDeviceType.none ? type : Detect(stage, url);
		}

		/// <summary> The device type a text names: FRITZ!Box, W 100 bridge (router or media receiver adapter), Speedport router. </summary>
		public HTTPDeviceType Detect(ProbeStage stage, string url)
		{
			if (string.IsNullOrEmpty(url)) return HTTPDeviceType.none;
			string text = url.ToLowerInvariant();
			if (text.Contains("fritz!box") || text.Contains("fritzbox") || text.Contains("fritz box")) return HTTPDeviceType.FRITZ_Box;
			if (text.Contains("speedport w 100") || text.Contains("speedport w100"))
			{
				if (text.Contains("media")) return HTTPDeviceType.Speedport_W_100_Bridge_MediaReceiverAdapter;
				if (text.Contains("router")) return HTTPDeviceType.Speedport_W_100_Bridge_RouterAdapter;
				return HTTPDeviceType.Speedport_W_100_Bridge;
			}
			if (text.Contains("speedport")) return HTTPDeviceType.Speedport_Router;
			return HTTPDeviceType.none;
		}

		public HTTPDeviceType Notify(ProbeStage stage, string url)
		{
			HTTPDeviceType type = Detect(stage, url);
			probe.WriteTrace(stage.ToString() + ": " + type.ToString());
			return type;
		}
	}
}
