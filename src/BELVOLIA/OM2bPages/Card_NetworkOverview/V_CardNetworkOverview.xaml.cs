/*
 * WPF page code-behind that hands its behaviour to a view model passed in as a base type. When the
 * cast succeeds, the constructor sets the data context, registers the view model's command
 * bindings, hooks Loaded and gives the view model the refresh button; page events are then
 * forwarded to it. A small serializable class keeps whether the list view is shown.
 */
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObmeRia.View.Controls;
using BELVOLIA.Shared.Model;

namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    /// <summary>
    /// Interaction logic for V_CardNetworkOverview.xaml
    /// </summary>
    public partial class VCardNetworkOverview : Page
    {
        VMCardNetworkOverview _vm;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="VCardNetworkOverview"/> class.
        /// </summary>
        /// <param name="vmBase">The vm base.</param>
        public VCardNetworkOverview(VMPageBase vmBase)
        {
            // A view model of another type leaves _vm null, so the page shows with no data context
            // or commands.
            _vm = vmBase as VMCardNetworkOverview;
            // Runs before rootElement and refreshBtn are used, since it creates them.
            InitializeComponent();
            if (_vm != null)
            {
                rootElement.DataContext = _vm;

                this.CommandBindings.Add(_vm.BindingCMDChangeViewList);
                this.CommandBindings.Add(_vm.BindingCMDClickedOnInternetSymbolTopo);
                this.CommandBindings.Add(_vm.BindingCMDClickedNetworkDeviceTopo);
                this.CommandBindings.Add(_vm.BindingCMDClickedNetworkDeviceRouterTopo);
                this.CommandBindings.Add(_vm.BindingCMDClickedDescription);
                this.CommandBindings.Add(_vm.BindingCMDClickedOnMediacenterTopo);
                this.CommandBindings.Add(_vm.BindingCMDBtnRefreshList);

                this.Loaded += VCardNetworkOverview_Loaded;

                _vm.refreshBtn = refreshBtn;
            }
        }

        #endregion

        #region events

        /// <summary>
        /// When the window is Loaded
        /// </summary>
        private void VCardNetworkOverview_Loaded(object sender, RoutedEventArgs e)
        {
            // No null check is needed here because this handler is attached only when _vm is not
            // null.
            _vm.VCardNetworkOverview_Loaded(sender, e);
        }

        /// <summary>
        /// check whether double click happened on device
        /// </summary>
        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only left-button double clicks open the selected device.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_vm != null)
                {
                    _vm.OpenClickedElement(_vm.SelectedNetworkDevice);
                }
            }
        }
        #endregion
    }

    [System.Serializable()]
    class VisualStateNetworkOverview : IVisualStateNetworkOverview
    {
        public VisualStateNetworkOverview() : base()
        {
            // New instances start in list view.
            IsListViewActive = true;
        }

        public bool IsListViewActive
        {
            get;
            set;
        }

    }
}
