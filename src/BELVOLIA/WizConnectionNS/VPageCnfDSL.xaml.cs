/*
 * Code-behind that binds the page to the view model it receives, hands its merged dictionaries to
 * the shared language resource manager, registers two view-model commands and focuses a default
 * control once loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfDSL;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    public partial class VPageCnfDSL : Page
    {
        public VPageCnfDSL(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCnfDSL vm = vmBase as VMPageCnfDSL;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Command-Binding
            if (vm != null)
            {
                // Skipped when vmBase is not a VMPageCnfDSL: the page still builds, but with a
                // null DataContext and no command bindings.
                this.CommandBindings.Add(vm.BindingCMDChangeUsernameInput);
                this.CommandBindings.Add(vm.BindingCMDDeviceProperties);
            }

            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(defaultFocusElement);
        }
    }
}
