/*
 * Checks for a newer program version and starts the installer for it, using the static
 * InstallAware event and calls as the backend. Start subscribes the result handler and stores the
 * callback that is signalled with each outcome. StartVersionCheck runs the check on a background
 * thread, which tries each candidate INI address in turn. Each attempt blocks on an AutoResetEvent
 * until the handler posts the result or the timeout expires. A process-wide lock and flag let only
 * one check run at a time. CheckUpdateInterval decides from the stored timestamp whether a check
 * is due, and DoUpdate launches the update client.
 */
namespace LORRAVEX.Model.INetAvailManager
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Diagnostics;
    using System.Windows;

    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.OS;
    using Fendavel.MSystemHlp.NMUpdate;

    internal class Update
    {
        /// <summary>
        /// Handshake between the attempt waiting in VersionCheck and the event handler; reset
        /// before each attempt and set once a result arrives.
        /// </summary>
        private AutoResetEvent _updateCheckFinished = new AutoResetEvent(false);
        /// <summary>
        /// Last result posted by the handler, read by the waiting attempt only after the event is
        /// set.
        /// </summary>
        private InstallAware.UpdateCheckResultEventArgs _updateCheckResult = null;
        /// <summary>
        /// Static, so the lock and flag below cover every instance in the process, not just this
        /// object.
        /// </summary>
        private static readonly object m_lockUpdateStateChange = new object();
        private static volatile bool m_bUpdateCheckInProgress = false;
        /// <summary>
        /// How long a check waits for its result: twice the 30 s the download itself may wait for
        /// an answer. A result that does not come (e.g. after Stop) fails the check.
        /// </summary>
        internal static TimeSpan UpdateCheckTimeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Receives the outcome of each finished check; set by Start.
        /// </summary>
        private IUpdateSignal _cb;
        private const string strUpdateIniUri_RedirReportingOff = "http://redirect.isp.example/access-software/om/updc_off.htm";
        private const string strUpdateIniUri_RedirReportingOn = "http://redirect.isp.example/access-software/om/updc_on.htm";
        private const string strUpdateIniUri_Fallback = "http://www.updates.example/online_manager_2/setup/updates.ini";
        private const string strRegKeyUpdate = @"SOFTWARE\Example Corp\Online Manager";
        private const string strRegValUpdate = @"ServerUpdatesIniURL";

        public bool started { get; private set; }
        
        /// <summary>
        /// Subscribes to a static event, so this object stays reachable from it until Stop
        /// unsubscribes; returns true.
        /// </summary>
        public bool Start(IUpdateSignal caller)
        {
            DebugOut(">> Start, ");
            started = true;
            _cb     = caller;
            InstallAware.UpdateCheckResult += new InstallAware.UpdateCheckResultEventHandler(InstallAware_UpdateCheckResult);
            DebugOut("<< Start, ");
            return started;
        }

        public bool Stop()
        {
            DebugOut(">> Stop, ");
            // A new delegate with the same target and method compares equal, so this removes the
            // handler that Start added.
            InstallAware.UpdateCheckResult -= new InstallAware.UpdateCheckResultEventHandler(InstallAware_UpdateCheckResult);
            started = false;
            DebugOut("<< Stop, ");
            return started;
        }

        public Window DlgParent
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true on the very first call and when the interval has elapsed; only the
        /// first-call and clock-shift paths write the timestamp, so the caller must store it after
        /// a due check. Example: interval 7, last check 10 days ago gives due; 3 days ago gives not
        /// due.
        /// </summary>
        public bool CheckUpdateInterval(IUpdateConfig config, string currentVersion)
        {
            bool result = false;
            DebugOut(">>check ProgramUpdate");

            DateTime timestampLastCheck = config.LasobleNorUpdateCheck;
            
            // prohibit check if never done before
            if (timestampLastCheck.CompareTo(DateTime.MinValue) == 0)
            {
                // Stores now, so the next call measures the interval from this first call.
                config.LasobleNorUpdateCheck = DateTime.Now;
                DebugOut("<< initially prohibited ProgramUpdate");
                result = true;
            }
            // prohibit check if last check results in timeshift
            else if (0 < timestampLastCheck.CompareTo(DateTime.Now))
            {
                
                // A last-check time in the future means the clock moved back; restarting from now
                // keeps the check from being blocked for the whole gap.
                config.LasobleNorUpdateCheck = DateTime.Now;
                DebugOut("<< time shift prohibited ProgramUpdate");
                result = false;
            }
            // perform check if due
            else
            {
                UInt32 updateInterval = config.UpdateNextLoadInterval;
                // The day count converts to a double for AddDays; an interval of 0 makes every
                // call due.
                timestampLastCheck = timestampLastCheck.AddDays(updateInterval);
                if (timestampLastCheck.CompareTo(DateTime.Now) <= 0)
                {
                    result = true;
                }
                else
                {
                    DebugOut("  SignalOnline4UpdateCheck no NextLoad -> so no UpdateCheck");
                    result = false;
                }
            }
            return result;    
        }

        public bool StartVersionCheck(IUpdateConfig config, string currentVersion, bool withdelay)
        {
            DebugOut(">> VersionCheck( " + currentVersion.ToString() + " ) in started:" + started.ToString());
            if (started)
            {
                // A background thread does not keep the process alive at shutdown. If not started,
                // nothing runs and false is returned.
                Thread BackgroundThread = new Thread((o) => { VersionCheck(config, currentVersion, withdelay); })
                {
                    IsBackground = true,
                    Name = "INetUpdateCheck"
                };
                BackgroundThread.Start();
            }
            DebugOut("<< VersionCheck( " + currentVersion.ToString() + " ) in started:" + started.ToString());
            return started;
        }

        private void VersionCheck(IUpdateConfig config, string currentVersion, bool withdelay)
        {
            SystemErrorCodes rc     = SystemErrorCodes.ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST;
			InstallAware.UpdateCheckResultEventArgs checkresult = null;
            lock (m_lockUpdateStateChange)
            {
                // A second request while one runs is dropped silently: no callback is made for it.
                if (m_bUpdateCheckInProgress)
                {
                    // do not execute function when a check is in progress!
                    return;
                }
                m_bUpdateCheckInProgress = true;
            }

            // withdelay == true as default : avoids wrong next load values from Proxy
            if (withdelay)
            {
                Thread.Sleep(3000);
            }
            // The list is never empty, so at least one attempt runs; the first success stops the
            // loop, otherwise rc and checkresult hold the last address's outcome.
            foreach (string strUri in GetUpdateIniUris(config))
			{
                rc = VersionCheck(currentVersion, strUri, out checkresult);
                if (rc == SystemErrorCodes.NO_ERROR)
                {
                    break;
                }
            }

            // No error -> don't care about message
            if (rc != SystemErrorCodes.NO_ERROR)
            {
                DebugOut("<< VersionCheck, StartUpdateCheck: error:" + rc.ToString());
                // When every address ends with this code, the callback is skipped; any other error
                // is still passed on, with a result that may be null.
                if (rc == SystemErrorCodes.ONLINE_MANAGER_UPDATE_INI_MISSING_AFTER_BACKEND_REQUEST)
                {
                    // Cleared on every return path after the flag was set, or all later checks
                    // would be refused.
                    m_bUpdateCheckInProgress = false;
                    return; // No data from Proxy 
                }
            }
            
            // SIGNAL iAvailManager with : rc and UpdateCheckResult : if != NO_ERROR -> leads to signalling a further shot!!!! (optimize)
            if (_cb != null)
            {
                _cb.CheckUpdateResult(rc, checkresult);
            }

            m_bUpdateCheckInProgress = false;
        }

        private List<string> GetUpdateIniUris(IUpdateConfig config)
        {
            List<string> urilist = new List<string>();
            string registryValue = null;

            // A readable, non-empty registry value replaces both built-in addresses instead of
            // being tried first.
            RegistryError rerr = RegistryHelper.GetValueHKLM(strRegKeyUpdate, strRegValUpdate, "", ref registryValue);
            if ((rerr != RegistryError.NO_ERROR) || (string.IsNullOrEmpty(registryValue)))
            {
                // fallback if registry is not OK
                bool usageDataReportingEnabled = config.UsageDataReportingEnabled;

                // The redirect is picked by the usage-reporting setting and tried before the fixed
                // fallback address.
                urilist.Add(usageDataReportingEnabled ? strUpdateIniUri_RedirReportingOn : strUpdateIniUri_RedirReportingOff);
                urilist.Add(strUpdateIniUri_Fallback);
            }
            else
            {
                urilist.Add(registryValue);
            }

            return urilist;
        }

		private SystemErrorCodes VersionCheck(string currentVersion, string strUpdateIniUri, out InstallAware.UpdateCheckResultEventArgs result)
		{
			SystemErrorCodes rc     = SystemErrorCodes.NO_ERROR;
			result                  = null;

			// Reset before starting, so a signal left from an earlier or late result cannot end
			// this wait early.
			_updateCheckFinished.Reset();
			rc = InstallAware.StartUpdateCheck(currentVersion, strUpdateIniUri);
			if (rc == SystemErrorCodes.NO_ERROR)
			{
				// On timeout the result stays null and rc becomes CALL_FAILED; otherwise rc is the
				// error code the backend reported.
				result = _updateCheckFinished.WaitOne(UpdateCheckTimeout) ? _updateCheckResult : null;
				rc     = (null != result) ? result.ErrorCode : SystemErrorCodes.CALL_FAILED;
			}
			else
			{
                DebugOut("<< VersionCheck, StartUpdateCheck: error:" + rc.ToString());
			}
			return rc;
		}

		private void InstallAware_UpdateCheckResult(object sender, InstallAware.UpdateCheckResultEventArgs e)
		{
            DebugOut(">> InstallAware_UpdateCheckResult");

            // Logging only; a null argument is still stored below and makes the waiter report
            // CALL_FAILED.
            if ( (null != e) && (null != e.IniContainer))
            {
                DebugOut(" ("
                    + e.ErrorCode.ToString()
                    + ", " + e.IniContainer.UpdateAvailable.ToString()
                    + ", " + e.IniContainer.OnlineManagerUpdateVersion
                    + ", " + e.IniContainer.NextLoad.ToString()
                    + " )");
            }

            // overwrite old result and set signal!
			if (null != _updateCheckFinished)
			{
				// Stored before Set, so the woken waiter reads this result and not the previous
				// one.
				_updateCheckResult = e;
				_updateCheckFinished.Set();
			}
            DebugOut("<< InstallAware_UpdateCheckResult :");
		}

        public SystemErrorCodes DoUpdate()
        {
            SystemErrorCodes result = SystemErrorCodes.FAILED;
            
            DebugOut(">> DoUpdate :");

            // Any error other than a missing registry value maps to the generic FAILED code set
            // here.
            RegistryError rc = InstallAware.StartUpdateClient(InstallAware.InstallAwareTask.InstallUpdatesDefault, false);
            
            if (RegistryError.NO_ERROR != rc)
            {
                result = SystemErrorCodes.FAILED;
                switch (rc)
                {
                    case RegistryError.KEYVALUE_NOT_FOUND:
                        DebugOut(">> DoUpdate : error InstallAware registry entries missing");
                        result = SystemErrorCodes.ONLINE_MANAGER_INSTALLAWARE_REGISTRY_DATA_MISSING;
                        break;
                    default:
                        // dealt with above
                        break;
                }
            }
            else
            {
                result = SystemErrorCodes.NO_ERROR;
            }

            DebugOut("<< DoUpdate :");
            return result;
        }

# region trace handling

        /// <summary>
        /// Calls are removed at compile time unless LOCAL_DEBUG is defined, including evaluation of
        /// their string arguments.
        /// </summary>
        [Conditional("LOCAL_DEBUG")]
        void DebugOut(string str)
        {
            OutputHelper.WriteLine("upd: " + str);
        }

#endregion

    }
}
