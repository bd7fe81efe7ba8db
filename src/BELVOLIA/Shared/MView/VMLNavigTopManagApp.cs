/*
 * Builds the top navigation bar's page manager: once the base Create succeeds, it registers a
 * single VMLNavigTop page under PageIDApp.NavigTop and makes it active. Back-stack changes are
 * passed on to the active page through IVMLNavigTop.SetStack.
 */
using System;

using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;

using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using BELVOLIA.NavigTop;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.MView
{
    class VMLNavigTopManagApp : VMLPageManagBase
    {
        public VMLNavigTopManagApp() : base()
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

            // A failed base setup returns false before any page is added.
            if (!fResult) return fResult;

            VMLNavigTop pNavigTop = new VMLNavigTop();
            pNavigTop._PM = this;
            pNavigTop.ShortName = A.R.B(136175);
            Boolean bOk = AddPage(pNavigTop, (int)PageIDApp.NavigTop);

            fResult = SetActivePage((int)PageIDApp.NavigTop, false);

            return fResult;
        }

        /// <summary>
        /// Returns false when no page is active or the active page lacks IVMLNavigTop; otherwise
        /// SetStack decides the result.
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
