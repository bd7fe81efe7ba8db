using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Shared.MView
{
	//*************************************************************************
	internal class VMLNavigTopManagDlgManager : VMLPageManagBase
	{

		public VMLNavigTopManagDlgManager()
		{
		}

		public override bool OnRealizePageView(VMLPageBase newPage)
		{
			return base.OnRealizePageView(newPage);
		}


		/// <summary>
		/// Registers the single top navigation page under ID 1 and activates it; the ID must match
		/// SetActivePage.
		/// </summary>
		public override bool Create()
		{
			bool ret = false;
		
			ret = base.Create();
		
			if(!ret)
				return ret;

			#region Pages des Managers registrieren

			DlgManagerNS.NavigTop.VMLNavigTop vml1 = new DlgManagerNS.NavigTop.VMLNavigTop();
			// und setze einen Backpointer vom VML-Page auf den PageManager
			vml1._PM = this;
			base.AddPage(vml1, (int)PageIDDlgManager.NavigTop);


			
			#endregion Pages des Managers registrieren

			ret = SetActivePage((int)PageIDDlgManager.NavigTop, false);
			return ret;
		}


		public override void PageCalledOnInitPage(VMLPageBase page)
		{
			base.PageCalledOnInitPage(page);
		}

		/// <summary>
		/// Der Backstack hat sich geändert. Wird typischerweise
		/// von der ManagerPage über ihre Sicht an alle virtuelen Seiten
		/// verteilt.
		/// 
		/// Der Backstack ist zum Zeitpunkt des Steuerwechsels bereits gültig.
		/// Der actPage-Parameter ist zunächst mal noch der alte (aber der backstack
		/// ist bereits aktualisiert)
		/// 
		/// Je nach Changereason kann in diese Funktion verzweigt werden oder
		/// umständlicher an den letztendlich aktiven page kommuniziert werden.
		/// 
		/// Returncode:
		/// - true: die Funktion hat den Anzeigemode geändert, in diesem Fall
		/// wird innerhalb derselben Page der BackstackChange abgeliefert
		/// - false: die Funktion hat nichts gemacht. Normalerweise bedeutet das, man 
		/// setzt den Change an den aktiven PageController weiter
		/// <see cref="VMLPageManagBase.InformBackStackChange"/>
		/// </summary>
		/// <param name="pageBackStack"></param>
		/// <param name="actPage"></param>
		/// <returns></returns>
		//*************************************************************
		public override bool InformBackStackChange(VPageBackStackInfoStack pageBackStack, ObmeRia.MView.BaseClasses.VMLPageBase actPage)
		{
			// Returns false when there is no active page or it is not an IVMLNavigTop, so
			// according to the contract above the change is then passed on to the active page
			// controller.
			bool ret = false;
			VMLPageBase activePg = this.GetActivePage();

			if (activePg != null)
			{

				ObmeRia.MView.Helper.IVMLNavigTop iwnb = activePg as ObmeRia.MView.Helper.IVMLNavigTop;
				if (iwnb != null)
				{
					ret =iwnb.SetStack(pageBackStack, actPage);
				}
			}
			return ret;
		}

	}// VMLNavigTopManagDlgManager
}
