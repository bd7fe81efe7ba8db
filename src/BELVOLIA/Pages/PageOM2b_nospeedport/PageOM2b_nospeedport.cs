/*
 * Backs an offline-status page: a view model of bindable values and routed-command bindings, plus
 * the WPF page that wires itself to it. The view model's constructor sets every bound value to an
 * offline starting state, with hidden frames and detail panels, a red exclamation icon and a
 * German offline heading. Each command binding's Executed handler only forwards to a method on
 * vml, which is fetched through GetVML. The page constructor casts the view model it receives,
 * runs InitializeComponent, sets the data context and registers the bindings. It then passes named
 * XAML controls back to the view model, which cannot use them until a page has been built around
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using ObmeRia.MView;
using ObmeRia.View;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.Model;
using System.Web;
using System.Windows.Input;

using System.IO.Pipes;



namespace BELVOLIA.Pages.PageOM2b_nospeedport
{
    // ********************************************************************************************************

    class VMPageOM2b_nospeedport : VMPageBase
    {
        public ImageBrush imgBrushDefaultPageBackground;
        /// <summary>
        /// BrushConverter parses these as ARGB hex strings, so the leading FF makes both brushes
        /// fully opaque; DefaultBrush becomes the heading's starting foreground in the constructor.
        /// </summary>
        public Brush MagentaBrush = (Brush)new BrushConverter().ConvertFromString("#FFE20074");
        public Brush DefaultBrush = (Brush)new BrushConverter().ConvertFromString("#FF686666");
        /// <summary>
        /// Field initializers run before the constructor body, so CMDBtnWlanConnectText starts as
        /// String.Empty; assigning this field later does not update that bound value.
        /// </summary>
        public string WLAN_CONNECT_TEXT_WLAN = String.Empty;
        public string WLAN_CONNECT_TEXT_LAN = String.Empty;
        // ********************************************************************************************************
        #region Commands

        public static readonly RoutedCommand CMDBtn_TESTApolloForce = new RoutedCommand("TESTApolloForce", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBtn_Open_Mobile_Options = new RoutedCommand("CMDBtn_Open_Mobile_Options", typeof(VMPageOM2b_nospeedport));
        public static readonly RoutedCommand CMDBtn_Show_WlanCaptivePortal = new RoutedCommand("CMDBtn_Show_WlanCaptivePortal", typeof(VMPageOM2b_nospeedport));
        public static readonly RoutedCommand CMDBtn_EnableWlanAdapter = new RoutedCommand("CMDBtn_EnableWlanAdapter", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBtn_Show_WlanList = new RoutedCommand("CMDBtn_Show_WlanList", typeof(INetAvailabilityIndicator));

        /// <summary>
        /// This command's binding is the one the constructor creates and the page registers; its
        /// handler calls vml.CMDOpen_Mobile_Options, the same method as the handler above.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Open_Mobile_Option = new RoutedCommand("CMDBtn_Open_Mobile_Option", typeof(VMPageOM2b_nospeedport));
        public static readonly RoutedCommand CMDBt_HotSpotAction = new RoutedCommand("CMDBt_HotSpotAction", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBt_AGB = new RoutedCommand("CMDBt_AGB", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBt_BrirenixFreeAction = new RoutedCommand("CMDBt_BrirenixFreeAction", typeof(INetAvailabilityIndicator));

#endregion

        // ********************************************************************************************************
        #region CMD Binding 

        void BindingCMDBtn_TESTApolloForce_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // vml is not cached: each use calls GetVML again.
            vml.TESTApolloForce();
        }
        /// <summary>
        /// The three test check states all start false in the constructor.
        /// </summary>
        public MViewType<bool> TESTApolloSimulate_IsChecked { get; set; }
        public MViewType<bool> TESTApolloRequest_IsChecked { get; set; }
        public MViewType<bool> TESTApolloINETOFFL_IsChecked { get; set; }

        /// <summary>
        /// The page constructor assigns these from named XAML elements, so they stay null until a
        /// page has been created with this view model.
        /// </summary>
        public Button Btn_TESTApolloForce { get; set; }
        public CommandBinding BtnBindingCMDBtn_TESTApolloForce { get; private set; }
        public Border Panel_TESTApolloForce { get; set; }
        public CheckBox Panel_TESTINETOFFL_Check { get; set; }

        public MViewType<Brush> HeadingTextForegroundColor { get; set; }

        public MViewType<Visibility> MobileConnection_Details_Visibility { get; set; }
        public MViewType<Visibility> MobileConnection_Details_WLAN_LINK_Visibility { get; set; }
        public MViewType<Visibility> MobileConnection_WlanConnect_Visibility { get; set; }
        public MViewType<string> CMDBtnWlanConnectText { get; set; }

        public MViewType<CMDParamMobile> CMDParam_Mobile_Options { get; set; }
        public MViewType<string> CMDBtn_Open_Mobile_Options_Label { get; set; }

        public CommandBinding BtnBindingCMDBtn_Open_Mobile_Options { get; private set; }
        void BindingCMDBtn_Open_Mobile_Options_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // unknown is the fallback if the cast below fails.
            CMDParamMobile Param = CMDParamMobile.unknown;

            try
            {
                // Unboxing a null parameter into the enum throws NullReferenceException, and a
                // differently typed boxed value throws InvalidCastException. Both are swallowed,
                // so Param stays unknown and CMDOpen_Mobile_Options is still called.
                Param = (CMDParamMobile)e.Parameter;
            }
            catch (Exception) { }

            vml.CMDOpen_Mobile_Options(Param);
        }
        #endregion
        // ********************************************************************************************************
        #region public interface
        public VMLPageOM2b_nospeedport vml { get { return GetVML<VMLPageOM2b_nospeedport>(); } }
        #endregion
        // ********************************************************************************************************
        #region public variables

        public ObmeRia.MView.DatabindingHelper.MViewType<string> pageTitel { get; set; }
        /// <summary>
        /// All three card frames start Hidden in the constructor.
        /// </summary>
        public ObmeRia.MView.DatabindingHelper.MViewType<System.Windows.Visibility> Left_Frame_Visibility { get; set; }
        public ObmeRia.MView.DatabindingHelper.MViewType<System.Windows.Visibility> Middle_Frame_Visibility { get; set; }
        public ObmeRia.MView.DatabindingHelper.MViewType<System.Windows.Visibility> Right_Frame_Visibility { get; set; }

        /// <summary>
        /// Starts as the red exclamation image, which matches the offline heading.
        /// </summary>
        public MViewType<ImageSource> StatusIcon { get; set; }

        public MViewType<string> HeadingText { get; set; }
        public MViewType<Visibility> Offline_Subline_Visibility { get; set; }
        public MViewType<string> SublineTextOffline { get; set; }

        public MViewType<Visibility> AirplaneMode_Details_Visibility { get; set; }
        public MViewType<string> DetailsTextAirplaneMode { get; set; }
        public MViewType<Visibility> EnableWlanAdapter_Subline_Visibility { get; set; }
        public MViewType<Visibility> EnableWlanAdapter_Details_Visibility { get; set; }
        public MViewType<string> DetailsTextEnableWlanAdapter { get; set; }

        public MViewType<Visibility> HotSpotConnect_Details_Visibility { get; set; }
        public MViewType<Visibility> HotSpotConfigured_Details_Visibility { get; set; }
        public MViewType<Visibility> ConfirmAGB_Subline_Visibility { get; set; }
        public MViewType<Visibility> HotSpotConnect_Details_ConfirmAGB_Subline_Visibility { get; set; }
        public MViewType<string> HotSpotConnect_Details_Btn_Lable { get; set; }

        public MViewType<Visibility> BrirenixFreeConnect_Details_Visibility { get; set; }
        public MViewType<string> BrirenixFreeConnect_Details_Btn_Lable { get; set; }

        #endregion
        // ********************************************************************************************************
        #region public ui

        public Border MainPage { get; internal set; }

        /// <summary>
        /// The page sets these to FrameLeft, FrameMiddle and FrameRight after InitializeComponent.
        /// </summary>
        public Frame frameCardLeft { get; set; }
        public Frame frameCardMiddel { get; set; }
        public Frame frameCardRight { get; set; }
        public ObmeRia.MView.DatabindingHelper.MViewType<System.Windows.Visibility> WlanConnect_Details_Visibility { get; set; }
        /// <summary>
        /// Set by the page to HyperLinkBtn_Show_WlanList; the captive-portal hyperlink below is set
        /// the same way.
        /// </summary>
        public UIElement wlanConnectHyperlink { get; set; }
        public ObmeRia.MView.DatabindingHelper.MViewType<System.Windows.Visibility> WlanCaptivePortal_Details_Visibility { get; set; }
        public UIElement wlanCaptivePortalHyperlink { get; set; }

        public CommandBinding BtnBindingCMDBtn_Show_WlanCaptivePortal { get; private set; }
        public CommandBinding BtnBindingCMDBtn_EnableWlanAdapter { get; private set; }
        public CommandBinding BtnBindingCMDBtn_Show_WlanList { get; private set; }

        public MViewType<string> CMDBtn_Open_Mobile_Option_Label { get; set; }

        public CommandBinding BtnBindingCMDBtn_Open_Mobile_Option { get; private set; }
        void BindingCMDBtn_Open_Mobile_Option_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CMDParamMobile Param = CMDParamMobile.unknown;

            try
            {
                // Same fallback as the plural handler: a null or wrongly typed parameter leaves
                // Param at unknown, and the call below still runs.
                Param = (CMDParamMobile)e.Parameter;
            }
            catch (Exception) { }

            vml.CMDOpen_Mobile_Options(Param);
        }
        public CommandBinding BtnBindingCMDBt_HotSpotAction { get; private set; }
        /// <summary>
        /// Holds the parameter value for the hot spot button, starting at unknown.
        /// </summary>
        public MViewType<CMDParamHotSpotAction> CMDParamHotSpotActionBtn { get; set; }
        public CommandBinding BtnBindingCMDBt_AGB { get; private set; }
        public CommandBinding BtnBindingCMDBt_BrirenixFreeAction { get; private set; }
        public MViewType<CMDParamBrirenixFreeAction> CMDParamBrirenixFreeActionBtn { get; set; }
        #endregion
        // ********************************************************************************************************
        // Object konstructor for connecting commands to viewmoodel object methods.
        public VMPageOM2b_nospeedport()
        {
            // Every MViewType is created here, before any page can set this object as its
            // DataContext, so XAML bindings never resolve against a null property.
            TESTApolloSimulate_IsChecked = new MViewType<bool>(false);
            TESTApolloRequest_IsChecked = new MViewType<bool>(false);
            TESTApolloINETOFFL_IsChecked = new MViewType<bool>(false);
            // The test binding is created with the others, but the page registers it last, after
            // the test controls are handed over.
            BtnBindingCMDBtn_TESTApolloForce = new CommandBinding(CMDBtn_TESTApolloForce);
            BtnBindingCMDBtn_TESTApolloForce.Executed += BindingCMDBtn_TESTApolloForce_Executed;

            // The starting state shows the page as offline: frames hidden, only the offline
            // subline visible, and every details panel hidden.
            pageTitel = new MViewType<string>("Online Manager");
            Left_Frame_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            Middle_Frame_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            Right_Frame_Visibility = new MViewType<Visibility>(Visibility.Hidden);
                        
            StatusIcon = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.RedExclam));
            MobileConnection_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            MobileConnection_Details_WLAN_LINK_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            MobileConnection_WlanConnect_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            CMDParam_Mobile_Options = new MViewType<CMDParamMobile>(CMDParamMobile.unknown);

            // Offline_Subline_Visibility is the only visibility value that starts as Visible.
            Offline_Subline_Visibility = new MViewType<Visibility>(Visibility.Visible);
            EnableWlanAdapter_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            WlanConnect_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            AirplaneMode_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            WlanCaptivePortal_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);

            // Copies the field's current value, String.Empty, into the bound label.
            CMDBtnWlanConnectText = new MViewType<string>(WLAN_CONNECT_TEXT_WLAN);
            
            HotSpotConnect_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            // The hot spot button starts with a fixed German label and an unknown action
            // parameter.
            HotSpotConnect_Details_Btn_Lable = new MViewType<string>("Internet an Bord");
            CMDParamHotSpotActionBtn = new MViewType<CMDParamHotSpotAction>(CMDParamHotSpotAction.unknown);
            HotSpotConfigured_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            ConfirmAGB_Subline_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            HotSpotConnect_Details_ConfirmAGB_Subline_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            
            BrirenixFreeConnect_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            BrirenixFreeConnect_Details_Btn_Lable = new MViewType<string>("Connect");
            // The bound parameter starts at connect, while its handler falls back to unknown only
            // when the cast fails.
            CMDParamBrirenixFreeActionBtn = new MViewType<CMDParamBrirenixFreeAction>(CMDParamBrirenixFreeAction.connect);

            HeadingText = new MViewType<string>("Du bist offline!");
            SublineTextOffline = new MViewType<string>("Bitte deine Netzwerkverbindung überprüfen.");

            DetailsTextAirplaneMode = new MViewType<string>("Deaktiviere den Flugzeugmodus auf deinem Endgerät in den Systemeinstellungen.");
            DetailsTextEnableWlanAdapter = new MViewType<string>("Aktiviere den WLan Adapter auf deinem Endgerät in den Systemeinstellungen.");
            
            // Two ways of attaching handlers are used here. Passing the handler to the
            // CommandBinding constructor and subscribing to Executed afterwards give the same
            // result.
            BtnBindingCMDBtn_EnableWlanAdapter = new CommandBinding(CMDBtn_EnableWlanAdapter);
            BtnBindingCMDBtn_EnableWlanAdapter.Executed += BindingCMDBtn_EnableWlanAdapter_Executed;
            BtnBindingCMDBtn_Show_WlanList = new CommandBinding(CMDBtn_Show_WlanList);
            BtnBindingCMDBtn_Show_WlanList.Executed += BindingCMDBtn_Show_WlanList_Executed;
            BtnBindingCMDBtn_Show_WlanCaptivePortal = new CommandBinding(CMDBtn_Show_WlanCaptivePortal);
            BtnBindingCMDBtn_Show_WlanCaptivePortal.Executed += BindingCMDBtn_Show_WlanCaptivePortal_Executed;
            BtnBindingCMDBt_HotSpotAction = new CommandBinding(CMDBt_HotSpotAction, BindingCMDBt_HotSpotAction_Executed);
            BtnBindingCMDBt_AGB = new CommandBinding(CMDBt_AGB, BindingCMDBt_AGB_Executed);

            CMDBtn_Open_Mobile_Option_Label = new MViewType<string>(String.Empty);
            BtnBindingCMDBtn_Open_Mobile_Option = new CommandBinding(CMDBtn_Open_Mobile_Option);
            BtnBindingCMDBtn_Open_Mobile_Option.Executed += BindingCMDBtn_Open_Mobile_Option_Executed;
            BtnBindingCMDBt_BrirenixFreeAction = new CommandBinding(CMDBt_BrirenixFreeAction, BindingCMDBt_BrirenixFreeAction_Executed);

            // Starts in the grey DefaultBrush.
            HeadingTextForegroundColor = new MViewType<Brush>(DefaultBrush);
        }
        // ********************************************************************************************************

        private void BindingCMDBtn_EnableWlanAdapter_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards the button press to vml without a parameter; the other parameterless
            // handlers below work the same way.
            vml.CMDActivateNetwAdapter();
        }

        private void BindingCMDBtn_Show_WlanList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.CMDShowWlanList();
        }

        private void BindingCMDBtn_Show_WlanCaptivePortal_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.CMDShowWlanCaptivePortal();
        }

        private void BindingCMDBt_HotSpotAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // unknown is the fallback if the cast below fails.
            CMDParamHotSpotAction Param = CMDParamHotSpotAction.unknown;

            try
            {
                // A null or wrongly typed parameter throws here and is swallowed, so
                // CMDHotSpotAction receives unknown.
                Param = (CMDParamHotSpotAction)e.Parameter;
            }
            catch (Exception) { }

            vml.CMDHotSpotAction(Param);
        }

        private void BindingCMDBt_AGB_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards to vml with no parameter.
            vml.CMDShowAGB();
        }

        // ********************************************************************************************************

        private void BindingCMDBt_BrirenixFreeAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // unknown is the fallback; the comment below covers what a failed cast does.
            CMDParamBrirenixFreeAction Param = CMDParamBrirenixFreeAction.unknown;

            try
            {
                // A missing or wrongly typed parameter leaves Param at
                // CMDParamBrirenixFreeAction.unknown, and CMDBrirenixFreeAction is still called with
                // it.
                Param = (CMDParamBrirenixFreeAction)e.Parameter;
            }
            catch (Exception) { }

            vml.CMDBrirenixFreeAction(Param);
        }

        // ********************************************************************************************************
        // ********************************************************************************************************

        public void Init_VM_Resources()
        {
        }
        // ********************************************************************************************************
        public void Free_VM_Resources()
        {

        }
    }


    // ************************************************************************
    // ********************* page class Start *********************************
    // ************************************************************************

    /// <summary>
    /// Interaction logic for PageOM2b_nospeedport.xaml
    /// </summary>
    public partial class VPageOM2b_nospeedport : Page
    {
        /// <summary>
        /// _vm is null when the constructor receives a view model of another type.
        /// </summary>
        private VMPageOM2b_nospeedport _vm;

        // ********************************************** constructor ********************************************

        public VPageOM2b_nospeedport(VMPageBase vmBase)
        {
            // "as" yields null instead of throwing when vmBase is not a VMPageOM2b_nospeedport.
            _vm = vmBase as VMPageOM2b_nospeedport;

            // InitializeComponent creates and assigns the named XAML elements such as rootElement
            // and FrameLeft. It must run before the block below, which reads them.
            InitializeComponent();

            // If the cast failed, the page still shows its XAML but has no data context and no
            // command bindings.
            if (_vm != null)
            {
                // Bindings inside rootElement resolve against the view model's MViewType
                // properties.
                rootElement.DataContext = _vm;

                // The page's CommandBindings catch routed commands raised by its child controls,
                // so a button's command reaches these bindings and from there the vml methods.
                CommandBindings.Add(_vm.BtnBindingCMDBtn_EnableWlanAdapter);
                CommandBindings.Add(_vm.BtnBindingCMDBtn_Show_WlanList);
                CommandBindings.Add(_vm.BtnBindingCMDBt_HotSpotAction);
                CommandBindings.Add(_vm.BtnBindingCMDBt_AGB);
                CommandBindings.Add(_vm.BtnBindingCMDBtn_Open_Mobile_Option);
                CommandBindings.Add(_vm.BtnBindingCMDBtn_Show_WlanCaptivePortal);
                CommandBindings.Add(_vm.BtnBindingCMDBt_BrirenixFreeAction);

                // Hands the page's hyperlinks back to the view model so it can work with the
                // controls directly.
                _vm.wlanConnectHyperlink = HyperLinkBtn_Show_WlanList;
                _vm.wlanCaptivePortalHyperlink = HyperLinkBtn_Show_WlanCaptivePortal;
 
                // The view model only receives the frames here, so it cannot reach them before
                // this page is built.
                _vm.frameCardLeft = FrameLeft;
                _vm.frameCardMiddel = FrameMiddle;
                _vm.frameCardRight = FrameRight;

                // The test panel, check box and button are handed over before the test command
                // binding is registered.
                _vm.Panel_TESTApolloForce = Panel_TESTApolloForce;
                _vm.Panel_TESTINETOFFL_Check = Panel_TESTINETOFFL_Check;
                _vm.Btn_TESTApolloForce = Btn_TESTApolloForce;
                CommandBindings.Add(_vm.BtnBindingCMDBtn_TESTApolloForce);
            };
        }
    }



    // ************************************************************************
    // ********************* page class End   *********************************
    // ************************************************************************

}
