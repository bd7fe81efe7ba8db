/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager and registers two view-model commands, one for a new connection and
 * one for a new e-mail address.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageINetAvailable;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageINetAvailable.xaml
    /// </summary>
    public partial class VPageINetAvailable : Page
    {
        public VPageINetAvailable(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // Daten binden
            VMPageINetAvailable vm = vmBase as VMPageINetAvailable;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            this.CommandBindings.Add(vm.BindingCMDConnectedNewConn);
            this.CommandBindings.Add(vm.BindingCMDConnectedNewEMailAddr);
        }
    }
}
