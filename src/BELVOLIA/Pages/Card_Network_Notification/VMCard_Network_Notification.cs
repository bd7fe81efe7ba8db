/*
 * View model for a network notification card page. It exposes bindable texts, images and
 * visibilities as MViewType wrappers and routes four WPF routed commands to methods on the page's
 * VML object. The constructor sets the starting state: hint, button and progress areas collapsed,
 * the main image visible with no source, and several texts taken from A.R.B calls by number. Each
 * command handler only forwards to vml, so the download, show, confirm and easy-support behaviour
 * lives there. The bindings only handle commands once a view adds them to an element's
 * CommandBindings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;


using System.Windows.Controls;

namespace BELVOLIA.Pages.Card_Network_Notification
{
    class VMCard_Network_Notification : VMPageBase
    {
        /// <summary>
        /// Fetched from the base class on every access; every command handler and
        /// ShowManualOrFirmwareCard depend on it returning a usable VMLCard_Network_Notification.
        /// </summary>
        public VMLCard_Network_Notification vml { get { return GetVML<VMLCard_Network_Notification>(); } }

        //Texte
        public MViewType<string> pageTitel { get; set; }
        /// <summary>
        /// Both sizes start as empty strings and nothing in this class updates them, so any
        /// download figures shown come from code outside this class.
        /// </summary>
        public MViewType<string> ProcessedDownloadSize { get; set; }
        public MViewType<string> ExpectedDownloadSize { get; set; }



        //Icons
        public MViewType<System.Windows.Media.ImageSource> BackgroundImageSrc { get; set; }
        public MViewType<System.Windows.Media.ImageSource> ImageSrc { get; set; }
        public MViewType<System.Windows.Media.ImageSource> ImageHoverSrc { get; set; }

        //Visibility
        public MViewType<Visibility> ManualDownloadHintVisibility { get; set; }
        /// <summary>
        /// The single-button and double-button layouts both start collapsed, and the constructor
        /// never makes either visible.
        /// </summary>
        public MViewType<Visibility> ManualDownloadSingleBtnVisibility { get; set; }
        public MViewType<Visibility> ManualDownloadDoubleBtnVisibility { get; set; }
        public MViewType<Visibility> ImageVisibility { get; set; }
        public MViewType<Visibility> ImageHoverVisibility { get; set; }
        public MViewType<Visibility> ProgressVisibility { get; set; }
        public MViewType<Visibility> EasySupportHintVisibility { get; set; }


        public MViewType<System.Windows.Visibility> cardSubTextVisibility { get; set; }
        public MViewType<string> cardSubTitel { get; set; }
        public MViewType<string> easySupportButtonText { get; set; }
        public MViewType<bool> easySupportCheckBox_IsChecked { get; set; }
        /// <summary>
        /// Static, so one command object is shared by every instance; its owner type is
        /// VMLCard_Network_Notification, while the three download commands use
        /// INetAvailabilityIndicator.
        /// </summary>
        public static readonly RoutedCommand CMDEasySupportSwitch = new RoutedCommand("CMDEasySupportSwitch", typeof(VMLCard_Network_Notification));

        public MViewType<string> EasySupportSwitchTag { get; set; }
        /// <summary>
        /// Built with its handler passed straight to the CommandBinding constructor, which works
        /// the same as attaching Executed afterwards, as the download bindings do.
        /// </summary>
        public System.Windows.Input.CommandBinding BindingCMDEasySupportSwitch { get; private set; }

        public MViewType<string> cardSubText { get; set; }
        public VMCard_Network_Notification() // constructor of View Model Content
        {

            // All basic types should be initialized with the value from the resource file. (Texts, String Resources, Captions, ...)
            //TEXTS
            pageTitel = new MViewType<string>(A.R.B(16001370));
            // Sub-title and sub-text start empty and the sub-text row starts collapsed, so the
            // card shows only its title until other code fills these in.
            cardSubTitel = new MViewType<string>("");
            cardSubText = new MViewType<string>("");
            ProcessedDownloadSize = new MViewType<string>("");
            ExpectedDownloadSize = new MViewType<string>("");

            CancelOrSkipDownloadText = new MViewType<string>(A.R.B(16001380));

            //Visibility
            cardSubTextVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            ManualDownloadHintVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            ManualDownloadSingleBtnVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            ManualDownloadDoubleBtnVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);
            EasySupportHintVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);

            easySupportButtonText = new MViewType<string>(A.R.B(16001398));
            //3007191: Easy support - UI Texts hard coded #97
            EasySupportSwitchTag = new MViewType<string>(A.R.B(16001401));
            BindingCMDEasySupportSwitch = new CommandBinding(CMDEasySupportSwitch, BindingCMDEasySupportSwitch_Executed);
            // Starts unchecked; the easy-support switch handler never reads this value and always
            // calls vml.ActivateEasySupport.
            easySupportCheckBox_IsChecked = new MViewType<bool>(false);

            ImageVisibility = new MViewType<Visibility>(System.Windows.Visibility.Visible);
            // The image is visible but has no source until one is assigned.
            ImageSrc = new MViewType<ImageSource>(null);
            ImageHoverSrc = new MViewType<ImageSource>(null);
            ProgressVisibility = new MViewType<Visibility>(System.Windows.Visibility.Collapsed);

            // This page will later have a usercontrol as view element. The VM's properties must be wired manually to the vml controls.
            // Command Bindings to methods in the VMC that will be invoked as command handlers. Each CommandBinding needs a Command.
            BtnBindingCMDBtn_Downlad_SkipOrCancel = new CommandBinding(CMDBtn_Downlad_SkipOrCancel);
            BtnBindingCMDBtn_Downlad_SkipOrCancel.Executed += new ExecutedRoutedEventHandler(BtnBindingCMDBtn_Downlad_SkipOrCancel_Executed);

            //BtnBindingCMDBtn_Downlad_Show
            BtnBindingCMDBtn_Downlad_Show = new CommandBinding(CMDBtn_Downlad_Show);
            BtnBindingCMDBtn_Downlad_Show.Executed += new ExecutedRoutedEventHandler(BtnBindingCMDBtn_Downlad_Showl_Executed);

            //BtnBindingCMDBtn_Downlad_Confirm
            BtnBindingCMDBtn_Downlad_Confirm = new CommandBinding(CMDBtn_Downlad_Confirm);
            BtnBindingCMDBtn_Downlad_Confirm.Executed += new ExecutedRoutedEventHandler(BtnBindingCMDBtn_Downlad_Confirm_Executed);
        }

        /// <summary>
        /// Ignores sender and arguments, so every easy-support switch, whatever element raised it,
        /// ends in the same ActivateEasySupport call.
        /// </summary>
        private void BindingCMDEasySupportSwitch_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.ActivateEasySupport();
        }

        public MViewType<string> CancelOrSkipDownloadText { get; set; }

        /// <summary>
        /// The download commands are static and shared across instances, so any element whose
        /// CommandBindings holds these bindings can raise them.
        /// </summary>
        public static readonly RoutedCommand CMDBtn_Downlad_SkipOrCancel = new RoutedCommand("CMDBtn_Downlad_SkipOrCancel", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBtn_Downlad_Show = new RoutedCommand("CMDBtn_Downlad_Show", typeof(INetAvailabilityIndicator));
        public static readonly RoutedCommand CMDBtn_Downlad_Confirm = new RoutedCommand("CMDBtn_Downlad_Confirm", typeof(INetAvailabilityIndicator));

        public System.Windows.Input.CommandBinding BtnBindingCMDBtn_Downlad_SkipOrCancel { get; private set; }
        public System.Windows.Input.CommandBinding BtnBindingCMDBtn_Downlad_Show { get; private set; }
        public System.Windows.Input.CommandBinding BtnBindingCMDBtn_Downlad_Confirm { get; private set; }

        internal void onMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        internal void onMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// One command serves the button whose label comes from CancelOrSkipDownloadText; what
        /// happens is left entirely to vml.DownloadManualOrCancel.
        /// </summary>
        private void BtnBindingCMDBtn_Downlad_SkipOrCancel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.DownloadManualOrCancel();
        }
        private void BtnBindingCMDBtn_Downlad_Showl_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.ShowDownloadedManual();
        }

        private void BtnBindingCMDBtn_Downlad_Confirm_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.DownloadManualConfirm();
        }

        /// <summary>
        /// Plain properties with no binding wrapper, and the constructor leaves them null, so they
        /// must be assigned before any code reads them.
        /// </summary>
        public ProgressBar DownloadProgressBar { get; set; }
        public System.Windows.Controls.Image StatusImage { get; set; }
        public System.Windows.Controls.Image StatusImageHover { get; set; }

        /// <summary>
        /// Internal entry point that forwards to vml, so callers in the assembly can show the card
        /// through the view model without holding the VML object.
        /// </summary>
        internal void ShowManualOrFirmwareCard()
        {
            vml.ShowManualOrFirmwareCard();
        }
    }
}
