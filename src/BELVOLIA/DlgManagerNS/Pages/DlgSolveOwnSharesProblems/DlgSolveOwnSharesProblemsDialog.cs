/*
 * Dialog class for the own-shares problem page. Its constructor installs a new
 * VMLPageSolveOwnSharesProblemsManag as the page manager. GetSolveOwnSharesProblemsEventArgs wraps
 * the dialog's current Parameter in a fresh SolveOwnSharesProblemsEventArgs on every call.
 */
using Common;
using DlgManagerNS.Pages.PageDlgSolveWlanProblems;
using DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems;
using DlgManagerNS.Shared.MI;
using Fendavel.MSystemHlp.OS;
using DlgMisc;

namespace DlgManagerNS.Pages.DlgSolveOwnSharesProblems
{
  /// <summary>
  /// Zeigt einen Dialog 
  /// </summary>
  public class DlgSolveOwnSharesProblemsDialog : DlgManagDialog, IManagDlgSolveOwnSharesProblems
  {

    public SolveOwnSharesProblemsEventArgs GetSolveOwnSharesProblemsEventArgs()
    {
      return new SolveOwnSharesProblemsEventArgs(this.Parameter);
    }


    public DlgSolveOwnSharesProblemsDialog() : base()
    {
      ManageablePageDlgSolveOwnSharesProblemsPM = new VMLPageSolveOwnSharesProblemsManag();
    }
  } //NS end
}//Stat end
