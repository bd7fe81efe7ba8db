/*
 * Code-behind that binds the page to its view model and routes three view-model commands, WLAN
 * export, WLAN print and a router-transfer retry, through the page's CommandBindings.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfRouterResult;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfRouterResult.xaml
    /// </summary>
    public partial class VPageCnfRouterResult : Page
    {
        public VPageCnfRouterResult(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // Daten binden
            VMPageCnfRouterResult vm = vmBase as VMPageCnfRouterResult;

            // InitializeComponent must run first, since it creates rootElement from the XAML;
            // before it, rootElement is null.
            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            // vm Command an Command-Event binden
            this.CommandBindings.Add(vm.BindingCMDCnfWLANExport);
            this.CommandBindings.Add(vm.BindingCMDCnfWLANPrint);
            this.CommandBindings.Add(vm.BindingCMD_TryAgainRouterTransfer);

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);
        }
    }
}
