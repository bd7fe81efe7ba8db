/*
 * Records the current page ID when the page activates and the last page ID when it deactivates. It
 * also fills a frame with a card page whose view-model comes from the factory, with that
 * view-model handling the page's Loaded event.
 */
using System.Windows;
using System.Windows.Controls;

using MCommon;
using Fendavel.MSystemHlp;

using ObmeRia.Model;
using BELVOLIA.Main;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia;

namespace BELVOLIA.Shared.MView
{
	public class VML_OM2b_FullPageBase<VMLTYPE, VMTYPE> : VMLOM2PageBase<VMLTYPE, VMTYPE> where VMLTYPE : VMLPageBase where VMTYPE : VMPageBase
	{
		private VPagesforCards _VCards;


		public VML_OM2b_FullPageBase(PageIDApp id)
			: base(id)
		{}

		#region overrides
		// ------------ Events -------------
		public override void OnInitPage()
		{
			base.OnInitPage();
			
			// FillPageFrame uses this field, so it must not be called before OnInitPage has run.
			_VCards = new VPagesforCards();
		}

		public override bool OnSetActive()
		{
			AppParam.currentRealPage.Value = _ID;
			return base.OnSetActive();
		}
				
		public override bool OnKillActive()
		{
			AppParam.lastPage = _ID;
			return base.OnKillActive();
		}
		#endregion
		
		protected void FillPageFrame(PageIDApp pageID, System.Windows.Controls.Frame frameCard2ShowPage)
		{
			int id = (int)pageID;
			VMPageBase vPage = _PM.GetVMLMainBase()._ivmFactory.GetVMInstance(id) as VMPageBase;
			// If the factory result is not a VMPageBase, vPage is null and the page is still
			// shown, just without the Loaded handler.
			Page pg = _VCards.GetPageInstance(id, vPage);
			
			if(pg != null)
			{
				if(vPage != null)
					pg.Loaded += new RoutedEventHandler(vPage.OnLoaded);

				object dummy = frameCard2ShowPage.Content;
				frameCard2ShowPage.Content = pg;
			}
		}
	}
}
