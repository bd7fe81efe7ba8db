/*
 * Holds the bindable state of the hotspot-details card. The title, three text lines, image sources
 * and visibilities are wrapped in MViewType values whose defaults are set in the constructor. A
 * routed command binding is exposed for the view to register, and executing it forwards to the
 * logic object that vml looks up through GetVML on every access. The view fills DetailImage and
 * reads isDataChanged while it is being constructed.
 */
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Pages.Card_HotSpot_Details
{
    class VMCard_HotSpot_Details : VMPageBase
    {
		// Binding for Command 
		public static readonly RoutedCommand CMDBtn_Open_HS_Settings = new RoutedCommand(A.R.B(87535), typeof(VMCard_HotSpot_Details));
		/// <summary>
		/// Created in the constructor around the static command; the view adds it to its
		/// CommandBindings, which is how the button reaches
		/// BindingCMDBtn_Open_HS_Settings_Executed.
		/// </summary>
		public CommandBinding BtnBindingCMDBtn_Open_HS_Settings { get; set; }

		private void BindingCMDBtn_Open_HS_Settings_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			vml.CMD_Open_Hs_Settings();
		}

		public MViewType<string> CMDBtn_Open_HS_Settings_Label { get; set; }
		/// <summary>
		/// Not cached: each read calls GetVML, so the logic object is resolved at the time of use.
		/// </summary>
		public VMLCard_HotSpot_Details vml { get { return GetVML<VMLCard_HotSpot_Details>(); } }
		public VMCard_HotSpot_Details()
        {
            pageTitel = new MViewType<String>(A.R.B(87463));

            ImageVisibility = new MViewType<Visibility>(Visibility.Visible);

            // Image sources start null and the text lines start empty until other code assigns
            // them.
            ImageSrc = new MViewType<ImageSource>(null);

            ImageHoverSrc = new MViewType<ImageSource>(null);

            cardSubTitel = new MViewType<String>(string.Empty);

            cardSubText = new MViewType<String>(string.Empty);

            cardSubTextSecondLine = new MViewType<String>(string.Empty);
            // The hyperlink button starts hidden while the image starts visible.
            HyperLinkBtnisibility = new MViewType<Visibility>(Visibility.Hidden);

			CMDBtn_Open_HS_Settings_Label = new MViewType<string>(A.R.B(87494));

			// Binding for Command 
			BtnBindingCMDBtn_Open_HS_Settings = new CommandBinding(CMDBtn_Open_HS_Settings, BindingCMDBtn_Open_HS_Settings_Executed);
		}

        public MViewType<String> pageTitel
        {
            get;
            set;
        }

        public MViewType<Visibility> ImageVisibility
        {
            get;
            set;
        }

        public MViewType<Visibility> HyperLinkBtnisibility
        {
            get;
            set;
        }

        public MViewType<ImageSource> ImageSrc
        {
            get;
            set;
        }

        public MViewType<ImageSource> ImageHoverSrc
        {
            get;
            set;
        }

        public MViewType<String> cardSubTitel
        {
            get;
            set;
        }

        public MViewType<String> cardSubText
        {
            get;
            set;
        }

        public MViewType<String> cardSubTextSecondLine
        {
            get;
            set;
        }

        /// <summary>
        /// A plain field rather than a bindable value; the view checks it only once, in its
        /// constructor, to decide whether to attach hover handlers.
        /// </summary>
        public bool isDataChanged;
        /// <summary>
        /// Set by the view right after InitializeComponent, and null until then.
        /// </summary>
        public System.Windows.Controls.Image DetailImage { get; internal set; }
    }
    
}
