/*
 * Builds the side navigation pane's page manager: once the base Create succeeds, it registers one
 * VMLNavigLeft page under PageIDApp.NavigLeft and activates it. It forwards back-stack changes to
 * the active page when that page implements IVMLNavigTop.
 */
using System;

using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;

using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using BELVOLIA.NavigLeft;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// Page manager for the side navigation pane; it holds a single page under NavigLeft.
    /// </summary>
    class VMLNavigLeftManagApp : VMLPageManagBase
    {
        public VMLNavigLeftManagApp() : base()
        {
        }

        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }

        public override bool Create()
        {
            Boolean fResult = false;

            fResult = base.Create();

            // If the base setup fails, no page is added and false is returned.
            if (!fResult) return fResult;

            VMLNavigLeft pNavigLeft = new VMLNavigLeft();
            pNavigLeft._PM = this;
            pNavigLeft.ShortName = A.R.B(136150);
            Boolean bOk = AddPage(pNavigLeft, (int)PageIDApp.NavigLeft);

            fResult = SetActivePage((int)PageIDApp.NavigLeft, false);

            return fResult;
        }

        /// <summary>
        /// Returns false when no page is active or the active page does not implement IVMLNavigTop;
        /// otherwise the result of SetStack is returned.
        /// </summary>
        public override bool InformBackStackChange(VPageBackStackInfoStack pageBackStack, VMLPageBase actPage)
        {
            bool fResult = false;
            VMLPageBase activePage = GetActivePage();
            if (activePage != null)
            {
                IVMLNavigTop top = activePage as IVMLNavigTop;
                if (top != null)
                {
                    fResult = top.SetStack(pageBackStack, actPage);
                }
            }
            return fResult;
        }
    }
}
