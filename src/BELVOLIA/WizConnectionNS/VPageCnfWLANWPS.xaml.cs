/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager and registers the WPS activation command.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfWLANWPS;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfWLANWPS.xaml
    /// </summary>
    public partial class VPageCnfWLANWPS : Page
    {
        public VPageCnfWLANWPS(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCnfWLANWPS vm = vmBase as VMPageCnfWLANWPS;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Routed executions of this command from controls inside the page reach the view model
            // through this binding.
            this.CommandBindings.Add(vm.BindingCMDActivateWPS);
        }

        private void NotificationMessageWithIcon_clickedHyperlinkInsideFlowDocument(string tag)
        {
        }
    }
}
