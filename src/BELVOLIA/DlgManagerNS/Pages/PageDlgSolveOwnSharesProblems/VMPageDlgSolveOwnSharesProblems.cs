/*
 * View model half of the own-shares page, holding no data or commands of its own; it reaches its
 * logic counterpart and the dialog parameter through base-class lookups on every access.
 */
using Common;

using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using DlgManagerNS.Pages.PageDlgSolveWlanProblems;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.OS;
using System.Windows;

namespace DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems
{
  public partial class VMPageDlgSolveOwnSharesProblems : VMPageBase
  {

    public VMLPageDlgSolveOwnSharesProblems vml { get { return this.GetVML<VMLPageDlgSolveOwnSharesProblems>(); } }
    /// <summary>
    /// Going through vml means this returns the same parameter that the logic class gets from its
    /// own GetParam call.
    /// </summary>
    public DlgSolveOwnSharesProblemsParameter param { get { return this.vml.GetParam<DlgSolveOwnSharesProblemsParameter>(); } }



    #region Commands


    #endregion Commands



    /// <summary>
    /// No design-time sample data is set for this page.
    /// </summary>
    public VMPageDlgSolveOwnSharesProblems()
    {
      if (HelperDesignTime.IsInDesignTime)
      { }
    }

  }
}
