/*
 * Code-behind for a login page. It binds its root element to the view model, merges the current
 * language's resources and adds the view model's command binding. It then relays the username
 * box's input-check results to the view model.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using System.Windows;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfSELROLIAServiceMeineDiensteLogin.xaml
  /// </summary>
  public partial class VPageCnfSELROLIAServiceMeineDiensteLogin : Page
  {
    #region field

    private WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMPageCnfSELROLIAServiceMeineDiensteLogin vm;
    #endregion

    #region Ctor

    public VPageCnfSELROLIAServiceMeineDiensteLogin(VMPageBase vmBase)
    {
      // The cast gives null for any other view-model type, and the CommandBindings line below
      // would then throw.
      this.vm = vmBase as WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMPageCnfSELROLIAServiceMeineDiensteLogin;
      InitializeComponent();
      this.rootElement.DataContext = this.vm;

      // Adds a ResourceDictionary according to current language selection.
      Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(
                this.Resources.MergedDictionaries);

      this.CommandBindings.Add(this.vm.BindingCMDOpenNewEMailHomepage);

      this.Loaded += new RoutedEventHandler(Page_Loaded);
    }

    void Page_Loaded(object sender, RoutedEventArgs e)
    {
    }

    #endregion

    /// <summary>
    /// Validation results go to the view model rather than being handled in the view.
    /// </summary>
    private void usernameBox_WrongInput()
    {
      vm.WrongTextInputEventHandler();
    }

    private void usernameBox_MatchingInput()
    {
      vm.MatchingTextInputEventHandler();
    }
  }
}
