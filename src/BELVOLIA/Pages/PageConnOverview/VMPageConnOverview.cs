/*
 * View model for the connection overview page: it declares routed commands, wraps every bound
 * value in MViewType and, in the constructor, creates a CommandBinding per command whose Executed
 * handler forwards to the VML reached through vml. Some bindings target commands declared here,
 * others target commands raised by ConnectionsCtrl. Two handlers turn a string parameter into a
 * line index before calling the VML, and the search handler picks the provider from the selected
 * combo box item's ID. The constructor has an order it depends on: the HotSpot text wrappers are
 * created before their first update, and the image list is filled before the default selection
 * reads its first entry.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.Windows.Media;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.ResManager;

using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;

namespace BELVOLIA.Pages.PageConnOverview
{
    /// <summary>
    /// View model for the connection overview page; it owns the command bindings the page
    /// registers, while the actual actions run in the matching VML object.
    /// </summary>
    class VMPageConnOverview : VMPageBase
    {

        #region Commands

        /// <summary>
        /// Each routed command only takes effect once its CommandBinding below is added to the
        /// page's CommandBindings.
        /// </summary>
        public static readonly RoutedCommand CMDStartBrowser = new RoutedCommand("", typeof(VMPageConnOverview));
        public static readonly RoutedCommand CMDDisconnectRAS = new RoutedCommand("", typeof(VMPageConnOverview));
        public static readonly RoutedCommand CMDDisconnectWLAN = new RoutedCommand("", typeof(VMPageConnOverview));
        /// <summary>
        /// Carries no search provider itself; the handler works out the provider from
        /// SelectedItemSearchComboBox when the command runs.
        /// </summary>
        public static readonly RoutedCommand CMDSearchComboBoxStart = new RoutedCommand("", typeof(VMPageConnOverview));
        public static readonly RoutedCommand CMDStartErrorAssi = new RoutedCommand("", typeof(VMPageConnOverview));
        public static readonly RoutedCommand CMDOpenVolumeLink = new RoutedCommand("", typeof(VMPageConnOverview));


        #endregion

        #region Bindings / Variables

        /// <summary>
        /// Resolved on every access, so each handler works against whatever VML is currently
        /// attached.
        /// </summary>
        public VMLPageConnOverview vml { get { return GetVML<VMLPageConnOverview>(); } }

        /// <summary>
        /// Created in the constructor together with ConnCtrlApi; the setter allows either to be
        /// replaced later.
        /// </summary>
        public VMConnectionCtrl VMConnCtrl { get; set; }
        public ConnectionsCtrlAPI ConnCtrlApi { get; set; }

        /// <summary>
        /// Starts Visible, unlike the other Visibility values here, which start Collapsed.
        /// </summary>
        public MViewType<Visibility> DisconnectRASVisibility { get; set; }
        public MViewType<Visibility> DisconnectWLANVisibility { get; set; }

        public MViewType<string> Title { get; set; }

        public MViewType<string> Apollo_VolumeText { get; set; }

        /// <summary>
        /// Filled with two entries in the constructor. The search handler reads an entry's ID, not
        /// its position in the list, to choose the provider.
        /// </summary>
        public List<ComboBoxImageItem> CBImageItems { get; set; }
        public MViewType<string> SearchText { get; set; }
        public MViewType<ComboBoxImageItem> SelectedItemSearchComboBox { get; set; }

        public MViewType<Visibility> StartErrorAssiVisibility { get; set; }

        public MViewType<Visibility> VisiReducedSpeed { get; set; }
        public MViewType<Visibility> VisiSpeedWarning { get; set; }
        public MViewType<Visibility> VisiApollo_VolumeText { get; set; }

        /// <summary>
        /// The private setter means only this class replaces the wrapper; other code changes the
        /// image through Value, which starts as null.
        /// </summary>
        public MViewType<ImageSource> ApolloImageSource { get; private set; }

        public MViewType<string> HotSpotCommandLinkText { get; set; }
        public MViewType<string> HotSpotCommandLinkDescription { get; set; }

        #region CMDStartBrowser

        public CommandBinding BindingCMDStartBrowser { get; private set; }

        /// <summary>
        /// Calls straight into vml with no check, so the VML has to be attached before this command
        /// runs.
        /// </summary>
        private void BindingCMDStartBrowser_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDStartBrowser();
        }

        #endregion

        #region CMDDisconnectRAS

        public CommandBinding BindingCMDDisconnectRAS { get; private set; }

        private void BindingCMDDisconnectRAS_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool foo = vml.DisconnectRAS();
        }


        #endregion

        #region CMDDisconnectWLAN

        public CommandBinding BindingCMDDisconnectWLAN { get; private set; }

        private void BindingCMDDisconnectWLAN_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.DisconnectWLAN();
        }


        #endregion

        #region CMDInternetClicked

        /// <summary>
        /// Bound in the constructor to ConnectionsCtrl.CMDInternetClicked, not to a command of this
        /// class.
        /// </summary>
        public CommandBinding BindingCMDInternetClicked { get; private set; }

        private void BindingCMDInternetClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool foo = vml.ClickedInternet();
        }

        #endregion

        #region CMDLocalhostClicked

        public CommandBinding BindingCMDLocalhostClicked { get; private set; }

        private void BindingCMDLocalhostClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            bool foo = vml.ClickedLocalhost();
        }

        #endregion

        #region CMDxx4xClicked

        /// <summary>
        /// Takes the line index from the command parameter and does nothing when it is missing or
        /// outside 0..2.
        /// </summary>
        private void BindingCMDConnectionTypeDisconnectClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Worked example: parameter "1" gives 1, so ClickedConnectionTypeDisconnect(1) runs;
            // "5" gives -1 and the handler returns before calling the VML.
            int LineIndex = ConvertParameterToLineIndex(e.Parameter);
            if (LineIndex == -1) return;

            bool foo = vml.ClickedConnectionTypeDisconnect(LineIndex);
        }

        /// <summary>
        /// Uses the same parameter check as the disconnect handler, so both accept the same
        /// indices.
        /// </summary>
        private void BindingCMDNetworkDeviceClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            int LineIndex = ConvertParameterToLineIndex(e.Parameter);
            if (LineIndex == -1) return;

            bool foo = vml.ClickedNetworkDevice(LineIndex);
        }

        /// <summary>
        /// Only a string parameter parsing to 0, 1 or 2 yields an index; anything else, including a
        /// non-string or "3", returns -1. TryParse leaves i at 0 on failure, so an unparsable
        /// string maps to line 0, not -1.
        /// </summary>
        private int ConvertParameterToLineIndex(object parameter)
        {
            int val = -1;
            // Only a string parameter is parsed, so a boxed int such as 1 from a binding yields -1
            // and the click is ignored.
            if (parameter is string)
            {
                string x = (string)parameter;
                int i = -1;

                int.TryParse(x, out i);
                // "-1" parses to -1 and fails the lower bound; "2" passes and becomes the index.
                if(i >= 0 && i < 3)
                {
                    val = i;
                }
            }

            return val;

        }

        #region Bindings

        /// <summary>
        /// Both bindings are built in the constructor around ConnectionsCtrl commands.
        /// </summary>
        public CommandBinding BindingCMDConnectionTypeDisconnectClicked { get; private set; }
        public CommandBinding BindingCMDNetworkDeviceClicked { get; private set; }

        #endregion

        #endregion

        #region CMDSearchComboBoxStart

        public CommandBinding BindingCMDSearchComboBoxStart { get; private set; }

        /// <summary>
        /// ID 2 selects Google; any other ID, or no selection at all, falls back to Brirenix.
        /// </summary>
        private void BindingCMDSearchComboBoxStart_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Trace: selection ID 2 gives Google; selection ID 1 falls to the else branch and
            // gives Brirenix; a null selection skips the block and reaches the last call. Every
            // path passes the current SearchText.Value.
            if (SelectedItemSearchComboBox.Value != null)
            {
                if (SelectedItemSearchComboBox.Value.ID == 2)
                {
                    bool foo = vml.ClickedSearchComboBoxStart(SearchText.Value, SearchProvider.Google);
                    return;
                }
                else
                {
                    bool foo = vml.ClickedSearchComboBoxStart(SearchText.Value, SearchProvider.Brirenix);
                    return;
                }
            }

            // Reached only when nothing is selected in the combo box.
            bool x = vml.ClickedSearchComboBoxStart(SearchText.Value, SearchProvider.Brirenix);
        }

        #endregion

        #region CMDInternetConnectionXClicked

        public CommandBinding BindingCMDInternetConnectionRedXClicked { get; private set; }

        /// <summary>
        /// The red X on the internet connection and the error assistant command both end in
        /// OpenErrorAssiIfOnline.
        /// </summary>
        private void BindingCMDInternetConnectionRedXClicked_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenErrorAssiIfOnline();
        }

        #endregion

        #region CMDErrorAssi

        public CommandBinding BindingCMDStartErrorAssi { get; private set; }

        private void BindingCMDErrorAssi_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenErrorAssiIfOnline();
        }

        #endregion

        #region CMDOpenVolumeLink

        public CommandBinding BindingCMDOpenVolumeLink { get; private set; }

        private void BindingCMDOpenVolumeLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Forwards the volume link click to the VML's startBuyVolume.
            bool foo = vml.startBuyVolume();
        }

        #endregion

        #endregion

        #region Construct

        /// <summary>
        /// HotSpot texts must exist before UpdateHotSpotCommandLinkTexts writes their Value.
        /// </summary>
        public VMPageConnOverview()
        {
            HotSpotCommandLinkText = new MViewType<string>("");
            HotSpotCommandLinkDescription = new MViewType<string>("");

            // Passing true sets the visiting-site texts as the starting state, before any login
            // state is known.
            UpdateHotSpotCommandLinkTexts(true);


            // A single loader is reused. Image is set before each ProvideValue(null) call, and the
            // as cast gives null if the loader returns something other than a DrawingImage.
            ImageLoaderExt loader = new ImageLoaderExt();
            CBImageItems = new List<ComboBoxImageItem>();

            loader.Image = ObmeRia.View.Helper.ImagesEnum.Shopping;
            // This first image is overwritten on the next load and never used.
            DrawingImage imgGoogle = loader.ProvideValue(null) as DrawingImage;

            loader.Image = ObmeRia.View.Helper.ImagesEnum.BrowserAddressBar;
            // This image, from BrowserAddressBar, is the one attached to the Google entry.
            imgGoogle = loader.ProvideValue(null) as DrawingImage;
            // Google is added first, so CBImageItems[0] and the default selection below are Google
            // with ID 2.
            CBImageItems.Add(new ComboBoxImageItem() { Text = ObmeRia.ResManager.GlobalResourceManager.GetStringDefaultCulture("SearchGoogle"), Image = imgGoogle, Height = 20, Width = 20, ID = 2 });

            loader.Image = ObmeRia.View.Helper.ImagesEnum.NetworkCommun;
            // The variable is reused; this NetworkCommun image belongs to the Brirenix.com entry,
            // not to Google.
            imgGoogle = loader.ProvideValue(null) as DrawingImage;
            // ID 1 is treated like any other non-2 ID, so choosing this entry runs the Brirenix
            // branch in the search handler.
            CBImageItems.Add(new ComboBoxImageItem() { Text = "Brirenix.com", Image = imgGoogle, Height = 20, Width = 20, ID = 1 });

            SearchText = new MViewType<string>("");

            // The handler only runs when the command executes, and by then
            // SelectedItemSearchComboBox has been set a few lines below.
            BindingCMDSearchComboBoxStart = new CommandBinding(CMDSearchComboBoxStart);
            BindingCMDSearchComboBoxStart.Executed += new ExecutedRoutedEventHandler(BindingCMDSearchComboBoxStart_Executed);
            // Requires CBImageItems to be filled above; an empty list would throw here.
            SelectedItemSearchComboBox = new MViewType<ComboBoxImageItem>(CBImageItems[0]);
            // The error assistant link, speed indicators and volume text all start Collapsed until
            // page data shows them.
            StartErrorAssiVisibility = new MViewType<Visibility>(Visibility.Collapsed);
            VisiReducedSpeed = new MViewType<Visibility>(Visibility.Collapsed);
            VisiSpeedWarning = new MViewType<Visibility>(Visibility.Collapsed);
            VisiApollo_VolumeText = new MViewType<Visibility>(Visibility.Collapsed);


            VMConnCtrl = new VMConnectionCtrl();
            // The API wraps the same VMConnCtrl instance, so both must be created together.
            ConnCtrlApi = new ConnectionsCtrlAPI(VMConnCtrl);

            // The disconnect buttons start Visible, so they show until something sets them to
            // Collapsed.
            DisconnectRASVisibility = new MViewType<Visibility>(Visibility.Visible);
            DisconnectWLANVisibility = new MViewType<Visibility>(Visibility.Visible);

            // Title and the volume text start empty and are filled later through their Value.
            Title = new MViewType<string>("");
            Apollo_VolumeText = new MViewType<string>("");
            ApolloImageSource = new MViewType<System.Windows.Media.ImageSource>(null);


            // These bindings attach to commands raised by ConnectionsCtrl, not to commands
            // declared in this class.
            BindingCMDInternetClicked = new CommandBinding(ConnectionsCtrl.CMDInternetClicked);
            // Every binding follows the same pattern: create it around a command, then attach the
            // Executed handler. A binding only has an effect once the page adds it to its
            // CommandBindings.
            BindingCMDInternetClicked.Executed += new ExecutedRoutedEventHandler(BindingCMDInternetClicked_Executed);

            BindingCMDLocalhostClicked = new CommandBinding(ConnectionsCtrl.CMDLocalhostClicked);
            BindingCMDLocalhostClicked.Executed += new ExecutedRoutedEventHandler(BindingCMDLocalhostClicked_Executed);

            BindingCMDNetworkDeviceClicked = new CommandBinding(ConnectionsCtrl.CMDNetworkDeviceClicked);
            BindingCMDNetworkDeviceClicked.Executed += new ExecutedRoutedEventHandler(BindingCMDNetworkDeviceClicked_Executed);

            BindingCMDConnectionTypeDisconnectClicked = new CommandBinding(ConnectionsCtrl.CMDConnectionTypeDisconnectClicked);
            // Shares ConvertParameterToLineIndex with the network device handler, so an invalid
            // parameter is dropped before the VML is called.
            BindingCMDConnectionTypeDisconnectClicked.Executed += new ExecutedRoutedEventHandler(BindingCMDConnectionTypeDisconnectClicked_Executed);

            BindingCMDDisconnectWLAN = new CommandBinding(CMDDisconnectWLAN);
            BindingCMDDisconnectWLAN.Executed += new ExecutedRoutedEventHandler(BindingCMDDisconnectWLAN_Executed);

            BindingCMDDisconnectRAS = new CommandBinding(CMDDisconnectRAS);
            BindingCMDDisconnectRAS.Executed += new ExecutedRoutedEventHandler(BindingCMDDisconnectRAS_Executed);
            BindingCMDStartBrowser = new CommandBinding(CMDStartBrowser);
            BindingCMDStartBrowser.Executed += new ExecutedRoutedEventHandler(BindingCMDStartBrowser_Executed);

            // Like the four ConnectionsCtrl bindings above, this one targets a command declared on
            // ConnectionsCtrl.
            BindingCMDInternetConnectionRedXClicked = new CommandBinding(ConnectionsCtrl.CMDInternetConnectionRedXClicked);
            BindingCMDInternetConnectionRedXClicked.Executed += new ExecutedRoutedEventHandler(BindingCMDInternetConnectionRedXClicked_Executed);

            BindingCMDStartErrorAssi = new CommandBinding(CMDStartErrorAssi);
            // The handler is named BindingCMDErrorAssi_Executed, while the binding and command use
            // the StartErrorAssi name.
            BindingCMDStartErrorAssi.Executed += new ExecutedRoutedEventHandler(BindingCMDErrorAssi_Executed);

            BindingCMDOpenVolumeLink = new CommandBinding(CMDOpenVolumeLink);
            BindingCMDOpenVolumeLink.Executed += new ExecutedRoutedEventHandler(BindingCMDOpenVolumeLink_Executed);
        }

        private void OpenErrorAssiIfOnline()
        {

        }

        #endregion


        #region UpdateData
        
        /// <summary>
        /// true shows the visiting-site texts, false the login texts.
        /// </summary>
        public void UpdateHotSpotCommandLinkTexts(bool logindataAvailable)
        {
            // Only the two branches exist, so every call replaces both the link text and its
            // description.
            if (logindataAvailable == true)
            {
                // Texts come from HelperLocalizing with GlobalResourceManager.CR keys, so they
                // follow whatever culture that helper uses.
                HotSpotCommandLinkText.Value = HelperLocalizing.GetString(GlobalResourceManager.CR.VisitingSite);
                HotSpotCommandLinkDescription.Value = HelperLocalizing.GetString(GlobalResourceManager.CR.VisitingSite_Info);
            }
            else
            {
                // The false branch switches to the login texts and the hotspot login info.
                HotSpotCommandLinkText.Value = HelperLocalizing.GetString(GlobalResourceManager.CR.Login);
                HotSpotCommandLinkDescription.Value = HelperLocalizing.GetString(GlobalResourceManager.CR.HotSpot_LoginInfo);
            }
        }

        #endregion
    }
}
