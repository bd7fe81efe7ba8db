/*
 * Code-behind for the own-shares problem page. The constructor casts the supplied view model with
 * as, builds the XAML tree and sets that view model as rootElement's DataContext, which is null if
 * the cast fails. It then hands the page's merged resource dictionaries to the language resource
 * manager.
 */
using System.Windows;
using System.Windows.Controls;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using MVM = ObmeRia.Model;
using DlgManagerNS.Shared.MI;
using DlgManagerNS.Shared.MView;


namespace DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems
{
  /// <summary>
  /// View page
  /// </summary>
  public partial class VPageDlgSolveOwnSharesProblems : Page
  {

    public VPageDlgSolveOwnSharesProblems(VMPageBase vmBase)
    {
      VMPageDlgSolveOwnSharesProblems VMMy = vmBase as VMPageDlgSolveOwnSharesProblems;
      this.InitializeComponent();

      this.rootElement.DataContext = VMMy;

      //-----------------
      // ResourceManager fuer Sprache einstellen
      // Die eigene VMMy verwendet _ivmFactory.ResourceManager
      //-----------------
      DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
    }
  }// public partial class


}//namespace
