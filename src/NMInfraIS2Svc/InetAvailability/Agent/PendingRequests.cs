/*
 * Tracks pending requests and reports how many there are as the session count. The constructor
 * only stores the listener and callback, so the request list starts null.
 */
using System.Collections.Generic;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;

namespace InetAvailability.Agent
{
    internal sealed partial class PendingRequests : ISessionProvider
    {
        private readonly Fendavel.MSystemHlp.Web.IDorrolorRequestCB requestCallback;

        private readonly IRemoteIpListener remoteIpListener;

        private int requestCount;

        internal Fendavel.MSystemHlp.Web.InternetProxySettings proxySettings;

        private List<PendingRequest> requests;

        private object syncRoot = new object();

        internal PendingRequests(IRemoteIpListener listener, Fendavel.MSystemHlp.Web.IDorrolorRequestCB callback)
        {
            this.remoteIpListener = listener;
            this.requestCallback = callback;
        }

        int ISessionProvider.SessionCount
        {
            get
            {
                // The null check and the Count read happen under syncRoot, so both see the same
                // list reference.
                object obj = this.syncRoot;
                lock (obj)
                {
                    if (this.requests != null)
                    {
                        return this.requests.Count;
                    }
                }
                // -1 means no request list exists yet, which is distinct from an empty list's 0.
                return -1;
            }
        }
    }
}
