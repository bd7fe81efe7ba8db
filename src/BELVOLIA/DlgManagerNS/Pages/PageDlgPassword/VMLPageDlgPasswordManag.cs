/*
 * Sets up and steers the one-page password dialog. Create registers a VMLPageDlgPassword under
 * PageDlgPassword, reads the DlgPasswordParameter from the factory and, when one is present,
 * configures the four bottom buttons before activating the page. The request overrides write OK or
 * Cancel into that parameter's Result and then defer to the base class. The PageCalled* callbacks
 * mostly return fixed answers, and the realize methods pass button, stack and close requests to
 * the main VML.
 */
using System.Collections;
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgPassword
{
    class VMLPageDlgPasswordManag : VMLPageManagBase
    {
        #region private data

        /// <summary>
        /// Null when the factory supplies no DlgPasswordParameter; every write of Result checks for
        /// that.
        /// </summary>
        private DlgPasswordParameter _para = null;

        #endregion

        #region ctor

        public VMLPageDlgPasswordManag()
        {

        }

        #endregion

        #region Overrides

        public override bool Create()
        {
            VMLPageDlgPassword vmlPage = new VMLPageDlgPassword();
            // The page routes every lifecycle call and command through _PM, so it is linked to
            // this manager first.
            vmlPage._PM = this;

            AddPage(vmlPage, (int)PageIDDlgManager.PageDlgPassword);

            _para = _ivmFactory.GetParameter() as DlgPasswordParameter;
            if (_para != null) // dlg Mode is set 
            {
                // in dlg mode we want to anbled OK and Cancel

                NavigBottomParameter nbpar = new NavigBottomParameter(
                    null, Visibility.Collapsed, false, false, false
                );

                // remove back and forward
                OnRealizeBottomButton(NavigBottomBtnID.NavAbort, nbpar);
                // Only commit and prev get captions; abort and next share the one collapsed
                // parameter built above.
                OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("OK", Visibility.Collapsed, true, true, false));
                // The prev slot carries the cancel caption, with flags that differ from the commit
                // button's.
                OnRealizeBottomButton(NavigBottomBtnID.NavPrev, new NavigBottomParameter("Abbrechen", Visibility.Collapsed, true, false, true));
                OnRealizeBottomButton(NavigBottomBtnID.NavNext, nbpar);
            }
            return SetActivePage((int)PageIDDlgManager.PageDlgPassword, false);
        }

        public override bool ImformCmdReqApplyOK()
        {
            if (_para != null) // for Dlg Mode: Set Finish result for optional output
            {
                _para.Result = DlgPasswordResult.OK;
            }
            // call PageCalledOnOK() and close dlg
            return base.ImformCmdReqApplyOK();
        }

        public override bool ImformCmdReqCancel()
        {
            if (_para != null) // for Dlg Mode: Set Cancel result for optional output
            {
                _para.Result = DlgPasswordResult.Cancel;
            }
            // call PageCalledOnCancel() and close dlg
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqFinish()
        {
            if (_para != null) // for Dlg Mode: Set Finish result for optional output
            {
                // Finish counts as OK, the same as ImformCmdReqApplyOK.
                _para.Result = DlgPasswordResult.OK;
            }

            return base.ImformCmdReqFinish(); 
        }
        #endregion

        #region Overrides of VMLPageManagBase
        /// <summary>
        /// Is called to ehance the input content (next)
        /// </summary>
        /// <param name="actPage">given actual Page</param>
        /// <returns></returns>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            // Direct navigation is treated as Next, which fails only for a null page.
            return PageCalledOnNext(actPage);
        }

        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
                return false;

            return true;
        }

        public override bool PageCalledOnBack(VMLPageBase page)
        {
            // Back is refused in every case, since Create adds a single page.
            return false;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
                return false;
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
            // The modified state comes from the page itself; a null page counts as unmodified.
            if (page != null)
                return page.IsModified;

            return false;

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

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack infoStack = new VPageBackStackInfoStack();
            // Builds a new VPageBackStackInfoStack and hands it, with the current page, to the
            // main VML, returning its answer.
            return _vmlMainBase.OnSetStack(infoStack, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            // Bottom buttons belong to the main VML, and its answer is returned unchanged.
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        #endregion
    }
}
