/*
 * Code-behind for a login page. It binds its root element to the view model, merges the current
 * language's resources and adds the view model's command binding. It then forwards input-check
 * results and hyperlink tags to the view model.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using System.Windows;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfSELROLIAServiceMedienCenterLogin.xaml
  /// </summary>
  public partial class VPageCnfSELROLIAServiceMedienCenterLogin : Page
  {
    #region field

    private WizConnectionNS.Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMPageCnfSELROLIAServiceMedienCenterLogin vm;

    #endregion

    #region Ctor

    public VPageCnfSELROLIAServiceMedienCenterLogin(VMPageBase vmBase)
    {
      // The cast yields null for any other view-model type, and the binding step below would then
      // throw.
      this.vm = vmBase as WizConnectionNS.Pages.PageCnfSELROLIAServiceMedienCenterLogin.VMPageCnfSELROLIAServiceMedienCenterLogin;
      InitializeComponent();
      this.rootElement.DataContext = this.vm;

      // Adds a ResourceDictionary according to current language selection.
      Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(
                this.Resources.MergedDictionaries);

      // Adding the binding to the page lets the command, when raised from controls inside the
      // page, reach the view model's handlers.
      this.CommandBindings.Add(this.vm.BindingCMDOpenNewEMailHomepage);

      this.Loaded += new RoutedEventHandler(Page_Loaded);
    }

    void Page_Loaded(object sender, RoutedEventArgs e)
    {
    }

    #endregion

    private void usernameBox_WrongInput()
    {
      vm.WrongTextInputEventHandler();
    }

    private void usernameBox_MatchingInput()
    {
      vm.MatchingTextInputEventHandler();
    }

    /// <summary>
    /// The tag string is passed on unchanged, and the view model decides what it means.
    /// </summary>
    private void HyperLinkClicked(string tag)
    {
      vm.HyperLinkClicked(tag);
    }
  }
}
