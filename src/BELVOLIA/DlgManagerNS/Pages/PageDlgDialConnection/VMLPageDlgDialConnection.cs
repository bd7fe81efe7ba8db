/*
 * Backs the dial-connection dialog page. It builds the list of connections of the kind named in
 * the dialog parameter, marks each with its live state, and on apply writes the chosen entry and a
 * Dial result back into that parameter. UpdateConnections runs on every activation and from the
 * view model's refresh command. It saves the current selection, rebuilds the list and then
 * restores the selection. The wizard lifecycle overrides forward to the page manager held in _PM
 * through the PageCalledOn* methods.
 */
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Ras;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using System;
using System.Windows;
using System.Windows.Controls;
namespace DlgManagerNS.Pages.PageDlgDialConnection
{
    /// <summary>
    /// Page logic object paired with VMPageDlgDialConnection, which holds the bindable list and
    /// selection. This class fills that list and reports the result through the shared dialog
    /// parameter.
    /// </summary>
    public class VMLPageDlgDialConnection : VMLPageBase
    {
        /// <summary>
        /// Dialog parameter shared with the caller. ConnectionType is read as input;
        /// ConnectionToDial and dlgDialConnectionResult are written as output.
        /// </summary>
        public DlgDialConnectionParameter param
        {
            get
            {
                return GetParam<DlgDialConnectionParameter>();
            }
        }

        public VMPageDlgDialConnection vm
        {
            get
            {
                return GetVM<VMPageDlgDialConnection>();
            }
        }

        #region Cool buttons
        /// <summary>
        /// The argument is not used. The entry that gets dialed is read from vm.SelectedConnection
        /// in OnApply. This method only asks the page manager to process an apply/OK request.
        /// </summary>
        internal void CMDConnectSelectedConn(VMDConnection selectedConnEntry)
        {
            _PM.ImformCmdReqApplyOK();
        }

        internal void CMDConnectionCategory(VMDConnection selectedConnEntry)
        {
        }
        #endregion

        #region Standard Wizzard methods
        /// <summary>
        /// The base initialisation runs first, then the manager is notified.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Rebuilds the list before the manager decides whether activation succeeds, so each
        /// activation shows current connection states.
        /// </summary>
        public override bool OnSetActive()
        {
            UpdateConnections();
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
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

        /// <summary>
        /// The Cancel result is stored before the manager is notified, so the parameter already
        /// holds Cancel when the manager handles the cancel.
        /// </summary>
        public override void OnCancel()
        {
            param.dlgDialConnectionResult = DlgDialConnectionResult.Cancel;
            PageCalledOnCancel(this);
        }

        /// <summary>
        /// SelectedConnection wraps a list wrapper that in turn wraps the entry, so three null
        /// checks are needed. If any of them fails, the parameter keeps its earlier result. The
        /// manager is notified either way.
        /// </summary>
        public override bool OnApply()
        {
            if ((vm != null) && (vm.SelectedConnection != null) && (vm.SelectedConnection.Value != null))
            {
                param.ConnectionToDial = vm.SelectedConnection.Value.Value;
                param.dlgDialConnectionResult = DlgDialConnectionResult.Dial;
            }
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }
        #endregion Standard Wizzard methods

        /// <summary>
        /// Rebuilds vm.Connections in four steps: save the selection, clear the list, add adapter
        /// entries for param.ConnectionType, and merge live connection states. The selection is
        /// then restored. If the application object does not implement ITAHMAppModelMain, or the
        /// info object or param is null, the list stays empty.
        /// </summary>
        public void UpdateConnections()
        {
            SelectionSave();

            vm.Connections.Clear();
            ITAHMAppModelMain app = Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                #region Fill connections
                MCommon.MInfraISClientInfoMain isInfo = app.GetMInfraISClientInfoMain();
                if ((isInfo != null) && (param != null))
                {
                    #region Adapter conns
                    // Each case adds only entries that are signaled and whose Visibility is
                    // Detected. WLAN also requires a non-hotspot profile that is available. The
                    // two RAS cases split RAS entries by dwType into broadband and phone. UMTS,
                    // and any value not listed, adds nothing.
                    switch (param.ConnectionType)
                    {
                        case DlgDialConnectionType.WLAN:
                            {
                                CMIOB_WLanProfile[] connections = isInfo.GetWLanProfileObjects();
                                if (connections != null)
                                {
                                    foreach (CMIOB_WLanProfile conn in connections)
                                    {
                                        if ((conn.isSignaled) && (conn.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
                                        {
                                            if (!conn.IsHotspot && conn.Availability)
                                            {
                                                VMDConnection entry = new VMDConnection();
                                                entry.FillFromCMIOB_WLanProfile(conn);
                                                vm.Connections.Add(new MViewType<VMDConnection>(entry));
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        case DlgDialConnectionType.RASPPPoE:
                            {
                                CMIOB_RASEntry[] connections = isInfo.GetRASEntryObjects();
                                if (connections != null)
                                {
                                    foreach (CMIOB_RASEntry conn in connections)
                                    {
                                        if ((conn.isSignaled) && (conn.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
                                        {
                                            // Broadband RAS entries are the PPPoE ones. Phone-type
                                            // entries fall to the RASISDNMODEM case below.
                                            if (conn.dwType == RasEntryTypes.RASET_Broadband) // PPPoE
                                            {
                                                VMDConnection entry = new VMDConnection();
                                                entry.FillFromCMIOB_RASEntry(conn);
                                                vm.Connections.Add(new MViewType<VMDConnection>(entry));
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                        case DlgDialConnectionType.RASISDNMODEM:
                            {
                                CMIOB_RASEntry[] connections = isInfo.GetRASEntryObjects();
                                if (connections != null)
                                {
                                    foreach (CMIOB_RASEntry conn in connections)
                                    {
                                        if ((conn.isSignaled) && (conn.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected))
                                        {
                                            if (conn.dwType == RasEntryTypes.RASET_Phone) // ISDN-Modem
                                            {
                                                VMDConnection entry = new VMDConnection();
                                                entry.FillFromCMIOB_RASEntry(conn);
                                                vm.Connections.Add(new MViewType<VMDConnection>(entry));
                                            }

                                        }
                                    }
                                }
                                break;
                            }
                        case DlgDialConnectionType.UMTS:
                            {
                                break;
                            }
                    }
                    #endregion Adapter conns

                    #region Regular conns
                    // The merge runs only if the list is non-empty. Each signaled connection is
                    // offered to every list entry, and MergeSingleConnection changes ConnState
                    // only on the entry that matches. The view is refreshed after each signaled
                    // connection so the new states show.
                    CMIOB_Connection[] conns = isInfo.GetConnectionObjects();
                    if ((conns != null) && (vm.Connections.Count > 0))
                    {
                        foreach (CMIOB_Connection conn in conns)
                        {
                            if (conn.isSignaled)
                            {
                                foreach (MViewType<VMDConnection> model in vm.Connections)
                                {
                                    VMDConnection entry = model.Value;
                                    MergeSingleConnection(conn, ref entry);
                                }
                                vm.Connections.View.Refresh();
                            }
                        }
                    }
                    #endregion Regular conns
                }
                #endregion Fill connections
            }

            SelectionRestore();
        }

        /// <summary>
        /// Copies the live state of one connection onto an entry if they match. For a WLAN
        /// connection, the entry must be of type WLAN or WLANHOTSPOT and match both name and
        /// DeviceID. For a RAS connection, the entry must be RASENTRY with an equal GUID; connected
        /// sets Online and anything else sets Offline. Other connection types are ignored.
        /// </summary>
        public void MergeSingleConnection(CMIOB_Connection conn, ref VMDConnection entry)
        {
            if (conn.eConnectionType == ConnectionType.WLAN)
            {
                if ((entry.Type == VMConnectionType.WLAN) || (entry.Type == VMConnectionType.WLANHOTSPOT))
                {
                    // The profile name is preferred. Example: WLANProfile "" and WLANSSID "Home"
                    // give "Home", which must equal entry.Name.
                    string connectionName = !string.IsNullOrEmpty(conn.WLANProfile) ? conn.WLANProfile : conn.WLANSSID;
                    if ((entry.Name == connectionName) && (entry.DeviceID == conn.WLANorRtrDeviceID))
                    {
                        // Waiting for an IP address sets Captive, connected sets Online,
                        // disconnected sets Offline. Any other WLAN state leaves the entry
                        // unchanged.
                        if (conn.WLANConnectedState == WlanConnectionState.WaitingForIp)
                        {
                            entry.ConnState = VMConnectionState.Captive;
                        }
                        else if (conn.WLANConnectedState == WlanConnectionState.Connected)
                        {
                            entry.ConnState = VMConnectionState.Online;
                        }
                        else if (conn.WLANConnectedState == WlanConnectionState.Disconnected)
                        {
                            entry.ConnState = VMConnectionState.Offline;
                        }
                    }
                }
            }
            else if (conn.eConnectionType == ConnectionType.RAS)
            {
                if (entry.Type == VMConnectionType.RASENTRY)
                {
                    if (entry.RASGuid == conn.RASGuidEntry_Key)
                    {
                        if (conn.RASConnected == true)
                        {
                            entry.ConnState = VMConnectionState.Online;
                        }
                        else
                        {
                            entry.ConnState = VMConnectionState.Offline;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the selected wrapper in the collection before Clear removes it, so
        /// SelectionRestore can find a match after the rebuild.
        /// </summary>
        private void SelectionSave()
        {
            vm.Connections.SaveSelection(vm.SelectedConnection.Value);
        }

        /// <summary>
        /// If the collection finds nothing to reselect, SelectedConnection is left as it was.
        /// </summary>
        private void SelectionRestore()
        {
            MViewType<VMDConnection> toSelect = vm.Connections.FindSelectionToRestore();
            if (toSelect != null)
            {
                vm.SelectedConnection.Value = toSelect;
            }
        }

        /// <summary>
        /// Works only when the manager is a VMLPageDlgDialConnectionManag; otherwise the call does
        /// nothing. DisableDialButton below follows the same rule.
        /// </summary>
        internal void EnableDialButton()
        {
            VMLPageDlgDialConnectionManag pm = _PM as VMLPageDlgDialConnectionManag;
            if (pm != null)
            {
                pm.EnableCommitButton();
            }
        }

        internal void DisableDialButton()
        {
            VMLPageDlgDialConnectionManag pm = _PM as VMLPageDlgDialConnectionManag;
            if (pm != null)
            {
                pm.DisableCommitButton();
            }
        }

    }
}
