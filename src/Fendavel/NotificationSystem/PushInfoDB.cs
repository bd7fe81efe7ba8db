/*
 * Keeps a per-user cache of push notifications in memory. Open loads a notification table from XML
 * and a per-user states table from a binary file into one DataSet, links them by ID and builds
 * sorted views over them. GetAllMatchingPushInfos filters the notifications against a SystemState,
 * SavePushInfoUserAction records the user's reaction, and Close writes the states back to the
 * user's file. Every public operation first moves a shared state machine, so open, search or edit,
 * close and update stay ordered, and a call from the wrong state returns ERROR_INVALID_STATE.
 * StartUpdate runs only while the cache is closed: on a background thread it downloads newer data
 * and icon files, moves them into the base folder, records the new versions in pidb.ini and
 * reports through the UpdateResult event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;

namespace NotificationSystem
{
    /// <summary>
    /// All members are static, so there is one cache per process; the cache fields below hold data
    /// only between a successful Open and the next Close.
    /// </summary>
    public static class PushInfoDB
    {
        // ---- Constants ----
        #region Constants
        private const string m_strPIDBIni       = "pidb.ini";                   // pidb.ini file with versions
        /// <summary>
        /// Passed as the schema when Open loads PushInfos.xml, and downloaded next to it during an
        /// update.
        /// </summary>
        private const string m_strSchemaXsd     = "PushInfos.xsd";              // PushInfos.xsd schema file
        private const string m_strXmlPushinfos  = "PushInfos.xml";              // PushInfos.xml data file
        /// <summary>
        /// The states file name is this prefix, the login user and the .bin suffix; for example,
        /// user u1 gives PushInfoStates_u1.bin, so each user keeps a separate history.
        /// </summary>
        private const string m_strBinStates     = "PushInfoStates_";            // PushInfoStates_YZ.bin states file, YZ is username
        private const string m_strBinStatesAppendix = ".bin";
        /// <summary>
        /// Table names matter only when a table has to be created empty by CreateTablePushInfos or
        /// CreateTableStates.
        /// </summary>
        private const string m_strTblNamePushinfos = "notif";                   // Name of notif table in DataSet
        private const string m_strTblNameStates = "states";                     // Name of states table in DataSet
        /// <summary>
        /// Relative to the application data folder; CreateTempDir combines the two and empties the
        /// result before each update.
        /// </summary>
        private const string m_strUpdateFolder  = "Update\\Temp\\PushInfoDB";   // Temp update folder under AppData folder
        /// <summary>
        /// Icons end up in this subfolder of the base folder because DownloadIcons unpacks them
        /// into a subfolder of the same name in the temp folder, and Update moves the whole temp
        /// folder into the base folder.
        /// </summary>
        private const string m_strIconSubfolder = "icons";                      // Subfolder in PIDB base folder, with icons
        /// <summary>
        /// Fallback download location that GetUpdateXmlUri uses when the registry value is missing
        /// or empty.
        /// </summary>
        private const string m_strUpdateUri     = "http://update.example/online_manager_2/setup/pushinfodb/";  // Base download URI
        /// <summary>
        /// HKLM key read by GetUpdateXmlUri; its value, when present, overrides the built-in
        /// download location.
        /// </summary>
        private const string m_strRegKeyUpdate  = "SOFTWARE\\Northwind Networks\\Online Manager";
        private const string m_strRegValUpdate  = "ServerPushinfoXmlURL";
        /// <summary>
        /// Downloaded into the icons folder, unpacked there and then deleted.
        /// </summary>
        private const string m_strIconsZip      = "icons.zip";                  // Zip file with icons
        /// <summary>
        /// Passed to every SyncDownloadFile call as its timeout argument.
        /// </summary>
        private const int m_nDownloadTimeout    = 20;
        #endregion Constants

        // ---- Data ----        
        #region Data
        private static Dictionary<SystemStateOS, string> m_osDBValues = new Dictionary<SystemStateOS, string>
        {
            { SystemStateOS.WinXP, "_XP" },
            { SystemStateOS.WinVista, "_Vista" },
            { SystemStateOS.Win7, "_Win7" },
            { SystemStateOS.Win8, "_Win8" },
            { SystemStateOS.Win10, "_Win10" },
            { SystemStateOS.WinFut, "_WinFuture" }
        };

        /// <summary>
        /// Maps each booked bandwidth to the token that SystemStateToSqlFilter searches for inside
        /// the BookedBW column; m_osDBValues above plays the same role for the System column.
        /// </summary>
        private static Dictionary<SystemStateBandwidth, string> m_bandwidthDBValues = new Dictionary<SystemStateBandwidth, string>
        {
            { SystemStateBandwidth._1M, "_1M" },
            { SystemStateBandwidth._6M, "_6M" },
            { SystemStateBandwidth._16M, "_16M" },
            { SystemStateBandwidth._25M, "_25M" },
            { SystemStateBandwidth._50M, "_50M" },
            { SystemStateBandwidth._Hi, "_Hi" },
            { SystemStateBandwidth._Undef, "_Undef" }
        };

        /// <summary>
        /// Filled by Open from pidb.ini; Update reads and writes a separate local PIDBIni instead
        /// of this one.
        /// </summary>
        private static PIDBIni    m_pidbIni    = new PIDBIni();    // Global pushinfodb.ini data
        /// <summary>
        /// Holds both cache tables so that the relation between them can exist; Close resets it to
        /// null.
        /// </summary>
        private static DataSet    m_cacheDataSet = null;           // DataSet with both states and pushinfos tables
        private static DataTable  m_cacheTblPushinfos = null;      // Full set of Notifications in table notif
        private static DataTable  m_cacheTblStates = null;         // Full set of stored states in table states
        /// <summary>
        /// Makes the states table the parent of the notifications table by ID, which lets query
        /// filters reach a notification's state row through Parent.
        /// </summary>
        private static DataRelation m_relPushinfosStates;          // Relation between states and pushinfos tables
        /// <summary>
        /// Sorted by Prio, so query results come back in priority order.
        /// </summary>
        private static DataView   m_queryView = null;              // View to sort and filter pushinfos table (for queries only)
        /// <summary>
        /// Sorted by ID so that FindRows can look up a state row by notification ID.
        /// </summary>
        private static DataView   m_updateViewStates = null;       // Sorted view of states table (for updates only)
        private static DataView   m_updateViewPushinfos = null;    // Sorted view of pushinfo table (for updates only)
        /// <summary>
        /// Set by SavePushInfoUserAction to the time of the last recorded user action.
        /// </summary>
        private static DateTime   m_dtLastShownNotif = DateTime.MinValue;  // Timestamp of the last Pushnotification displayed
        /// <summary>
        /// Set by Open and used by Close to build the states file name, so the states written back
        /// belong to the user who opened the cache.
        /// </summary>
        private static string     m_strUser = null;                // Current Login User

        /// <summary>
        /// Starts in NotOpen; all state reads and changes go through its lock via CurrentState,
        /// TryChangeState and ChangeState.
        /// </summary>
        private static DBStateMachine m_stateMachine = new DBStateMachine();   // With its own lock

        /// <summary>
        /// Raised on the update thread once for each StartUpdate that passed its checks, after the
        /// state is back to NotOpen.
        /// </summary>
        public static event UpdateResultEventHandler UpdateResult;
        #endregion Data

        #region Events
        public delegate void UpdateResultEventHandler(object sender, UpdateResultEventArgs e);
        /// <summary>
        /// Result of one update run, as passed to UpdateResult handlers.
        /// </summary>
        public class UpdateResultEventArgs : EventArgs
        {
            public readonly SystemErrorCodes ErrorCode;
            public readonly bool UpdateAvailable;       // False, if both versions are the same
            /// <summary>
            /// Holds the version that pidbIni records after the run: the new one if the move
            /// succeeded, otherwise the one found locally.
            /// </summary>
            public readonly string PushNotifVersion;   // Checked pushnotif version on server
            public readonly string IconVersion;        // Check icon version on server

            internal UpdateResultEventArgs(SystemErrorCodes ec, bool bUpdateAvailable,
                string strPushNotifVersion, string strIconVersion)
            {
                ErrorCode = ec;
                UpdateAvailable = bUpdateAvailable;
                PushNotifVersion = strPushNotifVersion;
                IconVersion = strIconVersion;
            }
        }

        /// <summary>
        /// Invokes UpdateResult with a null sender and swallows any exception a handler throws, so
        /// the exception cannot escape the update thread.
        /// </summary>
        internal static void RaiseUpdateResult(SystemErrorCodes ec, bool bUpdateAvailable, 
            string strPushNotifVersion, string strIconVersion)
        {
            try {
                if (UpdateResult != null) {
                    UpdateResult(null, new UpdateResultEventArgs(ec, bUpdateAvailable, strPushNotifVersion, strIconVersion));
                }
            }
            catch (Exception) {
            }
        }
        #endregion Event Interface

        #region State Machine
        // ---- State machine (internal) ----
        public static PushInfoDBState CurrentState
        {
            get {
                // Reads under the state machine's lock so that the value is never taken in the
                // middle of a transition.
                m_stateMachine.AcquireStateLock();
                try {
                    return m_stateMachine.CurrentState;
                }
                finally {
                    m_stateMachine.ReleaseStateLock();
                }
            } // get
        } // CurrentState

        /// <summary>
        /// Returns whether the state machine accepted the move to newState; the accepted
        /// transitions are listed in DBStateMachine, and callers skip the operation on false.
        /// </summary>
        private static bool TryChangeState(PushInfoDBState newState)
        {
            m_stateMachine.AcquireStateLock();
            try {
                return m_stateMachine.ChangeState(newState);
            }
            finally {
                m_stateMachine.ReleaseStateLock();
            }
        } // TryChangeState

        /// <summary>
        /// Sets the new state without the transition check; operations use it at their end to leave
        /// their in-progress state however they finished.
        /// </summary>
        private static void ChangeState(PushInfoDBState newState)
        {
            m_stateMachine.AcquireStateLock();
            try {
                m_stateMachine.ForceChangeState(newState);
            }
            finally {
                m_stateMachine.ReleaseStateLock();
            }
        } // ChangeState
                    
        /// <summary>
        /// Allowed transitions: NotOpen to OpenInProgress or UpdateInProgress, Ready to
        /// CloseInProgress or SearchOrEditInProgress, and each in-progress state back as listed.
        /// Because an update may only start from NotOpen and an open may not start during an
        /// update, data files are never replaced while the cache is open.
        /// </summary>
        internal class DBStateMachine : StateMachine<PushInfoDBState>
        {
            internal DBStateMachine()
                : base(PushInfoDBState.NotOpen /* initial state */)
            {
                // NotOpen
                Allow(PushInfoDBState.NotOpen, PushInfoDBState.OpenInProgress, "DB->Open()");

                // Ready
                Allow(PushInfoDBState.Ready, PushInfoDBState.CloseInProgress, "DB->Close()");
                // Search and save share one state, so a query and a saved user action can never
                // overlap.
                Allow(PushInfoDBState.Ready, PushInfoDBState.SearchOrEditInProgress, "DB->GetNextPushInfo() or DB->SavePushInfoUserAction()");

                // Process state results
                Allow(PushInfoDBState.CloseInProgress, PushInfoDBState.NotOpen, "DB->Close() finished");
                // A failed Open goes back to NotOpen, so Open can simply be called again.
                Allow(PushInfoDBState.OpenInProgress, PushInfoDBState.NotOpen, "DB->Open() failed");
                // An update always ends closed; the caller must call Open again to use the new
                // data.
                Allow(PushInfoDBState.UpdateInProgress, PushInfoDBState.NotOpen, "DB->Update() finished");
                Allow(PushInfoDBState.OpenInProgress, PushInfoDBState.Ready, "DB->Open() ok");
                Allow(PushInfoDBState.SearchOrEditInProgress, PushInfoDBState.Ready, "DB-GetNextPushInfo() or DB->SavePushInfoUserAction() finished");

                // Update is allowed only when DB closed before
                Allow(PushInfoDBState.NotOpen, PushInfoDBState.UpdateInProgress, "DB->Update()");
            }

            /// <summary>
            /// Left empty, so the base class's transition and state messages produce no output.
            /// </summary>
            public override void TransitionDebugOut(string str)
            {
            }
            public override void StateDebugOut(string str)
            {
            }

            // Print State machine transitions while debugging
            [System.Diagnostics.Conditional("DEBUG_OUT")]
            private static void Debugout(string label, string str)
            {
                // Calls to this method are dropped unless DEBUG_OUT is defined.
                OutputHelper.WriteLine(string.Format("NtfSys: PIDB_STM: {0} {1}", label, str));
            } // Debugout
        } // class DBStateMachine
        #endregion State Machine

        // ---- Operations (public) ----
        #region Interface

        // ErrorCode = 0, if open has succeeded. DB is then in open and ready state.
        // strUser = Account user name to read/write individual notification history
        // Otherwise open has failed, DB stays closed (NotOpen)
        public static SystemErrorCodes Open(string strUser)
        {
            // Holds the return value; every path after the state change ends at the error label,
            // which picks Ready or NotOpen from this value.
            SystemErrorCodes rc = 0;

            // Refused unless the cache is NotOpen, so a second Open, or an Open during an update,
            // returns ERROR_INVALID_STATE without touching the cache.
            if (!TryChangeState(PushInfoDBState.OpenInProgress))
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            // The user name becomes part of the states file name, so an empty one is rejected; the
            // error label then resets the state to NotOpen.
            if (string.IsNullOrEmpty(strUser))
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                goto error;
            }

            try
            {
                // If the base folder path cannot be built, this path is null and Load returns
                // ERROR_INVALID_PARAMETER.
                string strPIDBIniPath = GetFullPIDBIniPath(DBPath.GetBaseDir());
                if (m_pidbIni == null)
                {
                    m_pidbIni = new PIDBIni();
                }
                // rcIni is not checked, so a missing or unreadable pidb.ini does not stop Open.
                SystemErrorCodes rcIni = m_pidbIni.Load(strPIDBIniPath);

                m_strUser = strUser;

                // Create new cache dataset
                m_cacheDataSet = new DataSet();

                // Load Push Information Database from xml file into cache table
                m_cacheTblPushinfos = null;
                string[] aXmls = new string[] { m_strXmlPushinfos };    // In array for reusage
                // Loads PushInfos.xml from the base folder and checks it against the named schema
                // file.
                rc = AdoDBHelper.LoadXmlsIntoDataTable(DBPath.GetBaseDir(), aXmls, m_strSchemaXsd, ref m_cacheTblPushinfos);

                // If file read error (never been there), create a new empty cache table
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    // A failed load is not fatal: an empty table with the expected columns takes
                    // its place, and the cache opens with no notifications.
                    rc = CreateTablePushInfos(out m_cacheTblPushinfos);
                    if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        goto error;
                    }
                }

                // Make sure table could really be loaded!
                if (m_cacheTblPushinfos == null)
                {
                    // Guards against the helper reporting success without producing a table.
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    goto error;
                }

                m_cacheDataSet.Tables.Add(m_cacheTblPushinfos);

                // Load Push Information States DB from bin file into cache table
                m_cacheTblStates = null;
                string strBinFile = m_strBinStates + m_strUser + m_strBinStatesAppendix;
                // A failed read falls back to an empty states table in the same way, meaning no
                // notification has a recorded user action yet.
                rc = AdoDBHelper.LoadBinIntoDataTable(DBPath.GetBaseDir(), strBinFile, ref m_cacheTblStates);
                // If file read error (probably never been there or missing update), create a new empty cache table
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    rc = CreateTableStates(out m_cacheTblStates);
                    if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    {
                        goto error;
                    }
                }

                // Make sure table could really be loaded!
                if (m_cacheTblStates == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    goto error;
                }

                // Both tables must be in the same DataSet before the relation below can be added.
                m_cacheDataSet.Tables.Add(m_cacheTblStates);

                // Create a relationship between the Pushinfos and States tables
                m_relPushinfosStates = new DataRelation("PUSHINFO_TO_STATE_RELATION", 
                    m_cacheTblStates.Columns["ID"], m_cacheTblPushinfos.Columns["ID"], false);   // no nested
                // States are the parent and notifications the child, both keyed by ID. Constraints
                // are not created, so notifications without a state row are allowed, and so are
                // state rows for notifications that are no longer in the XML. The Parent.
                // references in SystemStateToSqlFilter depend on this relation.
                m_cacheDataSet.Relations.Add(m_relPushinfosStates);

                // Create a sorted query view. 
                m_queryView = new DataView(m_cacheTblPushinfos);
                // Sort by notification priority
                m_queryView.Sort = "Prio";

                // Create sorted update views. 
                m_updateViewStates = new DataView(m_cacheTblStates);

                // Sort states table by ID
                m_updateViewStates.Sort = "ID";

                // A separate view sorted by ID serves SavePushInfoUserAction, so lookups by ID do
                // not disturb the Prio order of the query view.
                m_updateViewPushinfos = new DataView(m_cacheTblPushinfos);
                // Sort pushinfo table by ID
                m_updateViewPushinfos.Sort = "ID";
            } // try
            catch (ArgumentException)
            {
                // ArgumentException, DuplicateNameException and InvalidConstraintException thrown
                // while building the DataSet all map to ERROR_INVALID_FUNCTION; any other
                // exception takes the last Win32 error.
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
            }
            catch (DuplicateNameException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
            }
            catch (InvalidConstraintException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
            }
            catch (System.Exception)
            {
                rc = Win32Error.GetLastError();
            }

        // Reached from the try by falling through on success and by goto on failure.
        error:

            ChangeState((rc == SystemErrorCodes.ERROR_SUCCESS ? PushInfoDBState.Ready : PushInfoDBState.NotOpen));
            return rc;
        } // Open

        // Returns ErrorCode = 0, when cache is written to disk
        public static SystemErrorCodes Close()
        {
            SystemErrorCodes rc = 0;

            // Only allowed from Ready, so Close during a search, during an update or when not open
            // returns ERROR_INVALID_STATE.
            if (!TryChangeState(PushInfoDBState.CloseInProgress))
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            // Flush cache to state file
            string strFile = m_strBinStates + m_strUser + m_strBinStatesAppendix;
            // Only the states table is written; the notifications table came from the XML file and
            // is simply dropped.
            rc = AdoDBHelper.SaveDataTableToBin(DBPath.GetBaseDir(), strFile, m_cacheTblStates);

            // The cache is released whatever the save returned, so a failed save loses the unsaved
            // user actions but still leaves the DB closed.
            m_queryView = null;
            m_updateViewStates = null;
            m_updateViewPushinfos = null;

            m_cacheTblPushinfos = null;
            m_cacheTblStates = null;
            m_cacheDataSet = null;
            m_relPushinfosStates = null;

            // Returns the save result; the state is NotOpen in either case.
            ChangeState(PushInfoDBState.NotOpen);
            return rc;
        } // Close

        /// <summary>
        /// True while the cache is open and idle, and while a search or save is running.
        /// </summary>
        public static bool IsOpen
        {
            get {
                PushInfoDBState state = m_stateMachine.CurrentState;
                return (PushInfoDBState.Ready == state) || (PushInfoDBState.SearchOrEditInProgress == state);
            }
        } // IsOpen

        #endregion Interface

        // ---- DB State file path interface ----
        #region State File Path
        internal static class DBPath
        {
            static string m_strBaseFolder = "pushinfodb";

            /// <summary>
            /// Returns null when Combine throws ArgumentException for the configured folder;
            /// callers pass that null on to their own path checks.
            /// </summary>
            internal static string GetBaseDir()         // AppDataBaseFolder + "\pushinfodb"
            {
                string strDir = null;
                try
                {
                    strDir = System.IO.Path.Combine(Config.AppDataBaseFolder, m_strBaseFolder);
                } // try
                catch (ArgumentException)
                {
                }
                return strDir;
            } // GetBaseDir

            [System.Diagnostics.Conditional("DEBUG_OUT")]
            private static void Debugout(string str)
            {
                OutputHelper.WriteLine("NtfSys: PIDBPath " + str);
            } // Debug
        } // class DBPath
        #endregion State File Path

        // ---- Data formats ----
        #region Data Formats

        // Data private support
        public class PIDBIni        // pidb.ini data
        {
            private static class IniFileSections
            {
                internal const string Version = "Version";
            }

            private static class IniFileKeys
            {
                internal const string PushNotifVersion = "PushNotificationVersion";
                internal const string PushNotifIconsVersion = "PushNotificationIconsVersion";
            }

            /// <summary>
            /// Version strings as read from or written to pidb.ini; they stay null until Load finds
            /// them, and the NeedUpdate checks treat null as version 0.
            /// </summary>
            public string pushNotifVersion;
            public string pushNotifIconsVersion;

            /// <summary>
            /// Reads both version keys; the fields are changed only when the file exists.
            /// </summary>
            internal SystemErrorCodes Load(string strFilename)
            {
                SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;
                if (string.IsNullOrEmpty(strFilename))
                {
                    rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                }
                else if (!System.IO.File.Exists(strFilename))
                {
                    rc = SystemErrorCodes.ERROR_FILE_NOT_FOUND;
                }
                else
                {
                    // rc keeps the first failure: if the first read fails and the second succeeds,
                    // the first error is returned; if only the second fails, its error is
                    // returned.
                    SystemErrorCodes rc2 = IniFileHandler.GetPrivateProfileString(IniFileSections.Version, IniFileKeys.PushNotifVersion, null, strFilename, ref pushNotifVersion);
                    rc = (rc == SystemErrorCodes.ERROR_SUCCESS) ? rc2 : rc;

                    rc2 = IniFileHandler.GetPrivateProfileString(IniFileSections.Version, IniFileKeys.PushNotifIconsVersion, null, strFilename, ref pushNotifIconsVersion);
                    rc = (rc == SystemErrorCodes.ERROR_SUCCESS) ? rc2 : rc;
                }

                return rc;
            }
            /// <summary>
            /// Writes both keys; the results combine as in Load, so the first failing write decides
            /// the return value.
            /// </summary>
            internal SystemErrorCodes Save(string strFilename)
            {
                SystemErrorCodes rc = SystemErrorCodes.ERROR_SUCCESS;
                if (string.IsNullOrEmpty(strFilename))
                {
                    rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                }
                else
                {
                    SystemErrorCodes rc2 = IniFileHandler.WritePrivateProfileString(IniFileSections.Version, IniFileKeys.PushNotifVersion, pushNotifVersion, strFilename);
                    rc = (rc == SystemErrorCodes.ERROR_SUCCESS) ? rc2 : rc;

                    rc2 = IniFileHandler.WritePrivateProfileString(IniFileSections.Version, IniFileKeys.PushNotifIconsVersion, pushNotifIconsVersion, strFilename);
                    rc = (rc == SystemErrorCodes.ERROR_SUCCESS) ? rc2 : rc;
                }
                return rc;
            }
            /// <summary>
            /// Compares the versions as unsigned integers, so version strings must be plain digits;
            /// the stored value comes from the pidbIni argument, not from this instance. For
            /// example, stored 3 and new 5 give true, stored 5 and new 5 give false, and a null
            /// stored version counts as 0.
            /// </summary>
            internal bool NeedUpdatePushinfos(string newPushNotifVersion, PIDBIni pidbIni)
            {
                bool bUpdateRequired = false;
                try {
                    string strPushNotifVersion = pidbIni.pushNotifVersion;
                    ulong newVersion = Convert.ToUInt64(newPushNotifVersion);
                    ulong oldVersion = (strPushNotifVersion != null) ? Convert.ToUInt64(strPushNotifVersion) : 0;
                    bUpdateRequired = (newVersion > oldVersion);
                }
                catch (System.Exception) {
                }
                // Any conversion failure, such as a non-numeric or negative string or a value
                // beyond ulong, leaves the result false, so no update is started for that part.
                return bUpdateRequired;
            }
            /// <summary>
            /// Same comparison as NeedUpdatePushinfos, applied to the icon version.
            /// </summary>
            internal bool NeedUpdateIcons(string newIconsVersion, PIDBIni pidbIni)
            {
                bool bUpdateRequired = false;
                try {
                    string strPushNotifIconsVersion = pidbIni.pushNotifIconsVersion;
                    ulong newVersion = Convert.ToUInt64(newIconsVersion);
                    ulong oldVersion = (strPushNotifIconsVersion != null) ? Convert.ToUInt64(strPushNotifIconsVersion) : 0;
                    bUpdateRequired = (newVersion > oldVersion);
                }
                catch (System.Exception) {
                }
                return bUpdateRequired;
            }

            [System.Diagnostics.Conditional("DEBUG_OUT")]
            private void Debugout(string str)
            {
                OutputHelper.WriteLine("NtfSys: PIDBIni " + str);
            } // Debug
        }



        #endregion Data formats

        // ---- Helper to get the pidb.ini path ----
        private static string GetFullPIDBIniPath(string strDir)
        {
            string strFullPath = null;
            try
            {
                // A null strDir makes Combine throw ArgumentNullException, which derives from
                // ArgumentException, so the result is null and PIDBIni.Load then returns
                // ERROR_INVALID_PARAMETER.
                strFullPath = System.IO.Path.Combine(strDir, m_strPIDBIni);
            } // try
            catch (ArgumentException)
            {
            }
            return strFullPath;
        } // GetFullPIDBIniPath

        // ---- Helper to create dataset ----
        #region Helper
        private static SystemErrorCodes CreateTablePushInfos(out DataTable tbl)
        {
            SystemErrorCodes rc = 0;
            tbl = null;
            try
            {
                // Used only when PushInfos.xml cannot be loaded; the column names must match those
                // used by SystemStateToSqlFilter, SearchResultToMissingDataFlags and
                // DataRowToPushInfoData.
                tbl = new DataTable(m_strTblNamePushinfos);

                // Set format for read/write operations
                tbl.Locale = CultureInfo.CurrentCulture;

                // Create columns
                tbl.Columns.Add(AdoDBHelper.CreateUniqueColumn("ID", typeof(ulong), DBNull.Value));
                // Prio is the sort key of the query view; the unique ID column links each row to
                // its state row.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Prio", typeof(ulong), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("InternalName", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("InternalComment", typeof(string), DBNull.Value));
                // Master is given false instead of DBNull as its default; a Master=true test is
                // added only when the SystemState asks for master notifications only.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Master", typeof(bool), false));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Ico1", typeof(ulong), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Ico2", typeof(ulong), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Txt1", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Txt2", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Txt3", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("LnkTxt", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Lnk", typeof(System.Uri), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("LnkInt", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("LnkIntSub", typeof(string), DBNull.Value));
                // A null StartDate means no start limit, but ExpDate must be set, because the
                // filter compares it without a null alternative.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("StartDate", typeof(System.DateTime), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("ExpDate", typeof(System.DateTime), DBNull.Value));
                // Interval is the number of days SavePushInfoUserAction adds to the save time to
                // get dtShowNext; 0 means the notification is never shown again.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Interval", typeof(ulong), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Delay", typeof(ulong), DBNull.Value));
                // MinVer and MaxVer bound the version compared with NMVersion; either may be null
                // to leave that side open.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("MinVer", typeof(decimal), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("MaxVer", typeof(decimal), DBNull.Value));
                // System and BookedBW are text searched with LIKE for the tokens from m_osDBValues
                // and m_bandwidthDBValues, so one row can list several tokens.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("System", typeof(string), DBNull.Value));
                // The remaining columns are null when a notification does not depend on that
                // criterion; a non-null value is compared for equality with the matching
                // SystemState property.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Usage_First", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Usage_Cnt", typeof(ulong), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Service_MC", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Service_MD", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Service_HS", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("ConTyp_Wlan", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("ConTyp_HS", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("ConTyp_LAN", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Share_NW", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Share_LO", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("Share_LOA", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("BookedBW", typeof(string), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("HW_Router", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("HW_Bridge", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("HW_Powerl", typeof(bool), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("HW_Print", typeof(bool), DBNull.Value));
            }
            catch (DuplicateNameException)
            {
                // Each exception type maps to its own error code, and tbl may be left partly built
                // when one is returned; Open stops on any code other than success.
                rc = SystemErrorCodes.ERROR_ALREADY_EXISTS;
            }
            catch (InvalidExpressionException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
            }
            catch (ArgumentException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            catch (System.Exception)
            {
                rc = Win32Error.GetLastError();
            }
            return rc;
        } // CreateTablePushInfos
        
        private static SystemErrorCodes CreateTableStates(out DataTable tbl)
        {
            SystemErrorCodes rc = 0;
            tbl = null;
            try
            {
                // One row per notification that has received a user action; created empty when the
                // user's states file cannot be read.
                tbl = new DataTable(m_strTblNameStates);

                // Set format for read/write operations
                tbl.Locale = CultureInfo.CurrentCulture;

                // Create columns
                tbl.Columns.Add(AdoDBHelper.CreateUniqueColumn("ID", typeof(ulong), DBNull.Value));
                // nShown is given a default of 0 and dtShowNext a default of DBNull; a null
                // dtShowNext lets the filter show the notification at once.
                tbl.Columns.Add(AdoDBHelper.CreateColumn("bDontShowAgain", typeof(bool), false));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("nShown", typeof(uint), 0));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("dtLastShown", typeof(DateTime), DBNull.Value));
                tbl.Columns.Add(AdoDBHelper.CreateColumn("dtShowNext", typeof(DateTime), DBNull.Value));
            }
            catch (DuplicateNameException)
            {
                rc = SystemErrorCodes.ERROR_ALREADY_EXISTS;
            }
            catch (InvalidExpressionException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_FUNCTION;
            }
            catch (ArgumentException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            catch (System.Exception)
            {
                rc = Win32Error.GetLastError();
            }
            return rc;
        } // CreateTableStates
        #endregion Helper

        #region Validate XML
        // ---- XML conform to schema check ----
        public static SystemErrorCodes ValidateXML(string strXMLFile, string strSchemaFile, out List<string> errorList)
        {
            SystemErrorCodes rc = 0;
            errorList = null;

            // Both names must be non-empty; on this path errorList stays null.
            if (string.IsNullOrEmpty(strXMLFile) || string.IsNullOrEmpty(strSchemaFile))
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                return rc;
            } // if parameter missing

            try
            {
                // The helper takes a folder and a list of file names, so the full path is split
                // into its directory and its file name.
                string strDir = System.IO.Path.GetDirectoryName(strXMLFile);       // Get directory only
                string[] fileArr = new string[] { System.IO.Path.GetFileName(strXMLFile) };      // Get file only
                rc = AdoDBHelper.ValidateXMLs(strDir, fileArr, strSchemaFile, ref errorList);
            } // try
            catch (ArgumentException)
            {
                // Path errors from splitting the name become ERROR_INVALID_PARAMETER; any other
                // exception is not caught here.
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            catch (System.IO.PathTooLongException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }

            return rc;
        } // ValidateXML
        #endregion Validate XML

        #region Document Search

        // Note:    In case of general query errors (rc != 0), pushInfos will be NULL
        //          In case of missing system info (rc = 234), one or more pushinfos where not
        //          fully qulified by that missing info, caller must collect more
        //          info, then retrigger search.
        //          pushInfos (tips shown) are returned sorted by Prio field.
        // Note:    Must be StartDate <= now()
        //          Must be ExpDate >= now()
        //          Must not be dismissed by the user and its next show time must be reached
        public static SystemErrorCodes GetAllMatchingPushInfos(SystemState sysState, out SystemStateMissingData missingData, out List<PushInfoData> pushInfos)
        {
            SystemErrorCodes rc = 0;

            // Both outputs are reset first, so on every error path pushInfos is null, and
            // missingData holds only flags set before the failure.
            pushInfos = null;
            missingData = SystemStateMissingData.None;

            // Only allowed from Ready; the error label always returns to Ready, also after a
            // failure.
            if (!TryChangeState(PushInfoDBState.SearchOrEditInProgress))
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            try
            {
                DataTable tbl = null;
                // Builds one AND expression from the date tests, the stored user state and each
                // criterion that sysState provides.
                string strFilter = SystemStateToSqlFilter(sysState);

                // PERFORM THE QUERY based on sysState
                rc = AdoDBHelper.SelIntoDataTbl(m_queryView, strFilter, ref tbl);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    goto error;
                if (tbl == null || tbl.Rows == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    goto error;
                }
                // No match returns ERROR_SUCCESS with pushInfos still null, not an empty list.
                if (tbl.Rows.Count == 0)
                    goto error;     // No query result is ok

                // Analyze if some SystemState object data was missing in one or more records, collect missing items
                foreach (DataRow dr in tbl.Rows)
                {
                    // A row that constrains a criterion the caller did not supply passed the
                    // filter only because that test was left out, so such criteria are collected
                    // over all rows before anything is returned.
                    if (dr != null)
                    {
                        missingData |= SearchResultToMissingDataFlags(sysState, dr);
                    }
                }

                // If something to acquire more data, retrace it to the caller (NOT an error!)
                if (missingData != SystemStateMissingData.None)
                {
                    // ERROR_MORE_DATA comes back with pushInfos null; the caller fills in the
                    // flagged properties and searches again, and the next query then includes
                    // those tests.
                    rc = SystemErrorCodes.ERROR_MORE_DATA;
                    goto error;
                }

                // Create query result table with PushInfoData objects (for public usage)
                pushInfos = new List<PushInfoData>();
                // Rows keep the Prio order of the query view.
                foreach (DataRow dr in tbl.Rows)
                {
                    if (dr != null)
                    {
                        PushInfoData pd = DataRowToPushInfoData(dr);
                        pushInfos.Add(pd);
                    }
                }
            } // try
            catch (System.Exception)
            {
                // Any exception, including a failed cast in DataRowToPushInfoData, becomes the
                // last Win32 error.
                rc = Win32Error.GetLastError();
            }

        error:

            ChangeState(PushInfoDBState.Ready);
            return rc;
        } // GetAllMatchingPushInfos

        // ---- Supporting functions (private) ----
        private static PushInfoData DataRowToPushInfoData(DataRow dr)
        {
            // ID, Prio and Delay are cast directly and must hold values, since a DBNull would
            // throw InvalidCastException, which the caller's catch turns into an error code; the
            // other fields go through helpers that convert DBNull.
            return new PushInfoData((ulong)dr["ID"],
                                    AdoDBHelper.DBValToString(dr["InternalName"]), AdoDBHelper.DBValToString(dr["InternalComment"]),
                                    AdoDBHelper.DBValToNullableULong(dr["Ico1"]), AdoDBHelper.DBValToNullableULong(dr["Ico2"]),
                                    AdoDBHelper.DBValToString(dr["Txt1"]), AdoDBHelper.DBValToString(dr["Txt2"]), AdoDBHelper.DBValToString(dr["Txt3"]),
                                    AdoDBHelper.DBValToString(dr["LnkTxt"]), AdoDBHelper.DBValToUri(dr["Lnk"]),
                                    AdoDBHelper.DBValToString(dr["LnkInt"]), AdoDBHelper.DBValToString(dr["LnkIntSub"]),
                                    (ulong)dr["Prio"], (ulong)dr["Delay"]);
        } // DataRowToPushInfoData

        // Be aware! "like" comparison is case-insensitive
        private static string SystemStateToSqlFilter(SystemState sysState)
        {
            // A null sysState gives an empty filter.
            string strFilter = string.Empty;
            if (sysState != null)
            {
                List<string> andList = new List<string>();
                // One timestamp is used for all date tests so that they agree with each other.
                DateTime dtNow = DateTime.Now;


                // Parent. reaches the state row through the relation built in Open; the is null
                // alternatives let notifications with no stored state or with empty state fields
                // pass.
                andList.Add("(Parent.bDontShowAgain is null OR Parent.bDontShowAgain=false)");
                // Dates go between # marks in invariant-culture form, the format DataColumn
                // expressions parse whatever the user's locale.
                andList.Add(string.Format("(Parent.dtShowNext is null OR Parent.dtShowNext<=#{0}#)", dtNow.ToString(CultureInfo.InvariantCulture)));
                andList.Add(string.Format("(StartDate is null OR StartDate<=#{0}#)", dtNow.ToString(CultureInfo.InvariantCulture)));
                // This test has no null alternative, so a notification without ExpDate never
                // matches.
                andList.Add(string.Format("(ExpDate>=#{0}#)", dtNow.ToString(CultureInfo.InvariantCulture)));

                if (sysState.ShowMasterNotifOnly)
                {
                    andList.Add("(Master=true)");
                }
                // Each optional criterion is added only when sysState has a value; rows with a
                // null column ignore that criterion, and all other rows must match it.
                if (sysState.NMVersion.HasValue)
                {
                    // The invariant number format keeps the decimal separator a dot; for example,
                    // version 2.5 gives (MinVer is null OR MinVer<=2.5) AND (MaxVer is null OR
                    // MaxVer>=2.5).
                    andList.Add(string.Format("(MinVer is null OR MinVer<={0}) AND (MaxVer is null OR MaxVer>={0})", sysState.NMVersion.Value.ToString(NumberFormatInfo.InvariantInfo)));
                }
                if (sysState.CurrentOS.HasValue)
                {
                    // Substring match: the column may list several OS tokens and matches when it
                    // contains the current one.
                    andList.Add(string.Format("(System is null OR System like '%{0}%')", SystemStateOSToDBValue(sysState.CurrentOS.Value)));
                }
                if (sysState.UsageFirst.HasValue)
                {
                    andList.Add(string.Format("(Usage_First is null OR Usage_First={0})", sysState.UsageFirst.Value.ToString()));
                }
                if (sysState.UsageCnt.HasValue)
                {
                    // Usage_Cnt must equal the given count exactly.
                    andList.Add(string.Format("(Usage_Cnt is null OR Usage_Cnt={0})", sysState.UsageCnt.Value.ToString()));
                }
                if (sysState.ServiceMC.HasValue)
                {
                    andList.Add(string.Format("(Service_MC is null OR Service_MC={0})", sysState.ServiceMC.Value.ToString()));
                }
                if (sysState.ServiceMD.HasValue)
                {
                    andList.Add(string.Format("(Service_MD is null OR Service_MD={0})", sysState.ServiceMD.Value.ToString()));
                }
                if (sysState.ServiceHS.HasValue)
                {
                    andList.Add(string.Format("(Service_HS is null OR Service_HS={0})", sysState.ServiceHS.Value.ToString()));
                }
                if (sysState.ConTypWlan.HasValue)
                {
                    andList.Add(string.Format("(ConTyp_Wlan is null OR ConTyp_Wlan={0})", sysState.ConTypWlan.Value.ToString()));
                }
                if (sysState.ConTypHS.HasValue)
                {
                    andList.Add(string.Format("(ConTyp_HS is null OR ConTyp_HS={0})", sysState.ConTypHS.Value.ToString()));
                }
                if (sysState.ConTypLAN.HasValue)
                {
                    andList.Add(string.Format("(ConTyp_LAN is null OR ConTyp_LAN={0})", sysState.ConTypLAN.Value.ToString()));
                }
                if (sysState.ShareNW.HasValue)
                {
                    andList.Add(string.Format("(Share_NW is null OR Share_NW={0})", sysState.ShareNW.Value.ToString()));
                }
                if (sysState.ShareLO.HasValue)
                {
                    andList.Add(string.Format("(Share_LO is null OR Share_LO={0})", sysState.ShareLO.Value.ToString()));
                }
                if (sysState.ShareLOA.HasValue)
                {
                    andList.Add(string.Format("(Share_LOA is null OR Share_LOA={0})", sysState.ShareLOA.Value.ToString()));
                }
                if (sysState.BookedBW.HasValue)
                {
                    // Substring match on the bandwidth token, as for System.
                    andList.Add(string.Format("(BookedBW is null OR BookedBW like '%{0}%')", SystemStateBandwidthToDBValue(sysState.BookedBW.Value)));
                }
                if (sysState.HWRouter.HasValue)
                {
                    andList.Add(string.Format("(HW_Router is null OR HW_Router={0})", sysState.HWRouter.Value.ToString()));
                }
                if (sysState.HWBridge.HasValue)
                {
                    andList.Add(string.Format("(HW_Bridge is null OR HW_Bridge={0})", sysState.HWBridge.Value.ToString()));
                }
                if (sysState.HWPowerl.HasValue)
                {
                    andList.Add(string.Format("(HW_Powerl is null OR HW_Powerl={0})", sysState.HWPowerl.Value.ToString()));
                }
                if (sysState.HWPrint.HasValue)
                {
                    andList.Add(string.Format("(HW_Print is null OR HW_Print={0})", sysState.HWPrint.Value.ToString()));
                }

                // For example, a sysState with only HWRouter set to true and ShowMasterNotifOnly
                // false yields the four state and date tests followed by AND (HW_Router is null OR
                // HW_Router=True).
                strFilter = string.Join(" AND ", andList.ToArray());
            } // if
            return strFilter;
        } // SystemStateToSqlFilter

        private static string SystemStateOSToDBValue(SystemStateOS os)
        {
            string strVal = string.Empty;
            // For a value not in the table, TryGetValue overwrites the initial empty string with
            // null, and the formatted pattern then has nothing between its % signs.
            m_osDBValues.TryGetValue(os, out strVal);
            return strVal;
        } // SystemStateOSToDBValue

        private static string SystemStateBandwidthToDBValue(SystemStateBandwidth bw)
        {
            string strVal = string.Empty;
            // Same lookup as SystemStateOSToDBValue, in the bandwidth table.
            m_bandwidthDBValues.TryGetValue(bw, out strVal);
            return strVal;
        } // SystemStateBandwidthToDBValue

        // Returns a combination of SystemStateMissingData flags based on missing values in "sysState" according to data situation in result row "dr"
        private static SystemStateMissingData SearchResultToMissingDataFlags(SystemState sysState, DataRow dr)
        {
            SystemStateMissingData missingData = SystemStateMissingData.None;
            if (dr != null && sysState != null)
            {
                // A row needs the version when either bound is set.
                if (!dr.IsNull("MinVer") || !dr.IsNull("MaxVer"))
                {
                    if (!sysState.NMVersion.HasValue)
                        missingData |= SystemStateMissingData.NMVersion;
                }

                if (!dr.IsNull("System"))
                {
                    if (!sysState.CurrentOS.HasValue)
                        missingData |= SystemStateMissingData.CurrentOS;
                }

                // Each further check follows the same rule: a non-null column in the row with no
                // value in sysState sets that criterion's flag; for example, a row with System and
                // HW_Print set, checked against a sysState that has neither, returns CurrentOS |
                // HWPrint.
                if (!dr.IsNull("Usage_First"))
                {
                    if (!sysState.UsageFirst.HasValue)
                        missingData |= SystemStateMissingData.UsageFirst;
                }

                if (!dr.IsNull("Usage_Cnt"))
                {
                    if (!sysState.UsageCnt.HasValue)
                        missingData |= SystemStateMissingData.UsageCnt;
                }

                if (!dr.IsNull("Service_MC"))
                {
                    if (!sysState.ServiceMC.HasValue)
                        missingData |= SystemStateMissingData.ServiceMC;
                }

                if (!dr.IsNull("Service_MD"))
                {
                    if (!sysState.ServiceMD.HasValue)
                        missingData |= SystemStateMissingData.ServiceMD;
                }

                if (!dr.IsNull("Service_HS"))
                {
                    if (!sysState.ServiceHS.HasValue)
                        missingData |= SystemStateMissingData.ServiceHS;
                }

                if (!dr.IsNull("ConTyp_Wlan"))
                {
                    if (!sysState.ConTypWlan.HasValue)
                        missingData |= SystemStateMissingData.ConTypWlan;
                }

                if (!dr.IsNull("ConTyp_HS"))
                {
                    if (!sysState.ConTypHS.HasValue)
                        missingData |= SystemStateMissingData.ConTypHS;
                }

                if (!dr.IsNull("ConTyp_LAN"))
                {
                    if (!sysState.ConTypLAN.HasValue)
                        missingData |= SystemStateMissingData.ConTypLAN;
                }

                if (!dr.IsNull("Share_NW"))
                {
                    if (!sysState.ShareNW.HasValue)
                        missingData |= SystemStateMissingData.ShareNW;
                }

                if (!dr.IsNull("Share_LO"))
                {
                    if (!sysState.ShareLO.HasValue)
                        missingData |= SystemStateMissingData.ShareLO;
                }

                if (!dr.IsNull("Share_LOA"))
                {
                    if (!sysState.ShareLOA.HasValue)
                        missingData |= SystemStateMissingData.ShareLOA;
                }

                if (!dr.IsNull("BookedBW"))
                {
                    if (!sysState.BookedBW.HasValue)
                        missingData |= SystemStateMissingData.BookedBW;
                }

                if (!dr.IsNull("HW_Router"))
                {
                    if (!sysState.HWRouter.HasValue)
                        missingData |= SystemStateMissingData.HWRouter;
                }

                if (!dr.IsNull("HW_Bridge"))
                {
                    if (!sysState.HWBridge.HasValue)
                        missingData |= SystemStateMissingData.HWBridge;
                }

                if (!dr.IsNull("HW_Powerl"))
                {
                    if (!sysState.HWPowerl.HasValue)
                        missingData |= SystemStateMissingData.HWPowerl;
                }

                if (!dr.IsNull("HW_Print"))
                {
                    if (!sysState.HWPrint.HasValue)
                        missingData |= SystemStateMissingData.HWPrint;
                }
            } // if
            return missingData;
        } // SearchResultToMissingDataFlags

        #endregion Document Search

        #region Save Actions

        // ---- Save user feedback ----
        // Returns ERROR_SUCCESS on success, ERROR_NO_MATCH if pushInfoID is invalid, otherwise any SystemErrorCodes
        public static SystemErrorCodes SavePushInfoUserAction(ulong pushInfoID, bool bDontShowAgain)
        {
            SystemErrorCodes rc = 0;

            // Only allowed from Ready; the error label always returns to Ready.
            if (!TryChangeState(PushInfoDBState.SearchOrEditInProgress))
            {
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            try
            {
                // Check if pushInfoID is valid
                DataRowView parentRowView = null;
                // FindRows uses the ID sort of the update view; exactly one notification must
                // match, otherwise ERROR_NO_MATCH is returned.
                DataRowView[] foundRows = m_updateViewPushinfos.FindRows(pushInfoID);
                if (foundRows == null || foundRows.Length != 1)
                {
                    rc = SystemErrorCodes.ERROR_NO_MATCH;
                    goto error;
                }
                parentRowView = foundRows[0];       // Contains parent table data row view
                if (parentRowView == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    goto error;
                }

                // Check if notif was already shown before (then nShown>0) and update
                DataRowView stateRowView = null;
                // The first state row for the ID is updated; if there is none, a new row is added
                // through the view and gets its ID below.
                DataRowView[] foundRowCollection = m_updateViewStates.FindRows(pushInfoID);
                if (foundRowCollection == null || foundRowCollection.Length == 0)
                {
                    stateRowView = m_updateViewStates.AddNew();
                }
                else
                {
                    stateRowView = foundRowCollection[0];
                }

                if (stateRowView == null)
                {
                    rc = SystemErrorCodes.ERROR_INVALID_DATA;
                    goto error;
                }

                // Calc dtShowNext from Interval of parent PushInfo
                UInt64 ulInterval = (ulong)parentRowView["Interval"];       // Interval in days

                // Update DataView
                stateRowView.BeginEdit();

                // One timestamp serves dtLastShown, dtShowNext and m_dtLastShownNotif.
                DateTime dtNow = DateTime.Now;

                stateRowView["ID"] = pushInfoID;
                stateRowView["bDontShowAgain"] = bDontShowAgain;
                // Counts every recorded action for this notification.
                stateRowView["nShown"] = (uint)stateRowView["nShown"] + 1;
                stateRowView["dtLastShown"] = dtNow;
                // Interval 0 gives DateTime.MaxValue, which the filter's dtShowNext<=now test
                // never passes, so the notification stays hidden; Interval 7 gives now plus 7
                // days.
                stateRowView["dtShowNext"] = (ulInterval == 0) ? DateTime.MaxValue : dtNow + new TimeSpan((int)ulInterval, 0, 0, 0);

                // EndEdit commits the change to the in-memory states table, which Close later
                // writes to the user's file; nothing is saved to disk here.
                stateRowView.EndEdit();


                // Data updated, this is the base for every period
                m_dtLastShownNotif = dtNow;
            } // try
            catch (System.Exception)
            {
                // Any exception, such as a DBNull Interval failing the cast, becomes the last
                // Win32 error.
                rc = Win32Error.GetLastError();
            }

        error:

            ChangeState(PushInfoDBState.Ready);
            return rc;
        } // SavePushInfoUserAction
        #endregion Save Actions

        #region Download

        // Data update process

        public static SystemErrorCodes StartUpdate(string newPushNotifVersion, string newIconsVersion)
        {
            SystemErrorCodes rc = 0;

            // See if NotOpen, then only change to UpdateInProgress!
            if (!TryChangeState(PushInfoDBState.UpdateInProgress))
            {
                // Refused unless the cache is NotOpen, so an update never runs while the cache is
                // open or another update runs.
                rc = SystemErrorCodes.ERROR_INVALID_STATE;
                return rc;
            }

            // The state is already UpdateInProgress here, so rejecting the arguments must set it
            // back to NotOpen.
            if (string.IsNullOrEmpty(newPushNotifVersion) || string.IsNullOrEmpty(newIconsVersion))
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                ChangeState(PushInfoDBState.NotOpen);
                return rc;
            }

            // Run it in a thread to avoid long blockings on UI thread
            Thread updateThread = new Thread(
                new ThreadStart(
                    () =>
                    {
                        // Update always ends by setting NotOpen and raising UpdateResult, so the
                        // outcome reaches the caller only through that event.
                        Update(newPushNotifVersion, newIconsVersion);
                    }
                )
            );
            // A background thread does not keep the process alive if the application exits during
            // a download.
            updateThread.IsBackground = true;
            updateThread.Name = "PushInfoDB.Update";
            updateThread.Start();

            // ERROR_SUCCESS means only that the update thread was started.
            return rc;
        } // StartUpdate

        // Returns temp directory for storing update downloads based on AppData directory of app
        // bDelete=true to empty the folder
        private static SystemErrorCodes CreateTempDir(bool bDelete, out string strTempPath)
        {
            SystemErrorCodes rc = 0;
            strTempPath = null;

            string strAppData = null;
            try
            {
                // A SecurityException raised while building the path maps to ERROR_ACCESS_DENIED;
                // an empty application data folder is rejected.
                strAppData = Config.AppDataBaseFolder;
                if (string.IsNullOrEmpty(strAppData))
                {
                    rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                    goto error;
                }
                strTempPath = System.IO.Path.Combine(strAppData, m_strUpdateFolder);
            } // try
            catch (System.Security.SecurityException)
            {
                rc = SystemErrorCodes.ERROR_ACCESS_DENIED;
                goto error;
            }
            catch (ArgumentException)
            {
                rc = SystemErrorCodes.ERROR_INVALID_PARAMETER;
                goto error;
            }

            // With bDelete set, the folder and any files left from an earlier run are removed
            // first, so the move in Update carries only files from this run.
            if (bDelete && System.IO.Directory.Exists(strTempPath))
            {
                rc = FileHelper.DeleteDirectory(strTempPath);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    goto error;
                }
            }

            // strTempPath is set even when creation fails, which lets Update's cleanup remove
            // whatever exists.
            rc = FileHelper.CreateDirectory(strTempPath);

        error:
            return rc;
        } // CreateTempDir

        // Note: Must be run in an own thread while DownloadRequests may fire events!
        private static void Update(string newPushNotifVersion, string newIconsVersion)        // Eg. "20150427123045", "20150522102233"
        {
            // rc stays ERROR_SUCCESS when nothing needs updating.
            SystemErrorCodes rc = 0;
            string strTempPath = null;

            // Load local version information
            PIDBIni pidbIni = new PIDBIni();
            string strPIDBIniPath = GetFullPIDBIniPath(DBPath.GetBaseDir());
            // A missing pidb.ini leaves both versions null, which counts as 0, so any valid new
            // version triggers a download; rcIni is not checked.
            SystemErrorCodes rcIni = pidbIni.Load(strPIDBIniPath);

            // Each part is fetched only when its server version is numerically greater than the
            // local one.
            bool bPushNotifUpdateRequired = pidbIni.NeedUpdatePushinfos(newPushNotifVersion, pidbIni);
            bool bIconsUpdateRequired = pidbIni.NeedUpdateIcons(newIconsVersion, pidbIni);
            if (bPushNotifUpdateRequired || bIconsUpdateRequired)
            {
                // Download to temp dir
                rc = CreateTempDir(true, out strTempPath);
                if (rc == SystemErrorCodes.ERROR_SUCCESS)
                {
                    // Download data file
                    if (bPushNotifUpdateRequired)
                    {
                        // The XML and its schema go to the root of the temp folder.
                        rc = DownloadPushinfos(strTempPath);
                        if (rc != SystemErrorCodes.ERROR_SUCCESS)
                            goto error;
                    }

                    // Download icons sub dir
                    if (bIconsUpdateRequired)
                    {
                        // Icons are unpacked into the icons subfolder of the temp folder.
                        rc = DownloadIcons(strTempPath);
                        if (rc != SystemErrorCodes.ERROR_SUCCESS)
                            goto error;

                        // Empty icons dir first
                        rcIni = FileHelper.DeleteDirectory(System.IO.Path.Combine(DBPath.GetBaseDir(), m_strIconSubfolder));
                    }

                    // Copy files to target dir
                    rc = FileHelper.MoveDirectory(strTempPath, DBPath.GetBaseDir(), true);
                    // pidb.ini is updated only after the move succeeded, so a failed run keeps the
                    // old versions and the same versions are tried again by the next StartUpdate.
                    if (rc == SystemErrorCodes.ERROR_SUCCESS)
                    {
                        // Update version information 
                        if (bPushNotifUpdateRequired)
                        {
                            pidbIni.pushNotifVersion = newPushNotifVersion;
                        }
                        if (bIconsUpdateRequired)
                        {
                            pidbIni.pushNotifIconsVersion = newIconsVersion;
                        }
                        // Only the parts that were actually moved get new version numbers.
                        rc = pidbIni.Save(strPIDBIniPath);
                    }
                } // if
            } // if params validated

        // Every failure jumps here with rc holding the code of the failing step.
        error:

            // Cleanup
            if (strTempPath != null && System.IO.Directory.Exists(strTempPath))
            {
                // The temp folder is removed whether the run succeeded or not.
                FileHelper.DeleteDirectory(strTempPath);
            }

            // NotOpen is set before the event fires, so a handler may call Open straight away.
            ChangeState(PushInfoDBState.NotOpen);
            // UpdateAvailable is true when either part was newer, even if the download then
            // failed; the version strings come from pidbIni, so they are the new ones only after a
            // successful move.
            RaiseUpdateResult(rc, bPushNotifUpdateRequired | bIconsUpdateRequired, 
                pidbIni.pushNotifVersion, pidbIni.pushNotifIconsVersion);
        } // Update

        // Local private
        private static SystemErrorCodes DownloadPushinfos(string strTempDir)
        {
            SystemErrorCodes rc = 0;

            try
            {
                // The XML comes from the registry-configured or the built-in location; the schema
                // is taken from the same folder.
                string strUri = GetUpdateXmlUri();

                using (FileRequest fileReq = new FileRequest())
                {
                    rc = fileReq.SyncDownloadFile(strUri, strTempDir, m_strXmlPushinfos, "PushInfoDBUpdate", "Online Manager",
                        m_nDownloadTimeout, null, false);
                }
                // If the XML download fails, the schema is not fetched.
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    goto error;

                // Download xml scheme
                strUri = GetUpdateBaseUri() + m_strSchemaXsd;       // Relative

                using (FileRequest fileReq = new FileRequest())
                {
                    rc = fileReq.SyncDownloadFile(strUri, strTempDir, m_strSchemaXsd, "PushInfoDBUpdate", "Online Manager",
                        m_nDownloadTimeout, null, false);
                }
            } // try
            catch (System.Exception)
            {
                // Any exception becomes the last Win32 error.
                rc = Win32Error.GetLastError();
            }

        error:
            return rc;
        } // DownloadPushinfos
        #endregion Download

        // Data update support
        private static SystemErrorCodes DownloadIcons(string strTempDir)
        {
            SystemErrorCodes rc = 0;

            try
            {
                string strIconDir = System.IO.Path.Combine(strTempDir, m_strIconSubfolder);
                // The icons folder is created first because the zip is downloaded into it.
                rc = FileHelper.CreateDirectory(strIconDir);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                {
                    goto error;
                }

                // Download zip file
                string strUri = GetUpdateBaseUri() + m_strIconsZip;       // Relative
                using (FileRequest fileReq = new FileRequest())
                {
                    rc = fileReq.SyncDownloadFile(strUri, strIconDir, m_strIconsZip, "PushInfoDBUpdate", "Online Manager",
                        m_nDownloadTimeout, null, false);
                }
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    goto error;
                
                // Unpack the zip file
                string strZipFile = System.IO.Path.Combine(strIconDir, m_strIconsZip);
                // The archive is unpacked into the folder that holds it, so the icons sit in the
                // icons subfolder of the temp folder.
                rc = FileHelper.UnzipFile(strZipFile, strIconDir, true);
                if (rc != SystemErrorCodes.ERROR_SUCCESS)
                    goto error;

                // Delete zip file on success
                FileHelper.DeleteFile(strZipFile);
            } // try
            catch (System.Exception)
            {
                // Any exception, including one from unpacking, becomes the last Win32 error.
                rc = Win32Error.GetLastError();
            }

        error:
            return rc;
        } // DownloadIcons

        // Gets path from registry or the default value
        // Format: absolute URI of the PushInfos.xml file
        private static string GetUpdateXmlUri()   // abs uri
        {
            string uri = null;
            // The registry value is read from HKLM with an empty default; a failed read or an
            // empty value falls back to the built-in URI.
            RegistryError rcReg = RegistryHelper.GetValueHKLM(m_strRegKeyUpdate, m_strRegValUpdate, string.Empty, ref uri);
            if (rcReg != RegistryError.ERROR_SUCCESS || string.IsNullOrEmpty(uri))
            {
                uri = m_strUpdateUri + m_strXmlPushinfos;   // abs uri
            }
            return uri;
        }

        // Format: absolute URI of the folder holding PushInfos.xml, ending with '/'
        private static string GetUpdateBaseUri()      // GetUpdateXmlUri() without file name
        {
            string uri = GetUpdateXmlUri();
            // Keeps everything up to and including the last '/', so a/b/PushInfos.xml gives a/b/;
            // with no '/', LastIndexOf returns -1 and the result is an empty string.
            uri = uri.Substring(0, uri.LastIndexOf('/')+1);
            return uri;
        }

        // ---- Debug ----
        #region Debug

        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            // Calls to this method are dropped unless DEBUG_OUT is defined.
            OutputHelper.WriteLine("NtfSys: PIDB " + str);
        } // Debugout

        /// <summary>
        /// Calls are dropped unless EXT_DEBUG_OUT is defined, a symbol separate from DEBUG_OUT.
        /// </summary>
        [System.Diagnostics.Conditional("EXT_DEBUG_OUT")]
        private static void ExtDebugout(string str)
        {
            OutputHelper.WriteLine("NtfSys: PIDB " + str);
        } // ExtDebugout
        #endregion Debug
    } // class PushInfoDB
} // namespace
