/*
 * Code-behind for the settings page: it binds the root element to the view model, reloads language
 * dictionaries and registers the update command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using DlgManagerNS.Shared.MView;

using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgHotSpotSettings
{
public partial class VPageDlgHotSpotSettings : System.Windows.Controls.Page
{
	public VPageDlgHotSpotSettings(VMPageBase vmBase)
	{
		VMPageDlgHotSpotSettings vm = vmBase as VMPageDlgHotSpotSettings;

		InitializeComponent();

		this.rootElement.DataContext = vm;

		// ------------------------------------------------
		// Setzen Sprach Dictionaries neu setzen. (Vorher ist  XAML-Tag <Page.Resources> vorhanden.)
		DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(
				this.Resources.MergedDictionaries);

		// vmBase must be a VMPageDlgHotSpotSettings; otherwise vm is null and this line throws.
		this.CommandBindings.Add(vm.BindingCMDAutoUpdateCheck);
	}
}
}
