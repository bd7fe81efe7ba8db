/*
 * Holds one HTTP request and its response for a host. Through IRequestChannelHost the host can
 * signal cancellation and is told when the request is created and sent, when a response arrives
 * and how it ended.
 */
using System.Net;

using Fendavel.MInfraIS2.Info;

namespace DeviceDetection
{
    internal sealed partial class RequestChannel
    {
        private HttpWebRequest request;
        private IRequestChannelHost host;
        private HttpWebResponse response;

        internal RequestChannel(IRequestChannelHost host)
        {
            this.host = host;
        }

        internal interface IRequestChannelHost
        {
            bool IsCancelled();
            void OnRequestCreated(HttpWebRequest request);
            void OnRequestSending(HttpWebRequest request);
            void OnResponseReceived(HttpWebResponse response);
            /// <summary>
            /// The response is passed along with the final HttpReqResult.
            /// </summary>
            void OnRequestFinished(HttpReqResult result, HttpWebResponse response);
        }
    }
}
