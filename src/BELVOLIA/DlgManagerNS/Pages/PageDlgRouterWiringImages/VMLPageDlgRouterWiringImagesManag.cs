/*
 * Manages the single-page router wiring dialog. Create builds the page, links it back through _PM
 * and registers it under its page ID. It then reads the dialog parameter from the factory, hides
 * the four bottom navigation buttons when that parameter has the expected type, and activates the
 * page. Most page callbacks simply allow the step; Back is always refused, and Next and Finish
 * reject only a null page. Close requests, button changes and the back-stack view are passed on to
 * _vmlMainBase.
 */
using System;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgRouterWiringImages
{
    internal class VMLPageDlgRouterWiringImagesManag : VMLPageManagBase
    {
        /// <summary>
        /// Set in Create; null when the factory returns another parameter type.
        /// </summary>
        private DlgRouterWiringImagesParameter _para;

        #region VMLPageDlgRouterWiringImagesMenag implementation

        public VMLPageDlgRouterWiringImagesManag()
        {
        }

        public override bool Create()
        {
            VMLPageDlgRouterWiringImages vml = new VMLPageDlgRouterWiringImages();
            // The page closes the wizard through _PM, so it is linked to this manager before being
            // added and activated.
            vml._PM = this;
            base.AddPage(vml, (Int32)PageIDDlgManager.PageDlgRouterWiringImages);
        
            // The as cast yields null for any other parameter type, and ConfigureButtons is then
            // skipped.
            DlgRouterWiringImagesParameter para = _ivmFactory.GetParameter() as DlgRouterWiringImagesParameter;
            _para = (DlgRouterWiringImagesParameter)para;

            if (_para != null)
            {
                ConfigureButtons();
            }

            return base.SetActivePage((Int32)PageIDDlgManager.PageDlgRouterWiringImages, false);
        }

        /// <summary>
        /// All four buttons share one NavigBottomParameter with no content, Collapsed visibility
        /// and three false flags, so commit, next, previous and abort are hidden; the page offers
        /// its own commands.
        /// </summary>
        void ConfigureButtons()
        {
            NavigBottomParameter nbp = new NavigBottomParameter(null, System.Windows.Visibility.Collapsed, false, false, false);

            OnRealizeBottomButton(NavigBottomBtnID.NavCommit, nbp);
            OnRealizeBottomButton(NavigBottomBtnID.NavNext, nbp);
            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, nbp);
            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, nbp);
        }

       
        ///////////////////////////
        // Command Button on Base Class -Buttons !!!
        //

        //Apply
        public override bool ImformCmdReqApplyOK()
        {
            DlgRouterWiringImagesParameter parameter = _para;

            return base.ImformCmdReqCancel();
        }

        //Cancel
        public override bool ImformCmdReqCancel()
        {
            DlgRouterWiringImagesParameter parameter = _para;
           

            return base.ImformCmdReqCancel();
        }


        //Finish
        public override bool ImformCmdReqFinish()
        {
            DlgRouterWiringImagesParameter parameter = _para;
          
            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Direct navigation is treated as Next, so it succeeds for any non-null page.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            return PageCalledOnNext(actPage);
        }
        #endregion

        #region alle Events ===> Erstmal Weiterleitung
        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
                return false;
          
            return true;
        }

        /// <summary>
        /// Always refused; Create adds only one page.
        /// </summary>
        public override bool PageCalledOnBack(VMLPageBase page)
        {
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


        /// <summary>
        /// True only for a non-null page whose IsModified is set.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            return page != null && page.IsModified;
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

        #region Event - InitAndRealize Page Methods

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        /// <summary>
        /// The given pageBackStack is not read; a newly constructed VPageBackStackInfoStack is
        /// passed on together with the active page.
        /// </summary>
        public override bool OnRealizePageBackStackView(System.Collections.Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack stack = new VPageBackStackInfoStack();

            return _vmlMainBase.OnSetStack(stack, actPage);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            // close this easywizard
            _vmlMainBase.OnRealizeClose(closedState);
        }
        /// <summary>
        /// Every button change from this manager, including the four in ConfigureButtons, goes
        /// through _vmlMainBase and returns its result.
        /// </summary>
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        #endregion
    }
}
