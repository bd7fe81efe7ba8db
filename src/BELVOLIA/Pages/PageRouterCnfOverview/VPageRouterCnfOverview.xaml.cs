/*
 * Code-behind for the router configuration overview page. It builds the page, sets the passed view
 * model as data context and registers the view model's three command bindings so routed commands
 * raised in the page reach it.
 */
using System.Windows.Controls;

namespace BELVOLIA.Pages.PageRouterCnfOverview
{
    /// <summary>
    /// Interaction logic for VPageRouterCnfOverview.xaml
    /// </summary>
    public partial class VPageRouterCnfOverview : Page
    {
        /// <summary>
        /// InitializeComponent runs before the type check. With a view model of another type, the
        /// page is built without data context or bindings.
        /// </summary>
        public VPageRouterCnfOverview(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageRouterCnfOverview vm = vmBase as VMPageRouterCnfOverview;


            this.InitializeComponent();
            if (vm == null) { return; }

            rootElement.DataContext = vm;

            // Each binding added to the page's CommandBindings lets that command be handled by the
            // view model while it is raised from inside this page.
            this.CommandBindings.Add(vm.BindingCMDOpnSelectedRouter);
            this.CommandBindings.Add(vm.BindingCMDConfSelectedRouter);
            this.CommandBindings.Add(vm.BtnBindingCMD_Connect_Disconnect);
        }
    }
}
