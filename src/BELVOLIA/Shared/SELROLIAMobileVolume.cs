/*
 * Tracks the mobile data volume of the best connection and turns each main-state change into UI
 * events and notifications. Init opens a per-user table of stored states from a binary file, runs
 * one check on the current state, subscribes to MainStateChanged and starts a daily cleanup timer.
 * Each state change raises a volume event, looks up the stored state for the connection and expiry
 * date, decides which notification to raise, and writes the updated state back. Cut-off detection
 * keeps pending flags across calls until both of its conditions are met. Cleanup saves the table
 * back to the file, and every entry point locks the same object.
 */
#define DEBUG_OUT

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using ObmeRia.MView;
using System;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace BELVOLIA.Shared
{
    public static class SELROLIAMobileVolume
    {
        /// <summary>
        /// Set only by Init after its null check, and used afterwards for event subscription and
        /// for the Signal calls; it stays null until Init succeeds.
        /// </summary>
        static IVMLOM2bMainManagement _MainManag;
        private const string m_strBinStates = "MobileVolume_";
        private const string m_strBinStatesAppendix = ".bin";
        private const string m_strTblNameMobileVolume = "volume";

        /// <summary>
        /// Raised on every handled state change with the current volume figures, or with zeros and
        /// NOTSET when there is no volume data.
        /// </summary>
        static public event VolumeChangeHandler OnVolumeChange;
        static public event VolumeReducedSpeedNotificationHandler OnVolumeReducedSpeedNotification;
        static public event VolumeLimitNotificationHandler OnVolumeLimitNotification;
        static public event CutOffNotificationHandler OnCutOffNotification;

        /// <summary>
        /// Pending cut-off conditions: this flag is set when the pass name disappears on the same
        /// connection, and the next flag is set when internet is lost. A cut-off is only reported
        /// once both are true, and they may become true in different state changes.
        /// </summary>
        static bool _detectedCutOff_4_MobData;
        static bool _detectedCutOff_4_INet;
        /// <summary>
        /// Pass name and charge text saved from the old state when the pass vanished;
        /// RaiseCutOffNotification reads them after IsCutOff has reported a cut-off.
        /// </summary>
        static string _CutOff_PassName;
        static string _CutOff_TotalChargeStr;
        /// <summary>
        /// Stops the over-80 percent notification from repeating between state changes until the
        /// main state reports Perc80Shown or the stored state is reset.
        /// </summary>
        static bool _Perc80Shown_Triggered;

        /// <summary>
        /// Used when there is no volume data; every figure is sent as zero or empty, and
        /// isMobileConn tells the UI whether a usable connection exists at all.
        /// </summary>
        static private void RaiseMobileVolumeChange(bool isMobileConn)
        {
            if (OnVolumeChange != null)
                OnVolumeChange.Invoke(new VolumeEventArgs(isMobileConn, 0, false, false, string.Empty, VMValidityPeriod.NOTSET, string.Empty, string.Empty));
        }

        static private void RaiseMobileVolumeChange(bool isMobileConn, int usedPerc, bool reducedSpeed, bool cutOff, string profilName, VMValidityPeriod validityPeriod, string remainingTimeStr, string totalChargeStr)
        {
            if (OnVolumeChange != null)
                OnVolumeChange.Invoke(new VolumeEventArgs(isMobileConn, usedPerc, reducedSpeed, cutOff, profilName, validityPeriod, remainingTimeStr, totalChargeStr));
        }

        static private void RaiseVolumeReducedSpeedNotification(bool isMobileConn, int usedPerc, bool reducedSpeed, bool cutOff, string profilName, VMValidityPeriod validityPeriod, string remainingTimeStr, string totalChargeStr)
        {
            if (OnVolumeReducedSpeedNotification != null)
                OnVolumeReducedSpeedNotification.Invoke(new VolumeEventArgs(isMobileConn, usedPerc, reducedSpeed, cutOff, profilName, validityPeriod, remainingTimeStr, totalChargeStr));
        }

        static private void RaiseVolumeLimitNotification(int usedPerc, string profileName)
        {
            if (OnVolumeLimitNotification != null)
                OnVolumeLimitNotification.Invoke(new VolumeLimitNotificationEventArgs(usedPerc, profileName));
        }

        static private void RaiseCutOffNotification(string profilName, string TotalChargeStr)
        {
            if (OnCutOffNotification != null)
                OnCutOffNotification.Invoke(new VolumeEventArgs(profilName, TotalChargeStr));
        }

        /// <summary>
        /// DEBUG_OUT is defined at the top of this file, so calls to Debugout are compiled in here;
        /// calls to ExtDebugout below are dropped unless EXT_DEBUG_OUT is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        static void Debugout(string str)
        {
            OutputHelper.WriteLine(A.R.B(111201) + str);
        }

        [System.Diagnostics.Conditional("EXT_DEBUG_OUT")]
        static void ExtDebugout(string str)
        {
            OutputHelper.WriteLine(A.R.B(111201) + str);
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; taking the state lock keeps the deletion from
        /// overlapping a state-change check that reads or writes the same table.
        /// </summary>
        static private void OnTimer_RemoveOldRecords(Object stateInfo)
        {
            lock (m_state_lock)
            {
                // Cut-off date is 60 days before now, so entries older than that are deleted.
                SystemErrorCodes rc = RemoveExpiredVolEntries(DateTime.Now - new TimeSpan(60, 0, 0, 0));
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    Debugout(string.Format(A.R.B(107829), rc));
                }
            }
        }

        /// <summary>
        /// A single lock for all static state; Monitor locks are reentrant, so Init can call
        /// CheckForStateChange while already holding it.
        /// </summary>
        private static object m_state_lock = new object();
        private static System.Threading.Timer m_dbCleanupTimer = null;

        static private void _MainManag_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            // Ignores null event args; the states are passed on as new first, old second.
            if (e != null)
                CheckForStateChange(e._newState, e._oldState);
        }

        /// <summary>
        /// Runs the whole per-change pipeline under the lock: it raises events, detects cut-off,
        /// picks notifications and persists the user state. Any exception is logged and swallowed,
        /// and the state is then not saved for that change.
        /// </summary>
        static private void CheckForStateChange(VMDMain newState, VMDMain oldState)
        {
            lock (m_state_lock)
            {
                bool changedUI = false;
                try
                {
                    VMDConnection bc = newState.bestConnVMD;
                    // With no best connection, or one that is not available, the UI gets a
                    // non-mobile event and all pending notification and cut-off state is cleared.
                    if (bc == null || !bc.IsApolloAvailable())
                    {
                        RaiseMobileVolumeChange(false);
                        _Perc80Shown_Triggered = false;
                        if (ResetPossibleCutOfData())
                            Debugout(A.R.B(107983));

                        return;
                    }

                    VMDMobileVolumeData mv = bc.MobileVolumeData;
                    // The connection is mobile but has no volume data yet, so the event has
                    // isMobileConn true and zeroed figures.
                    if (mv == null)
                    {
                        RaiseMobileVolumeChange(true);
                        _Perc80Shown_Triggered = false;
                        if (ResetPossibleCutOfData())
                            Debugout(A.R.B(108096));

                        return;
                    }

                    int usedPerc = mv.GetUsedPercentage();
                    bool reducedSpeed = mv.IsReducedSpeed();
                    // Must run before the notification branch below, because it sets
                    // _CutOff_PassName and _CutOff_TotalChargeStr, which RaiseCutOffNotification
                    // then reads.
                    bool isCutOff = IsCutOff(bc, newState, oldState);

                    // usedPerc is -1 when unknown; Math.Max turns that into 0 for the UI, while
                    // the raw value is kept for the checks below.
                    RaiseMobileVolumeChange(true, Math.Max(0, usedPerc), reducedSpeed, isCutOff, mv.PassName, mv.ValidityPeriod, mv.GetRemainingTime(), mv.TotalChargeStr);

                    // One stored entry per connection identifier and expiry date, so a new pass
                    // period with a new expiry date starts with fresh flags.
                    MobileVolumeKey mvKey = new MobileVolumeKey()
                    {
                        ConnectionKey = bc.GetIdentifier4eConnectionType(),
                        ExpDate = mv.GetExpDate()
                    };

                    MobileVolumeUserStates userState;
                    SystemErrorCodes rc = FindMobileVolEntry(mvKey, out userState);
                    // A failed lookup (no match, duplicate or error) leaves userState null, so
                    // this branch treats the key as new and tells the main manager the 80 percent
                    // notice has not been shown; rc itself is not checked here.
                    if (userState == null)
                    {
                        userState = new MobileVolumeUserStates();
                        _MainManag.SignalMobileVolume_Perc80Shown(false, bc.GetIdentifier4eConnectionType());
                        _Perc80Shown_Triggered = false;
                    }

                    // Once the main state says the 80 percent notice was shown, it is saved and
                    // the in-memory trigger is released.
                    if (true == newState.Perc80Shown)
                    {
                        userState.Perc80Shown = true;
                        _Perc80Shown_Triggered = false;
                    }

                    // && binds tighter than ||, so this means (known percentage dropped) or (known
                    // used volume dropped). For example, stored 90 percent and now 5 percent shows
                    // a new or topped-up volume, so both shown-flags are cleared and the notices
                    // can appear again.
                    if (-1 != usedPerc && usedPerc < userState.UsedPerc || -1 != mv.UsedVolume && mv.UsedVolume < userState.UsedVolume)
                    {
                        userState.SpeedReducedShown = false;
                        userState.Perc80Shown = false;
                        _MainManag.SignalMobileVolume_Perc80Shown(false, bc.GetIdentifier4eConnectionType());
                        _Perc80Shown_Triggered = false;
                    }

                    // If the main state still says cut-off but a pass name is present again, the
                    // cut-off signal is withdrawn.
                    if (
                        true == newState.IsCutOff
                        && !string.IsNullOrEmpty(mv.PassName)
                       )
                    {
                        Debugout(A.R.B(108244));
                        _MainManag.SignalMobileVolume_CutOff(false, string.Empty, string.Empty, bc.GetIdentifier4eConnectionType());
                    }

                    // Clearing the flag while speed is normal lets the reduced-speed notice show
                    // again the next time speed is reduced.
                    if (!mv.IsReducedSpeed())
                    {
                        userState.SpeedReducedShown = false;
                    }

                    // A cut-off takes precedence; neither the reduced-speed nor the 80 percent
                    // notice is raised in the same change.
                    if (isCutOff)
                    {
                        RaiseCutOffNotification(_CutOff_PassName, _CutOff_TotalChargeStr);
                    }
                    else
                    {
                        // Raised once per stored entry. It also marks the 80 percent notice as
                        // shown, so it is not raised on top of the reduced-speed notice.
                        if (reducedSpeed && !userState.SpeedReducedShown)
                        {
                            RaiseVolumeReducedSpeedNotification(true, Math.Max(0, usedPerc), reducedSpeed, isCutOff, mv.PassName, mv.ValidityPeriod, mv.GetRemainingTime(), mv.TotalChargeStr);

                            userState.SpeedReducedShown = true;
                            userState.Perc80Shown = true;
                            _MainManag.SignalMobileVolume_Perc80Shown(true, bc.GetIdentifier4eConnectionType());
                        }

                        // Only above 80 and only for the two Speedport LTE connection checks. For
                        // example, 85 percent with Perc80Shown false and no trigger raises one
                        // notice, and the trigger then blocks repeats until the main state reports
                        // Perc80Shown.
                        if (usedPerc > 80 && !userState.Perc80Shown && !_Perc80Shown_Triggered && (newState.IsConnectionUsingSpeedportLTE() || newState.IsConnectionUsingSpeedportLTE2()))
                        {
                            _Perc80Shown_Triggered = true;
                            RaiseVolumeLimitNotification(usedPerc, mv.PassName);
                        }
                    }

                    // -1 means unknown, so the last known percentage and volume are kept instead
                    // of being overwritten.
                    if (-1 != usedPerc)
                    {
                        userState.UsedPerc = usedPerc;
                    }

                    if (-1 != mv.UsedVolume)
                    {
                        userState.UsedVolume = mv.UsedVolume;
                    }

                    // Saves even a freshly created state, so the next change finds the entry and
                    // the drop check above has a baseline.
                    rc = SaveMobileVolumeEntry(mvKey, userState);
                    if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        Debugout(string.Format(A.R.B(108434), rc));
                    }

                    return;
                }
                catch (Exception ex)
                {
                    Debugout(string.Format(A.R.B(108576), ex.Message.ToString()));
                }
            }
        }

        /// <summary>
        /// Returns true only on the change where both pending conditions are met on the same
        /// connection. It also sends cut-off on or off signals to the main manager. With a null old
        /// state, as in the first check from Init, it returns false and changes nothing.
        /// </summary>
        static private bool IsCutOff(VMDConnection conn, VMDMain newState, VMDMain oldState)
        {
            bool isCutOff = false;
            VMDConnection bc = (oldState != null) ? oldState.bestConnVMD : null;
            if (bc == null)
                return isCutOff;

            string bcAction = conn.GetIdentifier4eConnectionType();
            // The same connection is compared by identifier; a switch to another connection
            // discards pending conditions in the else branch.
            if (string.Equals(bcAction, bc.GetIdentifier4eConnectionType()))
            {
                // newState.bestConnVMD is the conn argument passed by CheckForStateChange, and its
                // volume data was already checked for null there, so mvd_N is non-null; mvd_O can
                // be null and is checked.
                VMDMobileVolumeData mvd_N = newState.bestConnVMD.MobileVolumeData;
                VMDMobileVolumeData mvd_O = oldState.bestConnVMD.MobileVolumeData;

                if (_detectedCutOff_4_MobData)
                {
                    // A pass name has reappeared while the vanished-pass flag was pending, so both
                    // flags are cleared and the cut-off signal is withdrawn.
                    if (!string.IsNullOrEmpty(mvd_N.PassName) && ResetPossibleCutOfData())
                    {
                        _MainManag.SignalMobileVolume_CutOff(false, string.Empty, string.Empty, bcAction);
                        Debugout(A.R.B(108669));
                    }
                }

                // The pass name has just vanished. The old name and charge are kept because the
                // new state no longer has them.
                if (string.IsNullOrEmpty(mvd_N.PassName) && mvd_O != null && !string.IsNullOrEmpty(mvd_O.PassName))
                {
                    _detectedCutOff_4_MobData = true;
                    _CutOff_PassName = mvd_O.PassName;
                    _CutOff_TotalChargeStr = mvd_O.TotalChargeStr;
                    Debugout(A.R.B(108835));
                }

                // A pending internet-loss flag is dropped when internet is back.
                if (_detectedCutOff_4_INet && true == newState.INetAvailable)
                {
                    if (ResetPossibleCutOfData())
                    {
                        _MainManag.SignalMobileVolume_CutOff(false, string.Empty, string.Empty, bcAction);
                        Debugout(A.R.B(108965));
                    }
                }

                // Internet went from true to any other value in this change. Together with a
                // vanished pass this completes the cut-off pattern in either order, such as the
                // pass vanishing in one change and internet dropping in a later one.
                if (true == oldState.INetAvailable && true != newState.INetAvailable)
                {
                    _detectedCutOff_4_INet = true;
                    Debugout(A.R.B(109127));
                }

                if (_detectedCutOff_4_INet && _detectedCutOff_4_MobData)
                {
                    Debugout(A.R.B(109254));
                    isCutOff = true;
                    // Both flags are cleared so the cut-off is reported once, but _CutOff_PassName
                    // is left set for the notification the caller raises next.
                    _detectedCutOff_4_INet = false;
                    _detectedCutOff_4_MobData = false;
                    _MainManag.SignalMobileVolume_CutOff(true, _CutOff_PassName, _CutOff_TotalChargeStr, bcAction);
                }
            }
            else
            {
                if (ResetPossibleCutOfData())
                {
                    _MainManag.SignalMobileVolume_CutOff(false, string.Empty, string.Empty, bcAction);
                    Debugout(A.R.B(109408));
                }
            }

            return isCutOff;
        }

        /// <summary>
        /// Clears both pending flags and the saved pass name, and returns true if either flag had
        /// been set, so callers only log and signal when something was actually pending.
        /// </summary>
        static private bool ResetPossibleCutOfData()
        {
            bool bDetetedObj = false;
            if (_detectedCutOff_4_MobData)
                bDetetedObj = _detectedCutOff_4_MobData;

            _detectedCutOff_4_MobData = false;

            if (_detectedCutOff_4_INet)
                bDetetedObj = _detectedCutOff_4_INet;

            _detectedCutOff_4_INet = false;
            _CutOff_PassName = string.Empty;

            return bDetetedObj;
        }

        /// <summary>
        /// Returns null if reading the folder throws ArgumentException; other exceptions propagate
        /// to the caller.
        /// </summary>
        internal static string GetBaseDir()
        {
            string dir = null;
            try
            {
                dir = Config.AppDataBaseFolder;
            }
            catch (System.ArgumentException ex)
            {
                Debugout( "GetBaseDir.ex=" + ex.Message.ToString() );
            }

            return dir;
        }


        /// <summary>
        /// Must be called once before events are produced. It rejects an empty user or a null
        /// manager, opens the table, and clears leftover cut-off flags. It then evaluates the
        /// current state once with no old state before subscribing, so the UI starts with current
        /// values. On an exception the result comes from Win32Error.GetLastError rather than the
        /// exception.
        /// </summary>
        static public SystemErrorCodes Init(string strUser, IVMLOM2bMainManagement mainManag)
        {
            lock (m_state_lock)
            {
                SystemErrorCodes error = SystemErrorCodes.ERROR_SUCCESS;
                if (string.IsNullOrEmpty(strUser))
                    return SystemErrorCodes.ERROR_INVALID_PARAMETER;

                if (mainManag == null)
                {
                    error = SystemErrorCodes.ERROR_INVALID_STATE;
                    Debugout(A.R.B(107464));
                    return error;
                }

                _MainManag = mainManag;

                try
                {
                    error = DBOpen(strUser);
                    if (error != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        Debugout(string.Format(A.R.B(107535), error));
                        return error;
                    }

                    bool bRes = ResetPossibleCutOfData();

                    CheckForStateChange(_MainManag.CurrentMainState, null);
                    _MainManag.MainStateChanged += _MainManag_MainStateChanged;

                    // First run after 1 second, then every day (TimeSpan(1,0,0,0)); the timer
                    // stays referenced in m_dbCleanupTimer until Cleanup disposes it.
                    m_dbCleanupTimer = new System.Threading.Timer(new TimerCallback(OnTimer_RemoveOldRecords), null, (new System.TimeSpan(0, 0, 1)), (new System.TimeSpan(1, 0, 0, 0)));
                }
                catch (Exception ex)
                {
                    error = Win32Error.GetLastError();
                    Debugout(A.R.B(107650) + ex.Message.ToString());
                }

                return error;
            }
        }

        /// <summary>
        /// Reverses Init: stops the timer, unsubscribes, and writes the table to its file through
        /// DBClose.
        /// </summary>
        static public SystemErrorCodes Cleanup()
        {
            lock (m_state_lock)
            {
                SystemErrorCodes error = SystemErrorCodes.ERROR_SUCCESS;

                try
                {
                    if (m_dbCleanupTimer != null)
                        m_dbCleanupTimer.Dispose();

                    _MainManag.MainStateChanged -= _MainManag_MainStateChanged;

                    error = DBClose();
                    if (error != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        Debugout(string.Format(A.R.B(107685), error));
                    }
                }
                catch (Exception ex)
                {
                    error = Win32Error.GetLastError();
                    Debugout(A.R.B(107788) + ex.Message.ToString());
                }

                return error;
            }
        }

        /// <summary>
        /// The table is loaded for this user and written back under the same file name on close.
        /// </summary>
        private static string m_strUser = null;
        private static bool m_isDBOpen = false;
        private static DataSet m_cacheDataSet = null;
        private static DataTable m_cacheTblMobileVolume = null;
        /// <summary>
        /// Sorted view used for the two-value key lookups and, with a temporary RowFilter, for the
        /// expiry cleanup.
        /// </summary>
        private static DataView m_queryView = null;

        /// <summary>
        /// A second open without a close is rejected. If the user's file cannot be loaded, an empty
        /// table is created in its place, so a first run starts with no stored states. m_isDBOpen
        /// becomes true only if every step succeeded.
        /// </summary>
        static private SystemErrorCodes DBOpen(string strUser)
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;

            if (m_isDBOpen)
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            if (string.IsNullOrEmpty(strUser))
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                Debugout(A.R.B(109542));
                return rc;
            }

            try
            {
                m_strUser = strUser;
                m_cacheDataSet = new DataSet();
                m_cacheTblMobileVolume = null;

                string strFile = A.R.B(109603) + m_strUser + A.R.B(109630);
                rc = AdoDBHelper.LoadBinIntoDataTable(GetBaseDir(), strFile, ref m_cacheTblMobileVolume);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    Debugout(string.Format(A.R.B(109639), A.R.B(109777), rc));
                    rc = CreateTableMobileVolume(out m_cacheTblMobileVolume);
                    if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        Debugout(string.Format(A.R.B(109790), A.R.B(109777), rc));
                        return rc;
                    }
                }

                if (m_cacheTblMobileVolume == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    return rc;
                }

                // Add our tables to the DataSet.
                m_cacheDataSet.Tables.Add(m_cacheTblMobileVolume);

                // DataView.FindRows needs a Sort; the two values passed in Find and Save are
                // matched in order against the sort columns set here.
                m_queryView = new DataView(m_cacheTblMobileVolume);
                m_queryView.Sort = A.R.B(109883);
            }
            catch (ArgumentException ex)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
                Debugout(A.R.B(109928) + ex.Message.ToString());
            }
            catch (DuplicateNameException ex)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
                Debugout(A.R.B(109928) + ex.Message.ToString());
            }
            catch (InvalidConstraintException ex)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
                Debugout(A.R.B(109928) + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                rc = Win32Error.GetLastError();
                Debugout(A.R.B(109928) + ex.Message.ToString());
            }

            m_isDBOpen = (rc == SystemErrorCodes.ERROR_SUCCESS);
            return rc;
        }

        /// <summary>
        /// Saves the table to the same per-user file name used by DBOpen and clears all cache
        /// references even if saving failed. Called while closed, it returns ERROR_INVALID_STATE.
        /// </summary>
        static private SystemErrorCodes DBClose()
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;

            if (!m_isDBOpen)
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
            }
            else
            {
                string strFile = A.R.B(109603) + m_strUser + A.R.B(109630);
                rc = AdoDBHelper.SaveDataTableToBin(GetBaseDir(), strFile, m_cacheTblMobileVolume);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    Debugout(string.Format(A.R.B(109963), m_cacheTblMobileVolume, rc));
                }

                m_queryView = null;
                m_cacheTblMobileVolume = null;
                m_cacheDataSet = null;
                m_isDBOpen = false;
            }

            return rc;
        }

        /// <summary>
        /// Builds the empty table with six columns: a string key, a DateTime, two bools, a long and
        /// an int. FindMobileVolEntry casts the last four to bool, bool, long and int, so their
        /// types must stay in step with those casts.
        /// </summary>
        static SystemErrorCodes CreateTableMobileVolume(out DataTable tbl)
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;
            tbl = null;
            try
            {
                tbl = new DataTable(A.R.B(109777));

                tbl.Locale = CultureInfo.CurrentCulture;

                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110064), typeof(string), System.DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110091), typeof(DateTime), System.DBNull.Value));

                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110106), typeof(bool), System.DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110129), typeof(bool), System.DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110164), typeof(long), System.DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn(A.R.B(110185), typeof(int), System.DBNull.Value));
            }
            catch (DuplicateNameException ex)
            {
                rc = SystemErrorCodes.ERROR_ALREADY_EXISTS;
                Debugout(A.R.B(110202) + ex.Message.ToString());
            }
            catch (InvalidExpressionException ex)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
                Debugout(A.R.B(110202) + ex.Message.ToString());
            }
            catch (ArgumentException ex)
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                Debugout(A.R.B(110202) + ex.Message.ToString());
            }
            catch (Exception ex)
            {
                rc = Win32Error.GetLastError();
                Debugout(A.R.B(110202) + ex.Message.ToString());
            }

            return rc;
        }

        /// <summary>
        /// Returns ERROR_NO_MATCH with a null userState when no row exists, and ERROR_INVALID_DATA
        /// for duplicate keys. A state object is only built from exactly one matching row.
        /// </summary>
        static SystemErrorCodes FindMobileVolEntry(MobileVolumeKey key, out MobileVolumeUserStates userState)
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;

            userState = null;
            if (!m_isDBOpen)
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            try
            {
                DataRowView row = null;
                DataRowView[] arr = m_queryView.FindRows(new object[] { key.ConnectionKey, key.ExpDate });
                if (arr == null || 0 == arr.Length)
                {
                    rc = SystemErrorCodes.ERROR_NO_MATCH;
                    return rc;
                }

                if (1 < arr.Length)
                {
                    Debugout(string.Format(A.R.B(110275), key.ToString()));
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    return rc;
                }

                row = arr[0];
                if (row == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    Debugout(string.Format(A.R.B(110384), key.ToString()));
                    return rc;
                }

                userState = new MobileVolumeUserStates();
                userState.Perc80Shown = (bool)row[A.R.B(110106)];
                userState.SpeedReducedShown = (bool)row[A.R.B(110129)];
                userState.UsedVolume = (long)row[A.R.B(110164)];
                userState.UsedPerc = (int)row[A.R.B(110185)];
            }
            catch (Exception ex)
            {
                Debugout(A.R.B(110526) + ex.Message.ToString());
                rc = Win32Error.GetLastError();
            }

            return rc;
        }

        /// <summary>
        /// Updates the single matching row, or adds a new one through AddNew when none exists;
        /// duplicates are refused. Both key columns are written too, so a new row gets its key, and
        /// EndEdit commits the row to the table.
        /// </summary>
        static SystemErrorCodes SaveMobileVolumeEntry(MobileVolumeKey key, MobileVolumeUserStates userState)
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;

            if (!m_isDBOpen)
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            try
            {
                DataRowView row = null;
                DataRowView[] arr = m_queryView.FindRows(new object[] { key.ConnectionKey, key.ExpDate });
                if (arr == null || 0 == arr.Length)
                {
                    row = m_queryView.AddNew();
                }
                else
                {
                    if (1 < arr.Length)
                    {
                        Debugout(string.Format(A.R.B(110589), key.ToString()));
                        rc = SystemErrorCodes.ERROR_INVALID_DATA;
                        return rc;
                    }

                    row = arr[0];
                }

                if (row == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    Debugout(string.Format(A.R.B(110704), key.ToString()));
                    return rc;
                }

                row.BeginEdit();

                row[A.R.B(110064)] = key.ConnectionKey;
                row[A.R.B(110091)] = key.ExpDate;

                row[A.R.B(110106)] = userState.Perc80Shown;
                row[A.R.B(110129)] = userState.SpeedReducedShown;
                row[A.R.B(110164)] = userState.UsedVolume;
                row[A.R.B(110185)] = userState.UsedPerc;

                row.EndEdit();
            }
            catch (Exception ex)
            {
                Debugout(A.R.B(110852) + ex.Message.ToString());
                rc = Win32Error.GetLastError();
            }

            return rc;
        }

        /// <summary>
        /// Limits the view with a filter built from the date, deletes every row it shows, and then
        /// clears the filter so later FindRows calls see all rows again.
        /// </summary>
        static SystemErrorCodes RemoveExpiredVolEntries(DateTime dt)
        {
            SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;

            if (!m_isDBOpen)
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            try
            {
                m_queryView.RowFilter = string.Format(A.R.B(110921), dt.ToString());

                //we're iterating through expired entries!
                foreach (DataRowView row in m_queryView)
                {
                    if (row != null)
                        row.Delete();
                    else
                        Debugout(A.R.B(110958));
                }

                m_queryView.RowFilter = string.Empty;
            }
            catch (Exception ex)
            {
                Debugout(A.R.B(111081) + ex.Message.ToString());
                rc = Win32Error.GetLastError();
            }

            return rc;
        }

        /// <summary>
        /// Handler types for the four static events above.
        /// </summary>
        public delegate void VolumeChangeHandler(VolumeEventArgs e);
        public delegate void VolumeReducedSpeedNotificationHandler(VolumeEventArgs e);
        public delegate void VolumeLimitNotificationHandler(VolumeLimitNotificationEventArgs e);
        public delegate void CutOffNotificationHandler(VolumeEventArgs e);

        #region texts and commands the program's messages and notifications use
        // The command texts are the ones NotificationCreator gives the volume notifications, so a click is
        // told apart by them; the message texts are missing (stand-ins like the hidden strings, "#" + name).
        public const string CommandStringISMO = "Gebuchtes Datenvolumen";
        public const string CommandStringExhausted = "Bin bereit für 24h online";
        public const string MOBILE_USE_80_PERC_NOTIFICATION_RECEIVED_COMMAND = "Weiter Datenvolumen buchen";
        /// <summary>
        /// Read from the redirect table during type initialization, so the lookup runs when this
        /// class is first used.
        /// </summary>
        public static readonly string SELROLIA_MOBILE_USE_BOOK_PORTAL_URL = URIRedir.Table[URIRedir.URIRedirect.CApollo_MobilePass];

        /// <summary>
        /// Each text is obtained by passing the field's own name to R.S, during type
        /// initialization.
        /// </summary>
        public static readonly string TxtNMServiceIsFailedMessage = R.S(nameof(TxtNMServiceIsFailedMessage));
        public static readonly string TxtNMUpdateServiceNotCorrectlyRegsteredMessage = R.S(nameof(TxtNMUpdateServiceNotCorrectlyRegsteredMessage));
        public static readonly string TxtNMUpdateServiceWrongStateMessage = R.S(nameof(TxtNMUpdateServiceWrongStateMessage));
        public static readonly string TxtOSVersionWindows10impossibleMessage = R.S(nameof(TxtOSVersionWindows10impossibleMessage));
        public static readonly string TxtOSVersionWindowsVistaAutostartMessage = R.S(nameof(TxtOSVersionWindowsVistaAutostartMessage));
        public static readonly string TxtOSVersionWindowsVistaMessage = R.S(nameof(TxtOSVersionWindowsVistaMessage));
        public static readonly string TxtOSVersionWindowsXPServicePack2Message = R.S(nameof(TxtOSVersionWindowsXPServicePack2Message));
        public static readonly string TxtSecureStoreDataInvalidMessage = R.S(nameof(TxtSecureStoreDataInvalidMessage));
        public static readonly string TxtSettingsDataInvalidMessage = R.S(nameof(TxtSettingsDataInvalidMessage));
        public static readonly string ERRORS_BECO_MESSAGE = R.S(nameof(ERRORS_BECO_MESSAGE));
        public static readonly string ERRORS_SECURITY_TRIM_FAILED = R.S(nameof(ERRORS_SECURITY_TRIM_FAILED));
        public static readonly string NotificationMessage_OwnerHasChildWindowMessage = R.S(nameof(NotificationMessage_OwnerHasChildWindowMessage));
        #endregion
    }
}
