/*
 * Code-behind for a login page. It binds its root element to a VMPageCnfBandbreitenAnalyseLogin,
 * merges the current language's resource dictionary and registers the view model's command binding
 * on the page. The input-check handlers pass their results on to the view model.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using System.Windows;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfBandbreitenAnalyseLogin.xaml
  /// </summary>
  public partial class VPageCnfBandbreitenAnalyseLogin : Page
  {
    #region field

    private WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin.VMPageCnfBandbreitenAnalyseLogin vm;
    #endregion

    #region Ctor

    public VPageCnfBandbreitenAnalyseLogin(VMPageBase vmBase)
    {
      // vmBase must be of this view-model type. For any other type the cast gives null, and the
      // CommandBindings line below throws.
      this.vm = vmBase as WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin.VMPageCnfBandbreitenAnalyseLogin;
      InitializeComponent();
      // rootElement exists only after InitializeComponent has run, so this order is required.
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
