/*
 * Bindable state for the WLAN card: title and sub texts, visibility flags, the entry count, the
 * sort type, the list of WLAN entries with its selection, and images. The constructor creates
 * every wrapper and both command bindings. The view adds the bindings to itself so that the routed
 * button commands reach the Executed handlers. The handlers do no work themselves and forward each
 * command to the logic object returned by vml. The view also supplies refreshBtn.
 */
using System;
using ObmeRia.MView;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using ObmeRia.View.Helper;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Media;

namespace BELVOLIA.Pages.Card_Network_WLAN_AP
{
    class VMCard_Network_WLAN_AP : VMPageBase
    {
        #region string

        /// <summary>
        /// All three title fields are set from the same resource text, so switching pageTitel
        /// between them does not change what is displayed.
        /// </summary>
        public String PAGE_TITEL =  Resource.L_ONLINE_INTERFACE_CARD_WLAN;
        public String PAGE_TITEL_NO_ADAPTER = Resource.L_ONLINE_INTERFACE_CARD_WLAN;
        public String PAGE_TITEL_THIRD_PARTY = Resource.L_ONLINE_INTERFACE_CARD_WLAN;
        #endregion

        #region VML

        /// <summary>
        /// Fetched from the base class on each access, with no local cache; both command handlers
        /// below reach the logic layer through it.
        /// </summary>
        public VMLCard_Network_WLAN_AP vml
        {
            get
            {
                return base.GetVML<VMLCard_Network_WLAN_AP>();
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Builds every wrapper before the view binds to it. The list, status image, no-WLAN hint
        /// and third-party hint start collapsed, and the count starts as "0".
        /// </summary>
        public VMCard_Network_WLAN_AP()
        {
          
            StatusImageVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            NoWLAN_AvailableVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            LIST_WLAN_Visibility = new MViewType<Visibility>(Visibility.Collapsed);

            ImageSrc = new MViewType<ImageSource>(ImageLoaderExt.GetImageFromEnum(ImagesEnum.WLAN_HOTSPOT_CARD));
          
            cardSubText = new MViewType<String>(Resource.L_DEVICE_CONNECTION_HELP_WLAN_1);
            cardSubText2 = new MViewType<String>("");

            WLAN_Visibility_3rdParty_hint = new MViewType<Visibility>(Visibility.Collapsed);

            // Field initializers run before this body, so PAGE_TITEL already holds its resource
            // text here.
            pageTitel = new MViewType<String>(PAGE_TITEL);

            listCount = new MViewType<string>("0");

            SortDescriptionType = new MViewType<OMListBox.SortDescriptionTypes>(OMListBox.SortDescriptionTypes.Wlan);
            
            // The binding pairs the static routed command with this instance's handler; it only
            // takes effect once the view adds it to its CommandBindings.
            BtnBindingCMDBtn_Wizzard_WLAN_Password = new CommandBinding(CMDBtn_Wizzard_WLAN_Password);
            BtnBindingCMDBtn_Wizzard_WLAN_Password.Executed += BindingCMDBtn_Wizzard_WLAN_Password_Executed;

            BtnBindingCMDBtn_Refresh_List = new CommandBinding(CMDBtn_Refresh_List);
            BtnBindingCMDBtn_Refresh_List.Executed += BindingCMDBtn_Refresh_List_Executed;

            ConnectionsWLAN = new CustomObservableCollection<MViewType<WlanListEntry>>();
            // Created with null, so no WLAN entry is selected at first.
            SelectedConnectionWLAN = new MViewType<MViewType<WlanListEntry>>(null);

            RefreschBtnCont = new MViewType<object>(null);
            // The Image control is built in code with the reload icon as its source, rather than
            // coming from the page markup.
            RotateImage = new System.Windows.Controls.Image();
            RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.Reload_Btn_icon);
        }

        #endregion

        #region WizRouter Command 

        /// <summary>
        /// Static, so XAML and every instance share one command object; each instance attaches its
        /// own handler through its CommandBinding.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Wizzard_WLAN_Password = new RoutedCommand("CMDBtn_Wizzard_WLAN_Password", typeof(VMCard_Network_WLAN_AP));

        #endregion

        #region public Propertys

        public MViewType<String> pageTitel { get; set; }
        public MViewType<String> cardSubText { get; set; }
        public MViewType<String> cardSubText2 { get; set; }
        public MViewType<Visibility> WLAN_Visibility_3rdParty_hint { get; set; }

        #region TITEL
        // gets the x - list items
        public MViewType<String> listCount { get; set; }

        #endregion


        //CommandBindings@--------------------

        public CommandBinding BtnBindingCMDBtn_Wizzard_WLAN_Password { get; private set; }
        void BindingCMDBtn_Wizzard_WLAN_Password_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is passed through unchanged to the logic layer.
            vml.OnCMDBtn_Wizzard_WLAN_Password(e.Parameter);
        }

        public static readonly RoutedCommand CMDBtn_Refresh_List = new RoutedCommand("CMDBtn_Refresh_List", typeof(VMCard_Network_WLAN_AP));
        public CommandBinding BtnBindingCMDBtn_Refresh_List { get; private set; }
        void BindingCMDBtn_Refresh_List_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDBtn_Refresh_List();
        }
        //@-----------------------------------

        public MViewType<Object> RefreschBtnCont { get; set; }

        /// <summary>
        /// Assigned by the view in its constructor and again on Loaded, so it is null until that
        /// view exists.
        /// </summary>
        public Button refreshBtn { get; set; }

        #region ListBoxSortDescription

        public MViewType<OMListBox.SortDescriptionTypes> SortDescriptionType { get; set; }

        #endregion

        #region ConnectionsWLAN

        public CustomObservableCollection<MViewType<WlanListEntry>> ConnectionsWLAN { get; set; }

        /// <summary>
        /// The outer wrapper holds the selected entry's own wrapper, not a plain entry.
        /// </summary>
        public MViewType<MViewType<WlanListEntry>> SelectedConnectionWLAN { get; set; }

        #endregion

        #region "Visibility"

        public MViewType<Visibility> StatusImageVisibility { get; set; }

        public MViewType<Visibility> NoWLAN_AvailableVisibility { get; set; }

        public MViewType<Visibility> LIST_WLAN_Visibility { get; set; }

        public MViewType<ImageSource> ImageSrc { get; set; }

        #endregion

        #region Rotate Sync Image

        public System.Windows.Controls.Image RotateImage { get; set; }

        #endregion

        #endregion
    }
}
