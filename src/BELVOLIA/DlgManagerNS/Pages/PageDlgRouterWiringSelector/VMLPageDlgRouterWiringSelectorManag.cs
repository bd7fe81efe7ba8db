using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows;


using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.Shared.View.Helper;


namespace DlgManagerNS.Pages.PageDlgRouterWiringSelector
{
    /// <summary>
    /// Manager for the single-page wiring selector wizard. It keeps the shared parameter and sets
    /// up the bottom buttons.
    /// </summary>
    internal class VMLPageDlgRouterWiringSelectorManag : VMLPageManagBase
    {
        private DlgRouterWiringSelectorParameter _para;   // cached

        // ---------------------------------------------------
        
        public override bool Create()
        {
            // add each modal page
            VMLPageDlgRouterWiringSelector p21 = new VMLPageDlgRouterWiringSelector();
            p21._PM = this;

            AddPage(p21, (int)PageIDDlgManager.PageDlgRouterWiringSelector);

            // query argument memoryspace
            DlgRouterWiringSelectorParameter para = this._ivmFactory.GetParameter() as DlgRouterWiringSelectorParameter;
            // The parameter is null when the factory holds a different parameter type. In that
            // case the buttons keep their defaults, but the page is still activated.
            this._para = para;

            // !!modal workflow must be mandatory!!

            if (this._para != null)
            {
                ConfigureButtons();
            }

            // The return value of Create is the result of activating the only page.
            return SetActivePage((int)PageIDDlgManager.PageDlgRouterWiringSelector, false);
        }

        private void ConfigureButtons()
        {
            // One collapsed, disabled setting is shared by Back, Next and OK, so only the close
            // button stays usable. The only ways out are the close button and the wiring dialog.
            NavigBottomParameter npbAllDisabled = new NavigBottomParameter(null, Visibility.Collapsed, false, false, false);
            
            // Cancel or GoAway
            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Schließen", Visibility.Visible, true, false, true));

            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, npbAllDisabled);
            OnRealizeBottomButton(NavigBottomBtnID.NavNext, npbAllDisabled);
            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, npbAllDisabled);
        }

        /// <summary>
        /// Informs the manager class that CMD OkApply has been received
        /// </summary>
        /// <returns></returns>
        public override bool ImformCmdReqApplyOK()
        {
            var dummy = this._para;

            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Informs the manager class that CMD Cancel has been received
        /// </summary>
        /// <returns></returns>
        public override bool ImformCmdReqCancel()
        {
            var dummy = this._para;

            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Informs the manager class that CMD Finish has been received
        /// </summary>
        /// <returns></returns>
        public override bool ImformCmdReqFinish()
        {
            var dummy = this._para;

            return base.ImformCmdReqCancel();
        }

        // ------------------------------------------

        /// <summary>
        /// General method for direct navigation on each page
        /// Page can decide which navigation should be supported
        /// </summary>
        /// <returns></returns>
        public override bool OnRealizePageCMDDirectNavig(ObmeRia.MView.BaseClasses.VMLPageBase actPage)   // allow direct navigation on pages
        {
            // Direct navigation is treated like Next. It succeeds for any non-null page.
            return PageCalledOnNext(actPage);
        }

        // ------------------------------------------

        /// <summary>
        /// This method is called from the VMLMain class when a Navigation OnNext is requested
        /// The Manager can component specific switch to next page here or query a next page with this.GetActPage().OnNext
        /// </summary>
        /// <returns></returns>
        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            // A null page refuses navigation. Any real page is always allowed to go on.
            if (actPage == null) return false;

            return true;
        }

        // ------------------------------------------

        /// <summary>
        /// This method is called from the VMLMain class when a Navigation OnBack is requested
        /// The Manager can component specific switch to next page here or query a next page with this.GetActPage().OnBack
        /// </summary>
        /// <returns></returns>
        public override bool PageCalledOnBack(VMLPageBase page)   // allow direct navigation all pages for example add
        {
            // Going back is never allowed, because there is no earlier page.
            return false;
        }
        public override bool PageCalledOnFinish(VMLPageBase page)   // allow direct navigation all pages for example add
        {
            // Finishing follows the same rule as Next: refused only for a null page.
            if (page == null) return false;

            return true;
        }

        // ------------------------------------------

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            // The page may always become active and, in PageCalledOnKillActive, always be left.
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

        // ------------------------------------------

        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page == null) return false;

            // A missing page is reported as unmodified, which keeps a null page from blocking the
            // close.
            return page.IsModified;
        }

        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            // Cancel is never vetoed, so the close button always works.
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

        // ------------------------------------------

        /// <summary>
        /// Main wnd is able to ask for a specific view layout on each page - defaults to true
        /// </summary>
        /// <param name="newPage"></param>
        /// <returns></returns>
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// Builds the Page backstack for comfortable direct navigation
        /// </summary>
        /// <param name="pageBackStack"></param>
        /// <param name="actPage"></param>
        /// <returns></returns>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)   // build page back stack for each page optional
        {
            // A new, empty back stack is handed to the main window, since a single page has
            // nothing to return to.
            ObmeRia.View.Helper.VPageBackStackInfoStack backStack = new ObmeRia.View.Helper.VPageBackStackInfoStack();

            return this._vmlMainBase.OnSetStack(backStack, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            // Close requests go straight to the main window logic.
            this._vmlMainBase.OnRealizeClose(closedState);
        }

        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            // Button layout is set by the main window. Its return value tells whether the button
            // could be set.
            return this._vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
    }
}
