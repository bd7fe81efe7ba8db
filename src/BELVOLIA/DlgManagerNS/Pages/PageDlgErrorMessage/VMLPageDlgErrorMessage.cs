/*
 * Page logic for the message box page. It reads the shared MessageBoxParameter and the page's view
 * model through base-class lookups. When the page becomes active, it copies the message, title and
 * icon into the view model. It hands every page lifecycle event on through the matching
 * PageCalledOn method, with itself as the page.
 */
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using DlgManagerNS;

namespace DlgManagerNS.Pages.PageDlgErrorMessage
{
    public class VMLPageDlgErrorMessage : VMLPageBase
    {
        /// <summary>
        /// to simplify in pages
        /// </summary>
        public MessageBoxParameter param
        {
            get
            {
                // Each access calls GetParam again; nothing is cached here.
                return GetParam<MessageBoxParameter>();
            }
        }

        /// <summary>
        /// to simplify in pages
        /// </summary>
        public VMPageDlgErrorMessage vm
        {
            get
            {
                return GetVM<VMPageDlgErrorMessage>();
            }
        }


        public override void OnInitPage()
		{
			// base.OnInitPage runs before the event is passed on.
			base.OnInitPage();
			PageCalledOnInitPage(this);
        }
        public override bool OnSetActive()
        {
            // The copy happens on every activation, before PageCalledOnSetActive decides the
            // return value, so the view shows the current parameter values.
            vm.ErrorMessage.Value = param.ErrorMessage;
            vm.PageTitle.Value = param._windowTitle;
            vm.Icon.Value = param.MsgBoxImage;

            return PageCalledOnSetActive(this);
        }
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }
        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }
        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }
        public override void OnCleanupPage()
        {
            PageCalledOnCleanupPage(this);
        }
        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }
        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }
        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }


        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }
        public override void OnOK()
        {
            PageCalledOnOK(this);
        }


        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }
        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }
        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }
    }
}
