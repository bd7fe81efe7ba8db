/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager and registers the view model's command for a new connection.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageINetAvailability;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageINetAvailability.xaml
    /// </summary>
    public partial class VPageINetAvailability : Page
    {
        public VPageINetAvailability(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // Daten binden
            VMPageINetAvailability vm = vmBase as VMPageINetAvailability;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Needs vm to be non-null, so vmBase must be a VMPageINetAvailability.
            this.CommandBindings.Add(vm.BindingCMDConnectedNewConn);
        }
    }
}
