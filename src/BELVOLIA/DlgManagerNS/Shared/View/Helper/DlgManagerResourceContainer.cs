using System.Collections.Generic;
using System.Windows;
using ObmeRia.MView.Helper;

namespace DlgManagerNS.Shared.View.Helper
{
	/// <summary>
	/// A container for resources used by the dialog manager pages
	/// </summary>
	public class DlgManagerResourceContainer
		: BaseLanguageResourceContainer
	{
		/// <summary>
		/// Maps an integer page ID to the name of the resource dictionary property for that page.
		/// Only the pages listed in the constructor can be found through this map.
		/// </summary>
		public	Dictionary<int, string> Enum2PropNameTranslation;


		#region Resources of the Message Box pages

		public ResourceDictionary PageDlgErrorMessage {get; private set;}

		public ResourceDictionary PageDlgPassword
		{ get; private set; }

		public ResourceDictionary PageDlgTemplate
		{ get; private set; }

		public ResourceDictionary PageDlgHotSpotSettings
		{ get; private set; }

		public ResourceDictionary PageDlgMiniNM
		{ get; private set; }
		
		public ResourceDictionary PageDlgNotificationSystem
		{ get; private set; }
		
		public ResourceDictionary PageDlgConnectionStatistics
		{ get; private set; }

		public ResourceDictionary PageDlgRouterWiringSelector
		{ get; private set; }

		public ResourceDictionary PageDlgRouterWiringImages
		{ get; private set; }

		public ResourceDictionary PageDlgCreateOwnShare
		{ get; private set; }

		#endregion Resources of the Message Box pages


		
		/// <summary>
		/// Dictionary.Add throws if the same ID appears twice, so every page may be registered only
		/// once.
		/// </summary>
		public DlgManagerResourceContainer()
		{

			// here we must find the variable name used in the XAML code
			// to find the control via PropertyName (this is when the variable name
			// does not match the ID so it can not be found automatically by DynamicProperty")
			Enum2PropNameTranslation = new Dictionary<int, string>();

			// hier die tatsächliche Pagenamen (Seitennamen, Variable!) eintragen und die
			// enum PageIDEnum (ID-Enums der Seiten) muss gleich lauten wie der Pagename:
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgErrorMessage, "PageDlgErrorMessage");
			// Each string must match the name of a ResourceDictionary property of this class
			// exactly, since the lookup is done by property name. Renaming a property without
			// changing its string here breaks the lookup for that page.
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgPassword, "PageDlgPassword");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgHotSpotSettings, "PageDlgHotSpotSettings");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgTemplate, "PageDlgTemplate");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgMiniNM, "PageDlgMiniNM");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgNotificationSystem, "PageDlgNotificationSystem");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgConnectionStatistics, "PageDlgConnectionStatistics");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgRouterWiringSelector, "PageDlgRouterWiringSelector");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgRouterWiringImages, "PageDlgRouterWiringImages");
			Enum2PropNameTranslation.Add((int)PageIDDlgManager.PageDlgCreateOwnShare, "PageDlgCreateOwnShare");
		}

	}

}
