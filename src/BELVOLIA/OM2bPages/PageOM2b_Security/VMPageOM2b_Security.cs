/*
 * View model for the security page. The constructor sets fixed layout sizes, preloads the spinner
 * image and creates bindings for the refresh and Windows-update-settings commands, whose handlers
 * forward to the logic object; the view registers these bindings and passes in its refresh button.
 * The button's content is driven through RefreshBtnCont: BeginAnimation puts the rotating image in
 * and turns the attached animation flag on, and StopAnimation clears both. Each load of the page
 * triggers a refresh through the logic object, and SecurityItem is the row data for the list.
 */
using ObmeRia.MView;
using ObmeRia.View.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.AttachedProperties;
using System.Windows.Media;
using Fendavel.MSystemHlp.OS;
using BELVOLIA.Shared.Model;
using ObmeRia.View.Helper;
using ObmeRia.View.Controls;
using BELVOLIA.Shared.MView;
using System.Windows.Controls;

namespace BELVOLIA.OM2bPages.PageOM2b_Security
{
    class VMPageOM2b_Security : ObmeRia.MView.BaseClasses.VMPageBase
    {
        internal ImageBrush pageBackgroundBrush;

        public VMPageOM2b_Security()
        {
            PART_CONTAINER_WIDTH = 846;
            PART_STICKYHEADER_HEIGHT = 132;
            // RotateImage already exists here, because property initializers run before the
            // constructor body.
            RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.TP_loading_lightgrey_sprite);
            BindingCMDRefreshInformation = new CommandBinding(CMDRefreshInformation, BindingCMDRefreshInformation_Executed);
            BindingCMDChangeWindowsUpdatesSettings = new CommandBinding(CMDChangeWindowsUpdatesSettings);
            // Attaching with Executed += is equivalent to passing the handler to the
            // CommandBinding constructor, as done above.
            BindingCMDChangeWindowsUpdatesSettings.Executed += BindingCMDChangeWindowsUpdatesSettings_Executed;
        }

        public VMLPageOM2b_Security vml
        { get { return base.GetVML<VMLPageOM2b_Security>(); } }

        #region Code Beghind / for XAML
        public double PART_CONTAINER_WIDTH
        { get; set; }
        public double PART_STICKYHEADER_HEIGHT
        { get; set; }

        #region Commands

        public static readonly RoutedCommand CMDRefreshInformation = new RoutedCommand("CMDRefreshInformation", typeof(VMPageOM2b_Security));
        public CommandBinding BindingCMDRefreshInformation { get; private set; }
        void BindingCMDRefreshInformation_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDRefreshInformation();
        }

        public static readonly RoutedCommand CMDChangeWindowsUpdatesSettings = new RoutedCommand("CMDChangeWindowsUpdatesSettings", typeof(VMPageOM2b_Security));
        public CommandBinding BindingCMDChangeWindowsUpdatesSettings { get; private set; }
        void BindingCMDChangeWindowsUpdatesSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OnCMDChangeWindowsUpdatesSettings();
        }

        /// <summary>
        /// Holds RotateImage while the button animates and null otherwise.
        /// </summary>
        public MViewType<object> RefreshBtnCont { get; set; } = new MViewType<object>(null);

        /// <summary>
        /// Set by the view constructor; until then StopAnimations does nothing, because
        /// StopAnimation checks for null.
        /// </summary>
        public Button refreshBtn { get; set; }
        public Image RotateImage { get; set; } = new Image();

        public MViewType<string> RefreshBtnText { get; set; } = new MViewType<string>(S.C.GetCIListVMENUM_CIList_sItem_text(CIListItemEnum.CIListItem_BtnRefresh));

        #endregion


        #region Window/List content
        /// <summary>
        /// There is no initializer, so this stays null until it is assigned.
        /// </summary>
        public MViewType<MViewType<SecurityItem>> SelectedSecurityItem { get; set; }
        public CustomObservableCollection<MViewType<SecurityItem>> SecurityItems { get; set; } = new CustomObservableCollection<MViewType<SecurityItem>>();

        #endregion

        #region RotateButton

        /// <summary>
        /// With a null button nothing changes, including RefreshBtnCont.
        /// </summary>
        public void BeginAnimation(Button RotateImageButton)
        {
            if (RotateImageButton != null)
            {
                RotateImage.Source = ImageLoaderExt.GetImageFromEnum(ImagesEnum.TP_loading_lightgrey_sprite);
                RefreshBtnCont.Value = RotateImage;
                //Start the animation
                RotateImageButton.SetValue(AnimationHelper.IsAnimationActive, true);
            }
        }


        public void StopAnimation(Button RotateImageButton)
        {
            if (RotateImageButton != null)
            {
                RotateImageButton.SetValue(AnimationHelper.IsAnimationActive, false);
                RefreshBtnCont.Value = null;
            }
        }

        #endregion

        #endregion

        #region Pagemanagement

        /// <summary>
        /// Base hook for stopping animations; here it stops only the refresh button animation.
        /// </summary>
        public override void StopAnimations()
        {
            StopAnimation(refreshBtn);
        }

        internal void PageLoaded(object sender, RoutedEventArgs e)
        {
            // Every Loaded event of the view runs a refresh, not only the first.
            vml.OnCMDRefreshInformation();
        }

        #endregion

    }

    #region View

    /// <summary>
    /// Plain data for one list row; TrafficLightState carries the row's status value.
    /// </summary>
    public class SecurityItem
    {
        #region Properties

        public string Category { get; set; }
        public bool HasCmdButton { get; set; }
        public string Name { get; set; }
        public string SubText { get; set; }
        public TrafficLightState TrafficLightState { get; set; }

        #endregion

    }

    #endregion
}
