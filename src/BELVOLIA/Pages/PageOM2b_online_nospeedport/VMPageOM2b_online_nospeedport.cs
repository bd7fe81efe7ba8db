using System;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using ObmeRia.View.Helper;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVOLIA.Pages.PageOM2b_online_nospeedport
{
    #region VM
    /// <summary>
    /// Page Manager ViewModel
    /// </summary>
    class VMPageOM2b_online_nospeedport : VMPageBase
    {
        public VMPageOM2b_online_nospeedport()
        {
            // The test flags start unchecked. The page binds TESTApolloINETOFFL_IsChecked.Value,
            // so it must exist before the view sets this object as DataContext.
            TESTApolloSimulate_IsChecked = new MViewType<bool>(false);
            TESTApolloRequest_IsChecked = new MViewType<bool>(false);
            TESTApolloINETOFFL_IsChecked = new MViewType<bool>(false);

            // This binding only takes effect after the view adds it to its CommandBindings.
            // Running it forwards to vml.TESTApolloForce.
            BtnBindingCMDBtn_TESTApolloForce = new CommandBinding(CMDBtn_TESTApolloForce);
            BtnBindingCMDBtn_TESTApolloForce.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_TESTApolloForce_Executed);

            this.pageTitel = new MViewType<string>(Properties.Resources.Online_Manager);
            // All three card frames, the subline and both detail areas start collapsed. The XAML
            // binds their Visibility to these values, so the page first shows only icon and
            // heading.
            this.Left_Frame_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Middle_Frame_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Right_Frame_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Details_WlanConnect_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.Subline_Text_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            // The icon, heading and subline get default texts here. Later changes go through the
            // MViewType values the XAML binds to.
            this.StatusIcon = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.gerät_lokal));
            this.Heading_Text = new MViewType<string>(Properties.Resources.locked_by_admin);
            this.Subline_Text = new MViewType<string>(Properties.Resources.va_no_speedport);
            this.HotSpotConnect_Details_Btn_Lable = new MViewType<string>(Properties.Resources.Use_Access_centrally);
            this.Details_HotSpot_Visibility = new MViewType<Visibility>(Visibility.Collapsed);
            this.BtnBindingCMDBtn_WlanConnect = new CommandBinding(CMDBtn_WlanConnect);
            this.BtnBindingCMDBtn_WlanConnect.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_WlanConnect_Executed);
            // Field initializers run before the constructor body, so WLAN_CONNECT_TEXT_WLAN is
            // already filled here. The button text starts with the WLAN variant, and
            // WLAN_CONNECT_TEXT_LAN is the other text.
            CMDBtnWlanConnectText = new MViewType<string>(WLAN_CONNECT_TEXT_WLAN);
            
            // This overload attaches the Executed handler directly, the same as the += form used
            // above.
            this.BtnBindingCMDBt_HotSpotLogout = new System.Windows.Input.CommandBinding(CMDBt_HotSpotLogout, BtnBindingCMDBt_HotSpotLogout_Executed);

        }
        
        /// <summary>
        /// These are read from resources once per instance, before the constructor body runs.
        /// </summary>
        public string WLAN_CONNECT_TEXT_WLAN = Properties.Resources.WLAN_CONNECT_TEXT_WLAN;
        public string WLAN_CONNECT_TEXT_LAN = Properties.Resources.WLAN_CONNECT_TEXT_LAN;
        public MViewType<Boolean> TESTApolloSimulate_IsChecked { get; set; }
        public MViewType<Boolean> TESTApolloRequest_IsChecked { get; set; }
        public MViewType<Boolean> TESTApolloINETOFFL_IsChecked { get; set; }
   
        /// <summary>
        /// Routed commands are static and shared by every instance of this page. The XAML button
        /// refers to this one through x:Static, so renaming it breaks the markup.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_TESTApolloForce = new RoutedCommand(Properties.Resources.CMDBtn_TESTApolloForce, typeof(ObmeRia.View.Controls.INetAvailabilityIndicator));
        private void BindingCMDBtn_TESTApolloForce_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // vml is looked up through GetVML each time it is read.
            vml.TESTApolloForce();
        }
        /// <summary>
        /// The view sets these to its named XAML elements, so they stay null until the view
        /// constructor has run.
        /// </summary>
        public Button Btn_TESTApolloForce { get; set; }
        public CommandBinding BtnBindingCMDBtn_TESTApolloForce { get; private set; }

        public Border Panel_TESTApolloForce { get; set; }
        public CheckBox Panel_TESTINETOFFL_Check { get; set; }
        
        /// <summary>
        /// Viewmodellink
        /// </summary>
        public VMLPageOM2b_online_nospeedport vml { get { return GetVML<VMLPageOM2b_online_nospeedport>(); } }
        /// <summary>
        /// Property um die linke Card im UI zu referenzieren, evlt. wegen Style Fehler
        /// </summary>
        public System.Windows.Controls.Frame frameCardLeft { get; set; }
        /// <summary>
        /// Property um die mittlere Card im UI zu referenzieren, evlt. wegen Style Fehler
        /// </summary>
        public System.Windows.Controls.Frame frameCardMiddel { get; set; }
        /// <summary>
        /// Property um die rechte Card im UI zu referenzieren, evlt. wegen Style Fehler
        /// </summary>
        public System.Windows.Controls.Frame frameCardRight { get; set; }
        /// <summary>
        /// Page Title
        /// </summary>
        public MViewType<string> pageTitel { get; set; }
        /// <summary>
        /// Icon
        /// </summary>
        public MViewType<ImageSource> StatusIcon { get; set; }
        /// <summary>
        /// Headline
        /// </summary>
        public MViewType<string> Heading_Text { get; set; }
        /// <summary>
        /// Subline
        /// </summary>
        public MViewType<string> Subline_Text { get; set; }
        /// <summary>
        /// HotspotConnect Details button Lable
        /// </summary>
        public MViewType<string> HotSpotConnect_Details_Btn_Lable { get; set; }
        /// <summary>
        /// Sichtbarkeit Details WLAN Connect
        /// </summary>
        public MViewType<Visibility> Details_WlanConnect_Visibility { get; set; }
        /// <summary>
        /// Details Hotspot Visibility
        /// </summary>
        public MViewType<Visibility> Details_HotSpot_Visibility { get; set; }
        /// <summary>
        /// Sublinesichtbarkeit
        /// </summary>
        public MViewType<Visibility> Subline_Text_Visibility { get; set; }
        /// <summary>
        /// Linke Card
        /// </summary>
        public MViewType<Visibility> Left_Frame_Visibility { get; set; }
        /// <summary>
        /// Mittlere Card
        /// </summary>
        public MViewType<Visibility> Middle_Frame_Visibility { get; set; }
        /// <summary>
        /// Rechte Card
        /// </summary>
        public MViewType<Visibility> Right_Frame_Visibility { get; set; }

        /// <summary>
        /// Static like the test command. They only reach the handlers of a page whose
        /// CommandBindings contain the matching binding.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_WlanConnect = new RoutedCommand(Properties.Resources.CMDBtn_WlanConnect, typeof(ObmeRia.View.Controls.INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBt_HotSpotLogout = new RoutedCommand(Properties.Resources.CMDBt_HotSpotLogout, typeof(ObmeRia.View.Controls.INetAvailabilityIndicator));
        // binding WlanConnect
        public System.Windows.Input.CommandBinding BtnBindingCMDBtn_WlanConnect { get; private set; }
        // binding WlanConnect Text
        public MViewType<string> CMDBtnWlanConnectText { get; set; }
        /// <summary>
        /// Binding für CMDBt_HotSpotLogout
        /// </summary>
        public System.Windows.Input.CommandBinding BtnBindingCMDBt_HotSpotLogout { get; private set; }
        /// <summary>
        /// Handler für CMDBt_HotSpotLogout
        /// </summary>
        private void BtnBindingCMDBt_HotSpotLogout_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) { vml.HotSpotLogout(); }
        private void BindingCMDBtn_OpenBrowser_Executed(object sender, ExecutedRoutedEventArgs e)
            {
                vml.OpenBrowser();
            }
        private void BindingCMDBtn_WlanConnect_Executed(object sender, ExecutedRoutedEventArgs e)
            {
                vml.ShowWlanList();
            }
        /// <summary>
        /// PageLoaded
        /// </summary>
        internal void PageLoaded(object sender, RoutedEventArgs e)
        {
            // This forwards the view's Loaded event to vml after the view has refreshed the frame
            // references.
            vml.Pageloaded();
        }
        /// <summary>
        /// Für die Initialisierung von Resourcen, die bei der Initialisierung der ViewModels im Konstruktor nicht zur Verfügung stehen.
        /// </summary>
        public void Init_VM_Resources()
        {
        }
        /// <summary>
        /// Für Freigabe von Resourcen, bevor das ViewModel vom VML freigegeben wird.
        /// Gibt jeglichen Speicher frei, auf den nicht mehr zugegriffen wird. Besonders nützlich, wenn im Konstruktor erzeugte Objekte unnötigen Speicher belegen.
        /// </summary>
        public void Free_VM_Resources()
        {
        }
    }
    #endregion
}
