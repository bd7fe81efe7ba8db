/*
 * Drives the no-speedport page: it turns each main-state snapshot into three card frames, a
 * heading with an icon and subline, and one details panel, and it carries out the page's connect
 * commands. State comes in from OnLoaded, from MainStateChanged events after OnSetActive
 * subscribes to them, and after a network adapter has been enabled. UpdateState derives a set of
 * flags under _stateLock and hands them to UpdateCardsAndFrameVisibility, UpdateConnCtrlState and
 * UpdateDetailsState, in that order. Hotspot, Brirenix Free, WLAN list and captive-portal commands
 * run through TryProcessDialingAction, so only one dial runs at a time. While the adapter-enable
 * worker runs, normal updates are skipped and only signal the worker.
 */
#define DEBUG_OUT

using System;
using System.Linq;
using ObmeRia;
using ObmeRia.MView;

namespace BELVOLIA.Pages.PageOM2b_nospeedport
{
    using System.ComponentModel;
    using System.Windows;

    using Fendavel.MInfraIS2;
    using Fendavel.MSystemHlp;    

    using MCommon;
    using MCommon.Dialer;
    using MCommon.NMNetwAdaptAdminHelper;

    using DlgMisc;

    using ObmeRia.Model;
    using ObmeRia.MView.Helper;
    using ObmeRia.View.Helper;

    using BELVOLIA.Shared.MView;
    using BELVOLIA.Shared.View.Helper;
    using BELVOLIA.Main;

    using WizOM2b_ConnectionNS.Shared.MView;    
    

    enum CMDParam     { idle, use_mobile, use_hws, use_hotspot, open_hotspot_settings }
    enum CMDParamTariff { start_tariffselection, start_tariffmodify } 

    /// <summary>
    /// Page model built on the generic full-page base, with itself and its view-model type as type
    /// arguments. vm, _om2bMM, _param, AppParam, SafeOwner, DebugOut and _doOnGuiDispatcher are
    /// used here but declared in no member of this class, so they come from that base. Nearly all
    /// view-model writes are wrapped in _doOnGuiDispatcher so they reach the UI through that
    /// dispatcher, whichever thread ran the update.
    /// </summary>
    class VMLPageOM2b_nospeedport : VML_OM2b_FullPageBase<VMLPageOM2b_nospeedport, VMPageOM2b_nospeedport>
    {
        /// <summary>
        /// Looked up once from the redirect table when the object is built. CMDOpen_Mobile_Options
        /// opens this URL for every mobile option value.
        /// </summary>
        string ApolloSpeedOnURL_inWalletGarden = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.PNoSpeedPort_WG_MobilePassBrirenix];
        /// <summary>
        /// Terms page address, opened by ShowHotspotAGB through the hotspot-connect browser helper.
        /// </summary>
        string HotpostAGBURL_inWalletGarden    = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.PNoSpeedPort_WG_HotpostAGBURL];
        /// <summary>
        /// Start page that Connect2BrirenixFree hands to the Brirenix Free browser helper after
        /// connecting.
        /// </summary>
        string BrirenixFreeURL_inWalletGarden   = BELVOLIA.Shared.URIRedir.Table[BELVOLIA.Shared.URIRedir.URIRedirect.BrirenixFreeURL_inWalletGarden];
        /// <summary>
        /// Guards the state update in UpdateState and every write of the two volatile flags, so a
        /// state update and the start or end of adapter activation never overlap.
        /// </summary>
        object _stateLock = new object();
        /// <summary>
        /// Starts unsignalled. The adapter worker waits on it, and UpdateState sets it when the
        /// reported disabled WLAN adapter changes during activation. Being auto-reset, one Set
        /// releases one wait.
        /// </summary>
        System.Threading.AutoResetEvent _autresEventProgressDone = new System.Threading.AutoResetEvent(false);

        /// <summary>
        /// Recorded by each full UpdateState run and passed to both update methods.
        /// </summary>
        bool _isAirplaneMode;
        /// <summary>
        /// Disabled WLAN adapter from the last full state update, or null when none is reported.
        /// CMDActivateNetwAdapter refuses to start without it, and the worker passes its string
        /// form to the enable call.
        /// </summary>
        Guid? _disabledAdapterGuid;
        /// <summary>
        /// Written by the worker thread and read on the calling side once RunWorkerThread has
        /// returned. Success makes the page refresh, and any other value is shown to the user.
        /// </summary>
        MCommon.NMNetwAdaptAdminHelper.NMNetwAdaptAdmin_ReturnValues _retActivateNetwAdapter;        
        /// <summary>
        /// True only while DlgProgress_ActivateNetwAdapter_WorkerThread runs. UpdateState then
        /// skips its normal work and only checks whether to release the worker's wait.
        /// </summary>
        volatile bool _isActivateAdapterActive;
        /// <summary>
        /// Re-entry guard for TryProcessDialingAction: while it is true, further dial actions
        /// return without running.
        /// </summary>
        volatile bool _isActivateDialing;

        /// <summary>
        /// One manager per frame, created in OnInitPage with indices 0, 1 and 2. Each tracks its
        /// active card page and which card ID is shown.
        /// </summary>
        VMLNoSpeedporobleNorManager _vmlLeftCardManager;
        VMLNoSpeedporobleNorManager _vmlMiddleCardManager;
        VMLNoSpeedporobleNorManager _vmlRightCardManager;

        /// <summary>
        /// Registers the page under its own PageIDApp value with the base.
        /// </summary>
        public VMLPageOM2b_nospeedport() : base(PageIDApp.PageOM2b_nospeedport){}

        /// <summary>
        /// Test hook: reads the three test checkboxes and passes their values, in this order, to
        /// SetalvoZoOverrideUrl on the MIS side. Cb_InfoServiceState_Changed and UpdateState later
        /// recolour the test panel from what the service reports back.
        /// </summary>
        internal void TESTApolloForce()
        {
            // The .Value reads assume the checkbox properties hold values. A null nullable bool
            // here would throw.
            var               ApolloSimulate = vm.TESTApolloSimulate_IsChecked.Value;
            var          ApolloSimulateForce = vm.TESTApolloRequest_IsChecked.Value;
            var                   ApolloINETOFFL = vm.TESTApolloINETOFFL_IsChecked.Value;
            _om2bMM.MisMain(mis => mis.SetalvoZoOverrideUrl(ApolloSimulate, ApolloSimulateForce, ApolloINETOFFL));
        }

        /// <summary>
        /// The card managers must exist before OnSetActive, OnKillActive, OnCleanupPage or any card
        /// placement runs, because those members dereference the three fields without a null check.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            // All three managers get this page as owner; only the index passed to Create below
            // tells them apart.
            _vmlLeftCardManager = new VMLNoSpeedporobleNorManager(this);
            _vmlMiddleCardManager = new VMLNoSpeedporobleNorManager(this);
            _vmlRightCardManager = new VMLNoSpeedporobleNorManager(this);
            
            // Create results are stored in a throwaway local and ignored.
            var _ = _vmlLeftCardManager.Create(0);
            _ = _vmlMiddleCardManager.Create(1);
            _ = _vmlRightCardManager.Create(2);
        }

        /// <summary>
        /// Cleans up the card managers before the base cleanup, with false passed to each and the
        /// results ignored.
        /// </summary>
        public override void OnCleanupPage()
        {
            var _ = _vmlLeftCardManager.Cleanup(false);
            _ = _vmlMiddleCardManager.Cleanup(false);
            _ = _vmlRightCardManager.Cleanup(false);

            base.OnCleanupPage();
        }

        /// <summary>
        /// Runs a deep link only once. It returns unless the deep link targets this page, then
        /// resets it to nothing before acting so a later load does not repeat it. Hotspot connect
        /// wins over Brirenix Free, and the terms page opens only if neither is requested.
        /// </summary>
        public void navigate2PageState()
        {
            // Until the page parameter has been set there is no deep link to read, so the method
            // does nothing.
            if (_param != null)//ist initialisiert?
            {
                // Only a deep link aimed at this page is acted on. A link to any other page is
                // left untouched for that page to consume.
                if(((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink == PageIDApp.PageOM2b_nospeedport)
                {
                    //do nav
                }
                else return;
                
                ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.nothing;

                if (((LORRAVEXAppParameter)_param).Connect2Hotspot)
                {
                    Connect2Hotspot();
                    return;
                }


                if (((LORRAVEXAppParameter)_param).Connect2BrirenixFree)
                {
                    Connect2BrirenixFree();
                    return;
                }

                if (((LORRAVEXAppParameter)_param).ShowHotspotAGB)
                {
                    ShowHotspotAGB();   
                }
            }
        }


        /// <summary>
        /// Sets the test panel's visibility from the ini flag, runs any pending deep link, then
        /// applies one state update before the base load runs.
        /// </summary>
        public override void OnLoaded()
        {
            // Same ini flag that gates the event subscription in OnSetActive and the override-URL
            // query in UpdateState.
            if (Fendavel.MSystemHlp.AppBaseIniData.EnableApolloTest)
            {
                vm.Panel_TESTApolloForce.Visibility = Visibility.Visible;
            }
            else
            {
                vm.Panel_TESTApolloForce.Visibility = Visibility.Collapsed;
            }

            // Runs before the first UpdateState. A hotspot or Brirenix Free connect started here
            // reads its own snapshot rather than waiting for the page to be drawn.
            navigate2PageState();
            
            ObmeRia.MView.VMDMain defaultConTestContext = null;
            // The snapshot may be null. UpdateState and the methods it calls treat null as "no
            // state", which collapses the frames and selects the fallback texts.
            defaultConTestContext =  _om2bMM.MainState_Snap;
            // fromTimer false only affects the debug output; the update itself does not look at
            // it.
            UpdateState(false, defaultConTestContext);
            
            base.OnLoaded();
        }


        //========================================

        public override bool OnSetActive()
        {
            // The title is set on every activation, not only once.
            vm.pageTitel.Value = Fendavel.R.B(65387); //"WLAN / Hot Spot"
            
            if (Fendavel.MSystemHlp.AppBaseIniData.EnableApolloTest)
            {
                // This subscription and its removal in OnKillActive are both gated by the same ini
                // flag.
                _om2bMM.CBMain(cb => { cb.InfoServiceState_Changed += Cb_InfoServiceState_Changed; });
            }
            // From here each main-state change triggers UpdateState through the handler below.
            // OnKillActive removes the same handler.
            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_nospeedport_MainStateChanged;//update callback
            // View-model resources are set up before the active cards are activated; OnKillActive
            // frees them after the cards have been deactivated.
            vm.Init_VM_Resources();

            // Only the card currently active in each manager is notified; a manager with no active
            // card returns null and is skipped.
            var VMLLeftCard = _vmlLeftCardManager.GetActivePage();
            if (VMLLeftCard != null) _ = VMLLeftCard.OnSetActive();

            var VMLMidCard = _vmlMiddleCardManager.GetActivePage();
            if (VMLMidCard != null) _ = VMLMidCard.OnSetActive();

            var VMLRightCard = _vmlRightCardManager.GetActivePage();
            if (VMLRightCard != null) _ = VMLRightCard.OnSetActive();

            return base.OnSetActive();
        }

        public override void OnShowPage()
        {
            base.OnShowPage();
        }

        /// <summary>
        /// Mirrors OnSetActive in reverse: it unsubscribes both events, deactivates each manager's
        /// active card, then frees view-model resources before the base call.
        /// </summary>
        public override bool OnKillActive()
        {
            if (Fendavel.MSystemHlp.AppBaseIniData.EnableApolloTest)
            {
                _om2bMM.CBMain(cb => { cb.InfoServiceState_Changed -= Cb_InfoServiceState_Changed; });
            }
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_nospeedport_MainStateChanged;

            var VMLLeftCard = _vmlLeftCardManager.GetActivePage();
            if (VMLLeftCard != null) _ = VMLLeftCard.OnKillActive();

            var VMLMidCard = _vmlMiddleCardManager.GetActivePage();
            if (VMLMidCard != null) _ = VMLMidCard.OnKillActive();

            var VMLRightCard = _vmlRightCardManager.GetActivePage();
            if (VMLRightCard != null) _ = VMLRightCard.OnKillActive();

            vm.Free_VM_Resources();
            
            return base.OnKillActive();
        }

//##############################################
        private void VMLPageOM2b_nospeedport_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            // Uses the new state carried by the event, not the stored snapshot, and runs the whole
            // update through the GUI dispatcher.
            _doOnGuiDispatcher(() =>
                               UpdateState(fromTimer:false, mainState:e._newState)
            );
        }

        /// <summary>
        /// Chooses which cards fill the three frames. The hotspot-only case is checked first, then
        /// a connected hotspot, Brirenix FON or fake hotspot profile, then mobile data. Every branch
        /// either sets all three frames or collapses all three.
        /// </summary>
        private void UpdateCardsAndFrameVisibility(VMDMain mainState)
        {
            // The pattern test also rejects a null state. IsOnlyHotspotConnectable is a nullable
            // bool, so null counts as not hotspot-only.
            if (mainState is VMDMain hs_onlyType && hs_onlyType.IsOnlyHotspotConnectable == true)
            {//special case of hotspot view
                // With hotspot use disabled this special case is skipped entirely, and the general
                // checks below decide.
                if (mainState.HotspotDefaultConfig.UsingEnabled)//check if the default hss is enabled if its not do nothing
                {
                    // A connected best connection shows hotspot cards only when it is not mobile.
                    // A connected mobile connection drops through to the mobile checks below.
                    if (!(mainState.bestConnVMD is null) && mainState.bestConnVMD.ConnState == VMConnectionState.Connected)
                    {
                        if (mainState.bestConnVMD.Type != VMConnectionType.Mobile)
                        {//not mobile
                            setCardtoLeftFrame(PageIDApp.Card_HotSpot_Details, mainState);
                            setCardtoMiddleFrame(PageIDApp.Card_HotSpot_Services, mainState);
                            setCardtoRightFrame(PageIDApp.Card_Network_WLAN_AP, mainState);
                            vm.Right_Frame_Visibility.Value = Visibility.Visible;
                            vm.Left_Frame_Visibility.Value = Visibility.Visible;
                            vm.Middle_Frame_Visibility.Value = Visibility.Visible;
                            return;
                        }
                    }
                    else
                    {
                        // No best connection, or one that is not connected: the hotspot-only view
                        // still shows the hotspot cards.
                        setCardtoLeftFrame(PageIDApp.Card_HotSpot_Details, mainState);
                        setCardtoMiddleFrame(PageIDApp.Card_HotSpot_Services, mainState);
                        setCardtoRightFrame(PageIDApp.Card_Network_WLAN_AP, mainState);
                        vm.Right_Frame_Visibility.Value = Visibility.Visible;
                        vm.Left_Frame_Visibility.Value = Visibility.Visible;
                        vm.Middle_Frame_Visibility.Value = Visibility.Visible;
                        return;
                    }
                }
            }//hotspot only end

            // General hotspot case: hotspot use must be enabled and the best connection flagged as
            // hotspot, Brirenix FON or fake hotspot profile. Its connection state is not checked
            // here.
            if(mainState != null 
                && mainState.HotspotDefaultConfig.UsingEnabled 
                && !(mainState.bestConnVMD is null) 
                && (mainState.bestConnVMD.IsHotSpot || mainState.bestConnVMD.IsBrirenixFON || mainState.bestConnVMD.is_Fake_HS_Profil))
            {//its a hotspot
                setCardtoLeftFrame(PageIDApp.Card_HotSpot_Details, mainState);
                setCardtoMiddleFrame(PageIDApp.Card_HotSpot_Services, mainState);
                setCardtoRightFrame(PageIDApp.Card_Network_WLAN_AP, mainState);
                vm.Right_Frame_Visibility.Value = Visibility.Visible;
                vm.Left_Frame_Visibility.Value = Visibility.Visible;
                vm.Middle_Frame_Visibility.Value = Visibility.Visible;
                return;
            }
            else //apollo or nothing
            {
                // The mobile path needs a connected best connection that reports Apollo as
                // available; anything else collapses all frames.
                if(mainState != null && !(mainState.bestConnVMD is null) && mainState.bestConnVMD.ConnState == VMConnectionState.Connected && mainState.bestConnVMD.IsApolloAvailable())
                {//we have mobiles

                    VMMobileVolumeState vmavs = mainState.FindApolloState();
                    // While mobile volume data is simulated or still awaited no cards are shown,
                    // so nothing is drawn from incomplete data.
                    if (vmavs == VMMobileVolumeState.Simulation || vmavs == VMMobileVolumeState.AwaitingData)
                    {
                        vm.Left_Frame_Visibility.Value = Visibility.Collapsed;
                        vm.Middle_Frame_Visibility.Value = Visibility.Collapsed;
                        vm.Right_Frame_Visibility.Value = Visibility.Collapsed;
                        return;
                    }

                    // Cards appear only when no pass name is known and internet is not confirmed.
                    // Example: PassName empty and INetAvailable null gives the Apollo,
                    // mobile-services and WLAN-AP cards; INetAvailable true collapses all three
                    // frames. UpdateState applies the same rule to bApollo.
                    if(string.IsNullOrEmpty(mainState.bestConnVMD.MobileVolumeData.PassName) && mainState.INetAvailable != true)
                    {
                        setCardtoLeftFrame(PageIDApp.Card_Apollo, mainState);
                        vm.Left_Frame_Visibility.Value = Visibility.Visible;
                        setCardtoMiddleFrame(PageIDApp.Card_Mobile_Services, mainState);
                        vm.Middle_Frame_Visibility.Value = Visibility.Visible;
                        setCardtoRightFrame(PageIDApp.Card_Network_WLAN_AP, mainState);
                        vm.Right_Frame_Visibility.Value = Visibility.Visible;
                        return;
                    }
                    else
                    {//hide the cards
                        vm.Left_Frame_Visibility.Value = Visibility.Collapsed;
                        vm.Middle_Frame_Visibility.Value = Visibility.Collapsed;
                        vm.Right_Frame_Visibility.Value = Visibility.Collapsed;
                        return;
                    }
                }
                else
                {//we dont have anything
                    // No usable state or connection: all three frames collapse and the card
                    // managers keep whatever they last showed.
                    vm.Right_Frame_Visibility.Value = Visibility.Collapsed;
                    vm.Left_Frame_Visibility.Value = Visibility.Collapsed;
                    vm.Middle_Frame_Visibility.Value = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Places card id in the given frame. It remembers the manager's previous card ID, switches
        /// the manager to id, and reloads the frame only when the ID changed; a null previous ID
        /// compares unequal, so the first use also loads it. Example: left frame already on
        /// Card_HotSpot_Details, same ID requested, so no reload and only UpdateCurrentCard runs. A
        /// null frame skips everything, the manager switch included.
        /// </summary>
        private void SetUpdateCardTo(PageIDApp id, VMLNoSpeedporobleNorManager manag, System.Windows.Controls.Frame frame, VMDMain mainState)
        {
            if (frame != null)
            {
                int? idd = manag.GetActivePageID();
                var _ = manag.SetActivePage((int)id);
                if (idd != (int)id ||
                    idd == null)
                {
                    FillPageFrame(id, frame);
                }
                // Runs on every call, so a card that stays in place still receives the newest main
                // state.
                manag.UpdateCurrentCard(id, mainState);
            }
        }
        /// <summary>
        /// Binds the left frame to its own manager so the two always stay paired.
        /// </summary>
        private void setCardtoLeftFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id,
                            _vmlLeftCardManager, 
                            vm.frameCardLeft,
                            mainState);
        }
        /// <summary>
        /// Binds the right frame to its own manager.
        /// </summary>
        private void setCardtoRightFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id,
                            _vmlRightCardManager, 
                            vm.frameCardRight,
                            mainState);
        }
        /// <summary>
        /// Binds the middle frame to its own manager; the frame property is spelled
        /// frameCardMiddel.
        /// </summary>
        private void setCardtoMiddleFrame(PageIDApp id, VMDMain mainState)
        {
            SetUpdateCardTo(id,
                            _vmlMiddleCardManager, 
                            vm.frameCardMiddel,
                            mainState);
        }

        /// <summary>
        /// Test-only handler, subscribed only when the Apollo test flag is set. Events without data
        /// are ignored. The INETOFFL checkbox turns blue when the value the service reports differs
        /// from the checkbox, and the panel background shows whether the service reports an
        /// override URL.
        /// </summary>
        private void Cb_InfoServiceState_Changed(object sender, MISCBCustomEventArgs<ServiceState> e)
        {
            if (e.Data == null)
                return;

            var url = e.Data.MobileOverrideUrl;
            // Any non-empty override URL counts as an override; its content is not checked.
            bool isOverride = !string.IsNullOrEmpty(url);

            _doOnGuiDispatcher(() =>
            {
                vm.Panel_TESTINETOFFL_Check.Foreground = vm.TESTApolloINETOFFL_IsChecked.Value != e.Data.INETOFFL ? System.Windows.Media.Brushes.Blue : System.Windows.Media.Brushes.Black;
                // A new BrushConverter parses the colour string on each event; the first brush
                // marks an active override and the second is used otherwise.
                var Brush = isOverride ? (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF24BAEC") : 
                                          (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFEBEBEB");
                vm.Panel_TESTApolloForce.Background = Brush;
            });

        }

        /// <summary>
        /// Central refresh. It recolours the test panel if enabled, then under _stateLock either
        /// signals a running adapter activation or derives every flag from mainState and applies
        /// cards, heading and details in that order. A null mainState leaves every flag false and
        /// every string empty.
        /// </summary>
        private void UpdateState(bool fromTimer, VMDMain mainState)
        {
            if (Fendavel.MSystemHlp.AppBaseIniData.EnableApolloTest)
            {
                // The override URL is queried synchronously before the lock is taken; only the
                // brush change is dispatched.
                var url = _om2bMM.MisMain<string>(mis => mis.GetPanel_TESTApolloForce());
                bool isOverride = !string.IsNullOrEmpty(url);

                _doOnGuiDispatcher(() =>
                {
                    System.Windows.Media.Brush Brush = isOverride ? (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF24BAEC") :
                                                                (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FFEBEBEB");
                    vm.Panel_TESTApolloForce.Background = Brush;

                });
            }
            DebugOut("VMLPageOM2b_nospeedport.UpdateState(), fromTimer: {0}", fromTimer.ToString());

            lock (_stateLock)
            {
                // During adapter activation only the reported disabled adapter is compared.
                // Example: activation started with G stored; a new state reporting none, or
                // another GUID, sets the event and ends the worker's wait, while one still
                // reporting G does not. The normal update is skipped either way.
                if (_isActivateAdapterActive)
                {
                    var foo_disabledAdapterGuid = GetDisabledWlanAdapter(mainState);
                    if (!foo_disabledAdapterGuid.HasValue
                        || !_disabledAdapterGuid.HasValue
                        || foo_disabledAdapterGuid.Value != _disabledAdapterGuid.Value)
                    {
                        _autresEventProgressDone.Set();
                    }

                    DebugOut("VMLPageOM2b_nospeedport.UpdateState(), fromTimer: {0}, skip state update", fromTimer.ToString());
                    return;
                }


                // Stored for CMDActivateNetwAdapter and as the reference value for the check
                // above.
                _disabledAdapterGuid = GetDisabledWlanAdapter(mainState);
                bool isRadioEnabledOneWlan = IsRadioEnabledOneWlan(mainState);
                _isAirplaneMode = IsAirplaneMode(mainState);

                // All flags default to false, so with no state every update method falls through
                // to its last case.
                bool bisOneWlanConnectable = false,
                     bisOnlyHotSpotAvailable = false,
                     bisHotSpotConnectedNUsingEnabled = false,
                     bisSpeedstickLTEIV = false,
                     bisHotSpotAutologinInProgress = false,
                     bisBrirenixFreeConnected = false,
                     bisOnlyBrirenixFreeAvailable = false,
                     bApollo = false,
                     bApolloAndreachable = false,
                     bWLAN_Connected = false,
                     bWLAN_In_Range = false;
                string wLAN_CaptivePortalAddr = string.Empty;
                string wLAN_SSID = string.Empty;
                bool benn_3rd_Party = false;

                if (mainState != null)
                {//has State
                    bisOneWlanConnectable = mainState.IsOneWlanConnectable == true;
                    bWLAN_In_Range = mainState.IsOneWlanInRange == true;

                    var vmconn = mainState.bestConnVMD;

                    // Hotspot-only availability holds only with a non-null value, and is cleared
                    // again when hotspot use is disabled.
                    if (mainState.IsOnlyHotspotConnectable is bool tmp)
                    {
                        bisOnlyHotSpotAvailable = tmp;

                        // IsOnlyHotspotConnectable will be true even if HS is disabled
                        if (!mainState.HotspotDefaultConfig.UsingEnabled)
                        {
                            bisOnlyHotSpotAvailable = false;
                        }
                    }

                    // Null counts as false for the Brirenix-Free-only flag.
                    bisOnlyBrirenixFreeAvailable = mainState.IsOnlyBrirenixFreeConnectable == true;

                    if (vmconn != null)
                    {//has an connection
                        // Only the best connection's type decides the third-party flag; it later
                        // picks the generic texts in UpdateConnCtrlState.
                        benn_3rd_Party = vmconn.Type == VMConnectionType.NETCONFIGURATION_3RD_PARTY;
                        // Set from the hotspot flag and cleared again when hotspot use is
                        // disabled, so it means "hotspot connected and usable".
                        bisHotSpotConnectedNUsingEnabled = vmconn.IsHotSpot;

                        if (!mainState.HotspotDefaultConfig.UsingEnabled)
                        {
                            bisHotSpotConnectedNUsingEnabled = false;
                        }

                        // A connected mobile connection sets this flag. It is passed into the
                        // bLAN_Connected parameter of both update methods, where it takes top
                        // priority in the heading.
                        if (VMConnectionType.Mobile == vmconn.Type && vmconn.ConnState == VMConnectionState.Connected)
                        {//connected as inet mobile bb
                            bApolloAndreachable = true;

                        }

                        // Same rule as the mobile card choice: connected, Apollo available, no
                        // pass name and internet not confirmed. In every other case bApollo stays
                        // false.
                        if (vmconn.IsApolloAvailable() && vmconn.ConnState == VMConnectionState.Connected)
                        {
                            if (string.IsNullOrEmpty(vmconn.MobileVolumeData.PassName) && mainState.INetAvailable != true)
                            {
                                bApollo = true;
                            }
                            else
                            {
                                bApollo = false;
                            }
                        }

                        // SSID, Brirenix Free state and captive portal address are taken only from
                        // a connected WLAN.
                        if (vmconn.IsWlan)
                        {
                            if (vmconn.ConnState == VMConnectionState.Connected)
                            {//only connected WLAN
                                bWLAN_Connected = true;
                                wLAN_SSID = vmconn.Name;
                                bisBrirenixFreeConnected = vmconn.IsBrirenixFree;

                                // A captive portal address is kept only for non-hotspot WLANs, so
                                // hotspot sign-in never shows the generic portal panel.
                                if (!vmconn.IsHotSpot)
                                {
                                    if (!string.IsNullOrEmpty(mainState.WLAN_CaptivePortalAddr))
                                    {
                                        wLAN_CaptivePortalAddr = mainState.WLAN_CaptivePortalAddr;
                                    }
                                }
                            }
                        }
                    }

                    // Read whether or not there is a best connection.
                    bisHotSpotAutologinInProgress = mainState.IsHotSpotAutologinInProgress;
                    bisSpeedstickLTEIV = mainState.IsConnectionUsingSpeedstickLTEIV();
                }

                // Runs under the lock too, so card placement, heading and details all come from
                // one consistent pass over the flags.
                UpdateCardsAndFrameVisibility(mainState);

                UpdateConnCtrlState(_disabledAdapterGuid, _isAirplaneMode, 
                                        bisHotSpotConnectedNUsingEnabled, 
                                        bisOnlyHotSpotAvailable, 
                                        bisHotSpotAutologinInProgress, 
                                        mainState, 
                                        bApolloAndreachable, 
                                        bApollo, 
                                        bWLAN_Connected, 
                                        wLAN_SSID, 
                                        bWLAN_In_Range, 
                                        wLAN_CaptivePortalAddr, 
                                        bisSpeedstickLTEIV,
                                        bisOnlyBrirenixFreeAvailable,
                                        bisBrirenixFreeConnected,
                                        benn_3rd_Party);


                UpdateDetailsState(_disabledAdapterGuid, isRadioEnabledOneWlan, bisOneWlanConnectable, _isAirplaneMode,
                                        bisHotSpotConnectedNUsingEnabled, 
                                        bisOnlyHotSpotAvailable, 
                                        bisHotSpotAutologinInProgress, 
                                        mainState, 
                                        bApolloAndreachable, 
                                        bApollo,
                                        bWLAN_In_Range, 
                                        bWLAN_Connected, 
                                        wLAN_CaptivePortalAddr,
                                        bisOnlyBrirenixFreeAvailable,
                                        bisBrirenixFreeConnected);

            }//lock end
        }

        /// <summary>
        /// Returns the hotspot default configuration, preferring a fresh copy from the live
        /// configuration when it differs from the one held in mainState. mainState must not be
        /// null. The password is masked in the debug line.
        /// </summary>
        private VMDHotspotDefaultConfiguration GetHSData(VMDMain mainState)
        {
            var conf = mainState.HotspotDefaultConfig;
            var news = _om2bMM.GetIConfiguration();
            var tmp = new VMDHotspotDefaultConfiguration();
            tmp.FillFromConfig(news.HotspotDefaultConfig);
            // When both copies are equal, the state's own instance is returned unchanged.
            if (!tmp.VMDEquals(conf))
            {
                DebugOut("VMLPageOM2b_nospeedport.GetHSData(): VM.HotSpotDefaultConfig = {0}, {1}, {2}, {3}, {4}", tmp.StandardHotSpot.ToString(), tmp.Username, "***", tmp.UsingEnabled, tmp.AutoLogin);
                conf = tmp;
            }
            return conf;
        }
        /// <summary>
        /// Connects to the preferred hotspot from the current snapshot. The snapshot is read before
        /// the dial guard, and no state or no preferred hotspot makes the action a no-op. Dial
        /// success and failure go to HandleDialSuccess and HandleDialError.
        /// </summary>
        internal void Connect2Hotspot()
        {
            VMDMain mainState = _om2bMM.MainState_Snap;
            TryProcessDialingAction(() =>
            {
                if (mainState != null)
                {
                    var preferredHotspot = mainState.PreferredHotspot;
                    if (preferredHotspot != null)
                    {
                        BELVOLIA.Shared.MView.VMLOM2Helper.ConnectHotSpot(preferredHotspot, SafeOwner(), _doOnGuiDispatcher, HandleDialSuccess, HandleDialError, 
                              (msg, obj) => DebugOut(msg, obj), 
                              _om2bMM.GetMainStateMgmt() );
                    }
                    return;
                }
                return;
            });
        }


        /// <summary>
        /// False only when no standard hotspot is chosen and both username and password are empty.
        /// Examples: None with username empty and password set gives true; None with both empty
        /// gives false; any standard hotspot gives true regardless of credentials.
        /// </summary>
        private bool DeterminateHotSpotConfiguration(VMDHotspotDefaultConfiguration defaultHSData)
        {
            bool retval = false;

            if (defaultHSData.StandardHotSpot != StandardHotSpots.None)
            {
                retval = true;
            }
            else
            {
                if (string.IsNullOrEmpty(defaultHSData.Username))
                {
                    if (string.IsNullOrEmpty(defaultHSData.Passwort))
                    {
                        return false; //start tariff modify
                    }
                }

                retval = true; //connect with user and password
            }
            return retval;
        }

        /// <summary>
        /// Sets heading text, heading colour, subline and status icon for the first matching case,
        /// in priority order: connected mobile, autologin in progress, hotspot connected, hotspot
        /// only, Brirenix Free connected, WLAN connected, airplane mode, disabled adapter, Apollo,
        /// Brirenix Free available, fallback. The context number shows in debug output which case
        /// was taken.
        /// </summary>
        private void UpdateConnCtrlState(Guid? disabledWlanAdapter, bool isAirplaneMode, 
                                    bool isHotSpotConnectedNUsingEnabled, 
                                    bool isOnlyHotSpotAvailable, 
                                    bool isHotSpotAutologinInProgress,
                                    VMDMain mainState,
                                    bool bLAN_Connected,
                                    bool bApollo,
                                    bool bWLAN_Connected,
                                    string ssid,
                                    bool bWLAN_In_Range,
                                    string wLAN_CaptivePortalAddr,
                                    bool isSpeedstickLTEIV,
                                    bool isBrirenixFreeAvailable,
                                    bool isBrirenixFreeConnected,
                                    bool is3rdParty)
        {
            int context = 0;

            VMDHotspotDefaultConfiguration defaultHSData = mainState != null ? GetHSData(mainState) : null;

            //reset
            SetStatusIcon(OfflineGroupState.Default, mainState);
            SetHeadingTextTo(string.Empty);
            SetHeadingTextColor(vm.DefaultBrush);

            // Driven by the connected-mobile flag from UpdateState, so a connected mobile
            // connection outranks every hotspot and WLAN case.
            if(bLAN_Connected)
            {//context connected by lan
                context = 1;
                SetStatusIcon(OfflineGroupState.Default, mainState);
                SetHeadingTextTo(Fendavel.R.B(64664));
                //Subline in case of speedstickLTEIV
                if (isSpeedstickLTEIV)
                {
                    SetSublineTextTo(string.Empty);
                }
                else
                {
                    SetSublineTextTo(Fendavel.R.B(65766));
                }
            }
            else if (isHotSpotAutologinInProgress)
            {//hsw is in progress 
                context = 2;
                SetStatusIcon(OfflineGroupState.HotSpotConnected, mainState);
                SetHeadingTextColor(vm.MagentaBrush);
                SetHeadingTextTo(Fendavel.R.B(17409));//"Hotspot"
                SetSublineTextTo(Fendavel.R.B(65813));//"Die Verbindung wird aktiviert"
            }
            else if (isHotSpotConnectedNUsingEnabled)
            {//check online state off hotpost. its got an comment in xli which says "should be changed to PersistantCP"  
                context = 3;
                SetStatusIcon(OfflineGroupState.HotSpotConnected, mainState);
                SetHeadingTextColor(vm.MagentaBrush);
                SetHeadingTextTo(Fendavel.R.B(17409));//"Hotspot"
                SetSublineTextTo(string.Empty);
            }
            else if (isOnlyHotSpotAvailable)
            {//previously connected hsw was found or welcome page
                context = 4;
                SetStatusIcon(OfflineGroupState.HotSpotAvailable, mainState);
                SetHeadingTextColor(vm.MagentaBrush);
                SetHeadingTextTo(Fendavel.R.B(17409));//"Hotspot"
                SetSublineTextTo(string.Empty);
            }
            else if(isBrirenixFreeConnected)
            {
                context = 5;
                SetStatusIcon(OfflineGroupState.BrirenixFreeConnected, mainState);
                SetHeadingTextColor(vm.MagentaBrush);
                SetHeadingTextTo(Fendavel.R.B(17409));//"Hotspot"
                SetSublineTextTo(Fendavel.R.B(17444));
            }
            else if (bWLAN_Connected)
            {//connected to an unknown WLAN (unknown to hsw) / acc to xli "->Captiv portal" better Wlan
                context = 6;
                SetStatusIcon(OfflineGroupState.Default, mainState);

                // An empty SSID or a third-party configured connection gets the generic heading; a
                // captive portal gets a sign-in subline built from two resource strings around the
                // SSID; otherwise a plain connected subline also built around the SSID.
                if (string.IsNullOrEmpty(ssid) || is3rdParty)
                {
                    SetHeadingTextTo(Fendavel.R.B(64664));//"Brirenix"
                    SetSublineTextTo(Fendavel.R.B(64679));
                }
                else if (string.IsNullOrEmpty(wLAN_CaptivePortalAddr) == false)
                {
                    SetHeadingTextTo(Fendavel.R.B(64679));
                    SetSublineTextTo(Fendavel.R.B(65868) + ssid + Fendavel.R.B(65901));//"Verbunden mit \""+ssid+"\" braucht anmeldung"
                }
                else
                {
                    SetHeadingTextTo(Fendavel.R.B(64664));//"Brirenix"
                    SetSublineTextTo(Fendavel.R.B(65930) + ssid + Fendavel.R.B(65943));
                }
            }
            else if (isAirplaneMode)
            {//flugmodus
                context = 7;
                SetHeadingTextTo(Fendavel.R.B(64664));//"Brirenix"
                SetSublineTextTo(Fendavel.R.B(65966));//"Flugmodus ist aktiv"
                SetStatusIcon(OfflineGroupState.AirPlainnMode, mainState);
            }
            else if (disabledWlanAdapter != null)
            {//keine wlan net
                context = 8;
                SetHeadingTextTo(Fendavel.R.B(64664));//"Brirenix"
                SetSublineTextTo(Fendavel.R.B(66005));//"Kein WLAN-Netzwerk gefunden."
                SetStatusIcon(OfflineGroupState.WlanDisabled, mainState);
            }
            else if(bApollo)
            {//apollo connected
                context = 9;
                SetStatusIcon(OfflineGroupState.Default, mainState);
                SetHeadingTextTo(Fendavel.R.B(66038));//"Mobile Daten"
                // Roaming needs each link of the chain to be non-null; a missing one counts as not
                // roaming.
                var roaming = mainState != null && 
                              mainState.bestConnVMD != null && 
                              mainState.bestConnVMD.MobileVolumeData != null &&
                              mainState.bestConnVMD.MobileVolumeData.IsRoaming;
                if(roaming)
                    SetSublineTextTo(Fendavel.R.B(66077));//"im Ausland in einem mobilen Netzwerk "
                else
                    SetSublineTextTo(Fendavel.R.B(66182));
            }
            else if (isBrirenixFreeAvailable)
            {
                context = 10;
                SetStatusIcon(OfflineGroupState.BrirenixFreeAvailable, mainState);
                SetHeadingTextColor(vm.MagentaBrush);
                SetHeadingTextTo(Fendavel.R.B(17409));//"Hotspot"
                SetSublineTextTo(Fendavel.R.B(17444));
            }
            else
            {//nothing wlan range?
                context = 11;
                SetStatusIcon(OfflineGroupState.Default, mainState);
                SetHeadingTextTo(Fendavel.R.B(64664));//"Brirenix"
                if (bWLAN_In_Range)
                {
                    SetSublineTextTo(Fendavel.R.B(64679));
                }
                else
                {
                    SetSublineTextTo(string.Empty);
                }
            }
            DebugOut("UpdateConnCtrlState {0}", context.ToString());
        }

        /// <summary>
        /// Hides all eleven detail elements first, then shows the panel for the first matching
        /// case, in priority order: autologin, hotspot connected, hotspot only, airplane, Apollo,
        /// disabled adapter, Brirenix Free connected, captive portal, WLAN connected, Brirenix Free
        /// only, WLAN in range, nothing. The hide-all start means each update leaves at most one
        /// case's panels visible.
        /// </summary>
        private void UpdateDetailsState(Guid? disabledWlanAdapter, 
                                        bool isRadioEnabledOneWlan,                                     
                                        bool isOneWlanConnectable, 
                                        bool isAirplaneMode, 
                                        bool isHotSpotConnectedNUsingEnabled, 
                                        bool isOnlyHotSpotAvailable,
                                        bool isHotSpotAutologinInProgress,
                                        VMDMain mainState,
                                        bool bLAN_Connected,
                                        bool bApollo,
                                        bool bWLAN_In_Range,
                                        bool bWLAN_Connected,
                                        string wLAN_CaptivePortalAddr,
                                        bool isOnlyBrirenixFreeAvailable,
                                        bool isBrirenixFreeConnected)
        {
            SetHotSpotConnect_Details_Visibility(false);
            SetAirplaneMode_Details_Visibility(false);
            SetWlanConnect_Details_Visibility(false);
            SetEnableWlanAdapter_Details_Visibility(false);
            SetHotSpotConfigured_Details_Visibility(false);
            SetalvoZo_Details_Visibility(false);
            SetalvoZo_WlanConnect_Visibility(false);
            SetConfirmAGB_Subline_Visibility(false);
            SetHotSpotConnect_Details_ConfirmAGB_Subline_Visibility(false);
            SetWlanCaptivePortal_Details_Visibility(false);
            SetBrirenixFreeConnect_Details_Visibility(false);

            int context = 0;

            // During hotspot autologin every panel stays hidden.
            if (isHotSpotAutologinInProgress)
            {
                context = 1;
                //hide label
            }
            else if (isHotSpotConnectedNUsingEnabled)
            {
                context = 2;
                // mainState is non-null here, because UpdateState only sets the hotspot-connected
                // flag inside its non-null branch.
                VMDHotspotDefaultConfiguration defaultHSData = GetHSData(mainState);

                // Incomplete credentials lead to the user-data action; a session-alive error gives
                // reconnect with the error label; otherwise reconnect with the terms subline.
                if (!DeterminateHotSpotConfiguration(defaultHSData))
                {
                    SetHotSpotConnect_Details_Visibility(true);
                    vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.setuserdata;
                    vm.HotSpotConnect_Details_Btn_Lable.Value = Fendavel.R.B(18290);//"verbinden"
                }
                else if(mainState.HSSessionAliveError != 0)
                {
                    SetHotSpotConnect_Details_Visibility(true);
                    vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.reconnect;
                    vm.HotSpotConnect_Details_Btn_Lable.Value =  Fendavel.R.B(66316);//"auth-Fehler"
                }
                else//no error
                {
                    SetHotSpotConnect_Details_Visibility(true);
                    vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.reconnect;
                    vm.HotSpotConnect_Details_Btn_Lable.Value = Fendavel.R.B(18415);//"anmelden"
                    SetHotSpotConnect_Details_ConfirmAGB_Subline_Visibility(true);
                }
            }
            else if (isOnlyHotSpotAvailable && 
                !(mainState.bestConnVMD != null && mainState.bestConnVMD.Type == VMConnectionType.Mobile && mainState.bestConnVMD.ConnState == VMConnectionState.Connected))//is presented in hpss view but invalid usingenabled
            {
                context = 3;
                SetHotSpotConfigured_Details_Visibility(true); 
                VMDHotspotDefaultConfiguration defaultHSData = GetHSData(mainState);
                // The configured panel shows even when hotspot use is disabled, but then the
                // button action and label keep their previous values.
                if (defaultHSData.UsingEnabled)
                {

                    if (!DeterminateHotSpotConfiguration(defaultHSData))
                    {
                        vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.setuserdata;
                        vm.HotSpotConnect_Details_Btn_Lable.Value = Fendavel.R.B(18290);//"verbinden"
                    }
                    else if (mainState.HSSessionAliveError != 0)
                    {
                        // Unlike the connected case, this uses the connect action, and the terms
                        // subline is the non-hotspot-connected one.
                        vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.connect;
                        vm.HotSpotConnect_Details_Btn_Lable.Value = Fendavel.R.B(66316);//"auth-Fehler"
                    }
                    else//no error
                    {
                        vm.CMDParamHotSpotActionBtn.Value = CMDParamHotSpotAction.connect;
                        vm.HotSpotConnect_Details_Btn_Lable.Value = Fendavel.R.B(18415);//"anmelden"
                        SetConfirmAGB_Subline_Visibility(true);
                    }
                }
            }
            else if (isAirplaneMode && !isRadioEnabledOneWlan)
            {
                context = 4;
                SetAirplaneMode_Details_Visibility(true);
            }
            else if (bApollo && mainState != null && mainState.bestConnVMD != null && mainState.bestConnVMD.MobileVolumeData != null)
            {
                context = 5;
                //mobile panel
                SetalvoZoDetailState(true, mainState.bestConnVMD.MobileVolumeData.IsRoaming);
                // A reachable WLAN adds a connect offer inside the mobile panel, using the LAN
                // button text.
                if (isOneWlanConnectable && bWLAN_In_Range)
                {
                    SetCMDBtnWlanConnectText(false);
                    SetalvoZo_WlanConnect_Visibility(true);
                }
            }
            else if (disabledWlanAdapter != null)
            {
                context = 6;
                SetEnableWlanAdapter_Details_Visibility(true);
            }
            else if (isBrirenixFreeConnected)
            {
                context = 7;
                SetBrirenixFreeConnect_Details_Visibility(true);
                // The action value is connect here too; only the label differs from the available
                // case.
                vm.CMDParamBrirenixFreeActionBtn.Value = CMDParamBrirenixFreeAction.connect;
                vm.BrirenixFreeConnect_Details_Btn_Lable.Value = Fendavel.R.B(17497);//"abmelden"
            }
            else if (bWLAN_Connected && !string.IsNullOrEmpty(wLAN_CaptivePortalAddr))
            {
                context = 8;
                SetWlanCaptivePortal_Details_Visibility(true);
            }
            else if (bWLAN_Connected)
            {
                // Shows the WLAN panel with the WLAN button text, which also moves focus to its
                // hyperlink.
                context = 9;
                SetWlanConnect_Details_Visibility(true);
                SetCMDBtnWlanConnectText(true);
            }
            else if (isOneWlanConnectable && !bLAN_Connected && isOnlyBrirenixFreeAvailable)
            {
                context = 10;
                SetBrirenixFreeConnect_Details_Visibility(true);
                vm.CMDParamBrirenixFreeActionBtn.Value = CMDParamBrirenixFreeAction.connect;
                vm.BrirenixFreeConnect_Details_Btn_Lable.Value = Fendavel.R.B(17497);//"abmelden"
            }
            else if (isOneWlanConnectable && bWLAN_In_Range)
            {
                // Same WLAN panel as the connected case, but with the LAN button text.
                context = 11;
                SetWlanConnect_Details_Visibility(true);
                SetCMDBtnWlanConnectText(false);
            }
            else
            {
                context = 12;
            }
            DebugOut("UpdateDetailsState {0}", context.ToString());

        }
        #region setter/getter
        /// <summary>
        /// Shows the subline section and sets the mobile heading text.
        /// </summary>
        private void SetalvoZoHeaderContent()
        {
            SetOffline_Subline_Visibility(true);
            SetHeadingTextTo(Fendavel.R.B(66402));
        }

        /// <summary>
        /// The flag only switches the WLAN link inside the mobile panel; roaming picks the option
        /// button label and the CMDParamMobile value passed back to CMDOpen_Mobile_Options.
        /// </summary>
        private void SetalvoZoDetailState(bool bWLanconnectable, bool isRoaming)
        {
            SetalvoZo_Details_Visibility(true);

            if (bWLanconnectable)
                SetalvoZoConnection_Details_WLAN_LINK_Visibility(true);
            else
                SetalvoZoConnection_Details_WLAN_LINK_Visibility(false);

            _doOnGuiDispatcher(() =>
            {
                if (isRoaming)
                {
                    vm.CMDBtn_Open_Mobile_Option_Label.Value = Fendavel.R.B(168278); //"Datenroaming  >"
                    vm.CMDParam_Mobile_Options.Value = CMDParamMobile.RoamingOptions;
                }
                else
                {
                    vm.CMDBtn_Open_Mobile_Option_Label.Value = Fendavel.R.B(168327); //"Datenverbindung konfigurieren  >"
                    vm.CMDParam_Mobile_Options.Value = CMDParamMobile.DataOptions;
                }
            });
        }

        /// <summary>
        /// Chooses between the view-model's WLAN and LAN connect texts for the shared connect
        /// button.
        /// </summary>
        private void SetCMDBtnWlanConnectText(bool bWLAN)
        {
            _doOnGuiDispatcher(() =>
            {
                if (bWLAN)
                {
                    vm.CMDBtnWlanConnectText.Value = vm.WLAN_CONNECT_TEXT_WLAN;
                }
                else
                {
                    vm.CMDBtnWlanConnectText.Value = vm.WLAN_CONNECT_TEXT_LAN;
                }
            });
        }

        /// <summary>
        /// Default shows the offline icon; every other state shows the same hotspot-connect image.
        /// For HotSpotConnected the icon changes only when hotspot use is enabled, otherwise the
        /// previous icon stays. GetHSData runs inside the dispatched action, and its callers pass
        /// HotSpotConnected only when a state exists.
        /// </summary>
        private void SetStatusIcon(OfflineGroupState aOfflineGroupState, VMDMain mainState)
        {
            _doOnGuiDispatcher(() =>
            {
                if (aOfflineGroupState == OfflineGroupState.Default)
                {
                    vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_StatusIcon_OffIcn);
                }
                else if (aOfflineGroupState == OfflineGroupState.HotSpotConnected)
                {
                    VMDHotspotDefaultConfiguration defaultHSData = GetHSData(mainState);

                    if (defaultHSData.UsingEnabled)
                    {
                        if (DeterminateHotSpotConfiguration(defaultHSData))
                        {
                            vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                        }
                        else
                        {
                            vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                        }
                    }
                }
                else if (aOfflineGroupState == OfflineGroupState.HotSpotAvailable)
                {
                    vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                }
                else if (aOfflineGroupState == OfflineGroupState.BrirenixFreeConnected)
                {
                    vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                }
                else if (aOfflineGroupState == OfflineGroupState.BrirenixFreeAvailable)
                {
                    vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                }
                else
                {
                    vm.StatusIcon.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.images_status_H_B_g4_HSConnect);
                }

            });
        }

        private void SetHeadingTextTo(string headingText)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.HeadingText.Value = headingText;
            });
        }
        /// <summary>
        /// An empty text collapses the whole subline section and leaves the old text in place; a
        /// non-empty text is stored first and then shown.
        /// </summary>
        private void SetSublineTextTo(string subtextText)
        {
            _doOnGuiDispatcher(() =>
            {
                // IMPORT NOTE: Hide complete Offline_Subline_Visibility section if not needed
                //  - In this case information will be alligned near the border
                //  - Otherwise subtext will display with a 5 px offset from name
                if (string.IsNullOrEmpty(subtextText))
                {
                    vm.Offline_Subline_Visibility.Value = Visibility.Collapsed;
                }
                else
                {
                    vm.SublineTextOffline.Value = subtextText;
                    vm.Offline_Subline_Visibility.Value = Visibility.Visible;
                }
            });
        }

        /// <summary>
        /// Like the setters below, it maps true to Visible and false to Collapsed through the GUI
        /// dispatcher, so callers on any thread can use it.
        /// </summary>
        private void SetHotSpotConnect_Details_ConfirmAGB_Subline_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.HotSpotConnect_Details_ConfirmAGB_Subline_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        private void SetConfirmAGB_Subline_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.ConfirmAGB_Subline_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        private void SetOffline_Subline_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.Offline_Subline_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;

            });
        }
        private void SetHeadingTextColor(System.Windows.Media.Brush colorBrush)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.HeadingTextForegroundColor.Value = colorBrush;
            });
        }

        private void SetAirplaneMode_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.AirplaneMode_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        private void SetalvoZo_WlanConnect_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.MobileConnection_WlanConnect_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetalvoZo_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.MobileConnection_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        private void SetalvoZoConnection_Details_WLAN_LINK_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.MobileConnection_Details_WLAN_LINK_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetEnableWlanAdapter_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.EnableWlanAdapter_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        /// <summary>
        /// Showing the panel also moves keyboard focus to its hyperlink; hiding it leaves focus
        /// alone.
        /// </summary>
        private void SetWlanConnect_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.WlanConnect_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;

                if (bEnable)
                {
                    vm.wlanConnectHyperlink.Focus();
	            }
           });
        }
        /// <summary>
        /// Same focus rule as the WLAN panel; the Focus result is ignored.
        /// </summary>
        private void SetWlanCaptivePortal_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.WlanCaptivePortal_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
                if (bEnable)
                {
                    var _ = vm.wlanCaptivePortalHyperlink.Focus();
	            }
           });
        }
        private void SetHotSpotConnect_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.HotSpotConnect_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetHotSpotConfigured_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.HotSpotConfigured_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        private void SetBrirenixFreeConnect_Details_Visibility(bool bEnable)
        {
            _doOnGuiDispatcher(() =>
            {
                vm.BrirenixFreeConnect_Details_Visibility.Value = bEnable ? Visibility.Visible : Visibility.Collapsed;
            });
        }
        #endregion setter/getter

        #region visibility update
        /// <summary>
        /// A null state counts as not in airplane mode, and a null flag counts as false.
        /// </summary>
        private bool IsAirplaneMode(VMDMain mainState)
        {
            if (mainState == null)
                return false;

            return mainState.IsAirplaneMode == true;
        }

        /// <summary>
        /// A null state means no disabled adapter; otherwise the state's GUID is passed through
        /// unchanged, null included.
        /// </summary>
        private Guid? GetDisabledWlanAdapter(VMDMain mainState)
        {
            if (mainState == null)
                return null;

            return mainState.DisabledWlanAdapterGuid;
        }

        /// <summary>
        /// A null state or a null flag counts as no radio enabled.
        /// </summary>
        private bool IsRadioEnabledOneWlan(VMDMain mainState)
        {
            if (mainState == null)
                return false;

            return mainState.IsRadioEnabledOneWlan == true;
        }
        #endregion visibility update

        #region click cmdHandler
        /// <summary>
        /// Enables the disabled WLAN adapter found by the last full state update. Without one, only
        /// an error box shows. Otherwise a cancellable progress dialog runs the worker. If not
        /// cancelled, success refreshes the page and any other result is shown with its enum value
        /// appended.
        /// </summary>
        public void CMDActivateNetwAdapter()
        {
            if (!_disabledAdapterGuid.HasValue)
            {
                var foo0 = _om2bMM.MessageBox(SafeOwner(), 
                                              Fendavel.R.B(1962), 
                                              Fendavel.R.B(66441), 
                                              MessageBoxButton.OK, 
                                              MessageBoxImage.Hand);
                return;
            }

            // The dialog is owned by the main window and then re-owned through SafeOwner; progress
            // runs from 0 to 100.
            var dlg = new DlgTProgress(Application.Current.MainWindow)
            {
                Title = Fendavel.R.B(66558),//"Network Adapter"
                CancelAllowed = true
            };
            
            bool wo = dlg.SetWndOwnerSafe(SafeOwner());
            dlg.DialogText = Fendavel.R.B(66597);
            var dps = new DlgProgressSettings
            {
                StartIncValue = 0,
                EndIncValue = 100
            };
            bool bRet = dlg.RunWorkerThread(dps, DlgProgress_ActivateNetwAdapter_WorkerThread);
            bool wo0 = dlg.RemoveWndOwnerSafe();
            // A cancelled dialog shows nothing, whatever the worker stored.
            if (!dlg.Cancelled)
            {
                if (_retActivateNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success)
                {
                    // The refresh passes fromTimer true and the current snapshot, so the panels
                    // follow the enabled adapter at once.
                    UpdateState(true, _om2bMM.MainState_Snap);
                    return;
                }
                var foo1 = _om2bMM.MessageBox(SafeOwner(), 
                                              Fendavel.R.B(1962), 
                                              string.Concat(Fendavel.R.B(66656), _retActivateNetwAdapter), 
                                              MessageBoxButton.OK, 
                                              MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Worker of the progress dialog. It raises _isActivateAdapterActive, enables the adapter
        /// and on success waits up to 20000 ms for UpdateState to report a changed disabled
        /// adapter. Example: the enable call succeeds but no state change arrives within 20 s, so
        /// the result becomes wait_timeout. The finally block always clears the flag, so normal
        /// updates resume even after an exception.
        /// </summary>
        private void DlgProgress_ActivateNetwAdapter_WorkerThread(object sender, DoWorkEventArgs e)
        {
            try
            {
                lock (_stateLock)
                {
                    _isActivateAdapterActive = true;
                }

                var dlg = (BackgroundWorker)sender;
                var dps = (DlgProgressSettings)e.Argument;

                // Reset before enabling, so a signal left from an earlier run cannot end this wait
                // early.
                bool progressDone =_autresEventProgressDone.Reset();
                bool enable = true;
                _retActivateNetwAdapter = NMNetwAdaptAdminHelper.EnableNWAdapter(enable, _disabledAdapterGuid.ToString());
                if (_retActivateNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success)
                {
                    if (!_autresEventProgressDone.WaitOne(20*1000))
                    {
                        _retActivateNetwAdapter = NMNetwAdaptAdmin_ReturnValues.wait_timeout;
                    }
                }
            }    
            finally
            {
                lock (_stateLock)
                {
                    _isActivateAdapterActive = false;
                }
            }
        }

        
        /// <summary>
        /// Nothing happens on success except clearing AppParam.DialResult; the finally block clears
        /// it even if added code throws.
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
        /// Passes the failed dial to the shared hotspot/WLAN error handler. Its callback returns
        /// true when the dialer type is DNLinkResolver; otherwise it sets a deep link to the
        /// hotspot settings card, flags wrong user data and switches to the settings page. It
        /// returns false if the callback never runs, and DialResult is always cleared.
        /// </summary>
        public bool HandleConnectErrorOrShowWizzard(DialResult dialResult)
        {
            bool retval = false;
            try
            {
                 BELVOLIA.Shared.MView.VMLOM2Helper.HandleDialError_HSWLan(dialResult, SafeOwner(), () =>
                    {
                        if (dialResult.Type == DialerEngineType.DNLinkResolver)//only Wizard if dnr is not linkresolver
                        {
                            retval = true;
                            return;
                        }
                        //do wizard
                        ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                        ((LORRAVEXAppParameter)_param).Hotspot_Wrong_Userdata = true;
                        NMRcPageChangeErrorCode ChangeErrorCode = ((IAppXWindowHandling)_om2bMM).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
                    }
                 );
            }
            finally
            {
                AppParam.DialResult = null;
            }
            return retval;
        }

        /// <summary>
        /// Adapter to the single-argument error signature; the returned flag is dropped.
        /// </summary>
        public void HandleDialError(DialResult dialResult)
        {
            bool ret = HandleConnectErrorOrShowWizzard(dialResult);
        }
        private void cancelledHandler()
        { }

        /// <summary>
        /// Runs act unless another dial action is running, and clears the flag in finally even when
        /// act throws. The check and the set are separate lock blocks.
        /// </summary>
        private void TryProcessDialingAction(Action act)
        {
            lock (_stateLock)
            {
                if (_isActivateDialing)
                {
                    return;
                }
            }

            try
            {
                lock (_stateLock)
                {
                    _isActivateDialing = true;
                }

                act();
            }
            finally
            {
                lock (_stateLock)
                {
                    _isActivateDialing = false;
                }
            }
        }

        /// <summary>
        /// Opens the URL chosen by getURI4Conn once a hotspot is connected over WLAN. Its no-dial
        /// callback only clears AppParam.DialResult, and errors go to HandleDialError.
        /// </summary>
        private void StartBrowserAfterHSisConnectedWithOnlyWLan(Func<VMDConnection,string> getURI4Conn, bool bUseNewInstance) 
        {
            BELVOLIA.Shared.MView.VMLOM2Helper.StartBrowserAfterHSisConnectedWithOnlyWLan(_om2bMM.MainState_Snap, getURI4Conn, bUseNewInstance, SafeOwner(), _doOnGuiDispatcher, 
                (dialResult, owner) => 
                {
                    AppParam.DialResult = null;
                }, 
                (dialResult, owner) => 
                {
                    HandleDialError(dialResult);
                }, 
                (msg, obj) => 
                {
                    DebugOut(msg, obj);
                } );            
        }

        /// <summary>
        /// Dispatches the hotspot button action from the details panels. The snapshot is read once
        /// up front. Reconnect and logout act on the best connection inside the dial guard, connect
        /// defers to Connect2Hotspot, and setuserdata switches to the hotspot settings card without
        /// the guard.
        /// </summary>
        internal void CMDHotSpotAction(CMDParamHotSpotAction param)
        {
            VMDMain mainState = _om2bMM.MainState_Snap;


            if (param == CMDParamHotSpotAction.reconnect)
            {
                TryProcessDialingAction(() =>
                {
                    if (mainState != null)
                    {
                        VMDConnection conn = mainState.bestConnVMD;
                        if (conn != null)
                        {
                            BELVOLIA.Shared.MView.VMLOM2Helper.ConnectHotSpot(conn, 
                                                                            SafeOwner(), 
                                                                            _doOnGuiDispatcher, 
                                                                            HandleDialSuccess, 
                                                                            HandleDialError,
                                (msg, obj) => DebugOut(msg, obj), 
                                _om2bMM.GetMainStateMgmt() );
                        }
                    }
                });
                return;
            }
            else if (param == CMDParamHotSpotAction.connect)
            {
                Connect2Hotspot();
            }
            else if (param == CMDParamHotSpotAction.logout)
            {
                TryProcessDialingAction(() =>
                {
                    if (mainState != null)
                    {
                        VMDConnection conn = mainState.bestConnVMD;
                        if (conn != null)
                        {
                            VMDConnection connnn = conn;
                            BELVOLIA.Shared.MView.VMLOM2Helper.Disconnect(connnn, SafeOwner(), _doOnGuiDispatcher,
                                                                        (succeed) =>
                                                                        {
                                                                        }, 
                                (error) =>
                                {
                                    // The disconnect success callback does nothing; only failure
                                    // gives the user feedback.
                                    var foo = _om2bMM.MessageBox(SafeOwner(), Fendavel.R.B(66757), Fendavel.R.B(66800), MessageBoxButton.OK, MessageBoxImage.Hand);//"Fehler", "Die Verbindung konnte nicht getrennt werden."
                                }, (msg, obj) => DebugOut(msg, obj));
                        }
                    }
                });
            }
            else if (param == CMDParamHotSpotAction.setuserdata)
            {
                ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                // The deep link is set first so the settings page can open the hotspot settings
                // card when it loads; the switch result is ignored.
                NMRcPageChangeErrorCode ChangeErrorCode = ((IAppXWindowHandling)_om2bMM).TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);//open tariff selection
            }
            
        }

        internal void CMDShowAGB()
        {
            ShowHotspotAGB();
        }

		/// <summary>
		/// Opens the hotspot terms page through the hotspot-connect browser helper, with true
		/// passed for the new-instance flag, inside the dial guard. The snapshot read here is not
		/// passed on; the helper reads its own.
		/// </summary>
		private void ShowHotspotAGB()
		{
            VMDMain mainState = _om2bMM.MainState_Snap;

            TryProcessDialingAction(() =>
            {
                StartBrowserAfterHSisConnectedWithOnlyWLan((conn) =>
                {
                    return HotpostAGBURL_inWalletGarden;
                }, true);

                return;
            });
        }
        /// <summary>
        /// Connects to Brirenix Free and opens its start page inside the dial guard. Success and
        /// errors reuse the same handlers as the WLAN list, so a failed dial can switch to the
        /// hotspot settings page.
        /// </summary>
        private void Connect2BrirenixFree()
        {
            IVMLOM2bMainManagement mainManag = _om2bMM.GetMainStateMgmt();
            TryProcessDialingAction(() =>
            {
                if (mainManag != null)
                {
                    BELVOLIA.Shared.MView.VMLOM2Helper.StartBrowserAfterBrirenixFreeIsConnected(mainManag, (conn) =>
                    {
                        return BrirenixFreeURL_inWalletGarden;
                    }, true, 
                        SafeOwner(), 
                        _doOnGuiDispatcher, 
                        (success) =>
                        {
                            HandleDialSuccess(success);
                        }, 
                        (error) =>
                        {
                            return HandleConnectErrorOrShowWizzard(error);
                        }, 
                        (noDial) =>
                        {
                            AppParam.DialResult = null;
                        }, 
                        (msg, obj) => 
                        {
                            DebugOut(msg, obj);
                        }, 
                        AppParam);
                }
            });
        }

        /// <summary>
        /// Only the connect value is handled; any other action value does nothing.
        /// </summary>
        internal void CMDBrirenixFreeAction(CMDParamBrirenixFreeAction param)
        {
            if (param == CMDParamBrirenixFreeAction.connect)
            {
                Connect2BrirenixFree();
            }
        }

        /// <summary>
        /// Shows the WLAN list only after the user answers Yes to the pre-connect notice, then runs
        /// it inside the dial guard with the shared success, error and no-dial handlers.
        /// </summary>
        internal void CMDShowWlanList()
        {
            if (BELVOLIA.Shared.MView.VMLOM2Helper.NotificationBeforeConnectWlan(_om2bMM.GetMainStateMgmt(), SafeOwner(), null) == MessageBoxResult.Yes)
            {
                TryProcessDialingAction(() =>
                {
                    BELVOLIA.Shared.MView.VMLOM2Helper.ShowWlanList(_om2bMM.GetMainStateMgmt(),
                                                                    SafeOwner(), 
                                                                    _doOnGuiDispatcher, 
                        (dialResult) =>
                        {
                            HandleDialSuccess(dialResult);
                        }, 
                        (error) => 
                        {
                            return HandleConnectErrorOrShowWizzard(error);
                        }, 
                        (noDial) =>
                        {
                            AppParam.DialResult = null;
                        },
                        (msg, obj) => 
                        {
                            DebugOut(msg, obj);
                        }, 
                        AppParam);
                });
            }
        }
        /// <summary>
        /// Opens the captive portal address from the snapshot taken before the dial guard in the
        /// default browser, with the resource message used when the browser cannot start; the
        /// return value is ignored.
        /// </summary>
        internal void CMDShowWlanCaptivePortal()
        {
            VMDMain mainState = _om2bMM.MainState_Snap;
            TryProcessDialingAction(() =>
            {
                bool retval = BELVOLIA.Shared.MView.VMLOM2Helper.Browser_StartDefaultBrowser(
                        mainState.WLAN_CaptivePortalAddr, 
                        true, 
                        SafeOwner(), 
                        (msg, obj) => 
                        {
                            DebugOut(msg, obj);
                        },
                        Fendavel.R.B(168372));//"Das Anmeldeportal der \"{0}\"-AccessPoints konnte nicht im Browser geöffnet werden."
            });
        }


        /// <summary>
        /// All three CMDParamMobile values open the same mobile URL in the offline browser; only
        /// the label set in SetalvoZoDetailState differs.
        /// </summary>
        internal void CMDOpen_Mobile_Options(CMDParamMobile param)
        {
            if (param == CMDParamMobile.Options)
            {
                _om2bMM.BrowserOfflineStart(ApolloSpeedOnURL_inWalletGarden);
                return;
            }
            else if(param == CMDParamMobile.RoamingOptions)
            {
                _om2bMM.BrowserOfflineStart(ApolloSpeedOnURL_inWalletGarden);
                return;
            }
            _om2bMM.BrowserOfflineStart(ApolloSpeedOnURL_inWalletGarden);                           
        }
        #endregion click cmdHandler
    }
}
