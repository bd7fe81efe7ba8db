/*
 * View model for the WLAN page: it holds the bindable text, the connection SSID and key, the QR
 * image, the action list and two routed commands with their bindings. The logic object comes from
 * GetVML and carries out the actual work; the button command simply forwards to it. The
 * constructor loads header, title, caption and description from resource lookups. It starts SSID
 * and key as empty strings and the QR image as null, and builds both command bindings so a view
 * can add them to its CommandBindings.
 */
using System.Windows.Input;
using Fendavel.MSystemHlp;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using ObmeRia.Model;
using ObmeRia.MView;
using System.Windows.Media;
using ObmeRia.View.Helper;
using BELVOLIA.Shared;


using DlgManagerNS;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN
{
	/// <summary>
	/// Hand-coded class for the page's VM.cs.
	/// </summary>
    internal class VMCard_MeinSpeedport_WLAN : VMPageBase
    {

        #region -- Data members --


        /// <summary>
        /// Static routed commands whose owner type is this class; their names come from the
        /// resource lookup.
        /// </summary>
        public static readonly RoutedCommand CMDListSpeedport_WLANAction = new RoutedCommand(A.R.B(99979), typeof(VMCard_MeinSpeedport_WLAN));
        public static readonly RoutedCommand CMDBtn_Load_DSL_APP = new RoutedCommand(A.R.B(100034), typeof(VMCard_MeinSpeedport_WLAN));

        /// <summary>
        /// Hides the base property with new so callers get the typed logic object instead of the
        /// base type.
        /// </summary>
        new public VMLCard_MeinSpeedport_WLAN vml
        {
            get { return GetVML<VMLCard_MeinSpeedport_WLAN>(); }
        }

        public MViewType<string> pageTitel { get; set; }

        public MViewType<string> headerText { get; set; }

        public MViewType<string> Connected_WLAN_SSID { get; set; }

        public MViewType<string> Connected_WLAN_KEY { get; set; }


        public MViewType<ImageSource> QRCodeImageSrc { get; set; }


        public CustomObservableCollection<MViewType<OM2ListItemSettings>> SpeedportWLANActionList { get; set; }

        public MViewType<MViewType<OM2ListItemSettings>> SelectedSpeedportWLANAction { get; set; }
        public OMListBox _Speedport_WLANActionListbox { get; set; }

        public CommandBinding BindingCMDListSpeedport_WLANAction { get; set; }

        public MViewType<string> wlanDataCapitation { get; set; }
        public MViewType<string> descriptionText { get; set; }

        public CommandBinding BtnBindingCMDBtn_Load_DSL_APP { get; set; }


        #endregion
        #region -- Event Handling --
        /// <summary>
        /// Opens the help app link through the logic object, which passes its stored URL to the
        /// browser start.
        /// </summary>
        private void BindingCMD_Btn_Load_DSL_APP_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.Load_DSL_Hilfe_App();
        }


        #endregion

        #region -- unsorted --
        public VMCard_MeinSpeedport_WLAN()
        {
            this.headerText = new MViewType<string>(A.R.B(099527));
            this.pageTitel = new MViewType<string>(A.R.B(002627));

            SpeedportWLANActionList = new CustomObservableCollection<MViewType<OM2ListItemSettings>>();

            BindingCMDListSpeedport_WLANAction = new CommandBinding(CMDListSpeedport_WLANAction, CMDListSpeedport_WLANAction_Executed);
            BtnBindingCMDBtn_Load_DSL_APP = new CommandBinding(CMDBtn_Load_DSL_APP, BindingCMD_Btn_Load_DSL_APP_Executed);

            // Empty strings rather than null keep the bound fields blank until the logic's
            // UpdateState fills them.
            Connected_WLAN_SSID = new MViewType<string>("");
            Connected_WLAN_KEY = new MViewType<string>("");

            wlanDataCapitation = new MViewType<string>(A.R.B(099554));
            descriptionText = new MViewType<string>(A.R.B(099585));

            // Stays null until UpdateState sets either a generated QR code or the placeholder
            // image.
            QRCodeImageSrc = new MViewType<ImageSource>(null);
        }




        // this will receive the events
        public void CMDListSpeedport_WLANAction_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }


        #endregion




    }
}
