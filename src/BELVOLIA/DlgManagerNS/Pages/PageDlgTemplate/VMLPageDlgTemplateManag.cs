/*
 * Sets up the one-page template dialog. Create registers a VMLPageDlgTemplate, reads a
 * DlgTemplateParameter from the factory and, in dialog mode, hides all four bottom buttons before
 * activating the page. OK, Finish and Cancel requests all end in the base cancel handling and set
 * no result on the parameter. The PageCalled* callbacks give fixed answers, and the realize
 * methods hand buttons, stack and close state to the main VML.
 */
using System.Collections;
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgTemplate
{
    class VMLPageDlgTemplateManag : VMLPageManagBase
    {
        #region private data

        /// <summary>
        /// Only checked in Create, to decide whether the buttons are hidden.
        /// </summary>
        private DlgTemplateParameter _para = null;

        #endregion

        #region ctor

        public VMLPageDlgTemplateManag()
        {

        }

        #endregion

        #region Overrides

        public override bool Create()
        {
            VMLPageDlgTemplate vmlPage = new VMLPageDlgTemplate();
            vmlPage._PM = this;

            AddPage(vmlPage, (int)PageIDDlgManager.PageDlgTemplate);

            _para = _ivmFactory.GetParameter() as DlgTemplateParameter;
            if (_para != null) // dlg Mode is set 
            {
                // With no parameter, the bottom buttons are left as the main VML has them.
                DisableAllButtons();
            }
            return SetActivePage((int)PageIDDlgManager.PageDlgTemplate, false);
        }

        private void DisableAllButtons()
        {
            // One collapsed parameter with all flags false is reused for all four buttons.
            NavigBottomParameter nbpar = new NavigBottomParameter(
                    null, Visibility.Collapsed, false, false, false
                );
            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, nbpar);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, nbpar);
            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, nbpar);
            OnRealizeBottomButton(NavigBottomBtnID.NavNext, nbpar);
        }

        /// <summary>
        /// OK goes through the base cancel path, so confirming closes the dialog the same way as
        /// cancelling.
        /// </summary>
        public override bool ImformCmdReqApplyOK()
        {
            // close dlg
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqCancel()
        {
            // call PageCalledOnCancel() and close dlg
            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Finish likewise ends in the base cancel handling.
        /// </summary>
        public override bool ImformCmdReqFinish()
        {
            // close dlg
            return base.ImformCmdReqCancel();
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
            // Direct navigation is treated as Next, which succeeds for any non-null page.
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
            // Back is refused for every page.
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
            // A null page counts as unmodified; otherwise the page's own IsModified flag is
            // returned.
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
            // A newly constructed info stack goes to the main VML with the current page.
            return _vmlMainBase.OnSetStack(infoStack, actPage);
        }
        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            // The main VML's result is returned as it is.
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        #endregion
    }
}
