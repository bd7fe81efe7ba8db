/*
 * Runs the view logic of a shares page: it lists shares and printers found on network hosts,
 * drives mapped to network paths and the shares of this PC, and offers commands to mount, unmount,
 * delete, change rights and switch local sharing on or off. OnSetActive reads the sharing state,
 * subscribes to configuration, info-callback and printer-install events, fills both lists and
 * restores the visual state; OnKillActive undoes the subscriptions and saves that state, and
 * OnCleanupPage writes it to the configuration. UpdateNetworkSharesList rebuilds the network list
 * in a buffer and merges it into the view list, called by a RefreshTimer, printer events and
 * commands. Slow system calls run as progress-dialog workers that exchange input and result
 * through member fields.
 */
using System;
using System.Collections.Generic;    // fuer List<>
using System.ComponentModel;         // fuer BackgroundWorker
using System.Threading;              // fuer ThreadStart
using System.Windows;                // fuer Application
using System.Windows.Threading;      // fuer Dispatcher

using LORRAVEX.Model;                    // fuer SELROLIAServicesLoginVerificationStatus

using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;            // fuer PrinterHelper
using Fendavel.MSystemHlp.OS;         // fuer MapDrive und SystemErrorCodes

using MCommon;

using MCommon.LocalShare;            // fuer LocalShareHelper

using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.MView;                // fuer MView
using ObmeRia.MView.BaseClasses;    // fuer VMLBase
using ObmeRia.MView.Helper;         // fuer RefreshTimer
using ObmeRia.MView.DatabindingHelper;

using BELVOLIA.Shared;
using BELVOLIA.Shared.Model;

using DlgManagerNS;
using DlgMisc;

using Visibility      = System.Windows.Visibility;
using IPMacVisibility = Fendavel.MInfraIS2.Info.Visibility;
using AccessControlEntryPermissions = MCommon.LocalShare.AccessControlEntryPermissions;

namespace BELVOLIA.Pages.PageShares {
    /// <summary>
    /// Page view-logic behind VMPageShares; its handlers marshal outside events to _guiDispatcher
    /// before they touch view-model collections.
    /// </summary>
    class VMLPageShares : VMLPageBase {
        #region members
        /// <summary>
        /// Saved by OnKillActive, OnCMDRefreshNetworkShares and each timer refresh; restored on
        /// activation, applied to each rebuilt buffer so group expansion survives, and written to
        /// the configuration in OnCleanupPage.
        /// </summary>
        VisualStateShares  _visualStateCache;
        /// <summary>
        /// Written only by the XP path of the sharing-state worker; when false on XP the hint
        /// command is shown and the sharing toggle hidden.
        /// </summary>
        bool               _isXPDefaultShareEnabled;
        /// <summary>
        /// Last sharing state read by the worker; copied into every own-PC share entry, so it must
        /// be read before those entries are built.
        /// </summary>
        bool               _isShareingActive;
        bool               _isFirewallActive;
        /// <summary>
        /// Set only by the non-XP worker path, and only when a qualifying LAN connection is found;
        /// otherwise it keeps its previous value.
        /// </summary>
        bool               _haveMinOnePublicConnection;
        /// <summary>
        /// Hand-off pair for SetSharingActive: the target state is set before the worker starts,
        /// the worker writes the result that the command returns.
        /// </summary>
        bool               _setSharingStateShareingStateToSet;
        LocalShareHelper_ReturnValues _setSharingStateReturnValue;
        /// <summary>
        /// Hand-off pair for the rights-change worker; the command fills both before starting it.
        /// </summary>
        string             _modifyShareRightName;
        AccessControlEntryPermissions _modifyShareRightRight;
        /// <summary>
        /// Hand-off pair for the delete workers: name in, result out, read by
        /// CMDDeleteSelectedOwnShare after the worker run.
        /// </summary>
        LocalShareHelper_ReturnValues _deleteShareOrPrinterReturnValue;
        string             _deleteShareOrPrinterName;

        /// <summary>
        /// Both cached in OnInitPage; stay null when the running application is not an
        /// ITAHMAppModelMain, and several methods then skip their work.
        /// </summary>
        ITAHMAppModelMain  _lorravexAppModelMain;
        MInfraISClientInfoMain _misMain;

        /// <summary>
        /// Interval passed to the RefreshTimer, in milliseconds.
        /// </summary>
        const int     refreshTimerInterval = 4000;        // in ms
        /// <summary>
        /// Created in OnInitPage, started and stopped with activation, disposed and nulled in
        /// OnCleanupPage.
        /// </summary>
        RefreshTimer  _completeListNetworkSharesRefreshTimer = null;

        /// <summary>
        /// Rebuilt from scratch on each UpdateNetworkSharesList and then merged into
        /// vm.NetworkShares instead of replacing it, so selection and unchanged rows survive.
        /// </summary>
        List<VMDNetworkShare> _networkSharesBuffer = new List<VMDNetworkShare>();

        /// <summary>
        /// Highlight requests from OnNotifyPage; reapplied on every rebuild until OnSetActive
        /// clears them or a new notification replaces them.
        /// </summary>
        List<NotifyParamNetworkShareHighlight> _highlightedNetworkShares = new List<NotifyParamNetworkShareHighlight>();

        string             MsgBoxTitle = Resources.TA_HM_XLAT_DLG_TachmMsgBoxTitle;
        #endregion

        /// <summary>
        /// Page view-model, fetched through GetVM on every access.
        /// </summary>
        public VMPageShares vm {
            get {
                return this.GetVM<VMPageShares>();
            }
        }

        #region Lif

        /// <summary>
        /// Runs once before any activation: builds the timer and caches the app-model and info
        /// objects other methods rely on.
        /// </summary>
        public override void OnInitPage(){
			base.OnInitPage();

            _completeListNetworkSharesRefreshTimer = new RefreshTimer(refreshTimerInterval);
            // The handler is detached in OnCleanupPage; the timer itself is started only in
            // OnSetActive.
            _completeListNetworkSharesRefreshTimer.Refresh += _completeListNetworkSharesRefreshTimer_Refresh;

            // When the application is not an ITAHMAppModelMain both cached fields stay null and
            // RefreshOwnPCShares, TriggerServiceScan and the connection check lose their data
            // source.
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
                 if(this._lorravexAppModelMain != null){
                        this._misMain = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
                 }

 			PageCalledOnInitPage(this);
		}
        /// <summary>
        /// von hier wird die Aktualisierung der in die GUI-eingetragenen
        /// Strings ausgeloest.
        /// </summary>
        public override bool OnSetActive() {
            // Buffer and highlights are emptied so entries or highlights from an earlier
            // activation do not reappear.
            this._networkSharesBuffer.Clear();
            this._highlightedNetworkShares.Clear();

            // Must come before the own-PC shares are built, because AddSharesFromComputerExtended
            // copies _isShareingActive into each entry.
            this.GetSharingStatesCheckSetHintsAndText();

            // From here on, timer refreshes may rebuild the network list until OnKillActive stops
            // the timer.
            this._completeListNetworkSharesRefreshTimer.StartRefreshTimer();

            this.vm.ActivateFilterOnNetworkDeviceLists();

            Configuration conf = Factory.Configuration;
            if(conf != null){
                // Subscribed here and removed in OnKillActive; both sides must stay paired or a
                // handler stays attached after the page is left.
                conf.MedienCenterLoginStatusChanged += this.Configuration_MeineDiensteLoginStatusChanged;

                // Sets the link visibility from the current status; later changes arrive through
                // the handler subscribed above.
                this.vm.UpdateMediencenterLinkVisibility(conf.MedienCenterLoginStatus );
            }

            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
                 if(iAppMM != null){
                        MInfraISClientInfoCBImpl misCB = iAppMM.GetMInfraISClientInfoCBImpl();
                        if(misCB != null){
                            // These callbacks also come in pairs with the removals in
                            // OnKillActive; they mark the list as needing a refresh and rebuild
                            // the own shares.
                            misCB.InfoCMIOB_IPMac_Changed          += this.misCB_InfoCMIOB_IPMac_Changed;
                            misCB.InfoCMIOB_ComputerExtended_Changed
                                                                   += this.misCB_InfoCMIOB_ComputerExtended_Changed;
                        }
                 }

            // Fills vm.NetworkShares for the first time in this activation; the visual state
            // restored below needs entries to find their categories.
            bool b = this.UpdateNetworkSharesList();

            if(this._lorravexAppModelMain != null && this._misMain != null){
                // Only the first ComputerExtended object is read; own shares are rebuilt only when
                // at least one exists.
                CMIOB_ComputerExtended[] computerExtendedObjects = this._misMain.GetComputerExtendedObjects();
                if(computerExtendedObjects != null && computerExtendedObjects.Length > 0){
                    CMIOB_ComputerExtended computerExtended = computerExtendedObjects[0];
                    this.vm.OwnPCShares.Clear();
                    this.AddSharesFromComputerExtended(computerExtended);
                }
            }

            // On the first activation the state comes from the configuration, later from the cache
            // taken in OnKillActive.
            if (this._visualStateCache == null) {
                this.VisualStateRestore(conf.VisualStateShares);
            } else {
                this.VisualStateRestore(this._visualStateCache);
            }

            // Printer installs finish outside this page; the handler refreshes the list so
            // IsPrinterInstalled and default flags change.
            PrinterHelper.PrinterInstallFinishedEvent.GenericEvent += this.PrinterInstallFinishedEvent_GenericEvent;

            // With true, a scan is triggered only when the service scan mode is medium.
            this.TriggerServiceScan(true);

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// es wird erwartet, dass payload null ist, oder vom typ
        /// List<NotifyParamNetworkShareHighlight> ist. D.h. es
        /// enthaelt Bezuege auf Ressourcen, die zu hervorzuhebenden
        /// Netzwerk-Freigaben gehoeren.
        /// </summary>
        public override void OnNotifyPage(object payload){
            // A null payload returns at once, so base.OnNotifyPage is not called for it.
            if(payload == null){
                return;
            }
                  
            
            // Payloads of other types skip the highlight handling but still reach
            // base.OnNotifyPage.
            var eachShareToHighlight = payload as List<NotifyParamNetworkShareHighlight>;
            if (eachShareToHighlight != null) {
                // Expands the network-shares expander so highlighted entries are in view.
                this.vm.IsExpandedExp2.Value = true;        // 5.0.0.9
                // The highlight list is replaced, not extended, by each notification.
                this._highlightedNetworkShares.Clear();
                this._highlightedNetworkShares.AddRange(eachShareToHighlight);

                // Clearing first lets the merge add every entry anew from the buffer, with
                // highlight flags set by MergeHighlighting.
                this.vm.NetworkShares.Clear();
                bool b = this.UpdateNetworkSharesList();
                Configuration conf = Factory.Configuration;
                // Restores from the configuration state, not from _visualStateCache, after the
                // list was rebuilt.
                this.VisualStateRestore(conf.VisualStateShares);
            }

            base.OnNotifyPage(payload);
        }

        public override void OnShowPage() {
            PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Reverses OnSetActive: stops work, removes every subscription made there and keeps the
        /// visual state for the next activation.
        /// </summary>
        public override bool OnKillActive() {
            this._networkSharesBuffer.Clear();

            // Animations and the timer stop first, so no refresh runs against lists that are
            // cleared below.
            this.vm.StopAnimations();
            this._completeListNetworkSharesRefreshTimer.StopRefreshTimer();

            Configuration conf = Factory.Configuration;

            if (conf != null) {
                conf.MedienCenterLoginStatusChanged -= this.Configuration_MeineDiensteLoginStatusChanged;
            }

            PrinterHelper.PrinterInstallFinishedEvent.GenericEvent -= this.PrinterInstallFinishedEvent_GenericEvent;

            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
                 if(iAppMM != null){
                        MInfraISClientInfoCBImpl misCB = iAppMM.GetMInfraISClientInfoCBImpl();
                        if(misCB != null){
                            misCB.InfoCMIOB_ComputerExtended_Changed
                                                                   -= this.misCB_InfoCMIOB_ComputerExtended_Changed; 
                            misCB.InfoCMIOB_IPMac_Changed          -= this.misCB_InfoCMIOB_IPMac_Changed;
                        }
                 }

            // Must come before the lists are cleared, since VisualStateSave reads the categories
            // from vm.NetworkShares.
            this._visualStateCache = this.VisualStateSave();

            // Both lists are emptied; OnSetActive fills them again.
            this.vm.NetworkShares.Clear();
            this.vm.OwnPCShares.Clear();
            
            return PageCalledOnKillActive(this);
        }
        public override void OnHidePage() {
            PageCalledOnHidePage(this);
        }

        /// <summary>
        /// explizites Loesen von Speicher (was sonst nur der GC macht)
        /// um Probleme mit sehr grossen Zyklen zu vermeiden.
        /// </summary>
        public override void OnCleanupPage() {
            // After the timer is nulled, a refresh already queued on the dispatcher finds null and
            // returns without work.
            this._completeListNetworkSharesRefreshTimer.Refresh -= this._completeListNetworkSharesRefreshTimer_Refresh;
            this._completeListNetworkSharesRefreshTimer.Dispose();
            this._completeListNetworkSharesRefreshTimer          = null;

            if (this.vm != null) {
                // Writes the cache taken at the last deactivation into the configuration; the
                // cache is null if the page was never deactivated.
                Factory.Configuration.VisualStateShares = this._visualStateCache;
            }

            PageCalledOnCleanupPage(this);
        }
        public override bool OnQueryIsModified(){
		    return PageCalledOnQueryIsModified(this);
        }
        public override bool OnQueryCancel() {
            return PageCalledOnQueryCancel(this);
        }
        public override void OnCancel() {
            PageCalledOnCancel(this);
        }

        /// <summary>
        /// The event may be raised on any thread; the refresh is queued on the GUI dispatcher and
        /// is dropped when no dispatcher is set.
        /// </summary>
        private void PrinterInstallFinishedEvent_GenericEvent(PrinterInstallFinishedEventArgs t) {
            if(this._guiDispatcher != null){
                DispatcherOperation dispatcherOperation = this._guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object a) {
                    this.OnCMDRefreshNetworkShares();   
                    return null;
                }), null);
            }
        }
        private void misCB_InfoCMIOB_ComputerExtended_Changed(object sender, MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended> e) {
            // Mounted drive data comes from the ComputerExtended object, so the network list is
            // marked for the next timer refresh.
            this._completeListNetworkSharesRefreshTimer.RefreshNeeded = true;

            if(this._guiDispatcher != null){
                DispatcherOperation dispatcherOperation = this._guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object a) {
                    // swap out selection and shares, add new shares and set selection
                    MViewType<MVOwnPCShareEntry> oldSelectedShare = this.vm.SelectedOwnPCShare.Value;
                    this.vm.OwnPCShares.Clear();
                    this.AddSharesFromComputerExtended(e.Data);

                    // Names compare case-sensitively; the first match wins.
                    foreach (MViewType<MVOwnPCShareEntry> newShare in this.vm.OwnPCShares) {
                        if (oldSelectedShare != null && 
                            oldSelectedShare.Value != null && 
                            newShare.Value != null && 
                            string.Equals(newShare.Value.Name, oldSelectedShare.Value.Name)) {
                            this.vm.SelectedOwnPCShare.Value = newShare;
                            break;
                        }
                    }
                    
                    return null;
                }), null);
            }
        }
        /// <summary>
        /// Reachability of hosts affects the network list only, so this just marks it for the next
        /// timer refresh.
        /// </summary>
        private void misCB_InfoCMIOB_IPMac_Changed(object sender, MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_IPMac> e) {
            this._completeListNetworkSharesRefreshTimer.RefreshNeeded = true;
        }
        #endregion
        #region Helper functions UpdateNetworkSharesList

        /// <summary>
        /// mischt die Anzeigehinweise je Eintrag
        /// </summary>
        /// <param name="eachShareToHighlight"></param>
        private void MergeHighlighting(NotifyParamNetworkShareHighlight eachShareToHighlight, List<VMDNetworkShare> networkSharesBuffer) {
            // An entry is highlighted only when both its BaseObID equals BaseObjID and its
            // ShareNameForHighlighting equals ShareName; its category is highlighted too, so the
            // group shows the mark.
            if (eachShareToHighlight == null) {
                return;
            }
            if (networkSharesBuffer == null) {
                return;
            }

            Guid lh_guidTofind = eachShareToHighlight.BaseObjID;
            // Without a share name no entry can match, so nothing is marked.
            if (eachShareToHighlight.ShareName == null) {
                return;
            }

            foreach (var viewNetworkShare in networkSharesBuffer) {
                try {
                    // Example: a request with host Guid G and name "data" marks only buffer
                    // entries of host G named "data", not other shares of G.
                    if (lh_guidTofind.Equals(viewNetworkShare.BaseObID)) {
                        if (eachShareToHighlight.ShareName.Equals(viewNetworkShare.ShareNameForHighlighting)) {
                            viewNetworkShare.IsHighlighted = true;
                            if (viewNetworkShare.Category != null) {
                                viewNetworkShare.Category.IsHighlighted = true;
                            }
                        }
                    }
                }catch(Exception){  /* fehlendes Unterelement */ }
            }
        }

        /// <summary>
        /// die Informationen zu den verbundenen lokalen Laufwerken werden
        /// aus dem ersten CMIOB_ComputerExtended geholt.
        /// </summary>
        private void MergeMountedSharesInfo(IList<VMDNetworkShare> shares) {
            // Reads the local drive list from the first ComputerExtended object and returns early
            // when none exists.
            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
            if (iAppMM != null) {
                MInfraISClientInfoMain misMain = iAppMM.GetMInfraISClientInfoMain();
                if (misMain != null) {
                    CMIOB_ComputerExtended[] computerExtendedObjects = misMain.GetComputerExtendedObjects();
                    if (computerExtendedObjects == null) {
                        return;
                    }
                    if (computerExtendedObjects.Length == 0) {
                        return;
                    }

                    CMIOB_ComputerExtended computerExtended = computerExtendedObjects[0];
                    if (computerExtended != null) {
                        if (computerExtended.LocDriveList != null) {
                            this.MergeMountedSharesInfo(shares, computerExtended.LocDriveList);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For each mapped drive, first checks whether a fully visible network share has a NetBIOS,
        /// DNS or IP path equal to the drive's provider name, compared without case.
        /// </summary>
        private void MergeMountedSharesInfo(IList<VMDNetworkShare> shares, Local_Mapped_Drive_List LocDriveList) {
            if(LocDriveList != null && LocDriveList.LocalDrives != null && LocDriveList.LocalDrives.Length > 0) {
                Local_Mapped_Drive[] localDrives = LocDriveList.LocalDrives;
                foreach (Local_Mapped_Drive lmd in localDrives) {

                    // gibt es eine komplett sichtbare Netzwerkfreigabe, deren Pfad dem verbundenen Laufwerk entspricht
                    bool anyCompleteSharepathComplyingToLMD = false;
                    // Pass one only looks; it marks nothing.
                    foreach (VMDNetworkShare nws in shares) {
                        if (!nws.IsMountedShareElement &&
                            nws.VisibilityState == MVNetworkDeviceVisibility.Complete) {
                            if (string.Compare(lmd.Providername, nws.GetCompleteNetbiosSharePath(), true) == 0 ||
                                string.Compare(lmd.Providername, nws.GetCompleteDNSSharePath(),     true) == 0 ||
                                string.Compare(lmd.Providername, nws.GetCompleteIPSharePath(),      true) == 0
                                ) {
                                anyCompleteSharepathComplyingToLMD = true;
                            }
                        }
                    }

                    // Pass two: mounted-drive entries with the same DeviceID take the provider
                    // name and size data; other shares are marked as locally mounted under the
                    // rules below.
                    bool lmdAlreadyinserted = false;
                    foreach (VMDNetworkShare nws in shares) {
                        if (nws.IsMountedShareElement) {
                            if (string.Compare(lmd.DeviceID, nws.LocalMountPath, true) == 0) {
                                nws.DeviceName                  = lmd.Providername;

                                nws.LocalMountSize              = lmd.Size;
                                nws.LocalMountFreeSpace         = lmd.FreeSpace;
                                nws.LocalMountVolumeSerialNumber = lmd.VolumeSerialNumber;
                            }
                        }else if (nws != null){

                            // When a Complete share matches, entries that are not Complete are
                            // left unmarked, so the drive is shown on the visible share only.
                            if (anyCompleteSharepathComplyingToLMD && 
                                nws.VisibilityState != MVNetworkDeviceVisibility.Complete) {
                                continue;
                            }

                            // When no Complete share matches, only the first matching entry that
                            // is not Complete gets the drive. Example: drive Z: mapped to
                            // \\host\data with two such matching entries: the first is marked, the
                            // second is skipped.
                            if (!anyCompleteSharepathComplyingToLMD && 
                                nws.VisibilityState != MVNetworkDeviceVisibility.Complete && 
                                lmdAlreadyinserted) {
                                continue;
                            }

                            if(string.Compare(lmd.Providername, nws.GetCompleteNetbiosSharePath(), true) == 0 ||
                               string.Compare(lmd.Providername, nws.GetCompleteDNSSharePath(),     true) == 0 ||
                               string.Compare(lmd.Providername, nws.GetCompleteIPSharePath(),      true) == 0
                                ) {
                                        nws.IsLocallyMounted            = true;
                                        nws.LocalMountPath              = lmd.DeviceID;
                                        nws.LocalMountSize              = lmd.Size;
                                        nws.LocalMountFreeSpace         = lmd.FreeSpace;
                                        nws.LocalMountVolumeSerialNumber = lmd.VolumeSerialNumber;
                                        
                                        if (nws.VisibilityState != MVNetworkDeviceVisibility.Complete) {
                                            // Set only for entries that are not Complete, so the
                                            // skip above limits marks among those entries.
                                            lmdAlreadyinserted = true;
                                        }
                                }
                        }
                    }
 
                }
                // Runs after all drives are merged, and only when the drive list had entries; it
                // reads the DeviceName values set above.
                this.SetStateOfMountedShares(shares);
            }
        }
        /// <summary>
        /// suche nach der Netzwerkfreigabe, die den per net use montierten
        /// share entspricht.
        /// </summary>
        /// <param name="shares"></param>
        private void SetStateOfMountedShares(IList<VMDNetworkShare> shares) {
            // Sets each mounted-drive entry to Unreachable or Complete by matching its host
            // against the IPMac objects; other entries keep their state.
            CMIOB_IPMac[] ipMacObjects = null;

            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
            if (iAppMM != null) {
                MInfraISClientInfoMain misMain = iAppMM.GetMInfraISClientInfoMain();
                if (misMain != null) {
                    ipMacObjects = misMain.GetIPMacObjects();
                }
            }

            foreach (VMDNetworkShare share in shares) {
                if (!share.IsMountedShareElement) {
                    continue;
                }

                // DeviceName holds the provider name copied from the drive in
                // MergeMountedSharesInfo.
                string provider = this.GetProviderFromMountedSharePath(share.DeviceName);
                if (provider == null) {
                    continue;
                }

                // Without IPMac objects the entry keeps the Complete state given in
                // AddInitialMountedSharesInfoElements.
                if (ipMacObjects == null) {
                    continue;
                }

                bool anyCMIOB_IPMac_isUnreachable = false;
                bool anyCMIOB_IPMac_isReachable = false;

                CMIOB_IPMac[] ipMacObjects1 = ipMacObjects;
                for (int i = 0; i < ipMacObjects1.Length; i++) {
                    CMIOB_IPMac ipMacObject = ipMacObjects1[i];

                    // A host matches by IP address, DNS name or NetBIOS name, compared without
                    // case; all matching IPMac objects add to the two flags.
                    if (string.Compare(provider, ipMacObject.IPAddress, true) == 0 ||
                        string.Compare(provider, ipMacObject.DNSName,   true) == 0 ||
                        string.Compare(provider, ipMacObject.NBName,    true) == 0
                        ){
                            if (ipMacObject.Adapter_RefList != null){
                                if (ipMacObject.Adapter_RefList.adapters != null) {
                                    for (int j = 0; j < ipMacObject.Adapter_RefList.adapters.Length; j++) {
                                        Adapter_Ref adapter = ipMacObject.Adapter_RefList.adapters[j];
                                        // An adapter counts as reaching the host only when it is
                                        // Detected and its initial detect was processed; every
                                        // other adapter counts as not reaching.
                                        if (adapter.IPMacVisibilityOnAdapter == IPMacVisibility.Detected &&
                                            adapter.WasInitialDetectProcessed) {
                                            // cmiob ist für LORRAVEX auf mindestens einem adapter erreichbar
                                            anyCMIOB_IPMac_isReachable = true;
                                        } else {
                                            anyCMIOB_IPMac_isUnreachable = true;
                                        }
                                    }
                                }
                        }
                    }
                }

                // Unreachable only if some adapter fails and none reaches. Example: one adapter
                // reaching and one not gives Complete; a host with no matching IPMac also gives
                // Complete.
                if (anyCMIOB_IPMac_isUnreachable) {
                    if (!anyCMIOB_IPMac_isReachable) {
                        share.VisibilityState = MVNetworkDeviceVisibility.Unreachable;
                        continue;
                    }
                }

                share.VisibilityState = MVNetworkDeviceVisibility.Complete;
            }
        }
        /// <summary>
        /// Splits on a pair of backslashes and drops empty parts, so the result is the text after
        /// the leading pair up to any further pair; for \\server\data it is server\data, since a
        /// single backslash does not split.
        /// </summary>
        private string GetProviderFromMountedSharePath(string path) {
            string result = null;
            string[] parts = path.Split(new string[] {"\\\\"}, StringSplitOptions.RemoveEmptyEntries);
            if(parts != null && parts.Length > 0) {
                if (parts[0] != null) {
                    result = parts[0];
                }
            }

            return result;
        }
        /// <summary>
        /// in den CMIOBs stehen im Property NBShareList.SharesEx die Daten
        /// aller Netz-freigaben ohne Drucker. In NBPrinter.SharesEx
        /// stehen die Daten der Drucker. Beide werden als VMDNetworkShare
        /// in die Anzeigeliste gemischt.
        /// </summary>
        /// <returns></returns>
        public bool UpdateNetworkSharesList(){
            // Rebuilds the buffer from all IPMac objects, adds mounted-drive entries, applies
            // drive, highlight and expansion data, then merges into the view list; returns true
            // only when the merge reports true.
            bool result = false;
            // The selection is saved before and restored after the merge, around all the work
            // below.
            this.SelectionSave();

            this._networkSharesBuffer.Clear();

            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
            if(iAppMM != null){
                MInfraISClientInfoMain misMain = iAppMM.GetMInfraISClientInfoMain();
                if(misMain != null){
                    CMIOB_IPMac[] ipMacObjects = misMain.GetIPMacObjects();
                    if(ipMacObjects != null){
                        
                        bool visibleNetworkStorageFound = false;

                        // The order of the IPMac objects matters, since the first visible network
                        // storage hides the later ones.
                        foreach (CMIOB_IPMac ipMacObject in ipMacObjects) {

                            // nach dem ersten sichtbaren Network-Storage werden weitere Network-Storages uebergangen
                            if(ipMacObject.NodeTyp == IPMacType.NetworkStorage && visibleNetworkStorageFound){
                                continue;
                            }

                            if(ipMacObject.Adapter_RefList.adapters == null){
                                continue;
                            }

                            bool noAdapterIsVisible    = false;
                            bool anyAdapterIsVisible   = false;
                            bool firstAdapterIsVisible = false;

                            // Flags are computed only for hosts with more than one adapter; with a
                            // single adapter all three stay false and that adapter is processed
                            // once.
                            if(ipMacObject.Adapter_RefList.adapters.Length > 1){
                                bool isPositive = true;
                                bool anyDeviceIsPositive = true;
                                // The loop stops at the first Detected adapter. Example: [not
                                // Detected, Detected] gives any true, first false, none false;
                                // [Detected, ...] gives first true; no Detected adapter gives none
                                // true.
                                foreach (Adapter_Ref adapter in ipMacObject.Adapter_RefList.adapters) {
                                    if(adapter.IPMacVisibilityOnAdapter == IPMacVisibility.Detected){
                                        isPositive          = false;
                                        anyAdapterIsVisible = true;
                                        break;
                                    }
                                    // Reached for each adapter before the first Detected one, so
                                    // anyDeviceIsPositive stays true only when the first adapter
                                    // is Detected.
                                    anyDeviceIsPositive = false;
                                }
                                noAdapterIsVisible    = isPositive;
                                firstAdapterIsVisible = anyDeviceIsPositive;
                            }

                            // Each pass over an adapter builds one category and one set of entries
                            // from the same IPMac data; the adapter only decides how many passes
                            // run.
                            foreach (Adapter_Ref adapter in ipMacObject.Adapter_RefList.adapters) {
                                // When some adapter is visible, only Detected adapters produce
                                // entries.
                                if(anyAdapterIsVisible && adapter.IPMacVisibilityOnAdapter != IPMacVisibility.Detected){
                                    continue;
                                }

                                if(ipMacObject.NodeTyp == IPMacType.NetworkStorage && adapter.IPMacVisibilityOnAdapter == IPMacVisibility.Detected){
                                    visibleNetworkStorageFound = true;
                                }
                            
                                // A new category per pass, shared by the entries of this pass; its
                                // expansion may later be overwritten from the saved visual state.
                                VMDNetworkShareCategory nwsCategory = new VMDNetworkShareCategory();
                                nwsCategory.IsExpandedGroup = true;
                                this.AddAdditionalImageNameInfos(nwsCategory, ipMacObject, misMain);

                                // auf CIFS/SMB-Freigaben werden die CMIOB_NBShare eines CMIOB_IPMacs geprüft
                                // wird eine Freigabe gefunden, wird sie dargestellt.
                                if(ipMacObject.NBShareList != null){
                                    if(ipMacObject.NBShareList.SharesEx != null){
                                        foreach (NBShare share in ipMacObject.NBShareList.SharesEx){
                                            // Hidden printer shares listed among the disk shares
                                            // are left out; printers come from NBPrinter below.
                                            if(MCommon.LocalShare.LocalShareHelper.IsHiddenPrinterShare(share.Name)){ continue; }
                                            // Only shares marked as seen become entries.
                                            if(share.IsSeen){
                                                
                                                VMDNetworkShare nwsCIFS = new VMDNetworkShare();
                                                nwsCIFS.FillFromCMIOB_IPMac(ipMacObject);
                                                nwsCIFS.SetShare(share, ipMacObject.NBShareList.SharesHash);
                                                nwsCategory.SetValuesFromNetworkShare(nwsCIFS);
                                                nwsCIFS.Category = nwsCategory;

                                                this._networkSharesBuffer.Add(nwsCIFS);
                                }}}}

                                // auf CIFS/SMB-Drucker-Freigaben werden die CMIOB_NBPrinter eines CMIOB_IPMacs geprüft
                                // wird eine Freigabe gefunden, wird sie dargestellt.
                                if(ipMacObject.NBPrinter != null){
                                    if(ipMacObject.NBPrinter.SharesEx != null){
                                        foreach (NBShare share in ipMacObject.NBPrinter.SharesEx){
                                            if(share.IsSeen){
                                                VMDNetworkShare nwsPrinter = new VMDNetworkShare();                      
                                                nwsPrinter.FillFromCMIOB_IPMac(ipMacObject);
                                                nwsPrinter.SetPrinter(share, ipMacObject.NBPrinter.SharesHash, ipMacObject.ID);
                                                // Sets installed and default-printer flags by asking
                                                // the printer helper.
                                                this.AddAdditionalPrinterInfo(nwsPrinter);

                                                nwsCategory.SetValuesFromNetworkShare(nwsPrinter );
                                                nwsPrinter.Category = nwsCategory;

                                                this._networkSharesBuffer.Add(nwsPrinter);
                                }}}}

                                // With no visible adapter, only the first adapter produces
                                // entries.
                                if(noAdapterIsVisible && adapter.IPMacVisibilityOnAdapter != IPMacVisibility.Detected){
                                    break;
                                }

                                // When the first adapter is visible, the loop ends after it; in
                                // the mixed case every Detected adapter produces its own entry
                                // set.
                                if(firstAdapterIsVisible && adapter.IPMacVisibilityOnAdapter == IPMacVisibility.Detected){
                                    break;
                                }
                            }
                        }

                        // Mounted-drive entries are appended after all host entries; the merge
                        // below needs both kinds in the same buffer.
                        this.AddInitialMountedSharesInfoElements(this._networkSharesBuffer);
                        this.MergeMountedSharesInfo(this._networkSharesBuffer);

                        // Each highlight request is matched against the whole buffer, so one
                        // request can mark entries of several passes.
                        if(this._highlightedNetworkShares != null){
                            if (this._highlightedNetworkShares.Count > 0) {
                                foreach (var eachShareToHighlight in this._highlightedNetworkShares) {
                                    // mischt die Anzeigehinweise je Eintrag
                                    this.MergeHighlighting(eachShareToHighlight, this._networkSharesBuffer);
                        }}}

                        // Expansion is applied to the new category objects before the merge, so
                        // the rebuilt groups open or close as before.
                        if(this._visualStateCache != null){
                            this.VisualStateRestoreExpandedGroupToBufferList(this._visualStateCache, this._networkSharesBuffer);
                        }

                        // ich fuelle die ViewVariable nicht komplett neu auf sondern mische. Andernfalls verliere ich bei kompletter Neuaufbereitung
                        // die ausgewaehlte Zeile
                        if(Buffer2ViewListMerger.MergeBufferList2ViewList<VMDNetworkShare>(this._networkSharesBuffer, this.vm.NetworkShares)){
                            // The view is refreshed only when the merge returned true.
                            this.vm.NetworkShares.View.Refresh();
                            result = true;
                        }
                    }
                }
            }

            this.SelectionRestore();
            return result;
        }

        /// <summary>
        /// Looks up the router and UPnP objects tied to the host and stores an image-name container
        /// built from them on the category.
        /// </summary>
        private void AddAdditionalImageNameInfos(VMDNetworkShareCategory nwsCategory, CMIOB_IPMac ipmac, MInfraISClientInfoMain misMain) {
            CMIOB_UPnPDevice[]   upnpDevices;
            CMIOB_TR64Router    tr64RouterObject;
            misMain.GetAdditionalObjects4IPMac(ipmac, out tr64RouterObject, out upnpDevices);

            VMDNetworkDeviceImageNameContainer la_imageNameContainer = new VMDNetworkDeviceImageNameContainer();
            la_imageNameContainer.Fill(ipmac, tr64RouterObject, upnpDevices);
            nwsCategory.ImageNameContainer = la_imageNameContainer;
        }
        /// <summary>
        /// Adds one entry per local mapped drive of the first ComputerExtended object; all share
        /// vm._mountedSharesCategory.
        /// </summary>
        private void AddInitialMountedSharesInfoElements(IList<VMDNetworkShare> shares) {
            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
            if (iAppMM == null) {
                return;
            }
            MInfraISClientInfoMain misMain = iAppMM.GetMInfraISClientInfoMain();
            if(misMain == null){
                return;
            }

            CMIOB_ComputerExtended[] computerExtendedObjects = misMain.GetComputerExtendedObjects();
            if (computerExtendedObjects != null && computerExtendedObjects.Length > 0) {
                CMIOB_ComputerExtended computerExtended = computerExtendedObjects[0];
                if (computerExtended != null) {
                    if (    computerExtended.LocDriveList != null &&
                            computerExtended.LocDriveList.LocalDrives != null) {
                        foreach (Local_Mapped_Drive lmd in computerExtended.LocDriveList.LocalDrives) {
                            VMDNetworkShare nws = new VMDNetworkShare();

                            nws.IsMountedShareElement       = true;
                            nws.LocalMountPath              = lmd.DeviceID;
                            nws.LocalMountSize              = lmd.Size;
                            nws.LocalMountFreeSpace         = lmd.FreeSpace;
                            nws.ShareDescription            = lmd.Description;
                            nws.LocalMountVolumeSerialNumber = lmd.VolumeSerialNumber;

                            // Starts as Complete and signaled; SetStateOfMountedShares may later
                            // change it to Unreachable.
                            nws.VisibilityState             = MVNetworkDeviceVisibility.Complete;
                            nws.IsSignaled                  = true;

                            this.vm._mountedSharesCategory.SetValuesFromNetworkShare(nws);
                            nws.Category = this.vm._mountedSharesCategory;

                            shares.Add(nws);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets IsPrinterInstalled, PrinterName4APIs and IsPrinterDefault; entries that are not
        /// printers are left unchanged.
        /// </summary>
        public void AddAdditionalPrinterInfo(VMDNetworkShare nws){
            if(!nws.IsPrinter){
                return;
            }

            bool anyvalidEntryPresent = false;
            string installedPrinterName = null;

            // Printers of type LocalUspPrinter are looked up by printer name, all others by path.
            if (nws.Type == MVNetworkDeviceType.LocalUspPrinter) {
                anyvalidEntryPresent = PrinterHelper.IsLocalPrinter(nws.PrinterName, ref installedPrinterName);
            }
            else{
                // Tries the NetBIOS, DNS and IP printer paths in this order and stops at the first
                // installed one, whose name is kept in installedPrinterName.
                anyvalidEntryPresent = PrinterHelper.IsPrinterInstalled(nws.GetCompleteNetbiosPrinterPath(), ref installedPrinterName);
                if (!anyvalidEntryPresent) { 
                    anyvalidEntryPresent = PrinterHelper.IsPrinterInstalled(nws.GetCompleteDNSPrinterPath(), ref installedPrinterName); }
                if (!anyvalidEntryPresent) {
                    anyvalidEntryPresent = PrinterHelper.IsPrinterInstalled(nws.GetCompleteIPPrinterPath(), ref installedPrinterName);
            }}

            nws.IsPrinterInstalled = anyvalidEntryPresent;

            if(anyvalidEntryPresent){
                nws.PrinterName4APIs            = installedPrinterName;

                string defaultPrinterName = null;
                // A non-zero result of GetDefaultPrinter is taken as failure, and the printer is
                // then not marked as default.
                if (PrinterHelper.GetDefaultPrinter(ref defaultPrinterName) != 0){
                    nws.IsPrinterDefault        = false;
                    return;  
                }

                if (installedPrinterName != null){
                    // The default flag compares installed and default names without case.
                    nws.IsPrinterDefault        = string.Equals(installedPrinterName, defaultPrinterName, StringComparison.OrdinalIgnoreCase);
                    return;
                }

                nws.IsPrinterDefault            = false;  
            }else{
                nws.IsPrinterDefault            = false;  
            }
        }

        /// <summary>
        /// Shows the system map-drive dialog for the path; returns true only on success and false
        /// for an empty path, cancel or error.
        /// </summary>
        public bool OnCMDMountShare(string completeSharePath) {
            bool res = false;

            if (!string.IsNullOrEmpty(completeSharePath)) {
                string username;
                bool connectFlags = false;

                SystemErrorCodes systemErrorCodes = MapDrive.MapDriveDlg(completeSharePath, IntPtr.Zero, connectFlags, out username);

                #region erfolg
                if (systemErrorCodes == SystemErrorCodes.NO_ERROR_SYSTEM) {
                    res = true;
                    // The new drive reaches the list through the ComputerExtended callback that
                    // this refresh request leads to.
                    this.ForceComputerExtendedDrivesListRefreshCommand();
                    return res;
                }
                #endregion
                #region Abbruch
                // On cancel nothing is shown and no refresh is requested.
                if (systemErrorCodes == SystemErrorCodes.ERROR_CANCELLED_SYSTEM) {
                    return res;
                }
                #endregion

                string err_txt = string.Empty;
                // Each listed code picks its own resource text; any other code, the extended error
                // included, picks the bad-format text.
                switch (systemErrorCodes) {

                    case SystemErrorCodes.ERROR_INVALID_ADDRESS_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmAlreadyAssigned;
                        break;

                    case SystemErrorCodes.ERROR_BUSY_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmNetworkListInvalid;
                        break;

                    case SystemErrorCodes.ERROR_NO_NETWORK_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmInvalidPassword;
                        break;

                    case SystemErrorCodes.ERROR_NOT_ENOUGH_MEMORY_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmAccessDenied;
                        break;

                    case SystemErrorCodes.ERROR_EXTENDED_ERROR_SYSTEM: 
                    default: err_txt = Resources.TA_HM_XLAT_DLG_TachmPathBadFormat;
                        break;

                }
                // The code itself is formatted into the message next to the text.
                var lclean_ErrorShowMsg = string.Format(Resources.TA_HM_XLAT_DLG_TachmCannotMountShareError, err_txt, systemErrorCodes);
                MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(
                    BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd,
                    MsgBoxTitle,
                    lclean_ErrorShowMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand
                    );
                // A refresh is requested after an error too, so the drive list matches the system
                // state.
                this.ForceComputerExtendedDrivesListRefreshCommand();

            }
            return res;
        }

        /// <summary>
        /// Asks the user first; answering No returns false without unmapping.
        /// </summary>
        public bool OnCMDUnmountShare(string drive) {
            bool res = false;
            if (!string.IsNullOrEmpty(drive)) {
                string lt4_message = string.Format(Resources.TA_HM_XLAT_DLG_TachmAskDemountQuestion, drive);
                MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(
                    BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, 
                    MsgBoxTitle,
                    lt4_message,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (messageBoxResult == MessageBoxResult.Yes) {
                    bool bForce = false;
                    #region force event handling
                    bool bTryToUnregister = true;
                    // Unmaps with bForce false and bTryToUnregister true.
                    SystemErrorCodes systemErrorCodes = Fendavel.MSystemHlp.OS.MapDrive.UnmapDrive(drive, IntPtr.Zero, bForce, bTryToUnregister);
                    #endregion

                    #region erfolg
                    if (systemErrorCodes == SystemErrorCodes.NO_ERROR_SYSTEM) {
                        res = true;
                        this.ForceComputerExtendedDrivesListRefreshCommand();
                        return res;
                    }
                    #endregion
                    #region Abbruch
                    // Cancel returns false without a message or refresh, as in OnCMDMountShare.
                    if (systemErrorCodes == SystemErrorCodes.ERROR_CANCELLED_SYSTEM) {
                        return res;
                    }
                    #endregion

                    string err_txt = string.Empty;
                    // Same mapping pattern as mounting, with extra texts for not-connected and
                    // open-files codes; unlisted codes fall to the bad-format text.
                    switch (systemErrorCodes) {

                        case SystemErrorCodes.ERROR_BUSY_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmNetworkListInvalid;
                            break;

                        case SystemErrorCodes.ERROR_NO_NETWORK_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmInvalidPassword;
                            break;

                        case SystemErrorCodes.ERROR_NOT_ENOUGH_MEMORY_SYSTEM: err_txt = Resources.TA_HM_XLAT_DLG_TachmAccessDenied;
                            break;

                        case SystemErrorCodes.ERROR_NOT_CONNECTED_SYSTEM:
                            err_txt = Resources.TA_HM_XLAT_DLG_TachmOpenFilesWarning;
                            break;

                        case SystemErrorCodes.ERROR_OPEN_FILES:
                            err_txt = Resources.TA_HM_XLAT_DLG_TachmDeviceInUseWarning;
                            break;

                        case SystemErrorCodes.ERROR_EXTENDED_ERROR_SYSTEM:
                        default: err_txt = Resources.TA_HM_XLAT_DLG_TachmPathBadFormat;
                            break;

                    }
                    lt4_message = string.Format(Resources.TA_HM_XLAT_DLG_TachmCannotUnmountShareError, err_txt, systemErrorCodes);
                    MessageBoxResult messageBoxResultNewDlg = DlgManagerNS.MessageBox.Show(
                        BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd,
                        MsgBoxTitle,
                        lt4_message,
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand
                        );
                    // Requested after an error so the list shows the drive as the system still has
                    // it.
                    this.ForceComputerExtendedDrivesListRefreshCommand();
                }
            }
            return res;
        }

        /// <summary>
        /// Returns null when the application is not an ITAHMAppModelMain; callers check for it.
        /// </summary>
        private MInfraISClientInfoMain GetMinMain() {
            MInfraISClientInfoMain ismc = null;
            ITAHMAppModelMain iAppMM = Application.Current as ITAHMAppModelMain;
            if (iAppMM != null) {
                ismc = iAppMM.GetMInfraISClientInfoMain();
            }
            return ismc;
        }

        /// <summary>
        /// Asks the info layer to reread mapped drives; results come back through the
        /// ComputerExtended callback.
        /// </summary>
        private void ForceComputerExtendedDrivesListRefreshCommand() {
            MInfraISClientInfoMain ismc = this.GetMinMain();
            if (ismc != null) {
                ismc.ForceComputerExtendedDrivesListRefreshCommand();
            }
        }
        #endregion

        /// <summary>
        /// Updates the media-center link visibility on the GUI dispatcher; a null argument is
        /// ignored.
        /// </summary>
        private void Configuration_MeineDiensteLoginStatusChanged(object sender, ConfigurationChangedEventArgs<SELROLIAServicesLoginVerificationStatus> e) {
            if (e == null) { return; }

            this._guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate {

                this.vm.UpdateMediencenterLinkVisibility(e.Value);
            }));
         }
        /// <summary>
        /// fuegt neue Shares in die ViewModel-Daten der OwnPC-Shares
        /// </summary>
        /// <param name="computerExtended"></param>
        private void AddSharesFromComputerExtended(CMIOB_ComputerExtended computerExtended) {
            // Appends to vm.OwnPCShares without clearing it, so callers clear the collection
            // first; each entry gets the current _isShareingActive.
            if(computerExtended != null) {
                if (computerExtended.LocShareList != null && computerExtended.LocShareList.LocalShares != null) {
                    MVOwnPCShareEntry entry = null;
                    foreach (Local_Share localShare in computerExtended.LocShareList.LocalShares) {
                        // Hidden printer shares are not shown as own shares.
                        if (!LocalShareHelper.IsHiddenPrinterShare(localShare.Name)) {
                            entry = new MVOwnPCShareEntry();
                            entry.FillFromLocal_Share(localShare);
                            entry.IsSharingActive = this._isShareingActive;
                            // For printer entries the default flag compares the local printer name
                            // with the system default, without case; if the default cannot be
                            // read, it is false.
                            if (entry.IsPrinter) {
                                string installedPrinterName = null;
                                bool anyvalidEntryPresent = PrinterHelper.IsLocalPrinter(entry.Name, ref installedPrinterName);
                                string defaultPrinterName = null;
                                if (PrinterHelper.GetDefaultPrinter(ref defaultPrinterName) != 0) {
                                    entry.IsPrinterDefault = false;
                                }
                                else {
                                    entry.IsPrinterDefault = string.Equals(installedPrinterName, defaultPrinterName, StringComparison.OrdinalIgnoreCase);
                                }
                            }
                            this.vm.OwnPCShares.Add(new MViewType<MVOwnPCShareEntry>(entry));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the info layer to reread local shares; the ComputerExtended callback then rebuilds
        /// the own-PC list.
        /// </summary>
        private void ForceComputerExtendedShareListRefreshCommand() {
            MInfraISClientInfoMain ismc = this.GetMinMain();
            if (ismc != null) {
                ismc.ForceComputerExtendedShareListRefreshCommand();
            }
        }
        #region Helper functions GetSharingStatesCheckSetHintsAndText
        /// <summary>
        /// fuehrt Shareing-Zustandsabfrage aus und setzt abhaengig vom Ergebnis dieser Abfrage
        /// Strings und zugehoerige Visibilities der Visible-Kachel CMDActivateDeactivateOwnSharing
        /// und CMDHintXPDefaultShareEnableVisibility.
        /// </summary>
        private void GetSharingStatesCheckSetHintsAndText(){
            // Reads all sharing states, then sets text and tooltip of the toggle and the
            // visibility of the toggle, the XP hint and the network-type command.
            this._isShareingActive           = this.GetSharingStates();                  // dieser Aufruf setzt this._isXPDefaultShareEnabled und this._isFirewallActive self, sowie this._haveMinOnePublicConnection

            Visibility visibilityCMDActivateDeactivateOwnSharing        = Visibility.Visible;
            // Text offers the opposite of the current state: deactivate when active, activate when
            // not.
            if(this._isShareingActive){
                this.vm.TextLinkCMDActivateDeactivateOwnSharing.Value   = Resources.TA_HM_XLAT_DLG_TachmDeactivateSharing;
                this.vm.ToolTipCMDActivateDeactivateOwnSharing.Value    = Resources.TA_HM_XLAT_DLG_TachmDeactivateSharingHints;
            }else{
                this.vm.TextLinkCMDActivateDeactivateOwnSharing.Value   = Resources.TA_HM_XLAT_DLG_TachmActivateSharing;
                this.vm.ToolTipCMDActivateDeactivateOwnSharing.Value    = Resources.TA_HM_XLAT_DLG_TachmActivateSharingHints;
            }

            // The XP hint shows only on 32-bit XP with the default share disabled, and then hides
            // the toggle. Example: XP with it enabled shows the toggle and no hint.
            if(OSInfo.IsOsWinXP32()){
                if(!this._isXPDefaultShareEnabled){
                    this.vm.CMDHintXPDefaultShareEnableVisibility.Value = Visibility.Visible;
                    visibilityCMDActivateDeactivateOwnSharing           = Visibility.Collapsed;
                }else{
                    this.vm.CMDHintXPDefaultShareEnableVisibility.Value = Visibility.Collapsed;
                }                    
            }else{
                this.vm.CMDHintXPDefaultShareEnableVisibility.Value = Visibility.Collapsed;
            }

            // A public connection shows the network-type command and hides the toggle, whatever
            // the XP check decided.
            if(this._haveMinOnePublicConnection){
                this.vm.CMDChangeNetworkTypeVisibility.Value = Visibility.Visible;
                visibilityCMDActivateDeactivateOwnSharing    = Visibility.Collapsed;
            }else{
                this.vm.CMDChangeNetworkTypeVisibility.Value = Visibility.Collapsed;
            }

            this.vm.CMDActivateDeactivateOwnSharingVisibility.Value = visibilityCMDActivateDeactivateOwnSharing;
        }

        /// <summary>
        /// Runs the state query as a worker under a progress dialog that cannot be cancelled;
        /// returns the field that worker writes.
        /// </summary>
        private bool GetSharingStates(){
            DlgTProgress dlgTProgress = new DlgTProgress();
            bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
            dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmReadingVerifyingSharingData;
            dlgTProgress.CancelAllowed = false;

            DlgProgressSettings settings = new DlgProgressSettings();
            bool worker_result = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThread_GetSharingStates);

            return this._isShareingActive;
        }
        /// <summary>
        /// Worker: fills _isShareingActive and _isFirewallActive, plus the XP default-share flag on
        /// XP or _haveMinOnePublicConnection on other systems.
        /// </summary>
        private void DlgProgressWorkerThread_GetSharingStates(object sender, DoWorkEventArgs e) {
            BackgroundWorker ibackWorker = (BackgroundWorker)sender;
            DlgProgressSettings argumentSettings = (DlgProgressSettings)e.Argument;

            #region GetSharingState z.B. XP
            if (OSInfo.IsOsWinXP32()) {
                // A null result from the helper counts as false.
                this._isShareingActive = LocalShareHelper.GetSharingStateXP() ?? false;
                this._isFirewallActive = LocalShareHelper.IsWindowsFirewallEnabledXP() ?? false;
                // Reset first, so it stays false if the helper does not set it.
                this._isXPDefaultShareEnabled = false;
                LocalShareHelper_ReturnValues lshrvT = LocalShareHelper.IsXPDefaultShareEnabled(out this._isXPDefaultShareEnabled);

                return;
            }
            #endregion
            #region GetSharingState z.B. Win7
            // On other systems the state is queried for the public network category.
            this._isShareingActive = LocalShareHelper.GetSharingStateOtherXP(LocalShareHelper_Network_Category.publicNetwork) ?? false;
            this._isFirewallActive = LocalShareHelper.IsWindowsFirewallEnabledNonXP(LocalShareHelper_Network_Category.publicNetwork) ?? false;

            #region Setzen des Werts _haveMinOnePublicConnection
            if(this._misMain != null){
                CMIOB_Connection[] connectionObjects = this._misMain.GetConnectionObjects();
                if(connectionObjects != null){
                    // The first signaled LAN connection whose RtrSerialnumber_Key equals the empty
                    // string decides: true when its category is Public, else false, and the worker
                    // returns; without such a connection the field keeps its value.
                    foreach (CMIOB_Connection connectionObject in connectionObjects) {
                        if(connectionObject.isSignaled && connectionObject.eConnectionType == ConnectionType.LAN){
                            if (connectionObject.RtrSerialnumber_Key == "") {
                                if(CMIOB_Connection.GetAs(connectionObject).Category == NetworkCategory.Public){
                                    _haveMinOnePublicConnection = true; return;
                                }
                                _haveMinOnePublicConnection = false; return;
            }}}}}
            #endregion
            #endregion
        }
        #endregion
        #region Helper functions OnCMDActivateDeactivateOwnSharing
        /// <summary>
        /// Stores the target state for the worker, runs it under a progress dialog that cannot be
        /// cancelled, and returns the result the worker wrote.
        /// </summary>
        private LocalShareHelper_ReturnValues SetSharingActive(bool activate){
            this._setSharingStateShareingStateToSet = activate;

            DlgTProgress dlgTProgress = new DlgTProgress();
            bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
            dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmReadingVerifyingSharingData;
            dlgTProgress.CancelAllowed = false;

            DlgProgressSettings settings = new DlgProgressSettings();
            bool worker_result = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThreadSetSharingState);

            return this._setSharingStateReturnValue;
        }
        void DlgProgressWorkerThreadSetSharingState(object sender, DoWorkEventArgs e){
            BackgroundWorker ibackWorker = (BackgroundWorker)sender;
            DlgProgressSettings argumentSettings = (DlgProgressSettings)e.Argument;

            bool networkCategoryIsPrivate;
            LocalShareHelper_Network_Category networkCategory;
            // Activation passes networkCategoryIsPrivate false, deactivation true; the category
            // passed is publicNetwork either way.
            if (this._setSharingStateShareingStateToSet) {
                networkCategoryIsPrivate = false;
                networkCategory          = LocalShareHelper_Network_Category.publicNetwork;
            }else{
                networkCategoryIsPrivate = true;
                networkCategory          = LocalShareHelper_Network_Category.publicNetwork;
            }

            // XP and other systems use separate helper calls; only the non-XP call receives the
            // category.
            if(OSInfo.IsOsWinXP32()){
                this._setSharingStateReturnValue =                  LocalShareHelper.SetSharingActiveXP             (this._setSharingStateShareingStateToSet, networkCategoryIsPrivate);
            }else{
                this._setSharingStateReturnValue =                  LocalShareHelper.SetSharingActiveOtherXP        (this._setSharingStateShareingStateToSet, networkCategoryIsPrivate, networkCategory);
            }
        }
        /// <summary>
        /// fragt den Sharing-Zustand neu ab und traegt ihn in alle eigenen Freigaben ein.
        /// </summary>
        private void UpdateSharingStateForAllEntries(){
            // Rereads the states and refreshes the command texts, then writes the new sharing
            // state into every own-PC entry and refreshes the view.
            this.GetSharingStatesCheckSetHintsAndText();

            foreach (MViewType<MVOwnPCShareEntry> eachShareEntry in this.vm.OwnPCShares) {
                if (eachShareEntry.Value != null) {
                    eachShareEntry.Value.IsSharingActive = this._isShareingActive;
                }
            }
            this.vm.OwnPCShares.View.Refresh();
        }
        #endregion

        #region Command-Functions
        /// <summary>
        /// label-CMDCreateNewOwnShare
        /// </summary>
        internal void OnCMDCreateNewOwnShare() {
            // Sharing state is refreshed only when the dialog reports a result other than None.
            DlgManagerNS.CreateOwnShareResult res = DlgManagerNS.DlgCreateOwnShare.Show(this.SafeOwner());
            if (res != CreateOwnShareResult.None) {
                this.UpdateSharingStateForAllEntries(); 
            }
        }

        /// <summary>
        /// CMDChangeRightsForSelectedOwnShare
        /// </summary>
        internal void OnCMDChangeRightsForSelectedOwnShare(MVOwnPCShareEntry selectedOwnPCShare) {
            // A read-only share is offered write access, a read-write share read-only access; each
            // change needs a Yes and runs under a progress dialog.
            if (selectedOwnPCShare != null) {
                if (selectedOwnPCShare.Right == OwnPCShareRights.R) {
                    string msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyROChangeToRWQuestion, selectedOwnPCShare.Name);
                    if (DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {


                        DlgTProgress dlgTProgress = new DlgTProgress();
                        bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
                        dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmWaitModifyOwnShareRightsProgressDlgText;
                        dlgTProgress.CancelAllowed = false;

                        DlgProgressSettings settings = new DlgProgressSettings();
                        this._modifyShareRightName      = selectedOwnPCShare.Name;
                        this._modifyShareRightRight     = AccessControlEntryPermissions.SHARE_CHANGE;
                        bool worker_result = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThreadModifyShareRight);
                        // The own-share list is reread so the new right appears through the
                        // ComputerExtended callback.
                        this.ForceComputerExtendedShareListRefreshCommand();

                    }
                } else if (selectedOwnPCShare.Right == OwnPCShareRights.RW) {
                    string msg = string.Format(Resources.TA_HM_XLAT_DLG_TachmModifyOwnShareRights_CurrentlyRWChangeToROQuestion, selectedOwnPCShare.Name);
                    if (DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {

                        DlgTProgress dlgTProgress = new DlgTProgress();
                        bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
                        dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmWaitModifyOwnShareRightsProgressDlgText;
                        dlgTProgress.CancelAllowed = false;

                        DlgProgressSettings settings = new DlgProgressSettings();
                        this._modifyShareRightName      = selectedOwnPCShare.Name;
                        this._modifyShareRightRight     = AccessControlEntryPermissions.SHARE_READ;
                        bool worker_result = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThreadModifyShareRight);
                        this.ForceComputerExtendedShareListRefreshCommand();
                    }
                }

                // Runs for every non-null share, also when the user answered No or the right was
                // neither R nor RW.
                this.UpdateSharingStateForAllEntries();
            }
        }

        /// <summary>
        /// Worker: applies the stored right to the stored share name; its return value is not
        /// passed back.
        /// </summary>
        private void DlgProgressWorkerThreadModifyShareRight(object sender, DoWorkEventArgs e) {
            BackgroundWorker ibackWorker = (BackgroundWorker)sender;
            DlgProgressSettings argumentSettings = (DlgProgressSettings)e.Argument;

            LocalShareHelper.ModifyRights_DISK_DRIVEShare(this._modifyShareRightName, this._modifyShareRightRight);                                
        }

        /// <summary>
        /// CMDDeleteSelectedOwnShare
        /// </summary>
        internal void CMDDeleteSelectedOwnShare(MVOwnPCShareEntry selectedOwnPCShare) {
            // Disk shares and printer shares use separate confirm texts and workers; other types
            // do nothing.
            if (selectedOwnPCShare != null) {
                // Starts as failure so an unrun worker never counts as success.
                LocalShareHelper_ReturnValues lmclean_NetShareDelResultError    = LocalShareHelper_ReturnValues.Unknown_Failure;
                switch (selectedOwnPCShare.Type) {
                    case OwnPCShareType.Disk:
                        string msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmRemoveShareQuestion, selectedOwnPCShare.Name);
                        if (DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {

                            DlgTProgress dlgTProgress = new DlgTProgress();
                            bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
                            dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmWaitRemoveOwnShareProgressDlgText;
                            dlgTProgress.CancelAllowed = false;

                            DlgProgressSettings settings = new DlgProgressSettings();
                            this._deleteShareOrPrinterName  = selectedOwnPCShare.Name;
                            bool worker_result              = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThreadDeleteShare);
                            lmclean_NetShareDelResultError  = this._deleteShareOrPrinterReturnValue;
                            this.ForceComputerExtendedShareListRefreshCommand();

                            // Success and warning both count as success; any other result is shown
                            // with its verbose text.
                            if(lmclean_NetShareDelResultError != LocalShareHelper_ReturnValues.Success && 
                               lmclean_NetShareDelResultError != LocalShareHelper_ReturnValues.warning)
                            {
                                 msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmCannotRemoveOwnShareQuestion, LocalShareHelper.VerboseLocalShareHelper_ReturnValues(lmclean_NetShareDelResultError));
                                 MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                        break;
                    case OwnPCShareType.Print:
                        msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmRemovePrinterShareQuestion, selectedOwnPCShare.Name);
                        if (DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {

                            DlgTProgress dlgTProgress = new DlgTProgress();
                            bool ln = HelperWindow.SetWndOwnerSafe(dlgTProgress, this._PM.wndOwnable);
                            dlgTProgress.DialogText = Resources.TA_HM_XLAT_DLG_TachmWaitRemoveOwnShareProgressDlgText;
                            dlgTProgress.CancelAllowed = false;

                            DlgProgressSettings settings = new DlgProgressSettings();
                            this._deleteShareOrPrinterName  = selectedOwnPCShare.Name;
                            // Printer shares are removed through the print-queue delete worker.
                            bool worker_result              = dlgTProgress.RunWorkerThread(settings, this.DlgProgressWorkerThreadDeletePrinter);

                            lmclean_NetShareDelResultError  = this._deleteShareOrPrinterReturnValue;
                            this.ForceComputerExtendedShareListRefreshCommand();

                            if(lmclean_NetShareDelResultError != LocalShareHelper_ReturnValues.Success && 
                               lmclean_NetShareDelResultError != LocalShareHelper_ReturnValues.warning)
                            {
                                 msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmPrinterRemoveOwnShareFailure, LocalShareHelper.VerboseLocalShareHelper_ReturnValues(lmclean_NetShareDelResultError));
                                 MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Worker: deletes the stored disk share name and stores the result.
        /// </summary>
        private void DlgProgressWorkerThreadDeleteShare(object sender, DoWorkEventArgs e){
            BackgroundWorker ibackWorker = (BackgroundWorker)sender;
            DlgProgressSettings argumentSettings = (DlgProgressSettings)e.Argument;

            this._deleteShareOrPrinterReturnValue = LocalShareHelper.DeleteDISK_DRIVEShare(this._deleteShareOrPrinterName);            
        }
        /// <summary>
        /// Worker: deletes the stored printer share name and stores the result.
        /// </summary>
        private void DlgProgressWorkerThreadDeletePrinter(object sender, DoWorkEventArgs e){
            BackgroundWorker ibackWorker = (BackgroundWorker)sender;
            DlgProgressSettings argumentSettings = (DlgProgressSettings)e.Argument;

            this._deleteShareOrPrinterReturnValue = LocalShareHelper.DeletePRINT_QUEUEShare(this._deleteShareOrPrinterName);
        }

        /// <summary>
        /// CMDActivateDeactivateOwnSharing
        /// </summary>
        internal void OnCMDActivateDeactivateOwnSharing() {
            // The state is read again first so the toggle acts on the current system state, not on
            // what the page last showed.
            this.GetSharingStatesCheckSetHintsAndText();

            if(this._isShareingActive){            // Deactivation Case
                bool deactivate = true;
                // Deactivation asks for confirmation only when the firewall is off; with it on,
                // sharing is turned off at once.
                if(!this._isFirewallActive){
                    deactivate = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, Resources.TA_HM_XLAT_DLG_TachmDisableSharingFirewallWarningQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                }

                if(deactivate){
                    LocalShareHelper_ReturnValues lmcleanShareResult = this.SetSharingActive(false);
                    this.ForceComputerExtendedShareListRefreshCommand();

                    // Success and warning are silent; other results show an error.
                    if(lmcleanShareResult != LocalShareHelper_ReturnValues.Success && 
                       lmcleanShareResult != LocalShareHelper_ReturnValues.warning)
                    {
                         string msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmSetSharingStateFailureQuestion, LocalShareHelper.VerboseLocalShareHelper_ReturnValues(lmcleanShareResult));
                         MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }else{                                 // Activation Case
                // Activation always asks first; only Success shows a success message, warning
                // shows nothing, any other result shows an error.
                if (DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, Resources.TA_HM_XLAT_DLG_TachmEnableSharingFirewallChangeWarningQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes){
                    LocalShareHelper_ReturnValues lmcleanShareResult = this.SetSharingActive(true);
                    this.ForceComputerExtendedShareListRefreshCommand();

                    if(lmcleanShareResult == LocalShareHelper_ReturnValues.Success){
                        MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, Resources.TA_HM_XLAT_DLG_TachmEnableSharingSuccess, MessageBoxButton.OK, MessageBoxImage.Information);
                    }else if(lmcleanShareResult != LocalShareHelper_ReturnValues.warning){
                         string msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmSetSharingStateFailureErrorText, LocalShareHelper.VerboseLocalShareHelper_ReturnValues(lmcleanShareResult));
                         MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }

            // Runs in every case, so texts and entries follow the state even after No or failure.
            this.UpdateSharingStateForAllEntries();
        }

        /// <summary>
        /// CMDOpenSelectedOwnShare
        /// </summary>
        internal void OnCMDOpenSelectedOwnShare(MVOwnPCShareEntry selectedOwnPCShare) {
            // Printers open the print-job queue dialog; other shares open the folder explorer
            // dialog on their path.
            if (selectedOwnPCShare != null){
                if(selectedOwnPCShare.IsPrinter){
                    SystemErrorCodes systemErrorCodes = Fendavel.MSystemHlp.PrinterHelper.PrintJobQueueDlg(IntPtr.Zero, selectedOwnPCShare.Name);
                }else{
                    ExploreFolderDlgParams exploreFolderDlgParams       = ExploreFolderDlgParams.Params(selectedOwnPCShare.Path, 7);
                    exploreFolderDlgParams.DlgTitle                     = Resources.TA_HM_XLAT_DLG_TachmExploreFolderDefaultTitle;
                    exploreFolderDlgParams.DlgText                      = Resources.TA_HM_XLAT_DLG_TachmDemoFolderContents + selectedOwnPCShare.Path.ToString();

                    SystemErrorCodes systemErrorCodes = BELVOLIA.Shared.ExploreFolderDlg.ExploreFolder(this.SafeOwner(), exploreFolderDlgParams);
                }
            }
        }
        
        /// <summary>
        /// CMDHintXPDefaultShareEnable
        /// </summary>
        internal void OnCMDHintXPDefaultShareEnable() {
            // Enables the XP default share after a Yes; success or warning is silent, other
            // results show an error.
            MessageBoxResult messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, Resources.TA_HM_XLAT_DLG_TachmDisableOwnShareQuestion, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (messageBoxResult == MessageBoxResult.Yes) {
                LocalShareHelper_ReturnValues ret = LocalShareHelper.XPDefaultShareEnable();

                if(ret != LocalShareHelper_ReturnValues.Success && ret != LocalShareHelper_ReturnValues.warning){
                    string msg =string.Format(Resources.TA_HM_XLAT_DLG_TachmActivateSharingFailure, LocalShareHelper.VerboseLocalShareHelper_ReturnValues(ret));
                    messageBoxResult = DlgManagerNS.MessageBox.Show(BELVOLIA.Shared.MView.TAHMVMStatic.ViewModelFactory.MainWnd, this.MsgBoxTitle, msg, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            // States are read again whatever the answer, so the hint hides once the share is
            // enabled.
            this.GetSharingStatesCheckSetHintsAndText();
        }

        /// <summary>
        /// Applies expander states and view selectors; selector 0 calls the Kachel change, 1 the
        /// Detail change, other values leave the view.
        /// </summary>
        private void VisualStateRestore(VisualStateShares state) {
            if (state == null) {
                return;
            }

            if (this.vm.IsExpandedExp1 != null) {
                this.vm.IsExpandedExp1.Value  = state.ExpanderOwnSharesIsExpanded;
            }

            if (this.vm.IsExpandedExp2 != null) {
                this.vm.IsExpandedExp2.Value  = state.ExpanderNetworkSharesIsExpanded;
            }

            if(state.ViewSelectorNetworkShares == 0){
                this.vm.ChangeViewNetworkShares2Kachel();
            }else if(state.ViewSelectorNetworkShares == 1){
                this.vm.ChangeViewNetworkShares2Detail();
            }
            if (state.ViewSelectorOwnShares == 0) {
                this.vm.ChangeViewOwnShares2Kachel();
            } else if (state.ViewSelectorOwnShares == 1) {
                this.vm.ChangeViewOwnShares2Detail();
            }         
            
            // Group expansion is applied only when the view list has entries and the state holds
            // categories.
            if (this.vm.NetworkShares != null && this.vm.NetworkShares.Count > 0) {
                if (state.VMDNetworkShareCategorys != null) {
                    if (state.VMDNetworkShareCategorys.Count > 0) {
                        foreach (var eachExisting in this.vm.NetworkShares) {
                            if (eachExisting.Value != null) {
                                if (eachExisting.Value.Category != null) {
                                    foreach (VMDNetworkShareCategory eachStateCategory in state.VMDNetworkShareCategorys) {
                                        // A state category matches by BaseObID, or any
                                        // mounted-drive category matches a mounted state category;
                                        // continue moves to the next state category, so a later
                                        // match can override an earlier one.
                                        if(eachStateCategory.BaseObID.HasValue &&
                                           eachStateCategory.BaseObID.Equals(eachExisting.Value.Category.BaseObID)){
                                            eachExisting.Value.Category.IsExpandedGroup = eachStateCategory.IsExpandedGroup;
                                            continue;
                                        }
                                        if(eachStateCategory.IsMountedSharedElement){
                                            if(eachExisting.Value.Category.IsMountedSharedElement){
                                                eachExisting.Value.Category.IsExpandedGroup = eachStateCategory.IsExpandedGroup;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same category matching as VisualStateRestore, applied to buffer entries before they are
        /// merged into the view.
        /// </summary>
        private void VisualStateRestoreExpandedGroupToBufferList(VisualStateShares state, IList<VMDNetworkShare> networkSharesBuffer) {
            if (state == null) {
                return;
            }
            if (networkSharesBuffer == null) {
                return;
            }

            if (networkSharesBuffer != null && networkSharesBuffer.Count > 0) {
                if (state.VMDNetworkShareCategorys != null) {
                    if (state.VMDNetworkShareCategorys.Count > 0) {
                        foreach (VMDNetworkShare nws in networkSharesBuffer) {
                            if (nws != null){
                                if (nws.Category != null) {
                                    foreach (var eachStateCategory in state.VMDNetworkShareCategorys) {
                                        if(eachStateCategory.BaseObID.HasValue &&
                                           eachStateCategory.BaseObID.Equals(nws.Category.BaseObID)){
                                            nws.Category.IsExpandedGroup = eachStateCategory.IsExpandedGroup;
                                            continue;
                                        }
                                        if(eachStateCategory.IsMountedSharedElement){
                                            if(nws.Category.IsMountedSharedElement){
                                                nws.Category.IsExpandedGroup = eachStateCategory.IsExpandedGroup;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null without a view-model; otherwise the expanders, both view selectors and the
        /// category of every network entry.
        /// </summary>
        private VisualStateShares VisualStateSave() {
            VisualStateShares ret = null;

            if (this.vm != null) {
                ret = new VisualStateShares();
                if (this.vm.IsExpandedExp1 != null) {
                    ret.ExpanderOwnSharesIsExpanded = this.vm.IsExpandedExp1.Value;
                }

                if (this.vm.IsExpandedExp2 != null) {
                    ret.ExpanderNetworkSharesIsExpanded = this.vm.IsExpandedExp2.Value;
                }

                if (this.vm.ViewSelectorNetworkShares != null) {
                    ret.ViewSelectorNetworkShares = this.vm.ViewSelectorNetworkShares.Value;
                }

                if (this.vm.ViewSelectorOwnShares != null) {
                    ret.ViewSelectorOwnShares = this.vm.ViewSelectorOwnShares.Value;
                }

                if (this.vm.NetworkShares != null && this.vm.NetworkShares.Count > 0) {
                    ret.VMDNetworkShareCategorys = new List<VMDNetworkShareCategory>();

                    foreach (var eachExisting in this.vm.NetworkShares) {
                        if(eachExisting.Value != null){
                            if (eachExisting.Value.Category != null) {
                                // One category per entry, so a category shared by several entries
                                // is listed several times; matching on restore is not affected.
                                ret.VMDNetworkShareCategorys.Add(eachExisting.Value.Category);
            }}}}}
            return ret;
        }
        /// <summary>
        /// Triggers a service scan whatever the scan mode, then saves the visual state so the
        /// rebuilt groups keep their expansion.
        /// </summary>
        internal void OnCMDRefreshNetworkShares() {
            this.TriggerServiceScan(false);

            this._visualStateCache = this.VisualStateSave();

            bool b = this.UpdateNetworkSharesList();
        }
        /// <summary>
        /// Rebuilds the own-PC list from the first ComputerExtended object and moves the selection
        /// to the entry with the same name, like the ComputerExtended callback.
        /// </summary>
        internal void RefreshOwnPCShares() {
            CMIOB_ComputerExtended[] computerExtendedObjects = this._misMain.GetComputerExtendedObjects();
            if(computerExtendedObjects != null && computerExtendedObjects.Length > 0) {
                CMIOB_ComputerExtended computerExtended = computerExtendedObjects[0];

                ObmeRia.MView.DatabindingHelper.MViewType<MVOwnPCShareEntry> oldSelectedShare = this.vm.SelectedOwnPCShare.Value;
                this.vm.OwnPCShares.Clear();
                this.AddSharesFromComputerExtended(computerExtended);

                // Returns at the first name match; without one the old selection is not set again.
                foreach (MViewType<MVOwnPCShareEntry> newShare in this.vm.OwnPCShares) {
                    if (oldSelectedShare != null && 
                        oldSelectedShare.Value != null && 
                        newShare.Value != null) {
                        if (string.Equals(newShare.Value.Name, oldSelectedShare.Value.Name)) {
                            this.vm.SelectedOwnPCShare.Value = newShare;
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// With true, scans only in medium scan mode; with false always; returns without action
        /// when no app model or scan mode is available.
        /// </summary>
        internal void TriggerServiceScan(bool onlyTriggerForMediumScanMode)
        {
            if (this._lorravexAppModelMain == null) { return; }
            IServiceScanMode serviceScanMode = this._lorravexAppModelMain.GetServiceScanMode();
            if (serviceScanMode == null) { return; }

            if (onlyTriggerForMediumScanMode)
            {
                if(serviceScanMode.GetScanMode() == ObmeRia.Model.ScanMode.medium) { serviceScanMode.TriggerScan(); }
                return;
            }
            serviceScanMode.TriggerScan();
        }

        #region Focus-Funktionen
        /// <summary>
        /// merkt sich die selektierte Zeile, um sie nach dem Update wieder selektieren zu koennen
        /// </summary>
        private void SelectionSave() {
            // Stores the selected row in the view list so FindSelectionToRestore can locate its
            // merged counterpart.
            bool res = this.vm.NetworkShares.SaveSelection(this.vm.SelectedNetworkShare.Value);
        }
        /// <summary>
        /// selektiert die zuvor gemerkte Zeile wieder
        /// </summary>
        private void SelectionRestore() {
            // A null result leaves the selection as the merge left it.
            ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDNetworkShare> buffer = this.vm.NetworkShares.FindSelectionToRestore();
            if(buffer != null){
                this.vm.SelectedNetworkShare.Value = buffer;
            }
        }
        #endregion

        /// <summary>
        /// Queues a rebuild on the GUI dispatcher: saves the visual state, rebuilds the list and
        /// clears RefreshNeeded.
        /// </summary>
        void _completeListNetworkSharesRefreshTimer_Refresh(object sender, EventArgs e) {
            if (this._guiDispatcher != null) {
                DispatcherOperation dispatcherOperation = this._guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(delegate(object a) {
                    // The timer is nulled in OnCleanupPage; a rebuild still queued from before
                    // then does nothing.
                    if (this._completeListNetworkSharesRefreshTimer == null) {
                        return null;
                    }
                    this._visualStateCache = this.VisualStateSave();
                    bool b = this.UpdateNetworkSharesList();
                    this._completeListNetworkSharesRefreshTimer.RefreshNeeded = false;
                    return null;
                }), null);
            }
        }
    }
}
