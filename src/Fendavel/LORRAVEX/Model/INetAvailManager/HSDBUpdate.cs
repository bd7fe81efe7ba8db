/*
 * Decides when the hotspot database is due for an update and starts it through the static
 * HotspotDB class, reporting the result to an IHSDBUpdateSignal caller. Start subscribes to
 * HotspotDB.UpdateResult and must come before CheckNStartHSDBUpdate, because only that event
 * reports the outcome of a started update and clears running afterwards. Stop removes the
 * subscription. CheckNStartHSDBUpdate adds the configured interval to the last check time in
 * IHSDBUpdateConfig and compares the sum with the current time. When the update is due, it closes
 * an open database and calls HotspotDB.StartUpdate.
 */
using System;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp;
using HotspotDB = Fendavel.MSystemHlp.HSDB.HotspotDB;
using Fendavel.MSystemHlp.HSDB;
using Fendavel.MSystemHlp.Web;
using System.Diagnostics;

namespace LORRAVEX.Model.INetAvailManager
{
    /// <summary>
    /// HotSpotRessource-Synchronisation (Menu: Verbindung -> Aktualisiere Hotspot ressourcen)
    /// </summary>
    internal class HSDBUpdate
    {
        private IHSDBUpdateSignal _cb;

        #region start/stop
        /// <summary>
        /// Each call adds one handler, so Start and Stop must be paired. Stop can remove it with a
        /// new delegate because delegates for the same method and target compare equal.
        /// </summary>
        public bool Start(IHSDBUpdateSignal caller)
        {
            started = true;
            running = false;

            _cb = caller;

            HotspotDB.UpdateResult +=
                new HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);

            return started;
        }

        public bool Stop()
        {
            HotspotDB.UpdateResult -=
                new HotspotDB.UpdateResultEventHandler(HotspotDB_UpdateResult);
            started = false;

            return started;
        }

        #endregion
        #region properties

        public bool started
        {
            get;
            private set;
        }

        public bool running
        {
            get;
            private set;
        }

        /// <summary>
        /// While true, CheckNStartHSDBUpdate returns false without touching the config or the
        /// database.
        /// </summary>
        public bool ShutdownBlockit
        {
            get;
            set;
        }

        public HotspotDB.HSDBState CurrentState
        {
            get
            {
                return Fendavel.MSystemHlp.HSDB.HotspotDB.CurrentState;
            }
        }
        #endregion
        #region public methods

        public bool CheckNStartHSDBUpdate(IHSDBUpdateConfig config)
        {
            bool retVal = false;
            running = true;

            if (ShutdownBlockit)
            {
                running = false;
                retVal = false;
            }
            else
            {
                DateTime LastSettings = config.HotSpotSettingsLastUpdateCheck;

                // DateTime.MinValue means no check was recorded yet: the first call only stamps
                // the current time and does not update.
                if (0 == LastSettings.CompareTo(DateTime.MinValue))
                {
                    config.HotSpotSettingsLastUpdateCheck = DateTime.Now;
                    running = false;
                    retVal = false;
                }
                else if (0 < LastSettings.CompareTo(DateTime.Now))
                {
                    config.LasobleNorUpdateCheck = DateTime.Now;
                    running = false;
                    retVal = false;
                }
                else
                {
                    uint nextHotSpotSettingsUpdateIntervalDays =
                        config.HSDBUpdateNextLoadInterval;
                    // Example: a last check on day 10 with an interval of 7 gives day 17. A call
                    // on day 17 or later starts the update, and a call on day 16 returns false.
                    LastSettings = LastSettings.AddDays(nextHotSpotSettingsUpdateIntervalDays);
                    if (LastSettings.CompareTo(DateTime.Now) <= 0)
                    {
                        SystemErrorCodes ec = SystemErrorCodes.NoError;
                        // An open database is closed first, and StartUpdate is called only if
                        // closing returned NoError.
                        if (HotspotDB.IsOpen)
                        {
                            ec = HotspotDB.Close();
                        }
                        if (ec == SystemErrorCodes.NoError)
                        {
                            ec = HotspotDB.StartUpdate();
                        }
                        if (ec != SystemErrorCodes.NoError)
                        {
                            running = false;
                            retVal = false;
                        }
                        else
                        {
                            // running stays true here until HotspotDB_UpdateResult reports the
                            // outcome.
                            retVal = true;
                        }
                    }
                    else
                    {
                        running = false;
                        retVal = false;
                    }

                }
            }
            return retVal;
        }


        #endregion
        #region helper
        /// <summary>
        /// Clears running before forwarding the error code and event arguments to the caller given
        /// to Start.
        /// </summary>
        private void HotspotDB_UpdateResult(object sender, HotspotDB.UpdateResultEventArgs e)
        {
            running = false;

            // callback
            if (null != _cb)
            {
                _cb.StartHSDBUpdateResult(e.ErrorCode, e);
            }
        }

        #endregion

        [Conditional("LOCAL_DEBUG")]
        private void DebugOut(string str)
        {
            OutputHelper.WriteLine("hsupd: " + str);
        }
    }

}
