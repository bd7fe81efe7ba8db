using System;
using System.Collections.Generic;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Web;
using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The request half of ServiceEndpoint: each online check is a DorrolorRequest to the
    /// endpoint; its result goes to the result listener.
    /// </summary>
    internal sealed partial class ServiceEndpoint
    {
        /// <summary> Seconds a check may take. </summary>
        private const int ReadTimeoutSeconds = 20;

        private void LogError(string msg)
        {
            OutputHelper.WriteLine("<ServiceEndpoint> " + msg);
        }

        void IDorrolorSource.Initialize()
        {
            lock (this.requestsLock)
            {
                this.requests = new List<DorrolorRequest>();
                this.requestIndex = 0;
            }
        }

        void IDorrolorSource.Shutdown()
        {
            StopAll();
            lock (this.requestsLock)
            {
                this.requests = null;
            }
        }

        /// <summary> Stops the checks still running; the next check starts afresh. </summary>
        void IDorrolorSource.Refresh()
        {
            StopAll();
        }

        /// <summary> Starts check number count against the endpoint; null when it cannot go out. </summary>
        INetSMDorrolor IDorrolorSource.GetDorrolor(int count)
        {
            // the default address is a hidden text; only an absolute address can be requested
            Uri address = this.EndpointAddress as Uri;
            if (address == null || !address.IsAbsoluteUri)
            {
                return null;
            }
            DorrolorRequest request = new DorrolorRequest();
            request.ReadTimeout = ReadTimeoutSeconds;
            request.UserProxySettings = this.proxySettings;
            request.DorrolorResult += delegate (object sender, DorrolorRequest.DorrolorResultEventArgs e)
            {
                lock (this.requestsLock)
                {
                    if (this.requests != null) this.requests.Remove(request);
                }
                if (this.listener != null) this.listener.OnDorrolorResult(e);
            };
            DateTime sent = DateTime.Now;
            if (!request.Start(this.requestCallback, address, ServiceName, ProxyAddress))
            {
                return null;
            }
            lock (this.requestsLock)
            {
                if (this.requests == null) this.requests = new List<DorrolorRequest>();
                this.requests.Add(request);
                this.requestIndex++;
            }
            INetSMDorrolor dorrolor = new INetSMDorrolor();
            dorrolor.RequestSendTime = sent;
            dorrolor.ReadTimeout = ReadTimeoutSeconds;
            dorrolor.RequestCounter = count;
            return dorrolor;
        }

        private void StopAll()
        {
            List<DorrolorRequest> running;
            lock (this.requestsLock)
            {
                running = this.requests == null ? new List<DorrolorRequest>() : new List<DorrolorRequest>(this.requests);
                if (this.requests != null) this.requests.Clear();
            }
            foreach (DorrolorRequest r in running) r.Stop();
        }
    }
}
