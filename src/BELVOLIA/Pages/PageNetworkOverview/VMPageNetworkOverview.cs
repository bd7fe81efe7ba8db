/*
 * Backs a page that shows discovered network devices either as a grouped list or as a grouped
 * topology view, with one command to switch between them. Routed command bindings and a set of
 * context menu entries pass user actions to the page logic reached through vml, mostly acting on
 * the device held in SelectedNetworkDevice. Each selection change or view switch recomputes which
 * menu entries and command links are shown. Two threading timers drive background work: a one-shot
 * timer that ends the refresh button animation, and a periodic timer that marshals list updates
 * onto the dispatcher. In topology view, UpdateNetworkDevicesGroupPositions marks each group's
 * default gateway and then sets the first, last and separator flags used for layout.
 */
using ObmeRia.MView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using BELVOLIA.OM2bPages.Card_NetworkOverview;
using System.Windows.Data;
using ObmeRia.View.Helper;
using System.Threading;

namespace BELVOLIA.Pages.PageNetworkOverview
{
    /// <summary>
    /// Holds the state for both views at once; _IsListViewActive and the two visibility values
    /// decide which one is in use.
    /// </summary>
    public class VMPageNetworkOverview : VMPageBase
    {
        /// <summary>
        /// Context menu entries built once in the constructor;
        /// CheckSetOpenNetworkDeviceCmdLinkVisibility rewrites their Visibility values on every
        /// selection or view change.
        /// </summary>
        private CustomCommandTarget _cctListChangeSelectedNWDDescription = null;
        private CustomCommandTarget _cctListOpenSelectedNWD = null;
        private CustomCommandTarget _cctListOpenSelectedNWDHttp = null;
        private CustomCommandTarget _cctListOpenSelectedNWDMedia = null;
        private CustomCommandTarget _cctListUpdateFirmwareSelectedNWD = null;
        /// <summary>
        /// One-shot timer created by each refresh click; the reference is kept so StopAnimations
        /// can dispose it.
        /// </summary>
        private Timer _timerRefreshList = null;

        /// <summary>
        /// Receives the current selection each time the view is toggled.
        /// </summary>
        private ObmeRia.MView.DatabindingHelper.MViewType<VMDNetworkDevice> _selectionBackup = null;
        /// <summary>
        /// Starts true to match the constructor's defaults (overview visible, topology hidden); it
        /// gates menu visibility and the topology group layout pass.
        /// </summary>
        private bool _IsListViewActive = true;
        /// <summary>
        /// The link caption offers the other view: this text is shown while the list is active, and
        /// _symbolView2listBtnText while the topology is active.
        /// </summary>
        private string _listView2SymbolBtnText = "Topologieansicht";
        private string _symbolView2listBtnText = "Listenansicht";
        private ObservableCollection<CustomCommandTarget> _customCommandTargetsList = null;
        /// <summary>
        /// Periodic timer owned by StartTopoRefreshTimer and StopTopoRefreshTimer.
        /// </summary>
        private Timer _completeRefreshTimer = null;
        /// <summary>
        /// Period in milliseconds of the complete refresh timer, so a tick every 4 s.
        /// </summary>
        private const int refreshTimerInterval = 4000;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick after start always takes the
        /// list-clearing update path.
        /// </summary>
        private DateTime _lastRefreshWithListClearFromTimer;
        /// <summary>
        /// How long the refresh button stays animated after a click: 10000 ms, so 10 s.
        /// </summary>
        private int _refreshTimeMs = 10000;

        /// <summary>
        /// The collections are created before SetGroupingAndFilter and SetGroupingAndFilterTopo
        /// run, because both read the collections' View.
        /// </summary>
        public VMPageNetworkOverview()
        {
            // Initial state is the list view, in step with _IsListViewActive = true.
            ListTopologieVisibility = new MViewType<Visibility>(Visibility.Hidden);
            ListOverviewVisibility = new MViewType<Visibility>(Visibility.Visible);
            ListChooserSelectedItem = new MViewType<string>(null);
            // Command links start collapsed; they appear only after a selection passes
            // CheckSetOpenNetworkDeviceCmdLinkVisibility.
            IsEnabledOpenNetworkDeviceCmdLink = new MViewType<bool>(false);
            OpenNetworkDeviceCmdLinkVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ChangeDescriptionCmdLinkVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            NetworkDevices = new ObmeRia.MView.CustomObservableCollection<ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDNetworkDevice>>();
            NetworkDevicesTopo = new ObmeRia.MView.CustomObservableCollection<ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.MView.VMDNetworkDevice>>();
            TextLinkCMDChangeViewList = new MViewType<string>(_listView2SymbolBtnText);
            BtnRefreshListIsAnimated = new MViewType<bool>(false);

            SetGroupingAndFilter();
            SetGroupingAndFilterTopo();
            // The selection wraps the wrapped device, so a usable selection needs all three levels
            // non-null; every handler below checks each level.
            SelectedNetworkDevice = new MViewType<ObmeRia.MView.DatabindingHelper.MViewType<VMDNetworkDevice>>(null);
            SelectedNetworkDevice.PropertyChanged += new PropertyChangedEventHandler(SelectedNetworkDevice_PropertyChanged);

            // Each routed command gets its own CommandBinding exposed as a property, so the view
            // can add the bindings and reach the Executed handlers.
            this.BindingCMDClickedNetworkDeviceRouterTopo = new CommandBinding(CMDClickedNetworkDeviceRouterTopo);
            this.BindingCMDClickedNetworkDeviceRouterTopo.Executed += new ExecutedRoutedEventHandler(this.BindingCMDClickedNetworkDeviceRouterTopo_Executed);

            this.BindingCMDChangeViewList = new CommandBinding(CMDChangeViewList);
            this.BindingCMDChangeViewList.Executed += new ExecutedRoutedEventHandler(this.BindingCMDChangeViewList_Executed);

            this.BindingCMDClickedOnInternetSymbolTopo = new CommandBinding(CMDClickedOnInternetSymbolTopo);
            this.BindingCMDClickedOnInternetSymbolTopo.Executed += new ExecutedRoutedEventHandler(this.BindingCMDClickedOnInternetSymbolTopo_Executed);

            this.BindingCMDClickedNetworkDeviceTopo = new CommandBinding(CMDClickedNetworkDeviceTopo);
            this.BindingCMDClickedNetworkDeviceTopo.Executed += new ExecutedRoutedEventHandler(this.BindingCMDClickedNetworkDeviceTopo_Executed);

            this.BindingCMDClickedOnMediacenterTopo = new CommandBinding(CMDClickedOnMediacenterTopo);
            this.BindingCMDClickedOnMediacenterTopo.Executed += new ExecutedRoutedEventHandler(this.BindingCMDClickedOnMediacenterTopo_Executed);

            this.BindingCMDBtnRefreshList = new CommandBinding(CMDBtnRefreshList);
            this.BindingCMDBtnRefreshList.Executed += new ExecutedRoutedEventHandler(this.BindingCMDBtnRefreshList_Executed);

            _customCommandTargetsList = new ObservableCollection<CustomCommandTarget>();
            // Menu entries take a caption and an image; their handlers read SelectedNetworkDevice
            // rather than a parameter.
            _cctListOpenSelectedNWD = new CustomCommandTarget("Öffnen", ImageLoaderExt.GetImageFromEnum(ImagesEnum.OnlinemanagerOnlineman), null);
            _cctListOpenSelectedNWD.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWD_Executed);

            _cctListOpenSelectedNWDHttp = new CustomCommandTarget("Webkonfigurationsseite am Gerät öffnen", ImageLoaderExt.GetImageFromEnum(ImagesEnum.LANGeräte), null);
            _cctListOpenSelectedNWDHttp.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWDHttp_Executed);

            _cctListChangeSelectedNWDDescription = new CustomCommandTarget("Gerätenamen ändern", ImageLoaderExt.GetImageFromEnum(ImagesEnum.Ok), null);
            _cctListChangeSelectedNWDDescription.Executed += new CustomMenuItemEventHandler(_cctListChangeSelectedNWDDescription_Executed);

            _cctListOpenSelectedNWDMedia = new CustomCommandTarget("Medienserver im Browser öffnen", ImageLoaderExt.GetImageFromEnum(ImagesEnum.MediaCentren), null);
            _cctListOpenSelectedNWDMedia.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWDMedia_Executed);

            _cctListUpdateFirmwareSelectedNWD = new CustomCommandTarget("Firmware-Update durchführen", ImageLoaderExt.GetImageFromEnum(ImagesEnum.System2Type1), null);
            _cctListUpdateFirmwareSelectedNWD.Executed += new CustomMenuItemEventHandler(_cctListUpdateFirmwareSelectedNWD_Executed);

            // Insertion order is the menu order: open, media server, web configuration, rename,
            // firmware update.
            _customCommandTargetsList.Add(_cctListOpenSelectedNWD);
            _customCommandTargetsList.Add(_cctListOpenSelectedNWDMedia);
            _customCommandTargetsList.Add(_cctListOpenSelectedNWDHttp);
            _customCommandTargetsList.Add(_cctListChangeSelectedNWDDescription);
            _customCommandTargetsList.Add(_cctListUpdateFirmwareSelectedNWD);

            // Two sample devices, one highlighted, so a designer shows filled rows.
            if (HelperDesignTime.IsInDesignTime)
            {
                NetworkDevices.Add(new MViewType<VMDNetworkDevice>(new VMDNetworkDevice()));
                NetworkDevices.Add(new MViewType<VMDNetworkDevice>(new VMDNetworkDevice() {IsHighlighted = true }));
            }
        }

        #region Commands
        /// <summary>
        /// Static routed commands shared by every instance; the view raises them and the bindings
        /// in the constructor handle them.
        /// </summary>
        public static readonly RoutedCommand CMDClickedNetworkDeviceRouterTopo = new RoutedCommand(
                    "CMDClickedNetworkDeviceRouterTopo", typeof(VMPageNetworkOverview));

        public static readonly RoutedCommand CMDChangeViewList = new RoutedCommand(
                    "CMDChangeViewList", typeof(VMPageNetworkOverview));

        public static readonly RoutedCommand CMDClickedOnInternetSymbolTopo = new RoutedCommand(
            "CMDClickedOnInternetSymbolTopo", typeof(VMPageNetworkOverview));

        public static readonly RoutedCommand CMDClickedNetworkDeviceTopo = new RoutedCommand(
            "CMDClickedOnNetworkDeviceTop", typeof(VMPageNetworkOverview));

        public static readonly RoutedCommand CMDClickedOnMediacenterTopo = new RoutedCommand(
            "CMDClickedOnMediacenter", typeof(VMPageNetworkOverview));

        public static readonly RoutedCommand CMDBtnRefreshList = new RoutedCommand(
            "CMDBtnRefreshList", typeof(VMPageNetworkOverview));

        #endregion // Commands

        /// <summary>
        /// Fetched through GetVML on each access instead of being cached; nearly every action in
        /// this class is delegated to it.
        /// </summary>
        public VMLCard_Network_Overview vml
        {
            get
            {
                return GetVML<VMLCard_Network_Overview>();
            }
        }

        public CommandBinding BindingCMDClickedNetworkDeviceRouterTopo { get; private set; }

        /// <summary>
        /// Acts only when the parameter is a VMDNetworkDevice itself; any other parameter type is
        /// ignored.
        /// </summary>
        void BindingCMDClickedNetworkDeviceRouterTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e == null || e.Parameter == null)
                return;

            VMDNetworkDevice paraViewModel = e.Parameter as VMDNetworkDevice;
            if (paraViewModel != null)
            {
                this.vml.OnCMDOpenRouter(paraViewModel);
            }
        }

        /// <summary>
        /// Sets the update flag on the page logic directly; the rename and media handlers call this
        /// after their action.
        /// </summary>
        private void ReenableListUpdates()
        {
            this.vml._allowUpdates = true;
        }

        public CommandBinding BindingCMDChangeViewList { get; private set; }
        /// <summary>
        /// The direction comes from ListTopologieVisibility, which both ChangeTo methods keep in
        /// step with _IsListViewActive.
        /// </summary>
        void BindingCMDChangeViewList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            _selectionBackup = SelectedNetworkDevice.Value;
            if (ListTopologieVisibility.Value == Visibility.Visible)
            {
                ChangeToListView();
                return;
            }
            ChangeToTopologieView();
        }

        /// <summary>
        /// Visibility, caption and flag are set before UpdateList and the menu recompute, because
        /// CheckSetOpenNetworkDeviceCmdLinkVisibility reads _IsListViewActive.
        /// </summary>
        public void ChangeToListView()
        {
            ListTopologieVisibility.Value = Visibility.Hidden;
            ListOverviewVisibility.Value = Visibility.Visible;
            TextLinkCMDChangeViewList.Value = _listView2SymbolBtnText;
            _IsListViewActive = true;
            this.vml.UpdateList(false);

            CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        /// <summary>
        /// Once _IsListViewActive is false, the final call collapses every menu entry and command
        /// link, whatever is selected.
        /// </summary>
        public void ChangeToTopologieView()
        {
            ListTopologieVisibility.Value = Visibility.Visible;
            ListOverviewVisibility.Value = Visibility.Hidden;
            TextLinkCMDChangeViewList.Value = _symbolView2listBtnText;
            _IsListViewActive = false;
            this.vml.UpdateList(false);

            CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        public bool IsListViewActive()
        {
            return _IsListViewActive;
        }

        public CommandBinding BindingCMDClickedOnInternetSymbolTopo { get; private set; }
        void BindingCMDClickedOnInternetSymbolTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool result = this.vml.OnCMDClickedOnInternetSymbolTopo();
        }

        public CommandBinding BindingCMDClickedNetworkDeviceTopo { get; private set; }
        /// <summary>
        /// A click on a device symbol in the topology goes through the same open logic as a double
        /// click.
        /// </summary>
        void BindingCMDClickedNetworkDeviceTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e == null || e.Parameter == null)
                return;

            VMDNetworkDevice paraViewModel = e.Parameter as VMDNetworkDevice;
            if (paraViewModel != null)
            {
                OpenClickedElement(paraViewModel);
            }
        }

        public CommandBinding BindingCMDClickedOnMediacenterTopo { get; private set; }
        void BindingCMDClickedOnMediacenterTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.OnCMDOpenMedienCenter();
        }

        public CommandBinding BindingCMDBtnRefreshList { get; private set; }
        /// <summary>
        /// Starts a scan, turns the animation on and schedules one reset after _refreshTimeMs; a
        /// period of -1 stops the timer from repeating. The reset runs on a thread pool thread, not
        /// the dispatcher.
        /// </summary>
        void BindingCMDBtnRefreshList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.vml.TriggerServiceScan(false);
            BtnRefreshListIsAnimated.Value = true;
            this._timerRefreshList = new Timer(delegate(object o) { BtnRefreshListIsAnimated.Value = false; }, null, _refreshTimeMs, -1);
        }

        /// <summary>
        /// After the rename call, list updates are switched back on through ReenableListUpdates.
        /// </summary>
        void _cctListChangeSelectedNWDDescription_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                VMDNetworkDevice targetViewModel = SelectedNetworkDevice.Value.Value;
                this.vml.OnCMDChangeDescription(targetViewModel);
                this.ReenableListUpdates();
            }
        }

        void _cctListOpenSelectedNWDHttp_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                this.vml.OnCMDOpenHTTP(SelectedNetworkDevice.Value.Value);
            }
        }

        /// <summary>
        /// A media center device opens through the media center path; any other device goes to
        /// OnCMDOpen.
        /// </summary>
        void _cctListOpenSelectedNWD_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                if (SelectedNetworkDevice.Value.Value.IsMedienCenterDevice)
                {
                    this.vml.OnCMDOpenMedienCenter();
                    return;
                }

                this.vml.OnCMDOpen(SelectedNetworkDevice.Value.Value);
            }
        }

        /// <summary>
        /// Same guard as the other entries; list updates are switched back on after the media call.
        /// </summary>
        void _cctListOpenSelectedNWDMedia_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                VMDNetworkDevice targetViewModel = SelectedNetworkDevice.Value.Value;
                this.vml.OnCMDOpenMedia(targetViewModel);
                this.ReenableListUpdates();
            }
        }

        /// <summary>
        /// The repeater check comes first and anything else goes to the HomePlug update. The entry
        /// is made visible only when one of these two checks passes, so the fallback stands for the
        /// HomePlug case.
        /// </summary>
        private void _cctListUpdateFirmwareSelectedNWD_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                VMDNetworkDevice targetViewModel = SelectedNetworkDevice.Value.Value;

                if (this.vml.IsSpW100RepeaterUpdateable(targetViewModel))
                {
                    this.vml.UpdateSpW100RepeaterFirmware(targetViewModel);
                    return;
                }

                this.vml.UpdateHomePlugFirmware(targetViewModel);
                return;
            }
        }

        #region Databindung
        #region DataGrid
        // selected list chooser item
        public MViewType<string> ListChooserSelectedItem { get; set; }

        /// <summary>
        /// Exactly one of these two is Visible at a time; the ChangeTo methods always set them as a
        /// pair.
        /// </summary>
        public MViewType<Visibility> ListTopologieVisibility { get; set; }
        public MViewType<Visibility> ListOverviewVisibility { get; set; }

        // selected NetworkDevice
        public MViewType<MViewType<VMDNetworkDevice>> SelectedNetworkDevice { get; set; }


        // NetworkDevice on LAN observable collection
        public CustomObservableCollection<MViewType<VMDNetworkDevice>> NetworkDevices { get; set; }
        /// <summary>
        /// Topology copy of the devices, grouped by GroupSortHelperPrimaryProperty and sorted by
        /// SorterTypeAndName; the layout flags below are computed on this view.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDNetworkDevice>> NetworkDevicesTopo { get; set; }

        public MViewType<bool> IsEnabledOpenNetworkDeviceCmdLink { get; set; }

        /// <summary>
        /// Mirrors the visibility of the Open menu entry for the command link.
        /// </summary>
        public MViewType<Visibility> OpenNetworkDeviceCmdLinkVisibility { get; set; }
        public MViewType<string> TextLinkCMDChangeViewList { get; set; }

        /// <summary>
        /// Mirrors the visibility of the rename menu entry for the command link.
        /// </summary>
        public MViewType<Visibility> ChangeDescriptionCmdLinkVisibility { get; set; }

        /// <summary>
        /// Set true by a refresh click and false by the one-shot timer or by StopAnimations.
        /// </summary>
        public MViewType<bool> BtnRefreshListIsAnimated { get; set; }
        #endregion

        public ObservableCollection<CustomCommandTarget> CustomCommandTargetsList
        {
            get { return _customCommandTargetsList; }
        }

        /// <summary>
        /// Runs only in topology view. It refreshes the view, marks default gateways, then walks
        /// each group to set IsFirstElementInGroup, HasNetwInfrastructureDeviceSeperator and
        /// IsLastElementInGroup.
        /// </summary>
        public void UpdateNetworkDevicesGroupPositions()
        {
            Debug("UpdateNetworkDevicesGroupPositions");
            if (_IsListViewActive)
                return;


            // The refresh comes first so the groups and their order match current data before the
            // flags are derived from positions.
            NetworkDevicesTopo.View.Refresh();

            // Sets IsDefaultGW, which the first and last element adjustments below read.
            DoDefaultGatewayStuff();

            Debug("In UpdateNetworkDevicesGroupPositions");

            ListCollectionView ndCv = NetworkDevicesTopo.View;
            if (ndCv.Groups == null)
                return;
            foreach (CollectionViewGroup cVG in ndCv.Groups)
            {
                Debug("UpdateNetworkDevicesGroupPositions    Gruppe " + cVG.Name);
                MViewType<VMDNetworkDevice> lastInTop = null;
                MViewType<VMDNetworkDevice> firstInTop = null;
                if (cVG.Items != null)
                {
                    bool appendPossibility = true;
                    bool firstElementsAppendable = true;
                    // Items with a null Value are skipped and take no part in the first, last or
                    // separator logic.
                    foreach (MViewType<VMDNetworkDevice> el in cVG.Items)
                    {
                        if (el.Value == null)
                            continue;
                        // Position comes from IndexOf, so only the item at index 0 is marked
                        // first; every later item has the flag cleared.
                        if (cVG.Items.IndexOf(el) == 0)
                        {
                            if (!el.Value.IsFirstElementInGroup)
                                el.Value.IsFirstElementInGroup = true;
                            firstInTop = el;
                        }
                        else
                        {
                            if (el.Value.IsFirstElementInGroup)
                                el.Value.IsFirstElementInGroup = false;
                        }

                        // Stays true only when every non-null item in the group is an
                        // infrastructure device.
                        if (!el.Value.IsNetworkInfrastructureDevice)
                            firstElementsAppendable = false;

                        // Only the index-0 item can be flagged first at this point, so at most
                        // that item gets a separator, and only when it is an infrastructure
                        // device.
                        if (el.Value.IsFirstElementInGroup && el.Value.IsNetworkInfrastructureDevice && appendPossibility)
                        {
                            appendPossibility = false;
                            el.Value.HasNetwInfrastructureDeviceSeperator = true;
                        }
                        else
                        {
                            el.Value.HasNetwInfrastructureDeviceSeperator = false;
                        }

                        // The last flag is cleared on every item and then set again on a single
                        // item after the loop.
                        el.Value.IsLastElementInGroup = false;
                        lastInTop = el;
                    }
                    // When the whole group is infrastructure, no separator is kept: [switch,
                    // switch] loses the first item's separator, while [switch, PC] keeps it.
                    if (firstElementsAppendable)
                    {
                        foreach (MViewType<VMDNetworkDevice> el in cVG.Items)
                        {
                            if (el.Value == null)
                                continue;
                            el.Value.HasNetwInfrastructureDeviceSeperator = false;
                        }
                    }
                    if (firstInTop != null)
                    {
                        // A default gateway in front hands the first flag to the next item:
                        // [gateway, PC1, PC2] makes PC1 first.
                        if (firstInTop.Value.IsDefaultGW && cVG.Items.Count > 1)
                        {
                            (cVG.Items[1] as MViewType<VMDNetworkDevice>).Value.IsFirstElementInGroup = true;
                            firstInTop.Value.IsFirstElementInGroup = false;
                        }
                    }
                    if (lastInTop != null && lastInTop.Value != null)
                    {
                        // A default gateway at the end hands the last flag to the item before it:
                        // [PC1, PC2, gateway] makes PC2 last. A group holding only the gateway
                        // gets no last item.
                        if (lastInTop.Value.IsDefaultGW)
                        {
                            if (cVG.Items.IndexOf(lastInTop) > 0)
                            {
                                int indexOfElementBeforeGw = cVG.Items.IndexOf(lastInTop) - 1;
                                MViewType<VMDNetworkDevice> elementBeforeGw = cVG.Items[indexOfElementBeforeGw] as MViewType<VMDNetworkDevice>;
                                // Skips to the next group when the item before the gateway is not
                                // the expected wrapper type.
                                if (elementBeforeGw == null)
                                    continue;
                                elementBeforeGw.Value.IsLastElementInGroup = true;
                            }
                            continue;
                        }
                        // When the gateway is not last, the last non-null item visited gets the
                        // flag.
                        lastInTop.Value.IsLastElementInGroup = true;
                    }
                }
            }
        }

        /// <summary>
        /// This method to the setGroupingAndFilter of List
        /// </summary>
        public void SetGroupingAndFilter()
        {
            // DeferRefresh batches the change so the view regroups once when the using block ends.
            ListCollectionView cv = NetworkDevices.View;
            using (cv.DeferRefresh())
            {
                cv.GroupDescriptions.Add(new PropertyGroupDescription("GroupSortHelperProperty")); // no Workaround !
            }
        }

        /// <summary>
        /// This method to the setGroupingAndFilter of List
        /// </summary>
        public void SetGroupingAndFilterTopo()
        {
            // Existing group and sort descriptions are cleared first so repeated calls do not
            // stack; the CustomSort comparer then orders the items.
            ListCollectionView cv = NetworkDevicesTopo.View;
            using (cv.DeferRefresh())
            {
                cv.GroupDescriptions.Clear();
                cv.GroupDescriptions.Add(new PropertyGroupDescription("GroupSortHelperPrimaryProperty")); // no Workaround !
                cv.SortDescriptions.Clear();
                SorterTypeAndName customComp = new SorterTypeAndName();
                cv.CustomSort = customComp;
            }
        }

        /// <summary>
        /// When a filter is active and the newly selected device is filtered out, the selection is
        /// cleared; the menu visibility is recomputed in both cases.
        /// </summary>
        void SelectedNetworkDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //while select elements in list to open then networkdevice is invisible via filter then unselect networkdevice in list.
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null && NetworkDevices.View.Filter != null && FilterIVMDFilterVisibilityCallback(SelectedNetworkDevice.Value) == false)
            {
                SelectedNetworkDevice.Value = null;
            }
            this.CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        /// <summary>
        /// All five visibilities start collapsed and become visible only for a complete selection
        /// while the list view is active.
        /// </summary>
        void CheckSetOpenNetworkDeviceCmdLinkVisibility()
        {
            Visibility nWDOpenSupported = Visibility.Collapsed;
            Visibility httpNWDOpenSupported = Visibility.Collapsed;
            Visibility niceNameSetirteableForNWD = Visibility.Collapsed;
            Visibility upnpLinkOpenable = Visibility.Collapsed;
            Visibility hopUpdateable = Visibility.Collapsed;

            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null && _IsListViewActive)
            {
                // A media center device offers only Open; every other device offers rename, plus
                // each action whose page logic check passes.
                if (SelectedNetworkDevice.Value.Value.IsMedienCenterDevice)
                {
                    nWDOpenSupported = Visibility.Visible;
                }
                else
                {
                    niceNameSetirteableForNWD = Visibility.Visible;
                    if (this.vml.IsNetbiosOpenable(SelectedNetworkDevice.Value.Value))
                        nWDOpenSupported = Visibility.Visible;

                    if (this.vml.IsHTTPOpenable(SelectedNetworkDevice.Value.Value))
                        httpNWDOpenSupported = Visibility.Visible;

                    if (this.vml.IsUPnPOpenable(SelectedNetworkDevice.Value.Value))
                        upnpLinkOpenable = Visibility.Visible;

                    // Both firmware checks feed the same value, so the update entry shows when
                    // either the HomePlug or the repeater check passes.
                    if (this.vml.IsHomeplugUpdateable(SelectedNetworkDevice.Value.Value))
                        hopUpdateable = Visibility.Visible;

                    if (this.vml.IsSpW100RepeaterUpdateable(SelectedNetworkDevice.Value.Value))
                        hopUpdateable = Visibility.Visible;
                }
            }
            // Each result goes both to its menu entry and, for open and rename, to the matching
            // command link.
            _cctListOpenSelectedNWD.Visibility.Value = nWDOpenSupported;
            _cctListChangeSelectedNWDDescription.Visibility.Value = niceNameSetirteableForNWD;

            OpenNetworkDeviceCmdLinkVisibility.Value = nWDOpenSupported;
            ChangeDescriptionCmdLinkVisibility.Value = niceNameSetirteableForNWD;
            _cctListOpenSelectedNWDHttp.Visibility.Value = httpNWDOpenSupported;
            _cctListOpenSelectedNWDMedia.Visibility.Value = upnpLinkOpenable;
            _cctListUpdateFirmwareSelectedNWD.Visibility.Value = hopUpdateable;
        }

        /// <summary>
        /// Unwraps both wrapper levels and returns quietly when any level is null.
        /// </summary>
        internal void OpenClickedElement(MViewType<MViewType<VMDNetworkDevice>> clickedNetworkDevice)
        {
            if (clickedNetworkDevice == null || clickedNetworkDevice.Value == null || clickedNetworkDevice.Value.Value == null)
                return;

            this.OpenClickedElement(clickedNetworkDevice.Value.Value);
        }

        /// <summary>
        /// Priority order: media center first; then, for signaled devices in the Visible state, the
        /// first passing action among NetBIOS open, HTTP, UPnP, HomePlug update and repeater
        /// update. A device that is both HTTP and UPnP openable opens over HTTP. Unsignaled devices
        /// do nothing.
        /// </summary>
        internal void OpenClickedElement(VMDNetworkDevice clickedNetworkDevice)
        {
            MViewType<VMDNetworkDevice> oldSelection = SelectedNetworkDevice.Value;
            Debug("OpenClickedElement:" + oldSelection);
            if (clickedNetworkDevice == null)
                return;

            if (clickedNetworkDevice.IsMedienCenterDevice)
            {
                this.vml.OnCMDOpenMedienCenter();
                return;
            }

            if (clickedNetworkDevice.IsSignaled)
            {
                if (clickedNetworkDevice.VisibilityState != MVNetworkDeviceVisibility.Visible)
                {
                    return;
                }

                // if home network device -> happens by double click
                if (this.vml.IsNetbiosOpenable(clickedNetworkDevice))
                {
                    this.vml.OnCMDOpen(clickedNetworkDevice);
                    return;
                }

                if (this.vml.IsHTTPOpenable(clickedNetworkDevice))
                {
                    this.vml.OnCMDOpenHTTP(clickedNetworkDevice);
                    return;
                }

                if (this.vml.IsUPnPOpenable(clickedNetworkDevice))
                {
                    this.vml.OnCMDOpenMedia(clickedNetworkDevice);
                    return;
                }
            
                if (this.vml.IsHomeplugUpdateable(clickedNetworkDevice))
                {
                    this.vml.UpdateHomePlugFirmware(clickedNetworkDevice);
                    return;
                }

                if (this.vml.IsSpW100RepeaterUpdateable(clickedNetworkDevice))
                {
                    this.vml.UpdateSpW100RepeaterFirmware(clickedNetworkDevice);
                    return;
                }
            }
        }

        /// <summary>
        /// A due time of 0 fires the first tick at once, then every refreshTimerInterval
        /// milliseconds.
        /// </summary>
        public void StartTopoRefreshTimer()
        {
            _completeRefreshTimer = new Timer(completeRefreshTimerCB, null, 0, refreshTimerInterval);
        }

        /// <summary>
        /// The reference is set to null after disposal, so a second stop does nothing.
        /// </summary>
        public void StopTopoRefreshTimer()
        {
            if (_completeRefreshTimer != null)
            {
                _completeRefreshTimer.Dispose();
                _completeRefreshTimer = null;
            }
        }


        /// <summary>
        /// Runs on a thread pool thread, so the update is posted to the page logic's dispatcher at
        /// ApplicationIdle priority and runs on the UI thread when it is idle.
        /// </summary>
        void completeRefreshTimerCB(object state)
        {
            this.vml.GetDispatcher().BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback
                    (
                        delegate(object a)
                        {
                            // A clearing update happens at most once every two minutes. With 4 s
                            // ticks, about one tick in thirty takes this branch and the rest call
                            // UpdateList(false).
                            if (DateTime.Now > _lastRefreshWithListClearFromTimer.AddMinutes(2))
                            {
                                this.vml.UpdateList(true);
                                _lastRefreshWithListClearFromTimer = DateTime.Now;
                            }
                            else
                            {
                                this.vml.UpdateList(false);
                            }
                            return null;
                        }
                    ), null);
        }

        /// <summary>
        /// For each group, the gateway address comes from the first item's AdapterDefaultGW. The
        /// first item whose IP equals it and which is visible and signaled becomes IsDefaultGW;
        /// every other item is cleared. Groups with one item never get a gateway.
        /// </summary>
        private void DoDefaultGatewayStuff()
        {
            Debug("DoDefaultGatewayStuff");
            ListCollectionView ndCv = NetworkDevicesTopo.View;
            if (ndCv.Groups == null)
                return;

            foreach (CollectionViewGroup cVG in ndCv.Groups)
            {
                if (cVG.Items == null)
                    continue;

                MViewType<VMDNetworkDevice> checkedItem = null;
                String gateway = null;
                // Reads index 0, so each group is expected to hold at least one item whose Value
                // is non-null.
                MViewType<VMDNetworkDevice> vmTD = cVG.Items[0] as MViewType<VMDNetworkDevice>;
                if (vmTD != null)
                {
                    gateway = vmTD.Value.AdapterDefaultGW;
                }

                if (gateway != null)
                {
                    foreach (MViewType<VMDNetworkDevice> el in cVG.Items)
                    {
                        // Exact string match on IP. A matching item that is hidden or unsignaled
                        // is cleared, but checkedItem stays null, so a later match can still
                        // qualify.
                        if (el.Value.IP == gateway && cVG.Items.Count > 1 && checkedItem == null)
                        {
                            // only one found
                            if (el.Value.VisibilityState == MVNetworkDeviceVisibility.Visible && el.Value.IsSignaled)
                            {
                                checkedItem = el;
                                el.Value.IsDefaultGW = true;
                            }
                            else
                            {
                                el.Value.IsDefaultGW = false;
                            }
                        }
                        else
                        {
                            el.Value.IsDefaultGW = false;
                        }
                    }
                    // Every item gets the found gateway as OnlyComputerExtDefaultGW, or a
                    // placeholder when none qualified.
                    if (checkedItem != null)
                    {
                        SetGWInfosForEachElementInGroup(cVG, checkedItem.Value);
                        continue;
                    }
                    SetGWInfosForEachElementInGroup(cVG, null);
                    continue;
                }
                SetGWInfosForEachElementInGroup(cVG, null);
            }
        }

        /// <summary>
        /// A null gateway becomes a new placeholder device of type Computer_ExternalGateway,
        /// created fresh for each group.
        /// </summary>
        private void SetGWInfosForEachElementInGroup(CollectionViewGroup group, VMDNetworkDevice gw)
        {
            if (gw == null)
            {
                gw = new VMDNetworkDevice();
                gw.Type = MVNetworkDeviceType.Computer_ExternalGateway;
            }
            foreach (MViewType<VMDNetworkDevice> mVD_NetworkDevice in group.Items)
            {
                mVD_NetworkDevice.Value.OnlyComputerExtDefaultGW = gw;
            }
        }

        /// <summary>
        /// This method sets the visibility filter on the network device lists
        /// </summary>
        public void ActivateFilterOnNetworkDeviceLists()
        {
            // Both views share one callback, so the list and the topology hide the same devices.
            this.NetworkDevices.View.Filter = FilterIVMDFilterVisibilityCallback;
            this.NetworkDevicesTopo.View.Filter = FilterIVMDFilterVisibilityCallback;
        }

        /// <summary>
        /// Clears the filters through the collections' AddFilter rather than through View.Filter.
        /// </summary>
        public void DeActivateFilterOnNetworkDeviceLists()
        {
            this.NetworkDevices.AddFilter(null);
            this.NetworkDevicesTopo.AddFilter(null);
        }

        /// <summary>
        /// This method to filter the network device lists
        /// </summary>
        /// <param name="item">The data for the row</param>
        /// <returns>Return true if row is visible</returns>
        bool FilterIVMDFilterVisibilityCallback(object item)
        {
            // Not initialized
            bool ret = true;

            // No data
            if (item == null)
            {
                return ret;
            }

            MViewType<VMDNetworkDevice> mVD_NetworkPlc = item as MViewType<VMDNetworkDevice>;
            if (mVD_NetworkPlc == null || mVD_NetworkPlc.Value == null)
            {
                return ret;
            }

            IVMDFilterVisibility iVMDFilterVisibility = mVD_NetworkPlc.Value;
            if (iVMDFilterVisibility != null)
            {
                ret = iVMDFilterVisibility.GetFilterVisibility();
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Disposing the one-shot timer can cancel a reset that has not fired yet, so the animation
        /// flag is also cleared here directly.
        /// </summary>
        public override void StopAnimations()
        {
            if (_timerRefreshList != null)
                _timerRefreshList.Dispose();
            BtnRefreshListIsAnimated.Value = false;
        }

        private void Debug(string str)
        {
        }
    }
}
