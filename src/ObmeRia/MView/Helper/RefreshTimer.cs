using System;
using System.Threading;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Ticks every interval while started, and raises Refresh on a tick only when RefreshNeeded is
    /// set. The flag is cleared before Refresh runs, so a handler sets it again to get the next
    /// tick. Refresh runs on a thread pool thread.
    /// </summary>
    public class RefreshTimer : IDisposable
    {
        private int _intervalMs;
        private readonly object _lock = new object();
        private Timer _timer;
        private volatile bool _refreshNeeded;

        public event EventHandler Refresh;

        public RefreshTimer(int intervalMs)
        {
            _intervalMs = intervalMs;
        }

        public bool RefreshNeeded
        {
            get { return _refreshNeeded; }
            set { _refreshNeeded = value; }
        }

        /// <summary>
        /// Starts ticking; a running timer keeps its phase.
        /// </summary>
        public void StartRefreshTimer()
        {
            lock (_lock)
            {
                if (_timer == null)
                    _timer = new Timer(OnTick, null, _intervalMs, _intervalMs);
            }
        }

        public void StopRefreshTimer()
        {
            lock (_lock)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }

        /// <summary>
        /// Starts ticking anew with the interval given.
        /// </summary>
        public void RestartRefreshTimer(int intervalMs)
        {
            lock (_lock)
            {
                StopRefreshTimer();
                _intervalMs = intervalMs;
                StartRefreshTimer();
            }
        }

        private void OnTick(object state)
        {
            lock (_lock)
            {
                // a tick queued before the timer was stopped doesn't fire any more
                if (_timer == null || !_refreshNeeded)
                    return;
                _refreshNeeded = false;
            }
            EventHandler handler = Refresh;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            StopRefreshTimer();
            Refresh = null;
        }
    }
}
