using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using System;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.Shared.MView
{
	/// <summary>
	/// Page manager for the top navigation area; it holds one page, NavigTop, which shows the
	/// wizard's back stack.
	/// </summary>
	internal class VMLNavigTopManagWizFWUpdate : VMLPageManagBase
	{
		public override bool OnRealizePageView(VMLPageBase newPage)
		{ // da man aus der VM selbst das OnRealizePageView Event nicht kennt benötigt man das PageBase,
			return base.OnRealizePageView(newPage);
		}

		public override bool Create()
		{
			// AddPage, Nach dem Anlegen und zuweisen ggf. Model und Parameter
			Boolean result = false;

			// Base creation has to succeed before pages are added; on failure nothing is added and
			// false is returned.
			result = base.Create();
			if (result==false)
			{
				return result;
			}

			NavigTop.VMLNavigTop vmlPage = new NavigTop.VMLNavigTop();
			vmlPage._PM = this;
			AddPage(vmlPage,(int)PageIDWizFWUpdate.NavigTop);

			if (result == true)
				result = SetActivePage((int)PageIDWizFWUpdate.NavigTop, false);		// false, Uninteresstante Seite soll nicht im Backstack bleiben.


			return result;
		}

		public override void PageCalledOnInitPage(VMLPageBase page)
		{
			base.PageCalledOnInitPage(page);
		}

		public override bool InformBackStackChange(VPageBackStackInfoStack pageBackStack, VMLPageBase actPage)
		{
			bool result = false;

			// The back stack goes to the active page, but only if it implements IVMLNavigTop;
			// otherwise false is returned and the stack is not shown.
			var bp = GetActivePage();
            if (bp != null)
            {
                ObmeRia.MView.Helper.IVMLNavigTop ivNav = bp as ObmeRia.MView.Helper.IVMLNavigTop;
                if (ivNav != null)
                    result = ivNav.SetStack(pageBackStack, actPage);
            }

			return result;
		}

	}
}
