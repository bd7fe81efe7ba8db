/*
 * Manages the dialog's bottom navigation bar. Create registers a single VMLNavigBottom page under
 * PageIDDlgManager.NavigBottom, gives it a back reference to this manager and makes it the active
 * page. The lifecycle callbacks either do nothing or accept every request by returning true; only
 * the modified query asks the page itself. SetButtonNavigation passes button changes on to the
 * active page.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.NavigBottom;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Shared.MView
{
	//*************************************************************************
	internal class VMLNavigBottomManagDlgManager : VMLPageManagBase, IVMLWizNavigButton
	{

		public VMLNavigBottomManagDlgManager()
		{

		}

		public override bool OnRealizePageView(VMLPageBase newPage)
		{
			return base.OnRealizePageView(newPage);
		}


		public override bool Create()
		{
			bool ret = false;
		
			ret = base.Create();
		
			// If base creation fails, no page is registered and that failure is returned.
			if(!ret)
				return ret;

			#region Pages des Managers registrieren

			VMLNavigBottom vml1 = new VMLNavigBottom();
			// The back reference lets the navigation page reach this manager.
			vml1._PM = this;
			base.AddPage(vml1, (int)PageIDDlgManager.NavigBottom);

			
			#endregion Pages des Managers registrieren

			// The result of activating the page becomes the result of Create.
			ret = SetActivePage((int)PageIDDlgManager.NavigBottom, false);
			return ret;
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
			// A null page counts as unmodified.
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

		public bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para)
		{
			bool ret = false;
			// Returns false when there is no active page or when it does not implement
			// IVMLWizNavigButton; otherwise it returns the page's own result.
			VMLPageBase activePg = this.GetActivePage();

			if(activePg != null)
			{

				IVMLWizNavigButton iwnb = activePg as IVMLWizNavigButton;
				if(iwnb != null)
				{
					ret = iwnb.SetButtonNavigation(id, para);
				}
			}
			return ret;
		}

	}// VMLNavigBottomManagDlgManager
}
