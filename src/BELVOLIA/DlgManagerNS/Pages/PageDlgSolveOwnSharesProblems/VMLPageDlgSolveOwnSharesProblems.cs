
/*
 * Page logic for the own-shares problem dialog, keeping no state of its own. The param and vm
 * properties fetch the typed dialog parameter and view model through the base class. Every
 * lifecycle and navigation override passes this page to the PageCalledOn method of the same name.
 * The real behaviour of this page therefore lives in those PageCalledOn methods, and
 * VMLPageSolveOwnSharesProblemsManag overrides methods with these names.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using System.ComponentModel.Design;
using DlgManagerNS.Pages.PageDlgSolveWlanProblems;
using Fendavel.MSystemHlp.WLAN;
using System.Windows.Interop;
using System.Drawing.Imaging;


namespace DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems
{
  //****************************
  //****************************
  //****************************    VML
  //****************************
  //****************************
  //****************************
    
  //*****************************************************************************
  //*****************************************************************************
  // Logic VML
  public partial class VMLPageDlgSolveOwnSharesProblems : VMLPageBase
  {

    /// <summary>
    /// Typed shortcuts to the parameter and view model kept by the base class; each access repeats
    /// the lookup, since nothing is cached here.
    /// </summary>
    public DlgSolveOwnSharesProblemsParameter param { get { return GetParam<DlgSolveOwnSharesProblemsParameter>(); } }
    public VMPageDlgSolveOwnSharesProblems    vm    { get { return GetVM<   VMPageDlgSolveOwnSharesProblems   >(); } }



    /// <summary>
    /// Base initialisation runs first and the hook second, so the hook runs after whatever the base
    /// sets up.
    /// </summary>
    public override void OnInitPage()
    {
      base.OnInitPage();
      this.PageCalledOnInitPage(this); 
    }
    /// <summary>
    /// Whether the page may become active is simply the value PageCalledOnSetActive returns.
    /// </summary>
    public override bool OnSetActive() 
    {
      return this.PageCalledOnSetActive(this);
    }
    public override void OnShowPage() 
    {
      this.PageCalledOnShowPage(this);
    }
    public override bool OnKillActive() 
    {
      return this.PageCalledOnKillActive(this); 
    }
    public override void OnHidePage() 
    {
      this.PageCalledOnHidePage(this);
    }
    public override void OnCleanupPage() 
    {
      this.PageCalledOnCleanupPage(this);
    }
    public override bool OnQueryIsModified() 
    {
      return this.PageCalledOnQueryIsModified(this); 
    }
    public override bool OnQueryCancel() 
    {
      return this.PageCalledOnQueryCancel(this); 
    }
    public override void OnCancel() 
    {
      this.PageCalledOnCancel(this);
    }
    public override bool OnApply() 
    {
      return this.PageCalledOnApply(this); 
    }
    //OK Button
    public override void OnOK() 
    {
      this.PageCalledOnOK(this);
    }
    //Next Button
    public override bool OnNext()
    {
      // The Next, Back and Finish answers are passed through unchanged, so the buttons' outcome
      // depends only on the PageCalledOn methods.
      return this.PageCalledOnNext(this); 
    }
    //Back Button
    public override bool OnBack() 
    {
      return this.PageCalledOnBack(this); 
    }
    //Fertig Button
    public override bool OnFinish() 
    {
      return this.PageCalledOnFinish(this);
    }





    /************************************************************************/
    //
  }//public partial class VMLPageDlgSolveOwnSharesProblems i.e. Logic part of the MVVM model
}//namespace
