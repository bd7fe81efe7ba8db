/*
 * Code-behind for a network overview page: the constructor accepts a base view model, and only an
 * overview view model becomes the data context and supplies command bindings. A left double-click
 * on a list item asks the view model to open its selected device, and the list's context menu is
 * suppressed when none of its command targets would show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

using ObmeRia.View;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using VPB = ObmeRia.MView.BaseClasses.VMPageBase;


namespace BELVOLIA.Pages.PageNetworkOverview
{
    public partial class VPageNetworkOverview : Page
    {
        // PRIVATE MEMBERS
        private VMPageNetworkOverview _vm;

        public VPageNetworkOverview(VPB vmBase)
        {
            // The as-cast yields null for any other view model type, which leaves the page without
            // a data context or command bindings.
            VMPageNetworkOverview vm = vmBase as VMPageNetworkOverview;
            _vm = vm;
            InitializeComponent();
            if (vm != null)
            {
                rootElement.DataContext = vm;
                CommandBindings.Add(vm.BindingCMDChangeViewList);
                CommandBindings.Add(vm.BindingCMDClickedOnInternetSymbolTopo);
                CommandBindings.Add(vm.BindingCMDClickedNetworkDeviceTopo);
                CommandBindings.Add(vm.BindingCMDClickedNetworkDeviceRouterTopo);
                CommandBindings.Add(vm.BindingCMDClickedOnMediacenterTopo);
                CommandBindings.Add(vm.BindingCMDBtnRefreshList);
            }
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Right and middle double-clicks are ignored.
            if (e.ChangedButton != MouseButton.Left) return;

            if (_vm != null)
            {
                _vm.OpenClickedElement(_vm.SelectedNetworkDevice);
            }
        }


        /// <summary>
        /// context menu can show only if at least one of its items is visible
        /// </summary>
        private void ListViewList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Setting Handled in ContextMenuOpening stops the menu from opening.
            if (!CustomCommandTargetHelper.IsMinimumOneItemForContextMenuVisible(_vm.CustomCommandTargetsList))
                e.Handled = true;
        }

    }
}
