using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;

namespace BELVOLIA.Pages.PageConnTest
{
	//#####################################################################################################
	/// <summary>
	/// Code behind for VPageConnTest.xaml
	/// </summary>
	public partial class VPageConnTest : Page
	{
		//=================================================================================================
		public VPageConnTest( VMPageBase vmBase )
		{
			// The cast yields null for any other view model type; the page then loads with no data
			// context and no command bindings.
			VMPageConnTest vmPageConnTest = vmBase as VMPageConnTest;

			InitializeComponent();

			if ( vmPageConnTest != null )
			{
				// The DataContext needs to be set so the ICommands in the ViewModel towards the view get resolved.
				// Unfortunately in this project with MVView style layout, the DataContext is not inherited to the root View Element (LayoutPage in this case)
				// The following line makes the ViewModel available to the root LayoutPage of this page.
				this.rootElement.DataContext = vmPageConnTest;

				// Bindings sit on the page itself, so the diagnostic commands route from any
				// element inside it; each one needs a matching command in the layout or it never
				// fires.
				this.CommandBindings.Add( vmPageConnTest.BindingCMDExportInformation );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDPrintInformation );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDRefreshInformation );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDEnableAdapter );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDEnableDHCP );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDStartAAKRouter );
				this.CommandBindings.Add( vmPageConnTest.BindingCMDStartRouterWebUI );
			}
		}
		//-------------------------------------------------------------------------------------------------
	}
	//#####################################################################################################

}
