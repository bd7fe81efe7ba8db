/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager and registers the commands for generating an SSID and a key and for
 * importing a WLAN setting.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfRouterWLAN;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfRouterWLAN.xaml
    /// </summary>
    public partial class VPageCnfRouterWLAN : Page
    {
        public VPageCnfRouterWLAN(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // DataContext
            VMPageCnfRouterWLAN vm = vmBase as VMPageCnfRouterWLAN;

            this.InitializeComponent();
            // Bindings under rootElement inherit this DataContext.
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Command Bindings
            this.CommandBindings.Add(vm.BindingCMDGenerateSsid);
            this.CommandBindings.Add(vm.BindingCMDGenerateKey);
            this.CommandBindings.Add(vm.BindingCMDCnfWLANImport);
        }
    }
}
