/*
 * Base for dialog starters that hold a DlgManager; Cleanup releases it through DlgManager.Cleanup
 * and does nothing while no manager is set.
 */
using ObmeRia.MView;
using ObmeRia.View;
using ObmeRia.MView.Helper;

using DlgManagerNS.Pages;
using DlgManagerNS.NavigBottom;
using DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN;

namespace DlgManagerNS.Shared.Model
{
	public abstract class DlgStarterBase
	{

		#region DeviceManager member
		protected Main.DlgManager _dlgManager;
		#endregion DeviceManager member


		#region Cleanup aufraeumen
		//***********************************

		public void Cleanup()
		{
			if(_dlgManager != null)
				_dlgManager.Cleanup();
		}
		#endregion Cleanup aufraeumen


	}
}
