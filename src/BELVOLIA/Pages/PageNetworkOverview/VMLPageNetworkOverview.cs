/*
 * Builds the network overview page from the infrastructure client's data and keeps it in step with
 * the page lifecycle. On each refresh, UpdateList turns every IP/MAC object and its adapter
 * references into VMDNetworkDevice entries in a private buffer. It then enriches those entries
 * with highlight, adapter, TR-064 router, UPnP and media-center data, decides which entries are
 * clickable, and merges the buffer into either the list or the topology collection of the view
 * model. OnSetActive resets state, subscribes to the inactive-device setting, optionally starts a
 * media-center provider, fills the view and triggers a scan; OnKillActive stops and unsubscribes
 * these and empties both collections. The Is…Openable predicates gate the OnCMD… command handlers,
 * which open a UNC share, a browser or the media player for one device.
 */
using DlgManagerNS;
using DlgManagerNS.Shared.Model;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using MCommon;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using LORRAVEX.Model;
using BELVOLIA.Shared.SELROLIA;
using BELVOLIA.Shared.Model;
using Visibility = Fendavel.MInfraIS2.Info.Visibility;
using BELVOLIA.Shared;

namespace BELVOLIA.Pages.PageNetworkOverview
{
    /// <summary>
    /// Page controller for VMPageNetworkOverview. Each lifecycle override does its own work first
    /// and then forwards to the matching PageCalledOn… helper of the base class, returning that
    /// helper's result where one is expected.
    /// </summary>
    public class VMLPageNetworkOverview : VMLPageBase
    {
        private const string _mediencenterLoginURL = @"http://mediencenter.example";
        /// <summary>
        /// Scratch list refilled on every UpdateList call. The Merge… helpers change its entries in
        /// place before it is merged into whichever view collection is active.
        /// </summary>
        List<VMDNetworkDevice> _networkDevicesBuffer = new List<VMDNetworkDevice>();
        /// <summary>
        /// Set to true each time OnSetActive runs.
        /// </summary>
        internal bool _allowUpdates = false;
        /// <summary>
        /// BaseObIDs to mark as highlighted. OnNotifyPage replaces the set, OnSetActive empties it,
        /// and UpdateList applies it through MergeHighlighting after building the buffer.
        /// </summary>
        List<Guid> _highlightIPMacGuids = new List<Guid>();
        /// <summary>
        /// Created and started in OnSetActive only when the media-center login status is NoError;
        /// stopped and disposed in OnKillActive.
        /// </summary>
        MedienCenterInformationProvider _MedienCenterProvider = null;
        /// <summary>
        /// Maps a Homeplug MAC string to its user description. Entries are added or overwritten
        /// across rebuilds and never removed here, and every Homeplug device receives this same
        /// dictionary instance.
        /// </summary>
        private Dictionary<string, string> _HomeplugMacToUserInfoName = new Dictionary<string, string>();

        public VMLPageNetworkOverview()
            : base()
        {
        }

        /// <summary>
        /// Typed view model fetched from the base class on each access. OnInitPage and
        /// OnCleanupPage check it for null before using it.
        /// </summary>
        public VMPageNetworkOverview vm
        {
            get
            {
                return GetVM<VMPageNetworkOverview>();
            }
        }

        /// <summary>
        /// After base initialisation, brings back the list-or-topology choice that OnCleanupPage
        /// stored in the configuration.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);

            if (vm != null)
            {
                Configuration c = Factory.Configuration;
                VisualStateRestore(c.VisualStateNetworkOverview);
            }
        }

        /// <summary>
        /// Order matters here: state is reset first, then the view is filled with UpdateList. The
        /// selection is restored only after the merge has produced the items to select, and the
        /// service scan and topology timer start last.
        /// </summary>
        public override Boolean OnSetActive()
        {
            _networkDevicesBuffer.Clear();
            _highlightIPMacGuids.Clear();

            _allowUpdates = true;

            Configuration c = Factory.Configuration;
            if (c != null)
            {
                // Keeps the inactive-device filter in step with later setting changes;
                // OnKillActive removes this subscription again.
                c.ShowInactiveNetworkDevicesChanged +=Configuration_ShowInactiveNetworkDevicesChanged;
            }

            // Applies the current setting once at activation: false hides inactive devices through
            // the view-model filter, and true shows them.
            if (c.ShowInactiveNetworkDevices == false)
            {
                vm.ActivateFilterOnNetworkDeviceLists();
            }
            else
            {
                vm.DeActivateFilterOnNetworkDeviceLists();
            }           

            // The provider is created only for a verified media-center login. Both callbacks it
            // receives return without doing anything, and it runs on the GUI dispatcher obtained
            // from GetDispatcher.
            if (c.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.NoError)
            {
                MedienCenterInformationProvider.NewWebDAVInformationHandler receivedWebDAVInformationHandler =
                    info =>
                    {                        
                        return;
                    };

                MedienCenterInformationProvider.NewWebDAVInformationFailedHandler receivedWebDAVInformationFailedHandler =
                    (stat, info) =>
                    {                        
                        return;
                    };

                this._MedienCenterProvider = new MedienCenterInformationProvider(receivedWebDAVInformationHandler, receivedWebDAVInformationFailedHandler, 10000, GetDispatcher());
                this._MedienCenterProvider.Start();
            }

            // false keeps the current view items, so the fresh buffer is merged into them instead
            // of replacing the collection.
            UpdateList(false);
            SelectionRestore();
            // Passing true triggers a scan only when the app's scan mode is medium.
            TriggerServiceScan(true);

            vm.StartTopoRefreshTimer();

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// A null payload returns without reaching the base class. Only a List&lt;Guid&gt; changes
        /// local state: it replaces the highlight set and forces a clear-and-rebuild, so the view
        /// shows freshly built devices with the new highlighting. Any payload that is not null is
        /// then passed to the base class.
        /// </summary>
        public override void OnNotifyPage(Object payload)
        {
            if (payload == null)
            {
                return;
            }
            List<Guid> highlightIPMacGuids = payload as List<Guid>;
            if (highlightIPMacGuids != null)
            {
                _highlightIPMacGuids.Clear();
                _highlightIPMacGuids.AddRange(highlightIPMacGuids);
                UpdateList(true);
            }

            base.OnNotifyPage(payload);
        }

        /// <summary>
        /// Returns quietly when the application does not implement ITAHMAppModelMain or has no scan
        /// mode. With onlyTriggerForMediumScanMode true a scan starts only in ScanMode.medium; with
        /// false it starts in every mode.
        /// </summary>
        internal void TriggerServiceScan(bool onlyTriggerForMediumScanMode)
        {
            ITAHMAppModelMain iLORRAVEXApp = Application.Current as ITAHMAppModelMain;
            if (iLORRAVEXApp == null)
            {
                return;
            }
            IServiceScanMode scanmode = iLORRAVEXApp.GetServiceScanMode();
            if (scanmode == null)
            {
                return;
            }
            if (onlyTriggerForMediumScanMode == true)
            {
                if (scanmode.GetScanMode() == ScanMode.medium)
                {
                    scanmode.TriggerScan();
                }
                return;
            }
            scanmode.TriggerScan();
        }

        /// <summary>
        /// A false value switches the filter on, hiding inactive devices. A true value, or null
        /// event args, switches it off.
        /// </summary>
        private void Configuration_ShowInactiveNetworkDevicesChanged(object sender, ConfigurationChangedEventArgs<bool> e)
        {
            if (e != null && e.Value == false)
            {
                vm.ActivateFilterOnNetworkDeviceLists();
                return;
            }

            vm.DeActivateFilterOnNetworkDeviceLists();
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Tears down what OnSetActive set up. The selection is saved before the view collections
        /// are cleared, because SelectionSave reads the current selection from those collections.
        /// </summary>
        public override Boolean OnKillActive()
        {
            _networkDevicesBuffer.Clear();

            // The disposed provider stays in the field until OnSetActive creates a new one.
            if (this._MedienCenterProvider != null)
            {
                this._MedienCenterProvider.Stop();
                this._MedienCenterProvider.Dispose();
            }

            vm.StopTopoRefreshTimer();
            vm.StopAnimations();
            SelectionSave();

            Configuration c = Factory.Configuration;
            if (c != null)
            {
                // Removal works with a new delegate instance, because delegate equality compares
                // target and method.
                c.ShowInactiveNetworkDevicesChanged -= new Configuration.ConfigurationBoolHandler(Configuration_ShowInactiveNetworkDevicesChanged);
            }

            ITAHMAppModelMain iLORRAVEXApp = Application.Current as ITAHMAppModelMain;
            if (iLORRAVEXApp != null)
            {
                MInfraISClientInfoCBImpl misCallback = iLORRAVEXApp.GetMInfraISClientInfoCBImpl();
            }

            // Both collections are emptied so that the next activation starts from an empty view.
            vm.NetworkDevices.Clear();
            vm.NetworkDevicesTopo.Clear();

            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Stores the list-or-topology choice in the configuration, where VisualStateRestore reads
        /// it on the next OnInitPage.
        /// </summary>
        public override void OnCleanupPage()
        {
            if (vm != null)
            {
                Factory.Configuration.VisualStateNetworkOverview = VisualStateSave();
            }
            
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

        /// <summary>
        /// Marks every buffered device whose BaseObID equals the given id. The view check has the
        /// same effect in both branches, because both walk the same buffer.
        /// </summary>
        private void MergeHighlighting(Guid eachIPMacToHighLight)
        {
            if (vm.IsListViewActive())
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeHighlightingToSingleNetworkDevice(eachIPMacToHighLight, nwd);
                }
            }
            else
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeHighlightingToSingleNetworkDevice(eachIPMacToHighLight, nwd);
                }
            }
        }

        /// <summary>
        /// Null devices are ignored. The flag is only ever set to true here; old highlights go away
        /// because UpdateList builds new device objects on every rebuild.
        /// </summary>
        public void MergeHighlightingToSingleNetworkDevice(Guid baseObjIdToHighLight, VMDNetworkDevice nwd)
        {
            if (nwd == null)
            {
                return;
            }

            if (baseObjIdToHighLight.Equals(nwd.BaseObID))
            {
                nwd.IsHighlighted = true;
            }
        }

        /// <summary>
        /// Gives the adapter data and its hotspot flag to each buffered device that has the same
        /// DeviceID.
        /// </summary>
        private void MergeCMIOBAdapter(CMIOB_Adapter adapter, bool isConnectedToHotSpot)
        {
            if (vm.IsListViewActive())
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeCMIOBAdapterToSingleNetworkDevice(adapter, nwd, isConnectedToHotSpot);
                }
            }
            else
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeCMIOBAdapterToSingleNetworkDevice(adapter, nwd, isConnectedToHotSpot);
                }
            }
        }

        public void MergeCMIOBAdapterToSingleNetworkDevice(CMIOB_Adapter adapter, VMDNetworkDevice nwd, bool isConnectedToHotSpot)
        {
            // String.Compare returns 0 for equal strings and also for two nulls, so an adapter
            // without a DeviceID matches devices without one.
            if (String.Compare(adapter.DeviceID, nwd.DeviceID) == 0)
            {
                nwd.FillFromCMIOB_Adapter(adapter);
                nwd.IsConnectedToHotSpot = isConnectedToHotSpot;
            }
        }

        /// <summary>
        /// Overload for wrapped devices; unlike the overload above, it does not set
        /// IsConnectedToHotSpot.
        /// </summary>
        public void MergeCMIOBAdapterToSingleNetworkDevice(CMIOB_Adapter adapter, MViewType<VMDNetworkDevice> nwd)
        {
            if (String.Compare(adapter.DeviceID, nwd.Value.DeviceID) == 0)
            {
                nwd.Value.FillFromCMIOB_Adapter(adapter);
            }
        }

        /// <summary>
        /// Applies one TR-064 router's data to each buffered device whose MAC matches the router's.
        /// </summary>
        private void MergeCMIOBTR64Router(CMIOB_TR64Router router)
        {
            if (vm.IsListViewActive())
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeCMIOBTR64RouterToSingleNetworkDevice(router, nwd);
                }
            }
            else
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    MergeCMIOBTR64RouterToSingleNetworkDevice(router, nwd);
                }
            }
        }   
        
        public void MergeCMIOBTR64RouterToSingleNetworkDevice(CMIOB_TR64Router router, MViewType<VMDNetworkDevice> nwd)
        {
            // Routers without a MAC are skipped. The match is an exact, case-sensitive string
            // comparison, so the MAC's ToString form must be formatted exactly like the device's
            // MacAddress.
            if (router.MacAddressRtr != null &&
                String.Equals(router.MacAddressRtr.ToString(), nwd.Value.MacAddress))
            {
                nwd.Value.FillFromCMIOB_TR64Router(router);
            }
        }

        public void MergeCMIOBTR64RouterToSingleNetworkDevice(CMIOB_TR64Router router, VMDNetworkDevice nwd)
        {
            if (router.MacAddressRtr != null &&
                String.Equals(router.MacAddressRtr.ToString(), nwd.MacAddress))
            {
                nwd.FillFromCMIOB_TR64Router(router);
            }
        }

        /// <summary>
        /// No matching is done here: every buffered device receives every UPnP object through
        /// FillFromCMIOB_UPnPDevice, and both branches walk the same buffer.
        /// </summary>
        private void MergeCMIOBUPnPDevice(CMIOB_UPnPDevice cMIOB_UPnPDevice)
        {
            if (vm.IsListViewActive())
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    nwd.FillFromCMIOB_UPnPDevice(cMIOB_UPnPDevice);
                }
            }
            else
            {
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    nwd.FillFromCMIOB_UPnPDevice(cMIOB_UPnPDevice);
                }
            }
        }

        /// <summary>
        /// Feeds one device every UPnP object that the main client currently holds, in array order.
        /// </summary>
        private void MergeNwdWithCMIOBUPnPDevice(VMDNetworkDevice nwdToChange)
        {
            ITAHMAppModelMain iLORRAVEXApp = Application.Current as ITAHMAppModelMain;
            if (iLORRAVEXApp != null)
            {
                MInfraISClientInfoMain mis = iLORRAVEXApp.GetMInfraISClientInfoMain();
                if (mis != null)
                {
                    CMIOB_UPnPDevice[] upnpDevices = mis.GetUPnPDeviceObjects();
                    for (int i = 0; i < upnpDevices.Length; ++i)
                    {
                        CMIOB_UPnPDevice upnpDevice = upnpDevices[i];
                        nwdToChange.FillFromCMIOB_UPnPDevice(upnpDevice);
                    }

                }
            }
        }

        /// <summary>
        /// Requires a signaled device that has IPMacVisibilityAvailable. After that, at least one
        /// share or a NetBIOS name that is not empty makes the device openable. For example, a
        /// device that passes both checks and has an empty Shares array but an NBName of "NAS"
        /// returns true.
        /// </summary>
        public Boolean IsNetbiosOpenable(VMDNetworkDevice nwd)
        {
            Boolean netbiosOpenable = false;
            if (nwd == null)
            {
                return netbiosOpenable;
            }

            if (nwd.IsSignaled == false)
            {
                return false;
            }

            if (nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }

            if (nwd.Shares != null &&
                nwd.Shares.Length > 0)
            {
                netbiosOpenable = true;
            }
            if (String.IsNullOrEmpty(nwd.NBName) == false)
            {
                netbiosOpenable = true;
            }			

            return netbiosOpenable;
        }

        /// <summary>
        /// After the same signaled and visibility checks, HttpInfo.HttpAvailable wins. Otherwise a
        /// UPnPFirstBestPrUrl that is not empty makes the device openable. OnCMDOpenHTTP uses the
        /// same order to pick the target.
        /// </summary>
        public Boolean IsHTTPOpenable(VMDNetworkDevice nwd)
        {
            Boolean httpOpenable = false;

            if (nwd == null)
            {
                return httpOpenable;
            }

            if (nwd.IsSignaled == false ||
                nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }           
 
            if (nwd.HttpInfo != null)
            {
                if (nwd.HttpInfo.HttpAvailable)
                {
                    httpOpenable = true;
                }
            }

            if (httpOpenable == false)
            {
                if (!String.IsNullOrEmpty(nwd.UPnPFirstBestPrUrl))
                {
                    httpOpenable = true;
                }
            }

            return httpOpenable;
        }

        /// <summary>
        /// After the signaled and visibility checks, only UPnPContainsMediaDevice decides.
        /// OnCMDOpenMedia uses this as its gate.
        /// </summary>
        public Boolean IsUPnPOpenable(VMDNetworkDevice nwd)
        {
            Boolean upnpOpenable = false;

            if (nwd == null)
            {
                return upnpOpenable;
            }

            if (nwd.IsSignaled == false ||
                nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }

            if (nwd.UPnPContainsMediaDevice)
            {
                upnpOpenable = true;
            }

            return upnpOpenable;
        }

        /// <summary>
        /// True only for a signaled, visible device of type Homeplug whose IsFWUpdateable is set.
        /// </summary>
        public Boolean IsHomeplugUpdateable(VMDNetworkDevice nwd)
        {
            Boolean homeplugUpdateable = false;

            if (nwd == null)
            {
                return homeplugUpdateable;
            }

            if (nwd.IsSignaled == false ||
                nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }            

            if (nwd.Type == MVNetworkDeviceType.Homeplug)
            {
                if (nwd.IsFWUpdateable)
                {
                    homeplugUpdateable = true;
                }
            }

            return homeplugUpdateable;
        }

        /// <summary>
        /// True only for a signaled, visible device with IsSpeedportW100Repeater and IsFWUpdateable
        /// both set.
        /// </summary>
        public Boolean IsSpW100RepeaterUpdateable(VMDNetworkDevice nwd)
        {
            Boolean w100RepeaterUpdateable = false;

            if (nwd == null)
            {
                return w100RepeaterUpdateable;
            }

            if (nwd.IsSignaled == false ||
                nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }            

            if (nwd.IsSpeedportW100Repeater)
            {
                if (nwd.IsFWUpdateable)
                {
                    w100RepeaterUpdateable = true;
                }
            }
            return w100RepeaterUpdateable;
        }

        /// <summary>
        /// Computes IsOpenableByUserClick for UpdateList. Media-center devices count as openable
        /// even when not signaled; any other device is openable if at least one of the five
        /// specific predicates holds, tried in the order shown.
        /// </summary>
        private Boolean IsNetworkDeviceOpenable(VMDNetworkDevice nwd)
        {
            if (nwd == null)
            {
                return false;
            }

            if (nwd.IsMedienCenterDevice == true)
            {
                return true;
            }

            if (nwd.IsSignaled == false)
            {
                return false;
            }

            if (nwd.VisibilityState != MVNetworkDeviceVisibility.IPMacVisibilityAvailable)
            {
                return false;
            }

            if (IsNetbiosOpenable(nwd) == true)
            {
                return true;
            }
            if (IsHTTPOpenable(nwd) == true)
            {
                return true;
            }
            if (IsUPnPOpenable(nwd))
            {
                return true;
            }
            if (IsHomeplugUpdateable(nwd) == true)
            {
                return true;
            }
            if (IsSpW100RepeaterUpdateable(nwd) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the device's root share in the folder dialog. The host is the DNSName for devices
        /// flagged IsFritzBox and the NBName for all others, falling back to the IP when that name
        /// is empty. For example, NBName "NAS" gives the path \\NAS\, which is also appended to the
        /// dialog text.
        /// </summary>
        internal void OnCMDOpen(VMDNetworkDevice NetworkDevice)
        {
            // This gate also returns for a null device, because IsNetbiosOpenable returns false
            // for null.
            if (IsNetbiosOpenable(NetworkDevice) == false)
            {
                return;
            }

            String document = string.Empty;
            if (NetworkDevice.IsFritzBox)
            {
                if (!String.IsNullOrEmpty(NetworkDevice.DNSName))
                {
                    document = string.Format(@"\\{0}\", NetworkDevice.DNSName);
                }
                else
                {
                    document = string.Format(@"\\{0}\", NetworkDevice.IP);
                }
            }
            else
            {
                if (!String.IsNullOrEmpty(NetworkDevice.NBName))
                {
                    document = string.Format(@"\\{0}\", NetworkDevice.NBName);
                }
                else
                {
                    document = string.Format(@"\\{0}\", NetworkDevice.IP);
                }
            }
            ExploreFolderDlgParams parameter = ExploreFolderDlgParams.Params(document);

            parameter.DlgTitle = Strings.Strings.DlgExploreFolder_DlgTitle;
            parameter.DlgText = Strings.Strings.DlgExploreFolder_TextOpen + document.ToString();
            SystemErrorCodes error = ExploreFolderDlg.ExploreFolder(this.SafeOwner(), parameter);
        }

        internal void OnCMDOpenHTTP(VMDNetworkDevice nwd)
        {
            if (IsHTTPOpenable(nwd) == false)
            {
                return;
            }
            String redirect = null;
            if (nwd.HttpInfo != null)
            {
                if (nwd.HttpInfo.HttpAvailable)
                {
                    redirect = @"http://" + nwd.IP;
                }
            }
            if (redirect == null)
            {
                if (!String.IsNullOrEmpty(nwd.UPnPFirstBestPrUrl))
                {
                    redirect = nwd.UPnPFirstBestPrUrl;
                }
            }
            // A new browser instance is forced, rather than reusing an open window.
            Boolean forceNewBrowserInstance = true;
            Boolean started = Browser.StartDefaultBrowser(redirect, forceNewBrowserInstance);
        }

        internal void OnCMDOpenRouter(VMDNetworkDevice nwd)
        {
            if (nwd == null)
            {
                return;
            }
            Boolean forceNewBrowserInstance = true;
            Browser.StartDefaultBrowser(String.Format("http://{0}", nwd.IP), forceNewBrowserInstance);
        }

        /// <summary>
        /// Writes the description and icon index as a new UserInfo through the main client. It
        /// writes only when the application, the client and the id are all present.
        /// </summary>
        internal Boolean SetUserInfos(Guid? baseObID, CMIOBObjectType cmiobObjectType, String description, int userInfoIconIndex)
        {
            Boolean success = false;
            ITAHMAppModelMain iLORRAVEXApp = Application.Current as ITAHMAppModelMain;
            if (iLORRAVEXApp != null)
            {
                MInfraISClientInfoMain misClient = iLORRAVEXApp.GetMInfraISClientInfoMain();
                if (misClient != null)
                {
                    if (baseObID != null)
                    {
                        UserInfo userInfo = new UserInfo();
                        userInfo.Description = description;
                        userInfo.IconIndex = userInfoIconIndex;

                        misClient.SetUserInfos(baseObID.Value, cmiobObjectType, userInfo);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// The dialog is shown only if Init succeeds; otherwise the result counts as None. User
        /// info is written only for OK together with a changed value, and Cleanup runs after either
        /// outcome.
        /// </summary>
        internal void OnCMDChangeDescription(VMDNetworkDevice clickedNetworkDevice)
        {
            var dlg = new DlgEditNetworkDevice(this.SafeOwner(), clickedNetworkDevice);
            var dlgresult = dlg.Init() ? dlg.ShowDialog() : DlgEditNetworkDeviceResult.None;
            if (dlgresult == DlgEditNetworkDeviceResult.OK && dlg.GetUserChangedValue() == true)
            {
                var success = SetUserInfos(clickedNetworkDevice.BaseObID, clickedNetworkDevice.CMIOBObjectType, dlg.GetResultDescription(), dlg.GetResultUserInfoIconIndex());
            }
            dlg.Cleanup();
        }

        internal Boolean OnCMDClickedOnInternetSymbolTopo()
        {
            return false;
        }

        /// <summary>
        /// Starts Windows Media Player with no argument. If it reports WMP_NOT_INSTALLED or
        /// NoFileEntrys, the user is asked, and on OK the optional-features dialog is opened with
        /// false.
        /// </summary>
        internal void OnCMDOpenMedia(VMDNetworkDevice nwd)
        {
            if (IsUPnPOpenable(nwd) == false)
            {
                return;
            }

            RegistryError valres = MediaPlayerClient.StartWmp(null);

            if ((valres == RegistryError.WMP_NOT_INSTALLED) || (valres == RegistryError.NoFileEntrys) )
            {
                MessageBoxResult result = DlgManagerNS.MessageBox.Show(this.SafeOwner(), Strings.Strings.Main_DlgNoWMPIntall_Text, Strings.Strings.Main_DlgNoWMPIntall_Title, MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (result == MessageBoxResult.OK)
                {
                    Boolean parameter = false;
                    var success = MediaPlayerClient.LaunchOptionalFeaturesDialogForWMP(parameter);
                }
            }
        }

        internal void OnCMDOpenMedienCenter()
        {
            var application = Application.Current as ITAHMAppModelMain;
            if (application == null)
            {
                return;
            }
        }

        internal void UpdateHomePlugFirmware(VMDNetworkDevice nwd)
        {            
        }

        internal void UpdateSpW100RepeaterFirmware(VMDNetworkDevice nwd)
        {
        }        

        /// <summary>
        /// Rebuilds the device buffer from the client's current IP/MAC objects and merges it into
        /// the active view collection. The selection is saved first and restored at the end,
        /// because the merge can replace the selected item. With forceClearOfListBeforeUpdate true,
        /// both view collections are emptied first, so the merge repopulates them from scratch.
        /// </summary>
        internal void UpdateList(bool forceClearOfListBeforeUpdate)
        {            
            SelectionSave();

            if(forceClearOfListBeforeUpdate)
            {
                vm.NetworkDevices.Clear();
                vm.NetworkDevicesTopo.Clear();
            }
            
            // Collection-changed events are suspended only on the collection of the view that is
            // active. The buffer is emptied in either case.
            if (vm.IsListViewActive())
            {
                vm.NetworkDevices.DisableCollectionChangedEvents();
                _networkDevicesBuffer.Clear();
            }
            else
            {
                vm.NetworkDevicesTopo.DisableCollectionChangedEvents();
                _networkDevicesBuffer.Clear();
            }

            ITAHMAppModelMain iLORRAVEXApp = Application.Current as ITAHMAppModelMain;
            if (iLORRAVEXApp == null)
            {
                return;
            }

            MInfraISClientInfoCBImpl misCallback = iLORRAVEXApp.GetMInfraISClientInfoCBImpl();
            MInfraISClientInfoMain misClient = iLORRAVEXApp.GetMInfraISClientInfoMain();

            if (misClient != null)
            {
                CMIOB_Adapter[] adapters = null;
                CMIOB_TR64Router[] tr64Router = null;

                CMIOB_IPMac[] ipMacs = misClient.GetIPMacObjects();
                // Without IP/MAC objects nothing is merged; the selection is still restored before
                // returning.
                if(ipMacs == null)
                {
                    SelectionRestore();
                    return;
                }

                CMIOB_IPMac[] ipMacList = ipMacs;
                for (int itr = 0; itr < ipMacList.Length; ++itr)
                {
                    CMIOB_IPMac ipMac = ipMacList[itr];

                    // Homeplug descriptions are recorded before the adapter check below, so they
                    // are kept even for nodes that have no adapter references.
                    if(ipMac.NodeTyp == IPMacType.HomePlug)
                    {
                        fillUserInfoForHomeplug(ipMac);
                    }

                    if(ipMac.Adapter_RefList.adapters == null)
                    {
                        continue;
                    }

                    // Chooses which adapters produce entries. This applies only in list view and
                    // only for nodes with more than one adapter. If any adapter is Detected, only
                    // Detected adapters yield entries; if none is, the loop adds the first adapter
                    // and then breaks. For example, states [other, Detected, Detected] give two
                    // entries, and all non-Detected give one. In topology view, or with a single
                    // adapter, every adapter yields an entry.
                    Boolean remainingAdaptersGreaterOne = false;
                    Boolean activeAdapterAvailable = false;
                    if(ipMac.Adapter_RefList.adapters.Length > 1)
                    {
                        if (vm.IsListViewActive())
                        {
                            Boolean adapterIsActiveAvailable = true;
                            foreach (Adapter_Ref adap in ipMac.Adapter_RefList.adapters)
                            {
                                if (adap.IPMacVisibilityOnAdapter == Visibility.Detected)
                                {
                                    adapterIsActiveAvailable = false;
                                    activeAdapterAvailable = true;
                                    break;
                                }
                            }
                            remainingAdaptersGreaterOne = adapterIsActiveAvailable;
                        }
                    }

                    foreach (Adapter_Ref adap in ipMac.Adapter_RefList.adapters)
                    {
                        if (activeAdapterAvailable)
                        {
                            if (adap.IPMacVisibilityOnAdapter != Visibility.Detected)
                            {
                                continue;
                            }
                        }

                        VMDNetworkDevice nwd = new VMDNetworkDevice();
                        nwd.FillFromCMIOB_IPMac(ipMac, adap);

                        MViewType<VMDNetworkDevice> mViewNwd = new MViewType<VMDNetworkDevice>(nwd);

                        if (vm.IsListViewActive())
                        {
                            _networkDevicesBuffer.Add(nwd);
                        }
                        else
                        {
                            _networkDevicesBuffer.Add(nwd);
                        }

                        if (remainingAdaptersGreaterOne)
                        {
                            if (adap.IPMacVisibilityOnAdapter == Visibility.Detected)
                            {
                                continue;
                            }
                            break;
                        }
                    }
                }

                // Highlighting is applied once the buffer is complete, before the adapter, router
                // and UPnP data are merged in.
                if (_highlightIPMacGuids != null)
                {
                    if (_highlightIPMacGuids.Count > 0)
                    {
                        foreach (Guid eachIPMacToHighLight in _highlightIPMacGuids)
                        {
                            MergeHighlighting(eachIPMacToHighLight);
                        }
                    }
                }

                adapters = misClient.GetAdapterList();
                if (adapters != null)
                {
                    foreach (CMIOB_Adapter adapter in adapters)
                    {
                        // IsAdapterConnectedToHotSpot fetches the connection list again for each
                        // adapter.
                        Boolean isConnectedToHotSpot = IsAdapterConnectedToHotSpot(adapter, misClient);
                        MergeCMIOBAdapter(adapter, isConnectedToHotSpot);                        
                    }
                }
                tr64Router = misClient.GetTR64RouterObjects();
                if (tr64Router != null)
                {
                    foreach (CMIOB_TR64Router router in tr64Router)
                    {
                        MergeCMIOBTR64Router(router);
                    }
                }

                CMIOB_UPnPDevice[] upnpDevices = null;
                upnpDevices = misClient.GetUPnPDeviceObjects();                
                if (upnpDevices != null)
                {
                    foreach (CMIOB_UPnPDevice upnpDevice in upnpDevices)
                    {
                        MergeCMIOBUPnPDevice(upnpDevice);
                    }
                }

                // Media-center data is used only for a verified login. The loop takes the first
                // signaled object whose userName equals the configured user and then stops.
                if(Factory.Configuration.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.NoError)
                {
                    CMIOB_MedienCenter[] mediencenter = misClient.GetMedienCenterObjects();

                    if (mediencenter != null)
                    {
                        foreach (CMIOB_MedienCenter mcenter in mediencenter)
                        {
                            if (Factory.Configuration.MedienCenterUser.Equals(mcenter.userName))
                            {
                                if (mcenter.isSignaled)
                                {
                                    // IsINetAvailable returns a nullable bool; only an explicit
                                    // true counts, so null is treated like false.
                                    bool? isInetAvailable = iLORRAVEXApp.IsINetAvailable();                                    

                                    // List view adds one extra device entry for the media center.
                                    // Topology view instead marks every buffered device as
                                    // media-center available and fills each one with the same
                                    // information.
                                    if (vm.IsListViewActive())
                                    {
                                        if (isInetAvailable == true)
                                        {
                                            VMDNetworkDevice nwd = new VMDNetworkDevice();
                                            nwd.InitializeInetDeviceMedienCenterForListView();
                                            nwd.FillMedienCenterDeviceWithInformation(mcenter);
                                            MViewType<VMDNetworkDevice> mViewNwd = new MViewType<VMDNetworkDevice>(nwd);
                                            _networkDevicesBuffer.Add(nwd);
                                        }                                        
                                    }
                                    else
                                    {
                                        foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                                        {
                                            if (isInetAvailable == true)
                                            {
                                                nwd.IsMedienCenterAvailable = true;
                                                nwd.FillMedienCenterDeviceWithInformation(mcenter);
                                            }                                            
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                // Openability is computed last, because the predicates read data that the merges
                // above filled in, such as shares, HttpInfo and UPnP fields.
                foreach (VMDNetworkDevice nwd in _networkDevicesBuffer)
                {
                    nwd.IsOpenableByUserClick = IsNetworkDeviceOpenable(nwd);

                    if (nwd.Type == MVNetworkDeviceType.Homeplug)
                    {
                        nwd.MacToUserInfo = _HomeplugMacToUserInfoName;
                    }
                }

                // The view is refreshed only when the merger reports a change. Topology view also
                // recomputes its group positions before refreshing.
                if (vm.IsListViewActive())
                {
                    if (Buffer2ViewListMerger.MergeBufferList2ViewList<VMDNetworkDevice>(_networkDevicesBuffer, vm.NetworkDevices))
                    {
                        vm.NetworkDevices.View.Refresh();
                    }
                }
                else
                {
                    if (Buffer2ViewListMerger.MergeBufferList2ViewList(_networkDevicesBuffer, vm.NetworkDevicesTopo))
                    {
                        vm.UpdateNetworkDevicesGroupPositions();
                        vm.NetworkDevicesTopo.View.Refresh();
                    }
                }
            }
            SelectionRestore();
        }

        /// <summary>
        /// Entries are keyed by the MAC's ToString form, and a later description for the same MAC
        /// overwrites the earlier one. Objects without a UserInfo, a Description or a MAC are
        /// skipped.
        /// </summary>
        private void fillUserInfoForHomeplug(CMIOB_IPMac each)
        {
            if (each.UserInfo != null &&
                each.UserInfo.Description != null &&
                each.MacAddress != null)
            {
                if (_HomeplugMacToUserInfoName.ContainsKey(each.MacAddress.ToString()))
                {
                    _HomeplugMacToUserInfoName[each.MacAddress.ToString()] = each.UserInfo.Description;
                }
                else
                {
                    _HomeplugMacToUserInfoName.Add(each.MacAddress.ToString(), each.UserInfo.Description);
                }
            }
        }

        /// <summary>
        /// Saves the selection against vm.NetworkDevices, whichever view is active.
        /// </summary>
        private void SelectionSave()
        {
            Boolean success = this.vm.NetworkDevices.SaveSelection(this.vm.SelectedNetworkDevice.Value);
        }

        /// <summary>
        /// Changes the selection only if the list collection finds a match; otherwise the current
        /// selection stays as it is.
        /// </summary>
        private void SelectionRestore()
        {
            MViewType<VMDNetworkDevice> selectionToRestore = vm.NetworkDevices.FindSelectionToRestore();

            if (selectionToRestore != null)
            {
                this.vm.SelectedNetworkDevice.Value = selectionToRestore;
            }
        }

        /// <summary>
        /// A null state, meaning nothing was saved, keeps the default view. A switch happens only
        /// when the saved choice differs from the active view.
        /// </summary>
        private void VisualStateRestore(IVisualStateNetworkOverview state)
        {
            if (state == null)
            {
                return;
            }
            if (state.IsListViewActive != vm.IsListViewActive())
            {
                if (state.IsListViewActive == false)
                {
                    vm.ChangeToTopologieView();
                }
                else
                {
                    vm.ChangeToListView();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no view model, and OnCleanupPage stores that null in the
        /// configuration as is.
        /// </summary>
        private VisualStateNetworkOverview VisualStateSave()
        {
            VisualStateNetworkOverview state = null;
            if (vm != null)
            {
                state = new VisualStateNetworkOverview();
                state.IsListViewActive = vm.IsListViewActive();
            }
            return state;
        }  

        /// <summary>
        /// Non-WLAN adapters, or a missing connection list, give false. Otherwise the method scans
        /// the signaled, Connected connections of type WLAN4WLANRouterHandling that belong to this
        /// adapter. Each match whose BSSID is found overwrites the result, so the last such match
        /// decides. For example, a hotspot match followed by a non-hotspot match gives false.
        /// </summary>
        private Boolean IsAdapterConnectedToHotSpot(CMIOB_Adapter adapter, MInfraISClientInfoMain misMain)
        {
            Boolean isConnected = false;
            CMIOB_Connection[] connections = misMain.GetConnectionObjects();

            if (adapter.IsWlan() == false)
            {
                return false;
            }

            if (connections == null)
            {
                return false;
            }

            foreach (CMIOB_Connection connection in connections)
            {
                if (connection.isSignaled == false)
                {
                    continue;
                }

                if (connection.eConnectionType != ConnectionType.WLAN4WLANRouterHandling)
                {
                    continue;
                }

                if (connection.WLANConnectedState != WlanConnectionState.Connected)
                {
                    continue;
                }

                if (adapter.DeviceID == connection.WLANorRtrDeviceID)
                {
                    CMIOB_WLanBssid bssid = misMain.GetWLanBssid4Bssid(connection.WLANBSSID_Key);
                    if (bssid == null)
                    {
                        continue;
                    }

                    isConnected = bssid.IsHotspot;
                }
            }

            return isConnected;
        }

        /// <summary>
        /// Returns the GUI dispatcher held by the base class; OnSetActive gives it to the
        /// media-center provider.
        /// </summary>
        public Dispatcher GetDispatcher()
        {
            return this._guiDispatcher;
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method and their argument
        /// expressions are compiled only when DEBUG_OUT is defined.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        void Debugout(String str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine((__DEBUG_SYMBOL + str));
        }

        [Conditional("DEBUG_OUT")]
        void Debugout(String str, params Object[] args)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine((__DEBUG_SYMBOL + String.Format(str, args)));
        }

        /// <summary>
        /// Calls to this method are compiled only when EXCESSIVE_DEBUG_OUT is defined, which keeps
        /// this detailed output apart from the DEBUG_OUT lines.
        /// </summary>
        [Conditional("EXCESSIVE_DEBUG_OUT")]
        void DebugoutEx(String str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine((__DEBUG_SYMBOL + str));
        }

        [Conditional("EXCESSIVE_DEBUG_OUT")]
        void DebugoutEx(String str, params Object[] args)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine((__DEBUG_SYMBOL + String.Format(str, args)));
        }

        /// <summary>
        /// Prefix placed before every debug line that this page writes.
        /// </summary>
        private String __DEBUG_SYMBOL = "[LORRAVEX][VML_PageNetworkOverview]";
    }
}
