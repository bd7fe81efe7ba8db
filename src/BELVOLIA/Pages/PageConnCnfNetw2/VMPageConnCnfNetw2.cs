/*
 * Backs a network connection page with two lists, the user's saved connections and nearby WLAN
 * networks, each with its own selected item and set of action buttons. The constructor wires
 * routed commands and button targets to handlers, and every handler passes the chosen connection
 * to the vml object, which does the actual connect, disconnect, edit, delete, refresh and WPS
 * work. Changing either selection recomputes which action buttons are visible, based on the
 * connection's state and the flags it exposes. Refresh commands turn on a button animation flag
 * that a one-shot timer clears ten seconds later, and StopAnimations ends both early. A
 * multi-value converter turns two expander states into a grid row height.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace BELVOLIA.Pages.PageConnCnfNetw2
{
    /// <summary>
    /// The handlers here only read selections and toggle button visibilities; all connection work
    /// goes through vml.
    /// </summary>
    public class VMPageConnCnfNetw2 : ObmeRia.MView.BaseClasses.VMPageBaseEx<VMLPageConnCnfNetw2>
    {
        #region Singleton commands Declaration
        #region CMDSolveWlanProblem
        /// <summary>
        /// The command is static and shared by all instances. Its text comes from the translated
        /// resource, and the owner type ties it to this class. Each instance attaches its own
        /// handler through the matching CommandBinding property, and the view must register that
        /// binding before the command can run.
        /// </summary>
        public static readonly RoutedCommand CMDSolveWlanProblem = new RoutedCommand(TT(TextResourcesString.WLANCannotConnect),typeof(VMPageConnCnfNetw2));
        /// <summary>
        /// The setter is private, so the binding is created once in the constructor and the view
        /// only reads it.
        /// </summary>
        public CommandBinding BindingCMDSolveWlanProblem { get; private set; }

        void BindingCMDSolveWlanProblem_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // No parameter or selection is passed along here, unlike the list actions below.
            vml.CMDSolveWlanProblem();
        }
        #endregion

        #region CMDRefreshMyConnections

        public static readonly RoutedCommand CMDRefreshMyConnections = new RoutedCommand(TT(TextResourcesString.Refresh), typeof(VMPageConnCnfNetw2));
        public CommandBinding BindingCMDRefreshMyConnections { get; private set; } 

        void BindingCMDRefreshMyConnections_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BtnRefreshIsAnimatedMyConnections.Value = true;
            // This is a one-shot timer. A due time of _refreshTimeMs (10000 ms) and a period of -1
            // make the callback run once, about ten seconds after the press, on a thread-pool
            // thread, and clear the spinner flag. The field keeps the timer referenced so
            // StopAnimations can dispose it.
            _timerRefreshMyConnections = new System.Threading.Timer((o) => { BtnRefreshIsAnimatedMyConnections.Value = false; }, null, _refreshTimeMs, -1);
        }
        #endregion

        #region CMDConnectionCategory

        public static readonly RoutedCommand CMDConnectionCategory = new RoutedCommand(TT(TextResourcesString.ConnectionCategory), typeof(VMPageConnCnfNetw2));
        public CommandBinding BindingCMDConnectionCategory { get; private set; }

        void BindingCMDConnectionCategory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //NOTE: the parameter arrives untyped, so it is cast inside the Executed handler

            if (e != null && e.Parameter != null && e.Parameter is VMDConnection)
            {
                // The is-check above guarantees that this as-cast yields a non-null connection.
                // Parameters of any other type fall through and nothing happens.
                VMDConnection newSelectedCategory = e.Parameter as VMDConnection; //This is the value we pass through the XAML
                vml.CMDConnectionCategory(newSelectedCategory);
            }
        }
        #endregion

        #region CMDRefreshWLANList
        public static readonly RoutedCommand CMDRefreshWLANList = new RoutedCommand(TT(TextResourcesString.RefreshWLANNetworks), typeof(VMPageConnCnfNetw2));

        public CommandBinding BindingCMDRefreshWLANList { get; private set; }

        void BindingCMDRefreshWLANList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            BtnRefreshIsAnimatedWLANConnections.Value = true;
            // The animation flag is set before the vml call, so the button shows activity during
            // the refresh. The timer below then clears the flag after _refreshTimeMs, whenever the
            // refresh itself finishes.
            vml.CMDRefreshWLANList();
            _timerRefreshWLANConnections = new System.Threading.Timer((o) => { BtnRefreshIsAnimatedWLANConnections.Value = false; }, null, _refreshTimeMs, -1);
        }
        #endregion
        #endregion
        #region Singleton commands handling functions
        #region cmiNewConnection_Executed (auto action)
        void cmiMyConnectionsNewConnection_Executed(object sender, object parameter)
        {
        }
        #endregion
        #region cmiMyConnectionsConnectSelectedConn_Executed (auto action)
        /// <summary>
        /// Runs only when a My Connections entry is selected. vml receives the inner Value, which
        /// is the connection itself, not the list wrapper.
        /// </summary>
        void cmiMyConnectionsConnectSelectedConn_Executed(object sender, object parameter)
        {
            if (SelectedConnectionMyConnections.Value != null)
                vml.CMDConnectSelectedConn(SelectedConnectionMyConnections.Value.Value);
        }
        #endregion
        #region cmiMyConnectionsDisconnectSelectedconn_Executed (auto action)
        void cmiMyConnectionsDisconnectSelectedconn_Executed(object sender, object parameter)
        {
            if (SelectedConnectionMyConnections.Value != null)
            {
                vml.CMDDisconnectSelectedConn(SelectedConnectionMyConnections.Value.Value);
                // Recomputes the WLAN action visibilities right away after the disconnect request,
                // instead of waiting for the WLAN selection to change.
                UpdateButtonWLANEnableStates();
            }
        }
        #endregion
        #region cmiMyConnectionsOpnSelectedConnCnf_Executed (auto action)
        void cmiMyConnectionsOpnSelectedConnCnf_Executed(object sender, object parameter)
        {
            // Opens the configuration for the selected saved connection. The button is only made
            // visible when CanEditEntry is true and the connection is not Connected.
            if (SelectedConnectionMyConnections.Value != null)
                vml.CMDOpenSelectedConnCnfExc(SelectedConnectionMyConnections.Value.Value);
        }
        #endregion
        #region cmiMyConnectionsDeleteSelectedConnConn_Executed (auto action)
        void cmiMyConnectionsDeleteSelectedConn_Executed(object sender, object parameter)
        {
            // The Delete button is only made visible when the selected connection reports
            // CanDelete, but this guard checks only that there is a selection.
            if (SelectedConnectionMyConnections.Value != null)
            {
                vml.CMDDeleteSelectedConn(SelectedConnectionMyConnections.Value.Value);
            }
        }
        #endregion

        #region cmiWLANConnectSelectedWLAN_Executed (auto action)
        void cmiWLANConnectSelectedWLAN_Executed(object sender, object parameter)
        {
            // The same vml connect call serves both lists. The double-click path for WLAN uses
            // CMDConnectSelectedConnWLAN instead.
            if (SelectedConnectionWLAN.Value != null)
                vml.CMDConnectSelectedConn(SelectedConnectionWLAN.Value.Value);
        }
        #endregion
        #region cmiWLANDisconnectSelectedWLAN_Executed (auto action)
        void cmiWLANDisconnectSelectedWLAN_Executed(object sender, object parameter)
        {
            if (SelectedConnectionWLAN.Value != null)
                vml.CMDDisconnectSelectedConn(SelectedConnectionWLAN.Value.Value);
        }
        #endregion
        #region _cctWLANStartWPSConfig4SelectedWLAN_Executed (auto action)
        void _cctWLANStartWPSConfig4SelectedWLAN_Executed(object sender, object parameter)
        {
            // currentSelectedWLAN holds the connection, or null when nothing is selected. The call
            // below runs only when the outer selection holder is set.
            VMDConnection currentSelectedWLAN = SelectedConnectionWLAN.Value != null ? SelectedConnectionWLAN.Value.Value : null;
            if (SelectedConnectionWLAN.Value != null)
                vml.CMDStartWPSConfig4SelectedWLAN(currentSelectedWLAN);
        }
        #endregion
        #endregion


        #region temporal AutomaticGeneration of CMD items
        //Singleton  items
        public MViewType<MViewType<VMDConnection>>          SelectedConnectionMyConnections { get; set; }
        /// <summary>
        /// Holds the saved-connection list entries, each wrapped in its own MViewType. At design
        /// time it is filled with three sample entries.
        /// </summary>
        public CustomObservableCollection<MViewType<VMDConnection>>     Connections { get; set; }
        public CustomObservableCollection<MViewType<VMDConnection>>     ConnectionsWLAN { get; set; }
        /// <summary>
        /// The selection has two layers: the outer holder's Value is the selected list entry, and
        /// that entry's Value is the connection. Either layer can be null, which is why the update
        /// methods test both. The constructor subscribes to the outer holder's PropertyChanged.
        /// </summary>
        public MViewType<MViewType<VMDConnection>>          SelectedConnectionWLAN { get; set; }
        
        /// <summary>
        /// FilterOptions, SelectedFilter and the height properties below are not assigned in the
        /// constructor and stay null until set from outside.
        /// </summary>
        public MViewType<List<string>>                      FilterOptions { get; set; }
        public MViewType<string>                            SelectedFilter { get; set; }
        //indicates if we should visualize the CMD Solve wlan problems button or not
        public MViewType<Visibility>                        CMDSolveWlanProblemVisibility { get; set; }
        
        public MViewType<double>                            MaxHeightExp1 { get; set; }
        public MViewType<double>                            MaxHeightExp2 { get; set; }
        public MViewType<double>                            HeightStackPanelExp { get; set; }
        /// <summary>
        /// Both expanders start expanded (true). Their states are the kind of pair
        /// ConverterMultiGridHeight expects.
        /// </summary>
        public MViewType<bool> /*property*/ IsExpandedExp1 { get; set; }
        public MViewType<bool> /*property*/ IsExpandedExp2 { get; set; }

        /// <summary>
        /// Set to true by the refresh commands and reset to false by their timers or by
        /// StopAnimations.
        /// </summary>
        public MViewType<bool> BtnRefreshIsAnimatedMyConnections { get; set; }
        public MViewType<bool> BtnRefreshIsAnimatedWLANConnections { get; set; }
        /// <summary>
        /// Initialised to true in the constructor and not changed anywhere in this class.
        /// </summary>
        public MViewType<bool> IsScrollIntoViewOnSelectionChangedEnabled { get; set; }
        #endregion

        #region CustomCommandTargets declaration
        private ObservableCollection<CustomCommandTarget>  _customCommandTargetsMyConnections;
        /// <summary>
        /// Read-only: the collection instance is fixed in the constructor, so the view sees changes
        /// to its items, never a replaced list.
        /// </summary>
        public ObservableCollection<CustomCommandTarget>   CustomCommandTargetsMyConnections
        {
            get { return this._customCommandTargetsMyConnections; }
        }

        /// <summary>
        /// Each target is kept in a field as well as in the list, so the visibility methods can
        /// reach a specific button directly.
        /// </summary>
        private CustomCommandTarget _cctMyConnectionsNewConnection;
        private CustomCommandTarget _cctMyConnectionsConnectSelectedConn;
        private CustomCommandTarget _cctMyConnectionsDisconnectSelectedconn;
        private CustomCommandTarget _cctMyConnectionsOpnSelectedConnCnf;
        private CustomCommandTarget _cctMyConnectionsDeleteSelectedConn;

        private ObservableCollection<CustomCommandTarget>  _customCommandTargetsWLAN;
        public ObservableCollection<CustomCommandTarget>   CustomCommandTargetsWLAN
        {
            get { return this._customCommandTargetsWLAN; }
        }


        /// <summary>
        /// These are the WLAN list's targets, shown through CustomCommandTargetsWLAN and toggled by
        /// UpdateButtonWLANEnableStates.
        /// </summary>
        private CustomCommandTarget _cctWLANConnectSelectedWLAN;
        private CustomCommandTarget _cctWLANDisconnectSelectedWLAN;
        private CustomCommandTarget _cctWLANStartWPSConfig4SelectedWLAN;

        #endregion

        #region Timer fields
        private System.Threading.Timer _timerRefreshMyConnections;
        private System.Threading.Timer _timerRefreshWLANConnections;
        /// <summary>
        /// This is the due time for both one-shot refresh timers: 10000 ms, so a spinner runs for
        /// ten seconds.
        /// </summary>
        private int _refreshTimeMs = 10000;
        #endregion

        /// <summary>
        /// The order here matters. The selection holders must exist before their PropertyChanged
        /// handlers are attached, and each target must be built and hooked before it is added to
        /// its list. No visibility update runs here, so the selection-dependent buttons keep their
        /// initial CustomCommandTarget visibility until a selection changes.
        /// </summary>
        public VMPageConnCnfNetw2() : base()
        {
            #region variables initialization
            this.IsExpandedExp1                     = new MViewType<bool>(true);
            this.IsExpandedExp2                     = new MViewType<bool>(true);
            this.CMDSolveWlanProblemVisibility      = new MViewType<Visibility>(Visibility.Collapsed);
            this.Connections                        = new CustomObservableCollection<MViewType<VMDConnection>>();
            this.ConnectionsWLAN                    = new CustomObservableCollection<MViewType<VMDConnection>>();
            this.BtnRefreshIsAnimatedMyConnections  = new MViewType<bool>(false);
            this.BtnRefreshIsAnimatedWLANConnections= new MViewType<bool>(false);
            this.SelectedConnectionMyConnections    = new MViewType<MViewType<VMDConnection>>(null);
            // Visibility recalculation hangs off this event, so the handler is attached before the
            // view can change the selection.
            this.SelectedConnectionMyConnections  .PropertyChanged += this.SelectedConnection_PropertyChanged;
            this.SelectedConnectionWLAN             = new MViewType<MViewType<VMDConnection>>(null);
            this.SelectedConnectionWLAN.PropertyChanged += SelectedConnectionWLAN_PropertyChanged;
            this.IsScrollIntoViewOnSelectionChangedEnabled = new MViewType<bool>(true);
            #endregion

            #region singleton_commands binding
            this.BindingCMDSolveWlanProblem     = new CommandBinding(CMDSolveWlanProblem);                  this.BindingCMDSolveWlanProblem.Executed        += BindingCMDSolveWlanProblem_Executed;
            this.BindingCMDConnectionCategory   = new CommandBinding(CMDConnectionCategory);                this.BindingCMDConnectionCategory.Executed      += BindingCMDConnectionCategory_Executed;
            this.BindingCMDRefreshWLANList      = new CommandBinding(CMDRefreshWLANList);                   this.BindingCMDRefreshWLANList.Executed         += BindingCMDRefreshWLANList_Executed;
            // Passing the handler to the constructor is the same as adding it to Executed, as the
            // lines above do.
            this.BindingCMDRefreshMyConnections = new CommandBinding(CMDRefreshMyConnections, BindingCMDRefreshMyConnections_Executed);
            #endregion
            #region Custom Commands Target LIST 4 My Connections

            this._customCommandTargetsMyConnections = new ObservableCollection<CustomCommandTarget>();
            this._cctMyConnectionsNewConnection = new CustomCommandTarget(TT(TextResourcesString.CreateConnection) , ImageLoaderExt.GetImageFromEnum(ImagesEnum.YellowAddSymbol), TT(TextResourcesString.CreateNewConnectionDesc));
            // The New Connection button is made visible and static once, here.
            // UpdateMyConnectionsButtonVisibilityStates never touches it, so it stays visible
            // whatever is selected.
            _cctMyConnectionsNewConnection.Visibility.Value = Visibility.Visible;
            _cctMyConnectionsNewConnection.IsStaticElement.Value = true;
            _cctMyConnectionsNewConnection.Executed += cmiMyConnectionsNewConnection_Executed;
            this._cctMyConnectionsConnectSelectedConn = new CustomCommandTarget(TT(TextResourcesString.Connect), ImageLoaderExt.GetImageFromEnum(ImagesEnum.ConnectWithYellowBorder), TT(TextResourcesString.ConnectSelectedConnDesc));
            this._cctMyConnectionsConnectSelectedConn.Executed += cmiMyConnectionsConnectSelectedConn_Executed;
            this._cctMyConnectionsDisconnectSelectedconn = new CustomCommandTarget(TT(TextResourcesString.Disconnect), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Disconnect), TT(TextResourcesString.DisconnectSelectedConn));
            this._cctMyConnectionsDisconnectSelectedconn.Executed += cmiMyConnectionsDisconnectSelectedconn_Executed;
            
            this._cctMyConnectionsOpnSelectedConnCnf = new CustomCommandTarget(TT(TextResourcesString.EditEntry), ImageLoaderExt.GetImageFromEnum(ImagesEnum.pen), TT(TextResourcesString.OpnSelectedConnCnf));
            this._cctMyConnectionsOpnSelectedConnCnf.Executed += cmiMyConnectionsOpnSelectedConnCnf_Executed;
            this._cctMyConnectionsDeleteSelectedConn = new CustomCommandTarget(TT(TextResourcesString.Delete), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Delete), TT(TextResourcesString.DeleteSelectedConn));
            this._cctMyConnectionsDeleteSelectedConn.Executed += cmiMyConnectionsDeleteSelectedConn_Executed;
            // The insertion order below is the order of the items in the collection the view binds
            // to.
            this._customCommandTargetsMyConnections.Add(this._cctMyConnectionsNewConnection);
            this._customCommandTargetsMyConnections.Add(this._cctMyConnectionsConnectSelectedConn);
            this._customCommandTargetsMyConnections.Add(this._cctMyConnectionsDisconnectSelectedconn);
            this._customCommandTargetsMyConnections.Add(this._cctMyConnectionsOpnSelectedConnCnf);
            this._customCommandTargetsMyConnections.Add(this._cctMyConnectionsDeleteSelectedConn);
            #endregion
            #region Custom Commands Target LIST 4 WLAN Connections
            this._customCommandTargetsWLAN = new ObservableCollection<CustomCommandTarget>();
            this._cctWLANConnectSelectedWLAN = new CustomCommandTarget(TT(TextResourcesString.Connect), ImageLoaderExt.GetImageFromEnum(ImagesEnum.ConnectWithYellowBorder), TT(TextResourcesString.ConnectionSelectWlan));
            this._cctWLANConnectSelectedWLAN.Executed += cmiWLANConnectSelectedWLAN_Executed;
            this._cctWLANDisconnectSelectedWLAN = new CustomCommandTarget(TT(TextResourcesString.Disconnect), ImageLoaderExt.GetImageFromEnum(ImagesEnum.Disconnect), TT(TextResourcesString.DisconnectSelectedWLAN));
            this._cctWLANDisconnectSelectedWLAN.Executed += cmiWLANDisconnectSelectedWLAN_Executed;
            // The same resource text serves as both the label and the description of the WPS
            // button.
            this._cctWLANStartWPSConfig4SelectedWLAN = new CustomCommandTarget(TT(TextResourcesString.WLANStartWPSConfig4SelectedWLAN), ImageLoaderExt.GetImageFromEnum(ImagesEnum.WLANMacAdd), TT(TextResourcesString.WLANStartWPSConfig4SelectedWLAN));
            this._cctWLANStartWPSConfig4SelectedWLAN.Executed += _cctWLANStartWPSConfig4SelectedWLAN_Executed;

            this._customCommandTargetsWLAN.Add(this._cctWLANConnectSelectedWLAN);
            this._customCommandTargetsWLAN.Add(this._cctWLANDisconnectSelectedWLAN);
            this._customCommandTargetsWLAN.Add(_cctWLANStartWPSConfig4SelectedWLAN);

            #endregion

            #region Development helper code
            // At runtime this block is skipped, so Connections starts empty.
            if (HelperDesignTime.IsInDesignTime) //sample connections are only shown in design time
            {
                //NOTE: using the name "item1" to represent a wlan connection and "item2" for a vpn connection and "item3" for a BoxNet connection.
                MViewType<VMDConnection> mvItem1 = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.WLAN });
                // mvItem1 is reused for all three samples. Each wrapper is added before the
                // variable is reassigned, so the list gets three distinct entries.
                mvItem1.Value.Name = "item1";
                this.Connections.Add(mvItem1);
                mvItem1 = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.VPN });
                mvItem1.Value.Name = "item2";
                // Only the VPN sample is set to Connecting; the others keep the state a new
                // VMDConnection starts with.
                mvItem1.Value.ConnState = VMConnectionState.Connecting;
                this.Connections.Add(mvItem1);
                mvItem1 = new MViewType<VMDConnection>(new VMDConnection() { Type = VMConnectionType.BoxNet });
                mvItem1.Value.Name = "item3";
                this.Connections.Add(mvItem1);
                //end Dev helppers
            }
            #endregion
        }

        #region PropertyChanged Handlers
        /// <summary>
        /// The handler ignores e.PropertyName, so any change raised by the outer holder triggers a
        /// full recompute.
        /// </summary>
        void SelectedConnection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateMyConnectionsButtonVisibilityStates();
        }

        void SelectedConnectionWLAN_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateButtonWLANEnableStates();
        }
        #endregion
        #region Functional functions
        /// <summary>
        /// Example: a dialable WLAN that is Connecting shows Disconnect and hides Connect, while
        /// the same network with CanDial false hides both. The WPS button follows IsWPSAvailable in
        /// either case, and with no selection all three buttons are hidden. The method is public so
        /// that callers outside the selection handler can refresh the buttons after a state change.
        /// </summary>
        public void UpdateButtonWLANEnableStates()
        {
            if (SelectedConnectionWLAN.Value != null && SelectedConnectionWLAN.Value.Value != null)
            {
                if (vml.CanDial(SelectedConnectionWLAN.Value.Value))
                {
                    // The switch has no default, so a ConnState other than the four listed leaves
                    // Connect and Disconnect as they were.
                    switch (SelectedConnectionWLAN.Value.Value.ConnState)
                    {
                        case VMConnectionState.Disconnected:
                            _cctWLANConnectSelectedWLAN.Visibility.Value = Visibility.Visible;
                            _cctWLANDisconnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                            break;
                        case VMConnectionState.Connecting:
                        case VMConnectionState.Connected:
                            _cctWLANConnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                            _cctWLANDisconnectSelectedWLAN.Visibility.Value = Visibility.Visible;
                            break;
                        case VMConnectionState.Disconnecting:
                            _cctWLANConnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                            _cctWLANDisconnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                            break;
                    }
                }
                else
                {
                    _cctWLANConnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                    _cctWLANDisconnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                }
                if (SelectedConnectionWLAN.Value.Value.IsWPSAvailable)
                    _cctWLANStartWPSConfig4SelectedWLAN.Visibility.Value = Visibility.Visible;
                else
                    _cctWLANStartWPSConfig4SelectedWLAN.Visibility.Value = Visibility.Collapsed;
            }
            else
            {
                _cctWLANConnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                _cctWLANDisconnectSelectedWLAN.Visibility.Value = Visibility.Collapsed;
                _cctWLANStartWPSConfig4SelectedWLAN.Visibility.Value = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Connect and Disconnect follow the same state table as the WLAN list. Delete follows
        /// CanDelete, and Edit needs CanEditEntry. Example: a dialable, deletable, editable
        /// connection that is Connected shows Disconnect and Delete only, plus the static New
        /// Connection button.
        /// </summary>
        public void UpdateMyConnectionsButtonVisibilityStates()
        {
            if (SelectedConnectionMyConnections.Value != null && SelectedConnectionMyConnections.Value.Value != null)
            {
                if (vml.CanDial(SelectedConnectionMyConnections.Value.Value))
                {
                    switch (SelectedConnectionMyConnections.Value.Value.ConnState)
                    {
                        case VMConnectionState.Disconnected:
                            _cctMyConnectionsDisconnectSelectedconn.Visibility.Value = Visibility.Collapsed;
                            _cctMyConnectionsConnectSelectedConn.Visibility.Value = Visibility.Visible;
                            break;
                        case VMConnectionState.Connecting:
                        case VMConnectionState.Connected:
                            _cctMyConnectionsDisconnectSelectedconn.Visibility.Value = Visibility.Visible;
                            _cctMyConnectionsConnectSelectedConn.Visibility.Value = Visibility.Collapsed;
                            break;
                        case VMConnectionState.Disconnecting:
                            _cctMyConnectionsDisconnectSelectedconn.Visibility.Value = Visibility.Collapsed;
                            _cctMyConnectionsConnectSelectedConn.Visibility.Value = Visibility.Collapsed;
                            break;
                    }
                }
                else
                {
                    _cctMyConnectionsDisconnectSelectedconn.Visibility.Value = Visibility.Collapsed;
                    _cctMyConnectionsConnectSelectedConn.Visibility.Value = Visibility.Collapsed;
                }

                //Enable delete action
                if (SelectedConnectionMyConnections.Value.Value.CanDelete)
                    _cctMyConnectionsDeleteSelectedConn.Visibility.Value = Visibility.Visible;
                else
                    _cctMyConnectionsDeleteSelectedConn.Visibility.Value = Visibility.Collapsed;

                //Enable edit action
                if (SelectedConnectionMyConnections.Value.Value.CanEditEntry)
                {
                    // Only Connected hides the edit button; Connecting, Disconnecting and
                    // Disconnected keep it visible.
                    if (SelectedConnectionMyConnections.Value.Value.ConnState ==VMConnectionState.Connected)
                        _cctMyConnectionsOpnSelectedConnCnf.Visibility.Value = Visibility.Collapsed;
                    else
                        _cctMyConnectionsOpnSelectedConnCnf.Visibility.Value = Visibility.Visible;
                }
                else
                    _cctMyConnectionsOpnSelectedConnCnf.Visibility.Value = Visibility.Collapsed;
            }
            else
            {
                _cctMyConnectionsDisconnectSelectedconn.Visibility.Value = Visibility.Collapsed;
                _cctMyConnectionsConnectSelectedConn.Visibility.Value = Visibility.Collapsed;
                _cctMyConnectionsOpnSelectedConnCnf.Visibility.Value = Visibility.Collapsed;
                _cctMyConnectionsDeleteSelectedConn.Visibility.Value = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Unlike SelectedWLANElementDoubleClicked, this calls connect without consulting CanDial
        /// or ConnState.
        /// </summary>
        internal void SelectedElementDoubleClicked()
        {
            //NOTE consider that if the connection is being torn down then this action is executed
            //if the connection is just partitally connected also, BEWARE
            if (SelectedConnectionMyConnections.Value != null && SelectedConnectionMyConnections.Value.Value != null)
                vml.CMDConnectSelectedConn(SelectedConnectionMyConnections.Value.Value);
        }

        /// <summary>
        /// Double-clicking a WLAN entry acts by its state. Connecting disconnects, Disconnected
        /// connects through the WLAN-specific vml call, and Disconnecting does nothing. Connected
        /// has no case, so double-clicking a connected network does nothing here. When CanDial is
        /// false, the request is always a disconnect.
        /// </summary>
        internal void SelectedWLANElementDoubleClicked()
        {
            if (SelectedConnectionWLAN.Value != null && SelectedConnectionWLAN.Value.Value != null)
            {
                if (vml.CanDial(SelectedConnectionWLAN.Value.Value))
                {
                    switch (SelectedConnectionWLAN.Value.Value.ConnState)
                    {
                        case VMConnectionState.Connecting:
                            vml.CMDDisconnectSelectedConn(SelectedConnectionWLAN.Value.Value);
                            break;
                        case VMConnectionState.Disconnected:
                            vml.CMDConnectSelectedConnWLAN(SelectedConnectionWLAN.Value.Value);
                            break;
                        case VMConnectionState.Disconnecting:
                            //if it says that it's disconnecting we aren't going to do anything
                            break;
                    }
                }
                else
                {
                    vml.CMDDisconnectSelectedConn(SelectedConnectionWLAN.Value.Value);
                }
            }
        }
        #endregion

        #region Timers
        /// <summary>
        /// Disposing cancels any one-shot callbacks that have not started yet. The flags are
        /// cleared directly because those callbacks will no longer clear them. The fields are not
        /// reset, so a later call disposes the same timers again, which Timer allows.
        /// </summary>
        public override void StopAnimations()
        {
            if (_timerRefreshMyConnections != null)
                _timerRefreshMyConnections.Dispose();
            if (_timerRefreshWLANConnections!=null)
                _timerRefreshWLANConnections.Dispose();

            BtnRefreshIsAnimatedWLANConnections.Value = false;
            BtnRefreshIsAnimatedMyConnections.Value = false;
        }
        #endregion
    }

    #region custom converter

    /// <summary>
    /// Computes a grid row height from two expander states for a multi-binding. Which row it sizes
    /// is set by the view that uses it.
    /// </summary>
    class ConverterMultiGridHeight : System.Windows.Data.IMultiValueConverter
    {
        public object  Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than exactly two bool values, such as an unset binding value, yields
            // a boxed int 0 instead of a GridLength.
            if (values.Length != 2 ||
                !(   values[0] is bool )||
                !(   values[1] is bool ))
                return 0;

            bool isExpanded1 = (bool)values[0];
            // isExpanded2 is checked above but plays no part in the result.
            bool isExpanded2 = (bool)values[1];

            GridLength starValue;
            // Example: [true, false] gives 1*, so the row takes the remaining space; [false, true]
            // gives Auto, so the row shrinks to its content.
            if (isExpanded1)
            {
                starValue = new GridLength(1.0, GridUnitType.Star);
            }
            else
            {
                starValue = GridLength.Auto;
            }

            return starValue;
        }

        /// <summary>
        /// Only one-way binding is supported; converting back always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion
}
