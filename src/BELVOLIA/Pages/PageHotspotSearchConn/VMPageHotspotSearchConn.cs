/*
 * View model for the hotspot search and connection page. It holds the observable values the view
 * binds to and passes user actions on to its companion VMLPageHotspotSearchConn object. Each
 * routed command has a CommandBinding whose Executed handler calls a matching OnCMD method on vml.
 * The two result-list menu targets and the two login-data targets do the same through their own
 * Executed events. When SelectedHotSpot raises a change notification, vml receives the selected
 * row, the whole result table and both result menu targets. The public MViewType values and the
 * two Update helpers at the end are how the page's state is changed from outside.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using System.ComponentModel;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using A;

namespace BELVOLIA.Pages.PageHotspotSearchConn
{
    /// <summary>
    /// All work is delegated to the VMLPageHotspotSearchConn reached through the vml property. This
    /// class only creates the bindable containers and wires events to it.
    /// </summary>
    class VMPageHotspotSearchConn : VMPageBase
    {
        /// <summary>
        /// Menu targets for the search result list. The constructor fills it once, with the
        /// show-map target first and the distance-search target second.
        /// </summary>
        private ObservableCollection<CustomCommandTarget> _customCommandTargetsHotSpotSearchResults;
        #region commands
        /// <summary>
        /// These static routed commands are shared by all instances. Each instance attaches its own
        /// CommandBinding in the constructor. Under WPF routing, the instance whose binding sits in
        /// the element's CommandBindings handles the command.
        /// </summary>
        public static readonly RoutedCommand CMDSolveWlanProblem = new RoutedCommand(R.B(31356), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDConnectHotSpot = new RoutedCommand(R.B(31395), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDDisconnectHotSpot = new RoutedCommand(R.B(31430), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDEditHotSpot = new RoutedCommand(R.B(31471), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDNoHotSpotCustomer = new RoutedCommand(R.B(31500), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDHotSpotOptions = new RoutedCommand(R.B(31541), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDSearchHotSpot = new RoutedCommand(R.B(31576), typeof(VMPageHotspotSearchConn));
        public static readonly RoutedCommand CMDStartLocalHotspotSearch = new RoutedCommand(R.B(31609), typeof(VMPageHotspotSearchConn));
        #endregion
        
        /// <summary>
        /// Sets the page's initial state. The search info text, the login data area and the
        /// new-login-data input are visible. The result grid, result info, bold header, solve-WLAN
        /// button and connect/disconnect controls are collapsed. Commands and menu targets are
        /// wired after all value containers exist.
        /// </summary>
        public VMPageHotspotSearchConn()
        {
            // Both login-data targets start visible. UpdateLoginDataButtons later shows or
            // collapses them together.
            CCTChangeLoginData = new CustomCommandTarget();
            CCTChangeLoginData.Executed += new CustomMenuItemEventHandler(CCTChangeLoginData_Executed);
            CCTChangeLoginData.Visibility.Value = Visibility.Visible;

            CCTDeleteLoginData = new CustomCommandTarget();
            CCTDeleteLoginData.Executed += new CustomMenuItemEventHandler(CCTDeleteLoginData_Executed);
            CCTDeleteLoginData.Visibility.Value = Visibility.Visible;

            // LoginDataState starts as an empty string, while the other text values start as null.
            LoginDataState = new MViewType<string>(string.Empty);
            LoginDataStateVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            IsHotSpotConnectable = new MViewType<Visibility>(Visibility.Collapsed);
            IsHotSpotDisconnectable = new MViewType<Visibility>(Visibility.Collapsed);
            IsLoginDataAvailable = new MViewType<Visibility>(Visibility.Visible);
            // The local search text starts as null. The start-local-search handler passes it on
            // unchanged, so vml can receive null before the user types anything.
            LocalHotSpotSearchString = new MViewType<string>(null);
            HotSpotSearchResults = new MViewType<DataTable>(null);
            CMDSolveWlanProblemVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            HeaderDescriptionBoldVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            HeaderDescriptionBold = new MViewType<string>(null);
            HotSpotSearchResultsVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            HotSpotSearchInfoTextVisibility = new MViewType<Visibility>(Visibility.Visible);
            HotSpotSearchResultInfoVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            HotSpotSearchResultInfoDescription = new MViewType<string>(null);
            HotSpotSearchResultInfoBottomVisibility = new MViewType<Visibility>(Visibility.Collapsed);

            // This subscription makes every change notification from the selection container reach
            // vml through SelectedHotSpot_PropertyChanged.
            SelectedHotSpot = new MViewType<DataRowView>(null);
            SelectedHotSpot.PropertyChanged += new PropertyChangedEventHandler(SelectedHotSpot_PropertyChanged);

            HeaderDescription = new MViewType<string>(null);
            ScrollHotSpotItemIntoView = new MViewType<object>(null);
            InputLoginDataText = new MViewType<string>(null);
            InputLoginDataDescription = new MViewType<string>(null);
            InputLoginDataVisibility = new MViewType<Visibility>(Visibility.Visible);
            AutoCompletionList = new MViewType<List<string>>(null);
            IsHotSpotSearchResultColumnDistanceVisible = new MViewType<bool>(false);
            ForceViewRefreshSort = new DataBindingFunctionInvoker();
            InvokeDistanceColumnSort = new DataBindingFunctionInvoker();

            // Attach Bindings
            BindingCMDSolveWlanProblem = new CommandBinding(CMDSolveWlanProblem);
            BindingCMDSolveWlanProblem.Executed += new ExecutedRoutedEventHandler(BindingCMDSolveWlanProblem_Executed);

            BindingCMDConnectHotSpot = new CommandBinding(CMDConnectHotSpot);
            BindingCMDConnectHotSpot.Executed += new ExecutedRoutedEventHandler(BindingCMDConnectHotSpot_Executed);

            BindingCMDEditHotSpot = new CommandBinding(CMDEditHotSpot);
            BindingCMDEditHotSpot.Executed += new ExecutedRoutedEventHandler(BindingCMDEditHotSpot_Executed);

            BindingCMDNoHotSpotCustomer = new CommandBinding(CMDNoHotSpotCustomer);
            BindingCMDNoHotSpotCustomer.Executed += new ExecutedRoutedEventHandler(BindingCMDNoHotSpotCustomer_Executed);

            BindingCMDHotSpotOptions = new CommandBinding(CMDHotSpotOptions);
            BindingCMDHotSpotOptions.Executed += new ExecutedRoutedEventHandler(BindingCMDHotSpotOptions_Executed);

            BindingCMDSearchHotSpot = new CommandBinding(CMDSearchHotSpot);
            BindingCMDSearchHotSpot.Executed += new ExecutedRoutedEventHandler(BindingCMDSearchHotSpot_Executed);

            BindingCMDStartLocalHotspotSearch = new CommandBinding(CMDStartLocalHotspotSearch);
            BindingCMDStartLocalHotspotSearch.Executed += new ExecutedRoutedEventHandler(BindingCMDStartLocalHotspotSearch_Executed);

            BindingCMDDisconnectHotSpot = new CommandBinding(CMDDisconnectHotSpot);
            BindingCMDDisconnectHotSpot.Executed += new ExecutedRoutedEventHandler(BindingCMDDisconnectHotSpot_Executed);

            // Uses the CommandBinding overload that takes the handler directly. The command is the
            // auto-complete text box's delayed text-changed command, not one declared in this
            // class.
            BindingCMDTextChangedDelayed = new CommandBinding(ObmeRia.View.Controls.AutoCompleteTextBox.CMDTextChangedDelayed, BindingCMDTextChangedDelayed_Executed);

            _customCommandTargetsHotSpotSearchResults = new ObservableCollection<CustomCommandTarget>();

            // The show-map and distance-search targets are kept in fields as well as in the
            // collection. This lets SelectedHotSpot_PropertyChanged hand them to vml along with
            // the selection.
            _cctHSSearchResultsShowMap = new CustomCommandTarget(R.B(31262), ImageLoaderExt.GetImageFromEnum(ImagesEnum.TransparentMap16_16), null);
            _cctHSSearchResultsShowMap.Executed += new CustomMenuItemEventHandler(_cctHSSearchResultsShowMap_Executed);

            _cctHSSearchResultsDistanceSearch = new CustomCommandTarget(R.B(31289), ImageLoaderExt.GetImageFromEnum(ImagesEnum.TransparentEarth16_16), null);
            _cctHSSearchResultsDistanceSearch.Executed += new CustomMenuItemEventHandler(_cctHSSearchResultsDistanceSearch_Executed);

            _customCommandTargetsHotSpotSearchResults.Add(_cctHSSearchResultsShowMap);
            _customCommandTargetsHotSpotSearchResults.Add(_cctHSSearchResultsDistanceSearch);
        }

        /// <summary>
        /// Resolved through the base class on every access rather than cached. The command handlers
        /// below check it for null and drop the action when no VML is attached.
        /// </summary>
        public VMLPageHotspotSearchConn vml
        {
            get { return GetVML<VMLPageHotspotSearchConn>(); }
        }

        #region visual model values
        public MViewType<Visibility> IsHotSpotConnectable {get; set;}
        public MViewType<Visibility> IsHotSpotDisconnectable { get; set; }
        public MViewType<Visibility> IsLoginDataAvailable { get; set; }
        public MViewType<Visibility> CMDSolveWlanProblemVisibility { get; set; }
        #endregion

        #region binding command properties
        public CommandBinding BindingCMDSolveWlanProblem { get; private set; }
        #endregion

        #region binding command event handler
        /// <summary>
        /// Forwards the solve-WLAN command to vml and ignores the sender and the command parameter.
        /// </summary>
        private void BindingCMDSolveWlanProblem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }

            vml.OnCMDSolveWlanProblem();
        }
        #endregion

        #region binding command for CMDConnectHotSpot command
        /// <summary>
        /// Has an explicit backing field, but behaves like the auto-properties used for the other
        /// bindings: it is set once in the constructor and is read-only from outside.
        /// </summary>
        private CommandBinding _bindingCMDConnectHotSpot;
        public CommandBinding BindingCMDConnectHotSpot
        {
            get
            {
                return _bindingCMDConnectHotSpot;
            }
            private set
            {
                _bindingCMDConnectHotSpot = value;
            }
        }
        #endregion

        /// <summary>
        /// Forwards connect to vml. The handler passes no hotspot, so vml must take the target from
        /// its own state.
        /// </summary>
        private void BindingCMDConnectHotSpot_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDConnectHotSpot();
        }


        public CommandBinding BindingCMDDisconnectHotSpot { get; private set; }

        /// <summary>
        /// Forwards disconnect to vml. Like connect, it passes no command parameter.
        /// </summary>
        private void BindingCMDDisconnectHotSpot_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDDisconnectHotSpot();
        }
        

        public CommandBinding BindingCMDEditHotSpot {get; private set;}

        /// <summary>
        /// The edit command and the CCTChangeLoginData target both end in vml.OnCMDEditHotSpot.
        /// </summary>
        private void BindingCMDEditHotSpot_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDEditHotSpot();
        }

        public CommandBinding BindingCMDNoHotSpotCustomer { get; private set; }
        private void BindingCMDNoHotSpotCustomer_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDNoHotSpotCustomer();
        }

        public CommandBinding BindingCMDHotSpotOptions { get; private set; }
        private void BindingCMDHotSpotOptions_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDHotSpotOptions();
        }


        public CommandBinding BindingCMDSearchHotSpot { get; private set; }
        private void BindingCMDSearchHotSpot_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDSearchHotSpot();
        }


        public CommandBinding BindingCMDStartLocalHotspotSearch { get; private set; }
        /// <summary>
        /// Passes the current value of LocalHotSpotSearchString rather than the command parameter.
        /// That value is null until the view writes to it.
        /// </summary>
        private void BindingCMDStartLocalHotspotSearch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDStartLocalHotspotSearch(LocalHotSpotSearchString.Value);
        }

        public MViewType<string> LocalHotSpotSearchString { get; set; }


        /// <summary>
        /// The result table is null until vml supplies one. Selection and distance-search handlers
        /// pass it along as it stands, including null.
        /// </summary>
        public MViewType<DataTable> HotSpotSearchResults { get; set; }
        #region HotSpotSearchResults.HotSpotSearchResultsVisibility
        public MViewType<Visibility> HotSpotSearchResultsVisibility { get; set; }
        #endregion

        #region HotSpotSearchInfoTextVisibility
        public MViewType<Visibility> HotSpotSearchInfoTextVisibility { get; set; }
        #endregion


        public MViewType<Visibility> HotSpotSearchResultInfoVisibility { get; set; }
        public MViewType<Visibility> HotSpotSearchResultInfoBottomVisibility { get; set; }
        public MViewType<string> HotSpotSearchResultInfoDescription { get; set; }

        /// <summary>
        /// The collection instance is created once and never replaced. Only its contents could
        /// change.
        /// </summary>
        public ObservableCollection<CustomCommandTarget> CustomCommandTargetsHotSpotSearchResults
        {
            get
            {
                return _customCommandTargetsHotSpotSearchResults;
            }
        }
        private CustomCommandTarget _cctHSSearchResultsDistanceSearch;
        private CustomCommandTarget _cctHSSearchResultsShowMap;

        /// <summary>
        /// Ignores the sender and parameter; the map action needs no arguments from this class.
        /// </summary>
        private void _cctHSSearchResultsShowMap_Executed(object sender, object parameter)
        {
            if (vml == null) { return; }
            vml.OnCMDShowMap();
        }

        /// <summary>
        /// Passes the selected row and the full result table. Either can be null: both containers
        /// start with null.
        /// </summary>
        private void _cctHSSearchResultsDistanceSearch_Executed(object sender, object parameter)
        {
            if (vml == null) { return; }
            vml.OnCMDDistanceSearch(SelectedHotSpot.Value, HotSpotSearchResults.Value);
        }

        #region SelectedHotSpot
        /// <summary>
        /// Its PropertyChanged event is subscribed in the constructor, so setting a new value here
        /// notifies vml.
        /// </summary>
        public MViewType<DataRowView> SelectedHotSpot { get; set; }
        #endregion
        
        public MViewType<string> HeaderDescription { get; set; }
        public MViewType<object> ScrollHotSpotItemIntoView { get; set; }

        public MViewType<string> InputLoginDataText { get; set; }
        public MViewType<string> InputLoginDataDescription { get; set; }
        public MViewType<Visibility> InputLoginDataVisibility { get; set; }




        public MViewType<Visibility> HeaderDescriptionBoldVisibility { get; set; }
        public MViewType<string> HeaderDescriptionBold { get; set; }


        public MViewType<List<string>> AutoCompletionList { get; set; }
        public MViewType<bool> IsHotSpotSearchResultColumnDistanceVisible { get; set; }

        public DataBindingFunctionInvoker ForceViewRefreshSort { get; set; }

        /// <summary>
        /// invokes a sort for the hot spot result datagrid for the distance column.
        /// </summary>
        public DataBindingFunctionInvoker InvokeDistanceColumnSort { get; set; }

        public CustomCommandTarget CCTChangeLoginData { get; private set; }
        public CustomCommandTarget CCTDeleteLoginData { get; private set; }

        /// <summary>
        /// Forwards login-data deletion to vml.
        /// </summary>
        private void CCTDeleteLoginData_Executed(object sender, object parameter)
        {
            vml.OnCMDDeleteLoginData();
        }

        /// <summary>
        /// Changing login data reuses the same vml edit action as CMDEditHotSpot.
        /// </summary>
        private void CCTChangeLoginData_Executed(object sender, object parameter)
        {
            vml.OnCMDEditHotSpot();
        }

        public MViewType<string> LoginDataState { get; set; }
        public MViewType<Visibility> LoginDataStateVisibility { get; set; }

        /// <summary>
        /// Does not look at e.PropertyName, so it forwards on any notification from the selection
        /// container. It passes the current row (possibly null), the result table and both result
        /// menu targets.
        /// </summary>
        void SelectedHotSpot_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (vml == null) { return; }
            vml.UpdateSelectedHotspot(SelectedHotSpot.Value, HotSpotSearchResults.Value, _cctHSSearchResultsShowMap, _cctHSSearchResultsDistanceSearch);
        }

        /// <summary>
        /// Asks vml to connect directly instead of going through CMDConnectHotSpot, so no routed
        /// command or CommandBinding is involved.
        /// </summary>
        internal void SelectedHotSpotDoubleClicked()
        {
            vml.ConnectToHotSpot();
        }

        /// <summary>
        /// Delayed text changed event, use this to start an auto-complete search
        /// </summary>
        public CommandBinding BindingCMDTextChangedDelayed { get; private set; }
        /// <summary>
        /// The command parameter carries the typed text. A parameter that is not a string reaches
        /// vml as null because of the as-cast.
        /// </summary>
        private void BindingCMDTextChangedDelayed_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml == null) { return; }
            vml.OnCMDTextChangedDelayed(e.Parameter as string);
        }
        
        /// <summary>
        /// Maps the flag to Visible or Collapsed and applies it to both login-data targets at once.
        /// Collapsed, unlike Hidden, frees the layout space. For example, false hides change and
        /// delete together, and true shows both.
        /// </summary>
        public void UpdateLoginDataButtons(bool isVisible)
        {
            Visibility visibility = Visibility.Collapsed;
            if (isVisible)
            {
                visibility = Visibility.Visible;
            }

            CCTChangeLoginData.Visibility.Value = visibility;
            CCTDeleteLoginData.Visibility.Value = visibility;
        }

        /// <summary>
        /// Uses the same true-to-Visible, false-to-Collapsed mapping, but only for the login-data
        /// input area. The change and delete targets are not touched.
        /// </summary>
        public void UpdateNewLoginDataLink(bool isVisible)
        {
            Visibility visibility = Visibility.Collapsed;
            if (isVisible)
            {
                visibility = Visibility.Visible;
            }

            InputLoginDataVisibility.Value = visibility;
        }
    }
}
