/*
 * Drives a network overview page with three card slots (left, middle, right), each hosted by its
 * own card manager. It chooses the cards from three inputs: the router on the current best route,
 * HTTP internet availability and stored router passwords. The base page's lifecycle hooks create
 * the managers, subscribe to main-state changes while the page is active, pass activation and
 * deactivation on to the active cards, and clean them up. If no router is known when the page is
 * shown, a thread-pool timer retries the router lookup every second until one is found.
 * switch2NewSpeedportState turns the chosen state into card selections, then sets the grid column
 * widths and the middle frame's visibility through ResizeFrameSize and switchLayout.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using MCommon;
using ObmeRia.MView;
using ObmeRia.Model;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView.BaseClasses;

using BELVOLIA.Shared.MView;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;

namespace BELVOLIA.Pages.PageOM2b_main
{
    /// <summary>
    /// Card state is decided only once a router is known; until then explore_NewCurrent_Cards does
    /// nothing and the slots keep whatever was last set.
    /// </summary>
    internal class VMLPageOM2b_main : VML_OM2b_FullPageBase<VMLPageOM2b_main, VMPageOM2b_main>
    {
        /// <summary>
        /// States that switch2NewSpeedportState maps to card sets. Speedport_init is the value
        /// OnInitPage stores before any state is chosen, and it falls into that method's default
        /// branch, which changes nothing.
        /// </summary>
        public enum Speedport_State_4_Show_Cards
        {
            Speedport_Online        = 0x00,
            Speedport_PWD_Needed    = 0x01,
            Speedport_NoDSLSync     = 0x02,
            Speedport_Offline       = 0x03,
            Speedport_init        = 0x64,
        }

        /// <summary>
        /// two network cards below speedport card
        /// </summary>
        private VML_Network_PageManagApp _vml_Network_PageManagAppLeft, _vml_Network_PageManagAppMiddle, _vml_Network_PageManagAppRight;

        /// <summary>
        /// Read from IsOneWlanConnectable, with null read as false. In the online state it decides
        /// whether the WLAN list hyperlink is shown next to a notification card.
        /// </summary>
        private bool isWLANAdapterExists;

        /// <summary>
        /// Recomputed from the best connection through checkIsWPA2 on activation, on every
        /// main-state change and on entering the online state.
        /// </summary>
        private bool isCurrentConnectionWLAN_WPA2;

        private VMLOM2SpeedportHelper _VMLOM2SpeedportHelper;

        /// <summary>
        /// Set when the best router's easy-support state moves from DISABLED to ENABLED between two
        /// main states. Only OnInitPage clears it, so once set it keeps the notification card a
        /// candidate from then on.
        /// </summary>
        private bool isEasySupportActivatedInCurrentSession;

        /// <summary>
        /// Last state being shown, e. g. if we must switch states
        /// </summary>
        private VMLPageOM2b_main.Speedport_State_4_Show_Cards _currentSpeedportState;

        /// <summary>
        /// Written from the timer callback as well as from the activation and state-change
        /// handlers, hence volatile. Once set, it is only replaced by another non-null router and
        /// never cleared.
        /// </summary>
        private volatile VMDRouter _router;
        /// <summary>
        /// Serial number of _router, refreshed by FindSaveActiveRouterOnBestRoute each time a
        /// router is known.
        /// </summary>
        private volatile string _RouterSerialNumber;
        /// <summary>
        /// Indicator used to show other states
        /// </summary>
        private ObmeRia.View.Controls.INetAvailabilityIndicatorStateBindingTarget inetAvailability;
        private ITAHMAppModelMain lorravexAppModelMain;

        public VMLPageOM2b_main() : base(PageIDApp.PageOM2b_main)
        {
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            _currentSpeedportState = Speedport_State_4_Show_Cards.Speedport_init;
            // Shared helper, queried later for router notifications that make the notification
            // card a candidate.
            _VMLOM2SpeedportHelper = VMLOM2SpeedportHelper.GetInstance();

            _vml_Network_PageManagAppLeft = new VML_Network_PageManagApp(this);
            _vml_Network_PageManagAppMiddle = new VML_Network_PageManagApp(this);

            _vml_Network_PageManagAppRight = new VML_Network_PageManagApp(this);
            // Each manager is created with its slot position: 0 for left, 1 for middle, 2 for
            // right.
            bool isCreated = _vml_Network_PageManagAppLeft.Create(0);            
            isCreated = _vml_Network_PageManagAppMiddle.Create(1);            
            isCreated = _vml_Network_PageManagAppRight.Create(2);

            isEasySupportActivatedInCurrentSession = false;

            // Requires the WPF Application object to implement ITAHMAppModelMain; otherwise
            // lorravexAppModelMain is null and the next line throws.
            lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
            // Precondition for Pageloaded and switch2NewSpeedportState, which use this field
            // without a null check: the indicator must implement the binding-target interface, or
            // the as cast yields null.
            inetAvailability = lorravexAppModelMain.GetINetAvailabilityIndicatorState() as ObmeRia.View.Controls.INetAvailabilityIndicatorStateBindingTarget;

            // Pairs with Free_VM_Resources, which OnKillActive calls.
            vm.Init_VM_Resources();
        }

        /// <summary>
        /// Share of the three card columns that a card occupies; switchLayout matches specific
        /// triples of these values.
        /// </summary>
        public enum Framewidth
        {
            frame_0_of_3    = 0x00,
            frame_1_of_3    = 0x01,
            frame_2_of_3    = 0x02,
            frame_3_of_3    = 0x03
        }

        /// <summary>
        /// Precondition: the left manager's active page must be the Speedport offline card. Any
        /// other card makes the cast throw, and having no active page gives a null reference.
        /// </summary>
        public void ForceBreakAll_Immediately()
        {
            ((Pages.Card_Network_Speedport_Offline.VMLCard_Network_Speedport_Offline)_vml_Network_PageManagAppLeft.GetActivePage()).ForceBreakAll_Immediately();
        }

        #region MVLBase Implementation

        //------------------------------------------ MView ----------------------------------------------
        public override void OnCleanupPage()
        {
            // A cleanup pass with false runs over all three managers, then each is cleaned up
            // again with true, and the base cleanup comes last.
            CleanUp();
            bool isOK = _vml_Network_PageManagAppLeft.Cleanup(true);
            isOK = _vml_Network_PageManagAppMiddle.Cleanup(true);
            isOK = _vml_Network_PageManagAppRight.Cleanup(true);
            base.OnCleanupPage();
        }

        /// <summary>
        /// Wird beim SetActivePage aufgerufen, ist also die erste Methode des "SetActivePage"-Einstiegs in die Page.
        /// Call back: MainStateChanges
        /// </summary>
        public override bool OnSetActive()
        {
            // Reset before the snapshot is read, so a missing main state leaves the WLAN adapter
            // flag false while the other flags keep their last values.
            isWLANAdapterExists = false;
            VMDConnection currentConnection = AppParam.selectedWlanConnEntry;

            VMDMain _mainState = _om2bMM.MainState_Snap;
            if (_mainState != null)
            {
                // Stores the snapshot's best router if there is one; with none, a router found
                // earlier stays in place.
                FindSaveActiveRouterOnBestRoute("OnSetActive", _mainState.bestRtrVMD);
                isCurrentConnectionWLAN_WPA2 = checkIsWPA2(_mainState.bestConnVMD);
                isWLANAdapterExists = _mainState.IsOneWlanConnectable ?? false;
                // The host-list request goes through the GUI dispatcher and is made only when the
                // snapshot names a best router, using that router's device ID rather than _router.
                _doOnGuiDispatcher.Invoke(delegate
                {
                    if (null != _mainState.bestRtrVMD)
                    {
                        _om2bMM.MisMain((mMain) =>
                        {
                            mMain.ForceRouterAcquireHostList(_mainState.bestRtrVMD.DeviceID);
                        });
                    }
                });
            }

            // Subscribed here and removed in OnKillActive, so main-state changes re-evaluate the
            // cards only while this page is active.
            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_main_OnlineStateChanged;
            // aktuelle Pages updaten
            ObmeRia.MView.BaseClasses.VMLPageBase vml;
            bool isOK;
            // Each card's activation result is ignored; only the base result is returned.
            vml = _vml_Network_PageManagAppLeft.GetActivePage();
            if (null != vml)
            {
                isOK = vml.OnSetActive();
            }
            vml = _vml_Network_PageManagAppRight.GetActivePage();
            if (null != vml)
            {
                isOK = vml.OnSetActive();
            }
            vml = _vml_Network_PageManagAppMiddle.GetActivePage();
            if (null != vml)
            {
                isOK = vml.OnSetActive();
            }
            return base.OnSetActive();
        }

        /// <summary>
        /// Retry timer started by OnShowPage when no router is known. It is created and disposed
        /// under reentranceTimerLock because its callback runs on a thread-pool thread.
        /// </summary>
        System.Threading.Timer _FindDelayedRouter_Timer;
        /// <summary>
        /// Counts retry ticks for the log label and is never reset, so numbering continues across
        /// showings.
        /// </summary>
        int iTimerRepeatedCount;

        private void RemoveTimer()
        {
            // With no timer this only sets the field to null. It is called from the timer's own
            // callback once a router is found, and from OnKillActive.
            lock (this.reentranceTimerLock)
            {
                if (null != _FindDelayedRouter_Timer)
                {
                    _FindDelayedRouter_Timer.Dispose();
                }
                _FindDelayedRouter_Timer = null;
            }
        }
        /// <summary>
        /// Milliseconds between retries, after a first delay of 500 ms.
        /// </summary>
        const int period = 1000;
        void FindDelayedRouter(object state)
        {
            // On each tick, while no router is known, the lookup is tried again on the current
            // snapshot. A tick that finds a router, or sees one already set, disposes the timer.
            if (null == _router)
            {
                ++iTimerRepeatedCount;
                VMDMain _mainState = _om2bMM.MainState_Snap;
                if (_mainState != null)
                {
                    bool isOK__ = FindSaveActiveRouterOnBestRoute(String.Format("FindDelayed #{0}", iTimerRepeatedCount), _mainState.bestRtrVMD);
                }
            }
            if (null != _router)
            {
                RemoveTimer();
            }
        }
        public override void OnShowPage()
        {
            // wenn im ConstructCtor kein Router gefunden, dann change from Online to Offline extra find mit Timer
            if (null == _router)
            {
                // Example: showing the page with no router starts ticks at 500 ms, 1500 ms, 2500
                // ms and so on, until FindDelayedRouter records a router.
                lock (reentranceTimerLock)
                {
                    System.Threading.TimerCallback timerDelegate = new TimerCallback(FindDelayedRouter);
                    _FindDelayedRouter_Timer = new System.Threading.Timer(timerDelegate, null, 500, period);
                }
            }
            base.OnShowPage();
        }
        public override bool OnKillActive()
        {
            // Deactivation is refused, returning false, while the left slot holds the Speedport
            // offline card and a router action on it is still running. Nothing else is torn down
            // in that case.
            if ((int)PageIDApp.Card_Network_Speedport_Offline == _vml_Network_PageManagAppLeft.GetActivePageID())
            {
                if (((Pages.Card_Network_Speedport_Offline.VMLCard_Network_Speedport_Offline)_vml_Network_PageManagAppLeft.GetActivePage()).isRouteractioninProgress())
                {
                    return false;
                }
            }            
            // The retry timer is stopped before the cards are deactivated, so no later tick can
            // store a router while the page is inactive.
            RemoveTimer();
            ObmeRia.MView.BaseClasses.VMLPageBase vml;
            bool isCanceledAll = false;
            vml = _vml_Network_PageManagAppLeft.GetActivePage();
            if (null != vml)
            {
                isCanceledAll = vml.OnKillActive();
            }
            vml = _vml_Network_PageManagAppRight.GetActivePage();
            if (null != vml)
            {
                vml.OnKillActive();
            }
            vml = _vml_Network_PageManagAppMiddle.GetActivePage();
            if (null != vml)
            {
                vml.OnKillActive();
            }
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_main_OnlineStateChanged;

            vm.Free_VM_Resources();
            return base.OnKillActive();
        }
        #endregion

        #region Visibility and Switching of Cards

        public void Pageloaded()
        {
            // The backgrounds and the indicator column are set through the GUI dispatcher, and
            // then the cards are re-evaluated.
            _doOnGuiDispatcher.Invoke(delegate
            {
                // A Fritzbox gets an auto-sized second indicator column and the default
                // backgrounds. Any other router, or none, gets a star-sized column and the
                // Speedport backgrounds.
                if (null != _router && _router.IsFritzbox)
                {
                    inetAvailability.SecondColumnWidth.Value = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
                    vm.PageBackground.imgBrushOfflineBackground = vm.imgBrush_Default_Offline.Value;
                    vm.PageBackground.imgBrushOnlineBackground = vm.imgBrush_Default_Online.Value;
                }
                else
                {
                    if (null != _router)
                    {
                        // Only a router flagged IsTR64Router that is not a Fritzbox gets an
                        // easy-support state request. The device ID is copied to a local first, so
                        // the delegate captures that copy instead of reading the volatile field
                        // later.
                        if (_router.IsTR64Router)
                        {
                            if (!_router.IsFritzbox)
                            {
                                string Device_ID = _router.DeviceID;
                                _doOnGuiDispatcher.Invoke(delegate
                                {
                                    _om2bMM.MisMain((mMain) =>
                                    {
                                        mMain.ForceRouterAcquireEasySupportState(Device_ID);
                                    });
                                });                                
                            }
                        }
                    }
                    inetAvailability.SecondColumnWidth.Value = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
                    vm.PageBackground.imgBrushOfflineBackground = vm.imgBrushSpeedport_Offline.Value;
                    vm.PageBackground.imgBrushOnlineBackground = vm.imgBrushSpeedport_Online.Value;
                }
            });            
            explore_NewCurrent_Cards();
        }

        /// <summary>
        /// Recalculate what card to show at a time, based on current states
        /// </summary>
        public void explore_NewCurrent_Cards()
        {
            // With no router known, this method does nothing and the cards keep their last
            // selection.
            if (null != _router)
            {
                // Precondition: _param must be a LORRAVEXAppParameter, otherwise the cast throws.
                LORRAVEXAppParameter param = (LORRAVEXAppParameter)_param;
                // get last used PWD:
                IConfiguration _Configuration = _om2bMM.GetIConfiguration();
                // Stored credentials fill only empty session values, so a password already entered
                // is never overwritten. The Fritzbox username is copied only together with a
                // non-empty stored password.
                if (String.IsNullOrEmpty(param._Fritzbox_Routerpwd))
                {
                    if (!String.IsNullOrEmpty(_Configuration.Fritzbox_Entry_1_Device_PWD))
                    {
                        param._Fritzbox_Routerpwd = _Configuration.Fritzbox_Entry_1_Device_PWD;
                        param._Fritzbox_RouterUsername = _Configuration.Fritzbox_Entry_1_Device_Username;
                    }
                }
                if (String.IsNullOrEmpty(param._Speedport_RouterPWD) && !String.IsNullOrEmpty(_Configuration.Speedport_Entry_1_Device_PWD))
                {
                    param._Speedport_RouterPWD = _Configuration.Speedport_Entry_1_Device_PWD;
                }
                // Resulting table, the same in both branches: a Fritzbox that requires
                // credentials, or a non-Fritzbox router with no Speedport password, leads to
                // PWD_Needed. Every other case leads to Online when HTTP internet is available and
                // to Offline when it is not.
                if (IsHttpInetAvailable())
                {
                    // Internet ist onake
                    if (String.IsNullOrEmpty(param._Speedport_RouterPWD) && !_router.IsFritzbox || String.IsNullOrEmpty(param._Fritzbox_Routerpwd ) && _router.IsFritzbox || _router.IsFritzbox && _router.RequiresCredentials) // Kein Passwort vom User
                    {
                        // Because && binds tighter than ||, the condition above is three
                        // alternatives. For example, a Fritzbox with an empty password that does
                        // not require credentials enters this branch and still ends Online.
                        if (_router.IsFritzbox)
                        {
                            if (_router.RequiresCredentials)
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_PWD_Needed);
                            }
                            else
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Online);
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(param._Speedport_RouterPWD))
                            {
                                //user eingabe war richtig quasi.
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Online);
                            }
                            else
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_PWD_Needed);
                            }
                        }
                    }
                    else
                    {
                        // user eingabe war richtig quasi.
                        switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Online);
                    }
                }
                else
                {
                    // Internet ist offlane Http                    
                    
                    if (String.IsNullOrEmpty(param._Speedport_RouterPWD) && !_router.IsFritzbox || String.IsNullOrEmpty(param._Fritzbox_Routerpwd) && _router.IsFritzbox || _router.IsFritzbox && _router.RequiresCredentials)
                    {
                        // Same decision as the online branch, with Offline in place of Online.
                        if (_router.IsFritzbox)
                        {
                            if (_router.RequiresCredentials)
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_PWD_Needed);
                            }
                            else
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Offline);
                            }
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(param._Speedport_RouterPWD))
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Offline);
                            }
                            else
                            {
                                switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_PWD_Needed);
                            }
                        }                            
                    }
                    else
                    {
                        switch2NewSpeedportState(Speedport_State_4_Show_Cards.Speedport_Offline);
                    }
                }
            }
        }

        /// <summary>
        /// Marks the WPA2 card as shown for the current connection; a change of the best
        /// connection's BSSID clears the mark again.
        /// </summary>
        public void SetWlanCardIsShown()
        {
            isWPA2CardShownInThisSessionForThisConnection = true;
        }

        public bool GetWlanCardIsShown()
        {
            return isWPA2CardShownInThisSessionForThisConnection;
        }

        private void VMLPageOM2b_main_OnlineStateChanged(object sender, VMDMainStateEventArgs e)
        {
            string routerSerialNumber = _RouterSerialNumber;
            // Passes null when the new state has no gateway router, which keeps the previously
            // stored router instead of clearing it.
            bool isOK = FindSaveActiveRouterOnBestRoute("OnlineStateChanged", (e._newState.HasGatewayRouter() ? e._newState.bestRtrVMD : null));
            isCurrentConnectionWLAN_WPA2 = checkIsWPA2(e._newState.bestConnVMD);
            isWLANAdapterExists = e._newState.IsOneWlanConnectable ?? false;
            // The shown flag is reset only when both the old and the new state have a best
            // connection and their BSSIDs differ; a connection appearing or disappearing leaves it
            // unchanged.
            if (e._newState.bestConnVMD != null && e._oldState.bestConnVMD != null)
            {
                if (e._newState.bestConnVMD.WLANBSSID != e._oldState.bestConnVMD.WLANBSSID)
                {
                    isWPA2CardShownInThisSessionForThisConnection = false;
                }
            }
            // Example: an old router at DISABLED and a new router at ENABLED set the flag. Any
            // other pair, or a missing router on either side, leaves it as it was.
            if (e._newState.bestRtrVMD != null && e._oldState.bestRtrVMD != null)
            {
                if (e._newState.bestRtrVMD.eEasySupportState == EasySupportStates.ENABLED)
                {
                    if (e._oldState.bestRtrVMD.eEasySupportState == EasySupportStates.DISABLED)
                    {
                        isEasySupportActivatedInCurrentSession = true;
                    }
                }
            }
            // Card selection touches frames and bindings, so it runs through the GUI dispatcher.
            if (null != _router)
            {
                _doOnGuiDispatcher.Invoke(delegate
                {
                    explore_NewCurrent_Cards();
                });
            }
        }

        /// <summary>
        /// Returns true whenever a router is known afterwards, including one stored earlier, not
        /// only when gatewayRouter is new. A null argument never clears _router.
        /// </summary>
        private bool FindSaveActiveRouterOnBestRoute(string label, VMDRouter gatewayRouter)
        {
            bool bSearchedAndNewFound = false;
            if (null != gatewayRouter)
            {
                _router = gatewayRouter;
            }
            if (null != _router)
            {
                _RouterSerialNumber = _router.SerialNumber;
                bSearchedAndNewFound = true;
            }
            // Logs the label, the stored router's model name or "none", and its serial;
            // placeholder {1} is the model and {2} the serial.
            DebugOut("{0}.FindSaveActiveRouterOnBestRoute: New={2} @{1}", label, _router != null ? _router.ModelName : "none", _RouterSerialNumber);
            return bSearchedAndNewFound;
        }

        /// <summary>
        /// This function sets a new new active page and fills the frame freespace
        /// </summary>
        private void SetUpdateCardTo(PageIDApp id, VML_Network_PageManagApp manag, Frame frame, VMDRouter _router)
        {
            // With no frame, the card manager is left untouched, including its current card data.
            if(null != frame)
            {
                // Fill if changend?
                int? oldActivePageID = manag.GetActivePageID(); // Can be null
                // For the Speedport card, the frame is refilled only if SetActivePage succeeds and
                // the card changed. For other cards, SetActivePage's result is ignored and the
                // frame is refilled whenever the card changed.
                if(PageIDApp.Card_Network_Speedport == id)
                {
                    if (manag.SetActivePage((int)id))
                    {
                        // oldActivePageID may be null, which compares unequal to any id, so the
                        // first activation always fills the frame.
                        if (oldActivePageID != (int)id) // Reset Main Network info thing
                        {
                            FillPageFrame(id, frame);
                        }
                    }
                }
                else
                {
                    manag.SetActivePage((int)id);
                    if (oldActivePageID != (int)id)
                    {
                        FillPageFrame(id, frame);
                    }
                }
                // Runs on every call, even when the card did not change, and passes the router
                // parameter, which shadows the field.
                manag.UpdateCurrentCard(id, _router);
            }            
        }


        /// <summary>
        /// Each of the three setters pairs one slot's manager with that slot's frame from the view
        /// model.
        /// </summary>
        private void setLeftCardTo(PageIDApp id)
        {
            SetUpdateCardTo(id, _vml_Network_PageManagAppLeft, vm.frameCardLeft, _router);
        }
        private void setMiddelCardTo(PageIDApp id)
        {
            SetUpdateCardTo(id, _vml_Network_PageManagAppMiddle, vm.frameCardMiddel, _router);
        }
        private void setRightCardTo(PageIDApp id)
        {
            SetUpdateCardTo(id, _vml_Network_PageManagAppRight, vm.frameCardRight, _router);
        }

        private void switch2NewSpeedportState(Speedport_State_4_Show_Cards cds)
        {
            // The WLAN list hyperlink is collapsed for every state and made visible again only in
            // the online case below.
            inetAvailability.ShowWlanList_Hyperlink_Visibility.Value = Visibility.Collapsed;
            switch (cds)
            {
                case Speedport_State_4_Show_Cards.Speedport_Online:
                    {
                        // Online is the only state that sets the middle card. The other states
                        // leave the middle manager as it was and hide its wrapper through the
                        // layout.
                        setLeftCardTo(PageIDApp.Card_Network_Speedport);
                        setMiddelCardTo(PageIDApp.Card_Network_Devices);
                        VMDMain _mainState = _om2bMM.MainState_Snap;
                        isCurrentConnectionWLAN_WPA2 = checkIsWPA2(_mainState == null ? null : _mainState.bestConnVMD);

                        // The notification card is a candidate in three cases: the connection is
                        // WPA2 and its card has not yet been shown for it, the helper reports a
                        // notification for the router, or easy support was switched on during this
                        // session.
                        if ((isCurrentConnectionWLAN_WPA2 && isWPA2CardShownInThisSessionForThisConnection == false) || _VMLOM2SpeedportHelper.isSpeedport_Notification_Available4CardNotification(_router) || isEasySupportActivatedInCurrentSession)
                        {
                            if (_mainState != null)
                            {
                                if (_mainState.bestConnVMD != null)
                                {
                                    // Even as a candidate, the notification card appears only when
                                    // the best connection is not WLAN. A wired connection with a
                                    // router notification shows it, plus the WLAN list hyperlink
                                    // if a WLAN connection is possible; a WLAN connection or a
                                    // missing snapshot gets the WLAN access-point card.
                                    if (_mainState.bestConnVMD.Type != VMConnectionType.WLAN)
                                    {
                                        if (isWLANAdapterExists)
                                        {
                                            inetAvailability.ShowWlanList_Hyperlink_Visibility.Value = Visibility.Visible;
                                        }
                                        setRightCardTo(PageIDApp.Card_Network_Notification);
                                    }
                                    else
                                    {
                                        setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                                    }
                                }
                                else
                                {
                                    setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                                }
                            }
                            else
                            {
                                setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                            }
                            
                        }
                        else
                        {
                            setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                        }
                        
                        // The Speedport card at one third leads switchLayout to three equal star
                        // columns with the middle frame visible.
                        bool isOK = ResizeFrameSize(PageIDApp.Card_Network_Speedport, Framewidth.frame_1_of_3);
                        break;
                    }
                case Speedport_State_4_Show_Cards.Speedport_PWD_Needed:
                    setLeftCardTo(PageIDApp.Card_Network_Speed_Pwd);
                    setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                    // The password card takes two thirds: switchLayout's (2/3, 0/3, 1/3) branch
                    // sets the first column to auto and the second to 2*, and collapses the middle
                    // wrapper.
                    ResizeFrameSize(PageIDApp.Card_Network_Speed_Pwd, Framewidth.frame_2_of_3);
                    break;
                case Speedport_State_4_Show_Cards.Speedport_NoDSLSync:
                    // NoDSLSync and Offline differ only in the right card: the offline help card
                    // instead of the WLAN access-point card.
                    setLeftCardTo(PageIDApp.Card_Network_Speedport_Offline);
                    setRightCardTo(PageIDApp.Card_Network_Speedport_Offline_Help);
                    bool isOK_ = ResizeFrameSize(PageIDApp.Card_Network_Speedport_Offline, Framewidth.frame_2_of_3);
                    break;
                case Speedport_State_4_Show_Cards.Speedport_Offline:
                    setLeftCardTo(PageIDApp.Card_Network_Speedport_Offline);
                    setRightCardTo(PageIDApp.Card_Network_WLAN_AP);
                    bool isOK__ = ResizeFrameSize(PageIDApp.Card_Network_Speedport_Offline, Framewidth.frame_2_of_3);
                    break;
                default:
                    // Unknown states, including Speedport_init, return before
                    // _currentSpeedportState is updated.
                    return;
            }
            _currentSpeedportState = cds;
        }

        /// <summary>
        /// switches the cards layout according to information window width and cards layout width
        /// </summary>
        /// <param name="widthFrame1"></param>
        /// <param name="widthFrame2"></param>
        /// <param name="widthFrame3"></param>
        internal void switchLayout(Framewidth widthFrame1, Framewidth widthFrame2, Framewidth widthFrame3)
        {
            // Nothing changes unless both the middle frame and the card grid exist. Columns are
            // looked up by name in the grid and left alone when not found.
            if(null != vm.frameCardMiddel && null != vm.cardGrid)
            {
                // Each width triple gives the shares of the left, middle and right cards.
                if (widthFrame1 == Framewidth.frame_1_of_3 && widthFrame2 == Framewidth.frame_1_of_3 && widthFrame3 == Framewidth.frame_1_of_3)
                {
                    setframeCardMiddelWrapperVisibility(Visibility.Visible);
                    vm.frameCardMiddel.Visibility = Visibility.Visible;

                    GridLength column1Width = new GridLength(1, GridUnitType.Star);
                    ColumnDefinition firstColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("firstColumnDefinition");
                    if (firstColumnDefinition != null)
                    {
                        firstColumnDefinition.Width = column1Width;
                    }


                    GridLength column2Width = new GridLength(1, GridUnitType.Star);
                    ColumnDefinition secColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("secColumnDefinition");
                    if (firstColumnDefinition != null)
                    {
                        secColumnDefinition.Width = column2Width;
                    }
                }
                else if (widthFrame1 == Framewidth.frame_2_of_3 && widthFrame2 == Framewidth.frame_1_of_3 && widthFrame3 == Framewidth.frame_0_of_3)
                {
                    // This branch and the next give the same columns, auto then 2*, and both end
                    // with the middle wrapper collapsed; the next one sets it visible first.
                    setframeCardMiddelWrapperVisibility(Visibility.Collapsed);

                    GridLength column1Width = new GridLength(1, GridUnitType.Auto);
                    ColumnDefinition firstColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("firstColumnDefinition");
                    if (firstColumnDefinition != null)
                    {
                        firstColumnDefinition.Width = column1Width;
                    }

                    GridLength column2Width = new GridLength(2, GridUnitType.Star);
                    ColumnDefinition secColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("secColumnDefinition");
                    if (secColumnDefinition != null)
                    {
                        secColumnDefinition.Width = column2Width;
                    }

                    setframeCardMiddelWrapperVisibility(Visibility.Collapsed);
                }
                else if (widthFrame1 == Framewidth.frame_2_of_3 && widthFrame2 == Framewidth.frame_0_of_3 && widthFrame3 == Framewidth.frame_1_of_3)
                {
                    setframeCardMiddelWrapperVisibility(Visibility.Visible);

                    GridLength column1Width = new GridLength(1, GridUnitType.Auto);
                    ColumnDefinition firstColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("firstColumnDefinition");
                    if (firstColumnDefinition != null)
                    {
                        firstColumnDefinition.Width = column1Width;
                    }

                    GridLength column2Width = new GridLength(2, GridUnitType.Star);
                    ColumnDefinition secColumnDefinition = (ColumnDefinition)vm.cardGrid.FindName("secColumnDefinition");
                    if (secColumnDefinition != null)
                    {
                        secColumnDefinition.Width = column2Width;
                    }

                    setframeCardMiddelWrapperVisibility(Visibility.Collapsed);
                }
                else
                {
                    // Any other triple only makes the middle wrapper and frame visible and leaves
                    // the column widths as they were.
                    setframeCardMiddelWrapperVisibility(Visibility.Visible);
                    vm.frameCardMiddel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// A missing wrapper is skipped without error.
        /// </summary>
        private void setframeCardMiddelWrapperVisibility(Visibility visibility)
        {
            if (null != vm.frameCardMiddelWrapper)
            {
                vm.frameCardMiddelWrapper.Visibility = visibility;
            }
        }

        /// <summary>
        /// Each card gives a resize hint to the main pages layout to check if it sets an space for commandbar and the minimum width
        /// of the information window resulting in different switches into tabs for mobile views or into 3 cards side by side for the
        /// desktop layout
        /// </summary>
        /// <param name="pageCardID"></param>
        /// <param name="newWidth"></param>
        public bool ResizeFrameSize(PageIDApp pageCardID, Framewidth newWidth)
        {
            // Always false; callers rely only on the layout side effect.
            const bool resizePage = false;//not needed yet.

            // Only the Speedport, Speedport offline and password cards change the layout; any
            // other card ID returns without touching it.
            if (pageCardID == PageIDApp.Card_Network_Speedport)
            {
                switchLayout(newWidth, Framewidth.frame_1_of_3, Framewidth.frame_1_of_3);
            }
            else if (pageCardID == PageIDApp.Card_Network_Speedport_Offline)
            {
                // The offline and password cards both pass a middle share of zero, so at two
                // thirds they land in switchLayout's collapsed-middle branch.
                switchLayout(newWidth, Framewidth.frame_0_of_3, Framewidth.frame_1_of_3);
            }
            else if (pageCardID == PageIDApp.Card_Network_Speed_Pwd)
            {
                switchLayout(newWidth, Framewidth.frame_0_of_3, Framewidth.frame_1_of_3);
            }
            return resizePage;
        }

        #endregion

        #region private membervariables

        /// <summary>
        /// Guards creation and disposal of the retry timer across OnShowPage, OnKillActive and the
        /// timer callback.
        /// </summary>
        private readonly System.Object reentranceTimerLock = new System.Object();

        #endregion

        #region PrivateMethods

        private bool CleanUp()
        {
            // Calls Cleanup(false) on all three managers even after a failure and returns false if
            // any of them failed; OnCleanupPage ignores the result.
            bool RetVal = true;
            if (!_vml_Network_PageManagAppLeft.Cleanup(false))
            {
                RetVal = false;
            }
            if (!_vml_Network_PageManagAppMiddle.Cleanup(false))
            {
                RetVal = false;
            }
            if (!_vml_Network_PageManagAppRight.Cleanup(false))
            {
                RetVal = false;
            }
            return RetVal;
        }

        private bool IsHttpInetAvailable()
        {
            bool? IsHttpInetAvailable = null;
            VMDMain _mainState = _om2bMM.MainState_Snap;
            if (_mainState != null)
            {
                IsHttpInetAvailable = _mainState.INetAvailable;
            }
            // A missing snapshot and an unknown availability both count as no HTTP internet, which
            // steers card selection to the offline states.
            return IsHttpInetAvailable ?? false;
        }

        private bool checkIsWPA2(VMDConnection bestConnVMD)
        {
            bool retVal = false;
            // True only for a non-null WLAN connection with WPA2 encryption. As a side effect it
            // sets isCurrentConnectionWLAN_WPA2 to true but never to false, so callers assign the
            // return value themselves.
            if ((null != bestConnVMD) && bestConnVMD.IsWlan && bestConnVMD.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2)
            {
                isCurrentConnectionWLAN_WPA2 = true;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Set by SetWlanCardIsShown and cleared on a BSSID change; while it is false, a WPA2
        /// connection makes the notification card a candidate.
        /// </summary>
        bool isWPA2CardShownInThisSessionForThisConnection = false;
        #endregion
    }
}
