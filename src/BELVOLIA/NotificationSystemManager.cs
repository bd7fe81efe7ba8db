/*
 * Coordinates a notification queue with a WPF notification window that runs on its own STA thread.
 * InitializeQueue must run before InitializeGUI, because the window thread reads the host's notify
 * icon and dequeues from the queue manager; each side signals readiness through a ManualResetEvent
 * that later calls test before acting. Shared state is the one visible notification plus a
 * collapsible list of network notification summaries. Three one-shot timers (delay between
 * notifications, visible lifetime, network list lifetime) drive closing and showing, and every
 * display change is posted to the window dispatcher. The view reports clicks, closes and hover
 * back through the explicit INSManager4View members, while DEBUG_OUT enables the Debugout logging
 * calls.
 */
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using System.Threading;
using NotificationSystem;
using DlgNotificationSystem = DlgManagerNS.DlgNotificationSystem;
using System.Windows.Threading;
using ObmeRia.Model;

namespace BELVOLIA
{
    /// <summary>
    /// The INSManager4View members are implemented explicitly, so the dialog reaches them only
    /// through the interface reference it receives as "this" when it is created on the window
    /// thread.
    /// </summary>
    public class NotificationSystemManager : INSManager4AppX, INSManager4View
    {
        #region public member functions

        #region Constructors

        /// <summary>
        /// Nothing is set up here; field initializers create the locks and the two readiness events
        /// unsignalled, and all real setup waits for InitializeQueue and InitializeGUI.
        /// </summary>
        public NotificationSystemManager()
        {
        }

        #endregion Constructors

        #region initialize and close Notification System

        /// <summary>
        /// Upper bound that queue-dependent entry points block while waiting for the queue-ready
        /// event; if it is still unsignalled after 200 ms the call is dropped with a debug message,
        /// not deferred.
        /// </summary>
        private static readonly TimeSpan _notificationQueueInitTimeout = new TimeSpan(0, 0, 0, 0, milliseconds: 200);

        /// <summary>
        /// Must be called before InitializeGUI: the window thread calls _appx.GetNotifyIcon() and
        /// then dequeues from _notifQueueManager, and both are null until this runs.
        /// </summary>
        public void InitializeQueue(IAppX4NSManager appx)
        {
            _appx = appx;

            InitializeNotificationQueue();
        }

        /// <summary>
        /// Returns as soon as the thread is started; the GUI counts as ready only later, when the
        /// window thread's posted callback sets _eventNotificationGUIInit, and until then every
        /// GUI-dependent path skips.
        /// </summary>
        public void InitializeGUI()
        {
            InitializeNotificationGUI();
        }

        public void Close()
        {
            _appx = null;

            // Timers are disposed before the queue manager is destroyed so that none is left
            // pending to call ShowNextNotification against a null _notifQueueManager.
            CloseAllTimers();
            // The queue is torn down before the GUI; CloseNotificationGUI only posts the dialog
            // cleanup to the window thread and does not wait for it.
            CloseNotificationQueue();
            CloseNotificationGUI();
        }
        #endregion initialize and close Notification System

        #region NotificationQueueManager

        /// <summary>
        /// Blocks the caller for up to 200 ms if the queue isn't ready yet, then hands the callback
        /// and the paused flag straight to the queue manager.
        /// </summary>
        public void StartPushNotificationSystem(NotificationSystem.IPushinfoDataCallback cbPushinfoData, bool bStartPaused)
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout("NSM: StartPushNotificationSystem skipped! Notification Queue isn't initialized yet!");
                return;
            }

            _notifQueueManager.StartPushNotificationGenerator(cbPushinfoData, bStartPaused);
        }

        /// <summary>
        /// Only enqueues; the window is not touched here, because showing is driven by the queue
        /// manager's TopmostNotificationChanged event handled in this class.
        /// </summary>
        public void AddSystemNotification(Notification notification)
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout(String.Format("NSM: AddSystemNotification (Type={0}) skipped! Notification Queue isn't initialized yet!", notification.MessageType));
                return;
            }

            _notifQueueManager.EnqueueNotification(notification);
        }

        /// <summary>
        /// Network notifications go to a separate grouped store in the queue manager, not the
        /// priority queue; they reach the window through NetworkNotificationChanged.
        /// </summary>
        public void AddNetworkNotification(NetworkNotification notif)
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout(String.Format("NSM: AddNetworkNotification (Type={0}) skipped! Notification Queue isn't initialized yet!", notif.MessageType));
                return;
            }

            _notifQueueManager.AddNetworkNotification(notif);
        }

        /// <summary>
        /// Gated on GUI readiness rather than on the queue, although the action itself opens the
        /// host's main window and not the notification dialog.
        /// </summary>
        public void ShowFromSystrayIcon()
        {
            if (!IsNotificationGUIInitialized())
            {
                Debugout("NSM: Show() skipped! Notification GUI isn't initialized yet!");
                return;
            }

            _appx.ShowMaindWindow();
        }

        /// <summary>
        /// Notify Notification System about INetAvailabilityManager status (online/offline)
        /// is the measure to reenqueue notifications that could not been shown while offline
        /// Calling of an operation which triggers closing of the visible notification probably neccessary.
        /// </summary>
        /// <param name="bOnline"></param>
        public void SignalINetAvailabilityChange(bool bOnline)
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout("NSM: SignalINetAvailabilityChange skipped! Notification Queue isn't initialized yet!");
                return;
            }

            // The queue manager is told first so it can re-enqueue held notifications; only
            // afterwards is the currently visible one, which is no longer in the queue, dealt
            // with.
            _notifQueueManager.SignalINetAvailabilityChange(bOnline);

            if (IsNotificationGUIInitialized())
            {
                // Acts only on the transition to offline and only for a notification flagged
                // HideOnOfflineTrans; PullBack returns it to the queue manager, and the next one
                // is not forced, so its normal Delay applies.
                if (!bOnline &&
                    _visibleNotif != null &&
                    _visibleNotif.HideOnOfflineTrans)
                {
                    HandleVisibleNotification(_visibleNotif, NotificationOperation.PullBack, bShowNextNotifImmediately: false, bHideWithFadeout: true);
                }
            }
        }

        /// <summary>
        /// Needs no queue wait and reads only GUI readiness; hiding the status screen does nothing,
        /// while showing it closes a visible notification flagged DiscardOnStatusScreen, with
        /// fade-out.
        /// </summary>
        public void SignalStatusScreenVisibilityChange(bool bVisible)
        {
            if (IsNotificationGUIInitialized())
            {
                if (bVisible &&
                    _visibleNotif != null &&
                    _visibleNotif.DiscardOnStatusScreen)
                {
                    HandleVisibleNotification(_visibleNotif, NotificationOperation.Close, bShowNextNotifImmediately: false, bHideWithFadeout: true);
                }
            }
        }

        /// <summary>
        /// Notify Notification System about starting of a new push notifiaction update
        /// Note: As a side effect Notification System will pull back all notifications of type
        /// PushNotification currenty stored within its notification queue
        /// Calling of an operation which triggers closing of the visible notification probably neccessary.
        /// </summary>
        public void StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion)
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout("NSM: StartPushNotificationUpdate skipped! Notification Queue isn't initialized yet!");
                return;
            }

            // NOTE: Pull back all maybe invalid push notifications...
            _notifQueueManager.PullBackAllPushNotifications();
            // The queued push notifications were pulled back just above, but the visible one was
            // already dequeued, so it has to be pulled back separately before the update starts.
            if (IsNotificationGUIInitialized())
            {
                if (_visibleNotif != null)
                {
                    if (NotificationType.PushNotification == _visibleNotif.MessageType)
                    {
                        HandleVisibleNotification(_visibleNotif, NotificationOperation.PullBack, bShowNextNotifImmediately: false, bHideWithFadeout: true);
                    }
                }
            }

            // Called last, so the new update starts with no push notification of the old version
            // left in the queue or on screen.
            _notifQueueManager.StartPushNotificationUpdate(newPushNotifVersion, newIconsVersion);
        }

        /// <summary>
        /// Event handler (executed from thread manipulating Notification Queue)
        /// A.) when currently displayed notif isn't the topmost any longer: 
        ///        Either reenqueue or delete the displayed notification
        /// B.) when no notification is currently displayed: 
        ///        Dequeue and display the topmost notification 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void _notifQueueManager_TopmostNotificationChanged(object sender, NotificationChangedEventArgs args)
        {
            // Events that arrive before the GUI is ready are ignored; the window thread catches up
            // on start by showing the next notification itself.
            if (IsNotificationGUIInitialized() &&
                (args != null) &&
                (args.Notif != null))
            {
                if (_visibleNotif != null)
                {
                    // A lower QueuePrio number wins. Example: visible thresholds Reenqueue=3 and
                    // Delete=5; a new topmost with QueuePrio 2 gets the visible one re-enqueued,
                    // with 4 it is closed (3>=4 fails, 5>=4 holds), and with 6 it stays.
                    if (_visibleNotif.ReenqueuePrioThreshold >= args.Notif.QueuePrio)
                    {
                        // Showing immediately skips the inter-notification Delay, so the
                        // higher-priority notification replaces the old one at once.
                        HandleVisibleNotification(_visibleNotif, NotificationOperation.Reenqueue, bShowNextNotifImmediately: true);
                        return;
                    }
                    if (_visibleNotif.DeletePrioThreshold >= args.Notif.QueuePrio)
                    {
                        HandleVisibleNotification(_visibleNotif, NotificationOperation.Close, bShowNextNotifImmediately: true);
                        return;
                    }
                }
                else
                {
                    // Nothing is visible, so the new topmost is shown subject to the normal Delay
                    // measured from the last close.
                    ShowNextNotification(bShowImmediately: false);
                }
            }
        }

        void _notifQueueManager_NetworkNotificationChanged(object sender, NetworkNotificationChangedEventArgs args)
        {
            if (IsNotificationGUIInitialized() &&
                (args != null))
            {
                // Passes the event's list; a null NotifList makes ShowNetworkNotifications leave
                // the cached list and display unchanged.
                ShowNetworkNotifications(args.NotifList);
            }
        }

        #endregion NotificationQueueManager

        #endregion // public member functions

        #region private member functions

        #region initialize and uninitialize Notification System

        private void InitializeNotificationQueue()
        {
            // Shares its lock with CloseNotificationQueue, so creation and teardown cannot
            // interleave.
            lock (_lockQueueInitialization)
            {
                _networkNotif = new List<VMDNetworkNotification>();
                _bNetworkNotifCollapsed = true;
                // The network list starts empty and collapsed, so the first display update hides
                // the dialog unless a notification is visible.
                _notifQueueManager = NotificationQueueManager.Create();
                _notifQueueManager.TopmostNotificationChanged += _notifQueueManager_TopmostNotificationChanged;
                _notifQueueManager.NetworkNotificationChanged += _notifQueueManager_NetworkNotificationChanged;
                // Set last, so waiting callers proceed only once both event handlers are attached.
                _eventNotificationQueueInit.Set();
            }
        }

        private void InitializeNotificationGUI()
        {
            _wndThread = new Thread(new ThreadStart(InitializeNotificationGUIFromThread));
            // WPF windows require an STA thread; as a background thread it does not keep the
            // process alive on exit.
            _wndThread.SetApartmentState(ApartmentState.STA);
            _wndThread.IsBackground = true;
            _wndThread.Name = "NotificationSystemWindowThread";
            _wndThread.Start();
        }

        /// <summary>
        /// NotificationSystem notification window thread function (a little bit tricky)
        /// Since WPF UI update has to be done within NS windows thread we're not able to follow the normal
        /// pattern:
        /// 1.) create window
        /// 2.) execute Dispatcher.Run() (this is a blocking function until Dispatcher.ShutdownInvoke() is called)
        /// 3.) do the rest...
        /// to be able to do some construction stuff within the windows thread (e.g. within the Win32:::WindowProc callback - needed for 
        /// subclassing) we must execute Dispatcher.Run() as soon as possible (since its the freaking message pump)!!!
        /// As a consequence we must defer actual animation showing after Dispatcher::Run() was executed...
        /// Therfore we will use a lock (which reprents the locking situation within _dlgNotificationSystem.WPF WindowClass constructor) 
        /// and a BeginInvoke
        /// </summary>
        private void InitializeNotificationGUIFromThread()
        {
            lock (_lockGUIInitialization)
            {
                // Created under the GUI lock, the same lock CloseNotificationGUI takes, so the
                // dialog and _dispatcher are never used half built.
                _dlgNotificationSystem = new DlgNotificationSystem(this, _appx.GetNotifyIcon());
                _dlgNotificationSystem.Init();
                // Captures this thread's dispatcher so that other threads can post GUI work to it
                // with BeginInvoke.
                _dispatcher = Dispatcher.CurrentDispatcher;
            }

            // BeginInvoke only queues the callback; it runs once Dispatcher.Run below starts
            // pumping, which lets the dialog do window-procedure setup before anything is shown.
            DispatcherOperation operation = _dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                // Set first, so queue events from other threads are handled from this point on
                // instead of being dropped.
                _eventNotificationGUIInit.Set();

                // Catches up on everything enqueued or added while GUI events were still being
                // skipped.
                ShowNextNotification(bShowImmediately: false);
                ShowNetworkNotifications();
            }));

            try
            {
                // Blocks this thread for as long as the dispatcher runs; an exception ends the
                // pump and the thread after it is logged.
                Dispatcher.Run();
            }
            catch (Exception dispRunExc)
            {
                // Uses OutputHelper directly instead of Debugout, so this is logged even when
                // DEBUG_OUT is not defined.
                OutputHelper.WriteLine("NSM: Exception inside DispatcherRun:. " + dispRunExc.ToString());
            }
        }

        private void CloseNotificationQueue()
        {
            if (!WaitForNotificationQueueInitialized())
            {
                Debugout("NSM: CloseNotificationQueue skipped! Notification Queue isn't initialized yet!");
                return;
            }

            lock (_lockQueueInitialization)
            {
                // Reset before unsubscribing and destroying, so later public calls time out after
                // 200 ms and skip rather than use a manager that is going away.
                _eventNotificationQueueInit.Reset();
                _notifQueueManager.TopmostNotificationChanged -= _notifQueueManager_TopmostNotificationChanged;
                _notifQueueManager.NetworkNotificationChanged -= _notifQueueManager_NetworkNotificationChanged;
                // Static counterpart of NotificationQueueManager.Create; the field is cleared
                // right after.
                NotificationQueueManager.Destroy();
                _notifQueueManager = null;
            }
        }

        private void CloseNotificationGUI()
        {
            if (!IsNotificationGUIInitialized())
            {
                Debugout("NSM: CloseNotificationGUI skipped! Notification GUI isn't initialized yet!");
                return;
            }

            lock (_lockGUIInitialization)
            {
                // Clearing the ready flag first makes queue events and mouse paths stop touching
                // the GUI before the cleanup runs.
                _eventNotificationGUIInit.Reset();

                // The dialog belongs to the window thread, so cleanup is posted there; the caller
                // does not wait for it to finish.
                DispatcherOperation operation = _dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                {
                    _dlgNotificationSystem.CloseAndCleanUp();
                }));
            }
        }

        private void CloseAllTimers()
        {
            StopNotificationDelayTimer();
            StopNotificationCloseTimer();
            StopNetwNotificationCloseTimer();
        }

        private bool IsNotificationGUIInitialized()
        {
            bool bRet = false;

            if (_eventNotificationGUIInit != null)
            {
                // A zero timeout makes this a non-blocking check of the event's state, unlike the
                // queue check, which waits.
                bRet = _eventNotificationGUIInit.WaitOne(millisecondsTimeout: 0, exitContext: false);
            }

            return bRet;
        }

        private bool WaitForNotificationQueueInitialized()
        {
            bool bRet = false;

            if (_eventNotificationQueueInit != null)
            {
                // Returns false either when the event is null or when 200 ms pass without it being
                // set.
                bRet = _eventNotificationQueueInit.WaitOne(_notificationQueueInitTimeout, exitContext: false);
            }

            return bRet;
        }

        #endregion initialize and uninitialize Notification System

        #region show next notification

        /// <summary>
        /// Centralized method to control later Notification System activity
        /// Calling of this method makes implicit use of the MessageQueue/NotificationQueue lock 
        /// </summary>
        /// <param name="notif"></param>
        /// <param name="op"></param>
        private void HandleVisibleNotification(Notification notif, NotificationOperation op, bool bShowNextNotifImmediately, bool bHideWithFadeout = true)
        {
            // Stopped first so the lifetime timer of the notification being replaced cannot fire
            // and close its successor.
            StopNotificationCloseTimer();
            // The next notification's Delay is counted from this moment in ShowNextNotification.
            _dtLastShownNotifClosed = DateTime.Now;

            switch (op)
            {
                case NotificationOperation.Click:
                    _notifQueueManager.NotificationClicked(notif);
                    break;
                case NotificationOperation.Close:
                    _notifQueueManager.NotificationClosed(notif);
                    break;
                case NotificationOperation.PullBack:
                    _notifQueueManager.NotificationPulledBack(notif);
                    break;
                case NotificationOperation.Reenqueue:
                    // Re-enqueue uses the ordinary enqueue path, so the notification competes
                    // again by QueuePrio.
                    _notifQueueManager.EnqueueNotification(notif);
                    break;
                case NotificationOperation.CloseAndBlock:
                    // The block is written to configuration before the queue manager is told the
                    // notification closed.
                    PersistBlockNotif(notif);
                    _notifQueueManager.NotificationClosed(notif);
                    break;
                default:
                    break;
            }

            // Always moves on, even for unknown operations, so the display is updated after every
            // handled notification.
            ShowNextNotification(bShowNextNotifImmediately, bHideWithFadeout);
        }

        private void ShowNextNotification(bool bShowImmediately, bool bHideWithFadeout = true)
        {
            // Any pending delay timer is cancelled; a new one is started below if the next
            // notification is still too early.
            StopNotificationDelayTimer();

            // MinValue means no notification has been closed yet, so the first one is shown with
            // no delay; a close time in the future is treated the same way.
            if (((_dtLastShownNotifClosed == DateTime.MinValue) ||
                (_dtLastShownNotifClosed > DateTime.Now)) ||    // corner case: system time was modified to set it backwards
                bShowImmediately)
            {
                _visibleNotif = _notifQueueManager.DequeueNotification();
            }
            else
            {
                // Stays Zero when the queue is empty, so the timer branch below is not taken and
                // _visibleNotif ends up null.
                TimeSpan remainingDelay = TimeSpan.Zero;

                // The queue manager's lock is held across peek and dequeue so that the
                // notification whose Delay is checked is the one taken.
                _notifQueueManager.Lock();
                try
                {
                    Notification peekedNotif = _notifQueueManager.PeekNotification();
                    if (peekedNotif == null)
                    {
                        _visibleNotif = null;
                    }
                    else
                    {
                        // Example: the last notification closed at T and the peeked one has a
                        // Delay of 3 s; at T+1 s the remaining delay is 2 s, which is above the
                        // 100 ms threshold, so the timer branch below takes over.
                        remainingDelay = (_dtLastShownNotifClosed + peekedNotif.Delay) - DateTime.Now;
                        // Remaining waits of 100 ms or less, including negative ones when the
                        // delay has already passed, are dequeued at once instead of starting a
                        // timer.
                        if (remainingDelay <= _delayTimerThreshold)
                        {
                            _visibleNotif = _notifQueueManager.DequeueNotification();
                        }
                    }
                }
                finally
                {
                    _notifQueueManager.Unlock();
                }

                if (remainingDelay > _delayTimerThreshold)
                {
                    // NOTE: Notification is delayed and will be shown later...
                    _visibleNotif = null;
                    // Continuing the example, the timer fires after 2 s and calls
                    // ShowNextNotification(false) again; by then the remaining delay is close to
                    // zero, so the notification is dequeued.
                    StartNotificationDelayTimer(remainingDelay);
                }
            }

            if (_visibleNotif != null)
            {
                // NOTE: Handles corner case: TimeSpan.MaxValue isn't supported by Timer
                if (TimeSpan.MaxValue != _visibleNotif.Lifetime)
                {
                    // The one-shot close timer ends the notification after its Lifetime; a
                    // MaxValue lifetime starts no timer, so the notification stays until it is
                    // closed or replaced.
                    StartNotificationCloseTimer(_visibleNotif.Lifetime);
                }
            }

            // Posted even when nothing was dequeued, so that the dialog hides when no notification
            // is visible and the network list is collapsed.
            ShowHideOrSignalNotificationSystem(bHideWithFadeout);
        }

        private void StartNotificationDelayTimer(TimeSpan delay)
        {
            lock (_lockDelayTimer)
            {
                // A period of TimeSpan.Zero makes the timer fire only once; any older timer is
                // disposed first, so at most one delay is pending.
                TimerCallback timerCallback = new TimerCallback(NotificationDelayTimerElapsed);
                if (_delayTimer != null)
                {
                    _delayTimer.Dispose();
                    _delayTimer = null;
                }
                _delayTimer = new Timer(timerCallback, null, delay, TimeSpan.Zero);
            }
        }

        private void StopNotificationDelayTimer()
        {
            lock (_lockDelayTimer)
            {
                if (_delayTimer != null)
                {
                    _delayTimer.Dispose();
                    _delayTimer = null;
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; the timer disposes itself under the lock before
        /// recomputing the remaining delay via ShowNextNotification.
        /// </summary>
        private void NotificationDelayTimerElapsed(object state)
        {
            lock (_lockDelayTimer)
            {
                if (_delayTimer != null)
                {
                    _delayTimer.Dispose();
                    _delayTimer = null;
                }
            }

            ShowNextNotification(false);
        }

        #endregion show next notification

        #region network notification handling

        /// <summary>
        /// Takes the full current snapshot from the queue manager; used when the window first
        /// starts, since earlier change events were ignored.
        /// </summary>
        private void ShowNetworkNotifications()
        {
            GroupedList<NetworkNotificationType, NetworkNotification> notifColl = _notifQueueManager.GetAllNetworkNotifications();
            ShowNetworkNotifications(notifColl);
        }

        private void ShowNetworkNotifications(GroupedList<NetworkNotificationType, NetworkNotification> notifList)
        {
            if (notifList != null)
            {
                _networkNotif = ConvertNetworkNotificationCollection(notifList);
                // A non-empty list expands the indicators and restarts the 10 s collapse timer; an
                // empty list leaves the collapsed flag as it was.
                if (_networkNotif.Count > 0)
                {
                    _bNetworkNotifCollapsed = false;
                    StartNetwNotificationCloseTimer(_lifetimeNetworkNotif);
                }

                // Reached for any non-null list, empty or not.
                ShowHideOrSignalNotificationSystem(true);
            }
        }

        #endregion network notification handling

        private void ShowHideOrSignalNotificationSystem(bool bHideWithFadeout = true)
        {
            // All display changes go through the window dispatcher; the lambda reads _visibleNotif
            // and the flags when it runs, not when it is posted.
            DispatcherOperation operation = _dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                // The dialog is hidden only when neither a notification nor expanded network
                // indicators remain.
                if (_visibleNotif == null && _bNetworkNotifCollapsed)
                {
                    _dlgNotificationSystem.Hide(bHideWithFadeout: bHideWithFadeout);
                }
                else
                {
                    // Collapsed indicators are sent as null, so subscribers see no network list
                    // rather than the cached one.
                    List<VMDNetworkNotification> networkNotifs = _bNetworkNotifCollapsed ? null : _networkNotif;
                    RaiseNotifDataChangedEvent(_visibleNotif, networkNotifs);
                    _dlgNotificationSystem.Show();
                }
            }));
        }

        private void RaiseNotifDataChangedEvent(Notification notif, List<VMDNetworkNotification> networkNotifs)
        {
            if (NotifDataChanged != null)
            {
                // Called from the dispatched lambda, so handlers run on the window thread.
                NotifDataChanged(this, new NotifDataChangedEventArgs(notif, networkNotifs));
            }
        }

        #region notification timer handling

        #region mouse notification / notification close handling

        private void OnMouseLeave()
        {
            // Set by NotificationCloseTimerElapsed when the lifetime ran out while the pointer was
            // over the window; the delayed close happens here instead.
            if (_notifCloseOnMouseLeave)
            {
                _notifCloseOnMouseLeave = false;
                if (_visibleNotif != null)
                {
                    // Closes with fade-out and no immediate next, so the next notification's Delay
                    // starts from this close.
                    HandleVisibleNotification(_visibleNotif, NotificationOperation.Close, bShowNextNotifImmediately: false, bHideWithFadeout: true);
                }
            }

            // Same deferral for the network list: collapsing it was postponed by its timer while
            // hovered.
            if (_networkNotifCloseOnMouseLeave)
            {
                _networkNotifCloseOnMouseLeave = false;
                _bNetworkNotifCollapsed = true;
                ShowHideOrSignalNotificationSystem(true);
            }
        }

        private void StartNotificationCloseTimer(TimeSpan period)
        {
            lock (_lockNotifCloseTimer)
            {
                TimerCallback timerCallback = new TimerCallback(NotificationCloseTimerElapsed);
                if (_notifCloseTimer != null)
                {
                    _notifCloseTimer.Dispose();
                    _notifCloseTimer = null;
                }
                // One-shot timer; restarting replaces any earlier lifetime timer.
                _notifCloseTimer = new Timer(timerCallback, null, period, TimeSpan.Zero);
            }
        }

        private void StopNotificationCloseTimer()
        {
            lock (_lockNotifCloseTimer)
            {
                if (_notifCloseTimer != null)
                {
                    _notifCloseTimer.Dispose();
                    _notifCloseTimer = null;
                }
            }
        }

        private void NotificationCloseTimerElapsed(object state)
        {
            lock (_lockNotifCloseTimer)
            {
                if (_notifCloseTimer != null)
                {
                    _notifCloseTimer.Dispose();
                    _notifCloseTimer = null;
                }
            }

            // If nothing is visible the expiry is ignored.
            if (_visibleNotif != null)
            {
                // A notification that extends its lifetime on hover is not closed while hovered;
                // the close is deferred until the mouse leaves.
                if (_bMouseOver && _visibleNotif.ExtendLifetimeOnMouseover)
                {
                    _notifCloseOnMouseLeave = true;
                }
                else
                {
                    _notifCloseOnMouseLeave = false;
                    HandleVisibleNotification(_visibleNotif, NotificationOperation.Close, bShowNextNotifImmediately: false, bHideWithFadeout: true);
                }
            }
        }

        private void StartNetwNotificationCloseTimer(TimeSpan period)
        {
            lock (_lockNetworkNotifCloseTimer)
            {
                TimerCallback timerCallback = new TimerCallback(NetwNotificationCloseTimerElapsed);
                if (_networkNotifCloseTimer != null)
                {
                    _networkNotifCloseTimer.Dispose();
                    _networkNotifCloseTimer = null;
                }
                // One-shot timer for the 10 s network list lifetime; a new network update restarts
                // it.
                _networkNotifCloseTimer = new Timer(timerCallback, null, period, TimeSpan.Zero);
            }
        }

        private void StopNetwNotificationCloseTimer()
        {
            lock (_lockNetworkNotifCloseTimer)
            {
                if (_networkNotifCloseTimer != null)
                {
                    _networkNotifCloseTimer.Dispose();
                    _networkNotifCloseTimer = null;
                }
            }
        }

        private void NetwNotificationCloseTimerElapsed(object state)
        {
            lock (_lockNetworkNotifCloseTimer)
            {
                if (_networkNotifCloseTimer != null)
                {
                    _networkNotifCloseTimer.Dispose();
                    _networkNotifCloseTimer = null;
                }
            }

            // The network list is never collapsed while hovered, whatever the notification type;
            // it collapses on mouse leave instead.
            if (_bMouseOver)
            {
                _networkNotifCloseOnMouseLeave = true;
            }
            else
            {
                _networkNotifCloseOnMouseLeave = false;
                _bNetworkNotifCollapsed = true;
                ShowHideOrSignalNotificationSystem(true);
            }
        }

        #endregion network notification handling

        #endregion notification timer handling

        /// <summary>
        /// Builds one view-model entry per group with at least one notification, in the order
        /// GetGroups returns; a null collection gives an empty list.
        /// </summary>
        private static List<VMDNetworkNotification> ConvertNetworkNotificationCollection(GroupedList<NetworkNotificationType, NetworkNotification> notifColl)
        {
            List<VMDNetworkNotification> networkNotifications = new List<VMDNetworkNotification>();

            if (notifColl != null)
            {
                List<NetworkNotificationType> listNetworkNotifType = notifColl.GetGroups();
                if (listNetworkNotifType != null)
                {
                    foreach (NetworkNotificationType type in listNetworkNotifType)
                    {
                        VMDNetworkNotification message = ConvertNetworkNotifications(type, notifColl.GetList(type));
                        if (message != null)
                        {
                            networkNotifications.Add(message);
                        }
                    }
                }
            }

            return networkNotifications;
        }

        /// <summary>
        /// Only the first notification of a group supplies the names and image, and the group size
        /// becomes Count. Example: three printer notifications give one VMDPrinterNotification with
        /// Count 3.
        /// </summary>
        private static VMDNetworkNotification ConvertNetworkNotifications(NetworkNotificationType type, List<NetworkNotification> notifList)
        {
            VMDNetworkNotification message = null;

            if (notifList != null && notifList.Count > 0)
            {
                // Types other than Device, Share and Printer leave message null, and the caller
                // skips them.
                switch (type)
                {
                    case NetworkNotificationType.Device:
                        message = ConvertDeviceNotification(notifList[0] as DeviceNotification, notifList.Count);
                        break;
                    case NetworkNotificationType.Share:
                        message = ConvertShareNotification(notifList[0] as ShareNotification, notifList.Count);
                        break;
                    case NetworkNotificationType.Printer:
                        message = ConvertPrinterNotification(notifList[0] as PrinterNotification, notifList.Count);
                        break;
                }
            }

            return message;
        }

        /// <summary>
        /// Both singular and plural names are copied so that the view can pick one according to
        /// Count.
        /// </summary>
        private static VMDDeviceNotification ConvertDeviceNotification(DeviceNotification notif, int count)
        {
            VMDDeviceNotification deviceNotification = new VMDDeviceNotification();
            deviceNotification.Count = count;
            deviceNotification.MessageTypeFriendlyNameSingular = notif.MessageTypeFriendlyNameSingular;
            deviceNotification.MessageTypeFriendlyNamePlural = notif.MessageTypeFriendlyNamePlural;
            deviceNotification.Image = notif.Image;
            return deviceNotification;
        }

        private static VMDShareNotification ConvertShareNotification(ShareNotification notif, int count)
        {
            VMDShareNotification shareNotification = new VMDShareNotification();
            shareNotification.Count = count;
            shareNotification.MessageTypeFriendlyNameSingular = notif.MessageTypeFriendlyNameSingular;
            shareNotification.MessageTypeFriendlyNamePlural = notif.MessageTypeFriendlyNamePlural;
            shareNotification.Image = notif.Image;
            return shareNotification;
        }

        private static VMDPrinterNotification ConvertPrinterNotification(PrinterNotification notif, int count)
        {
            VMDPrinterNotification printerNotification = new VMDPrinterNotification();
            printerNotification.Count = count;
            printerNotification.MessageTypeFriendlyNameSingular = notif.MessageTypeFriendlyNameSingular;
            printerNotification.MessageTypeFriendlyNamePlural = notif.MessageTypeFriendlyNamePlural;
            printerNotification.Image = notif.Image;
            return printerNotification;
        }

        /// <summary>
        /// Stores blocking of certain type of notification status in configuration
        /// </summary>
        /// <param name="notif"></param>
        private void PersistBlockNotif(Notification notif)
        {
            // Without a notification or a configuration, nothing is stored and the close still
            // goes ahead in the caller.
            if (notif == null)
            {
                return;
            }

            IConfiguration configuration = _appx.GetIConfiguration();
            if (configuration == null)
            {
                return;
            }

            // Date gives today's midnight, so the block ends at the next midnight and not 24 hours
            // later; a block set at 18:00 lasts 6 hours, and the 7-day variant ends at midnight
            // seven days ahead.
            DateTime blockUntil24H = System.DateTime.Now.Date.AddDays(1);
            DateTime blockUntil7D = System.DateTime.Now.Date.AddDays(7);
            switch (notif.MessageType)
            {
                case NotificationType.OM2StartupOnlineNotification:
                    // The startup-online notification is switched off with a flag rather than
                    // blocked until a date.
                    configuration.Notif_StartupOnline = false;
                    break;
                case NotificationType.OM2HotSpotAutologinCompleteNotification:
                    configuration.Notif_HotSpotAutologinBlockedUntil = blockUntil24H;
                    break;
                case NotificationType.HotSpotWithCredentialsNotification:
                    configuration.Notif_HotSpotWithCredBlockedUntil = blockUntil24H;
                    break;
                case NotificationType.HotSpotWithoutCredentialsNotification:
                    configuration.Notif_HotSpotWithoutCredBlockedUntil = blockUntil24H;
                    break;
                case NotificationType.OM2BrirenixFreeAvailableNotification:
                    configuration.Notif_BrirenixFreeBlockedUntil = blockUntil24H;
                    break;
                case NotificationType.NMUpdateNotification:
                    configuration.Notif_UpdateAvailableBlockedUntil = blockUntil7D;
                    break;
                // Other types are closed without any stored block.
                default:
                    break;
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled only when DEBUG_OUT is
        /// defined, as it is at the top of this file.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private static void Debugout(string str)
        {
            OutputHelper.WriteLine("NSM: " + str);
        }

        /// <summary>
        /// EXT_DEBUG_OUT is not defined here, so calls to this method are dropped from the build.
        /// </summary>
        [Conditional("EXT_DEBUG_OUT")]
        private static void ExtDebugout(string str)
        {
            OutputHelper.WriteLine("NSM: " + str);
        }

        #endregion // private member functions

        #region NETAddin Notification Data Changed Event
        /// <summary>
        /// Carries the visible notification and the network list, which is null when collapsed;
        /// raised on the window thread.
        /// </summary>
        public event NotifDataChangedEventHandler NotifDataChanged;
        #endregion //NETAddin Notification Data Changed Event

        #region INSManager4View

        void INSManager4View.NetworkNotifDeleted()
        {
            // Removes every grouped network notification from the queue manager and collapses the
            // indicators; the dialog hides if no notification is visible.
            _notifQueueManager.RemoveAllNetworkNotifications();
            _bNetworkNotifCollapsed = true;
            ShowHideOrSignalNotificationSystem(bHideWithFadeout: true);
        }

        void INSManager4View.NotificationOptionsClicked()
        {
            _appx.NotificationOptionsClicked();
        }

        void INSManager4View.NetworkNotifClicked(VMDNetworkNotification message)
        {
            if (message != null)
            {
                List<NetworkNotification> notifList = null;

                switch (message.MessageType)
                {
                    case VMDNetworkNotificationType.Device:
                        // The group is removed from the queue manager and the removed items are
                        // handed to the host.
                        notifList = _notifQueueManager.RemoveNetworkNotifications(NetworkNotificationType.Device);
                        _appx.ShowDevices(notifList);
                        break;
                    case VMDNetworkNotificationType.Share:
                        notifList = _notifQueueManager.RemoveNetworkNotifications(NetworkNotificationType.Share);
                        _appx.ShowShares(notifList);
                        break;
                    case VMDNetworkNotificationType.Printer:
                        notifList = _notifQueueManager.RemoveNetworkNotifications(NetworkNotificationType.Printer);
                        _appx.ShowPrinters(notifList);
                        break;
                    default:
                        break;
                }

                // Refreshes the display once after any handled type, including unknown ones.
                ShowHideOrSignalNotificationSystem(bHideWithFadeout: true);
            }
        }

        /// <summary>
        /// Click on notification button (Some notification types have additionally a separate link!)
        /// </summary>
        /// <param name="notif"></param>
        void INSManager4View.NotifClicked(Notification notif)
        {
            if (notif != null)
            {
                // Each type is routed to its own host action, and types not listed get none; the
                // `as` casts pass a typed notification to the host where it needs one.
                switch (notif.MessageType)
                {
                    case NotificationType.PushNotification:
                        PushNotification pushNotif = notif as PushNotification;
                        _appx.PushNotificationClicked(pushNotif);
                        break;
                    case NotificationType.NMUpdateNotification:
                        _appx.NMUpdateNotificationClicked();
                        break;
                    case NotificationType.OM2HotSpotAutologinCompleteNotification:
                        OM2HotSpotAutologinCompleteNotification omAutologCompleteNotif = notif as OM2HotSpotAutologinCompleteNotification;
                        _appx.OM2HotSpotAutologinCompleteClicked(omAutologCompleteNotif);
                        break;
                    case NotificationType.HotSpotWithCredentialsNotification:
                        _appx.ConnectToHotSpotClicked();
                        break;
                    case NotificationType.HotSpotWithoutCredentialsNotification:
                        _appx.InputHotSpotCredentialsClicked();
                        break;
                    case NotificationType.OM2BrirenixFreeAvailableNotification:
                        _appx.ConnectToBrirenixFreeClicked();
                        break;
                    case NotificationType.SELROLIAApollo_VolumeNotification:
                        SELROLIAApollo_VolumeNotification selroLiaApolloVolumeNotification = notif as SELROLIAApollo_VolumeNotification;
                        _appx.SELROLIAApollo_Volume_NotificationClicked(selroLiaApolloVolumeNotification);
                        break;
                    case NotificationType.OM2StartupOnlineNotification:
                        OM2StartupOnlineNotification om2StartupOnlineNotification = notif as OM2StartupOnlineNotification;
                        _appx.OM2StartupOnlineNotificationClicked(om2StartupOnlineNotification);
                        break;
                    default:
                        break;
                }
                // Clicking counts as handling: the notification leaves the screen without
                // fade-out, and the next one waits for its normal Delay.
                HandleVisibleNotification(notif, NotificationOperation.Click, bShowNextNotifImmediately: false, bHideWithFadeout: false);
            }
        }

        /// <summary>
        /// Click on explicit link button (not every notification type has such a button)
        /// </summary>
        /// <param name="notif"></param>
        void INSManager4View.NotifLinkClicked(Notification notif)
        {
            if (notif != null)
            {
                switch (notif.MessageType)
                {
                    // Only hot-spot-with-credentials notifications have a link action; clicking
                    // the link of any other type still closes the notification like a click.
                    case NotificationType.HotSpotWithCredentialsNotification:
                        _appx.ShowHotSpotAGBClicked();
                        break;
                    default:
                        break;
                }
                HandleVisibleNotification(notif, NotificationOperation.Click, bShowNextNotifImmediately: false, bHideWithFadeout: false);
            }
        }

        void INSManager4View.NotifClosed(Notification notif, NotifCloseAction action)
        {
            if (notif != null)
            {
                // A normal close skips fade-out, the two blocking actions share one path with
                // fade-out, and any other action is ignored.
                switch (action)
                {
                    case NotifCloseAction.NormalClose:
                        HandleVisibleNotification(notif, NotificationOperation.Close, bShowNextNotifImmediately: false, bHideWithFadeout: false);
                        break;
                    case NotifCloseAction.DoNotShowAgain:
                    case NotifCloseAction.CloseAndBlock:
                        HandleVisibleNotification(notif, NotificationOperation.CloseAndBlock, bShowNextNotifImmediately: false);
                        break;
                    default:
                        break;
                }
            }
        }

        void INSManager4View.DidHide()
        {
        }

        void INSManager4View.MouseOver(bool bMouseOver)
        {
            // Entering only records the state that the timer callbacks read; leaving also runs any
            // close that was deferred while hovered.
            _bMouseOver = bMouseOver;
            if (!bMouseOver)
            {
                OnMouseLeave();
            }
        }

        #endregion INSManager4View

        #region member variables

        private IAppX4NSManager _appx = null;               // not owned
        /// <summary>
        /// Created in InitializeNotificationQueue and set to null by CloseNotificationQueue.
        /// </summary>
        private NotificationSystem.INotificationQueueManager _notifQueueManager = null;

        #region notification gui (view) data
        private DlgNotificationSystem _dlgNotificationSystem = null;    // notification gui
        private Thread _wndThread = null;                                       // thread used for creation and later control of Notification System gui
        private Dispatcher _dispatcher = null;       // window thread dispatcher
        private bool _bMouseOver = false;                                       // shows mouse is above notification gui
        private bool _notifCloseOnMouseLeave = false;                           // normal notification shall be closed on mouseleave event
        private bool _networkNotifCloseOnMouseLeave = false;                            // network notification indicators shall collapse on mouseleave event

        #endregion notification gui (view) data
        private object _lockQueueInitialization = new object();
        /// <summary>
        /// Readiness gate for every queue-dependent entry point, set under
        /// _lockQueueInitialization.
        /// </summary>
        private ManualResetEvent _eventNotificationQueueInit = new ManualResetEvent(false);

        private object _lockGUIInitialization = new object();
        /// <summary>
        /// GUI readiness gate; set on the window thread once the dispatcher is pumping and reset at
        /// close.
        /// </summary>
        private ManualResetEvent _eventNotificationGUIInit = new ManualResetEvent(false);

        /// <summary>
        /// The notification on screen, which has already been taken out of the queue; it is read
        /// and written from the queue, timer and window threads.
        /// </summary>
        private Notification _visibleNotif = null;

        /// <summary>
        /// MinValue until the first notification is closed, which makes the first one show without
        /// delay.
        /// </summary>
        private DateTime _dtLastShownNotifClosed = DateTime.MinValue;

        #region Delay Timer

        private object _lockDelayTimer = new object();
        private Timer _delayTimer = null;
        /// <summary>
        /// Remaining delays up to this value are shown at once rather than scheduled.
        /// </summary>
        private TimeSpan _delayTimerThreshold = new TimeSpan(0, 0, 0, 0, milliseconds: 100);

        #endregion Delay Timer

        #region Notification Timer
        private object _lockNotifCloseTimer = new object();
        private Timer _notifCloseTimer = null;
        #endregion Notification Timer

        #region Network Notification Timer
        /// <summary>
        /// Ten seconds, after which expanded network indicators collapse unless the mouse is over
        /// the window.
        /// </summary>
        private TimeSpan _lifetimeNetworkNotif = new TimeSpan(0, 0, 10);

        private object _lockNetworkNotifCloseTimer = new object();
        private Timer _networkNotifCloseTimer = null;

        /// <summary>
        /// View-model snapshot that is replaced as a whole on each network update and read by the
        /// dispatched display update.
        /// </summary>
        private List<VMDNetworkNotification> _networkNotif = null;
        private bool _bNetworkNotifCollapsed = true;                     // network notifications shall be collapsed (shown extended only on mousehover)

        #endregion Network Notification Timer

        /// <summary>
        /// Each value selects the queue-manager call made in HandleVisibleNotification;
        /// CloseAndBlock also stores a block in configuration.
        /// </summary>
        private enum NotificationOperation
        {
            Click = 0,
            Close = 1,
            PullBack = 2,
            Reenqueue = 3,
            CloseAndBlock = 4
        }
        #endregion // member variables
    }

}
