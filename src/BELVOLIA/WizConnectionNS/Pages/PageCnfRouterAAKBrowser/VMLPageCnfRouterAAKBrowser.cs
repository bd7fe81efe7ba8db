/*
 * A wizard page with no logic of its own. Every lifecycle call goes straight to the matching
 * PageCalled* method, and its view model declares no members.
 */
#region Using directives

using ObmeRia.MView;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;

using WizConnectionNS.Shared.MView;
#endregion Using directives

namespace WizConnectionNS.Pages.PageCnfRouterAAKBrowser
{
	#region ViewModelLogic (VML)
	/// <summary>
	/// Only OnInitPage does more than forward, running the base initialisation first.
	/// </summary>
	public class VMLPageCnfRouterAAKBrowser : VMLPageBaseEx<VMPageCnfRouterAAKBrowser, WizConnectionParameter>
	{
		#region Interface PageManag
		public override void OnInitPage()
		{
            // Base initialisation completes before PageCalledOnInitPage is reported.
            base.OnInitPage();
            PageCalledOnInitPage(this);
		}

		public override bool OnSetActive()
		{
			return PageCalledOnSetActive(this);
		}

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
		{
			return PageCalledOnKillActive(this);
		}

		public override void OnHidePage()
		{
            PageCalledOnHidePage(this);
		}

		public override void OnCleanupPage()
		{
			PageCalledOnCleanupPage(this);
		}

		public override bool OnQueryIsModified()
		{
			return PageCalledOnQueryIsModified(this);
		}

		public override bool OnQueryCancel()
		{
			return PageCalledOnQueryCancel(this);
		}

		public override void OnCancel()
		{
			PageCalledOnCancel(this);
		}

		public override bool OnApply()
		{
			return PageCalledOnApply(this);
		}

		public override void OnOK()
		{
			PageCalledOnOK(this);
		}

        public override bool OnNext()
        {
            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

		public override bool OnFinish()
		{
			return PageCalledOnFinish(this);
		}
		#endregion Interface PageManag
	}
	#endregion ViewModelLogic (VML)

	#region ViewModelDaten (VMD)
	/// <summary>
	/// Declares no members, so everything bound on this page comes from VMPageBaseEx.
	/// </summary>
	public class VMPageCnfRouterAAKBrowser : VMPageBaseEx<VMLPageCnfRouterAAKBrowser, WizConnectionParameter>
    {
    }
	#endregion ViewModelDaten (VMD)
}
