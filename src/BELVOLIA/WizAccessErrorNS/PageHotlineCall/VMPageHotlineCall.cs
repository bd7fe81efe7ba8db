/*
 * The view model of the hotline page. It has four bindable strings that VMLPageHotlineCall fills
 * and three routed commands with bindings built in the constructor. The restart command moves the
 * wizard to the result page. In the designer, sample text fills every field.
 */
namespace WizAccessErrorNS.PageHotlineCall
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using ObmeRia.MView.Helper;
    using System.Windows.Input;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;

    public class VMPageHotlineCall : VMPageBase
    {
        /// <summary>
        /// Resolved through the base class on every access; used by the restart handler to reach
        /// the page manager.
        /// </summary>
        public VMLPageHotlineCall vml { get { return base.GetVML<VMLPageHotlineCall>(); } }
        /// <summary>
        /// Has the same name as the command in VMPageFault, but it is a separate command object
        /// owned by this type.
        /// </summary>
        public static readonly RoutedCommand CMDRestartWizAcc = new RoutedCommand("CMDRestartWizAcc", typeof(VMPageHotlineCall));
        public static readonly RoutedCommand CMDActivateEasySupport = new RoutedCommand("CMDActivateEasySupport", typeof(VMPageHotlineCall));
        public static readonly RoutedCommand CMDOpenHelpEasySupport = new RoutedCommand("CMDOpenHelpEasySupport", typeof(VMPageHotlineCall));

        public MViewType<string> HotlineNr { get; set; }
        public MViewType<string> ErrorCode { get; set; }
        public MViewType<string> ErrorMessage { get; set; }
        public MViewType<string> AdditionalInformation { get; set; }

        public CommandBinding BindingCMDRestartWizAcc { get; set; }
        /// <summary>
        /// Unlike the fault page's restart, this sends no report and sets no result; it only
        /// navigates. Either outcome of the hybrid-router check opens the result page with the same
        /// arguments.
        /// </summary>
        public void HandleExecutedRestartWizAcc(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml.isHybridRouterinBestRoute() == true)
            {
                vml._PM.SetActivePage((int)PageIDWizAccessError.PageResult, false, true);
            }
            else
            {
                vml._PM.SetActivePage((int)PageIDWizAccessError.PageResult, false, true);
            }
           
        }

        public CommandBinding BindingCMDActivateEasySupport { get; set; }
        public void HandleExecutedCMDActivateEasySupport(object sender, ExecutedRoutedEventArgs e)
        {
        }

        public CommandBinding BindingCMDOpenHelpEasySupport { get; set; }
        public void HandleExecutedCMDOpenHelpEasySupport(object sender, ExecutedRoutedEventArgs e)
        {
        }

        public VMPageHotlineCall()
        {
            this.HotlineNr = new MViewType<string>(null);
            this.ErrorCode = new MViewType<string>(null);
            this.ErrorMessage = new MViewType<string>(null);
            this.AdditionalInformation = new MViewType<string>(null);

            // Each binding pairs a static command with this instance's handler, so the view binds
            // through these properties.
            this.BindingCMDRestartWizAcc = new CommandBinding(CMDRestartWizAcc, this.HandleExecutedRestartWizAcc);

            this.BindingCMDActivateEasySupport = new CommandBinding(CMDActivateEasySupport, this.HandleExecutedCMDActivateEasySupport);
            this.BindingCMDOpenHelpEasySupport = new CommandBinding(CMDOpenHelpEasySupport, this.HandleExecutedCMDOpenHelpEasySupport);
           
            
            // This value stays on screen at runtime when OnSetActive cannot load the settings
            // file, because OnSetActive only overwrites HotlineNr after a successful load.
            this.HotlineNr.Value = "01234 123456789";
            // Sample values are for the designer only. At runtime the other three fields stay null
            // until OnSetActive fills them.
            if (HelperDesignTime.IsInDesignTime)
            {
                this.HotlineNr.Value = "01234 123456789";
                this.ErrorCode.Value = "L 0000";
                this.ErrorMessage.Value = "Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores";
                this.AdditionalInformation.Value = "Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo doloresLorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. At vero eos et accusam et justo duo dolores";
            }
        }
    }
}
