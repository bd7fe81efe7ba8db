namespace BELVOLIA.Adaptor
{
    partial class RouterRateAdaptor
    {
        /// <summary>
        /// Turns a new sample of the router's byte counters into rates (bytes per second of WAN uptime) that
        /// the next poke hands on, and makes the sample the new baseline. A sample of the same uptime adds
        /// nothing; a counter that went back gives a rate of zero.
        /// </summary>
        private void UpdateRouterRates(long sent, long received, long uptime, bool isWANConnected)
        {
            long interval = uptime - _uptimeForRouter.UpTime;
            if (interval <= 0)
            {
                return;
            }

            _uptimeForRouter.LastReceivedRate = received >= _uptimeForRouter.Received ? (received - _uptimeForRouter.Received) / interval : 0;
            _uptimeForRouter.LastSentRate = sent >= _uptimeForRouter.Sent ? (sent - _uptimeForRouter.Sent) / interval : 0;
            _uptimeForRouter.LastInterval = interval;
            _uptimeForRouter.ToBeDrawn = true;

            _uptimeForRouter.UpTime = uptime;
            _uptimeForRouter.Received = received;
            _uptimeForRouter.Sent = sent;
            _uptimeForRouter.IsWANConnnected = isWANConnected;
        }
    }
}
