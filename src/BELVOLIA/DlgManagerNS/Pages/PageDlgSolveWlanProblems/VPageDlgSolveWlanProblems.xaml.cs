/*
 * Code-behind for the WLAN problem page. The constructor casts the view model with as, builds the
 * XAML tree, sets the view model as rootElement's DataContext and registers the language
 * resources. Only when the cast succeeded does it add the view model's three command bindings,
 * which let the links and the start button reach their handlers.
 */
using System.Windows;
using System.Windows.Controls;

using ObmeRia.MView.BaseClasses;
using DlgManagerNS.Shared.MView;

namespace DlgManagerNS.Pages.PageDlgSolveWlanProblems
{
  /// <summary>
  /// Interaction logic for VPageDlgSolveWlanProblems.xaml
  /// </summary>
  public partial class VPageDlgSolveWlanProblems : Page
  {

    public VPageDlgSolveWlanProblems(VMPageBase vmBase)
    {
      VMPageDlgSolveWlanProblems VMMy = vmBase as VMPageDlgSolveWlanProblems;
      this.InitializeComponent();

      this.rootElement.DataContext = VMMy;

      //-----------------
      // ResourceManager fuer Sprache einstellen
      //-----------------
      DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

      if (VMMy != null)
      {
        this.CommandBindings.Add(VMMy.BindingCMDLinkWlanSuppKB918997);
        this.CommandBindings.Add(VMMy.BindingCMDLinkWPA2FixKB917021);
        this.CommandBindings.Add(VMMy.BindingCMDStartWZCService);
      }
    }
  }// public partial class


}//namespace
