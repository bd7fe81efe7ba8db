using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfRouterHint;

namespace WizConnectionNS
{
  /// <summary>
  /// Interaction logic for VPageCnfRouterHint.xaml
  /// </summary>
  public partial class VPageCnfRouterHint : Page
  {
    #region Ctor

    public VPageCnfRouterHint(VMPageBase vmBase)
    {
      // Bound as DataContext only; this page adds no command bindings.
      VMPageCnfRouterHint vm = vmBase as VMPageCnfRouterHint;
      InitializeComponent();
      this.rootElement.DataContext = vm;

      // Adds a ResourceDictionary according to current language selection.
      Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
            
    }
    #endregion
  }
}
