/*
 * Page manager for a dialog with a single page, the notification page. Create registers that page,
 * reads the dialog parameter from the factory and activates the page, and the result of that
 * activation is Create's result. Next and Finish succeed for any non-null page, and Back always
 * fails. Apply-OK and Finish requests end the dialog the same way as Cancel. Showing views, the
 * back stack, closing and bottom buttons are all handed to _vmlMainBase.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Collections;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem
{
    class VMLPageDlgNotificationSystemManag : VMLPageManagBase
    {
        /// <summary>
        /// Set in Create with as, so it is null when the factory's parameter is of another type.
        /// </summary>
        DlgNotificationSystemParameter _para = null;

        public VMLPageDlgNotificationSystemManag()
        {
        }

        public override bool Create()
        {
            VMLPageDlgNotificationSystem vwPage = new VMLPageDlgNotificationSystem();
            // Links the page back to this manager before it is registered and activated.
            vwPage._PM = this;
            AddPage(vwPage, (int)PageIDDlgManager.PageDlgNotificationSystem);

            this._para = _ivmFactory.GetParameter() as DlgNotificationSystemParameter;

            return SetActivePage((int)PageIDDlgManager.PageDlgNotificationSystem, false);
        }

        /// <summary>
        /// Apply-OK, Cancel and Finish all go to base.ImformCmdReqCancel, so the dialog closes the
        /// same way whichever is requested.
        /// </summary>
        public override bool ImformCmdReqApplyOK()
        {
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqCancel()
        {
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqFinish()
        {
            return base.ImformCmdReqCancel();
        }

        #region IVMLPage

        /// <summary>
        /// Direct navigation is handled as Next, so it succeeds for any non-null page.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            return PageCalledOnNext(actPage);
        }

        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
            {
                return false;
            }

            return true;
        }

        public override bool PageCalledOnBack(VMLPageBase page)
        {
            return false;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }

            return true;
        }

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        /// <summary>
        /// Activation, deactivation, cancel and apply always return true, so this manager never
        /// blocks them.
        /// </summary>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }

        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }

        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
        }

        /// <summary>
        /// Reports the page's own IsModified flag, or false when no page is given.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            bool ret;

            if (page == null)
            {
                return false;
            }

            ret = page.IsModified;

            return ret;
        }

        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnCancel(VMLPageBase page)
        {
        }

        public override bool PageCalledOnApply(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnOK(VMLPageBase page)
        {
        }
        #endregion

        #region IVMLMain 
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            // A newly created VPageBackStackInfoStack goes to _vmlMainBase in place of the
            // pageBackStack passed in.
            VPageBackStackInfoStack stackSimple = new VPageBackStackInfoStack();

            return _vmlMainBase.OnSetStack(stackSimple, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
        #endregion
    }
}
