/*
 * Code-behind for the hotspot search page. It sets VMPageHotspotSearchConn as the root element's
 * data context and adds the view model's nine command bindings to the page. After loading, it puts
 * keyboard focus on defaultFocusElement. It cancels the results list's context menu when no menu
 * entry would be visible, and it forwards left-button double-clicks on a hotspot item to the view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using MCommon;
using ObmeRia;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.View;

namespace BELVOLIA.Pages.PageHotspotSearchConn
{
    public partial class VPageHotspotSearchConn : Page
    {
        private VMPageHotspotSearchConn _vm;

        public VPageHotspotSearchConn(VMPageBase vmBase)
        {
            // The as-cast yields null for any other view model type, and the block below then sets
            // neither the data context nor the bindings.
            _vm = vmBase as VMPageHotspotSearchConn;

            InitializeComponent();

            if (_vm != null)
            {
                // Wichtig: wegen Nutzobjekt im VMPageBase und Template.DataType="vmpage:VMPageBase" im Xaml
                rootElement.DataContext = _vm;
                // Bei Configoberfläche werden die CommandBindings am Page
                // alternativ im VML registriert.
                CommandBindings.Add(_vm.BindingCMDSolveWlanProblem);
                CommandBindings.Add(_vm.BindingCMDConnectHotSpot);
                CommandBindings.Add(_vm.BindingCMDEditHotSpot);
                CommandBindings.Add(_vm.BindingCMDNoHotSpotCustomer);
                CommandBindings.Add(_vm.BindingCMDHotSpotOptions);
                CommandBindings.Add(_vm.BindingCMDSearchHotSpot);
                CommandBindings.Add(_vm.BindingCMDStartLocalHotspotSearch);
                CommandBindings.Add(_vm.BindingCMDDisconnectHotSpot);
                CommandBindings.Add(_vm.BindingCMDTextChangedDelayed);
            }

            // Subscribed whether or not a view model was found.
            Loaded += Page_Loaded;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Done in Loaded because an element has to be in the visual tree before it can take
            // keyboard focus.
            Keyboard.Focus(defaultFocusElement);
        }

        private void ListViewHotSpotSearchResults_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (!CustomCommandTargetHelper.IsMinimumOneItemForContextMenuVisible(_vm.CustomCommandTargetsHotSpotSearchResults))
            {
                // Marking the event handled stops the empty context menu from opening.
                e.Handled = true;
            }
        }

        private void ListViewItemHotSpot_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks with the right or middle button are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_vm != null)
                {
                    _vm.SelectedHotSpotDoubleClicked();
                }
            }
        }
    }
}
