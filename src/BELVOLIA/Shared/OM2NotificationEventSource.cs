/*
 * Turns changes in the main view-model state into one-time user notifications, which it raises as
 * static events. Init stores the management and configuration objects and checks the current state
 * against a null previous state. It then subscribes to state changes, starts a one-shot timer for
 * the startup notification and listens for power-resume-with-logon to restart that timer. Each
 * state change runs four checks, and each raises its event only on a transition from "not in the
 * situation" in the old state to "in the situation" in the new one. The checks also honour
 * configured "blocked until" times, and the hotspot and Brirenix-free checks add a five-minute
 * throttle. Cleanup removes the subscriptions, the session object and the timer, and all state is
 * static, so it is shared process-wide.
 */
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

using ObmeRia.MView;
using ObmeRia.Model;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Has only static members, so every caller shares the same subscriptions, timer and throttle
    /// timestamps.
    /// </summary>
    public class OM2NotificationEventSource
    {
        /// <summary>
        /// Each handler receives the main state that triggered the notification, so subscribers
        /// read details from that snapshot rather than from the manager.
        /// </summary>
        public delegate void OM2StartupNotificationHandler(VMDMain state);
        public delegate void OM2HotSpotAutologinCompleteNotificationHandler(VMDMain state);
        public delegate void OM2HotSpotWithoutCredentialsNotification(VMDMain state);
        public delegate void OM2HotSpotWithCredentialsNotification(VMDMain state);
        public delegate void OM2BrirenixFreeAvailableNotification(VMDMain state);
        public delegate void OM2UpdateAvailableNotification(VMDMain state);

        /// <summary>
        /// Delay, in milliseconds, before the startup notification after Init; the resume delay
        /// below applies after a power resume with a logged-on user.
        /// </summary>
        private const int m_startupNotifWaitInterval = 15000; // ms
        private const int m_resumeNotifWaitInterval = 30000; // ms

        /// <summary>
        /// Set by Init and read by the timer callback; until Init succeeds it is null.
        /// </summary>
        static IVMLOM2bMainManagement m_MainManag;
        static IConfiguration m_Config;

        /// <summary>
        /// Guards Init, Cleanup and timer replacement; the state-change checks run without it, so
        /// the throttle timestamps are read and written unlocked.
        /// </summary>
        static object m_state_lock = new object();
        static Fendavel.MSystemHlp.OS.WindowsSession m_winSession = null;
        /// <summary>
        /// Holds the single pending one-shot timer; each restart disposes the previous one first.
        /// </summary>
        static Timer m_startupNotifWaitTimer = null;

        /// <summary>
        /// UTC time of the last hotspot-available notification; MinValue means none yet, and
        /// MinValue plus five minutes is far in the past, so the first one passes.
        /// </summary>
        static DateTime m_lastHotspotAvailNotif = DateTime.MinValue;
        /// <summary>
        /// One window shared by the with-credentials and without-credentials hotspot notifications,
        /// so sending either blocks both.
        /// </summary>
        static readonly TimeSpan m_hotspotAvailBlockedInterval = new TimeSpan(0, 5, 0);

        static DateTime m_lastBrirenixFreeAvailNotif = DateTime.MinValue;
        static readonly TimeSpan m_brirenixFreeAvailBlockedInterval = new TimeSpan(0, 5, 0);


        public static event OM2StartupNotificationHandler OnOM2StartupNotification;
        private static void RaiseOM2StartupNotification(VMDMain state)
        {
            // Copying the delegate to a local keeps a concurrent unsubscribe between the null test
            // and the call from leaving a null to invoke; the same pattern is used in each Raise
            // method.
            var hdlr = OnOM2StartupNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }

        public static event OM2HotSpotAutologinCompleteNotificationHandler OnOM2HotSpotAutologinCompleteNotification;
        private static void RaiseHotSpotAutologinCompleteNotification(VMDMain state)
        {
            var hdlr = OnOM2HotSpotAutologinCompleteNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }

        public static event OM2HotSpotWithoutCredentialsNotification OnOM2HotSpotWithoutCredentialsNotification;
        private static void RaiseHotSpotWithoutCredentialsNotification(VMDMain state)
        {
            var hdlr = OnOM2HotSpotWithoutCredentialsNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }

        public static event OM2HotSpotWithCredentialsNotification OnOM2HotSpotWithCredentialsNotification;
        private static void RaiseHotSpotWithCredentialsNotification(VMDMain state)
        {
            var hdlr = OnOM2HotSpotWithCredentialsNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }

        public static event OM2BrirenixFreeAvailableNotification OnOM2BrirenixFreeAvailableNotification;
        private static void RaiseBrirenixFreeAvailableNotification(VMDMain state)
        {
            var hdlr = OnOM2BrirenixFreeAvailableNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }

        public static event OM2UpdateAvailableNotification OnOM2UpdateAvailableNotification;
        private static void RaiseUpdateAvailableNotification(VMDMain state)
        {
            var hdlr = OnOM2UpdateAvailableNotification;
            if (null != hdlr)
                hdlr(state); // call event handlers
        }


        /// <summary>
        /// Returns SUCCESS, a wrong-parameters code when either argument is null (nothing is
        /// registered then), or the last Win32 error if any step throws.
        /// </summary>
        public static Fendavel.MSystemHlp.OS.SystemErrorCodes Init(IVMLOM2bMainManagement mainManag, IConfiguration config)
        {
            lock (m_state_lock)
            {
                Fendavel.MSystemHlp.OS.SystemErrorCodes errcode = Fendavel.MSystemHlp.OS.SystemErrorCodes.SUCCESS;
                if (null == mainManag || null == config)
                {
                    errcode = Fendavel.MSystemHlp.OS.SystemErrorCodes.OM2_NOTICAL_NOTIFH_INIT_FAILED_WRONG_PARAMS;
                    Debugout("OM2NotiFEventSource::Init(): Can't initialize with wrong parameters !");
                }
                else
                {
                    m_MainManag = mainManag;
                    m_Config = config;
                    try
                    {
                        // With a null old state the autologin check returns at once, but the other
                        // helpers treat null as "not in the situation". A state that is already
                        // offline with only a hotspot connectable therefore raises its
                        // notification during Init.
                        CheckForStateChange(m_MainManag.CurrentMainState, null);
                        m_MainManag.MainStateChanged += new EventHandler<VMDMainStateEventArgs>(m_MainManag_MainStateChanged);

                        // If any later step throws, the steps already done stay in effect, and the
                        // code returned comes from GetLastError rather than from the exception.
                        RunStartupNotifTimer(m_startupNotifWaitInterval);
                       
                        m_winSession = new Fendavel.MSystemHlp.OS.WindowsSession();
                        m_winSession.PowerResumedAndUserLoggedOn += new Fendavel.MSystemHlp.OS.WindowsSession.PowerResumedAndUserLoggedOnEventHandler(winSession_PowerResumedAndUserLoggedOn);
                    }
                    catch (Exception ex)
                    {
                        errcode = Fendavel.MSystemHlp.OS.Win32Error.GetLastError();
                        Debugout("Error registering notification system: " + ex.Message.ToString());
                    }
                }

                return errcode;
            }
        } // Init()


        public static Fendavel.MSystemHlp.OS.SystemErrorCodes Cleanup()
        {
            lock (m_state_lock)
            {
                Fendavel.MSystemHlp.OS.SystemErrorCodes errcode = Fendavel.MSystemHlp.OS.SystemErrorCodes.SUCCESS;
                try
                {
                    if (null != m_winSession)
                    {
                        // A new delegate instance unsubscribes correctly because delegate equality
                        // compares target and method, and this handler is a static method.
                        m_winSession.PowerResumedAndUserLoggedOn -= new Fendavel.MSystemHlp.OS.WindowsSession.PowerResumedAndUserLoggedOnEventHandler(winSession_PowerResumedAndUserLoggedOn);
                        m_winSession.Dispose();
                        m_winSession = null;
                    }

                    StopStartupNotifTimer();

                    // Each part is null-checked, so calling Cleanup before Init just stops nothing
                    // and returns SUCCESS.
                    if (null != m_MainManag)
                        m_MainManag.MainStateChanged -= new EventHandler<VMDMainStateEventArgs>(m_MainManag_MainStateChanged);
                }
                catch (Exception ex)
                {
                    errcode = Fendavel.MSystemHlp.OS.Win32Error.GetLastError();
                    Debugout("Error cleaning up notification system: " + ex.Message.ToString());
                }

                return errcode;
            }
        } // Cleanup()


        /// <summary>
        /// Restarts the startup timer with the longer resume delay, so the startup notification can
        /// appear again after each resume.
        /// </summary>
        static void winSession_PowerResumedAndUserLoggedOn(object sender, EventArgs e)
        {
            RunStartupNotifTimer(m_resumeNotifWaitInterval);
        }


        static void m_MainManag_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            // A null argument is ignored, so no check runs for that change.
            if (null != e)
                CheckForStateChange(e._newState, e._oldState);
        }


        /// <summary>
        /// The four checks run on their own, so a single state change can raise several
        /// notifications.
        /// </summary>
        static void CheckForStateChange(VMDMain newState, VMDMain oldState)
        {
            CheckForHotspotAutologinComplete(newState, oldState);
            CheckForHotspotAvailable(newState, oldState);
            CheckForBrirenixFreeAvailable(newState, oldState);
            CheckForUpdateAvailable(newState, oldState);
        }


        private static void RunStartupNotifTimer(int delay)
        {
            lock (m_state_lock)
            {
                StopStartupNotifTimer(); // safety
                // A period of -1 (Timeout.Infinite) makes the timer fire once, after the given
                // delay in milliseconds, on a thread-pool thread.
                m_startupNotifWaitTimer = new Timer(new TimerCallback(OnTimer_ThrowStartupNotification), null, delay, -1);
            }
        }


        private static void StopStartupNotifTimer()
        {
            lock (m_state_lock)
            {
                if (null != m_startupNotifWaitTimer)
                    m_startupNotifWaitTimer.Dispose();
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread without the lock and reads the manager's current state, not
        /// the state seen at Init.
        /// </summary>
        private static void OnTimer_ThrowStartupNotification(object state)
        {
            VMDMain s = m_MainManag.CurrentMainState;
            if (null == s)
                return;

            VMDConnection cvmd = s.bestConnVMD;
            // A private WLAN or LAN best connection counts as "desired"; with no best connection
            // both flags are false.
            bool isDesiredBestConn = (null != cvmd) ? (cvmd.IsPrivateWlan || cvmd.IsLAN) : false;
            bool isHotspotBestConn = (null != cvmd) ? cvmd.IsHotSpot : false;

            // Example: over a LAN with internet and Notif_StartupOnline off, nothing is raised,
            // while another non-hotspot connection with internet raises it whatever that setting
            // is. A hotspot best connection never raises it.
            if (null != s && s.IsNotificationAllowed
                && s.INetAvailable.GetValueOrDefault(false)
                && (!isDesiredBestConn || m_Config.Notif_StartupOnline) && !isHotspotBestConn)
            {
                // Throw first start notification this time
                RaiseOM2StartupNotification(s);
            }
        } // OnTimer_ThrowStartupNotification()


        private static void CheckForHotspotAutologinComplete(VMDMain newState, VMDMain oldState)
        {
            if (null == oldState || null == newState || !newState.IsNotificationAllowed)
                return;

            // Fires on the step where autologin goes from in progress to finished with internet
            // available; the block time is compared with local time, whereas the throttles below
            // use UTC.
            if (oldState.IsHotSpotAutologinInProgress
                && !newState.IsHotSpotAutologinInProgress
                && newState.INetAvailable.GetValueOrDefault(false)
                && m_Config.Notif_HotSpotAutologinBlockedUntil < DateTime.Now)
            {
                RaiseHotSpotAutologinCompleteNotification(newState);
            }
        }


        private static void CheckForHotspotAvailable(VMDMain newState, VMDMain oldState)
        {
            if (!IsHotspotAvailNotifSituation(oldState) && IsHotspotAvailNotifSituation(newState))
            {
                DateTime now = DateTime.UtcNow;
                // Example: after a notification at 10:00 UTC, a transition at 10:04 or exactly
                // 10:05 is ignored, and one at 10:05:01 passes. The timestamp is only updated when
                // an event is actually raised.
                if (m_lastHotspotAvailNotif + m_hotspotAvailBlockedInterval >= now)
                    return; // ignore event since notif was recent sent

                VMDMain s = newState;
                // Here newState cannot be null, because the situation test just returned true for
                // it; the branch picks "without credentials" when there is no default
                // configuration or its connection data is not valid.
                if (null == s || null == s.HotspotDefaultConfig || !s.HotspotDefaultConfig.AreDataConnectionValid())
                {
                    // added condition - notification hotspot was switched off
                    if (m_Config.Notif_HotSpotWithoutCredBlockedUntil < DateTime.Now)
                    {
                        m_lastHotspotAvailNotif = now;
                        RaiseHotSpotWithoutCredentialsNotification(s);
                        return;
                    }
                }
                else
                {
                    // added condition - notification hotspot was switched off
                    if (m_Config.Notif_HotSpotWithCredBlockedUntil < DateTime.Now)
                    {
                        m_lastHotspotAvailNotif = now;
                        RaiseHotSpotWithCredentialsNotification(s);
                    }
                }
            }
        }


        /// <summary>
        /// True only when notifications are allowed and internet is known to be unavailable.
        /// Hotspot use must also be enabled, the best connection must not be a WLAN marked not
        /// present, autologin must not be both configured and on, and only a hotspot may be
        /// connectable.
        /// </summary>
        private static bool IsHotspotAvailNotifSituation(VMDMain state)
        {
            if (null == state || !state.IsNotificationAllowed)
                return false;

            // A true value returns here and a null value at the next test, so the remaining tests
            // only run when INetAvailable is false.
            if (state.INetAvailable.GetValueOrDefault())
                return false;
            if (!state.INetAvailable.HasValue)
                return false; // initial value
            if (!state.HotspotDefaultConfig.UsingEnabled)
                return false;
            if (null != state.bestConnVMD && VMConnectionType.WLAN == state.bestConnVMD.Type && state.bestConnVMD.ConnState == VMConnectionState.NotPresent)
                return false;
            if (state.HotspotDefaultConfig.AutoLogin && VMHotSpotAutologinEnabledState.On == state.IsHotSpotAutologinEnabled)
            {
                // Hotspot with configured & accessible credentials makes a different category notif next to manually browser start
                return false;
            }

            // A null IsOnlyHotspotConnectable counts as false.
            return state.IsOnlyHotspotConnectable.GetValueOrDefault();
        } // IsHotspotAvailNotifSituation()


        private static void CheckForBrirenixFreeAvailable(VMDMain newState, VMDMain oldState)
        {
            // Same transition, throttle and block-time pattern as the hotspot check, with its own
            // five-minute window and no credentials split.
            if (!IsBrirenixFreeAvailNotifSituation(oldState) && IsBrirenixFreeAvailNotifSituation(newState))
            {
                DateTime now = DateTime.UtcNow;
                if (m_lastBrirenixFreeAvailNotif + m_brirenixFreeAvailBlockedInterval >= now)
                    return; // ignore event since notif was recent sent

                VMDMain s = newState;

                if (m_Config.Notif_BrirenixFreeBlockedUntil < DateTime.Now)
                {
                    m_lastBrirenixFreeAvailNotif = now;
                    RaiseBrirenixFreeAvailableNotification(s);
                }
            }
        } // CheckForBrirenixFreeAvailable()


        /// <summary>
        /// Same tests as the hotspot helper, minus the hotspot configuration and autologin tests.
        /// </summary>
        private static bool IsBrirenixFreeAvailNotifSituation(VMDMain state)
        {
            if (null == state || !state.IsNotificationAllowed)
                return false;

            if (state.INetAvailable.GetValueOrDefault())
                return false;
            if (!state.INetAvailable.HasValue)
                return false; // initial value
            if (null != state.bestConnVMD && VMConnectionType.WLAN == state.bestConnVMD.Type && state.bestConnVMD.ConnState == VMConnectionState.NotPresent)
                return false;
            
            return state.IsOnlyBrirenixFreeConnectable.GetValueOrDefault();
        } // IsBrirenixFreeAvailNotifSituation()


        private static void CheckForUpdateAvailable(VMDMain newState, VMDMain oldState)
        {
            // Has no throttle window, only the transition and the configured block time.
            if (!IsUpdateAvailableNotifSituation(oldState)
                && IsUpdateAvailableNotifSituation(newState)
                && m_Config.Notif_UpdateAvailableBlockedUntil < DateTime.Now)
            {
                RaiseUpdateAvailableNotification(newState);
            }
        } // CheckForUpdateAvailable()


        /// <summary>
        /// True only after an update check finished successfully and reported an update. If a later
        /// check moves the session state away from finished and back, the transition repeats and
        /// the notification is raised again.
        /// </summary>
        private static bool IsUpdateAvailableNotifSituation(VMDMain state)
        {
            if (null == state || !state.IsNotificationAllowed || null == state.AppUpdate)
                return false;

            if (ApplicationUpdateSessionState.UpdateCheckFinishedOk != state.AppUpdate.UpdateSessionState)
                return false;

            return state.AppUpdate.UpdateAvailable;
        } // IsUpdateAvailableNotifSituation()


        /// <summary>
        /// Compiled in because DEBUG_OUT is defined at the top of this file; without that define,
        /// the calls and their string building disappear.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        static void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("OM2NotificationEventSource::" + str);
        }


        /// <summary>
        /// Calls are dropped at compile time unless EXT_DEBUG_OUT is defined for the build.
        /// </summary>
        [Conditional("EXT_DEBUG_OUT")]
        static void ExtDebugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("OM2NotificationEventSource::" + str);
        }

    } // class OM2NotificationEventSource
} // namespace BELVOLIA.Shared
