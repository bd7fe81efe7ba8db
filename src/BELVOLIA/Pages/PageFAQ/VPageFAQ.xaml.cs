/*
 * Code-behind that sets the FAQ view model as the root element's data context and adds its two
 * command bindings to the page, so commands raised inside the page reach its handlers.
 */
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using System.Windows.Media.Effects;

namespace BELVOLIA.Pages.PageFAQ
{
    public partial class VPageFAQ : Page
    {
        public VPageFAQ(VMPageBase vmBase)
        {
            VMPageFAQ vm = vmBase as VMPageFAQ;

            InitializeComponent();

            // If vmBase is not a VMPageFAQ, the page shows with no data context and no command
            // bindings.
            if (vm != null)
            {
                rootElement.DataContext = vm;

                // Bei Configoberfläche werden die CommandBindings am Page registriert.
                CommandBindings.Add( vm.BindingCMDOpenFAQLink );
                CommandBindings.Add( vm.BindingCMDOpenHelpPortal );
            }
        }
    }
}
