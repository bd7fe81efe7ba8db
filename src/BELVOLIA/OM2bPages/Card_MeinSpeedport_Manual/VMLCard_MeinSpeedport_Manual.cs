/*
 * Drives a router detail card. It builds a side menu of router entries (firmware, restart,
 * address/privacy, manual and password), opens a detail panel for the chosen entry, and runs the
 * entry's action from one shared button. Reboot and WAN reconnect go through RouterConfigManager.
 * Password entry uses a dialog that is shown again while the router reports an authorization
 * error. The manual is downloaded with progress updates or opened once it is stored. The members
 * share _router, _currentCardState, isOnline, isDownloading and the AppParam credential values.
 * OnInitPage must run before the other handlers, OnSetActive subscribes to main-state changes, and
 * OnKillActive removes that subscription only when leaving is allowed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Net;
using System.Windows.Controls;
using ObmeRia.MView;
using Fendavel.MSystemHlp.Web;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using DlgManagerNS;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.View.Helper;
using System.IO.IsolatedStorage;
using ObmeRia.View.AttachedProperties;
using System.Windows.Threading;
using ObmeRia.View.Controls;
using BELVOLIA.Shared.MView;
using System.Windows.Controls.Primitives;
using System.Runtime.Remoting.Messaging;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    /// <summary>
    /// Base class parameterised with this class and its VMCard_MeinSpeedport_Manual type; vm,
    /// _om2bMM, _doOnGuiDispatcher, _PM, SafeOwner and the BlockClosing/FreeClosing pair used below
    /// are not declared in this class.
    /// </summary>
    class VMLCard_MeinSpeedport_Manual :
        VMLOM2PageBase<VMLCard_MeinSpeedport_Manual, VMCard_MeinSpeedport_Manual>
    {
        /// <summary>
        /// Last text SetMenuSecondLineTo placed on the manual menu entry's second line, written
        /// inside the GUI dispatcher call.
        /// </summary>
        private volatile string MenuManualSecondLineText = string.Empty;
        /// <summary>
        /// Second-line text chosen in the firmware branch of switchToSelectedState for the null and
        /// outdated firmware cases.
        /// </summary>
        private volatile string MenuFirmwareSecondLineText = string.Empty;
        /// <summary>
        /// Current router; taken from MainState_Snap.bestRtrVMD in OnLoaded and OnSetActive, from
        /// the same source by the reboot and reconnect handlers when it is null, and replaced by
        /// UpdateState when its compared fields differ.
        /// </summary>
        private VMDRouter _router;
        private VMLOM2SpeedportHelper _VMLOM2SpeedportHelper;
        /// <summary>
        /// True from DownloadManual until DownloadResultHandler or StopDownload; decides whether
        /// the card button stops the download or shows the manual, and makes SetManualCardContent
        /// show the progress view.
        /// </summary>
        private bool isDownloading;
        /// <summary>
        /// Mirrors INetAvailable of the latest main state; UpdateMenu and SetManualCardContent read
        /// it, so it is assigned before SetManualIsOffline runs.
        /// </summary>
        private bool isOnline;
        /// <summary>
        /// Request handle returned by the helper's DownloadManual; StopDownload does nothing while
        /// it is null.
        /// </summary>
        private FileRequest fileReq;
        /// <summary>
        /// Configuration fetched once in OnInitPage; switchToSelectedState and UpdateMenu read
        /// saved passwords from it, while the write paths fetch their own local configuration.
        /// </summary>
        private ObmeRia.Model.IConfiguration config;
        /// <summary>
        /// Set once the user confirms discarding in the exit overlay; from then on
        /// wrap_BlockClosing and PreventKillAction no longer intervene.
        /// </summary>
        private bool ignore_unsaved_changes;
        /// <summary>
        /// Keeps the exit overlay from being opened a second time while it is showing; set before
        /// Show and cleared in a finally block.
        /// </summary>
        private volatile bool isshowBlockDlg;
        /// <summary>
        /// Set by wrap_BlockClosing and cleared by wrap_FreeClosing; PreventKillAction asks the
        /// user only while it is true.
        /// </summary>
        private volatile bool killblocking;
        /// <summary>
        /// Snapshot of AppParam._Speedport_RouterPWD at the last UpdateState refresh; a difference
        /// from the live value forces a refresh.
        /// </summary>
        private string oldSpeedport_Routerpwd;
        /// <summary>
        /// Snapshot of AppParam._Fritzbox_Routerpwd compared the same way in UpdateState.
        /// </summary>
        private string oldFritzbox_Routerpwd;
        /// <summary>
        /// Snapshot of AppParam._Fritzbox_RouterUsername compared the same way in UpdateState.
        /// </summary>
        private string oldFritzbox_RouterUsername;
        /// <summary>
        /// Which detail panel is open; OnCMDBtn_SPEEDPORT_Action_Executed dispatches on it, and the
        /// manual status methods only redraw the panel when it is Manual.
        /// </summary>
        private SP_Detail_CardState _currentCardState;
        /// <summary>
        /// Toggle for enterRouterpassword: a call while it is set closes the overlay and returns
        /// instead of opening a second dialog.
        /// </summary>
        private bool isPwdDlgOpen;
        /// <summary>
        /// Manager created in OnInitPage and shared by reboot, reconnect and
        /// ForceBreakAll_Immediately; the password dialogs create their own instances.
        /// </summary>
        private RouterConfigManager _rcm;
        /// <summary>
        /// True while a reboot or WAN reconnect runs; OnKillActive refuses to leave the page and
        /// isRouteractioninProgress reports it.
        /// </summary>
        private volatile bool RouteractioninProgress;

        /// <summary>
        /// Hands the page identifier PageIDApp.Card_MeinSpeedport_Manual to the base class.
        /// </summary>
        public VMLCard_MeinSpeedport_Manual()
            : base(PageIDApp.Card_MeinSpeedport_Manual)
        {

        }

        /// <summary>
        /// Runs base initialisation first, then sets up the objects every later handler relies on:
        /// the helper singleton, the shared RouterConfigManager and the configuration.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            // The return value is not needed; the registration is undone in OnCleanupPage with the
            // same instance.
            var dummy = _appxWindowHandling.RegisterQueryCancelTarget(this);

            // GetInstance returns the shared helper, so manual download state and firmware checks
            // are read from the same object other callers use.
            _VMLOM2SpeedportHelper = VMLOM2SpeedportHelper.GetInstance();
            _rcm = new RouterConfigManager();

            config = _om2bMM.GetIConfiguration();

        }

        /// <summary>
        /// Undoes the query-cancel registration before the base cleanup, the reverse of the order
        /// in OnInitPage.
        /// </summary>
        public override void OnCleanupPage()
        {
            var dummy = _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }

        /// <summary>
        /// Resets background and list selection, adopts the router and online state from the
        /// main-state snapshot, then refreshes the detail content, closes the right frame and
        /// recomputes which menu entries are enabled.
        /// </summary>
        public override void OnLoaded()
        {
            vm.MainPage.Background = vm.imgBrushDefaultPageBackground;

            if (null != vm)
            {
                if (null != vm._SP_DetailsListbox)
                {
                    if (null != vm._SP_DetailsListbox.ListBox)
                    {
                        // Index -1 clears the selection so no menu entry stays highlighted when
                        // the page is shown again.
                        vm._SP_DetailsListbox.ListBox.SelectedIndex = -1;
                    }
                }
            }

            // When the snapshot is null, _router keeps its previous value and the online texts are
            // left untouched.
            var mainState = _om2bMM.MainState_Snap;
            if (null != mainState)
            {
                this._router = mainState.bestRtrVMD;

                SetRouterName(_router);

                if (mainState.INetAvailable == true)
                {
                    // isOnline must be set before SetManualIsOffline, because that method calls
                    // UpdateMenu and SetManualCardContent, which read it.
                    this.isOnline = true;

                    //initialisation of manual state
                    SetManualIsOffline(!isOnline);

                    vm.inetAvailable.Value = R.S(nameof(LORRAVEX_SPID_Resources.Manual_Online_Modus));
                }
                else
                {
                    this.isOnline = false;
                    vm.inetAvailable.Value = R.S(nameof(LORRAVEX_SPID_Resources.Manual_Offline_Modus));

                    //initialisation of manual state
                    SetManualIsOffline(!isOnline);
                }
          
            }

            // _router was just assigned from the same snapshot, so every field comparison in
            // UpdateState is equal; the refresh there runs only when the credential snapshots
            // differ from AppParam, for example after OnSetActive reset them to "" while a
            // password is stored.
            UpdateState(this._router);
            // Closes any open detail and shows the router overview panel.
            this.resetRightFrame();
            // Runs after UpdateState so the enabled flags reflect credentials that a refresh may
            // just have read.
            ChangeListEntryEnabledState();
        }



        /// <summary>
        /// Prepares the page each time it becomes active: refreshes the router, subscribes to
        /// main-state changes, resets the credential snapshots, clears selection and card state,
        /// rebuilds the menu and sets button states before calling the base.
        /// </summary>
        public override bool OnSetActive()
        {
            // A null snapshot leaves the previous _router in place.
            var mainState = _om2bMM.MainState_Snap;
            if (null != mainState)
            {
                this._router = mainState.bestRtrVMD;
            }

            // Paired with the removal in OnKillActive; each activation that is later left adds and
            // removes the handler once.
            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_nospeedport_MainStateChanged;

            //for update of state after a proccess
            oldSpeedport_Routerpwd = "";
            oldFritzbox_Routerpwd = "";
            oldFritzbox_RouterUsername = "";

            if (null != vm)
            {
                if (null != vm._SP_DetailsListbox)
                {
                    if (null != vm._SP_DetailsListbox.ListBox)
                    {
                        vm._SP_DetailsListbox.ListBox.SelectedIndex = -1;
                    }
                }
            }
            // unknown matches no case in OnCMDBtn_SPEEDPORT_Action_Executed, so the shared card
            // button does nothing until an entry is opened.
            _currentCardState = SP_Detail_CardState.unknown;

            // Hidden, unlike Collapsed, keeps the button's layout space while it is invisible.
            vm.cardFullButtonVisibility.Value = Visibility.Hidden;

            this.SetRouterName(_router);

            // FillList returns without changes when _router is null, so the previous list stays
            // shown in that case.
            this.FillList(this._router);

            this.SetButtonStates(this._router);

            // Cleared here so a flag left from an earlier activation cannot block leaving the page
            // or opening the password dialog.
            this.RouteractioninProgress = false;
            this.isPwdDlgOpen = false;

            // Paired with Free_VM_Resources in OnKillActive.
            vm.Init_VM_Resources();

            return base.OnSetActive();
        }

        /// <summary>
        /// Reacts to main-state changes by updating isOnline, the online/offline text and the
        /// manual panel; the body runs through _doOnGuiDispatcher.Invoke, and a missing event or
        /// new state counts as offline.
        /// </summary>
        private void VMLPageOM2b_nospeedport_MainStateChanged(object sender, VMDMainStateEventArgs e)
        {
            _doOnGuiDispatcher.Invoke(() => {
                // With null-conditional access, a null e or a null _newState both lead to the
                // offline branch at the end.
                if (e?._newState != null)
                {
                    // Comparing with true maps a false INetAvailable into the offline branch.
                    if (true == e?._newState?.INetAvailable)
                    {
                        this.isOnline = true;

                        //initialisation of manual state
                        SetManualIsOffline(!isOnline);

                        vm.inetAvailable.Value = R.S(nameof(LORRAVEX_SPID_Resources.Manual_Online_Modus));
                    }
                    else
                    {
                        this.isOnline = false;
                        vm.inetAvailable.Value = R.S(nameof(LORRAVEX_SPID_Resources.Manual_Offline_Modus));

                        //initialisation of manual state
                        SetManualIsOffline(!isOnline);
                    }
                }
                else
                {
                    this.isOnline = false;
                    vm.inetAvailable.Value = R.S(nameof(LORRAVEX_SPID_Resources.Manual_Offline_Modus));
                    //initialisation of manual state
                    SetManualIsOffline(!isOnline);
                }

            });          
        }

        /// <summary>
        /// Asks the base to block closing and, through its callback, offers the exit overlay once
        /// at a time; a DiscardingConfirmed result frees closing and sets ignore_unsaved_changes,
        /// so later calls do nothing.
        /// </summary>
        private void wrap_BlockClosing()
        {
            // After the user has confirmed discarding, no further blocking is requested.
            if (!ignore_unsaved_changes)
            {
                this.killblocking = true;
                // The callback receives isBlock; the dialog is shown only when blocking is
                // reported and no overlay is currently open.
                base.BlockClosing((isBlock)=>
                {
                    if (isBlock && !isshowBlockDlg)
                    {
                    isshowBlockDlg = true;
                    try
                    {
                        // Only DiscardingConfirmed releases closing; any other result leaves the
                        // block active.
                        if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                        {
                            wrap_FreeClosing();
                            ignore_unsaved_changes = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Fendavel.MSystemHlp.OutputHelper.WriteLine($"ERROR: {e.ToString()}");
                        // Logs the exception and rethrows it with its original stack trace; the
                        // finally block still clears isshowBlockDlg.
                        throw;
                    }
                    finally
                    {
                        isshowBlockDlg = false;
                    }
                }
                });
            }
        }

        /// <summary>
        /// Selects credentials by router type and asks the helper to switch EasySupport on:
        /// IsFritzbox passes username and password, any other router or a null router passes only
        /// the Speedport password with a null user.
        /// </summary>
        internal void ActivateEasySupport()
        {
            string user=null;
            string pwd=null;
            if (null != _router)
            {
                if (_router.IsFritzbox)
                {
                    user = AppParam._Fritzbox_RouterUsername;
                    pwd = AppParam._Fritzbox_Routerpwd;
                }
                else
                {
                  pwd  = AppParam._Speedport_RouterPWD;
                }
            }
            else
            {
                 pwd = AppParam._Speedport_RouterPWD;
            }

            // user and pwd are passed by ref, but they are locals, so whatever the helper assigns
            // to them is not copied back to AppParam here.
            _VMLOM2SpeedportHelper.ChangeEasySupportState(_router, _PM.wndOwnable, ref user, ref pwd, true);

        }

        /// <summary>
        /// Same credential selection as ActivateEasySupport, with the last argument false to switch
        /// EasySupport off.
        /// </summary>
        internal void DeactivateEasySupport()
        {
            string user=null;
            string pwd = null;
            if (null != _router)
            {
                if (_router.IsFritzbox)
                {
                    user = AppParam._Fritzbox_RouterUsername;
                      pwd = AppParam._Fritzbox_Routerpwd;
                }
                else
                {
                   pwd = AppParam._Speedport_RouterPWD;
                }
            }
            else
            {
                pwd = AppParam._Speedport_RouterPWD;
            }

            _VMLOM2SpeedportHelper.ChangeEasySupportState(_router, _PM.wndOwnable, ref user, ref pwd, false);

        }

        /// <summary>
        /// Clears killblocking before releasing, so PreventKillAction stops asking once closing is
        /// free.
        /// </summary>
        private void wrap_FreeClosing()
        {
            this.killblocking = false;
            base.FreeClosing();
        }

        /// <summary>
        /// Returns true when leaving must be refused. Cases: discard already confirmed or no block
        /// requested gives false; an overlay already open gives true; a newly shown overlay gives
        /// false after a confirmed discard and true otherwise.
        /// </summary>
        private bool PreventKillAction()
        {
            if (!ignore_unsaved_changes)
            {
                if (killblocking)
                {
                    if (!isshowBlockDlg)
                    {
                        isshowBlockDlg = true;
                        try
                        {
                            if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                                wrap_FreeClosing();
                                ignore_unsaved_changes = true;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        finally
                        {
                            isshowBlockDlg = false;
                        }
                    }
                    else
                    {
                        // A second leave request while the overlay is still open is refused
                        // without showing another dialog.
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks unsaved changes first, then a running router action; only when both allow leaving
        /// is the handler removed and the resources freed, so a refused leave keeps the
        /// subscription.
        /// </summary>
        public override bool OnKillActive()
        {
            if (PreventKillAction()) return false;

            // A reboot or reconnect in progress keeps the page active until its finally block
            // clears the flag.
            if (this.RouteractioninProgress) return false;


            //the event handler registration need to me removed otherwise the VMLPageOM2b_nospeedport_MainStateChanged
            // will be called twiche after a send mail prosses and stops the progress.
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_nospeedport_MainStateChanged;

            vm.Free_VM_Resources();
            return base.OnKillActive();
        }


        /// <summary>
        /// Adopts a new router snapshot only when something shown on the page changed, then redraws
        /// on the GUI thread; for IsFritzbox routers the transparent background is applied on every
        /// call, and any exception is caught and the method returns.
        /// </summary>
        public void UpdateState(VMDRouter router)
        {
            if (null == router)
            {
                return;
            }
            else
            {
                try
                {
                    // Refreshes when _router is null, when EasySupport state, firmware, local or
                    // WAN address, WAN or router uptime, model or serial differ, or when any
                    // AppParam credential differs from its snapshot; for example a WANUpTime of
                    // 3600 before and 3660 now is enough.
                    if (null == this._router || this._router.eEasySupportState != router.eEasySupportState
                        
                        ||
                        (this._router.FirmwareVersion != router.FirmwareVersion) ||
                    (this._router.LocalIP != router.LocalIP) ||
                    (this._router.WANIP != router.WANIP) ||
                    (this._router.WANUpTime != router.WANUpTime) ||
                    (this._router.UpTime != router.UpTime) ||
                    (this._router.ModelName != router.ModelName) ||
                    (router.SerialNumber != this._router.SerialNumber)
                    || null == _router ||
                   (null != _router &&
                       (
                       oldSpeedport_Routerpwd != AppParam._Speedport_RouterPWD ||
                       oldFritzbox_Routerpwd != AppParam._Fritzbox_Routerpwd ||
                       oldFritzbox_RouterUsername != AppParam._Fritzbox_RouterUsername
                       )
                   )
                       )
                    {
                        // Assigned before the dispatcher call so the lambda works on the new
                        // router.
                        this._router = router;

                        _doOnGuiDispatcher.Invoke(() =>
                        {
                            SetRouterName(this._router);

                            // The open detail is rebuilt only when the selected entry is enabled,
                            // so a disabled entry does not repaint the panel with new data.
                            if (null != vm.SelectedSpeedportDetail.Value)
                            {
                                if (vm.SelectedSpeedportDetail.Value.Value.isEnabled == true)
                                {
                                    this.switchToSelectedState(vm.SelectedSpeedportDetail.Value.Value.SpeedportInfo);
                                }
                            }

                            this.FillList(this._router);

                            // Snapshots are taken after FillList, so the next UpdateState compares
                            // against the credentials this refresh displayed.
                            oldSpeedport_Routerpwd = AppParam._Speedport_RouterPWD;
                            oldFritzbox_Routerpwd = AppParam._Fritzbox_Routerpwd;
                            oldFritzbox_RouterUsername = AppParam._Fritzbox_RouterUsername;

                        });
                    }


                    // Runs whether or not the refresh branch was taken.
                    if (router.IsFritzbox)
                    {
                        SetPageBackGroundForSelection();
                    }

                    
                    return;
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Hides the detail panel and the close button, shows the router overview and clears the
        /// menu selection; the default background is restored only for non-IsFritzbox routers, and
        /// with a null _router it is left as it is.
        /// </summary>
        internal void resetRightFrame()
        {
            vm.cardMainText3Visibility.Value = Visibility.Collapsed;
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Collapsed;

            vm.contentDetailGridVisisbility.Value = Visibility.Collapsed;
            vm.contentDetailRouterVisisbility.Value = Visibility.Visible;

            // The null check runs after vm has already been used above in this method.
            if (null != vm)
            {
                if (null != vm._SP_DetailsListbox)
                {
                    if (null != vm._SP_DetailsListbox.ListBox)
                    {
                        vm._SP_DetailsListbox.ListBox.SelectedIndex = -1;
                    }
                }
            }

            if (null != _router)
            {
                if (!_router.IsFritzbox)
                {
                    vm.MainPage.Background = vm.imgBrushDefaultPageBackground;
                }
            }

        }

        /// <summary>
        /// Close button handler; closing a detail is the same as resetting the right frame.
        /// </summary>
        internal void CMDBtn_Close_Details()
        {
            this.resetRightFrame();
        }

        /// <summary>
        /// Runs the shared card button for the open detail. Firmware has no action, Restart
        /// reboots, IPAddress reconnects the WAN, Manual stops a running download or shows the
        /// manual, and RouterPwd enters or deletes the password before redrawing the password panel
        /// and the list.
        /// </summary>
        internal void OnCMDBtn_SPEEDPORT_Action_Executed()
        {
            switch (_currentCardState)
            {
                case SP_Detail_CardState.Firmware:
                    break;
                case SP_Detail_CardState.Restart:
                    OnCMDBtn_Reboot_Speedport();
                    break;
                case SP_Detail_CardState.IPAddress:
                    OnCMDBtn_Reconnect_WAN();
                    break;
                case SP_Detail_CardState.Manual:
                    // The same button serves as cancel while a download runs and as open or
                    // download otherwise.
                    if (this.isDownloading)
                    {
                        StopDownload();
                    }
                    else
                    {    
                        this.ShowDownloadedManual();
                    }
                    break;
                case SP_Detail_CardState.RouterPwd:

                    // && binds tighter than ||, so this reads: a router is set and either it is
                    // not IsFritzbox with an empty Speedport password, or it is IsFritzbox with an
                    // empty Fritzbox password. Any other case, including a null router, deletes.
                    if (null != _router && string.IsNullOrEmpty(AppParam._Speedport_RouterPWD) && !_router.IsFritzbox ||
                          (null != _router && string.IsNullOrEmpty(AppParam._Fritzbox_Routerpwd) && _router.IsFritzbox))
                    {
                        this.enterRouterpassword(_router);
                    }
                    else
                    {
                        this.deleteRouterPasword();
                    }

                    // Redraws the password panel so its texts reflect the credentials just entered
                    // or removed.
                    this.switchToSelectedState(OM2ListItemSettings.ItemSpeedportInfo.enter_password);

                    // Rebuilding the list also refreshes the menu second lines and enabled flags
                    // from the new credentials.
                    this.FillList(this._router);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes stored credentials for the current router. IsFritzbox clears the Fritzbox user,
        /// password and saved entry, pushes empty credentials through MisMain and returns;
        /// otherwise the Speedport password is cleared in config, AppParam and the snapshot, and
        /// IsTR064_I2 routers also lose the saved MAC and get an EasySupport state refresh.
        /// </summary>
        private void deleteRouterPasword()
        {
            // This local shadows the config field with a freshly fetched configuration.
            var config = _om2bMM.GetIConfiguration();
            if (null != _router) 
            {
                if (_router.IsFritzbox)
                {
                    AppParam._Fritzbox_RouterUsername = "";
                    AppParam._Fritzbox_Routerpwd = "";
                    config.Fritzbox_Entry_1_Device_MAC = "";
                    config.Fritzbox_Entry_1_Device_PWD = "";
                    config.Fritzbox_Entry_1_Device_Username = "";

                    _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = "" }); });
                    return;
                }
            }

            // Only IsTR064_I2 routers have their saved MAC cleared and credentials reset in the
            // main model; other routers skip straight to the password fields below.
            if (_router.IsTR064_I2)
            {
                config.Speedport_Entry_1_Device_MAC = "";

                _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = "" }); });

                // DeviceID is copied to a local so the dispatched lambda captures that value
                // rather than reading _router later.
                var Device_ID = this._router.DeviceID;
                _doOnGuiDispatcher.Invoke(() => _om2bMM.MisMain((mMain) => { mMain.ForceRouterAcquireEasySupportState(Device_ID); }));

            }
            config.Speedport_Entry_1_Device_PWD = "";
            AppParam._Speedport_RouterPWD = "";
            // Setting the snapshot to the same empty value as AppParam keeps the next UpdateState
            // from treating this deletion as a credential change.
            oldSpeedport_Routerpwd = "";
        }

        /// <summary>
        /// Transparent background used while a detail panel is open.
        /// </summary>
        internal void SetPageBackGroundForSelection()
        {
            vm.MainPage.Background = System.Windows.Media.Brushes.Transparent;
        }

        /// <summary>
        /// Opens the detail panel for one menu entry: common elements are collapsed and the
        /// EasySupport hint is cleared first, then the branch for the entry sets image, texts,
        /// button and _currentCardState.
        /// </summary>
        internal void switchToSelectedState(OM2ListItemSettings.ItemSpeedportInfo ItemSpeedportInfo)
        {
            // Every branch starts from this collapsed state, so a field a branch does not set
            // stays hidden.
            vm.cardMainText3Visibility.Value = Visibility.Collapsed;
            vm.contentDetailGridVisisbility.Value = Visibility.Visible;
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Collapsed;
            vm.contentDetailRouterVisisbility.Value = Visibility.Collapsed;
            vm.EasySupportVisibility.Value = Visibility.Collapsed;
            vm.EasySupportButtonVisibility.Value = Visibility.Collapsed;
            vm.privacyVisisbility.Value = Visibility.Collapsed;

            vm.cardMainTextEasySupportHint.Value = "";

            // Applied before the switch so every entry, including manual and password, gets the
            // transparent background.
            SetPageBackGroundForSelection();

            switch (ItemSpeedportInfo)
            {
                // Firmware entry: isFirmwareOutDated stays null for IsFritzbox routers, since
                // CheckFirmware runs only for other routers, and the null, true and false cases
                // choose image, captions, EasySupport hint and isEasySupportActive.
                case OM2ListItemSettings.ItemSpeedportInfo.firmware:

                    vm.HyperLinkBtnVisibility.Value = Visibility.Collapsed;

                    vm.EasySupportVisibility.Value = Visibility.Visible;
                    vm.ImageSrcVisibility.Value = Visibility.Visible;
                    vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_ServiceCheck);

                    HideProgressAndCancel();
                    // Nullable so the IsFritzbox case and a null helper result share the first
                    // branch below.
                    bool? isFirmwareOutDated = null;
                    if (!_router.IsFritzbox)
                    {
                        isFirmwareOutDated = this._VMLOM2SpeedportHelper.CheckFirmware(_router);
                    }

                    vm.cardMainTextCapitation.Value = "";
                    vm.cardMainTextEasySupportHint.Value = "";

                    // No firmware verdict: IsFritzbox shows its version, others the up-to-date
                    // text; isEasySupportActive is false only when EasySupport is DISABLED on a
                    // non-IsFritzbox router.
                    if (null == isFirmwareOutDated)
                    {
                        if (_router.IsFritzbox)
                        {
                            this.MenuFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_Router_Version))}{_router.FirmwareVersion}";
                        }
                        else
                        {
                            this.MenuFirmwareSecondLineText= $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_FirmwareUpToDate))}";
                        }


                        vm.cardMainTextCapitation.Value = "";

                        vm.cardMainText2.Value = "";

                        vm.cardMainTextEasySupportHint.Value = "";

                        // ENABLED, DISABLED on a non-IsFritzbox router, and every other state are
                        // handled as three separate cases.
                        if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.ENABLED)
                        {
                            //Spedpory EasySupportActive
                            vm.cardMainTextCapitation.Value = "";
                            vm.isEasySupportActive.Value = true;
                        }
                        else if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.DISABLED && !_router.IsFritzbox)
                        {
                            //Spedpory DeactivateSupport
                            vm.cardMainTextCapitation.Value = "";
                            vm.isEasySupportActive.Value = false;
                        }
                        else
                        {
                            //another or unknown router
                            vm.cardMainTextCapitation.Value = "";
                            vm.isEasySupportActive.Value = true;
                        }

                    }
                    else if (isFirmwareOutDated == true)
                    {
                        // Outdated firmware: EasySupport starts inactive, the warning image and
                        // caption are shown, and ENABLED or UNKNOWN states set it active again.
                        vm.isEasySupportActive.Value = false;
                        this.MenuFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.Not_Recommended))}";

                        vm.cardMainTextCapitation.Value= $"{R.S(nameof(LORRAVEX_SPID_Resources.Speedport_Firmware_notUpToDate))}";
                        vm.ImageSrc.Value =
                            ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_ServiceCheckWarning);

                        if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.ENABLED)
                        {
                            //Speedport EasySupportActive
                            vm.cardMainTextEasySupportHint.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.EasySupportActive_Hint))}";
                            vm.isEasySupportActive.Value = true;
                        }

                        if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.DISABLED && !_router.IsFritzbox)
                        {
                            //Speedport DeactivateSupport
                            vm.cardMainTextEasySupportHint.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.EasySupportInActive_Hint))}";
                        }

                        if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.UNKNOWN)
                        {
                            //Speedport State unknown state
                            vm.cardMainTextEasySupportHint.Value = "";
                            vm.isEasySupportActive.Value = true;

                        }

                    }
                    else
                    {
                        // Current firmware: ENABLED shows the router image and the EasySupport
                        // caption and hint, DISABLED on a non-IsFritzbox router shows the inactive
                        // hint, and any other state marks EasySupport active with an empty
                        // caption.
                        vm.isEasySupportActive.Value = false;
                        if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.ENABLED)
                        {
                            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Speedport);
                            vm.isEasySupportActive.Value = true;

                            vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.EasySupport_Activate_PageCaps))}";
                            vm.cardMainTextEasySupportHint.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.EasySupportActive_Hint))}";
                            this.MenuFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_EasySupport_Enabled))}";

                        }
                        else if (_router.eEasySupportState == Fendavel.MInfraIS2.Info.EasySupportStates.DISABLED && !_router.IsFritzbox)
                        {
                            vm.cardMainTextCapitation.Value = $"";
                            vm.cardMainTextEasySupportHint.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.EasySupportInActive_Hint))}";
                        }
                        else
                        {
                            vm.isEasySupportActive.Value = true;
                            vm.cardMainTextCapitation.Value = $"";
                        }
                    }

                    // The second text line is composed the same way for all three firmware cases:
                    // model short name, then firmware version.
                    vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Router_Speed_Text2_Speedport))}{_router.ShortModelName}{R.S(nameof(LORRAVEX_SPID_Resources.Router_Speed_Text2_Firmware))}{_router.FirmwareVersion}";
                    // The menu entry's second line comes from GetFrimwareSecondLine, so the menu
                    // and the panel are derived from the same isFirmwareOutDated value.
                    vm.Menu_RouterFirmWare.Value.ItemHeaderValue1 = GetFrimwareSecondLine(isFirmwareOutDated, _router.eEasySupportState);

                    vm.cardFullButtonVisibility.Value = Visibility.Hidden;
                    // Firmware has no card action, so the full button stays hidden.
                    this._currentCardState = SP_Detail_CardState.Firmware;
                    vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;

                    break;

                // Restart entry: shows the reset image and a type-specific explanation and arms
                // the full button for OnCMDBtn_Reboot_Speedport.
                case OM2ListItemSettings.ItemSpeedportInfo.restart:

                    vm.HyperLinkBtnVisibility.Value = Visibility.Collapsed;

                    vm.ImageSrcVisibility.Value = Visibility.Visible;
                    vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Reset);

                    HideProgressAndCancel();
                    vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Restart_Capitation))}";

                    // With a null _router the explanation text keeps whatever the previous panel
                    // left.
                    if (_router != null)
                    {
                        if (_router.IsFritzbox)
                        {
                            vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.FritzBox_Restart_Text2))}";

                        }
                        else
                        {
                            vm.cardMainText2.Value =
                                $"{R.S(nameof(LORRAVEX_SPID_Resources.Speedport_Restart_Text2))}";
                        }
                    }

                    vm.cardMainTextEasySupportHint.Value = "";
                    vm.cardFullButtonText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Restart))}";
                    vm.cardFullButtonVisibility.Value = Visibility.Visible;
                    this._currentCardState = SP_Detail_CardState.Restart;
                    vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;

                    break;
                // Address and privacy entry: shows the uptime of the WAN address and arms the full
                // button for the reconnect.
                case OM2ListItemSettings.ItemSpeedportInfo.dataprivacy:

                    vm.HyperLinkBtnVisibility.Value = Visibility.Collapsed;
                    vm.privacyVisisbility.Value = Visibility.Visible;

                    vm.ImageSrcVisibility.Value = Visibility.Visible;
                    vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_NetworkID);

                    HideProgressAndCancel();
                    vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.IP_Detail_Text))}";
                    vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.IP_Detail_Text2))}";
                    // WANUpTime is read as seconds. For example 90061 s has Days 1 and uses the
                    // day and hour formats, 5400 s has Hours 1 and uses hours and minutes, and 300
                    // s falls through to minutes only.
                    var dt = TimeSpan.FromSeconds(_router.WANUpTime);
                    if (dt.Days > 0)
                    {
                        vm.privacyIPUsageDuration.Value = dt.ToString(R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_DayFormat)))
                            + R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_DayFormat_Space))
                            + dt.ToString(R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_HourFormat)))
                            + R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_Hours));
                    }
                    else if (dt.Hours > 0)
                    {
                        vm.privacyIPUsageDuration.Value = dt.ToString(R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_HourFormat)))
                            + R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_Hour_Space))
                            + dt.ToString(R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_MinuteFormat)))
                            + R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_Minutes));
                    }
                    else
                    {
                        vm.privacyIPUsageDuration.Value = dt.ToString(R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_MinuteFormat)))
                            + R.S(nameof(LORRAVEX_SPID_Resources.IPUsageDuration_Minutes));
                    }

                    vm.cardFullButtonText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.IP_Detail_ConnectAction))}";
                    vm.cardFullButtonVisibility.Value = Visibility.Visible;
                    // IPAddress makes the card button call OnCMDBtn_Reconnect_WAN.
                    this._currentCardState = SP_Detail_CardState.IPAddress;
                    vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;

                    break;
                // The state is set before SetManualCardContent because the manual status methods
                // only redraw the panel while the state is Manual.
                case OM2ListItemSettings.ItemSpeedportInfo.manual:

                    this._currentCardState = SP_Detail_CardState.Manual;
                    this.SetManualCardContent();

                    break;

                // Password entry: texts depend on whether a password is saved in the configuration
                // field for the router type, not on the in-memory AppParam value; the action is
                // the hyperlink button, so the full button is collapsed.
                case OM2ListItemSettings.ItemSpeedportInfo.enter_password:

                    this._currentCardState = SP_Detail_CardState.RouterPwd;

                    vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;
                    vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_PwIcon);

                    vm.cardMainTextCapitation.Value= $"{R.S(nameof(LORRAVEX_SPID_Resources.Password_Detail_Text))}";

                    // When no password is saved, a router-type specific explanation is shown with
                    // Password_Detail_Change as the link text; otherwise the generic text with
                    // Password_Detail_Enter.
                    if ((string.IsNullOrEmpty(config.Speedport_Entry_1_Device_PWD) && _router.IsFritzbox == false) ||
                        (string.IsNullOrEmpty(config.Fritzbox_Entry_1_Device_PWD) && _router.IsFritzbox))
                    {
                        if (null != _router)
                        {
                            if (_router.IsFritzbox)
                            {
                                vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.FritzBox_Password_Detail_Text2))}";
                            }
                            else
                            {
                                vm.cardMainText2.Value =
                                    $"{R.S(nameof(LORRAVEX_SPID_Resources.Speedport_Password_Detail_Text2))}";
                            }
                        }
                        vm.HyperLinkBtnText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Password_Detail_Change))}";
                    }
                    else
                    {
                        vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Password_Detail_Text2_1))}";
                        vm.HyperLinkBtnText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Password_Detail_Enter))}";
                    }

                    vm.cardFullButtonVisibility.Value = Visibility.Collapsed;

                    vm.HyperLinkBtnVisibility.Value = Visibility.Visible;

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the firmware menu second line. A false verdict gives the up-to-date text, or the
        /// EasySupport-enabled text when EasySupport is ENABLED; a true verdict gives the
        /// not-up-to-date text; a null verdict falls back to the IsFritzbox version line (with the
        /// unknown text when no version is known) or the up-to-date text for other routers.
        /// </summary>
        private string GetFrimwareSecondLine(bool? isFirmwareOutDated, Fendavel.MInfraIS2.Info.EasySupportStates eEasySupportState)
        {
            String ManualFirmwareSecondLineText;
            if(_router.IsFritzbox)
            {
                if (!string.IsNullOrEmpty(_router.FirmwareVersion))
                {
                    ManualFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_Router_Version))}{_router.FirmwareVersion}";
                }
                else
                {
                    ManualFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_Router_Version))}{R.S(nameof(LORRAVEX_SPID_Resources._Unknown))}";
                }
            }
            else
            {
                ManualFirmwareSecondLineText = $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_FirmwareUpToDate))}";
            }

            // The fallback computed above is returned only when no verdict was passed.
            if (isFirmwareOutDated!= null)
            {
                if (!(bool)isFirmwareOutDated)
                {
                        if(eEasySupportState != Fendavel.MInfraIS2.Info.EasySupportStates.ENABLED)
                        {
                            return $"{R.S(nameof(LORRAVEX_SPID_Resources.Firmware_FirmwareUpToDate))}";
                        }
                        else
                        {
                            return $"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_EasySupport_Enabled))}";
                        }
                }
                else
                {
                    return $"{R.S(nameof(LORRAVEX_SPID_Resources.Speedport_Firmware_notUpToDate))}";
                }
            }

            return ManualFirmwareSecondLineText;
        }

        /// <summary>
        /// Chooses the manual panel in order of precedence: a running download, offline with no
        /// stored copy, stored copy, available to download, not available.
        /// </summary>
        private void SetManualCardContent()
        {
            if (this.isDownloading)
            {
                this.ManauladownloadStarted();
            }
            else
            {
                // Offline with no stored copy hands over to SetManualIsOffline(true); that call
                // takes its offline branch and does not call back here, so the two methods do not
                // recurse.
                if (!isOnline)
                {
                    if (!_VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                    {
                        this.SetManualIsOffline(!this.isOnline);
                        return;
                    }
                }

                // A stored copy is shown whether or not the page is online.
                if (_VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                {
                    this.ManauladownloadEnd();
                }
                else
                {
                    if (_VMLOM2SpeedportHelper.isManualAvailable2Load(_router))
                    {
                        this.ManauladownloadAvailable();
                    }
                    else
                    {
                        this.ManauladownloadNotAvailable();
                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds the side menu for rtr after refreshing its texts and enabled flags. Both vm and
        /// rtr must be non-null. IsFritzbox routers get 7 entries ending in the password entry;
        /// other routers get 9 with the manual entry before the password entry; default
        /// OM2ListItemSettings items sit between the named entries.
        /// </summary>
        private void FillList(VMDRouter rtr)
        {
            if (null != vm)
            {
                if (null == rtr)
                {
                    return;
                }

                // Texts and flags are refreshed on the shared menu items before they are placed
                // into the list.
                this.UpdateMenu();

                ChangeListEntryEnabledState();

                // Clearing and re-adding means a selection in the list does not survive a rebuild.
                vm.SpeedportDetailsList.Clear();
                vm.SpeedportDetailsList.Add(vm.Menu_RouterFirmWare);
                vm.SpeedportDetailsList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
                vm.SpeedportDetailsList.Add(vm.Menu_Restart);
                vm.SpeedportDetailsList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
                vm.SpeedportDetailsList.Add(vm.Menu_Privacy);
                vm.SpeedportDetailsList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
                if (rtr.IsFritzbox)
                {
                    vm.SpeedportDetailsList.Add(vm.Menu_Pwd);
                }
                else
                {
                    vm.SpeedportDetailsList.Add(vm.Menu_Manual);
                    vm.SpeedportDetailsList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
                    vm.SpeedportDetailsList.Add(vm.Menu_Pwd);
                }
            }
        }

        /// <summary>
        /// Enables or disables the firmware, restart and privacy entries. IsFritzbox routers that
        /// do not require credentials are enabled; a router whose type-specific AppParam password
        /// is empty is disabled; everything else, including a null router, is enabled.
        /// </summary>
        private void ChangeListEntryEnabledState()
        {
            // Checked first, so an IsFritzbox router without RequiresCredentials stays enabled
            // even with an empty password.
            if ((null != _router) && (((_router.IsFritzbox) && (_router.RequiresCredentials==false))))
            {
                vm.Menu_RouterFirmWare.Value.isEnabled = true;
                vm.Menu_Restart.Value.isEnabled = true;
                vm.Menu_Privacy.Value.isEnabled = true;
            }
            else if ((null != _router)
                && (string.IsNullOrEmpty(AppParam._Speedport_RouterPWD)) && (!_router.IsFritzbox) ||
                ((null != _router) && (string.IsNullOrEmpty(AppParam._Fritzbox_Routerpwd)) && (_router.IsFritzbox)))
            {
                // Disabled entries are also skipped by UpdateState when it redraws the selected
                // detail.
                vm.Menu_RouterFirmWare.Value.isEnabled = false;
                vm.Menu_Restart.Value.isEnabled = false;
                vm.Menu_Privacy.Value.isEnabled = false;
            }
            else
            {
                vm.Menu_RouterFirmWare.Value.isEnabled = true;
                vm.Menu_Restart.Value.isEnabled = true;
                vm.Menu_Privacy.Value.isEnabled = true;
            }

        }

        /// <summary>
        /// Shows the model name for TR64 routers and the Unknown text for any other or null router.
        /// </summary>
        private void SetRouterName(VMDRouter router)
        {
            if (null != router)
            {
                if (router.IsTR64Router)
                {
                    vm.routerName2.Value = router.ModelName;
                    return;
                }
            }

            vm.routerName2.Value = R.S(nameof(LORRAVEX_SPID_Resources.Unknown));
        }

        private void setShowManualBtnState(VMDRouter router)
        {
        }

        /// <summary>
        /// The password button is enabled for TR64 routers only; any other or null router disables
        /// it.
        /// </summary>
        private void setRouterPwdBtnState(VMDRouter router)
        {
            if (null != router)
            {
                if (router.IsTR64Router)
                {
                    vm.passwordBtnEnabled.Value = true;
                    return;
                }
            }

            vm.passwordBtnEnabled.Value = false;
        }

        /// <summary>
        /// Sets the button states for the given router when the page becomes active.
        /// </summary>
        private void SetButtonStates(VMDRouter router)
        {
            setShowManualBtnState(router);
            setRouterPwdBtnState(router);
        }

        /// <summary>
        /// Refreshes the second lines of the menu entries for a TR64 router on the GUI thread;
        /// other or null routers leave the texts unchanged.
        /// </summary>
        private void UpdateMenu()
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                if (null != _router)
                {
                    if (_router.IsTR64Router)
                    {
                        setRouterPwdBtnState(_router);

                        // IsFritzbox routers that require credentials show the login hint and the
                        // local address only, since their last start date and WAN address are not
                        // read here.
                        if (!_router.IsFritzbox || _router.RequiresCredentials == false)
                        {
                            vm.Menu_Restart.Value.ItemHeaderValue1 = $"{R.S(nameof(LORRAVEX_SPID_Resources.Restart_Last))}{_router.GetLastRouterStartDate()}";

                            vm.Menu_Privacy.Value.ItemHeaderValue1 = $"{R.S(nameof(LORRAVEX_SPID_Resources.Router_InternetProtocolAdress_Local))}{_router.LocalIP}{R.S(nameof(LORRAVEX_SPID_Resources.Router_InternetProtocolAdress_WAN))}{_router.WANIP}";
                        }
                        else
                        {
                            vm.Menu_Restart.Value.ItemHeaderValue1 =  $"{R.S(nameof(LORRAVEX_SPID_Resources.PasswordLogin))}";

                            vm.Menu_Privacy.Value.ItemHeaderValue1 = $"{R.S(nameof(LORRAVEX_SPID_Resources.Router_InternetProtocolAdress_Local))}{_router.LocalIP}{R.S(nameof(LORRAVEX_SPID_Resources.Router_InternetProtocolAdress_WAN_Empfangslimit))}";
                        }

                       
                        // Entered or not-entered text, based on the saved configuration password
                        // for the router type.
                        vm.Menu_Pwd.Value.ItemHeaderValue1 = ((!string.IsNullOrEmpty(config.Speedport_Entry_1_Device_PWD) && _router.IsFritzbox==false)
                                      || (!string.IsNullOrEmpty(config.Fritzbox_Entry_1_Device_PWD) && _router.IsFritzbox)) ?
                                      $"{R.S(nameof(LORRAVEX_SPID_Resources.Router_Access_Data_Entered))}" :
                                                                $"{R.S(nameof(LORRAVEX_SPID_Resources.Router_Access_Data_Not))}";

                        // CheckFirmware is called for IsFritzbox routers here too, unlike in
                        // switchToSelectedState, and its result goes straight into
                        // GetFrimwareSecondLine.
                        vm.Menu_RouterFirmWare.Value.ItemHeaderValue1 = this.GetFrimwareSecondLine(this._VMLOM2SpeedportHelper.CheckFirmware(_router), this._router.eEasySupportState);

                        // The three manual checks run in order and later ones overwrite earlier
                        // ones; for example offline, not stored and loadable ends with
                        // Manual_Not_Available from the last check.
                        if (this._VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                        {
                            SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_Status_Loaded))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                        }
                        else
                        {
                           SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_Status_Available))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                        }

                        if (!this._VMLOM2SpeedportHelper.isManualAvailable2Load(_router))
                        {
                            SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Not_Available))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                        }

                        // When offline, only a stored manual keeps a usable status line.
                        if (this.isOnline == false && !this._VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                        {
                            SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Not_Available))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Opens the stored manual PDF or starts a download for a TR64 router; with no router or
        /// any other router a message box is shown and its result is not used.
        /// </summary>
        internal void ShowDownloadedManual()
        {
            if (null != _router)
            {
                if (_router.IsTR64Router)
                {
                    if (this._VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                    {
                        this._VMLOM2SpeedportHelper.OpenPDF(this._router, this.SafeOwner(), _om2bMM);
                    }
                    else
                    {
                        this.DownloadManual();
                    }
                    return;
                }             
            }

            var result = _om2bMM.MessageBox(SafeOwner(), R.S(nameof(LORRAVEX_SPID_Resources.FirmwareCommon_Caption_WarningNoRouter)),
                R.S(nameof(LORRAVEX_SPID_Resources.FirmwareUpdateAvailable_Modus_OKMessageHintNoRouter)), MessageBoxButton.OK, MessageBoxImage.Asterisk);

        }

        /// <summary>
        /// Shows the password dialog for router, checks the entered credentials through its own
        /// RouterConfigManager and then stores them, goes into the retry dialog on an authorization
        /// error, or shows the manager's error message. Calling it while the dialog flag is set
        /// closes the overlay and resets the flag instead.
        /// </summary>
        internal void enterRouterpassword(VMDRouter router)
        {
            if (this.isPwdDlgOpen)
            {
                this.ShowOverlayWindow(false);
                this.isPwdDlgOpen = false;
                return;
            }
            // Set before the dialog so a second call while this one is open takes the early return
            // above.
            this.isPwdDlgOpen = true;

            string newRTRPwd = "";
            string newRTRUser = "";
            bool saveToftp = false;

            RouterConfigManager rcm = new RouterConfigManager();

            DlgPasswordResult res;
            var dlgTitel=R.S(nameof(LORRAVEX_SPID_Resources.Router_Access_Data_Caption));
            if (router.IsFritzbox)
            {
                dlgTitel = R.S(nameof(LORRAVEX_SPID_Resources.CommonRouter_Entry_SouterPassword_Caption));
            }
            // INIT opens the dialog for a first entry with an empty username; user, password and
            // the save option come back through out parameters.
            res = DlgPassword.Show(_PM.wndOwnable, "", dlgTitel,
                DlgPassword.DlgPassword_Option.INIT,
                router, "", out newRTRUser, out newRTRPwd, out saveToftp);

            // The overlay is shown after the dialog has returned, while the check runs, and is
            // cleared at the end of the method for every path.
            ShowOverlayWindow(true);

            if (res == DlgPasswordResult.OK)
            {
                TR64_ReturnValues val = rcm.CheckRouterPWD(this._PM.wndOwnable, router, newRTRUser, newRTRPwd);
                ShowOverlayWindow(true);

                // The branches read rcm._TR64_ReturnValues as set by CheckRouterPWD.
                if (rcm._TR64_ReturnValues == TR64_ReturnValues.Authorization_Error)
                {
                    // A non-IsFritzbox password with special characters makes the retry dialog
                    // show the special-character option with an empty username; otherwise the
                    // typed username is passed on.
                    if (rcm.PwdContainsSpecialChar(newRTRPwd) && !router.IsFritzbox)
                    {
                        this.reeterRouterpassword(router, true, "");
                    }
                    else
                    {
                        this.reeterRouterpassword(router, false, newRTRUser);
                    }
                }
                else if (rcm._TR64_ReturnValues == TR64_ReturnValues.Success)
                {
                    // The AppParam values are updated on every success; the saved configuration is
                    // written only when the user chose to save.
                    if (router.IsFritzbox)
                    {
                        AppParam._Fritzbox_Routerpwd = newRTRPwd;
                        AppParam._Fritzbox_RouterUsername = newRTRUser;
                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Fritzbox_Entry_1_Device_MAC = router.MAC; // save cur router as fritzbox
                            config.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
                            config.Fritzbox_Entry_1_Device_Username = newRTRUser;
                        }

                        // Pushes the credentials to the main model for this router's MAC so other
                        // components use them.
                        _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = newRTRUser, Password = newRTRPwd }); });
                        
                    }
                    else
                    {
                        // The MAC saved with the password and the main-model update follow
                        // this._router.IsTR064_I2, not the router argument.
                        AppParam._Speedport_RouterPWD = newRTRPwd;//Neuen Router-PW in Anwendung sofort speichern

                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Speedport_Entry_1_Device_PWD = newRTRPwd;
                            // For routers that are not IsTR064_I2 the saved MAC is cleared, so the
                            // stored password is not tied to a MAC.
                            if (this._router.IsTR064_I2)
                            {
                                config.Speedport_Entry_1_Device_MAC = this._router.MAC;
                            }
                            else
                            {
                                config.Speedport_Entry_1_Device_MAC = ""; //delete speedport mac if i1 router
                            }
                        }
                        // IsTR064_I2 routers get the new credentials in the main model and then a
                        // forced EasySupport state refresh, with DeviceID copied to a local first.
                        if (this._router.IsTR064_I2)
                        {
                            _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = newRTRPwd }); });
                            //AcquireEasySupportState
                            var Device_ID = this._router.DeviceID;
                            _doOnGuiDispatcher.Invoke(() =>
                            {
                                _om2bMM.MisMain((mMain) => { mMain.ForceRouterAcquireEasySupportState(Device_ID); });
                            }
                            );
                        }
                    }
                }
                else
                {
                    // Errors other than success or an authorization failure end the flow with the
                    // manager's message; no credentials are stored.
                    rcm.ShowTR064Errormessage(this.SafeOwner(), R.S(nameof(LORRAVEX_SPID_Resources.Missing_router_password_dialog_caption)), rcm._TR64_ReturnValues);
                }

            }

            // Reached on every path after the dialog, so the overlay and the open flag are cleared
            // even when the user cancelled.
            this.ShowOverlayWindow(false);
            this.isPwdDlgOpen = false;
        }

        /// <summary>
        /// Sets the Dialoghelper.showOverlay attached property on the application's main window.
        /// </summary>
        private void ShowOverlayWindow(bool overlayOpen)
        {
            Application.Current.MainWindow.SetValue(Dialoghelper.showOverlay, overlayOpen);
        }

        /// <summary>
        /// Shows the password dialog again for as long as the check reports Authorization_Error.
        /// Cancel sets AbortedBeforeCheck and leaves; success stores the credentials as in
        /// enterRouterpassword; any other result shows the error message. For example a wrong then
        /// a correct password takes two passes and ends with the break on success.
        /// </summary>
        internal void reeterRouterpassword(VMDRouter router, bool pwdContainsSpecialChars, string username)
        {
            RouterConfigManager rcm = new RouterConfigManager();
            TR64_ReturnValues val = TR64_ReturnValues.Authorization_Error;
            // The loop starts with Authorization_Error so the dialog is shown at least once.
            while (val == TR64_ReturnValues.Authorization_Error)
            {
                string newRTRPwd = "";
                string newRTRUser = "";
                bool saveToftp = false;

                // WRONG_PWD by default, WRONG_PWD_SPECIAL_CHAR when the previous password had
                // special characters.
                DlgManagerNS.DlgPassword.DlgPassword_Option passwordOption=DlgManagerNS.DlgPassword.DlgPassword_Option.WRONG_PWD;
                if (pwdContainsSpecialChars) passwordOption=DlgManagerNS.DlgPassword.DlgPassword_Option.WRONG_PWD_SPECIAL_CHAR;
                var dlgTitel = R.S(nameof(LORRAVEX_SPID_Resources.Router_Access_Data_Caption));
                if (router.IsFritzbox)
                {
                    dlgTitel = R.S(nameof(LORRAVEX_SPID_Resources.CommonRouter_Entry_SouterPassword_Caption));
                }
                // username prefills the dialog; for IsFritzbox routers it carries the username
                // from the last failed try.
                var res = DlgPassword.Show(this._PM.wndOwnable, "", dlgTitel,
                passwordOption,    router, username, out newRTRUser, out newRTRPwd, out saveToftp);

                ShowOverlayWindow(true);

                // Anything other than OK counts as cancel and is handled in the last branch.
                if (res == DlgPasswordResult.OK)
                {
                    val = rcm.CheckRouterPWD(this._PM.wndOwnable, router, newRTRUser, newRTRPwd);
                    ShowOverlayWindow(true);

                    // The result is read from rcm._TR64_ReturnValues, while val keeps the loop
                    // condition.
                    if (rcm._TR64_ReturnValues == TR64_ReturnValues.Success)
                    {
                        if (router.IsFritzbox)
                        {
                            AppParam._Fritzbox_Routerpwd = newRTRPwd;
                            AppParam._Fritzbox_RouterUsername = newRTRUser;
                            if (saveToftp)
                            {
                                var config = _om2bMM.GetIConfiguration();
                                config.Fritzbox_Entry_1_Device_MAC = router.MAC;
                                config.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
                                config.Fritzbox_Entry_1_Device_Username = newRTRUser;
                            }
                            _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = newRTRUser, Password = newRTRPwd }); });
                        }
                        else
                        {
                            AppParam._Speedport_RouterPWD = newRTRPwd;//Neuen Router-PW in Anwendung sofort speichern

                            if (saveToftp)
                            {
                                var config = _om2bMM.GetIConfiguration();
                                config.Speedport_Entry_1_Device_PWD = newRTRPwd;
                                if (this._router.IsTR064_I2)
                                {
                                    config.Speedport_Entry_1_Device_MAC = this._router.MAC;
                                }
                                else
                                {
                                    config.Speedport_Entry_1_Device_MAC = ""; //delete speedport mac if i1 router
                                }
                            }

                            if (this._router.IsTR064_I2)
                            {
                                _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = newRTRPwd }); });
                                //AcquireEasySupportState
                                var Device_ID = this._router.DeviceID;
                                _doOnGuiDispatcher.Invoke(() =>
                                {
                                    _om2bMM.MisMain((mMain) => { mMain.ForceRouterAcquireEasySupportState(Device_ID); });
                                }
                                );
                            }
                        }

                        // Leaves the loop after storing; val is Success at this point anyway.
                        break;
                    }
                    else if (rcm._TR64_ReturnValues == TR64_ReturnValues.Authorization_Error)
                    {
                        if (!router.IsFritzbox)
                        {
                            // For non-IsFritzbox routers the next dialog's option follows whether
                            // the password just typed has special characters.
                            pwdContainsSpecialChars = rcm.PwdContainsSpecialChar(newRTRPwd);

                        }
                        else
                        {
                            // For IsFritzbox routers the special-character option is not used and
                            // the typed username is kept for the next dialog.
                            pwdContainsSpecialChars = false;
                            username = newRTRUser;
                        }
                    }
                    else
                    {
                        // Any other result ends the retries after showing the manager's error
                        // message.
                        rcm.ShowTR064Errormessage(this.SafeOwner(), R.S(nameof(LORRAVEX_SPID_Resources.Missing_router_password_dialog_caption)), rcm._TR64_ReturnValues);
                        break;
                    }

                }
                else
                {
                    // Cancel leaves the loop without a check or any stored change.
                    val = TR64_ReturnValues.AbortedBeforeCheck;
                    break;
                }
            }

            // The overlay was raised inside the loop and is cleared here on every exit.
            ShowOverlayWindow(false);
        }

        /// <summary>
        /// Asks the shared manager to break off the running router call for the current router;
        /// before OnInitPage _rcm is null and nothing happens.
        /// </summary>
        public void ForceBreakAll_Immediately()
        {
            if (this._rcm != null)
            {
                this._rcm.BreakRoutermanagementCall(_router);
            }
        }

        /// <summary>
        /// Lets callers outside the page see whether a reboot or reconnect is running.
        /// </summary>
        public bool isRouteractioninProgress()
        {
            return this.RouteractioninProgress;
        }

        /// <summary>
        /// Reconnects the WAN through the shared manager with the stored credentials for the router
        /// type; credentials the manager returns are stored as in the password dialog, failures
        /// show an error message, exceptions are caught, and the home page is opened afterwards.
        /// </summary>
        internal void OnCMDBtn_Reconnect_WAN()
        {
            // Set before the try so the finally block always clears it, including on the early
            // returns.
            this.RouteractioninProgress = true;
            try
            {

                // Without a router the current snapshot is tried; if it still has none the method
                // returns and the finally block opens the home page.
                if (null == _router)
                {
                    var mainState = _om2bMM.MainState_Snap;
                    if (null != mainState)
                    {
                        this._router = mainState.bestRtrVMD;
                    }

                    if (null == _router)
                    {
                        return;
                    }
                }

                if (null == _router)
                {
                    return;
                }

                string newRTRPwd = "";
                string newRTRUser = "";
                string newUname = null;
                bool saveToftp;
                string pwd;

                // IsFritzbox routers use username and password; other routers pass a null username
                // with the Speedport password.
                if (this._router.IsFritzbox)
                {
                    pwd = AppParam._Fritzbox_Routerpwd;
                    newUname = AppParam._Fritzbox_RouterUsername;
                }
                else
                {
                    pwd = AppParam._Speedport_RouterPWD;
                    newUname = null;
                }

                // The manager returns the result and, through out parameters, any credentials and
                // save choice it collected.
                TR64_ReturnValues val = this._rcm.OnCMDBtn_Reconnect_WAN(this._PM.wndOwnable, this._router, newUname, pwd, out saveToftp, out newRTRUser, out newRTRPwd);
                // An empty new password means no new credentials were entered, so nothing is
                // stored.
                if (!string.IsNullOrEmpty(newRTRPwd))
                {
                    //Neuen Router-PW in Anwendung sofort speichern
                    if (!this._router.IsFritzbox)
                    {
                        AppParam._Speedport_RouterPWD = newRTRPwd;

                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Speedport_Entry_1_Device_PWD = newRTRPwd;

                            if (this._router.IsTR064_I2)
                            {
                                config.Speedport_Entry_1_Device_MAC = this._router.MAC;
                            }
                            else
                            {
                                config.Speedport_Entry_1_Device_MAC = ""; //delete speedport mac if i1 router
                            }
                        }

                        if (this._router.IsTR064_I2)
                        {
                            _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = newRTRPwd }); });
                            //AcquireEasySupportState
                            var Device_ID = this._router.DeviceID;
                            _doOnGuiDispatcher.Invoke(() =>
                            {
                                _om2bMM.MisMain((mMain) => { mMain.ForceRouterAcquireEasySupportState(Device_ID); });
                            }
                            );
                        }


                    }
                    else
                    {
                        AppParam._Fritzbox_Routerpwd = newRTRPwd;
                        AppParam._Fritzbox_RouterUsername = newRTRUser;
                        _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User=newRTRUser , Password = newRTRPwd }); });

                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Fritzbox_Entry_1_Device_MAC = this._router.MAC;
                            config.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
                            config.Fritzbox_Entry_1_Device_Username = newRTRUser;
                        }
                    }

                }

                // Any result other than Success shows the manager's message; stored credentials
                // from above are kept in either case.
                if (val != TR64_ReturnValues.Success)
                {
                    this._rcm.ShowTR064Errormessage(this.SafeOwner(), R.S(nameof(LORRAVEX_SPID_Resources.Missing_router_password_dialog_caption)), val);
                }

            }
            catch (Exception )
            {

            }
            finally
            {
                // Runs on success, failure, early return and caught exceptions alike: the flag is
                // cleared and the home page opens.
                this.RouteractioninProgress = false;
                _om2bMM.GetAppXWindowHandling().OM2OpenHomePage();
            }
        }

        /// <summary>
        /// Reboots the router through the shared manager, storing any credentials it returns and
        /// showing a timeout caption on failure. It has no catch, so an exception leaves the method
        /// after the finally block has cleared the flag and opened the home page.
        /// </summary>
        internal void OnCMDBtn_Reboot_Speedport()
        {

            // Starts as Error so a path that never reaches the manager cannot count as success.
            TR64_ReturnValues val = TR64_ReturnValues.Error;
            try
            {
                // Set inside the try; the finally block clears it on every exit.
                this.RouteractioninProgress = true;

                if (null == _router)
                {
                    var mainState = _om2bMM.MainState_Snap;
                    if (null != mainState)
                    {
                        this._router = mainState.bestRtrVMD;
                    }

                    if (null == _router)
                    {
                        return;
                    }
                }


                if (null == _router)
                {
                    return;
                }

                string newRTRPwd = "";
                string newRTRUser = "";
                bool saveToftp;

                string pwd;
                string newUname = null;

                if (this._router.IsFritzbox)
                {
                    pwd = AppParam._Fritzbox_Routerpwd;
                    newUname = AppParam._Fritzbox_RouterUsername;
                }
                else
                {
                    pwd = AppParam._Speedport_RouterPWD;
                    newUname = null;
                }

                // The callback receives a flag from the manager and switches main-state
                // notifications and hotspot auto-login on or off with it.
                val = this._rcm.OnCMDBtn_Reboot_Speedport(this._PM.wndOwnable, this._router, newUname, pwd, out saveToftp, out newRTRUser, out newRTRPwd,
                    enable => {
                        _om2bMM.GetMainStateMgmt().EnableNotifications(enable);
                        _om2bMM.GetMainStateMgmt().EnableHotSpotAutologin(enable);
                    });

                // The same storage steps as in OnCMDBtn_Reconnect_WAN, applied only when a new
                // password came back.
                if (!string.IsNullOrEmpty(newRTRPwd))
                {

                    if (this._router.IsFritzbox)
                    {
                        AppParam._Fritzbox_Routerpwd = newRTRPwd;
                        AppParam._Fritzbox_RouterUsername = newRTRUser;

                        _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = newRTRUser, Password = newRTRPwd }); });

                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Fritzbox_Entry_1_Device_MAC = this._router.MAC;
                            config.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
                            config.Fritzbox_Entry_1_Device_Username = newRTRUser;
                        }

                    }
                    else
                    {
                        //Neuen Router-PW in Anwendung sofort speichern
                        AppParam._Speedport_RouterPWD = newRTRPwd;
                        if (saveToftp)
                        {
                            var config = _om2bMM.GetIConfiguration();
                            config.Speedport_Entry_1_Device_PWD = newRTRPwd;
                            if (this._router.IsTR064_I2)
                            {
                                config.Speedport_Entry_1_Device_MAC = this._router.MAC;
                            }
                            else
                            {
                                config.Speedport_Entry_1_Device_MAC = ""; //delete speedport mac if i1 router
                            }

                        }

                        if (this._router.IsTR064_I2)
                        {
                            _om2bMM.MisMain((mMain) => { mMain.SetRouterCredentials(this._router.MAC, new Fendavel.MInfraIS2.RouterCredentials() { User = null, Password = newRTRPwd }); });
                            //AcquireEasySupportState
                            var Device_ID = this._router.DeviceID;
                            _doOnGuiDispatcher.Invoke(() =>
                            {
                                _om2bMM.MisMain((mMain) => { mMain.ForceRouterAcquireEasySupportState(Device_ID); });
                            }
                            );
                        }

                    }


                }

                // Failure uses the Restart_Timeout_Error caption instead of the missing-password
                // caption used by the reconnect.
                if (val != TR64_ReturnValues.Success)
                {
                    this._rcm.ShowTR064Errormessage(this.SafeOwner(), R.S(nameof(LORRAVEX_SPID_Resources.Restart_Timeout_Error)), val);
                }
            }
            finally
            {
                this.RouteractioninProgress = false;
                _om2bMM.GetAppXWindowHandling().OM2OpenHomePage();
            }
        }

        /// <summary>
        /// Starts the manual download for a TR64 router. Progress and result callbacks are wrapped
        /// so the handlers run through _doOnGuiDispatcher.Invoke, and the started view is shown
        /// before isDownloading is set and the request is issued.
        /// </summary>
        private void DownloadManual()
        {
            // The wrappers are built before the router check; for a null or non-TR64 router they
            // are not used and nothing starts.
            FileRequest.DownloadResultEventHandler resultHandler = new FileRequest.DownloadResultEventHandler((o, e) =>
            {
                _doOnGuiDispatcher.Invoke(() =>
                {
                    this.DownloadResultHandler(o, e);
                });
            });

            FileRequest.WriteSreamToFileEventHandler eHandler = new FileRequest.WriteSreamToFileEventHandler((o, e) =>
            {
                _doOnGuiDispatcher.Invoke(() => {
                    this.WriteToFileHandler(o, e);
                });
            });

            if (null != _router)
            {
                if (_router.IsTR64Router)
                {
                    this.ManauladownloadStarted();

                    isDownloading = true;
                    // The returned request is kept so StopDownload can tell that a download was
                    // issued.
                    this.fileReq = this._VMLOM2SpeedportHelper.DownloadManual(this._router, resultHandler, eHandler);
                }
            }
        }

        /// <summary>
        /// Writes lineText to the second line of the first list item whose SpeedportInfo equals the
        /// given value and remembers it in MenuManualSecondLineText; when the list is null or has
        /// no such item, as with the manual on IsFritzbox routers, only the field changes.
        /// </summary>
        private void SetMenuSecondLineTo(string lineText, OM2ListItemSettings.ItemSpeedportInfo manual)
        {
            _doOnGuiDispatcher.Invoke(() =>
            {
                // The null-conditional access makes a null list give null, which skips the item
                // update.
                var manualMenue = vm.SpeedportDetailsList?.FirstOrDefault(li => li.Value.SpeedportInfo == manual);
                if (null != manualMenue)
                {
                    manualMenue.Value.ItemHeaderValue1 = lineText;

                }

                // Recorded even when no list item was found.
                this.MenuManualSecondLineText = lineText;
            });
        }

        /// <summary>
        /// The hyperlink button becomes the cancel button during a download.
        /// </summary>
        private void ShowProgressAndCancel()
        {
            vm.ProgressVisibility.Value = Visibility.Visible;
            vm.HyperLinkBtnText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Download_Abort_Button))}";
            vm.HyperLinkBtnVisibility.Value = Visibility.Visible;
        }

        /// <summary>
        /// Hides both the progress display and the hyperlink button, so branches that need the link
        /// show it again themselves.
        /// </summary>
        private void HideProgressAndCancel()
        {
            vm.ProgressVisibility.Value = Visibility.Collapsed;
            vm.HyperLinkBtnVisibility.Value = Visibility.Collapsed;
        }

        /// <summary>
        /// Cancels through the helper and returns the panel to the available state; with no request
        /// issued it does nothing.
        /// </summary>
        private void StopDownload()
        {
            if ((null != fileReq))
            {
                // The helper is asked to stop without the request handle being passed.
                this._VMLOM2SpeedportHelper.StopDownLoad();
                isDownloading = false;
                ManauladownloadAvailable();
            }

        }

        /// <summary>
        /// Converts byte counts to megabytes and percent for the progress display. For example
        /// BytesExpected 10485760 is 10 MB, giving a step of 10 percent per MB; BytesProcessed
        /// 5242880 is 5 MB, so the bar shows 50 and the texts read 5 and 10 with the size suffix.
        /// </summary>
        private void WriteToFileHandler(object o, FileRequest.WriteToFileEventArgs e)
        {
            // Dividing twice by 1024 converts bytes to binary megabytes; the cast to double keeps
            // the fraction.
            double fileSizeInMbytes = ((double)e.BytesExpected / 1024 / 1024);
            double stepSizeInPercent = 100 / fileSizeInMbytes;
            double processedSizeInMbytes = ((double)e.BytesProcessed / 1024 / 1024);

            vm.ProcessedDownloadSize.Value = Math.Round((decimal)processedSizeInMbytes, 2).ToString()
                                       + R.S(nameof(LORRAVEX_SPID_Resources.Download_Size_End));

            vm.ExpectedDownloadSize.Value = Math.Round((decimal)fileSizeInMbytes, 2).ToString()
                                       + R.S(nameof(LORRAVEX_SPID_Resources.Download_Size_End));

            // Equivalent to processed divided by expected times 100.
            vm.DownloadProgressBar.Value = stepSizeInPercent * processedSizeInMbytes;
        }

        /// <summary>
        /// Handles the end of a manual download on the GUI thread. Success fills the bar, updates
        /// the expire date through the helper, logs and shows the stored view; cancellation shows
        /// the available view; any other error shows not available.
        /// </summary>
        private void DownloadResultHandler(object o, FileRequest.DownloadResultEventArgs e)
        {
            // Cleared first so the card button switches back from cancel before any view is drawn.
            isDownloading = false;

            if (e.Success)
            {
                vm.DownloadProgressBar.Value = 100;
                this._VMLOM2SpeedportHelper.UpdateExpireDate(_router);

                Fendavel.MSystemHlp.OutputHelper.WriteLine($"{R.S(nameof(LORRAVEX_SPID_Resources.Download_Update_Saved))}{e.LocalFilename}");
                ManauladownloadEnd();
            }
            else
            {
                var dret = e.DownloadError;
                // A cancellation counts as the manual still being available for download.
                if (dret == Fendavel.MSystemHlp.Web.HttpRequest.DownloadResultError.FileDownloadCancelled)
                {
                    ManauladownloadAvailable();
                    Fendavel.MSystemHlp.OutputHelper.AssertAndWriteLine($"{R.S(nameof(LORRAVEX_SPID_Resources.Download_Error))}{e.DownloadError} Success:{e.Success}");
                }
                else
                {
                    // Other download errors mark the manual as not available.
                    ManauladownloadNotAvailable();
                    Fendavel.MSystemHlp.OutputHelper.WriteLine($"{R.S(nameof(LORRAVEX_SPID_Resources.Download_Error_Add))}{e.DownloadError}");
                }

            }
        }

        /// <summary>
        /// Marks the manual as available for download: the menu line is updated for TR64 routers in
        /// any state, the panel only while the manual detail is open.
        /// </summary>
        private void ManauladownloadAvailable()
        {
            if (null != _router)
            {
                if (_router.IsTR64Router)
                {
                    SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_Status_Available))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                }
            }

            // The menu line is updated above even when another detail is open; the panel is left
            // alone then.
            if (this._currentCardState != SP_Detail_CardState.Manual)
            {
                return;
            }

            this.HideProgressAndCancel();
            vm.ImageSrcVisibility.Value = Visibility.Visible;
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Manual_Available);

            vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Caption))}{_router.ShortModelName}";
            vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Text2_Available))}";

            vm.cardFullButtonText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Button_Download))}";
            vm.cardFullButtonVisibility.Value = Visibility.Visible;
            this._currentCardState = SP_Detail_CardState.Manual;
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;
        }

        /// <summary>
        /// Shows the downloading view. Unlike the other manual status methods it redraws the panel
        /// without checking the current state and then sets the state to Manual.
        /// </summary>
        private void ManauladownloadStarted()
        {
            this.ShowProgressAndCancel();

            if (null != _router)
            {
                if (_router.IsTR64Router)
                {
                    SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.Wlan_Description_Download))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                }
            }

            vm.ImageSrcVisibility.Value = Visibility.Visible;
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Manual_Loading);

            vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Text2_Downloading))}";
            vm.cardMainTextEasySupportHint.Value = "";
            vm.cardFullButtonText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Button_Download))}";
            vm.cardFullButtonVisibility.Value = Visibility.Collapsed;
            this._currentCardState = SP_Detail_CardState.Manual;
            // Hidden keeps the close button's space but prevents leaving the detail during the
            // download.
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the stored-manual view with the show button; the menu line is set for TR64 routers
        /// and the panel only while the manual detail is open.
        /// </summary>
        private void ManauladownloadEnd()
        {
            if (null != _router)
            {
                if (_router.IsTR64Router)
                {
                    SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_Status_Loaded))}", OM2ListItemSettings.ItemSpeedportInfo.manual);
                }
            }

            // As in ManauladownloadAvailable, the panel is only redrawn when the manual detail is
            // open.
            if (this._currentCardState != SP_Detail_CardState.Manual)
            {
                return;
            }

            HideProgressAndCancel();
            vm.ImageSrcVisibility.Value = Visibility.Visible;
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Manual_Available);

            vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Caption))}{_router.ShortModelName}";
            vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Text2_Available_Full))}";
            vm.cardMainTextEasySupportHint.Value = "";
            vm.cardFullButtonText.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Show))}";
            vm.cardFullButtonVisibility.Value = Visibility.Visible;
            this._currentCardState = SP_Detail_CardState.Manual;
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;

        }

        /// <summary>
        /// Shows the not-available view with no action button; the menu line is set for any router,
        /// the panel only while the manual detail is open.
        /// </summary>
        private void ManauladownloadNotAvailable()
        {
            // No router type check here, unlike the available and stored cases.
            SetMenuSecondLineTo($"{R.S(nameof(LORRAVEX_SPID_Resources.ManualFirmware_Menu_Status_No))}", OM2ListItemSettings.ItemSpeedportInfo.manual);

            if (this._currentCardState != SP_Detail_CardState.Manual)
            {
                return;
            }

            this.HideProgressAndCancel();
            vm.ImageSrcVisibility.Value = Visibility.Visible;
            vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Manual_Available);

            vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Caption))}{_router.ShortModelName}{""}";
            vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Text2_No_Connection))}";
            vm.cardMainTextEasySupportHint.Value = "";
            vm.cardFullButtonText.Value = "";
            vm.cardFullButtonVisibility.Value = Visibility.Hidden;
            this._currentCardState = SP_Detail_CardState.Manual;
            vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;

        }

        /// <summary>
        /// Applies the online or offline state. The offline hint text is visible only while the
        /// manual detail is open, no stored copy exists and the page is offline. The menu is then
        /// refreshed, and an open manual detail is redrawn: online through SetManualCardContent,
        /// offline with the fixed offline view.
        /// </summary>
        private void SetManualIsOffline(bool isOffline)
        {
            //process offline/online modus
            if (this._currentCardState == SP_Detail_CardState.Manual)
            {


                // A stored manual hides the offline hint, because it can be opened without a
                // connection.
                if (this._VMLOM2SpeedportHelper.isManualAlreadyLoaded(_router))
                {
                    vm.cardMainText3Visibility.Value = Visibility.Collapsed;
                }
                else
                {
                    if (isOffline)
                    {
                        vm.cardMainText3Visibility.Value = Visibility.Visible;
                    }
                    else
                    { 
                        vm.cardMainText3Visibility.Value = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                vm.cardMainText3Visibility.Value = Visibility.Collapsed;
            }

            // Runs for every state so the manual menu line follows the new online state even when
            // another detail is open.
            this.UpdateMenu();

            // Only an open manual detail is redrawn; other details keep their content.
            if (this._currentCardState == SP_Detail_CardState.Manual)
            {
                if (!isOffline)
                {
                    this.SetManualCardContent();
                }
                else
                {
                    // The offline view hides the action button, so no download can be started from
                    // it.
                    this.HideProgressAndCancel();
                    vm.ImageSrcVisibility.Value = Visibility.Visible;
                    vm.ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.IMG_IT_Manual_Available);

                    vm.cardMainTextCapitation.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Caption))}{_router.ShortModelName}{""}";
                    vm.cardMainText2.Value = $"{R.S(nameof(LORRAVEX_SPID_Resources.Manual_Text2_Download_not_possible_Offline))}";

                    vm.cardMainText3.Value = R.S(nameof(LORRAVEX_SPID_Resources.Settings_DC_LViewPfeile_Offline));
                    vm.cardMainTextEasySupportHint.Value = "";
                    vm.cardFullButtonText.Value = "";
                    vm.cardFullButtonVisibility.Value = Visibility.Hidden;
                    this._currentCardState = SP_Detail_CardState.Manual;
                    vm.CMDBtn_Close_Details_Visibility.Value = Visibility.Visible;
                }
            }
        }
    }
}
