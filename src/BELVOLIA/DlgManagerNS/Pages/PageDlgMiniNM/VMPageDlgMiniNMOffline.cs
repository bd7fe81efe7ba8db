/*
 * View model of the offline page. It holds the state text, the state image and the warning-popup
 * flag the view binds to, and exposes six routed commands whose handlers only call methods on vml.
 * Each command is a static RoutedCommand shared by all instances, while each instance builds its
 * own CommandBinding in the constructor. The view adds those bindings to the page, so commands
 * raised inside the page reach this instance. SetStateOffline and SetStateYellow each set image
 * and text together.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using static DlgManagerNS.Shared.MView.DlgManagerVMStatic;
using Fendavel.CommonUtils;
using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.View.ValueConverter;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using ObmeRia.MView.DatabindingHelper;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
    public class VMPageDlgMiniNMOffline : VMPageBase
    {
        #region Commands ...
        //command creation
        public static readonly RoutedCommand CMDNewConnection = new RoutedCommand("CMDNewConnection", typeof(VMPageDlgMiniNMOffline));
        //command binding
        public CommandBinding BindingCMDNewConnection { get; private set; }
        /// <summary>
        /// Every Executed handler here ignores sender and e, so a command parameter set on the
        /// invoking control is not used; each one makes exactly one vml call.
        /// </summary>
        private void BindingCMDNewConnection_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.NewConnection();
        }
        //command creation
        public static readonly RoutedCommand CMDStartWizAcc = new RoutedCommand("CMDStartWizAcc", typeof(VMPageDlgMiniNMOffline));
        //command binding
        public CommandBinding BindingCMDStartWizAcc { get; private set; }
        private void BindingCMDStartWizAcc_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.StartWizAcc();
        }
        //command creation
        public static readonly RoutedCommand CMDOpenNM = new RoutedCommand("CMDOpenNM", typeof(VMPageDlgMiniNMOffline));
        //command binding
        public CommandBinding BindingCMDOpenNM { get; private set; }
        private void BindingCMDOpenNM_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OpenNM();
        }
        //command creation
        public static readonly RoutedCommand CMDOpenSettings = new RoutedCommand("CMDOpenSettings", typeof(VMPageDlgMiniNMOffline));
        //command binding
        public CommandBinding BindingCMDOpenSettings { get; private set; }
        private void BindingCMDOpenSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.OpenSettings();
        }
        //command creation
        public static readonly RoutedCommand CMDCloseMiniNM = new RoutedCommand("CMDCloseMiniNM", typeof(VMPageDlgMiniNMOffline));
        //command binding
        public CommandBinding BindingCMDCloseMiniNM { get; private set; }
        private void BindingCMDCloseMiniNM_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.CloseMiniNM();
        }
        //command creation
        public static readonly RoutedCommand CMDSwitchToMainView = new RoutedCommand("CMDSwitchToMainView", typeof(VMPageDlgMiniNM));
        //command binding
        public CommandBinding BindingCMDSwitchToMainView { get; private set; }
        private void BindingCMDSwitchToMainView_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            vml.CMDSwitchToMainView();
        }

        #endregion Commands ...
        #region MView properties ...
        /// <summary>
        /// Start as empty text, null image and false flag until a SetState method or other code
        /// sets them.
        /// </summary>
        public MViewType<string> OnlineStateText { get; set; }
        public MViewType<ImageSource> OnlineStateImage { get; set; }
        public MViewType<bool> IsPopupDlgWarningOpen { get; set; }
        #endregion MView properties ...

        /// <summary>
        /// The properties come first, then one CommandBinding per command; all must exist before
        /// the view's constructor adds them to its CommandBindings.
        /// </summary>
        public VMPageDlgMiniNMOffline()
        {
            //properties
            OnlineStateText = new MViewType<string>("");
            OnlineStateImage = new MViewType<ImageSource>(null);
            IsPopupDlgWarningOpen = new MViewType<bool>(false);
            
            //commands
            BindingCMDNewConnection = new CommandBinding(CMDNewConnection, new ExecutedRoutedEventHandler(BindingCMDNewConnection_Executed));
            BindingCMDStartWizAcc = new CommandBinding(CMDStartWizAcc, new ExecutedRoutedEventHandler(BindingCMDStartWizAcc_Executed));
            BindingCMDOpenNM = new CommandBinding(CMDOpenNM, new ExecutedRoutedEventHandler(BindingCMDOpenNM_Executed));
            BindingCMDCloseMiniNM = new CommandBinding(CMDCloseMiniNM, new ExecutedRoutedEventHandler(BindingCMDCloseMiniNM_Executed));
            BindingCMDOpenSettings = new CommandBinding(CMDOpenSettings, new ExecutedRoutedEventHandler(BindingCMDOpenSettings_Executed));
            BindingCMDSwitchToMainView = new CommandBinding(CMDSwitchToMainView, new ExecutedRoutedEventHandler(BindingCMDSwitchToMainView_Executed));

            //Design Time Stuff
            if (HelperDesignTime.IsInDesignTime)
            {
            }
        }

        /// <summary>
        /// Both image and text are replaced on every call, so the last SetState call decides what
        /// is shown.
        /// </summary>
        public void SetStateOffline()
        {
            OnlineStateImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.btn_24x90_playbutton) as ImageSource;
            OnlineStateText.Value = "Keine Internetverbindung hergestellt!";
        }

        /// <summary>
        /// Same pattern as SetStateOffline, with the in-detection image and text.
        /// </summary>
        public void SetStateYellow()
        {
            OnlineStateImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.btn_24x90_inerkennung) as ImageSource;
            OnlineStateText.Value = "Onlinestatus in Erkennung...";
        }

        #region VMLPage access ...
        /// <summary>
        /// The getters call GetVML on each access, and param goes through vml's GetParam, so vml
        /// must be available before param is read.
        /// </summary>
        public VMLPageDlgMiniNMOffline vml { get { return GetVML<VMLPageDlgMiniNMOffline>(); } }
        public DlgMiniNMParameter param { get { return vml.GetParam<DlgMiniNMParameter>(); } }
        #endregion VMLPage access ...
    }
}
