/*
 * Manages the single page of the create-own-share dialog. Create builds a
 * VMLPageDlgCreateOwnShare, links it to this manager, registers it under one page id and activates
 * it. When the factory supplies a DlgCreateOwnShareParameter, only the close button stays visible.
 * The lifecycle callbacks accept most requests, refuse going back, and take the modified state
 * from the page. Button and close requests go to the main VML object.
 */
using System.Collections;
using System.Windows;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    class VMLPageCreateOwnShareManag : VMLPageManagBase
    {
        /// <summary>
        /// Set in Create from the factory; stays null when the factory's parameter is of another
        /// type.
        /// </summary>
        DlgCreateOwnShareParameter _para;
        public VMLPageCreateOwnShareManag()
            : base()
        { }


        public override bool Create()
        {
            // SetPM gives the page and both its sub-parts this manager as _PM before the page is
            // added and activated.
            var pageshare = new VMLPageDlgCreateOwnShare();
            pageshare.SetPM(this);

            // The id has to match the one passed to SetActivePage below.
            AddPage(pageshare, (int)PageIDDlgManager.PageDlgCreateOwnShare);

            // The as-cast yields null for a missing or differently typed parameter, and then the
            // bottom buttons are left as they are.
            var para = _ivmFactory.GetParameter() as DlgCreateOwnShareParameter;
            this._para = para;

            if (this._para != null)
            {
                _ConfigureButtons();
            }

            // Returns the base SetActivePage result, whether or not the buttons were configured.
            return SetActivePage((int)PageIDDlgManager.PageDlgCreateOwnShare, false);
        }


        void _ConfigureButtons()
        {
            // One shared collapsed parameter with no label hides Next, Finish and Prev, so the
            // dialog offers only the close button, labelled "Schließen".
            NavigBottomParameter defaultHideBTPara = new NavigBottomParameter(null, Visibility.Collapsed, false, false, false);
            OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Schließen", Visibility.Visible, true, false, true));
            OnRealizeBottomButton(NavigBottomBtnID.NavNext, defaultHideBTPara);
            OnRealizeBottomButton(NavigBottomBtnID.NavFinish, defaultHideBTPara);
            OnRealizeBottomButton(NavigBottomBtnID.NavPrev, defaultHideBTPara);
        }

        public override bool ImformCmdReqApplyOK()
        {
            return base.ImformCmdReqApplyOK();
        }
        public override bool ImformCmdReqCancel()
        {
            return base.ImformCmdReqCancel();
        }

        /// <summary>
        /// Direct navigation is treated as a Next request: a null page fails, and PageCalledOnNext
        /// accepts any other page.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            if (actPage == null)
            {
                return false;
            }
            else
            {
                return PageCalledOnNext(actPage);
            }
        }

        #region Interface between VML of _PM and via VML realized VM
        #region IVMLPageControl + SubClasses


        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Always false, so going back from this page is refused.
        /// </summary>
        public override bool PageCalledOnBack(VMLPageBase page)
        {
            return false;
        }
        /// <summary>
        /// Finishing succeeds for any non-null page.
        /// </summary>
        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion IVMLPageControl

        #region IVMLPageControlCB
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
        #endregion IVMLPageControlCB
        #region IVMLPageControlCB_Cancel_No_OK
        /// <summary>
        /// The modified flag comes from the page's own IsModified; a null page counts as
        /// unmodified.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            if (page == null) return false;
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

        #endregion

        #endregion

        #region Direct VM to _PM base call.
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }
        /// <summary>
        /// Builds a new VPageBackStackInfoStack and lets the main VML object apply it for actPage,
        /// returning its result.
        /// </summary>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack stack = new VPageBackStackInfoStack();
            return _vmlMainBase.OnSetStack(stack, actPage);
        }
        #endregion



        /// <summary>
        /// Close requests go straight to the main VML object with the given close state.
        /// </summary>
        public override void OnRealizeClose(WizCloseState closedState)
        {
            _vmlMainBase.OnRealizeClose(closedState);
        }

        /// <summary>
        /// Every button change, including those from _ConfigureButtons, goes through the main VML
        /// object's OnSetButtonNavigation.
        /// </summary>
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
    }
}
