/*
 * Runs the wizard page that lists nearby WLAN networks and turns the user's choice into a wizard
 * result or a jump to the password page. The list comes from the main management object's WLAN
 * connectoid list. It is read once in OnSetActive, and after that it is replaced whenever the
 * WlanConnectoidsChanged event fires. A RefreshTimer drives the redraw, and each tick is
 * marshalled to the GUI dispatcher, where the list is rebuilt with the selection preserved. Hidden
 * networks are merged into placeholder entries. On confirmation, the WLAN API is opened briefly to
 * check that the stored profile still exists before the result is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;



using ObmeRia.MView;


using ObmeRia.Model;

using WizOM2b_ConnectionNS.Shared.MView;

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;

using Fendavel.MSystemHlp;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;
using WizOM2b_ConnectionNS.Shared.View.Helper;


namespace WizOM2b_ConnectionNS.PageWLAN_SSID
{
    /// <summary>
    /// Page logic paired with VMPageWLAN_SSID; it reads and writes the shared
    /// WizOM2b_ConnectionParameter through base.param.
    /// </summary>
    public class VMLPageWLAN_SSID : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageWLAN_SSID, WizOM2b_ConnectionParameter>
    {
        private ITAHMAppModelMain _lorravexAppModelMain;


        /// <summary>
        /// Interval in milliseconds for regular list refreshes; refreshClickTimerInterval is the
        /// shorter first interval used right after a manual refresh or page load.
        /// </summary>
        private const int refreshListTimerInterval = 2000;
        private const int refreshClickTimerInterval = 800;

        /// <summary>
        /// True while the next timer tick follows a click or page load; that tick resets it and
        /// switches the timer back to the 2000 ms interval.
        /// </summary>
        private volatile bool _refreshtimer_Clickmode;
        private ObmeRia.MView.Helper.RefreshTimer _completeListRefreshTimer;

        volatile ObmeRia.MView.IVMLOM2bMainManagement _mainManag;

        /// <summary>
        /// Latest connectoid list; the event handler swaps the reference and the timer tick copies
        /// it to a local before use.
        /// </summary>
        volatile List<ObmeRia.MView.VMDConnection> _listConn;

        /// <summary>
        /// Only non-null between StartWlan and StopWlan; DoesProfileExists relies on it being open.
        /// </summary>
        private WlanApiHelper _wlanApiHelper;


        #region GUI Switch funktionen
        /// <summary>
        /// Ends the wizard with an Ok result without selecting a connection.
        /// </summary>
        internal void OnCMDBtn_Wizzard_Close()
        {
            base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.Ok;

            _PM.ImformCmdReqFinish();
        }


        /// <summary>
        /// p is the list box passed as the command parameter, and its first selected item may be a
        /// plain connection or a list entry that wraps one. The order of the steps decides the
        /// result: no selection gives Error, a hotspot dials at once, an existing profile dials, an
        /// open visible network creates a profile, and everything else goes to the password page.
        /// </summary>
        internal void OnCMDBtn_Wizzard_WLAN_Password(object p)
        {
            ListBox lb = p as ListBox;
            ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDConnection> testMVDcurConn = null;

            if (lb != null)
            {
                if (lb.SelectedItems.Count > 0)
                {
                    testMVDcurConn = lb.SelectedItems[0] as ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDConnection>;
                    if (testMVDcurConn == null)
                    {
                        // Items built by Fill_vm_ConnectionsWLAN are WlanListEntry wrappers, so
                        // their Connection is rewrapped to get a uniform type.
                        ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry> dummy1 = lb.SelectedItems[0] as ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>;

                        if (dummy1 != null)
                        {
                            testMVDcurConn = new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDConnection>(dummy1.Value.Connection);
                        }
                    }
                }
            }

            if (testMVDcurConn == null)
            {
                base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.Error;
                _PM.ImformCmdReqFinish();
                return;
            }

            // Without an ITAHMAppModelMain application, msgBoxRes stays OK, which is not Yes, so
            // the method returns and nothing changes.
            ITAHMAppModelMain appCur;
            appCur = Application.Current as ITAHMAppModelMain;
            MessageBoxResult msgBoxRes = MessageBoxResult.OK;
            if (appCur != null)
                msgBoxRes = appCur.NotificationBeforeConnectWlan(base.SafeOwner(), testMVDcurConn.Value);

            if (msgBoxRes != MessageBoxResult.Yes)
                return;

            base.param.SelectedConnection = testMVDcurConn.Value;

            #region test auf TalvoZo WebNGN 
            if (testMVDcurConn.Value.IsHotSpot)
            {
                base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.TalvoZoHS_Dial;
                _PM.ImformCmdReqFinish();
                return;
            }
            #endregion test auf TalvoZo WebNGN

            // The WLanProfileExists flag is checked against the system only if the WLAN API opens;
            // a missing WlanDevGuid is passed as Guid.Empty.
            if (testMVDcurConn.Value.WLanProfileExists && StartWlan())
            {
                if (!DoesProfileExists(testMVDcurConn.Value.WlanDevGuid.GetValueOrDefault(), testMVDcurConn.Value.WLANProfileName))
                {
                    testMVDcurConn.Value.WLanProfileExists = false;
                }
                // The handle is closed right away, because the check is the only use of the WLAN
                // API here.
                StopWlan();
            }
            

            if (testMVDcurConn.Value.WLanProfileExists)
            {
                base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.WLAN_Dial;

                if (testMVDcurConn.Value.IsHotSpot)
                    base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.TalvoZoHS_Dial;

                _PM.ImformCmdReqFinish();
                return;
            }
            else
            {
                // This mode is left in the parameter for the following pages whenever no profile
                // exists.
                if (testMVDcurConn.Value.SsidUnknown)
                {
                    base.param._WizzardMode = WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST_HIDDEN;
                }
                else
                {
                    base.param._WizzardMode = WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST;
                }
            }


            // Open networks need no key. A hidden one still goes to the password page in its
            // no-error mode, while a visible one can be dialed with a new profile at once.
            if (testMVDcurConn.Value.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
            {
                if (testMVDcurConn.Value.SsidUnknown)
                {
                    base.param._WizzardMode = WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR;
                    _PM.SetActivePage((int)PageIDWizOM2b_Connection.PageWLAN_Password, true);
                    return;
                }
                else
                {
                    base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile;
                    if (testMVDcurConn.Value.IsHotSpot)
                        base.param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.TalvoZoHS_Dial;
                    _PM.ImformCmdReqFinish();
                    return;
                }
            }
            else
            {
                _PM.SetActivePage((int)PageIDWizOM2b_Connection.PageWLAN_Password, true);
            }
        }

        #endregion GUI Switch funktionen


        #region Base
        /// <summary>
        /// Creates the timer but does not subscribe or start it; that happens in OnSetActive so it
        /// pairs with OnKillActive.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            {
                _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            }

            _mainManag = param.OMMainManagment;
            _completeListRefreshTimer = new ObmeRia.MView.Helper.RefreshTimer(refreshListTimerInterval);

            base.PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Subscribes to both the timer and the connectoid event, then fills the list at once so
        /// the page is not empty before the first tick.
        /// </summary>
        public override bool OnSetActive()
        {
            WizOM2b_ConnectionParameter var = GetParam<WizOM2b_ConnectionParameter>();

            _listConn = _mainManag.CurrentConnectoidsWLAN;

            _completeListRefreshTimer.Refresh += _completeListRefreshTimer_Refresh;

            _mainManag.WlanConnectoidsChanged += _mainManag_WlanConnectoidsChanged;

            _completeListRefreshTimer.StartRefreshTimer();

            Fill_vm_ConnectionsWLAN(_listConn);

            return base.PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Shows the spinner and arms click mode so the first tick after loading restores the
        /// regular interval.
        /// </summary>
        public override void OnLoaded()
        {
            base.OnLoaded();

            BeginAnimation(vm.refreshBtn);
            _refreshtimer_Clickmode = true;

            _completeListRefreshTimer.RestartRefreshTimer(refreshListTimerInterval);
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Undoes OnSetActive's subscriptions and closes any WLAN handle still open.
        /// </summary>
        public override bool OnKillActive()
        {
            _mainManag.WlanConnectoidsChanged -= _mainManag_WlanConnectoidsChanged;

            StopWlan();

            _completeListRefreshTimer.Refresh -= _completeListRefreshTimer_Refresh;
            _completeListRefreshTimer.StopRefreshTimer();

            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Disposes the timer and sets it to null, which the dispatcher callback checks for ticks
        /// queued before cleanup.
        /// </summary>
        public override void OnCleanupPage()
        {
            _completeListRefreshTimer.Dispose();
            _completeListRefreshTimer = null;

            vm.refreshBtn.SetValue(ObmeRia.View.AttachedProperties.AnimationHelper.AllowAnimation, false);
            vm.refreshBtn = null;

            vm.ConnectionsWLAN.Clear();

            _mainManag = null;

            base.PageCalledOnCleanupPage(this);
        }
        #endregion


        #region r.g.VMLOM2bBase
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }
        #endregion r.g.VMLOM2bBase



        /// <summary>
        /// Only stores the new list and flags the timer; the list itself is rebuilt later on the
        /// GUI thread.
        /// </summary>
        private void _mainManag_WlanConnectoidsChanged(object sender, ObmeRia.MView.WlanConnectoidsEventArgs e)
        {
            _listConn = e.WlanConnectoids;
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        /// <summary>
        /// Rebuilds ConnectionsWLAN from scratch. Hotspots are renamed, and hidden-SSID entries
        /// collapse into at most one open and one encrypted placeholder, where further encryption
        /// types are added as options to the encrypted one. For duplicate names, a later entry
        /// whose ConnState is None replaces the earlier one at the end of the list; otherwise the
        /// earlier one stays. For example, "A" Connected followed by "A" None keeps only the None
        /// entry.
        /// </summary>
        private void Fill_vm_ConnectionsWLAN(List<ObmeRia.MView.VMDConnection> list)
        {
            vm.ConnectionsWLAN.Clear();
            foreach (ObmeRia.MView.VMDConnection entry in list)
            {
                #region Hidden Networks
                if (entry.IsHotSpot)
                {
                    entry.Name = ObmeRia.MView.VMDConnection.HotSpotFakeEntryName(entry.WLANSSID);
                }

                // Both the substitute name and the already-renamed text are matched, so entries
                // renamed on an earlier fill are caught again.
                if (entry.SsidUnknown && !string.IsNullOrEmpty(entry.Name) && (entry.Name.Equals(MCommon.Helper.WlanHelper.HiddenSsidSubst) || entry.Name.Equals("Anderes Netzwerk")))
                {
                    entry.Name = "Anderes Netzwerk";

                    if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.IsHiddenFake))
                    {
                        // Hidden schon vorhanden
                        if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Encrypt == entry.Encrypt && tester.Value.Connection.IsHiddenFake))
                        {
                            // Hidden und hiddenencrypt vorhanden - nicht noch eine in die Liste
                            continue;
                        }
                        else
                        {
                            // Hidden und hiddenencrypt nicht vorhanden - hinzufügen
                            if (entry.Encrypt != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open)
                            {
                                // nur noch werden Optionen bei dem vorhandem verschlüsselten Hiddeneintrag ergänzt
                                ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry> tresChild = vm.ConnectionsWLAN.FirstOrDefault(tester => tester.Value.Connection.Encrypt != MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open && tester.Value.Connection.IsHiddenFake);
                                // Merging into the existing encrypted placeholder keeps the list
                                // to one encrypted hidden row.
                                if (tresChild != null)
                                {
                                    tresChild.Value.Connection.AddPossibleHiddenApEncryption(entry.Encrypt);
                                }
                                else
                                {
                                    // Placeholders get order priority 0, and SetAsHiddenFake marks
                                    // them for the IsHiddenFake checks above.
                                    vm.ConnectionsWLAN.Add(new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>(new ObmeRia.View.Helper.WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                                }
                                continue;
                            }
                            else
                            {
                                // Open - wenn der Fakeeintrag schon existiert nicht noch eine Open Option anbieten, ansonsten schon
                                if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Encrypt == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open && tester.Value.Connection.IsHiddenFake))
                                {
                                    continue;
                                }
                                else
                                {
                                    vm.ConnectionsWLAN.Add(new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>(new ObmeRia.View.Helper.WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                                    continue;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Hiddeneintrag noch nicht vorhanden
                        vm.ConnectionsWLAN.Add(new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>(new ObmeRia.View.Helper.WlanListEntry(entry.SetAsHiddenFake()).SetOrderPrio(0)));
                        continue;
                    }
                }
                #endregion

                if (vm.ConnectionsWLAN.Any(tester => tester.Value.Connection.Name == entry.Name))
                {
                    if (entry.ConnState == ObmeRia.MView.VMConnectionState.None)
                    {
                        ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry> remEnt = vm.ConnectionsWLAN.FirstOrDefault(p => p.Value.Connection.Name == entry.Name);
                        if (remEnt != null)
                        {
                            vm.ConnectionsWLAN.Remove(remEnt);
                            vm.ConnectionsWLAN.Add(new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>(new ObmeRia.View.Helper.WlanListEntry(entry)));
                        }
                    }
                    continue;
                }
                else
                {
                    vm.ConnectionsWLAN.Add(new ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>(new ObmeRia.View.Helper.WlanListEntry(entry)));
                }
            }

            // Count shown in parentheses, e.g. 7 entries gives "(7)".
            vm.listCount.Value = "(" + vm.ConnectionsWLAN.Count + ")";
        }

        /// <summary>
        /// SaveSelection and FindSelectionToRestore let the selection survive
        /// Fill_vm_ConnectionsWLAN clearing and refilling the collection.
        /// </summary>
        private void SelectionSave()
        {
            vm.ConnectionsWLAN.SaveSelection(vm.SelectedConnectionWLAN.Value);
        }

        private void SelectionRestore()
        {
            ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry> sel = vm.ConnectionsWLAN.FindSelectionToRestore();

            if (sel != null)
                vm.SelectedConnectionWLAN.Value = sel;
        }

        /// <summary>
        /// The spinner stops only here, once a list has actually been rebuilt.
        /// </summary>
        private void ListRefresh4WLanConnections(List<ObmeRia.MView.VMDConnection> listConn)
        {
            SelectionSave();
            Fill_vm_ConnectionsWLAN(listConn);
            SelectionRestore();

            StopAnimation(vm.refreshBtn);
        }

        /// <summary>
        /// Timer ticks are marshalled to the GUI dispatcher because the handler changes bound
        /// collections and values.
        /// </summary>
        private void _completeListRefreshTimer_Refresh(object sender, EventArgs e)
        {
            _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(o =>
                {
                    my_completeListRefreshTimer_Refresh();

                    // After the first tick following a click or load, the timer switches back from
                    // the short interval to the regular 2000 ms one.
                    if (_refreshtimer_Clickmode)
                    {
                        _refreshtimer_Clickmode = false;

                        if (_completeListRefreshTimer == null)
                        {
                            return null;
                        }
                        _completeListRefreshTimer.RestartRefreshTimer(refreshListTimerInterval);
                    }

                    return null;
                }), null);
        }


        /// <summary>
        /// Does nothing until a main state exists. When the best connection is GPRS over USB, the
        /// list is hidden and a hint replaces it; otherwise the list is shown and rebuilt from the
        /// current connectoid list.
        /// </summary>
        private void my_completeListRefreshTimer_Refresh()
        {
            try
            {
                ObmeRia.MView.VMDMain main = _mainManag != null ? _mainManag.CurrentMainState : null;

                if (main != null)
                {
                    if (main.bestConnVMD != null && main.bestConnVMD.Type == ObmeRia.MView.VMConnectionType.GPRSOverUSB)
                    {
                        vm.cardSubText.Value = "WLAN-Netzwerke können nicht angezeigt werden.";
                        vm.cardSubText2.Value = "Bitte verwenden Sie zur Steuerung das mitgelieferte Programm.";
                        vm.WLAN_ListVisibility.Value = Visibility.Collapsed;
                        vm.WLAN_Visibility_3rdParty_hint.Value = Visibility.Visible;
                        vm.pageTitel.Value = vm.PAGE_TITEL_THIRD_PARTY;
                    }
                    else
                    {
                        vm.WLAN_ListVisibility.Value = Visibility.Visible;
                        vm.WLAN_Visibility_3rdParty_hint.Value = Visibility.Collapsed;
                        vm.pageTitel.Value = vm.PAGE_TITEL_WLAN_LIST;

                        // A local copy is used so a concurrent event cannot swap the list during
                        // the rebuild.
                        List<ObmeRia.MView.VMDConnection> listConn = _listConn;

                        ListRefresh4WLanConnections(listConn);
                    }
                }


                _completeListRefreshTimer.RefreshNeeded = false;
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Clears the list at once and shortens the next tick to 800 ms, so the user sees the
        /// spinner and a quick repopulation.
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
        /// Puts the rotating image into the refresh button and turns on its animation; this does
        /// nothing while the button reference is null.
        /// </summary>
        public void BeginAnimation(Button RotateImage)
        {
            if (RotateImage != null)
            {
                vm.RefreschBtnCont.Value = vm.RotateImage;
                RotateImage.SetValue(ObmeRia.View.AttachedProperties.AnimationHelper.IsAnimationActive, true);
            }
        }

        public void StopAnimation(Button RotateImage)
        {
            if (RotateImage != null)
            {
                RotateImage.SetValue(ObmeRia.View.AttachedProperties.AnimationHelper.IsAnimationActive, false);
                vm.RefreschBtnCont.Value = null;
            }
        }


        /// <summary>
        /// Creates a new helper and opens the WLAN API only if availability equals Available, or
        /// exactly Available combined with NotSupported. Any other value, or a failed WlanOpen,
        /// returns false.
        /// </summary>
        internal bool StartWlan()
        {
            _wlanApiHelper = new WlanApiHelper();

            WlanApiAvailability wlanApiAvail = WlanApiAvailability.NotAvailable;

            SystemErrorCodes ret = SystemErrorCodes.NoError;

            wlanApiAvail = WlanApiHelper.WlanIsApiAvailable();
            if ((wlanApiAvail == WlanApiAvailability.Available) ||
                (wlanApiAvail == (WlanApiAvailability.Available | WlanApiAvailability.NotSupported)))
            {
                ret = _wlanApiHelper.WlanOpen();
                if (ret != SystemErrorCodes.NoError)
                {
                    Debugout(string.Format("Error: Die „WLAN Konfiguration“ des Systems ist nicht verwendbar.\n Fehlercode {0}", ret));
                    return false;
                }

                return true;
            }
            else
            {
                Debugout(string.Format("Error: Die „WLAN-Konfiguration“ des Systems ist nicht erreichbar.\n Fehlercode {0}", wlanApiAvail));
                return false;
            }
        }


        /// <summary>
        /// Returns true when WlanGetProfile succeeds for the adapter guid and profile name, and
        /// false when it returns any error.
        /// </summary>
        internal bool DoesProfileExists(Guid guid, string profName)
        {
            bool found = false;

            WLanProfile existing = new WLanProfile();
            SystemErrorCodes ret1 = _wlanApiHelper.WlanGetProfile(guid, profName, out existing);
            if (ret1 != SystemErrorCodes.NoError)
            {
                Debugout("SaveProfileWithErrorMsg({0}) Error: Das Profil mit diesem Verbdindungsnamen konnte nicht gefunden werden ", profName);
                found = true;
            }

            return !found;
        }

        /// <summary>
        /// Safe to call repeatedly; it closes the handle only if one is open and always returns
        /// true.
        /// </summary>
        internal bool StopWlan()
        {
            if (_wlanApiHelper != null)
                _wlanApiHelper.WlanClose();

            _wlanApiHelper = null;
            return true;
        }


        /// <summary>
        /// Only compiled in when DEBUG_OUT is defined, so its formatting arguments are not
        /// evaluated otherwise.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        void Debugout(string str, params object[] args)
        {
            OutputHelper.WriteLine(string.Format("WLnH:" + str, args));
        }

        /// <summary>
        /// Unlike the formatting overload, this one has no Conditional attribute and always writes.
        /// </summary>
        void Debugout(string str)
        {
            OutputHelper.WriteLine("WLnH:" + str);
        }
    }
}
