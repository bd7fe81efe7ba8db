/*
 * Builds a WPF page bound to a fault-page view model, hands its merged dictionaries to the shared
 * language resource manager, and registers the model's restart and hotline commands.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using WizAccessErrorNS.PageFault;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS
{
    public partial class VPageFault : Page
    {
        public VPageFault(VMPageBase vmBase)
        {
            // vmBase must be a VMPageFault, since vm is used below without a check.
            VMPageFault vm = vmBase as VMPageFault;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;           
            WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            this.CommandBindings.Add(vm.BindingCMDRestartWizAcc);
            this.CommandBindings.Add(vm.BindingCMDHotlineSupport);
        }
    }
}
