/*
 * Page manager that hosts the single dial-connection page. Create builds the page, links it back
 * to this manager, sets up the bottom buttons and activates the page. Most lifecycle and
 * navigation hooks return fixed answers. Button and close requests are passed on to _vmlMainBase,
 * and the page switches the commit button through EnableCommitButton and DisableCommitButton.
 */
using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Collections;
using System.Windows;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgDialConnection
{
#region VMLPageDlgDialConnectionManag
    class VMLPageDlgDialConnectionManag : VMLPageManagBase
    {
        /// <summary>
        /// Parameter fetched from the factory in Create; it is only tested for null there.
        /// </summary>
        private DlgDialConnectionParameter _para;
        public VMLPageDlgDialConnectionManag()
        {
        }

        /// <summary>
        /// _PM is assigned before the page is registered, so the page's forwarding calls have a
        /// manager. Buttons are configured only when the factory parameter is a
        /// DlgDialConnectionParameter; otherwise they are left untouched before activation.
        /// </summary>
        public override bool Create()
        {
            VMLPageDlgDialConnection vmlConnectionDlg = new VMLPageDlgDialConnection();
            vmlConnectionDlg._PM = this;
            AddPage(vmlConnectionDlg, (int)PageIDDlgManager.PageDlgDialConnection);

            _para = _ivmFactory.GetParameter() as DlgDialConnectionParameter;
            if (_para != null)
            {
                // Order matters: every button is hidden first, then commit is shown disabled with
                // its label, then abort is made visible with its label.
                DisableAllButtons();
                DisableCommitButton();
                OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));

            }
            return SetActivePage((int)PageIDDlgManager.PageDlgDialConnection, false);
        }

        /// <summary>
        /// Passes one collapsed parameter with a null label and all flags false to each button it
        /// names.
        /// </summary>
        private void DisableAllButtons()
        {
            NavigBottomParameter param = new NavigBottomParameter(null, Visibility.Collapsed, false, false, false);
            OnRealizeBottomButton(NavigBottomBtnID.NavFinish, param);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, param);
            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, param);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, param);
        }

        public override bool ImformCmdReqApplyOK()
        {
            return base.ImformCmdReqApplyOK();
        }

        public override bool ImformCmdReqCancel()
        {
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqFinish()
        {
            return base.ImformCmdReqFinish();
        }

        /// <summary>
        /// Direct navigation from the page is handled exactly like Next.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            return PageCalledOnNext(actPage);
        }

        /// <summary>
        /// Next is allowed for any non-null page.
        /// </summary>
        public override bool PageCalledOnNext(
            VMLPageBase actPage
            )
        {
            if (actPage == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Back is always refused, since there is only one page.
        /// </summary>
        public override bool PageCalledOnBack(
            VMLPageBase page
            )
        {
            return false;
        }

        public override bool PageCalledOnFinish(
            VMLPageBase page
            )
        {
            if (page == null)
            {
                return false;
            }
            return true;
        }

        #region VMLPageBase methods
        public override void PageCalledOnInitPage(
            VMLPageBase page
            )
        {
            base.PageCalledOnInitPage(page);
        }

        /// <summary>
        /// Activation is always allowed, and the page has already refreshed its list by the time
        /// this is called.
        /// </summary>
        public override bool PageCalledOnSetActive(
            VMLPageBase page
            )
        {
            return true;
        }

        public override void PageCalledOnShowPage(
            VMLPageBase page
            )
        {
        }

        public override bool PageCalledOnKillActive(
            VMLPageBase page
            )
        {
            return true;
        }

        public override void PageCalledOnHidePage(
            VMLPageBase page
            )
        {
        }

        public override void PageCalledOnCleanupPage(
            VMLPageBase page
            )
        {
        }

        /// <summary>
        /// Reports modified only for a non-null page whose IsModified is set.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(
            VMLPageBase page
            )
        {
            return ((page != null) && (page.IsModified));
        }

        public override bool PageCalledOnQueryCancel(
            VMLPageBase page
            )
        {
            return true;
        }

        public override void PageCalledOnCancel(
            VMLPageBase page
            )
        {
        }

        public override bool PageCalledOnApply(
            VMLPageBase page
            )
        {
            return true;
        }

        public override void PageCalledOnOK(
            VMLPageBase page
            )
        {
        }
        #endregion VMLPageBase methods

        public override bool OnRealizePageView(
            VMLPageBase newPage
            )
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// The passed back stack is not used; a new, empty stack info object is handed to the main
        /// object.
        /// </summary>
        public override bool OnRealizePageBackStackView(
            Stack pageBackStack, 
            VMLPageBase actPage
            )
        {
            VPageBackStackInfoStack pageBackStackInfo1 = new VPageBackStackInfoStack();
            return _vmlMainBase.OnSetStack(pageBackStackInfo1, actPage);
        }

        public override void OnRealizeClose(
            WizCloseState closedState
            )
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        /// <summary>
        /// Every button change made by this manager or its page passes through here to the main
        /// object.
        /// </summary>
        public override bool OnRealizeBottomButton(
            NavigBottomBtnID id, 
            NavigBottomParameter bpara
            )
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
        /// <summary>
        /// Keeps commit visible with its label, but with all three flags false. EnableCommitButton
        /// differs only in setting the first two flags true.
        /// </summary>
        public void DisableCommitButton()
        {
            NavigBottomParameter param = new NavigBottomParameter("Verbinden", Visibility.Visible, false, false, false);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, param);
        }

        public void EnableCommitButton()
        {
            NavigBottomParameter param = new NavigBottomParameter("Verbinden", Visibility.Visible, true, true, false);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, param);
        }
    }
#endregion VMLPageDlgDialConnectionManag
}
