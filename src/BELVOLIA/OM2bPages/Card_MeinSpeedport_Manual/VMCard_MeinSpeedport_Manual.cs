/*
 * Holds the bindable state of a WPF settings card: texts, visibilities, an image, a list of detail
 * entries and five prebuilt menu entries, each wrapped in MViewType so the view can bind to it.
 * Four routed commands reach the card through CommandBinding objects built in the constructor, and
 * each handler only forwards to the view logic returned by vml, which does the actual work.
 * Init_VM_Resources builds a background image brush, and Free_VM_Resources drops it, clears
 * MainPage's background and empties the detail list. MainPage must be assigned before
 * Free_VM_Resources runs, because that method dereferences it without a null check.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Manual
{
    /// <summary>
    /// ViewModel for [TOTR-7043] Quick-Access-Card "MeinSpeedport"
    /// </summary>
    // [Implements: TOTR-7043] View
    internal class VMCard_MeinSpeedport_Manual : VMPageBase
    {
        #region properties

        // [Implements: TOTR-7043] ViewLogic
        public VMLCard_MeinSpeedport_Manual vml
        {
            // Each read calls the base class's GetVML with this card's view-logic type; every
            // command handler below goes through this property, so state changes triggered by the
            // buttons and list happen in that object, not here.
            get { return GetVML<VMLCard_MeinSpeedport_Manual>(); }
        }

        // [Implements: TOTR-7043] View
        public MViewType<Double> CARDWIDTH { get; set; }

        // page title
        public MViewType<string> pageTitel { get; set; }

        /// <summary>
        /// Starts as an empty string in the constructor; only the view logic gives it a value.
        /// </summary>
        public MViewType<string> routerName2 { get; set; }

        // [Implements: TOTR-6702] Netz verfügbar?
        public MViewType<string> inetAvailable { get; set; }

        /// <summary>
        /// Starts false, so the bound password control is disabled until the view logic enables it.
        /// </summary>
        public MViewType<bool> passwordBtnEnabled { get; set; }

        /// <summary>
        /// This and ExpectedDownloadSize start empty; together with ProgressVisibility (initially
        /// Hidden) they describe a download progress display that is invisible until shown.
        /// </summary>
        public MViewType<string> ProcessedDownloadSize { get; set; }

        public MViewType<string> ExpectedDownloadSize { get; set; }

        public MViewType<Visibility> ProgressVisibility { get; set; }

        public MViewType<string> cardMainTextCapitation { get; set; }

        public MViewType<string> cardMainText2 { get; set; }

        public MViewType<string> cardMainText3 { get; set; }

        public MViewType<Visibility> cardMainText3Visibility { get; set; }

        public MViewType<string> cardMainTextEasySupportHint { get; set; }

        public MViewType<string> privacyIPUsageHint { get; set; }

        public MViewType<string> privacyIPUsageDuration { get; set; }

        public MViewType<Visibility> privacyVisisbility { get; set; }

        /// <summary>
        /// used by [TOTR-8289] UC Peer-Assistance: Anpassen Speedportmenü
        /// not used for [TOTR-7043] Quick-Access-Card "MeinSpeedport"
        /// 
        /// Text "EasySupport Anfrage senden" / "Laufende EasySupport Anfrage deaktivieren"
        /// </summary>
        public MViewType<string> easySupportButtonText { get; set; }

        // [Implements: TOTR-8291] Easy Support Switch ersetzen
        public MViewType<bool> isEasySupportActive { get; set; }

        /// <summary>
        /// Items are MViewType wrappers, which is the exact type the list selection handler casts
        /// to; an item of any other type is ignored on selection. Free_VM_Resources clears this
        /// collection.
        /// </summary>
        public CustomObservableCollection<MViewType<OM2ListItemSettings>> SpeedportDetailsList { get; set; }

        /// <summary>
        /// A wrapper around a wrapped list item; the constructor sets it to hold null.
        /// </summary>
        public MViewType<MViewType<OM2ListItemSettings>> SelectedSpeedportDetail { get; set; }

        public MViewType<string> HyperLinkBtnText { get; set; }

        public MViewType<Visibility> contentDetailGridVisisbility { get; set; }

        public MViewType<Visibility> contentDetailRouterVisisbility { get; set; }

        public MViewType<Visibility> HyperLinkBtnVisibility { get; set; }

        public MViewType<Visibility> ImageSrcVisibility { get; set; }

        public MViewType<ImageSource> ImageSrc { get; set; }

        public MViewType<string> cardFullButtonText { get; set; }

        public MViewType<Visibility> cardFullButtonVisibility { get; set; }

        // die Listboxen
        public OMListBox _SP_DetailsListbox { get; set; }

        #endregion

        #region CMD CMDBtn_SPEEDPORT_Action

        // [Implements: TOTR-7043] View
        public static readonly RoutedCommand CMDBtn_SPEEDPORT_Action =
            new RoutedCommand("CMDBtn_SPEEDPORT_Action", typeof(VMCard_MeinSpeedport_Manual));

        // [Implements: TOTR-7043] View
        public CommandBinding BindingCMDBtn_SPEEDPORT_Action { get; private set; }

        // [Implements: TOTR-7043] View
        public void CMDBtn_SPEEDPORT_Action_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Sender and event arguments are ignored; the view logic decides what the button does
            // from its own state.
            vml.OnCMDBtn_SPEEDPORT_Action_Executed();
        }
        #endregion

        #region CMD CMDBtn_Close_Details

        // [Implements: TOTR-7043] View
        public static readonly RoutedCommand CMDBtn_Close_Details =
            new RoutedCommand("CMDBtn_Close_Details", typeof(VMCard_MeinSpeedport_Manual));

        // [Implements: TOTR-7043] View
        public MViewType<Visibility> CMDBtn_Close_Details_Visibility { get; set; }


        // [Implements: TOTR-7043] View
        public CommandBinding BtnBindingCMDBtn_Close_Details { get; private set; }

        // [Implements: TOTR-7043] View
        private void CMDBtn_Close_Details_Executed(object sender, ExecutedRoutedEventArgs e)
        {

            // Forwards with no argument, so closing the details view depends only on the view
            // logic's state.
            vml.CMDBtn_Close_Details();
        }
        #endregion

        #region CMD CMDListSpeedDetailAction

        // [Implements: TOTR-7043] View
        public static readonly RoutedCommand CMDListSpeedDetailAction =
            new RoutedCommand("CMDListSpeedDetailAction", typeof(VMCard_MeinSpeedport_Manual));

        // [Implements: TOTR-7043] View
        public CommandBinding BindingCMDListSpeedDetailAction { get; private set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until code in the same assembly assigns it.
        /// </summary>
        public ProgressBar DownloadProgressBar { get; internal set; }// [Implements: TOTR-7043] View

        /// <summary>
        /// Also null until assigned from inside the assembly; Free_VM_Resources writes to its
        /// Background and would throw a NullReferenceException if called first.
        /// </summary>
        public Border MainPage { get; internal set; }// [Implements: TOTR-7043] View

        // [Implements: TOTR-7043] View
        public void CMDListSpeedDetailAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is expected to be the ListBox itself; any other parameter
            // makes listbox null and the handler does nothing.
            ListBox listbox = e.Parameter as ListBox;
            MViewType<OM2ListItemSettings> selval = null;
            if (listbox != null)
            {
                // Any exception while reading the selection is swallowed, leaving selval null so
                // the handler returns below instead of failing.
                try
                {
                    // Only the first selected item counts; with two items selected, only
                    // SelectedItems[0] is passed on.
                    if (listbox.SelectedItems.Count > 0)
                    {
                        // The as-cast yields null when the item is not an
                        // MViewType<OM2ListItemSettings>, which leads to the early return.
                        selval = listbox.SelectedItems[0] as MViewType<OM2ListItemSettings>;
                        MViewType<OM2ListItemSettings> itemid = SelectedSpeedportDetail.Value;
                    }
                }
                catch (Exception)
                {
                }
                // das folgende löst das Problem, welches im UserStory TOTR-2920 beschrieben ist!
                if (selval == null)
                    return;
                // Passes only the entry's ItemSpeedportInfo value, for example firmware or restart
                // for the menu entries built in the constructor, so the view logic picks the next
                // state from that tag alone.
                vml.switchToSelectedState(selval.Value.SpeedportInfo);
            }
        }
        #endregion

        // [Implements: TOTR-7043] View
        public MViewType<Visibility> EasySupportVisibility { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<Visibility> EasySupportButtonVisibility { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<string> EasySupportStateText { get; set; }

        // ReSharper disable once InconsistentNaming
        public MViewType<string> EasySupportSwitchTag { get; set; }

        #region CMD CMDEasySupportSwitch
        // [Implements: TOTR-7043] View
        public static readonly RoutedCommand CMDEasySupportSwitch =
            new RoutedCommand("CMDEasySupportSwitch", typeof(VMLCard_MeinSpeedport_Manual));

        // [Implements: TOTR-7043] View
        public CommandBinding BindingCMDEasySupportSwitch { get; private set; }

        // [Implements: TOTR-7043] View
        private void BindingCMDEasySupportSwitch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Calls ActivateEasySupport on every execution; the current value of
            // isEasySupportActive is not checked here.
            vml.ActivateEasySupport();
        }
        #endregion

        // [Implements: TOTR-7043] View
        public MViewType<OM2ListItemSettings> Menu_RouterFirmWare { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<OM2ListItemSettings> Menu_Restart { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<OM2ListItemSettings> Menu_Privacy { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<OM2ListItemSettings> Menu_Manual { get; set; }

        // [Implements: TOTR-7043] View
        public MViewType<OM2ListItemSettings> Menu_Pwd { get; set; }

        #region ctor
        /// <summary>
        /// ctor.
        /// </summary>
        public VMCard_MeinSpeedport_Manual()
        {
            //properties
            CARDWIDTH = new MViewType<Double>(282);
            // Default card width is 282 device-independent units; the detail list starts empty.
            SpeedportDetailsList = new CustomObservableCollection<MViewType<OM2ListItemSettings>>();
            //data bindings
            pageTitel = new MViewType<string>(R.WIZ_SETS_OPTI_SETS_PAGE_TITLE);
            routerName2 = new MViewType<string>("");
            inetAvailable = new MViewType<string>("");
            passwordBtnEnabled = new MViewType<bool>(false);

            // A routed command runs only when a CommandBinding on its route handles it; these
            // bindings are exposed as properties so the view can add them to an element's
            // CommandBindings.
            BindingCMDListSpeedDetailAction = new CommandBinding(CMDListSpeedDetailAction, CMDListSpeedDetailAction_Executed);

            BindingCMDBtn_SPEEDPORT_Action = new CommandBinding(CMDBtn_SPEEDPORT_Action, CMDBtn_SPEEDPORT_Action_Executed);

            BtnBindingCMDBtn_Close_Details = new CommandBinding(CMDBtn_Close_Details, CMDBtn_Close_Details_Executed);
            // Fixed tag string for the easy support switch, set once here and not changed in this
            // class.
            EasySupportSwitchTag = new MViewType<string>("_EasySupportSwitch");

            BindingCMDEasySupportSwitch = new CommandBinding(CMDEasySupportSwitch, BindingCMDEasySupportSwitch_Executed);
            // No image is set and the image area is hidden until the view logic supplies an
            // ImageSource.
            ImageSrc = new MViewType<ImageSource>(null);
            ImageSrcVisibility = new MViewType<Visibility>(Visibility.Hidden);
            ProgressVisibility = new MViewType<Visibility>(Visibility.Hidden);
            cardMainTextCapitation = new MViewType<string>("");
            cardMainText2 = new MViewType<string>("");
            // Gets a resource text but starts hidden, so nothing shows until
            // cardMainText3Visibility changes.
            cardMainText3 = new MViewType<string>(R.WIZ_SETS_OPTI_SETS_CARD_MAINTEXT_3NO);
            cardMainText3Visibility = new MViewType<Visibility>(Visibility.Hidden);
            cardMainTextEasySupportHint = new MViewType<string>("");
            cardFullButtonText = new MViewType<string>(R.BELVOLIA_OM_SYNCSCREEN_ETA_MSGSTOLEAVELINK1);
            cardFullButtonVisibility = new MViewType<Visibility>(Visibility.Visible);
            // Together with the following lines this sets the initial layout: close button and
            // detail grid hidden, router content and full-size button visible, so the card opens
            // in its overview state.
            CMDBtn_Close_Details_Visibility = new MViewType<Visibility>(Visibility.Hidden);
            contentDetailGridVisisbility = new MViewType<Visibility>(Visibility.Hidden);
            contentDetailRouterVisisbility = new MViewType<Visibility>(Visibility.Visible);
            HyperLinkBtnVisibility = new MViewType<Visibility>(Visibility.Hidden);
            // The link text is preset while HyperLinkBtnVisibility above keeps the button hidden.
            HyperLinkBtnText = new MViewType<string>(R.TAHBBCD_OM2_CD_SETTINGS_SPEEDPORT_MANUAL_LINK);
            ProcessedDownloadSize = new MViewType<string>("");
            ExpectedDownloadSize = new MViewType<string>("");


            // Easy support area, button and state text start hidden or empty.
            EasySupportVisibility = new MViewType<Visibility>(Visibility.Hidden);
            EasySupportButtonVisibility = new MViewType<Visibility>(Visibility.Hidden);
            EasySupportStateText = new MViewType<string>(string.Empty);

            // No detail is selected when the card is created.
            SelectedSpeedportDetail = new MViewType<MViewType<OM2ListItemSettings>>(null);

            // The hint text is preset, but the privacy block starts hidden and its duration text
            // empty.
            privacyIPUsageHint = new MViewType<string>(R.BELVOLIA_OM2_SETTINGS_PRIVACY_IPUSAGE_HINT);
            privacyIPUsageDuration = new MViewType<string>("");
            privacyVisisbility = new MViewType<Visibility>(Visibility.Hidden);

            // Starts with the activate text, matching isEasySupportActive being false below.
            easySupportButtonText = new MViewType<string>(R.TAHMITS_OM2_SETTINGS_SPEEDPORT_EASYSUPPORT_ACTIVATE);

            isEasySupportActive = new MViewType<bool>(false);


            // Each menu entry gets a heading resource, a second text, an empty string and an
            // ItemSpeedportInfo tag; the tag is what identifies the entry when it reaches
            // switchToSelectedState. Only the firmware entry has a non-empty second text.
            Menu_RouterFirmWare = new MViewType<OM2ListItemSettings>(
                new OM2ListItemSettings(R.BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_HEAD,
                R.BELVOLIA_OM_SETTINGS_SPEEDPORT_FIRMWARE_CONTENT,
                string.Empty, OM2ListItemSettings.ItemSpeedportInfo.firmware));

            // Both text arguments after the heading are empty for the restart entry.
            Menu_Restart = new MViewType<OM2ListItemSettings>(
                new OM2ListItemSettings(R.BELVOLIA_OM_SETTINGS_SPEEDPORT_RESTART_HEAD,
                "",
                string.Empty, OM2ListItemSettings.ItemSpeedportInfo.restart));

            // Tagged dataprivacy; its heading comes from a different resource group than the other
            // entries.
            Menu_Privacy = new MViewType<OM2ListItemSettings>(
                new OM2ListItemSettings(R.TAHBSTRC_OM2_SETTINGS_PRIVACY_ROUTER,
                string.Empty,
                string.Empty, OM2ListItemSettings.ItemSpeedportInfo.dataprivacy));

            Menu_Manual = new MViewType<OM2ListItemSettings>(
                new OM2ListItemSettings(R.BELVOLIA_OM_SETTINGS_SPEEDPORT_MANUAL_HEAD
                , "",
                string.Empty, OM2ListItemSettings.ItemSpeedportInfo.manual));

            // Tagged enter_password; built like the manual entry with two empty strings.
            Menu_Pwd = new MViewType<OM2ListItemSettings>(
                new OM2ListItemSettings(R.BELVOLIA_OM2_CD_MEINSPEEDPORT_PASSWORD_HEAD
                , "",
                string.Empty, OM2ListItemSettings.ItemSpeedportInfo.enter_password));
        }
        #endregion //ctor

        /// <summary>
        /// Free Resources dynamically allocated by view-methods
        /// Free references to View Ressources
        /// </summary>
        // [Implements: TOTR-7043] View
        public void Free_VM_Resources()
        {
            // Clearing the background first releases the image the page was showing before the
            // brush field is dropped.
            MainPage.Background = null;
            // After this the brush is gone; Init_VM_Resources must run again before it can be
            // used.
            imgBrushDefaultPageBackground = null;
            // Emptying the list releases its items and empties any list box bound to it.
            SpeedportDetailsList.Clear();

        }
        // [Implements: TOTR-7043] View
        public ImageBrush imgBrushDefaultPageBackground;
        // [Implements: TOTR-7043] View
        public void Init_VM_Resources()
        {
            //initialize some resources for this view
            imgBrushDefaultPageBackground = new ImageBrush();
            // Settings made between BeginInit and EndInit are applied together at EndInit, so
            // UriSource has to be set inside that bracket.
            var imgDefaultPageBackground = new System.Windows.Media.Imaging.BitmapImage();
            imgDefaultPageBackground.BeginInit();
            // Relative pack URI into the BELVOLIA assembly, which holds the WLAN wizard; the image must be
            // compiled there as a resource or loading fails at EndInit or on first render.
            imgDefaultPageBackground.UriSource = new Uri("/BELVOLIA;component/CD_OM2HomePage_internetconnected_standard.png", UriKind.Relative);
            imgDefaultPageBackground.EndInit();
            // The brush is only stored in the field; this method does not assign it to
            // MainPage.Background.
            imgBrushDefaultPageBackground.ImageSource = imgDefaultPageBackground;

        }
    }
}
