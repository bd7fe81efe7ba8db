/*
 * Page logic for a network overview card that shows discovered network devices either as a list or
 * as a topology, driven by lifecycle calls from the app shell. OnInitPage restores the saved list
 * or topology mode, starts the view model's topology refresh timer, links the configuration's
 * inactive-device flag to the view model's list filter and restores the selection; OnCleanupPage
 * undoes these steps and saves the view state and the selection. UpdateList rebuilds a private
 * device buffer from a list helper, marks devices whose GUIDs arrived through OnNotifyPage, merges
 * the buffer into whichever view collection is active and then restores the selection. Per-device
 * predicates decide which commands apply (share explorer, browser, media, firmware update), and
 * the command handlers open dialogs, browsers or wizards. Editing a description then polls the
 * buffer on a worker thread until the new values appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

using DlgMisc;
using Fendavel.MSystemHlp.OS;
using BELVOLIA.Shared.MView;
using ObmeRia.View.Helper;
using ObmeRia.View.AttachedProperties;
using System.ComponentModel.Design;
using System.Windows.Controls;
using BELVOLIA.Shared.SELROLIA;
using BELVOLIA.Shared.Model;
using ObmeRia.Model;
using Fendavel.MSystemHlp;
using ObmeRia.View.Interfaces;
using DlgManagerNS;

using LORRAVEX.Model;
using BELVOLIA.Shared;

#pragma warning disable 1591, 0168, 0108
namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    /// <summary>
    /// PageLogic für PageNetworkOverview
    /// </summary>
    public class VMLCard_Network_Overview : VMLPageBase
    {
        #region members
        //root object for configuration file
        private Configuration _Configuration = null;

        //mediencenter constant
        private const string _mediencenterLoginURL =
             "http://mediencenter.example";


        /// <summary>
        /// Set to true in OnInitPage once a view model is present.
        /// </summary>
        internal bool _allowUpdates = false;

        /// <summary>
        /// Created and started in OnInitPage only when the configuration's media center login
        /// status is NoError; OnCleanupPage stops and disposes it when the field is non-null.
        /// </summary>
        private MedienCenterInformationProvider _MedienCenterProvider = null;

        /// <summary>
        /// Progress dialog shown while OnCMDChangeDescription waits for an edited description to
        /// show up; set back to null once RunWorkerThread has returned.
        /// </summary>
        private DlgMisc.DlgTProgress _dlg;

        /// <summary>
        /// Description the user entered in the edit dialog, kept in a field so the worker thread
        /// can compare buffered devices against it.
        /// </summary>
        private string description;

        /// <summary>
        /// Device being edited in OnCMDChangeDescription; the worker thread finds the fresh copy of
        /// this device in the buffer by calling VMDEquals against this reference.
        /// </summary>
        private IVMDEquals changedDescriptio_orIcon_NetworkDevice;

        /// <summary>
        /// Icon index chosen in the edit dialog, which the worker thread compares together with the
        /// description.
        /// </summary>
        private int userInfoIconIndex;
        #endregion

        // get viewmodell
        private VMCardNetworkOverview vm
        {
            // Fetches the view model from the base class on every access; the result can be null,
            // which is why the lifecycle methods test it first.
            get
                {
                    return GetVM<VMCardNetworkOverview>();
                }
        }
        /// <summary>
        /// Called by the app shell when a page is initialized.
        /// </summary>
        public override void OnInitPage()
        {
            // call base class
            base.OnInitPage();

            // tell the app shell what the OnInitPage() is called
            PageCalledOnInitPage(this);


            // do initailization stuff, if viewmodel present
            if (vm != null)
            {
                #region initialize the Network Overview-View
                //
                // restore the visual states for this view
                //

                Configuration cfg = Factory.Configuration;
                // Switches the view model to list or topology mode according to the saved state; a
                // null state leaves the current mode unchanged.
                VisualStateRestore(cfg.VisualStateNetworkOverview);

                //
                // allow updates
                _allowUpdates = true;

                //
                // Start TopologyRefreshTimer on each Openning of the view
                //
                vm.StartTopoRefreshTimer();

                //
                // subscribe for events which want to know if
                // inactivs should be shown
                //
                this._Configuration = Factory.Configuration;
                if (this._Configuration != null)
                {
                    // OnCleanupPage removes this handler again with a new delegate to the same
                    // method.
                    this._Configuration.ShowInactiveNetworkDevicesChanged +=
                        new Configuration.ConfigurationBoolHandler(Configuration_ShowInactiveNetworkDevicesChanged);

                    // The flag is forced to false on every init, so inactive devices start hidden
                    // whatever value was left from an earlier visit.
                    this._Configuration.ShowInactiveNetworkDevices = false;
                }


                // The flag was just set to false, so this normally turns the filter on; the else
                // branch also covers a null configuration.
                if ((_Configuration != null) &&
                    (!_Configuration.ShowInactiveNetworkDevices))
                {
                    vm.ActivateFilterOnNetworkDeviceLists();
                }
                else
                {
                    vm.DeActivateFilterOnNetworkDeviceLists();
                }


                if ((_Configuration!=null) &&
                    (_Configuration.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.NoError))
                {
                    // Both callbacks are empty, so this page only starts and stops the provider;
                    // 10000 is passed as the third argument and the GUI dispatcher as the fourth.
                    _MedienCenterProvider = new MedienCenterInformationProvider(
                       info => { },
                        (stat, info) => { }, 10000, GetDispatcher());

                    _MedienCenterProvider.Start();
                }
                #endregion

                // restore the current selections on every OnInitPage() call
                SelectionRestore();
            }
        }

        /// <summary>
        /// Runs the view model's refresh first and then the deep-link selection, in that order;
        /// both steps are skipped when there is no view model.
        /// </summary>
        internal void Pageloaded()
        {
            if (vm != null)
            {
                vm.refreshAction();
                pageCalledWithSelection();
            }
        }
        /// <summary>
        /// Reads a MAC from the deep-link tag of the page-switch parameter. When one is present,
        /// the method tries to select that device and clears the tag only when
        /// SelectDeviceInListByMAC returns true, so a later call can try again. It switches to the
        /// list view in either case.
        /// </summary>
        internal void pageCalledWithSelection()
        {
            if (vm == null)
            {
                return;
            }

            // The "as string" makes a tag that is not a string count as absent.
            string deeplinkMac = 
                ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplinkTag as string;
            if (deeplinkMac != null)
            {
                // Called with a selection!
                if (SelectDeviceInListByMAC(deeplinkMac))
                {
                    ((LORRAVEXAppParameter)_param)._OM2b_PageSwitch_deeplinkTag = null;
                }
                vm.ChangeToListView();
            }

        }


        /// <summary>
        /// OnSetActive index response
        /// </summary>
        /// <returns>true, if set active sucessfully, otherwise false</returns>
        public override bool OnSetActive()
        {
            return base.OnSetActive();
        }


        /// <summary>
        /// try to select device in the list
        /// </summary>
        /// <param name="Mac">Mac in format ..-..-..-..-..-.. or ..:..:..:..:..:..</param>
        /// <returns></returns>
        private bool SelectDeviceInListByMAC(string Mac)
        {
            // Colons become dashes, so "aa:bb:cc:dd:ee:ff" matches a stored "aa-bb-cc-dd-ee-ff";
            // the == comparison below is ordinal and case-sensitive.
            string mac = Mac.Replace(':', '-');

            if ((vm != null) && (vm.NetworkDevices != null))
            {

                if (vm.NetworkDevices.Count > 0)
                {
                    // Walks key/value entries; a device matches when its MacAddress equals the
                    // normalised string and it passes the current filter.
                    foreach (var item in vm.NetworkDevices)
                    {
                        if (mac == item.Value.MacAddress)
                        {
                            if (item.Value.GetFilterVisibility())
                            {
                                // The saved selection is replaced only when something is already
                                // selected; SelectionRestore then applies it to
                                // SelectedNetworkDevice.
                                if (vm.SelectedNetworkDevice != null)
                                {
                                    bool ok =
                                        vm.NetworkDevices.SaveSelection(item);

                                    SelectionRestore();
                                }
                                break;
                            }
                        }
                    }
                    // Returns true for any non-empty list, whether or not a device matched or
                    // passed the filter, so the caller clears the deep-link tag.
                    return true;
                }
            }
            // Reached here with an empty list, the method returns false so the caller keeps the
            // tag; a null view model or a null list falls through and returns true.
            if ((vm != null) && (vm.NetworkDevices != null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called by app shell to notify page.
        /// </summary>
        /// <param name="payload"></param>
        public override void OnNotifyPage(object payload)
        {
            // A null payload returns at once, without calling the base class.
            if (payload == null)
            {
                return;
            }

            // check what type of payload we have
            List<Guid> ipMacToHighLight = payload as List<Guid>;

            // Only a List<Guid> payload is handled here: it replaces the highlight set and forces
            // a rebuild with the buffer cleared. Any other payload goes straight to the base
            // class.
            if (ipMacToHighLight != null)
            {
                // Clearing first means each notification replaces the highlighted set instead of
                // adding to it.
                _highlightIPMacGuids.Clear();
                _highlightIPMacGuids.AddRange(ipMacToHighLight);
                this.UpdateList(true);
            }

            base.OnNotifyPage(payload);
        }

        /// <summary>
        /// Asks the application's service scan mode to run a scan; when the flag is set, the scan
        /// runs only while the current mode is medium. Returns without doing anything if the
        /// application does not implement ITAHMAppModelMain or has no scan mode.
        /// </summary>
        internal void TriggerServiceScan(bool onlyTriggerForMediumScanMode)
        {
            ITAHMAppModelMain mainModel = Application.Current as ITAHMAppModelMain;
            if (mainModel == null)
            {
                return;
            }
            IServiceScanMode scanMode = mainModel.GetServiceScanMode();
            if (scanMode == null)
            {
                return;
            }
            if (onlyTriggerForMediumScanMode)
            {
                if (scanMode.GetScanMode() == ScanMode.medium)
                {
                    scanMode.TriggerScan();
                }
            }
            else
            {
                scanMode.TriggerScan();
            }
        }

        #region private members

        /// <summary>
        /// Flat buffer of device items. UpdateList replaces it with the helper's buffer and merges
        /// it into the active view collection. It is cleared on cleanup and when the
        /// inactive-device setting changes.
        /// </summary>
        private List<VMDNetworkDevice> _networkDevicesBuffer = new List<VMDNetworkDevice>();


        /// <summary>
        /// GUIDs compared against each device's BaseObID to set IsHighlighted; OnNotifyPage
        /// replaces the whole list.
        /// </summary>
        private List<Guid> _highlightIPMacGuids = new List<Guid>();


        private Dictionary<string, string> _HomeplugMacToUserInfoName =
            new Dictionary<string, string>();

        /// <summary>
        /// Keeps the view model's filter in step with the configuration: a false value turns
        /// filtering on, and a true value or null event args turn it off.
        /// </summary>
        private void Configuration_ShowInactiveNetworkDevicesChanged(object sender,
          ConfigurationChangedEventArgs<bool> e)
        {
            if ((e != null) && (!e.Value))
            {
                vm.ActivateFilterOnNetworkDeviceLists();
            }
            else
            {
                vm.DeActivateFilterOnNetworkDeviceLists();
            }
        }

        #endregion

        /// <summary>
        /// Called by app shell after page is displayed.
        /// </summary>
        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Called by app shell when a page start becoming inactive.
        /// </summary>
        /// <returns>true, if page become inactive sucessfully, otherwise false</returns>
        public override bool OnKillActive()
        {
            return base.OnKillActive();
        }

        /// <summary>
        /// Called by app shell after page is hidden.
        /// </summary>
        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Called by app shell when a page is cleaned up.
        /// </summary>
        public override void OnCleanupPage()
        {
            // Teardown mirrors OnInitPage: it saves the list or topology mode, stops the provider,
            // timer and animations, saves the selection, unsubscribes from the configuration event
            // and empties both view collections. The base notification at the end runs even
            // without a view model.
            if (vm != null)
            {
                //save state concerning the visibility
                //of the page Network Overview (topology or listview visibile?)
                Configuration cfg = Factory.Configuration;
                // VisualStateSave returns null only when there is no view model, and this block
                // already excludes that case.
                cfg.VisualStateNetworkOverview = VisualStateSave();

                //clear buffer for clean reinit
                _networkDevicesBuffer.Clear();

                //Kill Medienceter Provider
                if (_MedienCenterProvider != null)
                {
                    _MedienCenterProvider.Stop();
                    _MedienCenterProvider.Dispose();
                }

                //stop topology refresh of boundng list in viewmodell
                vm.StopTopoRefreshTimer();

                // The timer and animations are stopped before the selection is saved and the
                // collections are emptied.
                vm.StopAnimations();

                // save selection on cleanup
                SelectionSave();

                // unsubscribe for events which want to know if
                // inactivs should be shown
                if (cfg != null)
                {
                    // Delegate equality compares target and method, so this new delegate removes
                    // the one added in OnInitPage.
                    cfg.ShowInactiveNetworkDevicesChanged -=
                        new Configuration.ConfigurationBoolHandler(Configuration_ShowInactiveNetworkDevicesChanged);
                }

                ITAHMAppModelMain mainModel = Application.Current as ITAHMAppModelMain;
                if (mainModel != null)
                {
                    MCommon.MInfraISClientInfoCBImpl cb = mainModel.GetMInfraISClientInfoCBImpl();
                }

                //clear collection the network devices

                vm.NetworkDevices.Clear();
                // Both collections start empty when the page is next initialised and filled
                // through UpdateList.
                vm.NetworkDevicesTopo.Clear();
            }

            base.PageCalledOnCleanupPage(this);
        }

        /// <summary>
        /// Called by app shell to determine if page is modified.
        /// </summary>
        /// <returns>true, if modified, otherwise false</returns>
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        /// <summary>
        /// Called by app shell when the user cancels.
        /// </summary>
        /// <returns>true, if sucessfully canceled, otherwise false</returns>
        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        /// <summary>
        /// Called by app shell to cancel.
        /// </summary>
        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }
        #region helpers

        /// <summary>
        /// Sets IsHighlighted on every buffered device whose BaseObID equals the given GUID. Both
        /// view modes walk the same buffer, because highlighting is applied before the buffer is
        /// merged into either view collection.
        /// </summary>
        private void MergeHighlighting(Guid eachIPMacToHighLight)
        {
            if (vm.IsListViewActive())
            {
                foreach (
                    VMDNetworkDevice nwd in
                        _networkDevicesBuffer
                    )
                {
                    MergeHighlightingToSingleNetworkDevice(eachIPMacToHighLight, nwd);
                }
            }
            else
            {
                foreach (
                    VMDNetworkDevice nwd in
                        _networkDevicesBuffer
                    )
                {
                    MergeHighlightingToSingleNetworkDevice(eachIPMacToHighLight, nwd);
                }
            }
        }

        /// <summary>
        /// Only ever sets the flag to true; this method never resets a highlight to false.
        /// </summary>
        public void MergeHighlightingToSingleNetworkDevice(Guid baseObjIdToHighLight,
            VMDNetworkDevice nwd)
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
        /// A device offers share browsing when it is signaled, not inactive, and has at least one
        /// share or a non-empty NBName. For example, a signaled, active device with no shares and
        /// NBName "PC1" is openable.
        /// </summary>
        public bool IsNetbiosOpenable(VMDNetworkDevice nwd)
        {
            bool Openable = false;

            if (nwd == null)
            {
                return Openable;
            }
            
            // Disables all commands for not-signaled devices for release birdie automotive.
            if ( (!nwd.IsSignaled) || (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive))
            {
                return false;
            }

            if ((nwd.Shares != null) && (nwd.Shares.Length != 0))
            {
                Openable = true;
            }

            if (!string.IsNullOrEmpty(nwd.NBName))
            {
                Openable = true;
            }

            return Openable;
        }

        /// <summary>
        /// Uses the same signaled and active gate, then requires either HttpInfo reporting HTTP
        /// available or a non-empty UPnPFirstBestPrUrl; OnCMDOpenHTTP picks its address in the same
        /// order.
        /// </summary>
        public bool IsHTTPOpenable(VMDNetworkDevice nwd)
        {
            bool Openable = false;

            if (nwd == null)
            {
                return Openable;
            }

            // Disables all commands for only discovered devices for birdie automotive
            if ((!nwd.IsSignaled) || (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive))
            {
                return false;
            }
            

            if ((nwd.HttpInfo != null) && (nwd.HttpInfo.HttpAvailable))
            {
                    Openable = true;
            }

            if ((!Openable) && (!string.IsNullOrEmpty(nwd.UPnPFirstBestPrUrl)))
            {
                Openable = true;
            }


            return Openable;

        }

        /// <summary>
        /// Media opening is offered only to signaled, active devices that have
        /// UPnPContainsMediaDevice set.
        /// </summary>
        public bool IsUPnPOpenable(VMDNetworkDevice nwd)
        {
            bool Openable = false;

            if (nwd == null)
            {
                return Openable;
            }

            // Disables all commands for only discovered devices for birdie automotive
            if ((!nwd.IsSignaled) || (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive))
            {
                return false;
            }

            if (nwd.UPnPContainsMediaDevice)
            {
                Openable = true;
            }


            return Openable;
        }

        /// <summary>
        /// True only for signaled, active devices of the Homeplug type that report IsFWUpdateable.
        /// </summary>
        public bool IsHomeplugUpdateable(VMDNetworkDevice nwd)
        {
            bool Updateable = false;

            if (nwd == null)
            {
                return Updateable;
            }

            // Disables all commands for not-signaled devices for release birdie automotive.
            if ((!nwd.IsSignaled) || (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive))
            {
                return false;
            }

            if (nwd.Type == MVNetworkDeviceType.Homeplug)
            {
                if (nwd.IsFWUpdateable)
                {
                    Updateable = true;
                }
            }
            return Updateable;
        }

        /// <summary>
        /// True only for signaled, active devices that have the repeater flag and report
        /// IsFWUpdateable.
        /// </summary>
        public bool IsSpW100RepeaterUpdateable(VMDNetworkDevice nwd)
        {
            bool Updateable = false;

            if (nwd == null)
            {
                return Updateable;
            }

            // Disables all commands for not-signaled devices for release birdie automotive.
            if ((!nwd.IsSignaled) || (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive))
            {
                return false;
            }


            if (nwd.IsSpeedportW100Repeater)
            {
                if (nwd.IsFWUpdateable)
                {
                    Updateable = true;
                }
            }


            return Updateable;
        }

        /// <summary>
        /// Combines the per-command checks. A media-center device counts as openable without
        /// further tests. Any other device must be signaled and not inactive, and at least one of
        /// the command predicates must hold. The early checks repeat the gate found inside each
        /// predicate.
        /// </summary>
        private bool IsNetworkDeviceOpenable(VMDNetworkDevice nwd)
        {

            if (nwd == null)
            {
                return false;
            }

            if (nwd.IsMedienCenterDevice)
            {
                return true;
            }

            if (!nwd.IsSignaled)
            {
                return false;
            }

            if (nwd.VisibilityState == MVNetworkDeviceVisibility.InActive)
            {
                return false;
            }


            if (IsNetbiosOpenable(nwd))
            {
                return true;
            }

            if (IsHTTPOpenable(nwd))
            {
                return true;
            }

            if (IsUPnPOpenable(nwd))
            {
                return true;
            }

            if (IsHomeplugUpdateable(nwd))
            {
                return true;
            }

            if (IsSpW100RepeaterUpdateable(nwd))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// starts the a explorer on the currently selected network device
        /// </summary>
        internal void OnCMDOpen(VMDNetworkDevice NetworkDevice)
        {
            // Builds a UNC root path. Devices with the first flag set use DNSName and fall back to
            // IP; the others use NBName and fall back to IP. For example, NBName "NAS" gives
            // \\NAS.
            if (!IsNetbiosOpenable(NetworkDevice))
                return;

            string netbiosPath = string.Empty;

            if (NetworkDevice.IsFritzBox)
            {
                if (!string.IsNullOrEmpty(NetworkDevice.DNSName))
                {
                    netbiosPath = string.Format(
                                   @"\\{0}", NetworkDevice.DNSName);
                }
                else
                {
                    netbiosPath = string.Format(
                                   @"\\{0}", NetworkDevice.IP);
                }
            }
            else if (!string.IsNullOrEmpty(NetworkDevice.NBName))
            {
                netbiosPath = string.Format(
                               @"\\{0}", NetworkDevice.NBName);
            }
            else
            {
                netbiosPath = string.Format(
                               @"\\{0}", NetworkDevice.IP);
            }


            // The error title and the error text (with the path appended) go to ExploreFolder
            // together with SafeOwner() as the owner of the dialog.
            var openParams =
                ExploreFolderDlgParams.Params(
                   netbiosPath);

            openParams.DlgTitle = Resources.VMLCard_Network_Overview_Explorer_TitleError;
            openParams.DlgText = Resources.VMLCard_Network_Overview_Explorer_TextShare_Error +
                netbiosPath.ToString();

            SystemErrorCodes schresult =
                ExploreFolderDlg.ExploreFolder(SafeOwner(),
                openParams);

        }

        /// <summary>
        /// Empties the buffer and both view collections, rebuilds through UpdateList, and only then
        /// stores the new value in the configuration.
        /// </summary>
        internal void ShowInactiveNetworkDevicesChanged(bool value)
        {
            _networkDevicesBuffer.Clear();
            vm.NetworkDevices.Clear();
            vm.NetworkDevicesTopo.Clear();
            UpdateList(true);
            _Configuration.ShowInactiveNetworkDevices = value;

        }

        internal void OnCMDOpenHTTP(
            VMDNetworkDevice nwd)
        {
            if (!IsHTTPOpenable(nwd))
                return;

            string httpPath = null;

            if ((nwd.HttpInfo!=null) && (nwd.HttpInfo.HttpAvailable) )
            {
                httpPath =  "http://" + nwd.IP;
            }

            if ((httpPath == null) && (!string.IsNullOrEmpty(nwd.UPnPFirstBestPrUrl)) )
            {
                httpPath = nwd.UPnPFirstBestPrUrl;
            }

            bool useDefaultBrowser = true;
            Browser.StartDefaultBrowser(httpPath, useDefaultBrowser);
        }

        /// <summary>
        /// Formats the device IP into the resource URL pattern and opens it in the default browser;
        /// the only check here is for null.
        /// </summary>
        internal void OnCMDOpenRouter(VMDNetworkDevice nwd)
        {
            if (nwd == null)
            {
                return;
            }
            bool useDefaultBrowser = true;

            bool ok = Browser.StartDefaultBrowser(
                string.Format(Resources.VMLCard_Network_Overview_UrlPatternRouter,
                            nwd.IP),
                            useDefaultBrowser);
        }

        /// <summary>
        /// sets userinfo data
        /// </summary>
        /// <param name="baseObID"></param>
        /// <param name="cmiobObjectType"></param>
        /// <param name="description"></param>
        /// <param name="userInfoIconIndex"></param>
        /// <returns></returns>
        internal bool SetUserInfos(Guid? baseObID, CMIOBObjectType cmiobObjectType, string description, int userInfoIconIndex)
        {
            // Writes the description and icon index for the object through the client info main
            // object. Nothing is written when the application model, that object or baseObID is
            // missing. The result is false on every path.
            bool bError = false;

            ITAHMAppModelMain mainModel = Application.Current as ITAHMAppModelMain;
            if (mainModel != null)
            {
                MCommon.MInfraISClientInfoMain cb = mainModel.GetMInfraISClientInfoMain();
                if (cb != null)
                {
                    if (baseObID.HasValue)
                    {
                        cb.SetUserInfos(baseObID.Value, cmiobObjectType,
                                        new UserInfo() { Description = description, IconIndex = userInfoIconIndex });

                    }
                }
            }

            return bError;
        }



        /// <summary>
        /// the Dialog for Dscription and UserInfoIcon Changing was physically
        /// open
        /// # bool value in parameter object for indicating that a change
        /// was performed
        /// # informations about chnaged IconIndex and Description
        /// Includes that dialog owner spettings are made by respective
        /// CMD function and not the dialog it self
        /// </summary>
        /// <param name="clickedNetworkDevice"></param>
        internal void OnCMDChangeDescription(VMDNetworkDevice clickedNetworkDevice)
        {
            // The edited device is stored before the dialog opens, so the worker thread can later
            // look up its refreshed copy.
            var dlg = new DlgEditNetworkDevice(SafeOwner(), clickedNetworkDevice);
            
            changedDescriptio_orIcon_NetworkDevice = clickedNetworkDevice;
            
            bool initok = dlg.Init();

            DlgEditNetworkDeviceResult dlgresult = dlg.ShowDialog();

            // overlay correction
            Window mainwindow = Application.Current.MainWindow;
            // The overlay flag is set after the edit dialog returns and cleared at the end of the
            // method, so it spans the progress dialog that may follow.
            mainwindow.SetValue(Dialoghelper.showOverlay, true);




            if (dlgresult ==
                DlgEditNetworkDeviceResult.OK)
            {
                // Only a real change confirmed with OK is stored: the new values are written, a
                // scan is requested, and the values are kept in fields for the worker thread to
                // compare against.
                if (dlg.GetUserChangedValue())
                {
                    //
                    // change of values. For example new description
                    //
                    SetUserInfos(clickedNetworkDevice.BaseObID,
                                clickedNetworkDevice.CMIOBObjectType,
                                dlg.GetResultDescription(),
                                dlg.GetResultUserInfoIconIndex());

                    // Passing false triggers the scan whatever the scan mode is.
                    TriggerServiceScan(false);

                    //
                    // extended refresh scheme
                    //
                    description = dlg.GetResultDescription();
                    userInfoIconIndex = dlg.GetResultUserInfoIconIndex();
                    //
                    // show progress dialog
                    //
                    this._dlg = new DlgTProgress(SafeOwner());

                    this._dlg.Title = Resources.Descrip_Icon_Update_ProgressTitle;
                    HelperWindow.SetWndOwnerSafe(this._dlg,
                        SafeOwner());
                    _dlg.DialogText = Resources.Descrip_Icon_Update_ProgressText;

                    _dlg.CancelAllowed = false;

                    _dlg.RotateCounterClockwise = false;

                    DlgProgressSettings settings = new DlgProgressSettings();

                    settings.StartIncValue = 0;
                    settings.EndIncValue = 100;

                    // Runs the worker below with settings as its argument; once the call returns,
                    // the owner link is removed and the field is cleared.
                    bool dlgok = _dlg.RunWorkerThread(settings,
                        RefreshNetworkDevice_DlgProgressWorkerThread);

                    HelperWindow.RemoveWndOwnerSafe(_dlg);
                    _dlg = null;
                }

            }

            //
            // cleanup dialog, to be complete
            //
            dlg.Cleanup();

            // overlay correction
            mainwindow.SetValue(Dialoghelper.showOverlay, false);
        }

        //
        // wait until seen the changed value
        //
        private void RefreshNetworkDevice_DlgProgressWorkerThread(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var settings = (DlgProgressSettings)e.Argument;

            var w = (BackgroundWorker)sender;

            // Progress is reported once, at 10, with a check message; no further progress values
            // follow.
            int pv = 0;
            pv = 10;
            w.ReportProgress(pv, Resources.VMLCard_Network_Overview_WorkerProgress_CheckForValueUpdate);

            DateTime start_time = DateTime.Now;
            // Polls every 500 ms for up to 6 seconds (about 12 passes), looking for a buffered
            // copy of the edited device whose Description and UserInfoIconIndex match the new
            // values.
            int maxtimeout = 6; //6 seconds maximum

            while (start_time.AddSeconds(maxtimeout) > DateTime.Now)
            {
                // FindLast returns the last entry that matches by VMDEquals, or null when the
                // device is not in the buffer yet.
                VMDNetworkDevice nwd = _networkDevicesBuffer.FindLast(sel =>
                    {
                        return sel.VMDEquals(changedDescriptio_orIcon_NetworkDevice);
                    });

                if ((nwd != null) &&
                    (nwd.Description == description) &&
                    (nwd.UserInfoIconIndex == userInfoIconIndex))
                {
                    // show updated list
                    DispatcherOperation op =
                        _guiDispatcher.BeginInvoke(DispatcherPriority.Normal,
                        new DispatcherOperationCallback((arg) =>
                                {
                                    UpdateList(false);
                                    return null;
                                }), null);
                    break;

                }
                // The loop also ends early when cancellation is requested.
                if (w.CancellationPending)
                {
                    break;
                }


                //sleep
                System.Threading.Thread.Sleep(500);
            }
        }
        #region toplogy
        /// <summary>
        /// a internet symbol is clicked -> open page if existent
        /// </summary>
        internal bool OnCMDClickedOnInternetSymbolTopo()
        {
            // Returns false in every case.
            return false;
        }
        #endregion
        /// <summary>
        /// Tries to start the media player. When StartWmp reports NotAvailable, an OK/Cancel box is
        /// shown, and OK opens the optional-features dialog for it. Other results are not acted on
        /// here.
        /// </summary>
        internal void OnCMDOpenMedia(VMDNetworkDevice nwd)
        {
            if (!IsUPnPOpenable(nwd))
                return;
   
            // check if wmp available
            RegistryError wmperror =
                MediaPlayerClient.StartWmp(null);

            if (wmperror == RegistryError.NotAvailable)
            {
                //show dialog
                MessageBoxResult mboxresult =
                    DlgManagerNS.MessageBox.Show(SafeOwner(),

                   Resources.VMLCard_Network_Overview_NoWmpFound_MessageBody,

                    Resources.VMLCard_Network_Overview_NoWmpFound_Caption,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Information);

                if (MessageBoxResult.OK == mboxresult)
                {
                    // get os specific and call featureDlgLauncher of service
                    bool ok =
                        MediaPlayerClient.LaunchOptionalFeaturesDialogForWMP(false);
                }
            }
        }

        internal void OnCMDOpenMedienCenter()
        {
            ITAHMAppModelMain mainmodel = Application.Current as ITAHMAppModelMain;
        }

        /// <summary>
        /// Hands the device's MAC container to the firmware update wizard; unlike the open
        /// commands, this method does not call IsHomeplugUpdateable itself.
        /// </summary>
        internal void UpdateHomePlugFirmware(VMDNetworkDevice nwd)
        {
            CallWizFWUpdate.CallWizFWUpdateHomePlug(nwd.MacAddressContainer);
        }


        /// <summary>
        /// Same hand-off for the repeater firmware wizard, also without an updateable check here.
        /// </summary>
        internal void UpdateSpW100RepeaterFirmware(VMDNetworkDevice nwd)
        { 
            CallWizFWUpdate.CallWizFWUpdateRepeater(nwd.MacAddressContainer);
        }
        #region update
        /// <summary>
        /// The rebuild runs in this order: queue a helper refresh at background priority, save the
        /// selection, optionally clear the buffer, empty both view collections and suspend change
        /// events on the active one, take the helper's buffer, apply highlights, merge into the
        /// active collection and restore the selection. The helper refresh is only queued, so it
        /// has not run yet when the buffer is fetched below.
        /// </summary>
        internal void UpdateList(bool forceClearOfListBeforeUpdate)
        {
            _guiDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(a =>
                {
                    VMLOM2NetworkDeviceListHelper.UpdateNetworkDeviceList(true);
                    return null;
                }), null);

            // The selection is saved before the collections are emptied, so SelectionRestore at
            // the end can select the same device again.
            SelectionSave();


            if (forceClearOfListBeforeUpdate)
            {
                // In either case the buffer field is replaced from the helper a few lines below.
                _networkDevicesBuffer.Clear();
            }

            vm.NetworkDevices.Clear();
            vm.NetworkDevicesTopo.Clear();
            // Only the collection shown by the active view has its change events suspended during
            // the rebuild.
            if (vm.IsListViewActive())
            {
                vm.NetworkDevices.DisableCollectionChangedEvents();
            }
            else
            {
                vm.NetworkDevicesTopo.DisableCollectionChangedEvents();
            }

            // helper ueberladung 
            // reinit and clear everytime 
            _networkDevicesBuffer =
                VMLOM2NetworkDeviceListHelper.Get_NetworkDevicesBuffer();


            // Without an ITAHMAppModelMain application the method stops here and skips
            // highlighting, the merge and the selection restore.
            ITAHMAppModelMain mainModel = Application.Current as ITAHMAppModelMain;
            if (mainModel == null)
            {
                return;
            }

            MCommon.MInfraISClientInfoCBImpl cb = mainModel.GetMInfraISClientInfoCBImpl();

            // highlight if needed
            if (_highlightIPMacGuids != null)
            {
                // Each highlight GUID walks the whole buffer, so the cost is the number of
                // highlights times the number of devices.
                if (_highlightIPMacGuids.Count > 0)
                {
                    foreach (Guid eachIPMacToHighLight in _highlightIPMacGuids)
                    {
                        MergeHighlighting(eachIPMacToHighLight);
                    }
                }
            }




            // MergeBufferList2ViewList returns true when it changed the view list. Only then is
            // the filtered view refreshed, and in topology mode the group positions are recomputed
            // before the refresh.
            if (vm.IsListViewActive())
            {
                // merge only if needed
                if (
                    ObmeRia.View.Helper.Buffer2ViewListMerger.MergeBufferList2ViewList(
                    _networkDevicesBuffer,
                    vm.NetworkDevices))
                {
                    //need update to filter list
                    vm.NetworkDevices.View.Refresh();
                }
            }
            else
            {
                // topology view
                if (
                    ObmeRia.View.Helper.Buffer2ViewListMerger.MergeBufferList2ViewList(
                    _networkDevicesBuffer,
                    vm.NetworkDevicesTopo)
                    )
                {
                    vm.UpdateNetworkDevicesGroupPositions();
                    vm.NetworkDevicesTopo.View.Refresh();
                }
            }

            // restore selection
            SelectionRestore();

        }

        #endregion

        #region selection
        /// <summary>
        /// Records the selected device in the list collection so that FindSelectionToRestore can
        /// return it later.
        /// </summary>
        private void SelectionSave()
        {
            bool ok = vm.NetworkDevices.SaveSelection(vm.SelectedNetworkDevice.Value);
        }

        /// <summary>
        /// Selects the saved device again if the list collection can still find it; otherwise the
        /// current selection is left as it is.
        /// </summary>
        private void SelectionRestore()
        {
            MViewType<VMDNetworkDevice> mViewType = vm.NetworkDevices.FindSelectionToRestore();
            if (mViewType != null)
            {
                vm.SelectedNetworkDevice.Value = mViewType;
            }
        }

        #endregion

        #region visual state

        /// <summary>
        /// Switches only when the saved mode differs from the current one, so restoring the same
        /// mode does nothing.
        /// </summary>
        private void VisualStateRestore(IVisualStateNetworkOverview state)
        {
            if (state != null)
            {
                //set  visibility of the in the param object aviable elements
                if (state.IsListViewActive != vm.IsListViewActive())
                {
                    if (state.IsListViewActive)
                    {
                        vm.ChangeToListView();
                    }
                    else
                    {
                        vm.ChangeToTopologieView();
                    }
                }
            }
        }

        /// <summary>
        /// Captures only whether the list view is active; returns null when there is no view model.
        /// </summary>
        private VisualStateNetworkOverview VisualStateSave()
        {
            VisualStateNetworkOverview state = null;

            if (vm != null)
            {
                state =
                    new VisualStateNetworkOverview();

                state.IsListViewActive = vm.IsListViewActive();
            }
            return state;
        }

        #endregion

        #region helpers
        /// <summary>
        /// Exposes the GUI dispatcher, which OnInitPage passes to the media center provider.
        /// </summary>
        public Dispatcher GetDispatcher()
        {
            return _guiDispatcher;
        }
        #endregion

        #region debug helper
        /// <summary>
        /// Calls to this method, including the evaluation of their arguments, are compiled out
        /// unless DEBUG_OUT is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(__DEBUG_SYMBOL + str);
        }

        [System.Diagnostics.Conditional("DEBUG_OUT")]
        private void Debugout(string str, params object[] args)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(__DEBUG_SYMBOL + 
                string.Format(str, args));
        }


        /// <summary>
        /// Compiled in only when EXCESSIVE_DEBUG_OUT is defined, which keeps the more verbose
        /// output separate from DEBUG_OUT.
        /// </summary>
        [System.Diagnostics.Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(__DEBUG_SYMBOL + str);
        }

        [System.Diagnostics.Conditional("EXCESSIVE_DEBUG_OUT")]
        private void DebugoutEx(string str, params object[] args)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(__DEBUG_SYMBOL +
                string.Format(str, args));
        }
        /// <summary>
        /// Prefix put in front of every line these debug helpers write.
        /// </summary>
        private string __DEBUG_SYMBOL = "NW_O_PAGE";
        #endregion
        #endregion
    }
}
#pragma warning restore 1591, 0168, 0108
