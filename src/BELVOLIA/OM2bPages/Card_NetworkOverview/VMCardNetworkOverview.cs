/*
 * View model for a network-device overview card that shows the same devices either as a flat list
 * or as a topology view, each a collection view grouped by host name, and toggles which one is
 * visible. Routed commands and context-menu targets turn clicks into calls on vml, acting on the
 * clicked device or on the shared SelectedNetworkDevice, whose changes recompute which menu
 * entries and command links show. Two System.Threading timers tick off the UI thread and marshal
 * back through dispatchers: one ends the refresh-button animation, the other drives periodic list
 * updates. UpdateNetworkDevicesGroupPositions marks default gateways before it sets the per-group
 * drawing flags.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;

using ObmeRia.View.Helper;
using ObmeRia.View.AttachedProperties;

namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    class VMCardNetworkOverview : VMPageBase
    {
        
        #region Add your Commands here


        /// <summary>
        /// Each RoutedCommand below belongs to this type and is paired in the constructor with a
        /// CommandBinding property of matching name. As WPF command routing requires, a handler
        /// runs only once its binding has been added to the CommandBindings of an element on the
        /// command's route.
        /// </summary>
        public static readonly RoutedCommand CMDClickedNetworkDeviceRouterTopo = new RoutedCommand("CMDClickedNetworkDeviceRouterTopo", typeof(VMCardNetworkOverview));

        public static readonly RoutedCommand CMDChangeViewList = new RoutedCommand("CMDChangeViewList", typeof(VMCardNetworkOverview));
        
        public static readonly RoutedCommand CMDClickedOnInternetSymbolTopo = new RoutedCommand("CMDClickedOnInternetSymbolTopo", typeof(VMCardNetworkOverview));

        public static readonly RoutedCommand CMDClickedNetworkDeviceTopo = new RoutedCommand("CMDClickedNetworkDeviceTopo", typeof(VMCardNetworkOverview));
        
        public static readonly RoutedCommand CMDClickedDescription = new RoutedCommand("CMDClickedDescription", typeof(VMCardNetworkOverview));

        public static readonly RoutedCommand CMDClickedOnMediacenterTopo = new RoutedCommand("CMDClickedOnMediacenterTopo", typeof(VMCardNetworkOverview));

        /// <summary>
        /// The name string differs from the field name; WPF matches a routed command by instance,
        /// not by name, so the binding at constructor time still pairs with this field.
        /// </summary>
        public static readonly RoutedCommand CMDBtnRefreshList = new RoutedCommand("BindingCMDBtnRefreshList", typeof(VMCardNetworkOverview));
        
        #endregion

        #region Add properties

        /// <summary>
        /// Resolved through GetVML on every access rather than cached here, so each handler below
        /// reaches the page logic through this property.
        /// </summary>
        public VMLCard_Network_Overview vml { get { return GetVML<VMLCard_Network_Overview>(); } }

        /// <summary>
        /// Scratch holder reused by DoDefaultGatewayStuff: it is reset to null at the start of each
        /// group, so after a pass it holds only the gateway found in the last group processed.
        /// </summary>
        internal MViewType<VMDNetworkDevice> defaultGWInGroup;
        internal MViewType<VMDNetworkDevice> defaultGWInGroupDetail;

        private const double BU = 12;
        private CustomCommandTarget _cctListChangeSelectedNWDDescription;
        private CustomCommandTarget _cctListOpenSelectedNWD;
        private CustomCommandTarget _cctListOpenSelectedNWDHttp;
        private CustomCommandTarget _cctListOpenSelectedNWDMedia;
        private CustomCommandTarget _cctListUpdateFirmwareSelectedNWD;
        /// <summary>
        /// One-shot timer created by refreshAction; the field keeps a reference so StopAnimations
        /// can dispose it before it fires.
        /// </summary>
        private System.Threading.Timer _timerRefreshList;
        private MViewType<VMDNetworkDevice> _selectionBackup;
        /// <summary>
        /// True while the list view is shown. UpdateNetworkDevicesGroupPositions returns early when
        /// it is true, and CheckSetOpenNetworkDeviceCmdLinkVisibility only shows context entries
        /// when it is true.
        /// </summary>
        private bool _IsListViewActive;
        private ObservableCollection<CustomCommandTarget> _customCommandTargetsList;
        /// <summary>
        /// Captured from the constructing thread, so the view model has to be created on the UI
        /// thread for the refresh timer callback to update bound properties and the button there.
        /// </summary>
        protected Dispatcher _guiDispatcher;
        private System.Threading.Timer _completeRefreshTimer;
        /// <summary>
        /// Period in milliseconds of _completeRefreshTimer, which first fires 500 ms after
        /// StartTopoRefreshTimer and then every 4000 ms.
        /// </summary>
        private const int refreshTimerInterval = 4000;
        /// <summary>
        /// Starts as default(DateTime), which is DateTime.MinValue, so the first timer tick in
        /// RefreshListFromTimer always takes the full-update branch.
        /// </summary>
        private DateTime _lastRefreshWithListClearFromTimer;
        /// <summary>
        /// Time in milliseconds the refresh button stays animated after a click: 20000 ms, i.e. 20
        /// seconds.
        /// </summary>
        private int _refreshTimeMs = 20000;

        public VMCardNetworkOverview()
        {
            PART_CONTAINER_WIDTH = 846;
            PART_STICKYHEADER_HEIGHT = 132;
            LIST_WIDTH = 700;
            LIST_WIDTH_TOPO = 525;
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, creating
            // one if needed; this is the dispatcher refreshAction later posts to.
            _guiDispatcher = Dispatcher.CurrentDispatcher;
            defaultGWInGroup = new MViewType<VMDNetworkDevice>(null);
            RefreshBtnText = new MViewType<string>(Lang.BUTTONREFRESH);
            ListHeaderText = new MViewType<string>(Lang.LISTHEADER);

            // The card starts in list view: the overview is visible, the topology hidden, the flag
            // true and the text link offers the switch to the symbol view, matching what
            // ChangeToListView would set.
            IsSecondImageSelcted = new MViewType<bool>(true);
            RefreschBtnCont = new MViewType<object>(null);

            RotateImage = new Image();
            RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.PadlockLarge);
            ListTopologieVisibility = new MViewType<Visibility>(Visibility.Hidden);
            ListOverviewVisibility = new MViewType<Visibility>(Visibility.Visible);
            ListChooserSelectedItem = new MViewType<string>(null);
            IsEnabledOpenNetworkDeviceCmdLink = new MViewType<bool>(false);
            OpenNetworkDeviceCmdLinkVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            ChangeDescriptionCmdLinkVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            // Both collections must exist before SetGroupingAndFilter and SetGroupingAndFilterTopo
            // run, because those read NetworkDevices.View and NetworkDevicesTopo.View.
            NetworkDevices = new CustomObservableCollection<MViewType<VMDNetworkDevice>>();
            NetworkDevicesTopo = new CustomObservableCollection<MViewType<VMDNetworkDevice>>();

            // _listView2SymbolBtnText is a field initializer, and field initializers run before
            // the constructor body, so the label is already set here.
            TextLinkCMDChangeViewList = new MViewType<string>(_listView2SymbolBtnText);
            BtnRefreshListIsAnimated = new MViewType<bool>(false);
            _IsListViewActive = true;

            SetGroupingAndFilter();
            SetGroupingAndFilterTopo();
            // The selection holder is created before its handler is attached, so the initial null
            // assignment triggers no visibility check; the context-menu targets it would touch are
            // only built further down.
            SelectedNetworkDevice = new MViewType<MViewType<VMDNetworkDevice>>(null);
            SelectedNetworkDevice.PropertyChanged += new PropertyChangedEventHandler(SelectedNetworkDevice_PropertyChanged);
            #region Commands your ViewModel know


            BindingCMDClickedNetworkDeviceRouterTopo = new CommandBinding(CMDClickedNetworkDeviceRouterTopo);
            BindingCMDClickedNetworkDeviceRouterTopo.Executed += new ExecutedRoutedEventHandler(BindingCMDClickedNetworkDeviceRouterTopo_Executed);

            BindingCMDChangeViewList = new CommandBinding(CMDChangeViewList);
            BindingCMDChangeViewList.Executed += new ExecutedRoutedEventHandler(BindingCMDChangeViewList_Executed);

            BindingCMDClickedOnInternetSymbolTopo = new CommandBinding(CMDClickedOnInternetSymbolTopo);
            BindingCMDClickedOnInternetSymbolTopo.Executed += new ExecutedRoutedEventHandler(BindingCMDClickedOnInternetSymbolTopo_Executed);
            
            BindingCMDClickedNetworkDeviceTopo = new CommandBinding(CMDClickedNetworkDeviceTopo);
            BindingCMDClickedNetworkDeviceTopo.Executed += new ExecutedRoutedEventHandler(BindingCMDClickedNetworkDeviceTopo_Executed);
            
            // This CommandBinding overload attaches the Executed handler directly; it is
            // equivalent to the separate += form used for the other bindings.
            BindingCMDClickedDescription = new CommandBinding(CMDClickedDescription, BindingCMDClickedDescription_Executed);

            BindingCMDClickedOnMediacenterTopo = new CommandBinding(CMDClickedOnMediacenterTopo);
            BindingCMDClickedOnMediacenterTopo.Executed +=new ExecutedRoutedEventHandler(BindingCMDClickedOnMediacenterTopo_Executed);
            
            BindingCMDBtnRefreshList = new CommandBinding(CMDBtnRefreshList, BindingCMDBtnRefreshList_Executed);

            #endregion


            // The targets are created with their label and icon, wired to their handlers and then
            // added in this order, which is the order they appear in CustomCommandTargetsList.
            // Their Visibility values are set later by CheckSetOpenNetworkDeviceCmdLinkVisibility.
            _customCommandTargetsList = new ObservableCollection<CustomCommandTarget>();
            _cctListOpenSelectedNWD = new CustomCommandTarget(Lang.CMDOPENCONTEXT, ImageLoaderExt.GetImageFromEnum(ImagesEnum.NotebookOpen), null);
            _cctListOpenSelectedNWD.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWD_Executed);
            _cctListOpenSelectedNWDHttp = new CustomCommandTarget(Lang.CMDOPENCONTEXTHTTP, ImageLoaderExt.GetImageFromEnum(ImagesEnum.GlobeStand), null);
            _cctListOpenSelectedNWDHttp.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWDHttp_Executed);
            _cctListChangeSelectedNWDDescription = new CustomCommandTarget(Lang.CMDCHANGEDESC, ImageLoaderExt.GetImageFromEnum(ImagesEnum.NotepadImportText), null);
            _cctListChangeSelectedNWDDescription.Executed += new CustomMenuItemEventHandler(_cctListChangeSelectedNWDDescription_Executed);
            _cctListOpenSelectedNWDMedia = new CustomCommandTarget(Lang.CMDOPENCONTEXTMEDIA, ImageLoaderExt.GetImageFromEnum(ImagesEnum.Display), null);
            _cctListOpenSelectedNWDMedia.Executed += new CustomMenuItemEventHandler(_cctListOpenSelectedNWDMedia_Executed);
            _cctListUpdateFirmwareSelectedNWD = new CustomCommandTarget(Lang.CMDUPDATEFIRMWARE, ImageLoaderExt.GetImageFromEnum(ImagesEnum.Gear), null);
            _cctListUpdateFirmwareSelectedNWD.Executed += new CustomMenuItemEventHandler(_cctListUpdateFirmwareSelectedNWD_Executed);

            _customCommandTargetsList.Add(_cctListOpenSelectedNWD);
            _customCommandTargetsList.Add(_cctListOpenSelectedNWDMedia);
            _customCommandTargetsList.Add(_cctListOpenSelectedNWDHttp);
            _customCommandTargetsList.Add(_cctListChangeSelectedNWDDescription);
            _customCommandTargetsList.Add(_cctListUpdateFirmwareSelectedNWD);

            #region InitDesignerDataHere
            // Sample data for the designer only: one plain device and one with IsHighlighted set,
            // so both item styles can be previewed.
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                this.NetworkDevices.Add(new MViewType<VMDNetworkDevice>(new VMDNetworkDevice()));
                NetworkDevices.Add(new MViewType<VMDNetworkDevice>(new VMDNetworkDevice() { IsHighlighted = true}));

            }
            #endregion
        }

        #region Binding CMDClickedNetworkDeviceRouterTopo

        public CommandBinding BindingCMDClickedNetworkDeviceRouterTopo { get; private set; }

        void BindingCMDClickedNetworkDeviceRouterTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter must be a VMDNetworkDevice; a null event, a null parameter or
            // a parameter of another type ends the handler without any action.
            if (e == null || e.Parameter == null)
                return;

            VMDNetworkDevice clickedNetworkDevice = e.Parameter as VMDNetworkDevice;

            if (clickedNetworkDevice != null)
            {
                vml.OnCMDOpenRouter(clickedNetworkDevice);
            }
        }

        #endregion
        #region Binding MainWindows Elements

        /// <summary>
        /// Loaded handler for the card's view; it only forwards to vml.Pageloaded.
        /// </summary>
        internal void VCardNetworkOverview_Loaded(object sender, RoutedEventArgs e)
        {
            vml.Pageloaded();
        }
        
        /// <summary>
        /// Sets vml._allowUpdates back to true; called after the description-change and open-media
        /// actions so list updates resume once those calls return.
        /// </summary>
        private void ReenableListUpdates()
        {
            vml._allowUpdates = true;
        }

        #endregion

        #region Binding Chart text link

        public CommandBinding BindingCMDChangeViewList { get; private set; }

        void BindingCMDChangeViewList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The current selection is stored before the switch; the branch is chosen from the
            // topology visibility, so the command toggles between the two views.
            _selectionBackup = SelectedNetworkDevice.Value;
            if (ListTopologieVisibility.Value == Visibility.Visible)
                ChangeToListView();
            else
                ChangeToTopologieView();
        }

        /// <summary>
        /// _IsListViewActive must be set before CheckSetOpenNetworkDeviceCmdLinkVisibility runs,
        /// because that method only shows menu entries while the list view is active.
        /// vml.UpdateList(false) asks for an update without the list clear that
        /// RefreshListFromTimer requests every two minutes.
        /// </summary>
        public void ChangeToListView()
        {
            ListTopologieVisibility.Value = Visibility.Hidden;
            ListOverviewVisibility.Value = Visibility.Visible;
            TextLinkCMDChangeViewList.Value = _listView2SymbolBtnText;

            _IsListViewActive = true;
            IsSecondImageSelcted.Value = true;
            vml.UpdateList(false);
            CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        /// <summary>
        /// Mirror of ChangeToListView. With _IsListViewActive false the visibility check collapses
        /// every context-menu entry and both command links, whatever is selected.
        /// </summary>
        public void ChangeToTopologieView()
        {
            ListTopologieVisibility.Value = Visibility.Visible;
            ListOverviewVisibility.Value = Visibility.Hidden;
            TextLinkCMDChangeViewList.Value = _symbolView2listBtnText;

            _IsListViewActive = false;
            IsSecondImageSelcted.Value = false;
            vml.UpdateList(false);
            CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        public bool IsListViewActive()
        {
            return _IsListViewActive;
        }

        #endregion

        #region Binding CMDClickedOnInternetSymbolTopo

        public CommandBinding BindingCMDClickedOnInternetSymbolTopo { get; private set; }

        void BindingCMDClickedOnInternetSymbolTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The returned success flag is stored in a local and not otherwise used.
            bool pSuccess = vml.OnCMDClickedOnInternetSymbolTopo();
        }
        #endregion

        #region Binding CMDClickedNetworkDeviceTopo

        public CommandBinding BindingCMDClickedNetworkDeviceTopo { get; private set; }

        /// <summary>
        /// Topology clicks go through OpenClickedElement, which picks the first applicable open or
        /// update action for the device.
        /// </summary>
        void BindingCMDClickedNetworkDeviceTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e == null || e.Parameter == null)
                return;
            
            VMDNetworkDevice clickedNetworkDevice = e.Parameter as VMDNetworkDevice;

            if (clickedNetworkDevice != null)
                OpenClickedElement(clickedNetworkDevice);

        }
        #endregion

        #region Binding CMDClickedDescription

        public CommandBinding BindingCMDClickedDescription { get; private set; }

        private void BindingCMDClickedDescription_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (e == null || e.Parameter == null)
                return;

            VMDNetworkDevice clickedNetworkDevice = e.Parameter as VMDNetworkDevice;

            if (clickedNetworkDevice != null)
            {
                // List updates are re-enabled right after the description change call returns.
                vml.OnCMDChangeDescription(clickedNetworkDevice);
                ReenableListUpdates();
            }
        }
        #endregion

        #region Binding CMDClickedOnMediacenterTopo

        public CommandBinding BindingCMDClickedOnMediacenterTopo { get; private set; }

        void BindingCMDClickedOnMediacenterTopo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is ignored; the media center is opened without naming a
            // device.
            vml.OnCMDOpenMedienCenter();
        }

        #endregion

        #region Binding RefreshButton

        public CommandBinding BindingCMDBtnRefreshList { get; private set; }


        void BindingCMDBtnRefreshList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            refreshAction();
        }

        /// <summary>
        /// Starts a service scan, turns the button animation on and schedules its end. The timer is
        /// one-shot: due time _refreshTimeMs (20 s) and period Timeout.Infinite, so the callback
        /// runs once. That callback runs on a thread-pool thread, which is why it posts the reset
        /// to _guiDispatcher instead of touching the bound property and the button directly. The
        /// animation ends after 20 s whatever the scan is doing.
        /// </summary>
        internal void refreshAction()
        {
            vml.TriggerServiceScan(false);
            BtnRefreshListIsAnimated.Value = true;
            BeginAnimation(refreshBtn);

            // Held in a field so StopAnimations can dispose it, which also keeps the timer
            // reachable until it fires.
            _timerRefreshList = new System.Threading.Timer(o =>
            {
                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherOperationCallback(
                    (object args) =>
                    {
                        BtnRefreshListIsAnimated.Value = false;
                        StopAnimation(refreshBtn);
                        return null;
                    }
                ), null);
            }, null, _refreshTimeMs, Timeout.Infinite);
        }
        #endregion

        #region RotateImage
        /// <summary>
        /// Animation von DataContent. Üblicherweise für ein Geladenes Bild
        /// </summary>
        /// <param name="RotateImageButton">Button wo das Control rechts von</param>
        public void BeginAnimation(System.Windows.Controls.Button RotateImageButton)
        {
            // Nothing happens when the button is null, for example while refreshBtn has not been
            // assigned by the view. Otherwise the image is reloaded, offered to the view through
            // RefreschBtnCont, and the AnimationHelper.IsAnimationActive attached property is set
            // on the button.
            if (RotateImageButton != null)
            {                
                RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.PadlockLarge);
                RefreschBtnCont.Value = RotateImage;
                RotateImageButton.SetValue(AnimationHelper.IsAnimationActive, true);
            }
        }
        
        /// <summary>
        /// Animation von DataContent. Üblicherweise für ein Geladenes Bild
        /// </summary>
        /// <param name="RotateImageButton">Button wo das Control rechts von</param>
        public void StopAnimation(System.Windows.Controls.Button RotateImageButton)
        {
            // Reverses BeginAnimation: the attached animation flag is cleared first, then the
            // image content is removed. A null button leaves both untouched.
            if (RotateImageButton != null)
            {
                RotateImageButton.SetValue(AnimationHelper.IsAnimationActive, false);
                RefreschBtnCont.Value = null;
            }
        }

        #endregion

        #endregion

        #region Custom context menu

        private void _cctListChangeSelectedNWDDescription_Executed(object sender, object parameter)
        {
            // Every context-menu handler acts on SelectedNetworkDevice.Value.Value, the device
            // inside the selected wrapper; the three-step null check covers an empty selection
            // holder and an empty wrapper alike.
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                VMDNetworkDevice nw = SelectedNetworkDevice.Value.Value;
                vml.OnCMDChangeDescription(nw);
                ReenableListUpdates();
            }
        }

        private void _cctListOpenSelectedNWDHttp_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                vml.OnCMDOpenHTTP(SelectedNetworkDevice.Value.Value);
            }
        }

        private void _cctListOpenSelectedNWD_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                // Media-center devices are opened through OnCMDOpenMedienCenter without passing
                // the device; every other device goes to OnCMDOpen.
                if (SelectedNetworkDevice.Value.Value.IsMedienCenterDevice)
                {
                    vml.OnCMDOpenMedienCenter();
                }
                else
                {
                    vml.OnCMDOpen(SelectedNetworkDevice.Value.Value);
                }
            }
        }

        private void _cctListOpenSelectedNWDMedia_Executed(object sender, object parameter)
        {
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null)
            {
                VMDNetworkDevice nw = SelectedNetworkDevice.Value.Value;
                vml.OnCMDOpenMedia(nw);
                ReenableListUpdates();
            }
        }

        private void _cctListUpdateFirmwareSelectedNWD_Executed(object sender, object parameter)
        {
            // One menu entry covers both firmware kinds: if IsSpW100RepeaterUpdateable accepts the
            // device its repeater update runs, otherwise the HomePlug update is called. The entry
            // is only made visible when one of IsHomeplugUpdateable or IsSpW100RepeaterUpdateable
            // is true.
            if (SelectedNetworkDevice == null || SelectedNetworkDevice.Value == null || SelectedNetworkDevice.Value.Value == null)
                return;
            VMDNetworkDevice nw = SelectedNetworkDevice.Value.Value;
            if (vml.IsSpW100RepeaterUpdateable(nw))
                vml.UpdateSpW100RepeaterFirmware(nw);
            else
                vml.UpdateHomePlugFirmware(nw);
        }
        #endregion

        #region Add your properties


        public MViewType<string> pageTitel { get; set; }


        public double LIST_WIDTH { get; set; }
        public double LIST_WIDTH_TOPO { get; set; }

        public double PART_CONTAINER_WIDTH { get; set; }
        public double PART_STICKYHEADER_HEIGHT { get; set; }

        public MViewType<object> RefreschBtnCont { get; set; }
        public Button refreshBtn { get; set; }

        public System.Windows.Controls.Image RotateImage { get; set; }

        public MViewType<string> ListChooserSelectedItem { get; set; }

        //! Sets whether the topologie-partview is visible.
        public MViewType<Visibility> ListTopologieVisibility { get; set; }
        //! Sets whether the overview-partview is visible.
        public MViewType<Visibility> ListOverviewVisibility { get; set; }

        //! Keeps references of selected network device. Is present for both views (as listview and as topologie), but only one can be selected, so this variable is shared.
        public MViewType<MViewType<VMDNetworkDevice>> SelectedNetworkDevice { get; set; }

        //! Holds datamodel for lists of network devices
        public CustomObservableCollection<MViewType<VMDNetworkDevice>> NetworkDevices { get; set; }
        /// <summary>
        /// Second collection, shown in the topology view; unlike NetworkDevices its view is
        /// custom-sorted by SorterTypeAndName and is the one UpdateNetworkDevicesGroupPositions and
        /// DoDefaultGatewayStuff walk.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDNetworkDevice>> NetworkDevicesTopo { get; set; }
         
        //! Is set to true to make the open netwrokdevice commandlink clickable
        public MViewType<bool> IsEnabledOpenNetworkDeviceCmdLink { get; set; }

        //! Is visible only when a suitable element is selected
        public MViewType<Visibility> OpenNetworkDeviceCmdLinkVisibility { get; set; }

        /// <summary>
        /// Holds whichever of _listView2SymbolBtnText and _symbolView2listBtnText names the view
        /// the link switches to.
        /// </summary>
        public MViewType<string> TextLinkCMDChangeViewList { get; set; }

        //! Is visible only when a suitable element is selected
        public MViewType<Visibility> ChangeDescriptionCmdLinkVisibility { get; set; }

        //! Is true when list refresh button is rotating and refreshing; false when list refresh is finished
        public MViewType<bool> BtnRefreshListIsAnimated { get; set; }

        /// <summary>
        /// Returns the same collection instance each time, so the view binds once and later changes
        /// to the targets' Visibility values are what change the menu.
        /// </summary>
        public ObservableCollection<CustomCommandTarget> CustomCommandTargetsList
        {
            get
            {
                return _customCommandTargetsList;
            }
        }

        public MViewType<string> RefreshBtnText { get; set; }
        public MViewType<string> ListHeaderText { get; set; }

        string _listView2SymbolBtnText = Lang.LINKSYMBOLVIEW;
        string _symbolView2listBtnText = Lang.LINKLISTVIEW;

        /// <summary>
        /// True in list view and false in topology view, set together with the visibility switch.
        /// </summary>
        public MViewType<bool> IsSecondImageSelcted { get; set; }
        #endregion

        #region custom methods

        public void UpdateNetworkDevicesGroupPositions()
        {
            Debug("UpdateNetworkDevicesGroupPositions Start ...");

            // Only the topology view uses the group flags, so nothing is computed while the list
            // view is active.
            if(_IsListViewActive)
                return;

            // Refreshing first makes Groups reflect current items and the custom sort;
            // DoDefaultGatewayStuff must then run before the loop because the fix-ups at the end
            // of each group read IsDefaultGW.
            NetworkDevicesTopo.View.Refresh();

            DoDefaultGatewayStuff();
            
            Debug("UpdateNetworkDevicesGroupPositions ... Working on group positions:");


            ListCollectionView lcv = NetworkDevicesTopo.View;
            if (lcv.Groups == null)
                return;
            foreach (CollectionViewGroup group in lcv.Groups)
            {
                Debug("UpdateNetworkDevicesGroupPositions ... Group Name: " + group.Name);
                MViewType<VMDNetworkDevice> firstItemInGroup = null;
                MViewType<VMDNetworkDevice> lastItemInGroup = null;
                if (group.Items == null)
                    continue;

                // seperatorSpaceSet lets at most one item per group receive the separator;
                // noInfraDeviceInGroup stays true unless some item is an infrastructure device.
                bool seperatorSpaceSet = true;
                bool noInfraDeviceInGroup = true;

                #region Set First and Last items
                foreach (object item in group.Items)
                {
                    MViewType<VMDNetworkDevice> ItemAsVMD = (MViewType<VMDNetworkDevice>)item;
                    if (ItemAsVMD.Value == null)
                        continue;

                    // Only the item at index 0 keeps IsFirstElementInGroup; each other item has
                    // the flag cleared. The flags are compared before writing so unchanged values
                    // are not written again.
                    if (group.Items.IndexOf(ItemAsVMD) == 0)
                    {
                        if (!ItemAsVMD.Value.IsFirstElementInGroup)
                            ItemAsVMD.Value.IsFirstElementInGroup = true;
                        firstItemInGroup = ItemAsVMD;
                    }
                    else
                    {
                        if (ItemAsVMD.Value.IsFirstElementInGroup)
                            ItemAsVMD.Value.IsFirstElementInGroup = false;
                    }

                    if (ItemAsVMD.Value.IsNetworkInfrastructureDevice)
                        noInfraDeviceInGroup = false;


                    // Because only index 0 keeps IsFirstElementInGroup, this is true only when the
                    // first item is an infrastructure device, so the separator can only land on
                    // that item; every other item gets false.
                    bool defGateWayFound = ItemAsVMD.Value.IsFirstElementInGroup && ItemAsVMD.Value.IsNetworkInfrastructureDevice;

                    if (defGateWayFound && seperatorSpaceSet)
                    {
                        seperatorSpaceSet = false;
                        ItemAsVMD.Value.HasNetwInfrastructureDeviceSeperator = true;
                    }
                    else
                        ItemAsVMD.Value.HasNetwInfrastructureDeviceSeperator = false;


                    // Every item's last flag is cleared here and the last non-empty item seen is
                    // remembered; the real last flag is set after the loop.
                    ItemAsVMD.Value.IsLastElementInGroup = false;
                    lastItemInGroup = ItemAsVMD;
                }
                #endregion

                #region Set Seperatorspace if no GW is in group

                // fix-mod: first check if device no Infrastructure-Device in group!
                if (noInfraDeviceInGroup == true)
                {
                    // When the group has no infrastructure device, every item's separator flag is
                    // set to false.
                    foreach (object item in group.Items)
                    {
                        MViewType<VMDNetworkDevice> ItemAsVMD = (MViewType<VMDNetworkDevice>)item;
                        if (ItemAsVMD.Value != null)
                            ItemAsVMD.Value.HasNetwInfrastructureDeviceSeperator = false;
                    }
                }

                #endregion

                #region Apply Grafical fixes for the First and last device
                // A default gateway at the top hands the first flag to the next item. Example: for
                // [GW, PC1, PC2] PC1 becomes first and GW loses the flag; in a one-item group the
                // gateway keeps it.
                if (null != firstItemInGroup)
                {
                    if (firstItemInGroup.Value.IsDefaultGW)
                    {
                        if (group.Items.Count > 1)
                        {
                            (group.Items[1] as MViewType<VMDNetworkDevice>).Value.IsFirstElementInGroup = true;
                            firstItemInGroup.Value.IsFirstElementInGroup = false;
                        }
                    }
                }

                // A default gateway at the bottom hands the last flag to the item before it.
                // Example: for [PC1, PC2, GW] PC2 becomes last; in a one-item group [GW] no item
                // gets the flag. Otherwise the last item itself is marked.
                if (null != lastItemInGroup)
                {
                    if (lastItemInGroup.Value != null)
                    {
                        if (lastItemInGroup.Value.IsDefaultGW)
                        {
                            if (group.Items.IndexOf(lastItemInGroup) > 0)
                            {
                                int i = group.Items.IndexOf(lastItemInGroup) - 1;
                                MViewType<VMDNetworkDevice> tmp = group.Items[i] as MViewType<VMDNetworkDevice>;
                                if (null == tmp) continue;
                                tmp.Value.IsLastElementInGroup = true;
                            }
                        }
                        else
                        {
                            lastItemInGroup.Value.IsLastElementInGroup = true;
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Groups each wrapper by the property path VMDNetworkDevice.HostName. DeferRefresh
        /// postpones the view refresh until the using block ends, so the change causes one refresh.
        /// This view gets no sort order.
        /// </summary>
        public void SetGroupingAndFilter()
        {
            ListCollectionView lcv = NetworkDevices.View;
            using (lcv.DeferRefresh())
            {
                lcv.GroupDescriptions.Add(new PropertyGroupDescription("VMDNetworkDevice.HostName"));
            }
        }

        /// <summary>
        /// Clearing first means repeated calls do not stack group descriptions. Assigning
        /// CustomSort makes the ListCollectionView order items with the SorterTypeAndName comparer
        /// instead of SortDescriptions.
        /// </summary>
        public void SetGroupingAndFilterTopo()
        {
            ListCollectionView lcv = NetworkDevicesTopo.View;

            using (lcv.DeferRefresh())
            {
                lcv.GroupDescriptions.Clear();
                lcv.GroupDescriptions.Add(new PropertyGroupDescription("VMDNetworkDevice.HostName"));

                lcv.SortDescriptions.Clear();
                SorterTypeAndName compare = new SorterTypeAndName();
                lcv.CustomSort = compare;
            }

        }

        void SelectedNetworkDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // While a filter is active, a selection that the filter would hide is dropped, so a
            // hidden device cannot stay selected. Without a filter any item can remain selected.
            // The visibility update runs in every case.
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null &&
                    SelectedNetworkDevice.Value.Value != null &&
                    NetworkDevices.View.Filter != null &&
                    FilterIVMDFilterVisibilityCallback(SelectedNetworkDevice.Value) == false)
            {
                SelectedNetworkDevice.Value = null;
            }


            CheckSetOpenNetworkDeviceCmdLinkVisibility();
        }

        /// <summary>
        /// Everything starts collapsed, so with no selection or in topology view all entries and
        /// both command links end up collapsed. A media-center device only shows the open entry.
        /// Any other device always shows the description entry and gets open, HTTP, media and
        /// firmware entries from the matching vml checks; the firmware entry shows if either
        /// firmware check passes.
        /// </summary>
        void CheckSetOpenNetworkDeviceCmdLinkVisibility()
        {
            Visibility visOpenContextMenu = Visibility.Collapsed;
            Visibility visHTTP = Visibility.Collapsed;
            Visibility visItemChangeDescription = Visibility.Collapsed;
            Visibility visUPNPOpenableMenu = Visibility.Collapsed;
            Visibility visUpdateHomePlugContextMenu = Visibility.Collapsed;
            
            if (SelectedNetworkDevice != null && SelectedNetworkDevice.Value != null && SelectedNetworkDevice.Value.Value != null && _IsListViewActive)
            {
                if (SelectedNetworkDevice.Value.Value.IsMedienCenterDevice)
                {
                    visOpenContextMenu = Visibility.Visible;
                }
                else
                {
                    visItemChangeDescription = Visibility.Visible;

                    if (vml.IsNetbiosOpenable(SelectedNetworkDevice.Value.Value))
                    {
                        visOpenContextMenu = Visibility.Visible;
                    }
                    if (vml.IsHTTPOpenable(SelectedNetworkDevice.Value.Value))
                    {
                        visHTTP = Visibility.Visible;
                    }
                    if (vml.IsUPnPOpenable(SelectedNetworkDevice.Value.Value))
                    {
                        visUPNPOpenableMenu = Visibility.Visible;
                    }
                    if (vml.IsHomeplugUpdateable(SelectedNetworkDevice.Value.Value))
                    {
                        visUpdateHomePlugContextMenu = Visibility.Visible;
                    }
                    if (vml.IsSpW100RepeaterUpdateable(SelectedNetworkDevice.Value.Value))
                    {
                        visUpdateHomePlugContextMenu = Visibility.Visible;
                    }
                }
            }
            // The open and description command links mirror their context-menu entries, so both
            // surfaces always agree.
            _cctListOpenSelectedNWD.Visibility.Value = visOpenContextMenu;
            _cctListChangeSelectedNWDDescription.Visibility.Value = visItemChangeDescription;
            OpenNetworkDeviceCmdLinkVisibility.Value = visOpenContextMenu;
            ChangeDescriptionCmdLinkVisibility.Value = visItemChangeDescription;
            _cctListOpenSelectedNWDHttp.Visibility.Value = visHTTP;
            _cctListOpenSelectedNWDMedia.Visibility.Value = visUPNPOpenableMenu;
            _cctListUpdateFirmwareSelectedNWD.Visibility.Value = visUpdateHomePlugContextMenu;
        }        

        internal void OpenClickedElement(ObmeRia.MView.DatabindingHelper.MViewType<MViewType<VMDNetworkDevice>> clickedNetworkDevice)
        {
            // Unwraps the nested selection holder; any empty level ends the call without action.
            if (clickedNetworkDevice == null || clickedNetworkDevice.Value == null || clickedNetworkDevice.Value.Value == null)
                return;

            OpenClickedElement(clickedNetworkDevice.Value.Value);
        }

        internal void OpenClickedElement(VMDNetworkDevice clickedNetworkDevice)
        {
            // The current selection is read only for the debug output; the action uses the device
            // that was passed in.
            MViewType<VMDNetworkDevice> selection = SelectedNetworkDevice.Value;

            Debug("OpenClickedElement: selection='" + selection);

            if (clickedNetworkDevice == null)
                return;

            // Media-center devices open the media center. Any other device is handled only if
            // IsSignaled is true and its state is Visible; the first capability that applies wins,
            // in the order NetBIOS open, HTTP, UPnP media, HomePlug update, SpW100 update.
            // Example: a device that is both NetBIOS- and HTTP-openable opens through OnCMDOpen,
            // and one that is not signaled gets no action.
            if (clickedNetworkDevice.IsMedienCenterDevice)
            {
                vml.OnCMDOpenMedienCenter();
            }
            else if (clickedNetworkDevice.IsSignaled && (clickedNetworkDevice.VisibilityState == MVNetworkDeviceVisibility.Visible))
            {
                if (vml.IsNetbiosOpenable(clickedNetworkDevice))
                {
                    vml.OnCMDOpen(clickedNetworkDevice);
                }
                else if (vml.IsHTTPOpenable(clickedNetworkDevice))
                {
                    vml.OnCMDOpenHTTP(clickedNetworkDevice);
                }
                else if (vml.IsUPnPOpenable(clickedNetworkDevice))
                {
                    vml.OnCMDOpenMedia(clickedNetworkDevice);
                }
                else if (vml.IsHomeplugUpdateable(clickedNetworkDevice))
                {
                    vml.UpdateHomePlugFirmware(clickedNetworkDevice);
                }
                else if (vml.IsSpW100RepeaterUpdateable(clickedNetworkDevice))
                {
                    vml.UpdateSpW100RepeaterFirmware(clickedNetworkDevice);
                }
            }
        }

        #region listview update scheduling

        //! Triggers overview call every X seconds without passing alive devices
        //! Triggers overview call on all devices every Y minutes
        //! X is refreshTimerInterval (currently 4s)
        //! Y is currently 2 minutes
        public void StartTopoRefreshTimer()
        {
            // The callback runs on a thread-pool thread, 500 ms after start and then every
            // refreshTimerInterval milliseconds, until StopTopoRefreshTimer disposes the timer.
            _completeRefreshTimer = new System.Threading.Timer(
                 completeRefreshTimerCB,
                 null,
                 500,
                 refreshTimerInterval
             );
        }

        public void StopTopoRefreshTimer()
        {
            // After Dispose no further ticks are started; setting the field to null makes repeated
            // stop calls harmless and lets StartTopoRefreshTimer create a new timer.
            if (_completeRefreshTimer != null)
            {
                _completeRefreshTimer.Dispose();
                _completeRefreshTimer = null;
            }
        }


        #endregion

        private void completeRefreshTimerCB(object state)
        {
            // Posted to vml's dispatcher at ApplicationIdle priority, so RefreshListFromTimer runs
            // on that thread only when higher-priority work such as input and rendering has been
            // processed. The returned operation is kept in a local and not used.
            DispatcherOperation dispatcherOperation = vml.GetDispatcher().BeginInvoke(
                DispatcherPriority.ApplicationIdle,
                new DispatcherOperationCallback(RefreshListFromTimer),
                null);

        }

        #region Group GW Stuff
        /// <summary>
        /// Per group, the first item's AdapterDefaultGW is taken as the gateway address. Among the
        /// group's items, the first one whose IP equals it, in a group of more than one item, with
        /// state Visible and IsSignaled, is marked IsDefaultGW; all others are cleared. Example: in
        /// [PC with AdapterDefaultGW A, router with IP A] the router is marked. Each item then
        /// receives that gateway, or a placeholder, through SetGWInfosForEachElementInGroup.
        /// </summary>
        private void DoDefaultGatewayStuff()
        {
            Debug("DoDefaultGatewayStuff...StartBlock");
            ListCollectionView lcv = NetworkDevicesTopo.View;
            if (lcv.Groups == null)
                return;
            foreach (CollectionViewGroup group in lcv.Groups)
            {
                Debug("DoDefaultGatewayStuff...StartGroup");

                if (group.Items == null)
                    continue;

                defaultGWInGroup.Value = null;
                string defGateway = null;

                // The group's first item decides which gateway address is searched for in the
                // whole group.
                MViewType<VMDNetworkDevice> firstItemInGroup = group.Items[0] as MViewType<VMDNetworkDevice>;
                if (null != firstItemInGroup)
                {
                    defGateway = firstItemInGroup.Value.AdapterDefaultGW;
                }

                #region Wenn Suchstring NICHT Leer, Suche in der aktuellen Gruppe den fix passenden Eintrag und markiere ihn
                if (null != defGateway)
                {
                    foreach (MViewType<VMDNetworkDevice> item in group.Items)
                    {
                        if (item.Value.IP == defGateway)
                        {
                            if (group.Items.Count > 1)
                            {
                                if (defaultGWInGroup.Value == null)
                                {                        
                                    if (item.Value.VisibilityState == MVNetworkDeviceVisibility.Visible)
                                    {
                                        if (item.Value.IsSignaled)
                                        {
                                            defaultGWInGroup.Value = item.Value;                                            
                                            item.Value.IsDefaultGW = true;
                                            // continue skips the reset below, so only the matched
                                            // gateway keeps IsDefaultGW; once defaultGWInGroup is
                                            // set, later matching items fall through and are
                                            // cleared.
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                        item.Value.IsDefaultGW = false;
                    }

                    //Set Defaut Gateway to all 
                    if (null != defaultGWInGroup.Value)
                    {
                        // Every item in the group, the gateway included, is pointed at the gateway
                        // found.
                        SetGWInfosForEachElementInGroup(group, defaultGWInGroup.Value);
                    }
                    else
                    {
                        SetGWInfosForEachElementInGroup(group, null);
                    }

                    //Debug
                    if (defaultGWInGroup.Value != null && defaultGWInGroup.Value.IsDefaultGW && defaultGWInGroup.Value.GetFilterVisibility())
                    {
                        Debug("IsHavingNoDefaultGW=False" + " GW = " + defaultGWInGroup.Value.Name);
                    }

                }
                #endregion
                else
                {
                    // When the first item reports no gateway address, the group's items receive
                    // the placeholder gateway.
                    SetGWInfosForEachElementInGroup(group, null);
                }
            }

        }

        private void SetGWInfosForEachElementInGroup(CollectionViewGroup group, VMDNetworkDevice gw)
        {
            // A missing gateway is replaced by a new device of type Unknown, so
            // OnlyComputerExtDefaultGW is never set to null here; all items of the group share
            // that one placeholder instance.
            if (gw == null)
                gw = new VMDNetworkDevice() { Type = MVNetworkDeviceType.Unknown };
            foreach (MViewType<VMDNetworkDevice> item in group.Items)
            {
                item.Value.OnlyComputerExtDefaultGW = gw;
            }
        }
        #endregion

        #region filters

        public void ActivateFilterOnNetworkDeviceLists()
        {            
            // Both views use the same predicate, so a device hidden from the list is also hidden
            // from the topology, and SelectedNetworkDevice_PropertyChanged checks selections
            // against the same rule.
            NetworkDevices.View.Filter = new Predicate<object>(this.FilterIVMDFilterVisibilityCallback);
            NetworkDevicesTopo.View.Filter = new Predicate<object>(this.FilterIVMDFilterVisibilityCallback);
        }

        public void DeActivateFilterOnNetworkDeviceLists()
        {
            // Removal goes through the collections' AddFilter with null rather than assigning
            // View.Filter directly as ActivateFilterOnNetworkDeviceLists does.
            NetworkDevices.AddFilter(null);
            NetworkDevicesTopo.AddFilter(null);
        }

        //! Filter signaled but not visible items from list or topo
        private bool FilterIVMDFilterVisibilityCallback(object item)
        {
            // Null items, items that are not MViewType<VMDNetworkDevice> and empty wrappers are
            // kept; for any other item the device's own GetFilterVisibility result decides.
            bool bRet = true;
            if (item == null)
            {
                return bRet;
            }
            MViewType<VMDNetworkDevice> itemNwD = item as MViewType<VMDNetworkDevice>;
            if (null == itemNwD || itemNwD.Value == null)
            {
                return bRet;
            }
            // VMDNetworkDevice is assigned straight to IVMDFilterVisibility, so the device type
            // implements that interface and supplies the visibility rule.
            IVMDFilterVisibility itemFilterVisibility = itemNwD.Value;
            if (null != itemFilterVisibility)
            {
                bRet = itemFilterVisibility.GetFilterVisibility();
            }
            return bRet;
        }

        public override void StopAnimations()
        {
            // Disposing the one-shot timer keeps its callback from being started later; the
            // animated flag is cleared directly here instead of through the timer.
            if (_timerRefreshList != null)
                _timerRefreshList.Dispose();
            BtnRefreshListIsAnimated.Value = false;
        }
        #endregion

        private void Debug(string str)
        {
        }

        private object RefreshListFromTimer(object state)
        {
            // A full update with list clear runs when more than two minutes have passed since the
            // last one, otherwise a plain update. Example: with ticks every 4 s and a clear at
            // 10:00:00, ticks up to 10:02:00 update without clearing and the first tick after that
            // clears again and resets the time. The first tick always clears because the field
            // starts at DateTime.MinValue.
            if (DateTime.Now > _lastRefreshWithListClearFromTimer.AddMinutes(2))
            {
                vml.UpdateList(true);
                _lastRefreshWithListClearFromTimer = DateTime.Now;
            }
            else
            {
                vml.UpdateList(false);
            }
            // Runs after either kind of update on every tick.
            vml.pageCalledWithSelection();
            // DispatcherOperationCallback must return an object; null is returned because the
            // result of the posted operation is not used.
            return null;
        }
#endregion        
    }
}
