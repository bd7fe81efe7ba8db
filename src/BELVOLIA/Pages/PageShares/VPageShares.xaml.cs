/*
 * Code-behind for the shares page: it binds the page to a VMPageShares view model, registers that
 * model's command bindings, and forwards left double-clicks and context-menu checks for the own-PC
 * and network share lists to it. If the passed model is not a VMPageShares, the page gets no
 * DataContext or bindings and every handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObmeRia.View;
using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.View.Controls;

namespace BELVOLIA.Pages.PageShares
{
    /// <summary>
    /// Interaction logic for VPageShares.xaml
    /// </summary>
    public partial class VPageShares : Page
    {
        /// <summary>
        /// Null when the constructor received another VMPageBase type; each handler checks for
        /// this.
        /// </summary>
        VMPageShares _vm;

        public VPageShares (VMPageBase vmBase)
        {
            VMPageShares vmShares = vmBase as VMPageShares;
            _vm = vmShares;

            // Must run before rootElement is used, because that named element is created when the
            // XAML loads.
            InitializeComponent();

            if (vmShares != null)
            {
                this.rootElement.DataContext = vmShares;
                // Adding the model's command bindings to the page lets commands raised by controls
                // inside it find their handlers as they route up the tree.
                CommandBindings.Add(vmShares.BindingCMDChangeViewOwnShares);
                CommandBindings.Add(vmShares.BindingCMDChangeViewNetworkShares);
                CommandBindings.Add(vmShares.BindingCMDActivateDeactivateOwnSharing);
                CommandBindings.Add(vmShares.BindingCMDRefreshNetworkShares);
                CommandBindings.Add(vmShares.BindingCMDHintXPDefaultShareEnable);
                CommandBindings.Add(vmShares.BindingCMDRefreshOwnShares);
                
            }
        }

        private void ListViewItemOwnPCShare_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button double-click acts; neither the sender nor the event is passed to
            // the view model.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_vm != null)
                {
                   
                    _vm.SelectedOwnPcShareDoubleClicked();

                }
            }
        }

        private void ListViewItemNetworkShare_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_vm != null)
                {
                   
                    _vm.SelectedNetworkShareDoubleClicked();

                }
            }
        }

        private void ListViewOwnPcShares_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled suppresses the menu when none of its items would be
            // visible, or when there is no view model to supply them.
            if (_vm == null || !CustomCommandTargetHelper.IsMinimumOneItemForContextMenuVisible(_vm.CustomCommandTargetsOwnPCShares))
            {
                e.Handled = true;
            }
        }

        private void ListViewNetworkShares_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Same rule as for the own-PC list, using the network share command targets.
            if (_vm == null || !CustomCommandTargetHelper.IsMinimumOneItemForContextMenuVisible(_vm.CustomCommandTargetsNetworkShares))
            {
                e.Handled = true;
            }
        }
    }
}
