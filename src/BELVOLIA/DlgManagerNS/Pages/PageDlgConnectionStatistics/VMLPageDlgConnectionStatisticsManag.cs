/*
 * Manages a one-page dialog that shows the connection statistics page. Create builds the page,
 * registers it under its page ID, reads the dialog parameter, sets up the bottom buttons and
 * activates the page, whose lifecycle overrides call back into the PageCalled methods here.
 * Apply/OK, cancel and finish requests all take the base cancel path, so closing the dialog
 * applies nothing, and back navigation is refused. Button setup, the back stack and closing are
 * forwarded to _vmlMainBase.
 */
using System.Collections;
using System.Collections.Generic;
using DlgManagerNS.Pages.PageDlgConnectionStatistics;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgConnectionStatistics
{
    class VMLPageDlgConnectionStatisticsManag : VMLPageManagBase
    {
        private DlgConnectionStatisticsParameter _para;

        public VMLPageDlgConnectionStatisticsManag() : base()
        {
        }

        public override bool Create()
        {
            // _PM links the page back to this manager, whose PageCalled methods the page's
            // lifecycle overrides call.
            VMLPageBase page = new VMLPageDlgConnectionStatistics() { _PM = this };
            base.AddPage(page, (int)PageIDDlgManager.PageDlgConnectionStatistics);

            _para = _ivmFactory.GetParameter() as DlgConnectionStatisticsParameter;

            ConfigureButtons();
  
            // Activates the page by the same ID it was registered under in AddPage above.
            return base.SetActivePage((int)PageIDDlgManager.PageDlgConnectionStatistics, false);
        }

        private void ConfigureButtons()
        {
            // One hidden parameter object is shared by the abort, finish and previous buttons;
            // only the commit button is made visible, with its own label.
            NavigBottomParameter para = new NavigBottomParameter(null, System.Windows.Visibility.Hidden, false, false, false);

            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Schließen", System.Windows.Visibility.Visible, true, false, true));

            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, para);
            OnRealizeBottomButton(NavigBottomBtnID.NavFinish, para);
            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, para);
        }

        /// <summary>
        /// The commit button ends the dialog through the cancel path, since there is nothing to
        /// apply.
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

        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            // Direct navigation follows the same rule as PageCalledOnNext: allowed for any
            // non-null page.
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
            // Back is always refused; the dialog has a single page.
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

        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }

            // Reports the page's own IsModified flag; a null page counts as unmodified.
            return page.IsModified;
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

        #region Override Navigation Realization

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            // The given pageBackStack is not passed on; a newly created back-stack info object is
            // handed to the main view instead.
            VPageBackStackInfoStack backStack = new VPageBackStackInfoStack();

            return _vmlMainBase.OnSetStack(backStack, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        #endregion Override Navigation Realization
    }
}
