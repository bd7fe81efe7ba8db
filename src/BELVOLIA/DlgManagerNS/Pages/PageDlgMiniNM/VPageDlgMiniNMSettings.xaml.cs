/*
 * Code-behind of the settings page: binds it to the VMPageDlgMiniNMSettings passed in, applies the
 * language resources and adds the OK command binding.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using static DlgManagerNS.Shared.MView.DlgManagerVMStatic;
using ObmeRia;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
	/// <summary>
	/// Interaction logic for VPageDlgMiniNMSettings.xaml
	/// </summary>
	public partial class VPageDlgMiniNMSettings : Page
	{
		public VPageDlgMiniNMSettings(VMPageBase vmBase)
		{
			// A vmBase of another type yields null here, and reading BindingCMDOK below then
			// throws.
			VMPageDlgMiniNMSettings vmPage = vmBase as VMPageDlgMiniNMSettings;
			InitializeComponent();
			rootElement.DataContext = vmPage;

			#region language ...
			//Language Resource Dict.
			ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
			#endregion language ...

			//add commands
			CommandBindings.Add(vmPage.BindingCMDOK);
		}


	}

}
