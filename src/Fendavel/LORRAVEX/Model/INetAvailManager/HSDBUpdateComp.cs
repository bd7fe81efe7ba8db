/*
 * Runs the hotspot-database update check as one component of the internet-availability engine.
 * When the engine calls Start and the component is pending, it asks a lazily created HSDBUpdate to
 * begin, provided auto update is enabled. Once that run has begun, the component stays busy until
 * the updater calls back through StartHSDBUpdateResult. That callback saves NextLoad and the
 * last-check time to the config and then tells the context it finished. The updater instance is
 * shared state guarded by _HSDBUpdaterLock: Clear, or a skipped or declined check, stops and drops
 * it, and the next access builds a fresh one.
 */
namespace LORRAVEX.Model.INetAvailManager
{
    using System;
    using System.Threading;

    using Fendavel.MSystemHlp.OS;
    using static Fendavel.MSystemHlp.HSDB.HotspotDB;
    using LORRAVEX.Model.INetAvailManager.Components;

    internal class HSDBUpdateComp : ComponentBase, IComponent, IHSDBUpdateSignal, IHSDBUpdateSignalExternal
    {
        private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
        private IHSDBUpdateConfig _hsdbUpdateConfig;

        /// <summary>
        /// Pending flag behind IsPending and Check; it starts false, is set from outside through
        /// Check, and is cleared when Start consumes it or a result arrives.
        /// </summary>
        private bool isHSDBUpdateCheck = false;
        
        /// <summary>
        /// Backing field for HSDBUpdater; null means no updater exists. It is replaced only while
        /// _HSDBUpdaterLock is held.
        /// </summary>
        private HSDBUpdate _HSDBUpdater;

        internal static HSDBUpdateComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal, IHSDBUpdateConfig hsdbUpdateConfig)
        {
            return new HSDBUpdateComp(context, iINetAvailManagerSignal, hsdbUpdateConfig);
        }

        private HSDBUpdateComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal, IHSDBUpdateConfig hsdbUpdateConfig)
            : base(context, ComponentType.HSDBUpdate)
        {
            _iINetAvailManagerSignal    = iINetAvailManagerSignal;
            _hsdbUpdateConfig           = hsdbUpdateConfig;
        }

# region IComponent iface
        bool IComponent.IsPending()
        {
            return Check;
        }

        internal bool Check
        {
            get { return isHSDBUpdateCheck; }
            set { isHSDBUpdateCheck = value; }
        }

        /// <summary>
        /// Returns false only when an update run was actually accepted; completion is then reported
        /// later through StartHSDBUpdateResult.
        /// </summary>
        bool IComponent.Start()
        {
            return SignalOnline4HSDBUpdateCheck();
        }

        void IComponent.Clear()
        {
            lock (_HSDBUpdaterLock)
            {
                HSDBUpdater = null;
            }
        }

#endregion

        /// <summary>
        /// Reading this has side effects: the HSDBUpdater getter creates and starts an updater if
        /// none exists, and ShutdownBlockit is set on it. The result is false only while the
        /// updater is running in Working, CheckHotSpotNews or CheckForUpdate; any other state, or a
        /// stopped updater, counts as finished.
        /// </summary>
        internal bool UpdateFinished
        {
            get
            {
                bool result = true;
                HSDBUpdater.ShutdownBlockit = true;
                if (HSDBUpdater.running)
                {
                    DebugOutINETACTION(" HSDBUpdateComp.UpdateFinished " + HSDBUpdater.CurrentState.ToString());
                    switch (HSDBUpdater.CurrentState)
                    {
                        case HSDBState.Working:
                        case HSDBState.CheckHotSpotNews:
                        case HSDBState.CheckForUpdate:
                            // ... still doing something
                            result = false;
                            break;

                        default:
                            result = true;
                            break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Monitor locks are reentrant, so the property getter and setter can take this lock again
        /// while Clear or SignalOnline4HSDBUpdateCheck already holds it.
        /// </summary>
        private object _HSDBUpdaterLock = new object();
        /// <summary>
        /// The getter creates and starts a new updater on first access after a reset, passing this
        /// component as the callback target. The setter only acts on null: it stops and drops the
        /// current updater, and any non-null value is ignored.
        /// </summary>
        private HSDBUpdate HSDBUpdater
        {
            get
            {
                lock (_HSDBUpdaterLock)
                {
                    if (_HSDBUpdater == null)
                    {
                        _HSDBUpdater = new HSDBUpdate();
                        _HSDBUpdater.Start(this);
                    }
                }
                return _HSDBUpdater;
            }
            set
            {
                lock (_HSDBUpdaterLock)
                {
                    if ((null == value) && (null != _HSDBUpdater))
                    {
                        _HSDBUpdater.Stop();
                        _HSDBUpdater = null;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts 1 through 365 only: 0 and 366 are rejected, 365 is kept.
        /// </summary>
        private bool IsValidNextLoad(uint nextLoad)
        {
            return ((nextLoad > 0) && (nextLoad < 366));
        }

        /// <summary>
        /// The pending flag is consumed first, so a second Start without a new Check returns true
        /// at once. With auto update off, or when CheckNStartHSDBUpdate declines, the updater is
        /// torn down and true is returned. False comes back only after the updater accepted the
        /// request.
        /// </summary>
        private bool SignalOnline4HSDBUpdateCheck()
        {
            DebugOutINETACTION(">> SignalOnline4HSDBUpdateCheck pending? " + isHSDBUpdateCheck.ToString());
            if (isHSDBUpdateCheck)
            {
                isHSDBUpdateCheck = false;
                if (_hsdbUpdateConfig.HotSpotSettingsAutoUpdate)
                {
                    bool bcheckhsdb = false;
                    lock (_HSDBUpdaterLock)
                    {
                        bcheckhsdb = HSDBUpdater.CheckNStartHSDBUpdate(_hsdbUpdateConfig);
                    }
                    if (!bcheckhsdb)
                    {
                        CheckHSDBUpdateFinished();
                        return true;
                    }
                }
                else
                {
                    CheckHSDBUpdateFinished();
                    return true;
                }
                DebugOutINETACTION("<< SignalOnline4HSDBUpdateCheck ");
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detaches the updater under the lock so later accesses see null and build a new one. Stop
        /// then runs on a background thread, so the caller does not wait for it; a null updater
        /// makes that thread do nothing.
        /// </summary>
        private void CheckHSDBUpdateFinished()
        {
            DebugOutINETACTION("<> CheckHSDBUpdateFinished " + HSDBUpdater.started.ToString());
            HSDBUpdate updater;
            lock (_HSDBUpdaterLock)
            {
                updater = _HSDBUpdater;
                _HSDBUpdater = null;
            }
            Thread BackgroundThread = new Thread((o) => { if (null != updater) updater.Stop(); })
            {
                IsBackground    = true,
                Name            = "HSDBUpdater.Stop"
            };
            BackgroundThread.Start();
        }

#region IHSDBUpdateSignal
        /// <summary>
        /// Callback from the updater when its run ends. The result is persisted first, then the
        /// pending flag is cleared, and only then is the engine told this component finished, so
        /// the config is current when the engine moves on.
        /// </summary>
        void IHSDBUpdateSignal.StartHSDBUpdateResult(SystemErrorCodes rc, UpdateResultEventArgs args)
        {
            DebugOutINETACTION(">> StartHSDBUpdateResult: " + rc.ToString());
            // -- save new data to config
            SaveHSDBUpdateResultToConfig(rc, args);
            // --
            isHSDBUpdateCheck = false;
            _context.SignalFinishedAction(true, this);
        }
#endregion
#region local functions
        public void SaveHSDBUpdateResultToConfig(SystemErrorCodes rc, UpdateResultEventArgs args)
        {
            DebugOutINETACTION(">> SaveHSDBUpdateResultToConfig: " + rc.ToString());
            // NextLoad is stored whenever it is in range, even for a failed rc. For example, rc
            // FAILED with NextLoad 7 sets the interval to 7 but leaves the last-check time
            // unchanged.
            if (null != args && IsValidNextLoad(args.NextLoad))
            {
                _hsdbUpdateConfig.HSDBUpdateNextLoadInterval = args.NextLoad;
            }

            if (rc == SystemErrorCodes.NO_ERROR)
            {
                _hsdbUpdateConfig.HotSpotSettingsLastUpdateCheck = DateTime.Now;
            }
        }
#endregion

    }

}
