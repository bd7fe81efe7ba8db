/*
 * Drives a page that lists the active hosts known to the current best router, with a detail panel
 * for the selected host. Loading and activation read the main-state snapshot to set the router
 * name and the internet label and to rebuild the device list. Activation also subscribes to
 * main-state changes and has the router reacquire its host list. A rebuild keeps the previous
 * selection by MAC address or falls back to the first entry, and a selection fills the heading,
 * image and six value fields. A deep-link tag in the page parameter preselects the host with that
 * MAC. Leaving the page can first show an exit dialog.
 */
using System;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.Shared.View.Helper;
using DlgManagerNS;
using System.Web;
using System.Net.NetworkInformation;
using System.Net;
using System.Windows.Media;
using BELVOLIA.Shared.MView;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using Fendavel.MInfraIS2;
using System.Linq;
using ObmeRia.View.Interfaces;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using ObmeRia.Model;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices
{
    internal class VMLCard_MeinSpeedport_Devices : BELVOLIA.Shared.View.Helper.VMLOM2PageBase<VMLCard_MeinSpeedport_Devices, VMCard_MeinSpeedport_Devices>
    {
        #region Members

        /// <summary>
        /// Called directly rather than through bindings, by SetConnectionImage and
        /// GetInterfaceType.
        /// </summary>
        ObmeRia.View.ValueConverter.ConvertVMDHostEntryToImage VMDHostEntryToImageConverter = new ObmeRia.View.ValueConverter.ConvertVMDHostEntryToImage();
        ObmeRia.View.ValueConverter.ConvertVMDHostEntryToText VMDHostEntryToTextConverter = new ObmeRia.View.ValueConverter.ConvertVMDHostEntryToText();


        // null-Value could be comming from Query.
        ObmeRia.MView.VMDHostEntry[] _localComparerHelper = null;
        /// <summary>
        /// Router from the latest main-state snapshot; SetRouterName and the host list request on
        /// activation use it.
        /// </summary>
        ObmeRia.MView.VMDRouter _router = null;

        /// <summary>
        /// Set to true when the user confirms discarding in the exit dialog; nothing in this class
        /// resets it, and from then on wrap_BlockClosing and PreventKillAction do nothing.
        /// </summary>
        private bool ignore_unsaved_changes = false;

        // show only one OM_exit_overlay dialog at a time
        private volatile bool isshowBlockDlg = false;

        // kill _om2bMM.BlockClosing to avoid unwanted dlg dialogs,
        // some action should ignore _om2bMM.BlockClosing.IsClosingBlocked, example: dialog om-exit
        private volatile bool killblocking = false;

        #endregion Members

        #region Constructor

        public VMLCard_MeinSpeedport_Devices()
            : base( BELVOLIA.Shared.View.Helper.PageIDApp.Card_MeinSpeedport_Devices )
        {
        }

        #endregion Constructor

        #region OnXXX methods

        /// <summary>
        /// Registration with the window handling mirrors the page lifetime: it is added after base
        /// initialisation and removed in OnCleanupPage before base cleanup.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            // registiere um events empfangen
            _appxWindowHandling.RegisterQueryCancelTarget(this);

        }

        public override void OnCleanupPage()
        {
            // unbekannt ob entregistriert wird
            bool success = _appxWindowHandling.UnregisterQueryCancelTarget(this);

            base.OnCleanupPage();
        }

        #endregion

        #region OnLoad methods
        public override void OnLoaded()
        {
            // Runs on the GUI dispatcher because it sets list box selection and bound view model
            // values.
            this._doOnGuiDispatcher.Invoke(() =>
            {
                if (_param != null)
                {
                    // A deep-link tag that is not a string becomes null and is ignored; a string
                    // tag is matched against the list items as a MAC address.
                    string id = (_param as LORRAVEXAppParameter)._OM2b_PageSwitch_deeplinkTag as String;
                    if (id != null)
                    {
                        setSelectionForMAC(id);
                    }
                }

                ObmeRia.MView.VMDMain mainState = _om2bMM.MainState_Snap;
                if (mainState != null)
                {
                    _router = mainState.bestRtrVMD;
                    SetRouterName(_router);

                    // Any value other than true shows the Unavailable label.
                    if (mainState.INetAvailable == true)
                    {
                        vm.inetAvailableState.Value = LabelProvider.OM__Info_detailed__Active;
                    }
                    else
                    {
                        vm.inetAvailableState.Value = LabelProvider.OM__Info_detailed__Unavailable;
                    }

                    bool hasRouter = FindSaveActiveRouterOnBestRoute(LabelProvider.HomeScreen__Label_MySpeedport, mainState.bestRtrVMD);

                    _router = mainState.bestRtrVMD;
                    // Rebuilds the device list from the router's host entries; any exception
                    // during the rebuild is swallowed.
                    UpdateState(_router);
                }
            });
        }

        private void setSelectionForMAC(string mAC)
        {
            // If the list box wrapper exists but its ListBox is not created yet, selection waits
            // for the wrapper's Loaded event. Without a wrapper the deep link is dropped.
            if (vm._Speedport_DeviceListbox == null || vm._Speedport_DeviceListbox.ListBox == null)
            {
                if (vm._Speedport_DeviceListbox != null)
                    vm._Speedport_DeviceListbox.Loaded += _Speedport_DeviceListbox_Loaded;
                return;
            }

            if (vm._Speedport_DeviceListbox.ListBox.HasItems)
            {
                // An item matches only if its Tag is a string equal to the MAC, compared with
                // case-sensitive string equality. The first match wins.
                foreach (var item in vm._Speedport_DeviceListbox.ListBox.Items)
                {
                    var listItem = item as MViewType<OM2ListItemSettings>;

                    if (listItem == null)
                        continue;

                    if (listItem.Value.Tag is String == false)
                        continue;

                    if ((listItem.Value.Tag as String) != mAC)
                        continue;

                    vm._Speedport_DeviceListbox.ListBox.SelectedIndex = vm._Speedport_DeviceListbox.ListBox.Items.IndexOf(item);
                    break;
                }

                
                // If nothing matched, an item that was already selected still drives the detail
                // panel.
                if (((MViewType<OM2ListItemSettings>)vm._Speedport_DeviceListbox.ListBox.SelectedItem) != null)
                    switchToSelectedState(((MViewType<OM2ListItemSettings>)vm._Speedport_DeviceListbox.ListBox.SelectedItem).Value);
            }
        }

        void _Speedport_DeviceListbox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the handler run once per deferral before it retries the
            // selection.
            vm._Speedport_DeviceListbox.Loaded -= _Speedport_DeviceListbox_Loaded;

            if (_param != null)
            {
                string id = (_param as LORRAVEXAppParameter)._OM2b_PageSwitch_deeplinkTag as String;
                if (id != null)
                {
                   setSelectionForMAC(id);
                }
            }

        }

        /// <summary>
        /// The refresh happens before subscribing, so the list holds the current hosts before
        /// main-state changes arrive.
        /// </summary>
        public override bool OnSetActive()
        {
            ObmeRia.MView.VMDMain mainState = _om2bMM.MainState_Snap;
            if (mainState != null)
            {
                bool hasRouter = FindSaveActiveRouterOnBestRoute(LabelProvider.HomeScreen__Label_MySpeedport, mainState.bestRtrVMD);

                _router = mainState.bestRtrVMD;
                UpdateState(_router);
            }

            _om2bMM.GetMainStateMgmt().MainStateChanged += VMLPageOM2b_nospeedport_MainStateChanged;

            // initial
            if (_router != null)
            {
                // The ID is read before the dispatcher call and passed into the request that makes
                // the router acquire its host list again.
                string deviceID = _router.DeviceID;
                this._doOnGuiDispatcher.Invoke(() =>
                {
                    SetRouterName(_router);

                    _om2bMM.MisMain(mMain =>
                    {                       
                        mMain.ForceRouterAcquireHostList(deviceID);
                    });
                });
            }
            return base.OnSetActive();
        }

        #region Card Update methods

        /// <summary>
        /// Only the internet label is updated here. A null new state, or one whose INetAvailable is
        /// not true, shows Unavailable.
        /// </summary>
        void VMLPageOM2b_nospeedport_MainStateChanged(object sender, ObmeRia.MView.VMDMainStateEventArgs e)
        {
            this._doOnGuiDispatcher.Invoke(() =>
            {
                if (e._newState != null)
                {
                    if (!(e._newState.INetAvailable == true))
                    {
                        vm.inetAvailableState.Value = LabelProvider.OM__Info_detailed__Unavailable;
                    }
                    else
                    {
                        vm.inetAvailableState.Value = LabelProvider.OM__Info_detailed__Active;
                    }
                }
                else
                {
                    vm.inetAvailableState.Value = LabelProvider.OM__Info_detailed__Unavailable;
                }

            });
        }

        #endregion Card Update methods

        #region Block Closing
        /// <summary>
        /// Once discarding is confirmed this does nothing; otherwise it sets killblocking and
        /// passes tbFunClosing to BlockClosing.
        /// </summary>
        private void wrap_BlockClosing()
        {
            if (ignore_unsaved_changes)
            {
                return;
            }

            killblocking = true;
            BlockClosing(tbFunClosing);
        }

        /// <summary>
        /// The flag is cleared before FreeClosing, so PreventKillAction shows no dialog afterwards.
        /// </summary>
        private void wrap_FreeClosing()
        {
            killblocking = false;
            FreeClosing();
        }
        #endregion Block Closing

        #region PreventKillAction
        /// <summary>
        /// Returns true to keep the page. The result is false when unsaved changes are ignored or
        /// killblocking is off, and true while a dialog is already open. When the dialog confirms
        /// discarding, blocking is freed, changes are ignored from then on and the result is false.
        /// Any other dialog result gives true. The in-progress flag is reset in the finally block
        /// even if the dialog throws.
        /// </summary>
        private bool PreventKillAction()
        {
            #region Check for unsaved changes
            if (!ignore_unsaved_changes)
            {
                #region Kill blocking ?
                if (killblocking)
                {
                    #region Already in progress ?
                    if (!isshowBlockDlg)
                    {
                        #region Show Kill Blocking Dialog
                        // let us know that isShowBlockDlg get in progress
                        isshowBlockDlg = true;

                        try
                        {

                            DlgOM_om_exit_overlayResult result = DlgOM_om_exit_overlay.Show(this.SafeOwner());

                            if (result == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                            {
                                #region Clear blocking
                                wrap_FreeClosing();

                                // we decided to leave, unsaved changes are ignored from now on
                                ignore_unsaved_changes = true;
                                #endregion Clear blocking
                            }
                            else
                            {
                                #region not Leaving
                                return true;
                                #endregion
                            }
                        }
                        finally
                        {
                            // let us know that isShowBlockDlg get killed
                            isshowBlockDlg = false;
                        }
                        #endregion
                    }
                    else
                    {
                        // prevent page from switching, as long as BlockDlg is used
                        return true;
                    }
                    #endregion
                }
                #endregion
            }
            #endregion

            #region Prevent KillAction
            return false;
            #endregion
        }

        /// <summary>
        /// Shows the same exit dialog when isBlock is true and no dialog is open. A confirmed
        /// discard frees blocking and ignores changes from then on; any other result leaves
        /// blocking in place. Exceptions are logged, then rethrown after the flag is reset.
        /// </summary>
        private void tbFunClosing(bool isBlock)
        {
            #region Dialog to ensure unsaved changes
            if (isBlock)
            {
                #region Changes in progress ?
                if (!isshowBlockDlg)
                {
                    #region Change showing it
                    // let us know that isShowBlockDlg get in progress
                    isshowBlockDlg = true;

                    try
                    {
                        #region show_warning_on_exit_overlay
                        DlgOM_om_exit_overlayResult result = DlgOM_om_exit_overlay.Show(this.SafeOwner());

                        if (result == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
                        {
                            // clear blocking
                            wrap_FreeClosing();

                            // we decided to leave, unsaved changes are ignored from now on
                            ignore_unsaved_changes = true;
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        Fendavel.MSystemHlp.OutputHelper.WriteLine(
                            string.Format("OVERVIEW :: VMLOverview_home_om :: Exception :: {0}", ex.ToString()));
                        throw;
                    }

                    finally
                    {

                        // let us know that isShowBlockDlg get killed
                        isshowBlockDlg = false;
                    }
                    #endregion
                }
                #endregion
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Returns false, keeping the page, when PreventKillAction objects. Otherwise it
        /// unsubscribes from main-state changes and empties the device list before the base
        /// handling.
        /// </summary>
        public override bool OnKillActive()
        {
            if (PreventKillAction())
            {
                #region Not leaving the page yet
                return false;
                #endregion
            }

            #region stop updating
            _om2bMM.GetMainStateMgmt().MainStateChanged -= VMLPageOM2b_nospeedport_MainStateChanged;

            CelanUpList();
            vm.Speedport_DeviceList.Clear();
            #endregion stop updating

            return base.OnKillActive();
        }
        #endregion OnLoad methods

        #region helper to change content

        private void selectFirstEntry()
        {
            if (vm._Speedport_DeviceListbox == null || vm._Speedport_DeviceListbox.ListBox == null)
            {
                return;
            }

            if (vm._Speedport_DeviceListbox.ListBox.HasItems)
            {
                vm._Speedport_DeviceListbox.ListBox.SelectedIndex = 0;
                // The first item is always a host, because separator items are added only before
                // the second and later hosts.
                switchToSelectedState(((MViewType<OM2ListItemSettings>)vm._Speedport_DeviceListbox.ListBox.SelectedItem).Value);
            }
        }


        internal void switchToSelectedState(OM2ListItemSettings selectedItem)
        {
            // Items without a host entry, such as the separators between hosts, leave the detail
            // panel unchanged.
            if (selectedItem.FilledFromVMDHostEntry == null)
            {
                return;
            }

            vm.DeviceDescriptionVisibility.Value = Visibility.Visible;

            SetConnectionImage(selectedItem.FilledFromVMDHostEntry);
            SetDeviceDescriptionTableContent(selectedItem.FilledFromVMDHostEntry);
        }


        internal void SetDeviceDescriptionTableContent(VMDHostEntry HostEntry)
        {
            vm.headingText.Value = HostEntry.HostName;

            vm.valueEntry_01.Value = GetInterfaceType(HostEntry);
            // The status comes from the host's Active flag.
            vm.valueEntry_02.Value = (HostEntry.Active) ? LabelProvider.OM__Info_detailed__Active : LabelProvider.OM__Info_detailed__Unavailable;
            vm.valueEntry_03.Value = HostEntry.IPAddress;
            vm.valueEntry_04.Value = GetAddressAssignation(HostEntry);
            vm.valueEntry_05.Value = GetLeasTime(HostEntry);
            vm.valueEntry_06.Value = HostEntry.MACAddress;

        }       

        #endregion helper to change content

        internal void CelanUpList()
        {
        }

        /// <summary>
        /// Any exception is discarded, so a failing refresh leaves the list in whatever state the
        /// rebuild reached.
        /// </summary>
        public void UpdateState(ObmeRia.MView.VMDRouter rtr)
        {
            try
            {
                FillListFromHostEntry(rtr);
            }
            catch (Exception)
            {
            }
        }

        private void FillListFromHostEntry(ObmeRia.MView.VMDRouter rtr)
        {
            if (vm == null)
            {
                return;
            }

            if (rtr == null)
            {
                return;
            }

            // Keeps a copy of the router's host array, built by cloning each entry, from the
            // latest call.
            if (_localComparerHelper == null)
            {
                _localComparerHelper = CloneHelpers.CloneArray(rtr.HostEntryList, entry => entry.Clone());
            }
            else
            {
                bool isEqual = EqualityHelpers.AreEqual(rtr.HostEntryList, _localComparerHelper, new VMDViewRelevantComparer<VMDHostEntry>());
                _localComparerHelper = CloneHelpers.CloneArray(rtr.HostEntryList, entry => entry.Clone());
            }

            int count = 0;

            // A null or empty host array leaves the existing list and selection untouched.
            if (rtr.HostEntryList != null && rtr.HostEntryList.Length > 0)
            {
                  

                OM2ListItemSettings currentSelection = null;
                if (
                    (vm._Speedport_DeviceListbox != null) &&
                    (vm._Speedport_DeviceListbox.ListBox != null) &&
                    ((MViewType<OM2ListItemSettings>)vm._Speedport_DeviceListbox.ListBox.SelectedItem) != null
                    )
                {
                    // The selection is read before the list is cleared, so it can be found again
                    // after the rebuild.
                    currentSelection = ((MViewType<OM2ListItemSettings>)vm._Speedport_DeviceListbox.ListBox.SelectedItem).Value;
                }

                // The fill counts as initial when the list was empty before this rebuild.
                bool isInitialFill = vm.Speedport_DeviceList.Count >= 1 ? false : true;

                vm.Speedport_DeviceList.Clear();
                foreach (var device in rtr.HostEntryList)
                {
                    // Inactive hosts are skipped entirely, so count tracks only the hosts added.
                    if (device.Active == false)
                    {
                        continue;
                    }
                    // A separator item goes before every host except the first. For example, three
                    // active hosts give host, separator, host, separator, host: five items.
                    if (count > 0)
                    {
                        vm.Speedport_DeviceList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings()));
                    }


                    vm.Speedport_DeviceList.Add(new MViewType<OM2ListItemSettings>(new OM2ListItemSettings(device)));

                    ++count;
                }

                restoreSelection(currentSelection);

                // A selection that was restored is kept. An initial fill, or a refresh with
                // nothing selected, also falls back to the first entry.
                if (isInitialFill || currentSelection == null)
                {
                    // Selecting the first entry also fills the detail panel from it.
                    selectFirstEntry();
                }
            }
        }

        /// <summary>
        /// Reselects the item whose host has the same MAC address as the previous selection and
        /// fills the details from it. A null selection, or one without a host entry, does nothing.
        /// </summary>
        private void restoreSelection(OM2ListItemSettings selectedItem)
        {
            //guard against null
            if (selectedItem == null)
            {
                return;
            }

            //guard against reloading unrelevant content
            if (selectedItem.FilledFromVMDHostEntry == null)
            {
                return;
            }

            // No item carries the same MAC address when the previously selected host is
            // inactive now or gone. The first entry is then selected instead.
            MViewType<OM2ListItemSettings> newItem = ((CustomObservableCollection<MViewType<OM2ListItemSettings>>)vm._Speedport_DeviceListbox.ListBox.ItemsSource).FirstOrDefault(item =>
            {
                if (item.Value.FilledFromVMDHostEntry == null)
                {
                    return false;
                }
                else if (item.Value.FilledFromVMDHostEntry.MACAddress == selectedItem.FilledFromVMDHostEntry.MACAddress)
                {
                    return true;                    
                }

                return false;
            });

            if (newItem == null)
            {
                selectFirstEntry();
                return;
            }

            // The index within ItemsSource is the list box index, since the list box shows exactly
            // that collection.
            int index = ((CustomObservableCollection<MViewType<OM2ListItemSettings>>)vm._Speedport_DeviceListbox.ListBox.ItemsSource).IndexOf(newItem);
            vm._Speedport_DeviceListbox.ListBox.SelectedIndex = index;
            // Details come from the freshly found item, so they show the current host state.
            switchToSelectedState(newItem.Value);
        }

        #region HostEntry formatting

        internal string GetAddressAssignation(VMDHostEntry HostEntry)
        {
            string assignment = LabelProvider.OM__Info_detailed__Unknown_Assignment;

            // Sources other than STATIC and DHCP keep the unknown-assignment label.
            if (HostEntry.AddressSource == HostsAddressSource.STATIC)
            {
                assignment = LabelProvider.OM__Info_detailed__Static;
            }

            if (HostsAddressSource.DHCP == HostEntry.AddressSource)
            {
                assignment = LabelProvider.OM__Info_detailed__DHCP;
            }

            return assignment;
        }


        internal string GetInterfaceType(VMDHostEntry HostEntry)
        {
            return (string)VMDHostEntryToTextConverter.Convert(HostEntry, null, null, null);
        }

        internal string GetLeasTime(VMDHostEntry HostEntry)
        {
            // The remaining lease is in seconds. From one day on, only days and hours are shown,
            // with the apostrophes printed literally: 93784 s (1 d 2 h 3 min) gives "1 Tag
            // 02'Std.'". Below one day, 7260 s gives "02:01".
            TimeSpan lease = TimeSpan.FromSeconds(HostEntry.LeaseTimeRemaining);

            string strLease;

            if (lease.Days > 0)
            {
                strLease = string.Format("{0}{1}{2}{3}", lease.ToString(@"%d"), " Tag", lease.ToString(@"\ hh"), "'Std.'");
            }
            else
            {
                strLease = lease.ToString(@"hh\:mm") ?? "";
            }

            return strLease;
        }
        #endregion HostEntry formatting

        #region ImageConversion

        internal void SetConnectionImage(VMDHostEntry HostEntry)
        {
            // The converter's result is cast to ImageSource for the heading image.
            vm.headingImageSrc.Value = (ImageSource)VMDHostEntryToImageConverter.Convert(HostEntry, null, null, null);
        }
        #endregion ImageConversion

        #region Helper
        private void SetRouterName(VMDRouter router)
        {
            // Only a TR-64 router shows its model name; a null router or any other router shows a
            // fixed label.
            if (router != null && router.IsTR64Router)
                vm.routerName2.Value = router.ModelName;
            else
                vm.routerName2.Value = LabelProvider.HomeScreen_Router_ConnectionState__Id_1;
        }

        /// <summary>
        /// Stores gatewayRouter in _router and returns whether it is non-null; the label argument
        /// is not read.
        /// </summary>
        private bool FindSaveActiveRouterOnBestRoute(string label, VMDRouter gatewayRouter)
        {
            bool foundBestRouter = false;

            _router = gatewayRouter;

            if (_router != null)
            {
                foundBestRouter = true;
            }

            return foundBestRouter;
        }
        #endregion

    }

}
