using System.Net;

using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
	/// <summary>
	/// Follows one HTTP request of the device detection: asked whether it still wants the
	/// request, told when it starts, connects, gets its response and ends.
	/// </summary>
	internal interface IRequestObserver
	{
		bool IsAvailable();
		void RequestStarting(HttpWebRequest request);
		void RequestConnected(HttpWebRequest request);
		void ResponseConnected(HttpWebResponse response);
		void RequestCompleted(HttpReqResult result, HttpWebResponse response);
	}
}
