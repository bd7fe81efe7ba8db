/*
 * Drives a WPF page that lists nearby WLAN networks and lets the user dial one. On activation the
 * page takes the current WLAN connection list from the main state manager, subscribes to its
 * change event and starts a RefreshTimer. Each timer tick is handed to the GUI dispatcher, where
 * the page picks a no-adapter, third-party-Wi-Fi or normal display. In the normal display it
 * rebuilds the list and keeps the selection. The password command resolves the selected row, may
 * check the stored WLAN profile through the native WLAN API, and dials under a re-entry guard;
 * leaving the page can be vetoed through an exit dialog while closing is blocked.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using WizOM2b_ConnectionNS.Shared.MView;
using BELVOLIA.Shared.View;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.AttachedProperties;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.View.Helper;
using BELVOLIA.Shared.MView;
using A;
using Common;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using DlgManagerNS;
using MCommon.Dialer;

namespace BELVOLIA.Pages.Card_Network_WLAN_AP
{
    internal class VMLCard_Network_WLAN_AP : VMLOM2PageBase<VMLCard_Network_WLAN_AP, VMCard_Network_WLAN_AP>
    {
        // activate dialing
        private volatile bool _isActivateDialing;
        /// <summary>
        /// Guards reads and writes of _isActivateDialing in TryProcessDialingAction.
        /// </summary>
        private Object _stateLock = new Object();

        /// <summary>
        /// Refresh default mode
        /// </summary>
        private const int refreshListTimerInterval = 2000;

        /// <summary>
        /// Refresh after click on refresh-button=>faster
        /// </summary>
        private const int refreshClickTimerInterval = 800;
        /// <summary>
        /// Set by OnLoaded and by the refresh button. The next tick clears it and puts the timer
        /// back on the 2000 ms interval, so a click gives one fast 800 ms tick and then normal
        /// pacing.
        /// </summary>
        private volatile bool _refreshtimer_Clickmode;

        /// <summary>
        /// Refresh Animation-Icon
        /// </summary>
        private Storyboard _storyboard;

        /// <summary>
        /// Created in OnInitPage and disposed and nulled in OnCleanupPage, so every method that
        /// touches it must run between those two calls.
        /// </summary>
        private RefreshTimer _completeListRefreshTimer;

        private volatile IVMLOM2bMainManagement _mainManag;

        public VMLCard_Network_WLAN_AP()
            : base(PageIDApp.Card_Network_WLAN_AP)
        {
        }

        public override void OnInitPage()
        {
            base.OnInitPage();

            // Cached for the initial connection list and for the change-event subscription made in
            // OnSetActive and removed in OnKillActive.
            _mainManag = _om2bMM.GetMainStateMgmt();

            _completeListRefreshTimer = new RefreshTimer(refreshListTimerInterval);
            // Ticks arrive in _completeListRefreshTimer_Refresh, which only queues the real work
            // on the GUI dispatcher.
            _completeListRefreshTimer.Refresh += _completeListRefreshTimer_Refresh;

            // Paired with the unregister call in OnCleanupPage.
            _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            // The handler is unhooked before Dispose, so no further tick reaches this page while
            // it is torn down.
            _completeListRefreshTimer.Refresh -= _completeListRefreshTimer_Refresh;
            _completeListRefreshTimer.Dispose();
            _completeListRefreshTimer = null;

            _appxWindowHandling.UnregisterQueryCancelTarget(this);

            base.OnCleanupPage();
        }

        public void Pageloaded()
        {
        }

        /// <summary>
        /// Latest WLAN connection list. The change handler replaces it and the timer refresh reads
        /// it, hence volatile.
        /// </summary>
        private volatile List< VMDConnection > _listConn; 

        public override bool OnSetActive()
        {
            // The handler added here is removed in OnKillActive, which keeps activation and
            // deactivation balanced.
            _listConn = _mainManag.CurrentConnectoidsWLAN;
            _mainManag.WlanConnectoidsChanged += _mainManag_WlanConnectoidsChanged;

            _completeListRefreshTimer.StartRefreshTimer();
            // Fills the list at once from the current list instead of waiting for the first tick,
            // then reselects whatever SelectionRestore finds.
            Fill_vm_ConnectionsWLAN(_listConn);
            SelectionRestore();
            return base.OnSetActive();
        }

        public override void OnLoaded()
        {
            base.OnLoaded();
            // Starts the spinner and forces a rebuild. RefreshNeeded and click mode make the first
            // tick refresh the list and then restart the timer at the normal interval.
            BeginAnimation(vm.refreshBtn);
            _refreshtimer_Clickmode = true;
            _completeListRefreshTimer.RefreshNeeded = true;
            _completeListRefreshTimer.RestartRefreshTimer(refreshListTimerInterval);
        }

        public override void OnShowPage()
        {
            base.OnShowPage();
        }

        /// <summary>
        /// isshowBlockDlg keeps a second exit dialog from opening while one is up. killblocking
        /// records that closing is blocked. Once the user confirms discarding,
        /// ignore_unsaved_changes disables both the block and the veto for the rest of the page's
        /// life.
        /// </summary>
        private volatile bool isshowBlockDlg = false;
        private volatile bool killblocking = false;
        private bool ignore_unsaved_changes = false;

        /// <summary>
        /// Blocks closing through the base class. The callback shows the exit overlay only when the
        /// block is active and no dialog is already open. Confirming discard frees closing and sets
        /// ignore_unsaved_changes, after which this method returns at once.
        /// </summary>
        private void wrap_BlockClosing()
        {
            if (ignore_unsaved_changes)
                return; 
            killblocking = true;
            base.BlockClosing
            (   (isBlock) =>
                {
                    if (isBlock && !isshowBlockDlg)
                    {
                        isshowBlockDlg = true;
                        try
                        {
                            if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                                wrap_FreeClosing();
                                ignore_unsaved_changes = true;
                            }
                        }
                        catch (Exception e)
                        {
                            // Dialog failures are logged with the exception text and rethrown. The
                            // finally still clears isshowBlockDlg, so later attempts can show the
                            // dialog again.
                            OutputHelper.WriteLine(String.Format(R.B(70803/*"[VMLCard_Panel_Dualsim_Hint] too complicated to describe  ... {0}"*/), e.ToString()));
                            throw;
                        }
                        finally
                        {
                            isshowBlockDlg = false;
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Clears killblocking before the base block is released, so PreventKillAction stops
        /// vetoing.
        /// </summary>
        private void wrap_FreeClosing()
        {
            killblocking = false;
            base.FreeClosing();
        }

        /// <summary>
        /// Returns true to veto leaving the page. This only happens while closing is blocked and
        /// discard has not been confirmed. If a dialog is already open the answer is an immediate
        /// veto; otherwise the overlay is shown and only a confirmed discard lets the page go, also
        /// freeing closing. With nothing blocked it returns false.
        /// </summary>
        private bool PreventKillAction()
        {
            if (!ignore_unsaved_changes && killblocking)
            {
                if (isshowBlockDlg)
                    return true;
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
            return false;
        }

        public override bool OnKillActive()
        {
            // A vetoed deactivation returns before the timer, the subscription and the animation
            // are touched, so the page stays fully live.
            if (PreventKillAction())
                return false;

            _completeListRefreshTimer.StopRefreshTimer();
            _mainManag.WlanConnectoidsChanged -= _mainManag_WlanConnectoidsChanged;
            StopAnimation(vm.refreshBtn);
            return base.OnKillActive();
        }

        internal void OnCMDBtn_Wizzard_WLAN_Password(Object p)
        {
            // The command parameter is expected to be the ListBox, and only its first selected
            // item is used. That item is either a plain connection wrapper or a WlanListEntry row,
            // whose connection is wrapped anew.
            ListBox con = p as ListBox;
            MViewType<VMDConnection> selCon = null;
            if (con != null && con.SelectedItems.Count > 0)
            {
                selCon = con.SelectedItems[0] as MViewType<VMDConnection>;
                if (selCon == null)
                {
                    MViewType<WlanListEntry> entry = con.SelectedItems[0] as MViewType<WlanListEntry>;
                    if (entry != null)
                    {
                        selCon = new MViewType<VMDConnection>(entry.Value.Connection);
                    }
                }
            }

            if (selCon == null)
            {
                // Without a usable selection, the command is reported as finished and nothing is
                // dialed.
                bool result = _PM.ImformCmdReqFinish();
                return;
            }

            // A connection flagged as having a profile is checked against the WLAN API. If
            // StartWlan succeeds and the profile lookup fails, the flag is cleared before dialing;
            // if StartWlan fails, the flag stays as it is.
            if (selCon.Value.WLanProfileExists)
            {
                if (StartWlan())
                {
                    // A missing device GUID becomes Guid.Empty through GetValueOrDefault.
                    if(DoesProfileExists(selCon.Value.WlanDevGuid.GetValueOrDefault(), selCon.Value.WLANProfileName))
                    {
                        // dial with password
                    }
                    else
                    {
                        selCon.Value.WLanProfileExists = false;
                    }
                    StopWlan();
                }
            }

            // Dialing runs under the re-entry guard. The wizard callback clears
            // AppParam.DialResult and the message callback ignores its input.
            TryProcessDialingAction(() =>
                {
                    IVMLOM2bMainManagement mainStateMgmt = _om2bMM.GetMainStateMgmt();
                    Window owner = SafeOwner();
                    DoOnDispatcherDelegate doOnGuiDispatcher = _doOnGuiDispatcher;

                    VMLOM2Helper.DialWlanWithProfileCheck(
                           mainStateMgmt,
                           owner,
                           doOnGuiDispatcher,
                           HandleDialSuccess,
                           HandleDialErrorOrShowWizzard,
                           (wizRet) => { AppParam.DialResult = null; },
                           (msg, obj) => {},
                           AppParam,
                           selCon.Value);
                });
        }

        /// <summary>
        /// Clears AppParam.DialResult once a dial succeeds.
        /// </summary>
        public void HandleDialSuccess(MCommon.Dialer.DialResult dialResult)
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
        /// Passes the failed result to HandleDialError_HSWLan together with a callback. For an
        /// OpenVpn result the callback only sets retval, so DialResult is kept and true is
        /// returned. For other types it flags wrong hotspot user data, sets the deeplink to the
        /// hotspot settings card and switches to the settings page. True comes back only if the
        /// callback ran for an OpenVpn result before HandleDialError_HSWLan returned; otherwise
        /// DialResult is cleared.
        /// </summary>
        public bool HandleDialErrorOrShowWizzard(MCommon.Dialer.DialResult dialResult)
        {
            bool retval = false;
            try
            {
                VMLOM2Helper.HandleDialError_HSWLan(dialResult, SafeOwner(), () =>
                {
                    if (dialResult.Type == MCommon.Dialer.DialerEngineType.OpenVpn)
                    {
                        retval = true;
                        return;
                    }
                    // zum OM-Wifi-Popup
                    ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplink = PageIDApp.Card_Settings_Hotspot;
                    ((LORRAVEXAppParameter)_param).Hotspot_Wrong_Userdata = true;
                    ObmeRia.Model.IAppXWindowHandling vmlom2Main = _om2bMM as ObmeRia.Model.IAppXWindowHandling;
                    var jump = vmlom2Main.TryToSwitchToPage((int)PageIDApp.PageOM2b_Settings);
                });
            }
            finally
            {
                if (!retval)
                {
                    AppParam.DialResult = null;
                }
            }
            return retval;
        }


        /// <summary>
        /// Only stores the new list and marks a refresh as needed. The list itself is rebuilt on a
        /// later timer tick on the GUI dispatcher.
        /// </summary>
        private void _mainManag_WlanConnectoidsChanged(Object sender, WlanConnectoidsEventArgs e)
        {
            _listConn = e.WlanConnectoids;
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        /// <summary>
        /// Rebuilds vm.ConnectionsWLAN from scratch in list order. Hotspot entries first get their
        /// display name from HotSpotFakeEntryName. An entry with an unknown SSID whose name is the
        /// hidden-SSID substitute or the hidden label is folded into hidden placeholder rows with
        /// order priority 0. Other entries are appended.
        /// </summary>
        private void Fill_vm_ConnectionsWLAN(List<VMDConnection> list)
        {
            vm.ConnectionsWLAN.Clear();

            // The count shows a placeholder while the list is rebuilt and gets the final figure
            // after the loop.
            vm.listCount.Value = R.B(69953 /* "0" */);
            foreach (VMDConnection entry in list)
            {
                if (entry.IsHotSpot)
                {
                    entry.Name = VMDConnection.HotSpotFakeEntryName(entry.WLANSSID);
                }

                if (entry.SsidUnknown && 
                    !string.IsNullOrEmpty(entry.Name) && 
                    ((entry.Name.Equals(MCommon.Helper.WlanHelper.HiddenSsidSubst) || entry.Name.Equals(R.B(69960/* "HIDDEN NETWORK" */)))))
                {
                    entry.Name = R.B(69960 /* "HIDDEN NETWORK" */);

                    // A hidden row with the same encryption already present drops the entry. An
                    // encrypted entry is merged into any encrypted hidden row through
                    // AddPossibleHiddenApEncryption. An open entry is added only if no open hidden
                    // row exists. Example: hidden entries with non-open encryptions E1 then E2,
                    // then Open, give two rows: the E1 row with E2 added as a possible encryption,
                    // and one Open row.
                    if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.IsHiddenFake))
                    {
                        if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Encrypt == entry.Encrypt && tester.Value.Connection.IsHiddenFake))
                        {
                            continue;
                        }
                        if (entry.Encrypt != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
                        {
                            var existing = vm.ConnectionsWLAN.FirstOrDefault(tester => tester.Value.Connection.Encrypt != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open && tester.Value.Connection.IsHiddenFake);
                            if (existing != null)
                            {
                                existing.Value.Connection.AddPossibleHiddenApEncryption(entry.Encrypt);
                            }
                            else
                            {
                                vm.ConnectionsWLAN.Add(new MViewType<WlanListEntry>(new WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                            }
                        }
                        else if (!vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open && tester.Value.Connection.IsHiddenFake))
                        {
                            vm.ConnectionsWLAN.Add(new MViewType<WlanListEntry>(new WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                        }
                    }
                    else
                    {
                        vm.ConnectionsWLAN.Add(new MViewType<WlanListEntry>(new WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                    }
                }
                // hotspots
                else if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Name == entry.Name) && entry.ConnState != VMConnectionState.Disconnected)
                {
                    var del = vm.ConnectionsWLAN.FirstOrDefault(p => p.Value.Connection.Name == entry.Name);
                    if (del != null)
                    {
                        var removed = vm.ConnectionsWLAN.Remove(del);
                        vm.ConnectionsWLAN.Add(new MViewType<WlanListEntry>(new WlanListEntry(entry)));
                    }
                }
                else
                {
                    vm.ConnectionsWLAN.Add(new MViewType<WlanListEntry>(new WlanListEntry(entry)));
                }
            }

            // Built from the final row count, after skipped and merged hidden entries.
            vm.listCount.Value = R.B(69993/* "" */) + vm.ConnectionsWLAN.Count + R.B(69996/* " Netwerken" */);
        }

        private void SelectionSave()
        {
            bool d = vm.ConnectionsWLAN.SaveSelection(vm.SelectedConnectionWLAN.Value);
        }
        private void SelectionRestore()
        {
            MViewType<WlanListEntry> found = vm.ConnectionsWLAN.FindSelectionToRestore();
            if (found != null)
            {
                vm.SelectedConnectionWLAN.Value = found;
            }
        }

        /// <summary>
        /// Saves the selection before the list is cleared and refilled, then restores it. The
        /// spinner stops once the rebuild is done.
        /// </summary>
        private void ListRefresh4WLanConnections(List<VMDConnection> listConn)
        {
            SelectionSave();
            Fill_vm_ConnectionsWLAN(listConn);
            SelectionRestore();
            StopAnimation(vm.refreshBtn);
        }

        /// <summary>
        /// Refreshes virtual Hotspot list
        /// </summary>
        private void _completeListRefreshTimer_Refresh(Object sender, EventArgs e)
        {
            // The tick only queues work on the GUI dispatcher at Normal priority. After the queued
            // refresh, a pending click mode is cleared and the timer is restarted at 2000 ms, so
            // the 800 ms interval lasts a single tick.
            DispatcherOperation x = _guiDispatcher.BeginInvoke
            (   System.Windows.Threading.DispatcherPriority.Normal,
                new System.Windows.Threading.DispatcherOperationCallback((a) => { my_completeListRefreshTimer_Refresh(); if (_refreshtimer_Clickmode) { _refreshtimer_Clickmode = false; _completeListRefreshTimer.RestartRefreshTimer(refreshListTimerInterval); }; return null; } ),
                null
            );
        }

        /// <summary>
        /// Picks one of three displays from the main-state snapshot. A null snapshot changes
        /// nothing. With no active WLAN adapter, the list and refresh button are hidden, the list
        /// is emptied and the no-WLAN status shows. A third-party Wi-Fi best connection shows the
        /// hint texts and empties the list. Otherwise the normal list is shown and rebuilt. Any
        /// exception is swallowed, leaving the display as far as it got.
        /// </summary>
        private void my_completeListRefreshTimer_Refresh()
        {
            try
            {
                var _mainState = _om2bMM.MainState_Snap;
                // get actual connections-list
                List< VMDConnection> listConn = _listConn;
                if( _mainState == null)
                {
                    // => nichts gefunden
                }

                else if (!_mainState.IsOneWlanAdapterActive.GetValueOrDefault(false))
                {
                    vm.listCount.Value = "";
                    vm.pageTitel.Value = vm.PAGE_TITEL_NO_ADAPTER;
                    vm.WLAN_Visibility_3rdParty_hint.Value = Visibility.Collapsed;

                    vm.StatusImageVisibility.Value = Visibility.Visible;

                    vm.refreshBtn.Visibility = Visibility.Collapsed;
                    vm.LIST_WLAN_Visibility.Value = Visibility.Collapsed;
                    vm.NoWLAN_AvailableVisibility.Value = Visibility.Visible;
                    vm.ConnectionsWLAN.Clear();
                    _completeListRefreshTimer.RefreshNeeded = false;

                    vm.cardSubText.Value = R.B(69999/* "Zet de Wi-Fi van dit apparaat terug aan om gratis WiFi te gebruiken" */);
                }
                else
                {
                    vm.StatusImageVisibility.Value = Visibility.Collapsed;
                    if (_mainState.bestConnVMD != null && _mainState.bestConnVMD.Type == VMConnectionType.ThridPartyWifi)
                    {
                        vm.WLAN_Visibility_3rdParty_hint.Value = Visibility.Visible;
                        vm.pageTitel.Value = vm.PAGE_TITEL_THIRD_PARTY;
                        vm.StatusImageVisibility.Value = Visibility.Visible;

                        vm.refreshBtn.Visibility = Visibility.Collapsed;
                        vm.LIST_WLAN_Visibility.Value = Visibility.Collapsed;
                        vm.NoWLAN_AvailableVisibility.Value = Visibility.Collapsed;
                        vm.cardSubText.Value = R.B(70038/* "U bent al verbonden met Wi-Fi van een derde partij. Klik hier om de verbinding te verbreken en de apparaatmodule te gebruiken." */);
                        vm.cardSubText2.Value = R.B(70129 /* "U bent al verbonden met Wi-Fi van een derde partij. Klik op de onderstaande knop om de verbinding te verbreken en de apparaatmodule te gebruiken." */);
                        vm.ConnectionsWLAN.Clear();
                        _completeListRefreshTimer.RefreshNeeded = false;
                    }
                    else
                    {
                        // Coming back from the no-adapter or third-party state restores the normal
                        // title and hides both hints.
                        if (vm.pageTitel.Value == vm.PAGE_TITEL_NO_ADAPTER || vm.pageTitel.Value == vm.PAGE_TITEL_THIRD_PARTY)
                        {
                            vm.pageTitel.Value = vm.PAGE_TITEL;
                            vm.NoWLAN_AvailableVisibility.Value = Visibility.Collapsed;
                            vm.WLAN_Visibility_3rdParty_hint.Value = Visibility.Collapsed;
                        }

                        if (vm.refreshBtn.Visibility != Visibility.Visible)
                        {
                            vm.refreshBtn.Visibility = Visibility.Visible;
                        }

                        vm.LIST_WLAN_Visibility.Value = Visibility.Visible;
                        ListRefresh4WLanConnections(listConn);
                        _completeListRefreshTimer.RefreshNeeded = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the spinner, empties the list at once and schedules the next tick after 800 ms.
        /// Click mode makes that tick bring back the 2000 ms interval.
        /// </summary>
        internal void OnCMDBtn_Refresh_List()
        {
            _refreshtimer_Clickmode = true;
            BeginAnimation(vm.refreshBtn);
            _completeListRefreshTimer.RestartRefreshTimer(refreshClickTimerInterval);
            vm.ConnectionsWLAN.Clear();
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        /// <summary>
        /// Turns on rotation through the AnimationHelper attached property and puts vm.RotateImage
        /// into the button content slot. A null button leaves both unchanged.
        /// </summary>
        public void BeginAnimation(Button RotateImage)
        {
            if (RotateImage != null)
            {
                RotateImage.SetValue(AnimationHelper.IsAnimationActive, true);
                vm.RefreschBtnCont.Value = vm.RotateImage;
            }
        }
        /// <summary>
        /// The content slot is cleared even when the button is null.
        /// </summary>
        public void StopAnimation(Button RotateImage)
        {
            if (RotateImage != null)
            {
                RotateImage.SetValue(AnimationHelper.IsAnimationActive, false);
            }
            vm.RefreschBtnCont.Value = null;
        }


        private WlanApiHelper _wlanApiHelper;

        /// <summary>
        /// Creates a fresh helper on every call and opens a WLAN handle. The API counts as usable
        /// when it is available or still initializing. Any other state, or a failed WlanOpen,
        /// returns false after a debug message.
        /// </summary>
        internal bool StartWlan()
        {
            _wlanApiHelper = new WlanApiHelper();

            var retval = WlanApiHelper.WlanIsApiAvailable();
            if ( (retval != WlanApiAvailability.Available) && (retval != WlanApiAvailability.ApiInitializing) )
            {
                Debugout(String.Format(R.B(70252/* "StartWlan not successful: " */), (object) retval));
                return false;
            }

            // open wlan handle
            SystemErrorCodes serr = _wlanApiHelper.WlanOpen();
            if (serr != SystemErrorCodes.ERROR_SUCCESS)
            {
                Debugout(String.Format(R.B(70416/* "function WlanOpen failed with Result={0}" */), (object) serr));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs a helper opened by StartWlan. Returns true only when WlanGetProfile reports
        /// ERROR_SUCCESS for that interface GUID and profile name; any other result logs a message
        /// and returns false.
        /// </summary>
        internal bool DoesProfileExists( System.Guid guid, string profName)
        {
            bool retval = false;

            WLanProfile profile = new WLanProfile();
            SystemErrorCodes serr = _wlanApiHelper.WlanGetProfile(guid, profName, out profile);
            if (serr != SystemErrorCodes.ERROR_SUCCESS)
            {
                Debugout(String.Format(R.B(70580/* "Profile {0} doesn't exists - continue with dialing ..." */), (object) profName));
                retval = true;
            }
            return !retval;
        }

        /// <summary>
        /// Closes the handle if a helper exists and ignores the close result. It then drops the
        /// helper and always returns true.
        /// </summary>
        internal bool StopWlan()
        {
            if (_wlanApiHelper != null)
            {
                var x = _wlanApiHelper.WlanClose();
            }
            _wlanApiHelper = null;
            return true;
        }

        /// <summary>
        /// Runs the action unless another is already running, in which case the call is silently
        /// dropped. The flag is set just before the action and reset in a finally, so a throwing
        /// action does not leave dialing blocked. The flag covers only the synchronous run of act.
        /// </summary>
        private void TryProcessDialingAction(Action act)
        {
            bool bActivateDialing;
            lock (_stateLock)
            {
                bActivateDialing = _isActivateDialing;
            }
            if (bActivateDialing)
            {
                return;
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
        /// Calls to this overload are compiled only when DEBUG_OUT is defined. The args are
        /// formatted into the message after the class prefix.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void Debugout(String str, params object[] args)
        {
            OutputHelper.WriteLine(String.Format(R.B(70792/* "VMLCard_Network_WLAN_AP - " */) + str, args));
        }

        /// <summary>
        /// Single-string calls in this class, such as those in StartWlan and DoesProfileExists,
        /// bind to this overload. It carries no Conditional attribute, so it always writes.
        /// </summary>
        private void Debugout(string str)
        {
            OutputHelper.WriteLine(R.B(70792/* "VMLCard_Network_WLAN_AP - " */) + str);
        }
    };
}
