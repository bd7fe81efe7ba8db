/*
 * Tracks internet availability across repeated checks and decides when a fresh online notification
 * is due. CheckConnections is the only entry point. It runs the transition checks in a fixed
 * order, and the first one that matches updates the shared state and decides the result. The
 * shared state is the last state, the offline timestamp and the last connection ID. True means one
 * of three things: the first online report, back online after at least one minute offline, or
 * online on a different default connection.
 */
using Fendavel.MInfraIS2.Info;
using System;

namespace MCommon.Helper
{
    internal class InetAvail4OnlineNotifyHelper
    {
        private const uint _offlineTimout = 10;

        /// <summary>
        /// Set only on the transition to offline. Later offline calls keep the first timestamp, so
        /// the outage length counts from when it began.
        /// </summary>
        public DateTime? _offlineSince;

        /// <summary>
        /// Null until the first call, which tells "never checked" apart from online and offline.
        /// </summary>
        private bool? _lastinetState;

        private Guid? _lasobleNorConnID;

        internal bool CheckConnections(bool inetState, CMIOB_Connection defaultInetConnection)
        {
            // Order matters: offline is handled first, so every later check only ever sees
            // inetState true. A short outage with an unchanged connection falls through to the
            // last call. That call marks the state online but the method still returns false.
            if (ChangesFrom_UndefinedOrOnline_2_Offline(inetState)) return false;
            if (ChangesFrom_Undefined_2_Online(inetState, defaultInetConnection)) return true;
            if (ChangesFrom_OfflineXMinutes_2_Online(inetState, defaultInetConnection)) return true;
            if (ChangesFrom_NewConnID_2_Online(inetState, defaultInetConnection)) return true;
            ChangesFrom_Offline_2_Online(inetState, defaultInetConnection);

            return false;
        }

        private bool ChangesFrom_Offline_2_Online(bool inetState, CMIOB_Connection defaultInetConnection)
        {
            if (_lastinetState == false && inetState)
            {
                SwitchStateToOnline(defaultInetConnection);
                return true;
            }
            return false;
        }

        private bool ChangesFrom_UndefinedOrOnline_2_Offline(bool inetState)
        {
            if (!inetState && (_lastinetState == true || _lastinetState == null))
            {
                SwitchStateToOffline();
                return true;
            }
            return false;
        }

        private bool ChangesFrom_Undefined_2_Online(bool inetState, CMIOB_Connection defaultInetConnection)
        {
            if (!_lastinetState.HasValue && inetState)
            {
                SwitchStateToOnline(defaultInetConnection);
                return true;
            }
            return false;
        }

        private bool ChangesFrom_OfflineXMinutes_2_Online(bool inetState, CMIOB_Connection defaultInetConnection)
        {
            if (_lastinetState == false && inetState)
            {
                // Example: offline at 10:00:00 and an online report at 10:00:45 gives false here,
                // while a report at 10:01:00 or later gives true.
                DateTime mintimeout = DateTime.Now.AddMinutes(-1);
                if (_offlineSince <= mintimeout)
                {
                    SwitchStateToOnline(defaultInetConnection);
                    return true;
                }
            }
            return false;
        }

        private bool ChangesFrom_NewConnID_2_Online(bool inetState, CMIOB_Connection defaultInetConnection)
        {
            if (inetState && defaultInetConnection != null)
            {
                // A stored null never matches a connection whose ID has a value, so going online
                // after a null connection counts as new.
                if (!defaultInetConnection.ID.Equals(_lasobleNorConnID))
                {
                    SwitchStateToOnline(defaultInetConnection);
                    return true;
                }
            }
            return false;
        }

        private void SwitchStateToOnline(CMIOB_Connection defaultInetConnection)
        {
            if (defaultInetConnection != null)
            {
                _lasobleNorConnID = defaultInetConnection.ID;
            }
            else
            {
                _lasobleNorConnID = null;
            }

            _lastinetState = true;
            _offlineSince = null;
        }

        private void SwitchStateToOffline()
        {
            _lastinetState = false;
            _offlineSince = DateTime.Now;
        }
    }
}
