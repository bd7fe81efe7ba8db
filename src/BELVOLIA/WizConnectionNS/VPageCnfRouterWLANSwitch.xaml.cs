/*
 * Code-behind that binds the page to its view model, routes the commands for editing and for
 * switching the router WLAN through the page's CommandBindings, and focuses a default control when
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfRouterWLANSwitch;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfRouterWLANSwitch.xaml
    /// </summary>
    public partial class VPageCnfRouterWLANSwitch : Page
    {
        public VPageCnfRouterWLANSwitch(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // Daten binden
            VMPageCnfRouterWLANSwitch vm = vmBase as VMPageCnfRouterWLANSwitch;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            // vm Command an Command-Event binden
            this.CommandBindings.Add(vm.BindingCMDEditRouterWLAN);
            this.CommandBindings.Add(vm.BindingCMDSwitchRouterWLAN);

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Loaded fires each time the page joins a visual tree, so the focus step repeats on
            // every such return, not only on the first visit.
            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // at first page visit
            Keyboard.Focus(defaultFocusElement);
        }
    }
}
