/*
 * Builds and maintains the two connection lists of a network configuration page: a main list of
 * wired adapters, RAS entries, available WLAN profiles and one shared hotspot placeholder, and a
 * WLAN list of detected access points (BSSIDs). Data comes as snapshot arrays from the info client
 * obtained through Application.Current; RefreshCompleteList rebuilds both lists from scratch and
 * then merges live connection state into every row through MergeSingleConnectionEx and
 * HandleWLanMatchingConn. The page lifecycle drives everything: OnInitPage creates the refresh
 * timer and placeholder, OnSetActive starts the timer, subscribes to change events and builds the
 * lists, OnKillActive reverses that, and OnCleanupPage saves expander state and releases the
 * timer. Change events only set the timer's RefreshNeeded flag; the rebuild itself runs in a
 * callback queued on the GUI dispatcher, wrapped in selection save and restore.
 */
using MCommon;
using MCommon.Container;
using MCommon.LocalShare;
using Fendavel.MInfraIS2.Info;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.MView;
using DlgManagerNS;
using Fendavel.MSystemHlp.WLAN;

namespace BELVOLIA.Pages.PageConnCnfNetw2
{
    public class VMLPageConnCnfNetw2 : ObmeRia.MView.BaseClasses.VMLPageBase
    {
        /// <summary>
        /// Becomes true on the first OnLoaded call and stays true for the rest of the instance's
        /// lifetime.
        /// </summary>
        bool _DoneOnceAfterOnActivated;

        /// <summary>
        /// Caption shared by the message boxes in CMDConnectionCategory; the localized string is
        /// looked up once, when the instance is constructed.
        /// </summary>
        string _msgBoxTitle = BELVOLIA.Resources.AccessModel.GetLocalizedStringForKey("GUI_DLG_CONNMGR_CAPTION_PROPERTIES");

        /// <summary>
        /// One placeholder row that stands in for hotspot networks in the main list; it is created
        /// once in OnInitPage and the same instance is re-added on every rebuild, so values set on
        /// it, such as Rssi, carry over between rebuilds until overwritten.
        /// </summary>
        VMDConnection _hotSpotFakeEntry;

        /// <summary>
        /// Display name for the placeholder, built from the member name of the HotSpotFakeSSID enum
        /// value via ToString.
        /// </summary>
        string _hotSpotFakeEntryName = VMDConnection.HotSpotFakeEntryName(HotSpotFakeSSID.HotSpotFake_SSID_Name.ToString());

        const int refreshTimerInterval = 2 * 1000; // 2 seconds
        /// <summary>
        /// Created in OnInitPage and set back to null in OnCleanupPage; the dispatched rebuild
        /// callback checks for that null so a callback queued before cleanup does nothing.
        /// </summary>
        RefreshTimer _completeListRefreshTimer = null;

        public VMLPageConnCnfNetw2()
            : base()
        {
        }


        // strongly typed ViewModel
        public VMPageConnCnfNetw2 vm
        {
            // Resolved through GetVM on every access rather than cached; some methods here check
            // it for null and others use it directly.
            get { return GetVM<VMPageConnCnfNetw2>(); }
        }


        public override void OnInitPage()
        {
            base.OnInitPage();

            // The timer must exist before OnSetActive, which starts it, and before any change
            // event handler, which sets its RefreshNeeded flag.
            _completeListRefreshTimer = new RefreshTimer(refreshTimerInterval);
            _completeListRefreshTimer.Refresh += _completeListRefreshTimer_Refresh;

            // Creates the placeholder before the first RefreshCompleteList, which resets it and
            // may add it to the main list.
            CreateHotSpotFakeEntry();
            
            PageCalledOnInitPage(this);

            // Expander state is restored only when a view model is present; VisualStateRestore
            // itself also tolerates a configuration that has never stored any state.
            if (vm != null)
            {
                BELVOLIA.Shared.Model.Configuration conf = BELVOLIA.Shared.Model.Factory.Configuration;
                VisualStateRestore(conf.VisualStateConnCnfNetw2);
            }
        }


        /// <summary>
        /// Starts the timer, subscribes the five info-client change events, updates the WLAN
        /// problem button and builds both lists without forcing a refresh on the info client, then
        /// reselects the rows saved by the last OnKillActive.
        /// </summary>
        public override bool OnSetActive()
        {
            // Requires OnInitPage to have run first; otherwise the timer field is still null.
            _completeListRefreshTimer.StartRefreshTimer();

            // When the application object does not implement ITAHMAppModelMain no events are
            // subscribed, and GetMinMain also returns null, so RefreshCompleteList below just
            // leaves both lists empty.
            ITAHMAppModelMain appModel = Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                MCommon.MInfraISClientInfoCBImpl misCB = appModel.GetMInfraISClientInfoCBImpl();
                if (misCB != null)
                {
                    // Every handler subscribed here only sets RefreshNeeded on the timer; the
                    // actual rebuild happens in the timer's Refresh callback.
                    misCB.InfoCMIOB_Adapter_Changed += misCB_InfoCMIOB_Adapter_Changed;
                    misCB.InfoCMIOB_RASEntry_Changed += misCB_InfoCMIOB_RASEntry_Changed;
                    misCB.InfoCMIOB_WLanBssid_Changed += misCB_InfoCMIOB_WLanBssid_Changed;
                    misCB.InfoCMIOB_WLanProfile_Changed += misCB_InfoCMIOB_WLanProfile_Changed;
                    misCB.InfoCMIOB_Connection_Changed += CBImpl_InfoCMIOB_Connection_Changed;
                }
            }

            Check_SolveWlanProblemVisibility();
            RefreshCompleteList(false);

            // Runs after the rebuild because it searches the freshly built collections for the
            // rows saved earlier.
            SelectionRestore();
            return PageCalledOnSetActive(this);
        }
        

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }


        /// <summary>
        /// Mirrors OnSetActive in reverse: stops the timer, saves the selection, unsubscribes the
        /// same five handlers and empties both lists.
        /// </summary>
        public override bool OnKillActive()
        {
            _completeListRefreshTimer.StopRefreshTimer();
            vm.StopAnimations();
            
            // The selection has to be saved before the lists are cleared below, because
            // SaveSelection receives the currently selected values.
            SelectionSave();

            ITAHMAppModelMain appModel = Application.Current as ITAHMAppModelMain;
            if (appModel !=  null)
            {
                MCommon.MInfraISClientInfoCBImpl misCB = appModel.GetMInfraISClientInfoCBImpl();
                if (misCB != null)
                {
                    // The handlers are removed so that events arriving while the page is inactive
                    // no longer mark the timer for a refresh.
                    misCB.InfoCMIOB_Connection_Changed -= CBImpl_InfoCMIOB_Connection_Changed;
                    misCB.InfoCMIOB_Adapter_Changed -= misCB_InfoCMIOB_Adapter_Changed;
                    misCB.InfoCMIOB_RASEntry_Changed -= misCB_InfoCMIOB_RASEntry_Changed;
                    misCB.InfoCMIOB_WLanBssid_Changed -= misCB_InfoCMIOB_WLanBssid_Changed;
                    misCB.InfoCMIOB_WLanProfile_Changed -= misCB_InfoCMIOB_WLanProfile_Changed;
                }
            }

            // Emptied so the next activation starts from a full rebuild instead of showing stale
            // rows.
            vm.Connections.Clear();
            vm.ConnectionsWLAN.Clear();

            // The timer callback sets this flag to false after every background rebuild; setting
            // it back to true here means each activation starts with it enabled.
            vm.IsScrollIntoViewOnSelectionChangedEnabled.Value = true;
            return PageCalledOnKillActive(this);
        }


        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }


        /// <summary>
        /// Stores the expander state into the shared configuration, then detaches and releases the
        /// timer; after this the page cannot be activated again without a new OnInitPage.
        /// </summary>
        public override void OnCleanupPage()
        {
            if (vm != null)
            {
                // VisualStateSave would return null without a view model, so the configuration is
                // only overwritten when vm exists.
                BELVOLIA.Shared.Model.Factory.Configuration.VisualStateConnCnfNetw2 = VisualStateSave();
            }

            _completeListRefreshTimer.StopRefreshTimer();
            _completeListRefreshTimer.Refresh -= _completeListRefreshTimer_Refresh;
            // Nulling the field is what makes an already queued dispatcher callback in
            // _completeListRefreshTimer_Refresh return without rebuilding.
            _completeListRefreshTimer = null;

            PageCalledOnCleanupPage(this);
        }


        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }


        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }


        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }


        public override void OnLoaded()
        {
            if (!_DoneOnceAfterOnActivated)
            {
                _DoneOnceAfterOnActivated = true;
            }

            PageCalledPostOnLoaded(this);
        }


        /// <summary>
        /// Paired with SelectionRestore: each collection remembers its own selected row, so both
        /// lists can be rebuilt and their selections found again afterwards.
        /// </summary>
        void SelectionSave()
        {
            vm.Connections.SaveSelection(vm.SelectedConnectionMyConnections.Value);
            vm.ConnectionsWLAN.SaveSelection(vm.SelectedConnectionWLAN.Value);
        }


        /// <summary>
        /// When FindSelectionToRestore finds nothing for a list, that list's current selection is
        /// left as it is.
        /// </summary>
        void SelectionRestore()
        {
            MViewType<VMDConnection> conn = vm.Connections.FindSelectionToRestore();
            if (conn != null)
            {
                vm.SelectedConnectionMyConnections.Value = conn;
            }

            conn = null;

            conn = vm.ConnectionsWLAN.FindSelectionToRestore();
            if (conn != null)
            {
                vm.SelectedConnectionWLAN.Value = conn;
            }
        }


        /// <summary>
        /// A null state means nothing was ever saved, so the expanders keep their defaults; each
        /// expander property is also checked for null before it is written.
        /// </summary>
        void VisualStateRestore(VisualStateConnCnfNetw2 state)
        {
            if (state == null)
            {
                return;
            }

            if (vm.IsExpandedExp1 != null)
            {
                vm.IsExpandedExp1.Value = state.ExpanderMyConnectionsIsExpanded;
            }

            if (vm.IsExpandedExp2 != null)
            {
                vm.IsExpandedExp2.Value = state.ExpanderWLANConnectionsIsExpanded;
            }
        }


        /// <summary>
        /// Returns null when there is no view model; an expander property that is null leaves the
        /// matching field of the new state at its default.
        /// </summary>
        VisualStateConnCnfNetw2 VisualStateSave()
        {
            VisualStateConnCnfNetw2 state = null;
            if (vm != null)
            {
                state = new VisualStateConnCnfNetw2();
                if (vm.IsExpandedExp1 != null)
                {
                    state.ExpanderMyConnectionsIsExpanded = vm.IsExpandedExp1.Value;
                }

                if (vm.IsExpandedExp2 != null)
                {
                    state.ExpanderWLANConnectionsIsExpanded = vm.IsExpandedExp2.Value;
                }
            }


            return state;
        }



        /// <summary>
        /// Re-evaluates the button's visibility after the Show call returns, so it reflects the
        /// WLAN adapter and API state at that moment.
        /// </summary>
        internal void CMDSolveWlanProblem()
        {
            DlgManagerNS.DlgSolveWlanProblems.Show(SafeOwner());
            Check_SolveWlanProblemVisibility();
        }

        internal void CMDOpenSelectedConnCnfExc(VMDConnection selectedConnEntry)
        {
            Check_SolveWlanProblemVisibility();
        }


        /// <summary>
        /// Passing true makes RefreshCompleteList ask the info client for a RAS refresh and for one
        /// WLAN refresh per signaled WLAN adapter before it reads the data.
        /// </summary>
        internal void CMDRefreshConnectionList()
        {
            RefreshCompleteList(true /*force*/);
        }


        /// <summary>
        /// Rebuilds only the WLAN list and asks the info client for no refresh.
        /// </summary>
        internal void CMDRefreshWLANList()
        {
            RefreshWlanList();
        }


        internal void CMDDeleteSelectedConn(VMDConnection selectedConnEntry)
        {
        }


        internal bool CanDial(VMDConnection selectedConnEntry)
        {

            return true;
        }


        internal void CMDConnectSelectedConn(VMDConnection selectedConnEntry)
        {
        }

        internal void CMDDisconnectSelectedConn(VMDConnection selectedConnEntry)
        {
        }

        internal void CMDConnectSelectedConnWLAN(VMDConnection vMDConnection)
        {
        }

        internal void CMDStartWPSConfig4SelectedWLAN(VMDConnection currentSelection)
        {
        }

        /// <summary>
        /// Changes a network's category through LocalShareHelper after a confirmation box. A null
        /// entry does nothing, and an entry without VistaNetworkGuid only gets a stop message. A
        /// null category counts as Unknown. Unknown asks with the public message and, on Yes, sets
        /// publicNetwork; Public or Private asks with the private message and, on Yes, sets
        /// privateNetwork. Any other answer, and any other category, leaves the network unchanged.
        /// Example: an entry with category Public whose user answers Yes is switched to
        /// privateNetwork.
        /// </summary>
        internal void CMDConnectionCategory(VMDConnection selectedConnEntry)
        {
            if (selectedConnEntry != null)
            {
                if (selectedConnEntry.VistaNetworkGuid == null) //Vista only!
                {
                    MessageBoxResult result = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd,
                        _msgBoxTitle,
                        BELVOLIA.Resources.AccessModel.GetLocalizedStringForKey("GUI_DLG_CONN_EXC_CONN_PROP_MESSAGE_NO_NETWORK_CATEGORY"),
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                    return;
                }

                LocalShareHelper_Network_Category category = LocalShareHelper_Network_Category.None;
                // The null-coalescing operator maps a missing category to Unknown so the switch
                // always has a value to test.
                switch (selectedConnEntry.ConnectionCategory ?? ObmeRia.View.Helper.VMConnectionCategory.Unknown)
                {
                    case ObmeRia.View.Helper.VMConnectionCategory.Unknown:
                        {
                            MessageBoxResult result = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd,
                                _msgBoxTitle,
                                    BELVOLIA.Resources.AccessModel.GetLocalizedStringForKey(
                                    "GUI_DLG_CONN_EXC_CONN_PROP_MESSAGE_SELECT_NETWORK_CATEGORY_PUBLIC"),
                                MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (result != MessageBoxResult.Yes)
                            {
                                break;
                            }

                            category = LocalShareHelper_Network_Category.publicNetwork;
                            if (selectedConnEntry.VistaNetworkGuid != null)
                            {
                                LocalShareHelper.VistaNetworkChangeCategory(selectedConnEntry.VistaNetworkGuid.Value, category);
                            }
                        }
                        break;
                    case ObmeRia.View.Helper.VMConnectionCategory.Public:
                    case ObmeRia.View.Helper.VMConnectionCategory.Private:
                        {
                            MessageBoxResult result = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd,
                                _msgBoxTitle,
                                    BELVOLIA.Resources.AccessModel.GetLocalizedStringForKey(
                                        "GUI_DLG_CONN_EXC_CONN_PROP_MESSAGE_SELECT_NETWORK_CATEGORY_PRIVATE"),
                                MessageBoxButton.YesNo, MessageBoxImage.Question);
                            if (result != MessageBoxResult.Yes)
                            {
                                break;
                            }

                            category = LocalShareHelper_Network_Category.privateNetwork;
                            if (selectedConnEntry.VistaNetworkGuid != null)
                            {
                                LocalShareHelper_ReturnValues retval = LocalShareHelper.VistaNetworkChangeCategory(selectedConnEntry.VistaNetworkGuid.Value, category);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Looks up the BSSID object named by the connection's WLANBSSID_Key and returns its
        /// channel list; it returns null when the info client, the connection or the BSSID cannot
        /// be found, and that null is passed straight to FillWLANChannels by
        /// HandleWLanMatchingConn.
        /// </summary>
        int[] GetWLANChannelsForCMIOBConnection(Fendavel.MInfraIS2.Info.CMIOB_Connection connection)
        {
            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM == null || connection == null)
            {
                return null;
            }

            Fendavel.MInfraIS2.Info.CMIOB_WLanBssid bssid = mCICIM.GetWLanBssid4Bssid(connection.WLANBSSID_Key);
            if(bssid == null)
                return null;
            
            return bssid.ChannelList;
        }


        /// <summary>
        /// Rebuilds both lists in a fixed order: adapters, RAS entries, BSSIDs, WLAN profiles, then
        /// connection state, the hotspot cleanup and finally the channel data cleanup. Each source
        /// skips objects that are not signaled, and all but adapters also skip objects whose
        /// Visibility is not Detected. The order matters: BSSID rows must already be in the WLAN
        /// list before the profile loop removes the rows that a profile covers, and the hotspot
        /// flag from the BSSID loop gates the placeholder in the profile loop.
        /// </summary>
        public void RefreshCompleteList(bool withForce)
        {
            vm.Connections.Clear();
            vm.ConnectionsWLAN.Clear();
            // Clears the placeholder's NM data so that only IsHotSpotFakeConnected, run later
            // during merging, can set it again for this rebuild.
            ResetHotSpotFakeEntry();

            int itm_pos = vm.ConnectionsWLAN.View.CurrentPosition;

            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                if (withForce)
                {
                    mCICIM.ForceRasRefreshCommand("");
                }

                Fendavel.MInfraIS2.Info.CMIOB_Adapter[] adapterList = mCICIM.GetAdapterList();
                if (adapterList != null)
                {
                    // Example: a wired adapter in state L3IP_Up becomes a main-list row; a wired
                    // adapter in any state other than L3IP_Up, L3IP_Down or Error is skipped; a
                    // WLAN adapter never becomes a row itself and is used only for the forced WLAN
                    // refresh.
                    foreach (var adapter in adapterList)
                    {
                        if (!adapter.isSignaled)
                            continue;

                        if (!adapter.IsWlan())
                        {
                            if (adapter.AdapterState != AdapterStateValues.L3IP_Up
                                && adapter.AdapterState != AdapterStateValues.L3IP_Down
                                && adapter.AdapterState != AdapterStateValues.Error)
                            {
                                continue;
                            }
                            VMDConnection lcconn = new VMDConnection();
                            lcconn.FillFromCMIOB_Adapter(adapter);
                            vm.Connections.Add(new MViewType<VMDConnection>(lcconn));
                            continue;
                        }

                        if (withForce)
                        {
                            // The adapter's wmiGUID string identifies the device to refresh; the
                            // empty string is passed as the profile name.
                            mCICIM.ForceWLanRefreshCommand(adapter.wmiGUID.ToString(), "");
                        }
                    }
                }
                

                Fendavel.MInfraIS2.Info.CMIOB_RASEntry[] rasEnties = mCICIM.GetRASEntryObjects();
                if (rasEnties != null)
                {
                    foreach (var rasEntry in rasEnties)
                    {
                        if (!rasEntry.isSignaled)
                            continue;

                        if (rasEntry.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
                            continue;

                        VMDConnection lcconn = new VMDConnection();
                        lcconn.FillFromCMIOB_RASEntry(rasEntry);
                        vm.Connections.Add(new MViewType<VMDConnection>(lcconn));
                    }
                }

                // Set when any signaled, detected BSSID is a hotspot; the profile loop below adds
                // the placeholder only when this is true.
                bool WLanHotSpotFound = false;
                Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] wlanBssidList = mCICIM.GetWLanBssidObjects();
                if (wlanBssidList != null)
                {
                    foreach (var WLanBssid in wlanBssidList)
                    {
                        if (!WLanBssid.isSignaled)
                            continue;

                        if (WLanBssid.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
                            continue;

                        if(WLanBssid.IsHotspot)
                        {
                            WLanHotSpotFound = true;
                        }

                        VMDConnection lcconn = new VMDConnection();
                        lcconn.FillFromCMIOB_WLanBssid(WLanBssid);
                        vm.ConnectionsWLAN.Add(new MViewType<VMDConnection>(lcconn));
                    }
                }

                Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] wlanProfileList = mCICIM.GetWLanProfileObjects();
                if (wlanProfileList != null)
                {
                    foreach (var WLanProf in wlanProfileList)
                    {
                        if (!WLanProf.isSignaled)
                            continue;

                        if (WLanProf.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
                            continue;


                        // An available profile that is not a hotspot moves into the main list, and
                        // the BSSID rows it covers are taken out of the WLAN list, so one network
                        // is not shown in both lists.
                        if (WLanProf.Availability == true)
                        {
                            if (!WLanProf.IsHotspot)
                            {
                                VMDConnection lcconn = new VMDConnection();
                                lcconn.FillFromCMIOB_WLanProfile(WLanProf);
                                vm.Connections.Add(new MViewType<VMDConnection>(lcconn));
                                RemoveFromConnectionWLAN(lcconn);
                            }
                        }
                        
                        // A hotspot profile adds the shared placeholder, at most once, instead of
                        // its own row; the temporary VMDConnection is filled only to serve as the
                        // match key for removing that profile's BSSID rows. Without a detected
                        // hotspot BSSID, a hotspot profile adds nothing.
                        if(WLanProf.IsHotspot && WLanHotSpotFound)
                        {
                            AddHotSpotFakeEntryToConnections();
                            VMDConnection lcconn = new VMDConnection();
                            lcconn.FillFromCMIOB_WLanProfile(WLanProf);
                            RemoveFromConnectionWLAN(lcconn);
                        }
                    }
                }
                

                Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections = mCICIM.GetConnectionObjects();
                if (connections != null)
                {
                    MCommon.ModelMain model = GetModelMain();
                    MCommon.Container.MConnection[] establishedConnections = null;
                    if (model != null)
                    {
                        establishedConnections = model.GetEstablishedConnectionsFromNM();
                    }

                    // Each signaled connection is merged into every row of both lists, so the work
                    // grows with their product: 3 connections and 5 rows give 15 merge calls.
                    // Main-list rows get the full connection array so WLAN rows can prefer a
                    // connected candidate; WLAN-list rows use the variant that passes no array.
                    foreach (var conn in connections)
                    {
                        if (!conn.isSignaled)
                            continue;

                        foreach (var entry in vm.Connections)
                        {
                            MViewType<VMDConnection> mergeEntry = entry;
                            MergeSingleConnectionEx(conn, ref mergeEntry, false, connections, establishedConnections);
                        }
                        foreach (var entry in vm.ConnectionsWLAN)
                        {
                            MViewType<VMDConnection> mergeEntry = entry;
                            MergeSingleConnection(conn, ref mergeEntry, true, establishedConnections);
                        }
                    }
                }

                // With the placeholder in the main list, every hotspot row is taken out of the
                // WLAN list; the rows are collected first and removed in a second pass so the
                // collection is not changed while it is being enumerated.
                if (IsHotSpotFakeEntryAddedToConnections())
                {
                    List<MViewType<VMDConnection>> toRemoveConnList = new List<MViewType<VMDConnection>>();
                    foreach (var entry in vm.ConnectionsWLAN)
                    {
                        if (!entry.Value.IsHotSpot)
                        {
                            continue;
                        }
                        
                        toRemoveConnList.Add(entry);
                    }

                    foreach (var remEntry in toRemoveConnList)
                    {
                        vm.ConnectionsWLAN.Remove(remEntry);
                    }

                    // The placeholder shows the signal strength of the strongest hotspot; if
                    // GetStrongestHotSpot returns null, the Rssi from the previous rebuild stays
                    // on the shared instance.
                    Fendavel.MInfraIS2.Info.CMIOB_WLanBssid strongestHotspot = mCICIM.GetStrongestHotSpot(wlanBssidList);
                    if (strongestHotspot != null)
                    {
                        SetHotSpotFakeSignalStrength(strongestHotspot.Rssi);
                    }
                }

                // Channel data filled by HandleWLanMatchingConn is kept only on rows that ended up
                // Connected; every other main-list row has it removed.
                foreach (var conn in vm.Connections)
                {
                    if (conn.Value.ConnState == VMConnectionState.Connected)
                        continue;

                    conn.Value.RemoveWLANChannelData();
                }
            }
        }


        /// <summary>
        /// Copies the NM establishment time onto the row when an established NM connection matches
        /// the connection; a null argument does nothing. The loop does not stop at the first match,
        /// so when several match, the last one's Established date is kept.
        /// </summary>
        void MergeEstablishedNMConnection2VMD(MCommon.Container.MConnection[] establishedConnections, Fendavel.MInfraIS2.Info.CMIOB_Connection connectedConnection, ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDConnection> vmdConnection)
        {
            if ((establishedConnections == null)
                || (connectedConnection == null)
                || (vmdConnection == null))
            {
                return;
            }

            foreach (MCommon.Container.MConnection mConn in establishedConnections)
            {
                if (mConn.CompareToCMIOB_Connection(connectedConnection))
                {
                    vmdConnection.Value.EstablishedFromNMDate = mConn.Established;
                    vmdConnection.Value.WasEstablishedFromNM = true;
                }
            }
        }


        /// <summary>
        /// Rebuilds only the WLAN list, leaving the main list untouched, then merges connection
        /// state into the new rows. Instead of removing rows afterwards as RefreshCompleteList
        /// does, it skips up front every BSSID already shown as a profile row in the main list, and
        /// every hotspot when the placeholder is present. When the info client returns no BSSID
        /// array, the existing WLAN rows are kept because Clear is only reached inside that check.
        /// </summary>
        public void RefreshWlanList()
        {
            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] wlanBssidList = mCICIM.GetWLanBssidObjects();
                if (wlanBssidList != null)
                {
                    vm.ConnectionsWLAN.Clear();
                    foreach (var WLanBssid in wlanBssidList)
                    {
                        if (!WLanBssid.isSignaled)
                            continue;

                        if (WLanBssid.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
                            continue;

                        if (IsWlanBssidAsProfileInConnectionList(WLanBssid))
                            continue;

                        if(WLanBssid.IsHotspot && IsHotSpotFakeEntryAddedToConnections())
                            continue;

                        VMDConnection lcconn = new VMDConnection();
                        lcconn.FillFromCMIOB_WLanBssid(WLanBssid);
                        vm.ConnectionsWLAN.Add(new MViewType<VMDConnection>(lcconn));
                    }

                }

                MCommon.ModelMain model = GetModelMain();
                MCommon.Container.MConnection[] establishedConnections = null;
                if (model != null)
                {
                    establishedConnections = model.GetEstablishedConnectionsFromNM();
                }

                Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections = mCICIM.GetConnectionObjects();
                if (connections != null)
                {
                    foreach (var conn in connections)
                    {
                        if (!conn.isSignaled)
                            continue;

                        foreach (var entry in vm.ConnectionsWLAN)
                        {
                            MViewType<VMDConnection> mergeEntry = entry;
                            MergeSingleConnection(conn, ref mergeEntry, true, establishedConnections);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Passes null for the connection array, so in the WLAN branch of MergeSingleConnectionEx
        /// only the given connection is compared; no better candidate is searched and no disconnect
        /// fallback is applied.
        /// </summary>
        public void MergeSingleConnection(Fendavel.MInfraIS2.Info.CMIOB_Connection conn, ref MViewType<VMDConnection> entry, bool wlanList, MCommon.Container.MConnection[] establishedConnections)
        {
            MergeSingleConnectionEx(conn, ref entry, wlanList, null, establishedConnections);
        }


        /// <summary>
        /// Applies one connection object to one row, depending on the connection type. WLAN updates
        /// Wlan and WlanProfile rows through HandleWLanMatchingConn, or recomputes the hotspot
        /// placeholder. RAS updates only the Rasd row with the same RAS GUID. LAN sets only the
        /// category of the AdapterPHY row with the same device ID and leaves its state alone. Any
        /// other connection type, or a row type the branch does not handle, leaves the row
        /// unchanged.
        /// </summary>
        public void MergeSingleConnectionEx(Fendavel.MInfraIS2.Info.CMIOB_Connection changedCMIOBConn, ref MViewType<VMDConnection> entry, bool wlanList, Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections, MCommon.Container.MConnection[] establishedConnections)
        {
            // for WLAN
            if (changedCMIOBConn.eConnectionType == Fendavel.MInfraIS2.Info.ConnectionType.WLAN)
            {
                if (    (entry.Value.Type == VMConnectionType.Wlan) 
                    ||  (entry.Value.Type == VMConnectionType.WlanProfile))
                {   //Try to find better matching entry - typically because of hotspot fake entries - but fall back to changed connection.

                    // With the full array, the first signaled connection that matches this row and
                    // is Connected wins over the changed connection; only when there is none is
                    // the changed connection itself compared.
                    if (connections != null)
                    {
                        Fendavel.MInfraIS2.Info.CMIOB_Connection candidate = null;
                        foreach (var conn in connections)
                        {
                            if (conn.isSignaled)
                            {
                                if (    (entry.Value.CompareToWlanCMIOBConnection(conn))
                                     && (conn.WLANConnectedState == Fendavel.MInfraIS2.Info.WlanConnectionState.Connected))
                                {
                                    candidate = conn;
                                    break;
                                }
                            }
                        }

                        if (candidate != null)
                        {
                            HandleWLanMatchingConn(candidate, ref entry, wlanList, establishedConnections);
                            return;
                        }

                        if (entry.Value.CompareToWlanCMIOBConnection(changedCMIOBConn))
                        {
                            HandleWLanMatchingConn(changedCMIOBConn, ref entry, wlanList, establishedConnections);
                            return;
                        }

                        // No connection matched this row; a main-list row still shown as Connected
                        // is set to Disconnected and its category cleared, while WLAN-list rows
                        // are left as they are.
                        if (    (!wlanList)
                            &&  (entry.Value.ConnState == VMConnectionState.Connected))
                        {
                            entry.Value.ConnState = VMConnectionState.Disconnected;
                            entry.Value.SetConnectionCategory(Fendavel.MInfraIS2.Info.NetworkCategory.NotAvailable, Guid.Empty);
                            vm.Connections.View.Refresh();
                        }
                        
                        return;
                    }
                    else if (entry.Value.CompareToWlanCMIOBConnection(changedCMIOBConn))
                    {
                        HandleWLanMatchingConn(changedCMIOBConn, ref entry, wlanList, establishedConnections);
                        return;
                    }
                }
                else if (entry.Value.Type == VMConnectionType.WLAN_HotSpotFake)
                {

                    // The placeholder's state does not depend on which connection changed; it is
                    // recomputed from all connections and BSSIDs, so it runs once for each
                    // signaled WLAN connection, with the same result each time.
                    bool wasEstablishedFromNM;
                    DateTime establishedDateTime;
                    if (IsHotSpotFakeConnected(establishedConnections, out wasEstablishedFromNM, out establishedDateTime))
                    {
                        entry.Value.ConnState = VMConnectionState.Connected;

                        if (wasEstablishedFromNM)
                        {
                            entry.Value.WasEstablishedFromNM = true;
                            entry.Value.EstablishedFromNMDate = establishedDateTime;
                        }

                        entry.ForcePropertyUpdate();
                    }
                    else
                    {
                        entry.Value.ConnState = VMConnectionState.Disconnected;

                        entry.ForcePropertyUpdate();
                    }
                }
            } 
            else if (changedCMIOBConn.eConnectionType == Fendavel.MInfraIS2.Info.ConnectionType.RAS)
            {
                if (entry.Value.Type != VMConnectionType.Rasd)
                {
                    return;
                }

                // RAS rows match by GUID only; the category is always updated, and NM
                // establishment data is merged only while the RAS connection is connected.
                if (     entry.Value.RASGuid == changedCMIOBConn.RASGuidEntry_Key)
                {
                    entry.Value.SetConnectionCategory(changedCMIOBConn.Category, changedCMIOBConn.VistaNetworkGuid);
                    if (changedCMIOBConn.RASConnected)
                    {
                        entry.Value.ConnState = VMConnectionState.Connected;
                        MergeEstablishedNMConnection2VMD(establishedConnections, changedCMIOBConn, entry);
                    }
                    else
                    {
                        entry.Value.ConnState = VMConnectionState.Disconnected;
                    }
                    entry.ForcePropertyUpdate();
                    return;
                }
            } 
            else if (changedCMIOBConn.eConnectionType == Fendavel.MInfraIS2.Info.ConnectionType.LAN)
            {
                // LAN connections are matched to physical adapter rows through WLANorRtrDeviceID
                // compared with the row's DeviceID.
                if (    (entry.Value.Type == VMConnectionType.AdapterPHY)
                    &&  (entry.Value.DeviceID == changedCMIOBConn.WLANorRtrDeviceID) )
                {
                    entry.Value.SetConnectionCategory(changedCMIOBConn.Category, changedCMIOBConn.VistaNetworkGuid);
                    entry.ForcePropertyUpdate();
                }
            }
        }


        /// <summary>
        /// Maps the WLAN connection state onto the row: Associating becomes Connecting, Connected
        /// becomes Connected and fills the channel list, Reset becomes Disconnected and clears the
        /// category. Other states leave ConnState unchanged. The owning list's view is refreshed,
        /// and for the WLAN list the button states updated, only when ConnState actually changes.
        /// Example: a Disconnected row meeting a Connected connection is set Connected, gets its
        /// channels and triggers one view refresh.
        /// </summary>
        void HandleWLanMatchingConn(Fendavel.MInfraIS2.Info.CMIOB_Connection conn, ref MViewType<VMDConnection> entry, bool wlanList, MCommon.Container.MConnection[] establishedConnections)
        {
            if (    (conn.WLANConnectedState == WlanConnectionState.Associating)
                &&  (entry.Value.ConnState != VMConnectionState.Connecting))
            {
                entry.Value.ConnState = VMConnectionState.Connecting;
                if(wlanList)
                {
                    vm.ConnectionsWLAN.View.Refresh();
                    vm.UpdateButtonWLANEnableStates();
                }
                else
                {
                    vm.Connections.View.Refresh();
                }
            }

            if (conn.WLANConnectedState == WlanConnectionState.Connected)
            {
                if (entry.Value.ConnState != VMConnectionState.Connected)
                {
                    entry.Value.ConnState = VMConnectionState.Connected;
                    entry.Value.FillWLANChannels(GetWLANChannelsForCMIOBConnection(conn));
                    if(wlanList)
                    {
                        vm.ConnectionsWLAN.View.Refresh();
                        vm.UpdateButtonWLANEnableStates();
                    }
                    else
                    {
                        vm.Connections.View.Refresh();
                    }
                }
            }
            else if (conn.WLANConnectedState == Fendavel.MInfraIS2.Info.WlanConnectionState.Reset)
            {
                if (entry.Value.ConnState != VMConnectionState.Disconnected)
                {
                    entry.Value.ConnState = VMConnectionState.Disconnected;
                    entry.Value.SetConnectionCategory(Fendavel.MInfraIS2.Info.NetworkCategory.NotAvailable, Guid.Empty);
                    if(wlanList)
                    {
                        vm.ConnectionsWLAN.View.Refresh();
                        vm.UpdateButtonWLANEnableStates();
                    }
                    else
                    {
                        vm.Connections.View.Refresh();
                    }
                }
            }

            // Runs for every Connected row, whether it just changed or already was Connected, so
            // category and NM data follow the latest connection object on every merge.
            if (entry.Value.ConnState == VMConnectionState.Connected)
            {
                entry.Value.SetConnectionCategory(conn.Category, conn.VistaNetworkGuid);
                MergeEstablishedNMConnection2VMD(establishedConnections, conn, entry);
            }
        }


        void SetVmdConnectionState(Fendavel.MInfraIS2.Info.CMIOB_Connection cmiobConnection, bool isConnected, VMDConnection vmdConnection)
        {
            if (isConnected)
            {
                vmdConnection.ConnState = VMConnectionState.Connected;
                return;
            }

            vmdConnection.ConnState = VMConnectionState.Disconnected;
        }


        /// <summary>
        /// All five change handlers only set this flag; the dispatched rebuild in
        /// _completeListRefreshTimer_Refresh clears it again.
        /// </summary>
        private void CBImpl_InfoCMIOB_Connection_Changed(object sender, MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_Connection> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }


        private void misCB_InfoCMIOB_Adapter_Changed(object sender, MISCBCustomEventArgs<CMIOB_Adapter> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }


        private void misCB_InfoCMIOB_RASEntry_Changed(object sender, MISCBCustomEventArgs<CMIOB_RASEntry> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }


        private void misCB_InfoCMIOB_WLanBssid_Changed(object sender, MISCBCustomEventArgs<CMIOB_WLanBssid> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }


        private void misCB_InfoCMIOB_WLanProfile_Changed(object sender, MISCBCustomEventArgs<CMIOB_WLanProfile> e)
        {
            _completeListRefreshTimer.RefreshNeeded = true;
        }


        /// <summary>
        /// A BSSID counts as already listed when a WlanProfile row in the main list has the same
        /// SSID and the same device ID, and, if the BSSID carries a profile name, that name also
        /// equals the row's Name under String.Compare. Example: a BSSID with an empty ProfileName
        /// matches any profile row for its SSID on the same device.
        /// </summary>
        bool IsWlanBssidAsProfileInConnectionList(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid wlanBssid)
        {
            bool found = false;

            foreach (var wlan in vm.Connections)
            {
                if (wlan.Value.Type != VMConnectionType.WlanProfile)
                {
                    continue;
                }

                if(wlanBssid.Ssid != wlan.Value.WLanName)
                {
                    continue;
                }
                if(wlanBssid.DeviceID != wlan.Value.DeviceID)
                {
                    continue;
                }

                if (!String.IsNullOrEmpty(wlanBssid.ProfileName))
                {
                    if (String.Compare(wlanBssid.ProfileName, wlan.Value.Name) != 0)
                    {
                        continue;
                    }
                }

                found = true;
                break;
            }

            return found;
        }


        /// <summary>
        /// The reverse of IsWlanBssidAsProfileInConnectionList: for a profile row it removes every
        /// WLAN-list row with the same SSID and device ID, and where that row has a profile, only
        /// if the profile names are equal. Rows of any other type are ignored. Removal is done in a
        /// second pass over a collected list.
        /// </summary>
        void RemoveFromConnectionWLAN(VMDConnection connProfileEntry)
        {
            if (connProfileEntry.Type != VMConnectionType.WlanProfile)
            {
                return;
            }

            List<MViewType<VMDConnection>> toRemoveConnWlanList = new List<MViewType<VMDConnection>>();

            foreach(var conn in vm.ConnectionsWLAN)
            {
                if (conn.Value.WLANSSID != connProfileEntry.WLanName)
                {
                    continue;
                }

                if(conn.Value.DeviceID != connProfileEntry.DeviceID)
                {
                    continue;
                }

                if (conn.Value.WLanProfileExists)
                {
                    if (String.Compare(connProfileEntry.Name, conn.Value.WLANProfileName) != 0)
                    {
                        continue;
                    }
                }

                toRemoveConnWlanList.Add(conn);
            }

            if (toRemoveConnWlanList.Count > 0)
            {
                foreach (var entry in toRemoveConnWlanList)
                {
                    bool removed = vm.ConnectionsWLAN.Remove(entry);
                }
            }
        }


        #region Getter


        /// <summary>
        /// Returns null when the application object does not implement ITAHMAppModelMain; callers
        /// treat that as having no established NM connections.
        /// </summary>
        private MCommon.ModelMain GetModelMain()
        {
            MCommon.ModelMain ret = null;

            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                ret = appModel.GetModelMain();
            }

            return ret;
        }


        /// <summary>
        /// Returns null in the same case; every caller then skips its work, so the lists stay as
        /// they were.
        /// </summary>
        private MCommon.MInfraISClientInfoMain GetMinMain()
        {
            MCommon.MInfraISClientInfoMain ret = null;

            ITAHMAppModelMain appModel = System.Windows.Application.Current as ITAHMAppModelMain;
            if (appModel != null)
            {
                ret = appModel.GetMInfraISClientInfoMain();
            }

            return ret;
        }

        #endregion Getter


        #region CommandWrapper

        #region CommandWrapperRas
        /// <summary>
        /// Null-guarded wrapper that forwards a RAS refresh request to the info client.
        /// </summary>
        private void ForceRasRefreshCommand(string ProfName)
        {
            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                mCICIM.ForceRasRefreshCommand(ProfName);
            }
        }
        #endregion CommandWrapperRas


        #region CommandWrapperWlan

        /// <summary>
        /// Null-guarded wrapper that forwards a WLAN refresh request for one device to the info
        /// client.
        /// </summary>
        private void ForceWLanRefreshCommand(string DeviceGuidString, string ProfName)
        {
            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                mCICIM.ForceWLanRefreshCommand(DeviceGuidString, ProfName);
            }
        }

        #endregion CommandWrapperWlan

        #endregion CommandWrapper


        /// <summary>
        /// Shows the solve-WLAN-problem button only when a WLAN adapter is found and the WLAN API
        /// reports ErrorNotApplicable, ErrorNotReady or LimitedService; every other availability
        /// value leaves it collapsed. A missing info client counts as an adapter being found, so
        /// the API check still runs. Example: no info client and ErrorNotReady makes the button
        /// Visible.
        /// </summary>
        void Check_SolveWlanProblemVisibility()
        {
            bool found = false;
            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                found = mCICIM.WlanAdapterExists();
            }
            else
            {
                found = true;
            }

            System.Windows.Visibility vis = System.Windows.Visibility.Collapsed;
            if (found)
            {
                switch (WlanApiHelper.WlanIsApiAvailable())
                {
                    case WlanApiAvailability.CouldNotGetApiAvailability:
                    case WlanApiAvailability.IsApiAvailable:
                    case WlanApiAvailability.UnknownError:
                        break;
                    case WlanApiAvailability.ErrorNotApplicable:
                    case WlanApiAvailability.ErrorNotReady:
                    case WlanApiAvailability.LimitedService:
                        vis = System.Windows.Visibility.Visible;
                        break;
                    case WlanApiAvailability.ErrorRemoteSessionLimitExceeded:
                    default:
                        break;
                }
            }

            vm.CMDSolveWlanProblemVisibility.Value = vis;
        }


        /// <summary>
        /// Selects the first main-list row when there is one; an empty list leaves the selection
        /// unchanged.
        /// </summary>
        void SetFirstSelection()
        {
            if (vm != null)
            {
                if (vm.Connections.Count > 0)
                {
                    vm.SelectedConnectionMyConnections.Value = vm.Connections[0];
                }
            }
        }


#region AddHotSpotFake


        VMDConnection GetHotSpotFakeEntry()
        {
            return _hotSpotFakeEntry;
        }


        /// <summary>
        /// Idempotent, so calling it again keeps the existing instance and whatever values are set
        /// on it.
        /// </summary>
        void CreateHotSpotFakeEntry()
        {
            if (_hotSpotFakeEntry != null)
            {
                return;
            }

            _hotSpotFakeEntry = new VMDConnection();
            _hotSpotFakeEntry.InitializeAsHotSpotFake(_hotSpotFakeEntryName);
        }


        /// <summary>
        /// Clears the NM flag and stamps the current time, so NM data from an earlier rebuild does
        /// not remain on the placeholder.
        /// </summary>
        void ResetHotSpotFakeEntry()
        {
            if (_hotSpotFakeEntry == null)
            {
                return;
            }

            _hotSpotFakeEntry.EstablishedFromNMDate = DateTime.Now;
            _hotSpotFakeEntry.WasEstablishedFromNM = false;
        }


        /// <summary>
        /// Keeps at most one placeholder row in the main list; each rebuild wraps the same
        /// VMDConnection instance in a new MViewType.
        /// </summary>
        void AddHotSpotFakeEntryToConnections()
        {
            if (IsHotSpotFakeEntryAddedToConnections())
            {
                return;
            }

            vm.Connections.Add(new MViewType<VMDConnection>(GetHotSpotFakeEntry()));
        }


        /// <summary>
        /// Detects the placeholder by row type with a linear scan of the main list.
        /// </summary>
        bool IsHotSpotFakeEntryAddedToConnections()
        {
            bool found = false;

            foreach (var entry in vm.Connections)
            {
                if (entry.Value.Type != VMConnectionType.WLAN_HotSpotFake)
                {
                    continue;
                }
                found = true;
                break;
            }

            return found;
        }


        /// <summary>
        /// Returns true when a signaled WLAN connection in Connected state has a BSSID key equal to
        /// a BSSID marked as hotspot; it stops at the first such connection. Both the connection
        /// and BSSID arrays must be present, otherwise the result is false. The out values stay
        /// false and default(DateTime) unless an established NM connection matches; if several
        /// match, the last one's date is kept.
        /// </summary>
        bool IsHotSpotFakeConnected(MCommon.Container.MConnection[] establishedConnections, out bool wasEstablishedFromNM, out DateTime establishedFromNMDate)
        {
            wasEstablishedFromNM = false;
            establishedFromNMDate = new DateTime();

            bool connected = false;

            MCommon.MInfraISClientInfoMain mCICIM = GetMinMain();
            if (mCICIM != null)
            {
                Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] wlanBssidList = mCICIM.GetWLanBssidObjects();
                Fendavel.MInfraIS2.Info.CMIOB_Connection[] connections = mCICIM.GetConnectionObjects();
                if (connections != null)
                {
                    if (wlanBssidList != null)
                    {
                        foreach (var conn in connections)
                        {
                            if (!conn.isSignaled)
                                continue;

                            if (conn.eConnectionType != Fendavel.MInfraIS2.Info.ConnectionType.WLAN)
                                continue;

                            if (conn.WLANConnectedState == Fendavel.MInfraIS2.Info.WlanConnectionState.Connected)
                            {
                                foreach (var bssid in wlanBssidList)
                                {
                                    if (!conn.WLANBSSID_Key.Equals(bssid.Bssid))
                                    {
                                        continue;
                                    }
                                    if (!bssid.IsHotspot)
                                    {
                                        continue;
                                    }

                                    // found
                                    if (establishedConnections != null)
                                    {
                                        foreach (var mConn in establishedConnections)
                                        {
                                            if (mConn.CompareToCMIOB_Connection(conn))
                                            {
                                                wasEstablishedFromNM = true;
                                                establishedFromNMDate = mConn.Established;
                                            }
                                        }
                                    }

                                    connected = true;
                                    break;
                                }

                                // No hotspot BSSID matched this connected connection, so the
                                // search moves on to the next connection; once one has matched,
                                // the outer loop ends.
                                if (!connected)
                                {
                                    continue;
                                }

                                break;
                            }
                        }
                    }
                }
            }

            return connected;
        }


        /// <summary>
        /// Writes directly to the shared placeholder; the field is set in OnInitPage before any
        /// rebuild can call this.
        /// </summary>
        void SetHotSpotFakeSignalStrength(int rssi)
        {
            _hotSpotFakeEntry.Rssi = rssi;
        }


#endregion AddHotSpotFake


        /// <summary>
        /// The rebuild is queued on _guiDispatcher instead of running in the handler; when
        /// _guiDispatcher is null no rebuild happens. Inside the callback the order is save
        /// selection, rebuild without forcing, restore selection, disable scrolling into view and
        /// clear RefreshNeeded.
        /// </summary>
        void _completeListRefreshTimer_Refresh(object sender, EventArgs e)
        {
            if (_guiDispatcher != null)
            {
                DispatcherOperation op = _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object o)
                {
                    // OnCleanupPage may have run between queuing and execution; the null timer
                    // marks that the page is gone, so nothing is rebuilt.
                    if (_completeListRefreshTimer == null)
                    {
                        return null;
                    }
                    SelectionSave();
                    RefreshCompleteList(false);
                    SelectionRestore();
                    vm.IsScrollIntoViewOnSelectionChangedEnabled.Value = false;
                    _completeListRefreshTimer.RefreshNeeded = false;
                    return null;
                }), null);
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are left out of builds that
        /// do not define the DEBUG_OUT symbol.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        void DebugOut(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("VMLPageConnCnfNetw2: " + str);
        }
    }
}
