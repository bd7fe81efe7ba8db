/*
 * Code-behind for the internet links page. It builds the page, binds it to the passed view model
 * and registers the open-link command binding.
 */
using System.Windows.Controls;

namespace BELVOLIA.Pages.PageInetLinks
{
    /// <summary>
    /// Interaction logic for VPageInetLinks.xaml
    /// </summary>
    public partial class VPageInetLinks : Page
    {
        /// <summary>
        /// InitializeComponent runs before the type check. If the argument is not a
        /// VMPageInetLinks, the page is still built but gets no data context or command binding.
        /// </summary>
        public VPageInetLinks(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageInetLinks vm = vmBase as VMPageInetLinks;


            this.InitializeComponent();
            if (vm == null) { return; }

            rootElement.DataContext = vm;
            // Registering the binding on the page lets CMDOpenLink raised inside it reach the view
            // model's handler.
            CommandBindings.Add(vm.BindingCMDOpenLink);
        }
    }
}
