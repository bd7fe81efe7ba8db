/*
 * Builds the connection overview page and, when given a VMPageConnOverview, sets it as the data
 * context of rootElement and adds its command bindings to the page, so the page's routed commands
 * reach that view model.
 */
using System.Windows;
using  System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.Pages.PageConnOverview
{
    /// <summary>
    /// Interaction logic for VPageConnOverview.xaml
    /// </summary>
    public partial class VPageConnOverview : Page
    {
        #region Variables

        /// <summary>
        /// Kept even when the cast fails, so it may be null.
        /// </summary>
        private VMPageConnOverview _vm;


        #endregion

        #region Construct

        public VPageConnOverview(VMPageBase vmBase)
        {
            VMPageConnOverview vm = vmBase as VMPageConnOverview;
            this._vm = vm;

            InitializeComponent();

            // InitializeComponent has already run, so a wrong view model type still yields a built
            // but unbound page.
            if (vm == null)
                return;

            this.rootElement.DataContext = vm;
            

            this.CommandBindings.Add(vm.BindingCMDStartBrowser);
            this.CommandBindings.Add(vm.BindingCMDDisconnectRAS);
            this.CommandBindings.Add(vm.BindingCMDDisconnectWLAN);

            this.CommandBindings.Add(vm.BindingCMDInternetClicked);
            this.CommandBindings.Add(vm.BindingCMDLocalhostClicked);
            this.CommandBindings.Add(vm.BindingCMDNetworkDeviceClicked);
            this.CommandBindings.Add(vm.BindingCMDConnectionTypeDisconnectClicked);
            this.CommandBindings.Add(vm.BindingCMDSearchComboBoxStart);

            this.CommandBindings.Add(vm.BindingCMDInternetConnectionRedXClicked);
            this.CommandBindings.Add(vm.BindingCMDStartErrorAssi);

            this.CommandBindings.Add(vm.BindingCMDOpenVolumeLink);
        }

        #endregion
    }
}
