/*
 * Builds the password page view and connects it to its view model: command bindings for close,
 * back and save, the DataContext, and direct references to the password and SSID controls. The
 * page's merged resource dictionaries are then handed to the shared language manager.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;

namespace WizOM2b_ConnectionNS
{
    public partial class VPageWLAN_Password : Page
    {

        public VPageWLAN_Password(VMPageBase vmBase)
        {
            // If vmBase is not the password view model, vm is null and the page is built without
            // commands or DataContext; only the resource step still runs.
            WizOM2b_ConnectionNS.PageWLAN_Password.VMPageWLAN_Password vm = vmBase as WizOM2b_ConnectionNS.PageWLAN_Password.VMPageWLAN_Password;
        
            
            // Must come before the block below, since rootElement and the two input controls exist
            // only after the XAML has been loaded.
            InitializeComponent();

            if (vm != null)
            {
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Wizzard_Close);                               
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Wizzard_Back);
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Wizzard_Save);
            
                rootElement.DataContext = vm;
            
                this.Loaded += VPageWLAN_Password_Loaded;
                
                //// Uebergabe der Ref auf UI an ViewModel
                vm.UIElementPasswordbox = RouterPasswordbox;
                vm.UIElementSSIDbox = SSID_BOX;
            }
            
            WizOM2b_ConnectionNS.Shared.MView.WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }



        private void VPageWLAN_Password_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
