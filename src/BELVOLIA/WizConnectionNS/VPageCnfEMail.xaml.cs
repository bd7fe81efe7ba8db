/*
 * Code-behind that binds the e-mail page's root element to its VMPageCnfEMail, merges the language
 * resources and adds the view model's command binding to the page.
 */
using ObmeRia.MView.BaseClasses;
using System.Windows.Controls;
using System.Windows;
using WizConnectionNS.Pages.PageCnfEMail;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfEMail.xaml
  /// </summary>
  public partial class VPageCnfEMail : Page
  {
    #region Ctor

    public VPageCnfEMail(VMPageBase vmBase)
    {
      VMPageCnfEMail vm = vmBase as VMPageCnfEMail;
      InitializeComponent();
      this.rootElement.DataContext = vm;

      // Adds a ResourceDictionary according to current language selection.
      Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(
                this.Resources.MergedDictionaries);
      
      // A vmBase of another type leaves vm null, and this line then throws.
      this.CommandBindings.Add(vm.BindingCMDConnectedNewEMailAddr);
    }
    #endregion
  }
}
