/*
 * Provides the logic object and view model for a wizard page whose only forward paths are two
 * commands. Each command handler in VMPageINetAvailable stores the user's choice in the shared
 * wizard parameter (pageConnectedCMDType) and then asks the page manager to navigate directly from
 * the logic object. VMLPageINetAvailable forwards every lifecycle hook to the matching PageCalled
 * base method. Only OnSetActive adds work of its own, restricting the wizard buttons. The handlers
 * act only once the logic object and its page manager are attached.
 */
using System.Windows.Input;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageINetAvailable
{
    public class VMLPageINetAvailable : VMLPageBaseEx<VMPageINetAvailable, WizConnectionParameter>
    {
        #region VMLPage

        /// <summary>
        /// OnInitPage calls base.OnInitPage before PageCalledOnInitPage, the same order the other
        /// pages in this wizard use.
        /// </summary>
        public override void OnInitPage()
        {

            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Only Back is offered; leaving forward happens through one of the two commands, which
            // pick the next page.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack);
            // The buttons are set before the base activation call, and that call's result is
            // returned unchanged.
            return base.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {

            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }

        #endregion
    }

    /// <summary>
    /// This view model holds only command bindings. The handlers run only after a view adds these
    /// bindings to its CommandBindings.
    /// </summary>
    public class VMPageINetAvailable : VMPageBaseEx<VMLPageINetAvailable, WizConnectionParameter>
    {
        public VMPageINetAvailable()
        {
            // The handlers are passed to the constructor, so each binding is complete as soon as
            // the view model exists.
            this.BindingCMDConnectedNewConn = new CommandBinding(CMDConnectedNewConn, new ExecutedRoutedEventHandler(HandleExecutedConnectedNewConn));
            this.BindingCMDConnectedNewEMailAddr = new CommandBinding(CMDConnectedNewEMailAddr, new ExecutedRoutedEventHandler(HandleExecutedConnectedNewEMailAddr));
        }



        /// <summary>
        /// The command is static and shared by all instances, while each instance's binding
        /// attaches its own handler.
        /// </summary>
        public static readonly RoutedCommand CMDConnectedNewConn = new RoutedCommand("ConnectedNewConn", typeof(VMPageINetAvailable));

        public CommandBinding BindingCMDConnectedNewConn { get; set; }

        public void HandleExecutedConnectedNewConn(object sender, ExecutedRoutedEventArgs e)
        {
            // Both the logic object and its page manager must exist, otherwise the click does
            // nothing and the type stays unchanged.
            if (this.vml != null && this.vml._PM != null)
            {
                // The command type must be stored before navigating, since the page manager reads
                // it to choose the target page.
                this.param.pageConnectedCMDType = PageINetAvailableCMDType.NewConn;
                this.vml._PM.OnRealizePageCMDDirectNavig(this.vml);
            }
        }

        public static readonly RoutedCommand CMDConnectedNewEMailAddr = new RoutedCommand("ConnectedNewEMailAddr", typeof(VMPageINetAvailable));

        public CommandBinding BindingCMDConnectedNewEMailAddr { get; set; }

        /// <summary>
        /// This handler uses the same guard as the new-connection handler, so without a logic
        /// object or page manager the choice is dropped.
        /// </summary>
        public void HandleExecutedConnectedNewEMailAddr(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null && this.vml._PM != null)
            {
                // Same order as for a new connection: set the type first, then navigate.
                this.param.pageConnectedCMDType = PageINetAvailableCMDType.NewEMailAddr;
                this.vml._PM.OnRealizePageCMDDirectNavig(this.vml);
            }
        }
    }
}
