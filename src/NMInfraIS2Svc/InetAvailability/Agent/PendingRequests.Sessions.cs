using System;
using System.Collections.Generic;
using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The session half of PendingRequests: each session is one remote IP check; its result goes
    /// to the remote IP listener.
    /// </summary>
    internal sealed partial class PendingRequests
    {
        void ISessionProvider.Open()
        {
            lock (this.syncRoot)
            {
                this.requests = new List<PendingRequest>();
                this.requestCount = 0;
            }
        }

        void ISessionProvider.Close()
        {
            lock (this.syncRoot)
            {
                this.requests = null;
            }
        }

        /// <summary> Starts a check and returns the number of checks running and when it started. </summary>
        TimedCounterValue ISessionProvider.CreateSession()
        {
            PendingRequest request = new PendingRequest();
            request.ProxySettings = this.proxySettings;
            DateTime sent = DateTime.Now;
            request.RequestCompleted += delegate (object sender, PendingRequest.RequestCompletedEventArgs e)
            {
                lock (this.syncRoot)
                {
                    if (this.requests != null) this.requests.Remove(request);
                }
                INetSMRemoteIpResult result = new INetSMRemoteIpResult();
                result.RequestSendTime = sent;
                result.Found = e.Succeeded && e.ContentMatched;
                result.WANIpAddr = e.Address == null ? null : e.Address.ToString();
                if (this.remoteIpListener != null) this.remoteIpListener.OnRemoteIpResult(result);
            };
            int count;
            lock (this.syncRoot)
            {
                if (this.requests == null) this.requests = new List<PendingRequest>();
                this.requests.Add(request);
                this.requestCount++;
                count = this.requests.Count;
            }
            request.Start();
            return new TimedCounterValue(count, sent);
        }
    }
}
