/*
 * Drives a timed loading page. A RefreshTimer created with interval 10 raises ticks, and each tick
 * is marshalled onto the GUI dispatcher, where the progress bar value is advanced and mapped to a
 * notification stage. The timer starts in OnShowPage when the app was autostarted, and otherwise
 * in PageLoaded once the view has loaded. The tick handler is attached in OnSetActive and detached
 * in OnKillActive. Progress normally follows wall-clock time since the start; once abortLoading is
 * set it switches to fixed steps sized to finish in about 100 ticks, and reaching PROGRESSMAX
 * closes the page.
 */
using System;
using ObmeRia.MView.Helper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.OM2bPages.PageOM2b_Loading
{
    class VMLPageOM2b_Loading : VML_OM2b_FullPageBase<VMLPageOM2b_Loading, VMPageOM2b_Loading>
    {
        const int REFRESHTIMERINTERVAL = 10;
        const int PROGRESSMAX = 1500;
        /// <summary>
        /// Set by AbortLoadingPage and PrepareClosePage and read inside the dispatcher callback;
        /// volatile so that a write from another thread is seen by the next tick.
        /// </summary>
        volatile bool abortLoading;
        RefreshTimer _progressBarRefreshTimer;
        /// <summary>
        /// Reference point for time-based progress; it is set at the same moment the timer is
        /// started.
        /// </summary>
        private DateTime _startedBarTick;
        /// <summary>
        /// Last notification stage applied (0, 500, 1000 or PROGRESSMAX); it starts at 0, so stage
        /// 0 never triggers a text change.
        /// </summary>
        int _lastProgressSwitch;

        const int PROGRESS_FIRSTSWITCH = 500;
        const int PROGRESS_SECONDSWITCH = 1000;
        const int PROGRESS_SPEEDUPTIME = 100;

        /// <summary>
        /// Step added per tick. It stays 1 while progress is time-based and becomes larger once
        /// abortLoading is seen.
        /// </summary>
        double speedUP = 1;

        public VMLPageOM2b_Loading()
            : base(PageIDApp.PageOM2b_Loading)
        {
        }

        #region Overridden Pagemanagement

        public override void OnInitPage()
        {
            base.OnInitPage();
            _progressBarRefreshTimer = new RefreshTimer(REFRESHTIMERINTERVAL);
        }

        public override void OnCleanupPage()
        {
            // Nulling the field lets a tick that is already queued on the dispatcher detect
            // cleanup and return early.
            _progressBarRefreshTimer.Dispose();
            _progressBarRefreshTimer = null;
        }

        void _progressBarRefreshTimer_Refresh(object sender, EventArgs e)
        {
            // _guiDispatcher comes from the base; without one, ticks are dropped.
            if (_guiDispatcher != null)
            {
                _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(delegate(object arg)
                {
                    if (_progressBarRefreshTimer == null)
                    {
                        return null;
                    }
                    // Re-set on every tick; PrepareClosePage clears it when the page closes.
                    _progressBarRefreshTimer.RefreshNeeded = true;

                    if (speedUP == 1)
                    {
                       // Time-based mode: value = elapsed ms / 10. For example, 5,000 ms gives
                       // 500, so PROGRESSMAX (1500) is reached after 15 s however often the timer
                       // actually fires.
                       var ts = DateTime.Now - _startedBarTick;

                       if (ts.TotalMilliseconds>10)
                        {
                            var newValue = ts.TotalMilliseconds / 10;

                            vm.pProgressBar.Value = newValue;
                        }
                        else
                        {
                            // Within the first 10 ms the elapsed time is too small to use, so the
                            // value just steps by one.
                            vm.pProgressBar.Value += 1.0 * speedUP;
                        }
                    }
                    else
                    {
                        vm.pProgressBar.Value += 1.0 * speedUP;

                        DebugOut("_progressBarRefreshTimer_Refresh: {0}", vm.pProgressBar.Value.ToString());
                    }

                    if (abortLoading)
                    {
                        // The speed is computed from the remaining distance so the bar finishes in
                        // about PROGRESS_SPEEDUPTIME ticks. At value 600, change = 900 and speedUP
                        // = 900 / 100 = 9 (integer division), and 100 ticks of +9 reach 1500. With
                        // less than 100 left, change is raised to 100, speedUP comes out 1 and
                        // time-based progress continues.
                        if (speedUP == 1)
                        {
                            int change = (PROGRESSMAX - (int)vm.pProgressBar.Value);

                            if (change < PROGRESS_SPEEDUPTIME)
                            change = PROGRESS_SPEEDUPTIME;

                            speedUP = change / PROGRESS_SPEEDUPTIME;
                        }
                    }


                    // The cast truncates, so 999.7 still maps to stage 500.
                    ChangeNotificationText((int)vm.pProgressBar.Value);


                    return null;
                }), null);
            }
        }

        public override bool OnSetActive()
        {
            _progressBarRefreshTimer.Refresh += new EventHandler(_progressBarRefreshTimer_Refresh);
            return base.OnSetActive();
        }

        public override bool OnKillActive()
        {
            // While loading is still running on a manual start, the first attempt to leave the
            // page sets abortLoading and returns false instead of deactivating, so the accelerated
            // finish runs first. Later calls pass through, because abortLoading is then true.
            if (!abortLoading && !_om2bMM.MainState_Snap.WasAppAutostarted)
            {
                AbortLoadingPage();
                return false;
            }
            _progressBarRefreshTimer.StopRefreshTimer();
            _progressBarRefreshTimer.Refresh -= new EventHandler(_progressBarRefreshTimer_Refresh);
            return base.OnKillActive();
        }

        #endregion

        #region Public / Internal Methods

        public override void OnShowPage()
        {
            if(_om2bMM.MainState_Snap.WasAppAutostarted)
            {
                DebugOut("OnShowPage: start refreshTimer");
                // Autostarted apps start timing when the page is shown; otherwise PageLoaded does
                // it after the view's Loaded event.
                _progressBarRefreshTimer.StartRefreshTimer();
                _startedBarTick = DateTime.Now;
                _progressBarRefreshTimer.RefreshNeeded = true;
            }
            else
            {
                DebugOut("OnShowPage: was not Autostarted wait until loaded");
            }

            base.OnShowPage();
        }

        internal void PageLoaded()
        {
            // Mirrors OnShowPage, so exactly one of the two paths starts the timer for a given
            // start mode.
            if (!_om2bMM.MainState_Snap.WasAppAutostarted)
            {
                DebugOut("PageLoaded: start refreshTimer");
                _progressBarRefreshTimer.StartRefreshTimer();
                _startedBarTick = DateTime.Now;
                _progressBarRefreshTimer.RefreshNeeded = true;
            }
            else
            {
                DebugOut("PageLoaded: was not Autostarted - loading test?");
            }

        }

        public void AbortLoadingPage()
        {
            abortLoading = true;
        }

        internal void PrepareClosePage()
        {
            // Pins the bar at PROGRESSMAX and sets abortLoading, so OnKillActive lets the switch
            // to the main page proceed instead of refusing it.
            vm.pProgressBar.Value = PROGRESSMAX;
            _progressBarRefreshTimer.RefreshNeeded = false;
            abortLoading = true;
            DebugOut("PrepareClosePage GoTo:Page_THUW_ModeConfigBase");

            _om2bMM.GetAppXWindowHandling().TryToSwitchToPage((int)PageIDApp.PageOM2b_main);
        }

        #endregion

        internal void ChangeNotificationText(int timeElapsed)
        {
            int newEnum = 0;
            // Maps the value to a stage: 742 gives 500, 1200 gives 1000, 1600 gives PROGRESSMAX,
            // and anything under 500 gives 0.
            if (timeElapsed >= PROGRESSMAX)
                newEnum = PROGRESSMAX;
            else
            {
                if (timeElapsed >= 1000)
                {
                    newEnum = 1000;
                }
                else if (timeElapsed >= 500)
                {
                    newEnum = 500;
                }
            }
            // Only a change of stage acts, so texts are set and PrepareClosePage is called once
            // per stage rather than on every tick.
            if (_lastProgressSwitch != newEnum)
            {
                _lastProgressSwitch = newEnum;

                switch (newEnum)
                {
                    case 500:
                        vm.UserNotificationFirstLine.Value = "Eine Störung beeinträchtigt die Nutzung des";
                        vm.UserNotificationSecondLine.Value = "EvneNo Online-Managers im Plesk Panel.";
                        break;
                    case 1000:
                        vm.UserNotificationFirstLine.Value = "Die Plesk-Datenbank ist heruntergefahren oder";
                        vm.UserNotificationSecondLine.Value = "EvneNo Online-Managers im Plesk Panel.";
                        break;
                    case PROGRESSMAX:
                        PrepareClosePage();
                        break;

                    default:
                        break;
                }
            }
        }

    }
}
