/*
 * The view model of the fault page. It exposes a gear-failure image, the not-solved text that
 * VMLPageFault fills in, and two routed commands. The restart command sends the error report and
 * moves the wizard to the result page. The hotline command moves to the hotline page.
 */
namespace WizAccessErrorNS.PageFault
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.DatabindingHelper;
    using System.Windows.Input;
    using System.Windows.Media;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;

    public class VMPageFault : VMPageBase
    {
        /// <summary>
        /// Resolved through the base class on every access rather than stored.
        /// </summary>
        public VMLPageFault vml { get { return base.GetVML<VMLPageFault>(); } }

        /// <summary>
        /// Static routed commands owned by this type. The view connects them to this instance
        /// through the CommandBinding properties created in the constructor.
        /// </summary>
        public static readonly RoutedCommand CMDRestartWizAcc = new RoutedCommand("CMDRestartWizAcc", typeof(VMPageFault));
        public static readonly RoutedCommand CMDHotlineSupport = new RoutedCommand("CMDHotlineSupport", typeof(VMPageFault));
        

        public MViewType<ImageSource> FaultTextImageSource { get; set; }

        public MViewType<string> ErrorNotSolvedText { get; set; }

        public CommandBinding BindingCMDRestartWizAcc { get; set; }
        public void HandleExecutedRestartWizAcc(object sender, ExecutedRoutedEventArgs e)
        {
           // Reports first, then navigates. The result value in the shared parameter is not
           // changed here.
           vml.sendDorrolor();

            // Either outcome of the hybrid-router check opens the result page with the same
            // arguments.
            if (vml.isHybridRouterinBestRoute() == true)
            {
                vml._PM.SetActivePage((int)PageIDWizAccessError.PageResult, false, true);
            }
            else
            {
                vml._PM.SetActivePage((int)PageIDWizAccessError.PageResult, false, true);
            }
           
        }

        public CommandBinding BindingCMDHotlineSupport { get; set; }
        public void HandleExecutedHotlineSupport(object sender, ExecutedRoutedEventArgs e)
        {
            // Uses the same arguments as the restart navigation, but targets the hotline page.
            vml._PM.SetActivePage((int)PageIDWizAccessError.PageHotlineCall, false, true);
        }
        

        public VMPageFault()
        {
            this.BindingCMDRestartWizAcc = new CommandBinding(CMDRestartWizAcc, this.HandleExecutedRestartWizAcc);
            this.BindingCMDHotlineSupport = new CommandBinding(CMDHotlineSupport, this.HandleExecutedHotlineSupport);
           

            var image = new ObmeRia.View.Helper.ImageLoaderExt
                {
                    Image = ObmeRia.View.Helper.ImagesEnum.GearFail,
                };

            this.FaultTextImageSource = new MViewType<ImageSource>(null);
            // The image is resolved once, by calling the markup extension directly with no service
            // provider.
            this.FaultTextImageSource.Value = image.ProvideValue(null) as ImageSource;

            // Starts with a null value; VMLPageFault.OnSetActive sets the text each time the page
            // becomes active.
            this.ErrorNotSolvedText = new MViewType<string>(null);
        }
    }
}
