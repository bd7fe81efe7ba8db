/*
 * Code-behind for the services overview page. It binds the root element to its view model and
 * registers the seven command bindings that the view model exposes. Then it merges the resource
 * dictionary for the current language.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview;
using ObmeRia.MView.BaseClasses;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfSELROLIAServicesOverview.xaml
  /// </summary>
  public partial class VPageCnfSELROLIAServicesOverview : Page
  {
    #region Ctor

    public VPageCnfSELROLIAServicesOverview(VMPageBase vmBase)
    {
      WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview.VMPageCnfSELROLIAServicesOverview vm =
              vmBase as WizConnectionNS.Pages.PageCnfSELROLIAServicesOverview.VMPageCnfSELROLIAServicesOverview;
      this.InitializeComponent();
      this.rootElement.DataContext = vm;

      // Bindings placed on the page let commands raised by controls inside it reach the view
      // model's handlers. A vmBase of another type leaves vm null, and the first Add throws.
      this.CommandBindings.Add(vm.BindingCMDNewMediencenterLogin);
      this.CommandBindings.Add(vm.BindingCMDDeleteMedienCenterLogin);
      this.CommandBindings.Add(vm.BindingCMDNewMeineDiensteLogin);
      this.CommandBindings.Add(vm.BindingCMDDeleteMeineDiensteLogin);
      this.CommandBindings.Add(vm.BindingCMDWhatIsMedienCenter);
      this.CommandBindings.Add(vm.BindingCMDWhatIsMeineDienste);
      this.CommandBindings.Add(vm.BindingCMDHyperLinkClicked);

      // Adds a ResourceDictionary according to current language selection.
      Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(
                this.Resources.MergedDictionaries);
    }

    #endregion
    
  }
}
