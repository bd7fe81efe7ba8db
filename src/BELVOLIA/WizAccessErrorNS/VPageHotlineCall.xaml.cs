/*
 * Builds a WPF page bound to a hotline-call view model and registers three of its command
 * bindings, so routed commands raised in the page reach the model. The language resource manager
 * gets the merged dictionaries last.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using WizAccessErrorNS.PageHotlineCall;
using WizAccessErrorNS.Shared.MView;

namespace WizAccessErrorNS
{
    public partial class VPageHotlineCall : Page
    {
        public VPageHotlineCall(VMPageBase vmBase)
        {
            // vmBase must be a VMPageHotlineCall, because vm is used without a null check.
            VMPageHotlineCall vm = vmBase as VMPageHotlineCall;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            this.CommandBindings.Add(vm.BindingCMDRestartWizAcc);
            this.CommandBindings.Add(vm.BindingCMDActivateEasySupport);
            this.CommandBindings.Add(vm.BindingCMDOpenHelpEasySupport);
            WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);            
        }        
    }
}
