/*
 * Holds the bindable state for the WLAN network list page: titles, hint texts, visibilities, the
 * connection collection and its selection, the item count, and the refresh-button spinner content.
 * Three routed commands are each wired to a CommandBinding whose handler forwards to the matching
 * method of the page logic. The page logic fills and changes these values, and the view binds to
 * them.
 */
using ObmeRia.MView;

using static ObmeRia.View.Helper.OMListBox;
using System.Windows.Media;

using ObmeRia.View.Helper;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;

using Fendavel.MSystemHlp;

using ObmeRia.View.AttachedProperties;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;



namespace WizOM2b_ConnectionNS.PageWLAN_SSID
{
    public class VMPageWLAN_SSID : ObmeRia.MView.BaseClasses.VMPageBase
    {
        #region Convenience Access to ViewModelLogic
        /// <summary>
        /// Resolves the paired page logic from the base class on each access.
        /// </summary>
        public VMLPageWLAN_SSID vml
        {
            get
            {
                return (VMLPageWLAN_SSID)base.GetVML<VMLPageWLAN_SSID>();
            }
        }
        #endregion

        public DatabindingHelper.MViewType<string> pageTitel { get; set; }
        public DatabindingHelper.MViewType<string> cardSubText { get; set; }
        public DatabindingHelper.MViewType<string> cardSubText2 { get; set; }
        public DatabindingHelper.MViewType<Visibility> WLAN_Visibility_3rdParty_hint { get; set; }
        public DatabindingHelper.MViewType<ImageSource> ImageSrc { get; set; }
        public DatabindingHelper.MViewType<Visibility> WLAN_ListVisibility { get; set; }

        private void BindingCMDBtn_Wizzard_Close_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDBtn_Wizzard_Close();
        }
        public CommandBinding BtnBindingCMDBtn_Wizzard_Close { get; private set; }
        /// <summary>
        /// The view invokes these commands, and the bindings created in the constructor route them
        /// to vml.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Wizzard_Close = new RoutedCommand("CMDBtn_Wizzard_Close", typeof(VMPageWLAN_SSID));


        private void BindingCMDBtn_Wizzard_WLAN_Password_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is expected to be the list box, which the page logic reads its
            // selection from.
            vml.OnCMDBtn_Wizzard_WLAN_Password(e.Parameter);
        }
        public CommandBinding BtnBindingCMDBtn_Wizzard_WLAN_Password { get; private set; }
        public static readonly RoutedCommand CMDBtn_Wizzard_WLAN_Password = new RoutedCommand("CMDBtn_Wizzard_WLAN_Password", typeof(VMPageWLAN_SSID));


        private void BindingCMDBtn_Refresh_List_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDBtn_Refresh_List();
        }
        public CommandBinding BtnBindingCMDBtn_Refresh_List { get; private set; }
        public static readonly RoutedCommand CMDBtn_Refresh_List = new RoutedCommand("CMDBtn_Refresh_List", typeof(VMPageWLAN_SSID));



        #region Progressanimation
        public ObmeRia.MView.DatabindingHelper.MViewType<object> RefreschBtnCont { get; set; }
        /// <summary>
        /// Not set in the constructor; until the view assigns it, the page logic's animation calls
        /// do nothing.
        /// </summary>
        public Button refreshBtn { get; set; }
        #endregion


        #region ConnectionItems
        public DatabindingHelper.MViewType<SortDescriptionTypes> SortDescriptionType { get; set; }   // Sortiermodus

        /// <summary>
        /// Filled and cleared only by the page logic; items wrap a WlanListEntry.
        /// </summary>
        public CustomObservableCollection<DatabindingHelper.MViewType<WlanListEntry>> ConnectionsWLAN { get; set; }   // Bindung zu den Items in ConnectionView

        public DatabindingHelper.MViewType<DatabindingHelper.MViewType<WlanListEntry>> SelectedConnectionWLAN { get; set; }    // Binding zu dem ausgewählten Element in ConnectionView
        #endregion

        /// <summary>
        /// Text such as "(3)", set after each fill.
        /// </summary>
        public DatabindingHelper.MViewType<string> listCount { get; set; }    // Anzahl der Items


        /// <summary>
        /// The page logic switches pageTitel between these two texts depending on whether the list
        /// or the third-party hint is shown.
        /// </summary>
        public string PAGE_TITEL_THIRD_PARTY = "Netzwerke";
        public string PAGE_TITEL_WLAN_LIST = "Netzwerke in Reichweite";


        public VMPageWLAN_SSID()
        {
            // The initial title matches PAGE_TITEL_WLAN_LIST, so it is right before the first
            // refresh tick.
            pageTitel = new DatabindingHelper.MViewType<string>("Netzwerke in Reichweite");
            cardSubText = new DatabindingHelper.MViewType<string>("Keine");
            cardSubText2 = new DatabindingHelper.MViewType<string>("");
            WLAN_Visibility_3rdParty_hint = new DatabindingHelper.MViewType<Visibility>(Visibility.Collapsed);
            ImageSrc = new DatabindingHelper.MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.MOLG_update));
            WLAN_ListVisibility = new DatabindingHelper.MViewType<Visibility>(Visibility.Visible);

            SortDescriptionType = new DatabindingHelper.MViewType<SortDescriptionTypes>(SortDescriptionTypes.Wlan);

            BtnBindingCMDBtn_Wizzard_Close = new CommandBinding(CMDBtn_Wizzard_Close);
            BtnBindingCMDBtn_Wizzard_Close.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Wizzard_Close_Executed);

            BtnBindingCMDBtn_Wizzard_WLAN_Password = new CommandBinding(CMDBtn_Wizzard_WLAN_Password);
            BtnBindingCMDBtn_Wizzard_WLAN_Password.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Wizzard_WLAN_Password_Executed);

            BtnBindingCMDBtn_Refresh_List = new CommandBinding(CMDBtn_Refresh_List);
            BtnBindingCMDBtn_Refresh_List.Executed += new ExecutedRoutedEventHandler(BindingCMDBtn_Refresh_List_Executed);

            this.ConnectionsWLAN = new CustomObservableCollection<ObmeRia.MView.DatabindingHelper.MViewType<ObmeRia.View.Helper.WlanListEntry>>();
            this.listCount = new ObmeRia.MView.DatabindingHelper.MViewType<string>(string.Empty);
            // No entry is selected at first; the page logic restores a saved selection after each
            // refill.
            this.SelectedConnectionWLAN = new ObmeRia.MView.DatabindingHelper.MViewType<DatabindingHelper.MViewType<WlanListEntry>>(null);

            RefreschBtnCont = new ObmeRia.MView.DatabindingHelper.MViewType<object>(null);

            // Created once here; BeginAnimation puts it into RefreschBtnCont and StopAnimation
            // clears that again.
            RotateImage = new System.Windows.Controls.Image();
            RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.MOLG_refresh_blue);
        }

        public Image RotateImage { get; set; }
    }
}
