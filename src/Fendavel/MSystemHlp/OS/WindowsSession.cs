using System;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Tells when the PC has come back from standby and the user is at it again: after a resume,
    /// PowerResumedAndUserLoggedOn is raised at once when the session is unlocked, else when the
    /// user logs on or unlocks it.
    /// </summary>
    public class WindowsSession : IDisposable
    {
        public delegate void PowerResumedAndUserLoggedOnEventHandler(object sender, EventArgs e);

        public event PowerResumedAndUserLoggedOnEventHandler PowerResumedAndUserLoggedOn;

        private readonly object _lock = new object();
        private bool _sessionLocked;
        private bool _resumePending;
        private bool _disposed;

        public WindowsSession()
        {
            SystemEvents.PowerModeChanged += OnPowerModeChanged;
            SystemEvents.SessionSwitch += OnSessionSwitch;
        }

        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode != PowerModes.Resume)
                return;
            bool raise;
            lock (_lock)
            {
                raise = !_sessionLocked;
                _resumePending = _sessionLocked;
            }
            if (raise)
                Raise();
        }

        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            bool raise = false;
            lock (_lock)
            {
                switch (e.Reason)
                {
                    case SessionSwitchReason.SessionLock:
                    case SessionSwitchReason.SessionLogoff:
                    case SessionSwitchReason.ConsoleDisconnect:
                        _sessionLocked = true;
                        break;
                    case SessionSwitchReason.SessionUnlock:
                    case SessionSwitchReason.SessionLogon:
                    case SessionSwitchReason.ConsoleConnect:
                        _sessionLocked = false;
                        raise = _resumePending;
                        _resumePending = false;
                        break;
                }
            }
            if (raise)
                Raise();
        }

        private void Raise()
        {
            PowerResumedAndUserLoggedOnEventHandler handler = PowerResumedAndUserLoggedOn;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            SystemEvents.PowerModeChanged -= OnPowerModeChanged;
            SystemEvents.SessionSwitch -= OnSessionSwitch;
        }
    }
}
