/*
 * Builds the adapter details page and, when given a VMPageCnfConnHomeLAN, makes it the data
 * context and adds its two command bindings.
 */
using System.Windows;
using  System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using ObmeRia.MView.BaseClasses;


namespace BELVOLIA.Pages.PageCnfConnHomeLAN
{
    /// <summary>
    /// Interaction logic for VPageCnfConnHomeLAN.xaml
    /// </summary>
    public partial class VPageCnfConnHomeLAN : Page
    {
        #region Construct

        public VPageCnfConnHomeLAN(VMPageBase vmBase)
        {
            VMPageCnfConnHomeLAN vm = vmBase as VMPageCnfConnHomeLAN;
            InitializeComponent();

            // Any other view model type leaves the built page unbound and without commands.
            if (vm == null) return;

            this.rootElement.DataContext = vm;


            this.CommandBindings.Add(vm.BindingCMDRouterSettings);
            this.CommandBindings.Add(vm.BindingCMDOpenConnectionSettings);
        }

        #endregion
    }
}
