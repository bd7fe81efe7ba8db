/*
 * Holds the outcome of the own-shares dialog: Result starts as NotDefined and becomes OK or Cancel
 * only when VMLPageSolveOwnSharesProblemsManag handles the matching button request.
 */
using MVM = ObmeRia.Model;


namespace DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems
{
  public enum SolveOwnSharesProblemsResult
  {
    OK = 0,
    Cancel,
    NotDefined
  }


  public class DlgSolveOwnSharesProblemsParameter
  {

    public SolveOwnSharesProblemsResult Result { get; set; }


    public DlgSolveOwnSharesProblemsParameter()
    {
      this.Result = SolveOwnSharesProblemsResult.NotDefined;
    }
  }

}//stat end
