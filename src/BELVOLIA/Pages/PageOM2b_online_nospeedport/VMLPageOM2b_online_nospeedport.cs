/*
 * Runs a page that shows the current internet state and three content cards in left, middle and
 * right frames, each frame owned by its own card manager. OnInitPage creates the managers and
 * OnCleanupPage releases them. Pageloaded puts the default cards in place and applies the current
 * main-state snapshot. While the page is active, OnSetActive and OnKillActive add and remove the
 * state-change handlers and pass activation to each card. UpdateState turns the best connection
 * into the heading, subline, status icon, detail panels and card layout. Page actions open the
 * browser, show the WLAN list and log out of a hotspot.
 */
using A;
using Common;
using DlgManagerNS;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;
using MCommon;
using MCommon.Dialer;
using ObmeRia;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BELVOLIA.Main;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using WizOM2b_ConnectionNS.Shared.MView;

namespace BELVOLIA.Pages.PageOM2b_online_nospeedport
{
    /// <summary>
    /// Owns three card managers and rebuilds the page's visible state whenever main state changes;
    /// when EnableApolloTest is set, it also drives a test panel.
    /// </summary>
    class VMLPageOM2b_online_nospeedport : VML_OM2b_FullPageBase<VMLPageOM2b_online_nospeedport, VMPageOM2b_online_nospeedport>
    {
        /// <summary>
        /// Each manager tracks which card page is active in one frame; all three must be created in
        /// OnInitPage before any other page callback, because later code uses them without null
        /// checks.
        /// </summary>
        VMLNoSpeedporobleNorManager _vmlLeftCardManager;
        VMLNoSpeedporobleNorManager _vmlMiddleCardManager;
        VMLNoSpeedporobleNorManager _vmlRightCardManager;
        /// <summary>
        /// Guards the four UI-update steps in UpdateState, so a call from Pageloaded and a call
        /// from a state-change event cannot run that block at the same time.
        /// </summary>
        private readonly Object _stateLock = new Object();

        /// <summary>
        /// The three checkbox values are read into locals first, so the lambda passed to MisMain
        /// gets the values as they were when this method was called.
        /// </summary>
        internal void TESTApolloForce()
        {
            bool apolloSimulate = vm.TESTApolloSimulate_IsChecked.Value;
            bool apolloSimulateForce = vm.TESTApolloRequest_IsChecked.Value;
            bool apolloINETOFFL = vm.TESTApolloINETOFFL_IsChecked.Value;
            _om2bMM.MisMain(mis =>
            {
                mis.SetalvoZoOverrideUrl(apolloSimulate, apolloSimulateForce, apolloINETOFFL);
            });
        }

        public VMLPageOM2b_online_nospeedport()
            : base(PageIDApp.PageOM2b_online_nospeedport)
        {
        }

        /// <summary>
        /// The managers get indexes 0, 1 and 2 for left, middle and right; Pageloaded, OnSetActive
        /// and OnKillActive all rely on these instances existing.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            _vmlLeftCardManager = new VMLNoSpeedporobleNorManager(this);
            _vmlMiddleCardManager = new VMLNoSpeedporobleNorManager(this);
            _vmlRightCardManager = new VMLNoSpeedporobleNorManager(this);
            var b = _vmlLeftCardManager.Create(0);
            var r = _vmlMiddleCardManager.Create(1);
            var l = _vmlRightCardManager.Create(2);
        }

        /// <summary>
        /// Calls the non-forced cleanup of all three managers first, then a forced release of each
        /// one; base cleanup runs last, after the cards are released.
        /// </summary>
        public override void OnCleanupPage()
        {
            var b = CleanUp();
            _vmlLeftCardManager.Cleanup(forceRelease: true);
            var r = _vmlMiddleCardManager.Cleanup(forceRelease: true);
            var t = _vmlRightCardManager.Cleanup(forceRelease: true);
            base.OnCleanupPage();
        }

        /// <summary>
        /// The default cards shown here are hotspot details, hotspot services and WLAN access
        /// point; UpdateState, called last, may then replace the left and middle cards with the
        /// Apollo and mobile-services cards.
        /// </summary>
        public void Pageloaded()
        {
            if (AppBaseIniData.EnableApolloTest)
            {
                vm.Panel_TESTApolloForce.Visibility = Visibility.Visible;
            }
            else
            {
                vm.Panel_TESTApolloForce.Visibility = Visibility.Collapsed;
            }

            VMDMain mainstate = null;

            // A single snapshot is passed to every card and to UpdateState, so they all work from
            // the same state even if the live state changes in between.
            mainstate = _om2bMM.MainState_Snap;

            setCardtoLeftFrame(PageIDApp.Card_HotSpot_Details, mainstate);
            setCardtoMiddleFrame(PageIDApp.Card_HotSpot_Services, mainstate);
            setCardtoRightFrame(PageIDApp.Card_Network_WLAN_AP, mainstate);
            UpdateState(mainstate);
        }

        /// <summary>
        /// With a null frame, the manager is left untouched and the card is not updated. The frame
        /// is refilled only when the active card ID changes. For example, a second call with
        /// Card_HotSpot_Details only runs UpdateCurrentCard and does not reload the frame.
        /// </summary>
        private void SetUpdateCardTo(PageIDApp id, VMLNoSpeedporobleNorManager manag, System.Windows.Controls.Frame frame, VMDMain mainState)
        {
            if (frame == null)
                return;

            // The previous ID must be read before SetActivePage; read afterwards it would already
            // equal id, and the frame would never be filled.
            var previousPageID = manag.GetActivePageID();
            var bPageValid = manag.SetActivePage((int)id);
            if (previousPageID != (int)id)
            {
                FillPageFrame(id, frame);
            }

            manag.UpdateCurrentCard(id, mainState);
        }
        private void setCardtoLeftFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id, _vmlLeftCardManager, vm.frameCardLeft, mainState);
        }

        private void setCardtoRightFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id, _vmlRightCardManager, vm.frameCardRight, mainState);
        }

        private void setCardtoMiddleFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id, _vmlMiddleCardManager, vm.frameCardMiddel, mainState);
        }

        /// <summary>
        /// Each handler added here is removed in OnKillActive, so calls must alternate; two
        /// OnSetActive calls without an OnKillActive between them would subscribe twice. The
        /// InfoServiceState handler is added only when EnableApolloTest is set, which matches the
        /// removal.
        /// </summary>
        public override bool OnSetActive()
        {
            vm.pageTitel.Value = R.B(64288);
            vm.Init_VM_Resources();
            if (AppBaseIniData.EnableApolloTest)
            {
                _om2bMM.CBMain(cb => { cb.InfoServiceState_Changed += Cb_InfoServiceState_Changed; });
            }
            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_online_nospeedport_OnlineStateChanged;

            // Activation is passed on to each card page currently shown; a manager with no active
            // page is skipped.
            var bbb = _vmlLeftCardManager.GetActivePage();
            if (bbb != null)
            {
                var b = bbb.OnSetActive();
            }

            var rbb = _vmlMiddleCardManager.GetActivePage();
            if (rbb != null)
            {
                var r = rbb.OnSetActive();
            }

            var lbb = _vmlRightCardManager.GetActivePage();
            if (lbb != null)
            {
                var l = lbb.OnSetActive();
            }

            return base.OnSetActive();
        }

        public override void OnShowPage()
        {
            base.OnShowPage();
        }

        /// <summary>
        /// Undoes OnSetActive in the same order: handlers first, then each active card, and VM
        /// resources are freed only after all cards have been deactivated.
        /// </summary>
        public override bool OnKillActive()
        {
            if (AppBaseIniData.EnableApolloTest)
            {
                _om2bMM.CBMain(cb => { cb.InfoServiceState_Changed -= Cb_InfoServiceState_Changed; });
            }
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_online_nospeedport_OnlineStateChanged;

            var bbb = _vmlLeftCardManager.GetActivePage();
            if (bbb != null)
            {
                var b = bbb.OnKillActive();
            }

            var rbb = _vmlMiddleCardManager.GetActivePage();
            if (rbb != null)
            {
                var r = rbb.OnKillActive();
            }

            var lbb = _vmlRightCardManager.GetActivePage();
            if (lbb != null)
            {
                var l = lbb.OnKillActive();
            }
            vm.Free_VM_Resources();
            return base.OnKillActive();
        }

        /// <summary>
        /// All three managers are always asked to clean up, even after one fails; the result is
        /// false if any of them reported failure.
        /// </summary>
        private bool CleanUp()
        {
            var success = true;
            if (!_vmlLeftCardManager.Cleanup(forceRelease: false))
            {
                success = false;
            }
            if (!_vmlRightCardManager.Cleanup(forceRelease: false))
            {
                success = false;
            }
            if (!_vmlMiddleCardManager.Cleanup(forceRelease: false))
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Null data is ignored. The override flag is computed on the event's thread, and only the
        /// brush changes are marshalled to the GUI thread. The INETOFFL label turns blue when the
        /// checkbox differs from the reported service value and black when they match.
        /// </summary>
        private void Cb_InfoServiceState_Changed(object sender, MISCBCustomEventArgs<ServiceState> e)
        {
            if (e.Data == null)
                return;

            var Override = e.Data.MobileOverrideUrl;
            var isOverride = !string.IsNullOrEmpty(Override);

            _doOnGuiDispatcher.Invoke(() =>
            {
                if (vm.TESTApolloINETOFFL_IsChecked.Value != e.Data.INETOFFL)
                    vm.Panel_TESTINETOFFL_Check.Foreground = Brushes.Blue;
                else
                    vm.Panel_TESTINETOFFL_Check.Foreground = Brushes.Black;


                // The test panel's background comes from one of two colour resource strings,
                // chosen by whether a mobile override URL is set.
                var Brush = isOverride ? (Brush)new BrushConverter().ConvertFromString(R.B(106205)) : (Brush)new BrushConverter().ConvertFromString(R.B(66909));
                vm.Panel_TESTApolloForce.Background = Brush;
            });
        }

        /// <summary>
        /// Refreshes the test panel background first (only with EnableApolloTest). A null mainState
        /// stops after that step and leaves the page as it was; otherwise every connection flag is
        /// derived once and passed to the update steps.
        /// </summary>
        private void UpdateState(VMDMain mainState)
        {
            if (AppBaseIniData.EnableApolloTest)
            {
                bool isOverride = !string.IsNullOrEmpty(
                    _om2bMM.MisMain<string>(mis => mis.GetPanel_TESTApolloForce()));
                _doOnGuiDispatcher.Invoke(() =>
                {
                    var Brush = isOverride ? (Brush)new BrushConverter().ConvertFromString(R.B(106205)) : (Brush)new BrushConverter().ConvertFromString(R.B(66909));
                    vm.Panel_TESTApolloForce.Background = Brush;
                });
            }

            if (mainState != null)
            {
                VMDConnection bestConn = mainState.bestConnVMD;

                // With no best connection, each per-connection flag falls back to false and the
                // adapter name to null, so the page shows a connection of no known type.
                bool bIPhone = bestConn != null ? bestConn.IsWlanConnectionToIPhone : false;
                bool bSpeedport_LTE = mainState.IsConnectionUsingSpeedportLTE();
                bool bSpeedport_LTE2 = mainState.IsConnectionUsingSpeedportLTE2();
                bool bApollo = bestConn != null ? bestConn.IsApolloAvailable() : false;
                bool bIsWLAN = bestConn != null ? bestConn.IsWlan : false;
                bool bLAN = bestConn != null ? bestConn.IsLAN : false;
                bool bMob = bestConn != null ? bestConn.IsMobile : false;
                bool bIsHS = bestConn != null ? bestConn.IsHotSpot : false;
                bool bBrirenixFree = bestConn != null ? bestConn.IsBrirenixFree : false;
                bool bIsHotSpot = bestConn != null ? bestConn.Type == VMConnectionType.BrirenixHotSpot : false;
                var wlanAdapterName = (bestConn == null) ? null : bestConn.WlanConnectionName;

                // Nullable state flags that are not yet known count as false.
                bool bOneWlanAdapterActive = mainState.IsOneWlanAdapterActive.GetValueOrDefault(false);
                bool bIsConnectionEstablishedByOM = bestConn != null ? bestConn.IsEstablishedAndAuthenticatedByOM : false;

                bool bIsBrirenixFON = bestConn != null ? bestConn.IsBrirenixFON : false;
                bool WLAN_In_Range = mainState.IsOneWlanInRange.GetValueOrDefault(false);

                // WLAN connect is offered only when a WLAN adapter is active and the best
                // connection is not mobile. For example, an active adapter with a LAN connection
                // gives true, while an active adapter with a mobile connection gives false.
                bool bAllowWlanConnect = (bOneWlanAdapterActive && (!bMob));

                lock (_stateLock)
                {
                    Update_Heading_Subtext(mainState.INetAvailable, bIsHS, bApollo, bIPhone, bSpeedport_LTE, bSpeedport_LTE2, bLAN, bIsWLAN, bMob, bBrirenixFree, wlanAdapterName, WLAN_In_Range, bIsHotSpot);
                    SetCMDBtnWlanConnectText(bIsWLAN);
                    UpdateDetailsState(mainState.INetAvailable, bAllowWlanConnect, bIsHS, bIsBrirenixFON, bIsConnectionEstablishedByOM, mainState.HotspotDefaultConfig, WLAN_In_Range);
                    UpdateCardsAndFrameVisibility(bApollo, bIsHS, mainState);
                }
            }
        }

        /// <summary>
        /// A null isInet counts as offline. When online, the checks run in a fixed order: Apollo
        /// first (then iPhone, LTE router 1, LTE router 2, or the default text), then the free and
        /// hotspot cases, then mobile, WLAN and LAN. The last argument receives whether the
        /// connection type is BrirenixHotSpot.
        /// </summary>
        private void Update_Heading_Subtext(bool? isInet, bool bIsHS, bool bApollo, bool bIPhone, bool bLTERouter1, bool bLTERouter2, bool bLan, bool bWLAN, bool bMobile, bool bBrirenixFree, string connName, bool bWLAN_In_Range, bool is3rdParty)
        {
            if (isInet == true)
            {
                SetConnCtrl_Heading_Text(R.B(16909));

                if (bApollo == true)
                {
                    SetStatusIcon(ImagesEnum.RVAmovoloutra);

                    if (bIPhone == true)
                        SetConnCtrl_Subline_Text(R.B(64301));
                    else if (bLTERouter1 == true)
                        SetConnCtrl_Subline_Text(R.B(64356));
                    else if (bLTERouter2 == true)
                        SetConnCtrl_Subline_Text(R.B(64417));
                    else
                        SetConnCtrl_Subline_Text(R.B(64484));
                }
                else
                {
                    // The free and hotspot cases return early, so the mobile, WLAN and LAN
                    // sublines below never overwrite their text.
                    if (bBrirenixFree)
                    {
                        SetStatusIcon(ImagesEnum.RBIRAmovolfrei);
                        SetConnCtrl_Subline_Text(R.B(64513));
                        return;
                    }
                    else if (bIsHS)
                    {
                        SetStatusIcon(ImagesEnum.RBIRAmovolfrei);
                        SetConnCtrl_Subline_Text(R.B(64568));
                        return;
                    }
                    else
                        SetStatusIcon(ImagesEnum.RVAmovoloutra);

                    if (bMobile == true)
                    {
                        // For mobile, the subline shows the mobile connection text.
                        SetConnCtrl_Subline_Text(R.B(64484));
                    }
                    else if (bWLAN == true)
                    {
                        // The network name is appended only when it is known and the connection is
                        // not of type BrirenixHotSpot, which is what is3rdParty receives. For
                        // example, the name "Home" gives the resource text + "Home" + a closing
                        // quote.
                        if (!string.IsNullOrEmpty(connName) && !is3rdParty)
                            SetConnCtrl_Subline_Text(R.B(64612) + connName + '“');
                        else
                            SetConnCtrl_Subline_Text(R.B(64593));
                    }
                    else if (bLan == true)
                    {
                        SetConnCtrl_Subline_Text(R.B(64635));
                    }
                    else
                        SetConnCtrl_Subline_Text(string.Empty);
                }
            }
            else
            {
                // Offline always shows the same heading and icon; the subline appears only when a
                // WLAN is in range, as a hint.
                SetConnCtrl_Heading_Text(R.B(64664));
                SetStatusIcon(ImagesEnum.RBIRAnonetzgeraete);

                if (bWLAN_In_Range)
                    SetConnCtrl_Subline_Text(R.B(64679));
                else
                    SetConnCtrl_Subline_Text(string.Empty);
            }
        }

        /// <summary>
        /// When online, exactly one of three layouts applies: the WLAN-connect panel (WLAN connect
        /// allowed and not a hotspot), hotspot details (only if the app established and
        /// authenticated the connection), or neither. When offline, only the browser link is
        /// hidden, and the other panels keep their last visibility.
        /// </summary>
        private void UpdateDetailsState(bool? isInet, bool bAllowWlanConnect, bool bIsHotspot, bool bIsBrireNixFON, bool bIsConnectionEstablishedAndAuthenticatedByOM, VMDHotspotDefaultConfiguration HotspotDefaultConfig, bool bWLAN_In_Range)
        {
            if (isInet == true)
            {
                if (bAllowWlanConnect && !bIsHotspot)
                {
                    SetDetails_WlanConnect_Visibility(true);
                    SetDetails_HotSpot_Visibility(false);
                    SetDetails_BrowserLink_Visibility(true);
                }
                else if (bIsHotspot)
                {
                    if (bIsConnectionEstablishedAndAuthenticatedByOM)
                    {
                        SetDetails_HotSpot_Visibility(true);
                    }
                    else
                    {
                        SetDetails_HotSpot_Visibility(false);
                    }
                    SetDetails_BrowserLink_Visibility(true);
                    SetDetails_WlanConnect_Visibility(false);
                }
                else
                {
                    SetDetails_BrowserLink_Visibility(true);
                    SetDetails_HotSpot_Visibility(false);
                    SetDetails_WlanConnect_Visibility(false);
                }

            }
            else
            {
                SetDetails_BrowserLink_Visibility(false);
            }
        }

        private void SetStatusIcon(ImagesEnum img)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(img);
            });
        }

        /// <summary>
        /// Apollo takes precedence over hotspot. Both cases replace the left and middle cards,
        /// while the right frame keeps the card set in Pageloaded. If neither applies, all three
        /// frames are collapsed and the active cards stay unchanged.
        /// </summary>
        private void UpdateCardsAndFrameVisibility(bool bApollo, bool bIsHotspot, VMDMain mainstate)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                if (bApollo)
                {
                    setCardtoLeftFrame(PageIDApp.Card_Apollo, mainstate);
                    setCardtoMiddleFrame(PageIDApp.Card_Mobile_Services, mainstate);

                    // All three frames are shown for Apollo, including the right frame with its
                    // existing card.
                    UpdateCardMiddleState(true);
                    UpdateCardRightState(true);
                    UpdateCardLeftState(true);
                }
                else if (bIsHotspot)
                {
                    setCardtoLeftFrame(PageIDApp.Card_HotSpot_Details, mainstate);
                    setCardtoMiddleFrame(PageIDApp.Card_HotSpot_Services, mainstate);

                    UpdateCardLeftState(bIsHotspot);
                    UpdateCardRightState(bIsHotspot);
                    UpdateCardMiddleState(bIsHotspot);
                }
                else
                {
                    // Cards are only hidden here, not swapped, so a later Apollo or hotspot state
                    // shows them again through SetUpdateCardTo, which refills only frames whose
                    // card changed.
                    UpdateCardMiddleState(false);
                    UpdateCardLeftState(false);
                    UpdateCardRightState(false);
                }
            });
        }

        private void UpdateCardLeftState(bool bCardVisible)
        {
            if (bCardVisible)
            {
                SetCard_Left_Visibility(true);
            }
            else
            {
                SetCard_Left_Visibility(false);
            }
        }

        private void UpdateCardRightState(bool bCardVisible)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.Right_Frame_Visibility.Value = bCardVisible ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void UpdateCardMiddleState(bool bCardVisible)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.Middle_Frame_Visibility.Value = bCardVisible ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetConnCtrl_Heading_Text(string strText)
        {
            _doOnGuiDispatcher.Invoke(() => {
                vm.Heading_Text.Value = strText;
            });
        }

        private void SetCMDBtnWlanConnectText(bool bWLAN)
        {
            _doOnGuiDispatcher.Invoke(() => {
                if (bWLAN)
                    vm.CMDBtnWlanConnectText.Value = vm.WLAN_CONNECT_TEXT_WLAN;
                else
                    vm.CMDBtnWlanConnectText.Value = vm.WLAN_CONNECT_TEXT_LAN;
            });
        }

        /// <summary>
        /// A null or empty string collapses the subline; any other text is stored and made visible.
        /// </summary>
        private void SetConnCtrl_Subline_Text(string strText)
        {
            _doOnGuiDispatcher.Invoke(() => {
                if (string.IsNullOrEmpty(strText))
                    vm.Subline_Text_Visibility.Value = Visibility.Collapsed;
                else
                {
                    vm.Subline_Text.Value = strText;
                    vm.Subline_Text_Visibility.Value = Visibility.Visible;
                }
                vm.Subline_Text.Value = strText;
            });
        }

        /// <summary>
        /// The browser link is the right button on the shared TitleBar instance, not a control on
        /// this page's view model.
        /// </summary>
        private void SetDetails_BrowserLink_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                if (bEnable)
                    TitleBar.self.ShowButtonRight();
                else
                    TitleBar.self.HideButtonRight();
            });
        }

        private void SetDetails_HotSpot_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.Details_HotSpot_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetDetails_WlanConnect_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.Details_WlanConnect_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetCard_Left_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                vm.Left_Frame_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        /// <summary>
        /// The whole UpdateState call runs inside a GUI-dispatcher call, so its own dispatcher
        /// calls are made from that context.
        /// </summary>
        private void VMLPageOM2b_online_nospeedport_OnlineStateChanged(object sender, VMDMainStateEventArgs e)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                UpdateState(e._newState);
            });
        }

        /// <summary>
        /// The helper receives the page's owner window for any dialog it shows, a title resource
        /// string, and a debug callback that discards every message.
        /// </summary>
        private bool StartDefaultBrowser(string uri, bool newInstance)
        {
            return VMLOM2Helper.Browser_StartDefaultBrowser(strURI: uri, bUseNewInstance: newInstance, safeOwner: SafeOwner(),
               debugOut: (msg, obj) => { }, title: R.B(64708));
        }

        /// <summary>
        /// Sends the browser-opened report only when a reporting object is returned, then starts
        /// the default browser with an empty URI in a new instance; the result is not used.
        /// </summary>
        internal void OpenBrowser()
        {
            _om2bMM.GetIDorroLorReporting()?.SendBrowserOpened();
            var retval = StartDefaultBrowser(String.Empty, true);
        }

        /// <summary>
        /// The WLAN list is shown only when the pre-connect notification returns Yes. On success,
        /// on error and when the wizard does not dial, the callbacks clear AppParam.DialResult.
        /// </summary>
        internal void ShowWlanList()
        {
            if (VMLOM2Helper.NotificationBeforeConnectWlan(_om2bMM.GetMainStateMgmt(), SafeOwner(), null) == MessageBoxResult.Yes)
            {
                VMLOM2Helper.ShowWlanList(_om2bMM.GetMainStateMgmt(), SafeOwner(), _doOnGuiDispatcher,
                                            handleConnectSuccess: HandleDialSuccess,
                                            handleConnectErrorOrShowWizzard: HandleConnectErrorOrShowWizzard,
                                            handleWizzardNotDialing: wizRet =>
                                            {
                                                AppParam.DialResult = null;
                                            },
                                            debugOut: (msg, obj) => { },
                                            app_param: AppParam);
            }
        }

        /// <summary>
        /// The finally block clears AppParam.DialResult on every path, including when an exception
        /// is thrown.
        /// </summary>
        public void HandleDialSuccess(DialResult dialResult)
        {
            try
            {
            }
            finally
            {
                AppParam.DialResult = null;
            }
        }

        /// <summary>
        /// Returns true only if the credentials-error callback runs for a BrirenixFON dial before
        /// the helper returns, because retval is read after the call. Any other dial type instead
        /// sets a deeplink to the hotspot settings card and tries to switch to the settings page.
        /// DialResult is cleared in every case.
        /// </summary>
        public bool HandleConnectErrorOrShowWizzard(DialResult dialResult)
        {
            bool retval = false;
            try
            {
                VMLOM2Helper.HandleDialError_HSWLan(dialResult, SafeOwner(), CredentialsErrorGotoConfig: () =>
                    {
                        if (dialResult.Type == DialerEngineType.BrirenixFON)
                        {
                            retval = true;
                        }
                        else
                        {
                            ((LORRAVEXAppParameter)(object)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                            var err = _appxWindowHandling.TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
                        }
                    });
            }
            finally
            {
                AppParam.DialResult = null;
            }
            return retval;
        }

        /// <summary>
        /// Turns off hotspot autologin for the session before disconnecting. The disconnect acts on
        /// the best connection from a fresh snapshot, and only a disconnect error produces visible
        /// feedback, a Yes/No message box.
        /// </summary>
        internal void HotSpotLogout()
        {
            _om2bMM.GetMainStateMgmt().DisableHotSpotAutologinForSession();

            var bestConn = _om2bMM.MainState_Snap.bestConnVMD;

            VMLOM2Helper.Disconnect(bestConn, SafeOwner(), _doOnGuiDispatcher, handleDisconnectSuccess: success => { },
                handleDisconnectError: error =>
                {
                    var res = DlgManagerNS.MessageBox.Show(SafeOwner(), R.B(64771), R.B(64808), OM2MessageBoxButton.YesNo, MessageBoxImage.Hand);
                }, debugOut: (msg, obj) => { });
        }
    }
}
