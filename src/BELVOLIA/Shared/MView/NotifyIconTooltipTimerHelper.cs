/*
 * Raises an event on a fixed period using a System.Threading.Timer. StartTimer creates the timer,
 * replacing any running one. Each tick invokes NotifyIconUpdateTimerElapsed, and StopTimer
 * disposes the timer.
 */
using System;
using System.Threading;

namespace BELVOLIA.Shared.MView
{
    class NotifyIconTooltipTimerHelper
    {
        private Timer _notifyIconUpdateTimer = null;
        /// <summary>
        /// Period in milliseconds; the constructor always overwrites this default.
        /// </summary>
        private int _timerDelay = 10000;

        public NotifyIconTooltipTimerHelper(int timerDelay)
        {
            _timerDelay = timerDelay;
        }

        public event EventHandler NotifyIconUpdateTimerElapsed = null;

        public void StartTimer()
        {
            TimerCallback taskDelegate = new TimerCallback
                (TimerElapsed);

            if (null != _notifyIconUpdateTimer)
            {
                StopTimer();
            }

            // A due time of 0 makes the first tick fire at once, then every _timerDelay ms, on
            // thread-pool threads rather than the caller's thread.
            _notifyIconUpdateTimer = new Timer(taskDelegate, null, 0, _timerDelay);
        }

        public void StopTimer()
        {
            if (null != _notifyIconUpdateTimer)
            {
                Timer timer = _notifyIconUpdateTimer;

                _notifyIconUpdateTimer = null;

                timer.Dispose();
            }
        }

        private void TimerElapsed(object state)
        {
            // Copied to a local so that a handler removed concurrently cannot turn the event null
            // between the check and the call.
            EventHandler tempEvent = NotifyIconUpdateTimerElapsed;

            if (null != tempEvent)
            {
                tempEvent(this, null);
            }
        }
    }
}
