/*
 * Code-behind for the main page. It binds the root element to the main view model and hands it the
 * three card frames, the card grid and the dynamic background. The Loaded handler focuses the left
 * frame, looks up the frames and template parts again, collapses the middle frame wrapper and then
 * calls switchFrames.
 */
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.DatabindingHelper;
using System.Windows.Controls.Primitives;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using ObmeRia.View.Controls;
using System.Windows.Threading;

namespace BELVOLIA.Pages.PageOM2b_main
{
    /// <summary>
    /// Interaction logic for VPageOM2b_main.xaml
    /// </summary>
    public partial class VPageOM2b_main : Page
    {
        VMPageOM2b_main _vm;
        public VPageOM2b_main(VMPageBase vmBase)
        {

            _vm = vmBase as VMPageOM2b_main;
            InitializeComponent();

            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;
            }

            _vm.frameCardLeft = this.FrameLeft;
            _vm.frameCardMiddel = this.FrameMiddle;
            _vm.frameCardRight = this.FrameRight;

            // The template may not be applied yet during construction, so this lookup can return
            // null; the Loaded handler repeats it.
            _vm.cardGrid = (Grid)this.rootElement.Template.FindName("cardGrid", this.rootElement);
            _vm.PageBackground = this.dynBack;
        }


        private void VPageOM2b_main_Loaded(object sender, RoutedEventArgs e)
        {
            // focus on the first element
            bool hasFocus = _vm.frameCardLeft.Focus();

            _vm.cardGrid = (Grid)this.rootElement.Template.FindName("grid", this.rootElement);
            _vm.cardGrid = (Grid)this.rootElement.Template.FindName("cardGrid", this.rootElement);
            _vm.frameCardLeft = this.FrameLeft;
            _vm.frameCardMiddel = this.FrameMiddle;
            _vm.frameCardRight = this.FrameRight;
            // Null when the template has no element named frameWrapper, hence the check below.
            _vm.frameCardMiddelWrapper = (Border)this.rootElement.Template.FindName("frameWrapper", this.rootElement);

            if(_vm.frameCardMiddelWrapper != null)
            {
                _vm.frameCardMiddelWrapper.Visibility = Visibility.Collapsed;
            }

            // Runs last so the logic layer sees the references refreshed above.
            _vm.switchFrames();
        }
    }
}
