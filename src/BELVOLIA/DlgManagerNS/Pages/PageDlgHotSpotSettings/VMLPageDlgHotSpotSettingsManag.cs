using System.Collections.Generic;

using MWindowsFormsHlp;
using System.Windows.Threading;
using System.Windows;

using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using System.Collections;

namespace DlgManagerNS.Pages.PageDlgHotSpotSettings
{
	// ================================================
	// VMLPageDlgHotSpotSettings
	//
	class	VMLPageDlgHotSpotSettingsManag : VMLPageManagBase
	{
		// Page-ID der HotSpot-Einstellungen
		private const int	PageIDDlgHotSpotSettings = 14;

		// DlgHotSpotSettingsParameter wird für OnRealizePageParaInfo() benötigt.
		// Um die Page zu erzeugen und diese zurückzugeben wird die Klasse in VMLManagerDlgManager.CreateDlg benötigt.
		private	DlgHotSpotSettingsParameter		_para;
		
		public VMLPageDlgHotSpotSettingsManag()
		{
		}
		
		// ================================================
		// Create muss das Page-Manager-View anpassen.
		//
		public override	bool	Create()
		{
			//
			// ViewPage anlegen
			VMLPageDlgHotSpotSettings		page = new VMLPageDlgHotSpotSettings();
			// The page manager must be set before AddPage so page callbacks reach this manager.
			page._PM = this;		// Page-Manager der ViewPage setzen.
			AddPage(page, PageIDDlgHotSpotSettings);

			// ------------------------------------------------
			// Parameter anfordern
			//
			DlgHotSpotSettingsParameter	param = _ivmFactory.GetParameter() as DlgHotSpotSettingsParameter;
			// Kept so OK, Finish and Cancel can write the dialog result back into the caller's
			// parameter object.
			_para = param;
			if	(_para != null)
			{
				// NaviBottom
				NavigBottomParameter	np = new NavigBottomParameter(null, System.Windows.Visibility.Collapsed, false, false, false);
				OnRealizeBottomButton(NavigBottomBtnID.NavPrev, np);

				// Finish acts as the OK button of this single-page dialog.
				OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter("OK", System.Windows.Visibility.Visible, true, true, false));

				// OK ist der Default Button, Abbrechen der Cancel Button.
				OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", System.Windows.Visibility.Visible, true, false, true));

				OnRealizeBottomButton(NavigBottomBtnID.NavNext, np);
			}

			// The second argument is passed unchanged; its meaning lies in the base class.
			return	SetActivePage(PageIDDlgHotSpotSettings, false);
		}

		// ================================================
		// Es wurde OK geklickt.
		// Rückgabe der Parameter beschicken.
		public override	bool	ImformCmdReqApplyOK()
		{
			if	(_para != null)
			{
				// OK and Finish both yield OK, so the caller cannot tell them apart.
				_para.Result = DlgHotSpotSettingsResult.OK;
			}
			return	base.ImformCmdReqApplyOK();
		}

		// ================================================
		// Es wurde Cancel geklickt.
		// Rückgabe der Parameter beschicken.
		public override	bool	ImformCmdReqCancel()
		{
			if	(_para != null)
			{
				_para.Result = DlgHotSpotSettingsResult.Cancel;
			}
			return	base.ImformCmdReqCancel();
		}

		// ================================================
		// Es wurde Finish geklickt.
		// Rückgabe der Parameter beschicken.
		public override	bool	ImformCmdReqFinish()
		{
			if	(_para != null)
			{
				_para.Result = DlgHotSpotSettingsResult.OK;
			}
			return	base.ImformCmdReqFinish();
		}

		// ================================================
		// Die Behandlung einer direkten Navigation soll durch den Manager erfolgen
		public override	bool	OnRealizePageCMDDirectNavig(VMLPageBase actPage)
		{
			// Direct navigation is treated as Next, which only refuses a null page.
			return	PageCalledOnNext(actPage);
		}

		// ================================================
		// Überschriebenen Kindklassen ermöglichen.
		public override	bool		PageCalledOnNext(VMLPageBase actPage)
		{
			if	(actPage == null)
			{
				return false;
			}
			
			return	true;
		}
		// ------------------------------------------------
		public override	bool		PageCalledOnBack(VMLPageBase page)
		{
			// Back is always refused; there is no previous page.
			return	false;
		}
		
		// ------------------------------------------------
		public override	bool		PageCalledOnFinish(VMLPageBase page)
		{
			if	(page == null)
			{
				return	false;
			}

			return	true;
		}

		// ------------------------------------------------
		// "The page is created but not yet displayed"
		// This event is forwarded to VML.OnInitPage
		public override void	PageCalledOnInitPage(VMLPageBase page)
		{
			base.PageCalledOnInitPage(page);
		}

		// ------------------------------------------------
		// "The page is being displayed and activated"
		// This event is forwarded to VML.OnSetActive
		public override bool	PageCalledOnSetActive(VMLPageBase page)
		{
			// Always allows activation; the page's own OnSetActive result is this value.
			return true;
		}

		// ------------------------------------------------
		// "The page is displayed"
		// This event is forwarded to VML.OnShowPage
		public override void	PageCalledOnShowPage(VMLPageBase page)
		{
		}

		// ------------------------------------------------
		// "The page is deactivated and hidden" 
		// This event is forwarded to VML.OnKillActive
		public override bool	PageCalledOnKillActive(VMLPageBase page)
		{
			return true;
		}

		// ------------------------------------------------
		// "The page is deactivated and hidden"
		// This event is forwarded to VML.OnHidePage
		public override void	PageCalledOnHidePage(VMLPageBase page)
		{
		}

		// ------------------------------------------------
		// "The page is being destroyed"
		// This event is forwarded to VML.OnCleanupPage
		public override void	PageCalledOnCleanupPage(VMLPageBase page)
		{
		}

		// ------------------------------------------------
		// "User query whether the page's data has changed"
		// This event is forwarded to VML.OnQueryIsModified
		public override bool	PageCalledOnQueryIsModified(VMLPageBase page)
		{
			if (page==null)
            {
				return false;
			}

			if (page.IsModified)
			{
				return true;
			}

			return false;
		}

		// ------------------------------------------------
		// "User has clicked the Cancel button"
		// This event is forwarded to VML.OnQueryCancel
		public override bool	PageCalledOnQueryCancel(VMLPageBase page)
		{
			return true;
		}
		// ------------------------------------------------
		// "User has clicked the Cancel button" 
		// This event is forwarded to VML.OnCancel
		public override void	PageCalledOnCancel(VMLPageBase page)
		{
		}

		// ------------------------------------------------
		// "User has clicked the OK button"
		// This event is forwarded to VML.OnApply
		public override bool	PageCalledOnApply(VMLPageBase page)
		{
			// Validation already happened in the page's ApplyChanges; reaching here means it
			// passed.
			return true;
		}

		// ------------------------------------------------
		// "User has clicked the OK button"
		// This event is forwarded to VML.OnOK
		public override void	PageCalledOnOK(VMLPageBase page )
		{
		}

		// ------------------------------------------------
		// "Changing the view, according to the given page. The PageManager should inherit exactly one view and pass the changed data to them."
		public override bool	OnRealizePageView(VMLPageBase newPage)
		{
			bool	ok = false;
			
			ok = base.OnRealizePageView(newPage);
			
			return	ok;
		}

		// ------------------------------------------------
		// "Changing the history view"
		public override bool	OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
		{
			VPageBackStackInfoStack	viewStack = new VPageBackStackInfoStack();

			// Passes an empty stack, so no history is shown, whatever pageBackStack holds.
			return	_vmlMainBase.OnSetStack(viewStack, actPage);
		}

		// ================================================
		//
		public override void	OnRealizeClose(WizCloseState closedState)
		{
			_vmlMainBase.OnRealizeClose(closedState);
		}

		// ------------------------------------------------
		public override bool		OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID id, ObmeRia.MView.Helper.NavigBottomParameter bpara)
		{
			return	_vmlMainBase.OnSetButtonNavigation(id, bpara);
		}
	
	}
}
