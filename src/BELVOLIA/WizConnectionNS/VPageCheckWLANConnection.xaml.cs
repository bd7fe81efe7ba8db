/*
 * Code-behind that binds the page to its view model, hands its merged resource dictionaries to the
 * shared language resource manager and registers the WLAN analysis command.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCheckWLANConnection;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaction logic for VPageCheckWLANConnection.xaml
    /// </summary>
    public partial class VPageCheckWLANConnection : Page
    {
        public VPageCheckWLANConnection(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCheckWLANConnection vm = vmBase as VMPageCheckWLANConnection;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // vm is null here if vmBase was another type, and this call then throws.
            this.CommandBindings.Add(vm.BindingCMDWlanAnalyse);
        }
    }
}
