/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager, registers two view-model commands and focuses a default control once
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfDialUp;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    public partial class VPageCnfDialUp : Page
    {
        public VPageCnfDialUp(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCnfDialUp vm = vmBase as VMPageCnfDialUp;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Command-Binding
            if (vm != null)
            {
                // Reached only when vmBase really is a VMPageCnfDialUp; otherwise the page shows
                // with no DataContext and no commands.
                this.CommandBindings.Add(vm.BindingCMDChangeUsernameInput);
                this.CommandBindings.Add(vm.BindingCMDDeviceProperties);
            }

            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, once the visual tree exists, so defaultFocusElement can take
            // keyboard focus, which it could not do from the constructor.
            Keyboard.Focus(defaultFocusElement);
        }
    }
}
