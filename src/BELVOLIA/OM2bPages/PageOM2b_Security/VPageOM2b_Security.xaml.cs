/*
 * Code-behind for the security page. After InitializeComponent it binds the view model and
 * registers the refresh and Windows-update-settings bindings on the page, so routed commands from
 * its controls reach the view model. It also hands over the refresh button for the animation and
 * forwards Loaded, which starts a refresh. None of this happens if the passed view model has
 * another type.
 */
using Fendavel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.Model;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.View.Controls;
using Microsoft.Win32;
using ObmeRia.View.AttachedProperties;
using ObmeRia.View.Helper;

namespace BELVOLIA.OM2bPages.PageOM2b_Security
{
    public partial class VPageOM2b_Security : System.Windows.Controls.Page
    {
        private VMPageOM2b_Security _vm;

        public VPageOM2b_Security(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            _vm = vmBase as VMPageOM2b_Security;

            InitializeComponent();

            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;
                this.CommandBindings.Add(_vm.BindingCMDRefreshInformation);
                this.CommandBindings.Add(_vm.BindingCMDChangeWindowsUpdatesSettings);
                this.Loaded += VPageOM2b_Security_Loaded;

                // Assigned in the constructor, so refreshBtn is already set when the
                // Loaded-triggered refresh runs.
                _vm.refreshBtn = this.refreshBtn;
            }
        }

        private void VPageOM2b_Security_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.PageLoaded(sender, e);
        }

    }
}
