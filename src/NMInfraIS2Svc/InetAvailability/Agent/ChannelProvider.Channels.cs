using System;
using System.Collections.Generic;
using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The channel half of ChannelProvider: each channel is one captive portal check; its result
    /// goes to the captive portal listener.
    /// </summary>
    internal sealed partial class ChannelProvider
    {
        void IChannelProvider.Open()
        {
            lock (this.syncRoot)
            {
                this.requests = new List<InternetCheckRequest>();
                this.channelIndex = 0;
            }
        }

        void IChannelProvider.Close()
        {
            lock (this.syncRoot)
            {
                this.requests = null;
            }
        }

        /// <summary> Starts a check and returns the number of checks running and when it started. </summary>
        TimedSampleValue IChannelProvider.CreateChannel()
        {
            InternetCheckRequest request = new InternetCheckRequest();
            request.ProxySettings = this.proxySettings;
            DateTime sent = DateTime.Now;
            request.RequestCompleted += delegate (object sender, InternetCheckRequest.RequestCompletedEventArgs e)
            {
                lock (this.syncRoot)
                {
                    if (this.requests != null) this.requests.Remove(request);
                }
                INetSMCaptivePortalResult result = new INetSMCaptivePortalResult();
                result.RequestSendTime = sent;
                // A check page that is sent elsewhere instead of being shown is a captive portal.
                result.Found = e.Succeeded && !e.ContentMatched && !String.IsNullOrEmpty(e.Message);
                result.CaptivePortalAddr = result.Found ? e.Message : null;
                if (this.listener != null) this.listener.OnCaptivePortal(result);
            };
            int count;
            lock (this.syncRoot)
            {
                if (this.requests == null) this.requests = new List<InternetCheckRequest>();
                this.requests.Add(request);
                this.channelIndex++;
                count = this.requests.Count;
            }
            request.Start();
            return new TimedSampleValue(count, sent);
        }
    }
}
