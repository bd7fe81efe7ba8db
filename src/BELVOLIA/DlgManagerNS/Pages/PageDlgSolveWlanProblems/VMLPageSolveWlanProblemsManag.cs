/*
 * Manages the single page of the WLAN problem dialog. Create registers a
 * VMLPageDlgSolveWlanProblems under its page ID, takes the DlgSolveWlanProblemsParameter from the
 * factory, shows only an OK commit button and activates the page. OK and Cancel requests write the
 * outcome into that parameter before the base class handles them. Lifecycle questions get fixed
 * answers or simple null checks, and view, close and button requests are passed to _vmlMainBase.
 */
using System.Collections;
using System.Windows;

using ObmeRia.View.Helper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;


namespace DlgManagerNS.Pages.PageDlgSolveWlanProblems
{
  /****************************
  ****************************    VMLManag
  ****************************/
  internal class VMLPageSolveWlanProblemsManag : VMLPageManagBase
  {
    /// <summary>
    /// Null when the factory's parameter is missing or of another type; then the buttons stay
    /// unconfigured and no Result is ever written.
    /// </summary>
    private DlgSolveWlanProblemsParameter _para;

    public VMLPageSolveWlanProblemsManag() 
    {}

    public override bool Create()
    {
      //Create VMLPage
      VMLPageDlgSolveWlanProblems  vmPage = new VMLPageDlgSolveWlanProblems();
      // The page needs this reference: its start-service command closes the dialog through
      // _PM.wnd.
      vmPage._PM = this;

      // All available pages have to be added here 
      this.AddPage(vmPage, (int)PageIDDlgManager.PageDlgSolveWlanProblems);

      // Set Parameter
      DlgSolveWlanProblemsParameter newPara = _ivmFactory.GetParameter() as DlgSolveWlanProblemsParameter;
      // The as-cast gives null instead of throwing for a wrong parameter type, and activation
      // below happens either way.
      _para = newPara;
      if (_para != null)
      {
        this.ConfigureButtons();
      }

      // Activates under the same ID used in AddPage, and returns the outcome of SetActivePage.
      return base.SetActivePage((int)PageIDDlgManager.PageDlgSolveWlanProblems, false);
    }

    private void ConfigureButtons()
    {
      // One collapsed object with no text and both flags false serves Next, Back and Finish, so OK
      // is the only visible bottom button.
      NavigBottomParameter btnPara = new NavigBottomParameter(null, Visibility.Collapsed, false, false);

      this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("OK", Visibility.Visible, true, true));
      this.OnRealizeBottomButton(NavigBottomBtnID.NavNext, btnPara);
      this.OnRealizeBottomButton(NavigBottomBtnID.NavPrev, btnPara);
      this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, btnPara);
    }


    /// <summary>
    /// This is a parent command. Parent has control
    ///   OK Button was pressed and must be handled
    /// </summary>
    public override bool ImformCmdReqApplyOK()
    {
      VMLPageDlgSolveWlanProblems vml2 = this.GetActivePage() as VMLPageDlgSolveWlanProblems;

      if (_para != null)
      {
        // The outcome is stored before the base handles the request.
        _para.Result = SolveWlanProblemsResult.OK;
      }
      return base.ImformCmdReqApplyOK();
    }

    /// <summary>
    /// This is a parent command. Parent has control
    ///   Cancel Button was pressed and must be handled
    /// </summary>
    public override bool ImformCmdReqCancel()
    {
      if (_para != null)
      {
        // A Cancel request records Cancel the same way, again only when a parameter exists.
        _para.Result = SolveWlanProblemsResult.Cancel;
      }
      return base.ImformCmdReqCancel();
    }



    #region Interface VMLBase
    public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
    { 
      // Direct navigation is answered like Next: true for a non-null page, false for null.
      return this.PageCalledOnNext(actPage); 
    }

    //****************************************************
    //**
    //**                  interface IManageable Page Wrapper
    //**
    //****************************************************
    public override bool PageCalledOnNext(VMLPageBase actPage)
    {
      if (actPage == null)
        return false;

      return true;
    }
    public override bool PageCalledOnBack(VMLPageBase page)
    { 
      // Back is always refused; only one page is ever registered.
      return false; 
    }
    public override bool PageCalledOnFinish(VMLPageBase page)
    {
      // Finish is allowed for any non-null page.
      if (page == null)
        return false;
      return true;
    }
    //****************************************************
    //**
    //**                  interface IManageablePage
    //**                    Call by VMLPageBase Wrapper
    //****************************************************
    public override  void PageCalledOnInitPage(VMLPageBase page)
    {
      base.PageCalledOnInitPage(page);
    }
    public override bool PageCalledOnSetActive(VMLPageBase page)
    {
      return true;
    }
    public override void PageCalledOnShowPage(VMLPageBase page)
    { }
    public override bool PageCalledOnKillActive(VMLPageBase page)
    {
      return true;
    }
    public override  void PageCalledOnHidePage(VMLPageBase page)
    { }
    public override  void PageCalledOnCleanupPage(VMLPageBase page)
    { }
    public override bool PageCalledOnQueryIsModified(VMLPageBase page)
    {
      // A null page reports unmodified; otherwise the page's IsModified flag decides.
      if (page == null) { return false; }

      return page.IsModified;
    }
    public override bool PageCalledOnQueryCancel(VMLPageBase page)
    {
      return true;
    }
    public override  void PageCalledOnCancel(VMLPageBase page)
    { }
    public override bool PageCalledOnApply(VMLPageBase page)
    {
      return true;
    }
    public override  void PageCalledOnOK(VMLPageBase page)
    { }
    public override bool OnRealizePageView(VMLPageBase newPage)
    {
      return base.OnRealizePageView(newPage);
    }
    public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
    {
      // The incoming pageBackStack is not used; the main view always gets a new
      // VPageBackStackInfoStack.
      VPageBackStackInfoStack pageBackStackCopy = new VPageBackStackInfoStack();

      return _vmlMainBase.OnSetStack(pageBackStackCopy, actPage);
    }

    public override void OnRealizeClose(WizCloseState closedState)
    {
      _vmlMainBase.OnRealizeClose(closedState);
    }
    public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
    {
      // All button changes, including those from ConfigureButtons, go through _vmlMainBase.
      return _vmlMainBase.OnSetButtonNavigation(id, bpara);
    }

    #endregion Interface VMLBase

  }//class
}//namespace
