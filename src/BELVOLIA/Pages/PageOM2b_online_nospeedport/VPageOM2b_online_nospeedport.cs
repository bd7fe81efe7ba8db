/*
 * Builds the page from XAML and ties it to its page view model: the constructor sets the data
 * context, registers the view model's command bindings on the page and hands named controls to it.
 * On Loaded it focuses the left card, refreshes the frame references and lets the view model start
 * its page logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

namespace BELVOLIA.Pages.PageOM2b_online_nospeedport
{
    /// <summary>
    /// Interaktionslogik für VPageOM2b_online_nospeedport.xaml
    /// </summary>
    public partial class VPageOM2b_online_nospeedport : Page
    {
        /// <summary>
        /// Datenkontext des UI
        /// </summary>
        VMPageOM2b_online_nospeedport _vm;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vmBase"></param>
        public VPageOM2b_online_nospeedport(VMPageBase vmBase)
        {
            // The cast gives null for any other view model type; the page is then shown without
            // data context, commands or Loaded handler.
            _vm = vmBase as VMPageOM2b_online_nospeedport;
            // The named elements used below exist only after InitializeComponent.
            InitializeComponent();
            if (_vm != null)
            {
                rootElement.DataContext = _vm;
                // Registering the bindings on the page lets routed commands from its buttons reach
                // the view model handlers.
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_WlanConnect);
                this.CommandBindings.Add(_vm.BtnBindingCMDBt_HotSpotLogout);
                _vm.frameCardLeft = FrameLeft;
                _vm.frameCardMiddel = FrameMiddle;
                _vm.frameCardRight = FrameRight;
                this.Loaded += VPageOM2b_online_nospeedport_Loaded;
                _vm.Panel_TESTApolloForce = Panel_TESTApolloForce;
                _vm.Panel_TESTINETOFFL_Check = Panel_TESTINETOFFL_Check;
                _vm.Btn_TESTApolloForce = Btn_TESTApolloForce;
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_TESTApolloForce);
            }
        }

        private void VPageOM2b_online_nospeedport_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.frameCardLeft.Focus();
            _vm.frameCardLeft = FrameLeft;
            _vm.frameCardMiddel = FrameMiddle;
            _vm.frameCardRight = FrameRight;
            // Runs last, so the view model sees the current frames when it forwards to
            // vml.Pageloaded.
            _vm.PageLoaded(sender,e);
        }
    }
}
