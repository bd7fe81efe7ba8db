/*
 * Builds the page view and, only when it is given a VMPageOM2b_meinSpeedport, makes that view
 * model its DataContext. It hands the card frame and the main border to the view model and
 * registers the navigation command binding. On Loaded it runs the view model's load logic and then
 * connects the top navigation control.
 */
#region # using *.*
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;

using BELVOLIA.Shared.MView;
using BELVOLIA.Pages.PageOM2b_meinSpeedport;

#endregion


namespace BELVOLIA.Pages.PageOM2b_meinSpeedport
{
	public partial class VPageOM2b_meinSpeedport : Page
	{
		VMPageOM2b_meinSpeedport _vm;

		public VPageOM2b_meinSpeedport(VMPageBase vmBase)
		{
			_vm = vmBase as VMPageOM2b_meinSpeedport;

			InitializeComponent();

			if (_vm != null)
			{
					rootElement.DataContext = _vm;
					_vm.frameCardCenter = this.FrameCardCenter;
					int cmBdnCnt = CommandBindings.Add(_vm.BindingCMDNavigTakeAction);

					this.Loaded += new RoutedEventHandler(VPageOM2b_meinSpeedport_Loaded);
					_vm.MainPage = this.MainPage;
			}
		}

		void VPageOM2b_meinSpeedport_Loaded(object sender, RoutedEventArgs e)
		{
			// PageLoaded runs before TopNavigation is assigned, so index changes made during
			// loading are not pushed to the control. The last line copies the resulting index to
			// the control.
			_vm.PageLoaded(sender, e);

			_vm.TopNavigation = this.TopNavigation;
			_vm.TopNavigation.Command = VMPageOM2b_meinSpeedport.CMDNavigTakeAction;
			_vm.TopNavigation.SelectionIndex = _vm.selectionIndex.Value;
		}
	}//eof public partial class VPageOM2b_meinSpeedport : Page
}
