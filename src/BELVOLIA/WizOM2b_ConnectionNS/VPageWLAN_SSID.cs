/*
 * Builds the network-selection page view. It sets the SSID view model as DataContext, registers
 * the close, password-page and refresh-list commands, and hands the refresh button to the view
 * model. Afterwards the page's merged dictionaries are passed to the shared language manager,
 * which happens even when no matching view model was supplied.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;

namespace WizOM2b_ConnectionNS
{
    public partial class VPageWLAN_SSID : Page
    {



        public VPageWLAN_SSID(VMPageBase vmBase)
        {
            WizOM2b_ConnectionNS.PageWLAN_SSID.VMPageWLAN_SSID vm = vmBase as WizOM2b_ConnectionNS.PageWLAN_SSID.VMPageWLAN_SSID;
            
            // Has to run before rootElement and refreshBtn are used, as those fields are set up by
            // it.
            InitializeComponent();
            
            if (vm != null)
            {
                rootElement.DataContext = vm;
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Wizzard_Close);
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Wizzard_WLAN_Password);
                this.CommandBindings.Add(vm.BtnBindingCMDBtn_Refresh_List);
                                
                
                // Uebergabe der Ref auf den Refresh-Button an VM
                vm.refreshBtn = refreshBtn;
            }

            WizOM2b_ConnectionNS.Shared.MView.WizOM2b_ConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }

        private void ListBox_SSID_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ListBox_NetworkDevices_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

        }
    }
}
