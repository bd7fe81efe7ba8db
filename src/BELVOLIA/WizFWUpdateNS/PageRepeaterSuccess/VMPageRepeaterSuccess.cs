/*
 * View model for the success page, exposing the "update another repeater" command.
 * VMLPageRepeaterSuccess.OnSetActive sets the command's visibility, and executing it sends the
 * wizard to the repeater info page through the page manager reached via vml.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.PageRepeaterSuccess
{
    public class VMPageRepeaterSuccess : VMPageBase
    {
        public VMLPageRepeaterSuccess vml { get { return GetVML<VMLPageRepeaterSuccess>(); } }

        public CustomCommandTarget CCTUpdateOtherRepeater { get; private set; }

        /// <summary>
        /// Same navigation as the Yes branch of VMLPageRepeaterSuccess.OnQueryCancel. The cast to
        /// VMLPage2ManagWrapper is what exposes _PM.
        /// </summary>
        private void CCTUpdateOtherRepeater_Executed(object sender, object parameter)
        {
            ((VMLPage2ManagWrapper)this.vml)._PM.SetActivePage((int)PageIDWizFWUpdate.PageRepeaterInfo, false, true);
        }

        public VMPageRepeaterSuccess()
            : base()
        {
            this.CCTUpdateOtherRepeater = new CustomCommandTarget("Weiteren Speedport W100 Repeater updaten", null, null);
            // The handler is attached before the design-time check, so the command is wired in
            // both cases.
            this.CCTUpdateOtherRepeater.Executed += CCTUpdateOtherRepeater_Executed;

            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                return;
            }
        }


    }
}
