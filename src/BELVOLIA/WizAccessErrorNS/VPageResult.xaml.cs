/*
 * Builds a WPF page bound to a result view model and registers the model's five LAN and WLAN
 * command bindings, so routed commands raised within the page are handled by the model.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using WizAccessErrorNS.PageResult;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS
{
    public partial class VPageResult : Page
    {
        public VPageResult(VMPageBase vmBase)
        {
            // vmBase must be a VMPageResult, as every binding below reads vm without a check.
            VMPageResult vm = vmBase as VMPageResult;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            this.CommandBindings.Add(vm.BindingCMDCreateNewWLANConnection);
            this.CommandBindings.Add(vm.BindingCMDSolveLANProblem);
            this.CommandBindings.Add(vm.BindingCMDSolveWLANProblem);
            this.CommandBindings.Add(vm.BindingCMDLANInternetStart);
            this.CommandBindings.Add(vm.BindingCMDWLANInternetStart);

            WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
}
