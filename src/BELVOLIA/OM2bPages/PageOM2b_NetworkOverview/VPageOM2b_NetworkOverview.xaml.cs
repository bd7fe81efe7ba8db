/*
 * Code-behind that binds the network overview view model, hands it the central card frame and
 * forwards Loaded to it; if the passed view model has another type, nothing is wired.
 */
using System.Windows;

namespace BELVOLIA.OM2bPages.PageOM2b_NetworkOverview
{
    public partial class VPageOM2b_NetworkOverview : System.Windows.Controls.Page
    {
        private VMPageOM2b_NetworkOverview _vm;

        public VPageOM2b_NetworkOverview(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            _vm = vmBase as VMPageOM2b_NetworkOverview;

            InitializeComponent();

            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;
                _vm.frameCardCenter = this.FrameCardCenter;
                this.Loaded += VPageOM2b_NetworkOverview_Loaded;
            }
        }

        private void VPageOM2b_NetworkOverview_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.PageLoaded(sender, e);
        }
    }
}
