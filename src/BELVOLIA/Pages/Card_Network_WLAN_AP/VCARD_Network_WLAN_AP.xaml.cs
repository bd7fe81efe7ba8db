/*
 * Code-behind for the WLAN card page. When the passed model is the card view model, it binds the
 * root element to it, adds the model's two command bindings to the page and gives it the refresh
 * button. It gives the button again on Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using System.Windows.Threading;
using System.Timers;

namespace BELVOLIA.Pages.Card_Network_WLAN_AP
{
    /// <summary>
    /// Interaction logic for VCARD_Network_WLAN_AP.xaml
    /// </summary>
    public partial class VCard_Network_WLAN_AP : Page
    {
        private VMCard_Network_WLAN_AP _vm;

        public VCard_Network_WLAN_AP(VMPageBase vmBase)
        {
            _vm = vmBase as VMCard_Network_WLAN_AP;
            InitializeComponent();

            // When vmBase is some other model type, the page stays unbound, registers no commands
            // and never hooks Loaded.
            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;

                // Register Commands on BindingLayer
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Wizzard_WLAN_Password);
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Refresh_List);

                this.Loaded += VCard_Network_WLAN_AP_Loaded;
               

                _vm.refreshBtn = this.refreshBtn;
            }
        }

        private void VCard_Network_WLAN_AP_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.refreshBtn = this.refreshBtn;
        }
    }
}
