/*
 * Page manager for the wizard's bottom navigation bar. Create builds the base manager, adds a
 * single navigation page under the NavigBottom ID with this manager as its _PM, and activates it,
 * returning false if either step fails. Its page hooks impose no rules of their own: they accept
 * every activation, leave, cancel, apply and navigation. A page counts as modified only when it is
 * non-null and flagged as modified. Button changes requested through SetButtonNavigation are
 * passed on to whatever page is active.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.Shared.MView
{
    class VMLNavigBottomManagWizFWUpdate : VMLPageManagBase, IVMLWizNavigButton
    {
        #region function of page

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }
        
        public override bool Create()
        {
            var result = false;

            result = base.Create();
            if (false == result)
            {
                return result;
            }
            VMLPageBase lNavigBottom = new WizFWUpdateNS.NavigBottom.VMLNavigBottom();
            lNavigBottom._PM = (VMLPageManagBase)this;
            this.AddPage(lNavigBottom, (int)PageIDWizFWUpdate.NavigBottom);

            // Create returns the activation result, so a refused activation makes Create return
            // false even though the page was added.
            result = SetActivePage((int)PageIDWizFWUpdate.NavigBottom, false);

            return result;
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
            // A null page counts as not modified instead of throwing.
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

        public override bool PageCalledOnNext(VMLPageBase page)
        {
            return true;
        }

        public override bool PageCalledOnBack(VMLPageBase page)
        {
            return true;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            return true;
        }

        #region IVMLWizNavigButton Member

        /// <summary>
        /// Returns false when there is no active page or the active page does not implement
        /// IVMLWizNavigButton. Otherwise it returns that page's own result.
        /// </summary>
        public bool SetButtonNavigation(ObmeRia.View.Helper.NavigBottomBtnID id, NavigBottomParameter para)
        {
            var result = false;

            var page = this.GetActivePage();
            if (page != null)
            {
                if (page is IVMLWizNavigButton)
                {
                    result = ((IVMLWizNavigButton)page).SetButtonNavigation(id, para);
                }
            }
            return result;
        }

        #endregion IVMLWizNavigButton Member

        #endregion function of page
    }
}
