using System;
using System.Net;
using System.Threading;
using Fendavel.MSystemHlp.Web;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The run half of InternetCheckRequest: reads the check page; the internet is there when its
    /// text holds the check address, a captive portal when the page is redirected elsewhere.
    /// </summary>
    internal sealed partial class InternetCheckRequest
    {
        internal bool Start()
        {
            lock (this.syncRoot)
            {
                if (this.isRunning) return false;
                this.isRunning = true;
                this.RequestCounter++;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                string content, location;
                HttpRequest.EndHttpRequestReason reason = CheckHttp.Get(this.checkUri, this.ProxySettings, this.ReadTimeout, out content, out location);
                bool matched = content != null && content.IndexOf(this.checkAddress, StringComparison.OrdinalIgnoreCase) >= 0;
                lock (this.syncRoot)
                {
                    this.lastResponse = content;
                    this.lastCheckTime = DateTime.Now;
                    this.isRunning = false;
                }
                RequestCompletedHandler done = RequestCompleted;
                if (done != null)
                {
                    done(this, new RequestCompletedEventArgs(reason == HttpRequest.EndHttpRequestReason.Success, matched, reason, content, this.lastCheckTime, location));
                }
            });
            return true;
        }

        /// <summary> New proxy settings for the next checks; told to the ProxyChanged handlers. </summary>
        internal void ChangeProxy(InternetProxySettings settings)
        {
            this.ProxySettings = settings;
            ProxyChangedHandler changed = ProxyChanged;
            if (changed != null) changed(this, new DorrolorRequest.ProxyChangeEventArgs(settings));
        }
    }

    /// <summary>
    /// The run half of PendingRequest: reads the remote IP page; its text is the public address
    /// this machine is seen under.
    /// </summary>
    internal sealed partial class PendingRequest
    {
        internal bool Start()
        {
            lock (this.syncRoot)
            {
                if (this.isRunning) return false;
                this.isRunning = true;
                this.RequestCounter++;
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                string content, location;
                HttpRequest.EndHttpRequestReason reason = CheckHttp.Get(this.checkUri, this.ProxySettings, this.ReadTimeout, out content, out location);
                IPAddress address = null;
                bool matched = content != null && IPAddress.TryParse(content.Trim(), out address);
                lock (this.syncRoot)
                {
                    this.lastResponse = content;
                    this.lastCheckTime = DateTime.Now;
                    this.isRunning = false;
                }
                RequestCompletedHandler done = RequestCompleted;
                if (done != null)
                {
                    done(this, new RequestCompletedEventArgs(reason == HttpRequest.EndHttpRequestReason.Success, matched, reason, content, this.lastCheckTime, address));
                }
            });
            return true;
        }

        internal void ChangeProxy(InternetProxySettings settings)
        {
            this.ProxySettings = settings;
            ProxyChangedHandler changed = ProxyChanged;
            if (changed != null) changed(this, new DorrolorRequest.ProxyChangeEventArgs(settings));
        }
    }
}
