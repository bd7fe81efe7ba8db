using ObmeRia;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using System.Collections;
using System.Windows;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using DlgManagerNS;
using System.Windows.Controls;
using DlgManagerNS.Shared.View.Helper;
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.Model;

namespace DlgManagerNS.Pages.PageDlgErrorMessage
{
    /// <summary>
    /// Page manager for the message box: builds its single page, sets up the bottom buttons for the
    /// chosen button set and maps each bottom command to a MessageBoxResult.
    /// </summary>
    class VMLPageDlgErrorMessageManag : VMLPageManagBase
  {
    MessageBoxParameter _para;

    public VMLPageDlgErrorMessageManag()
      : base()
    {
    }
    

    public override bool Create()
    {
      VMLPageDlgErrorMessage page_ErrorMessage = new VMLPageDlgErrorMessage();
      page_ErrorMessage._PM = this;
      AddPage(page_ErrorMessage, (int)PageIDDlgManager.PageDlgErrorMessage);

      // The cast yields null for any other parameter type; then no buttons are set up and no
      // result is written.
      MessageBoxParameter para = _ivmFactory.GetParameter() as MessageBoxParameter;
      _para = para;
      // Every button is collapsed first, so only the buttons named for the chosen set stay
      // visible.
      if (_para != null)
      {
          // first, disable all buttons
          DisableAllButtons();

          // now setup buttons according to the needs
          // the order of setting the buttons correspond to the navigation order for the TAB-Key

          if (_para.MsgBoxButton == OM2MessageBoxButton.OK)
          {
              // The three flags are taken in the same order as the trailing comments: enabled,
              // default, cancel.
              NavigBottomParameter para_BottomBtn_OKCancel_OK = new NavigBottomParameter("OK", Visibility.Visible, true, true, false);
              this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, para_BottomBtn_OKCancel_OK);     // display the button, make it enabled, make it default
          }
          else if (_para.MsgBoxButton == OM2MessageBoxButton.OKCancel)
          {
              this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("OK", Visibility.Visible, true, true, false));     // display the button, make it enabled, make it default
              this.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));     // display the button, make it enabled, make it the cancel
          }
          else if (_para.MsgBoxButton == OM2MessageBoxButton.YesNo)
          {
              // The Yes button reuses the OK slot, so clicking it goes through
              // ImformCmdReqApplyOK, which sets Yes for the YesNo sets.
              this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Ja", Visibility.Visible, true, true, false));     // display the button, make it enabled, make it default
              this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter("Nein", Visibility.Visible, true, false, true));     // display the button, make it enabled, make it the cancel
          }
          else if (_para.MsgBoxButton == OM2MessageBoxButton.YesNoCancel)
          {
              // No button is made default here, so Enter picks none of the three.
              this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Ja", Visibility.Visible, true, false, false));     // display the button, make it enabled
              this.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));     // display the button, make it enabled, make it the cancel
              // The No button is realized last, so it follows Cancel in the TAB order.
              this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter("Nein", Visibility.Visible, true, false, false));     // display the button, make it enabled
          }
            else if (_para.MsgBoxButton == OM2MessageBoxButton.CancelCheck)
          {
              // Here the OK slot carries the cancel text, so clicking it goes through
              // ImformCmdReqApplyOK and yields OK, not Cancel.
              this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, true, false));     // display the button, make it enabled, make it default
              this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter("Prüfen", Visibility.Visible, true, false, true));     // display the button, make it enabled, make it the cancel
          }

      }


      // A button set other than the five handled leaves every button collapsed, but the page is
      // still shown.
      return SetActivePage((int)PageIDDlgManager.PageDlgErrorMessage, false);
    }



    // =============================================================================================
    private void DisableAllButtons()
    {
      // One collapsed, disabled instance is shared by all four buttons.
      NavigBottomParameter para_BottomBtn_null = new NavigBottomParameter(null, System.Windows.Visibility.Collapsed, false, false, false);
      this.OnRealizeBottomButton(NavigBottomBtnID.NavNext, para_BottomBtn_null);     // disable the button
      this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, para_BottomBtn_null);     // disable the button
      this.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, para_BottomBtn_null);     // disable the button
      this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, para_BottomBtn_null);     // disable the button
    }

    // =============================================================================================
    public override bool ImformCmdReqApplyOK()      //called of the V-Manager-Layer immediatly before the user clicks "OK" in the wizard
    {
        // The OK slot gives Yes for the YesNo sets and OK for all others.
        if (_para != null)
        {
            // set the result
            if ((_para.MsgBoxButton == OM2MessageBoxButton.YesNo) || (_para.MsgBoxButton == OM2MessageBoxButton.YesNoCancel))
            {
                _para.MsgBoxResult = System.Windows.MessageBoxResult.Yes;
            }
            else
            {
                _para.MsgBoxResult = System.Windows.MessageBoxResult.OK;
            }
        }

        return base.ImformCmdReqApplyOK();
    }

    public override bool ImformCmdReqCancel()       //called of the V-Manager-Layer immediatly before the user clicks "Cancel" in the wizard
    {

        // For the OK set, Cancel (for example Escape) still yields OK, because OK is the only
        // choice offered.
        if (_para != null)
        {
            // set the result
            if (_para.MsgBoxButton == OM2MessageBoxButton.OK)
            {
                _para.MsgBoxResult = System.Windows.MessageBoxResult.OK;         // that's a weired situation: OK is choosen through Cancel
            }
            else
            {
                _para.MsgBoxResult = System.Windows.MessageBoxResult.Cancel;
            }
        }
        return base.ImformCmdReqCancel();
    }



    /// <summary>
    /// Only the No button leads here.
    /// </summary>
    public override bool ImformCmdReqFinish()       //called of the V-Manager-Layer immediatly before the user clicks "Finish" in the wizard
    {

        if (_para != null)
        {
            // set the result
            _para.MsgBoxResult = System.Windows.MessageBoxResult.No;
        }
        // The manager goes on through the cancel path after setting No, so No is handled like a
        // cancel.
        return base.ImformCmdReqCancel();
    }




    // =============================================================================================
    // Realizes the navigation using the "Navigate next"-Button
    //    
    /// <param name="actPage"> может быть null, т.к. первая страница</param>
    public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
    {
        // Direct navigation succeeds for any non-null page.
        return PageCalledOnNext(actPage);
    }


    // =============================================================================================
    // events to handle with updated page internals
    //
    public override bool PageCalledOnNext(VMLPageBase actPage)
    {
        if (actPage == null)
        {
            return false;
        } 

        return true;
    }
    public override bool PageCalledOnBack(VMLPageBase page)
    {
        // This dialog has a single page, so going back is always refused.
        return false;

    }
    public override bool PageCalledOnFinish(VMLPageBase page)
    {
        if (page == null)
        {
            return false;
        }

        return true;
    }
    public override void PageCalledOnInitPage(VMLPageBase page)
    {
        base.PageCalledOnInitPage(page);
    }
    public override bool PageCalledOnSetActive(VMLPageBase page)
    {
        return true;
    }
    public override void PageCalledOnShowPage(VMLPageBase page)
    {
    }
    /// <summary>
    /// KillActive is the event where a page validates all data
    /// </summary>
    public override bool PageCalledOnKillActive(VMLPageBase page)
    {
        return true;
    }
    public override void PageCalledOnHidePage(VMLPageBase page)
    {
    }
    public override void PageCalledOnCleanupPage(VMLPageBase page)
    {
    }
    public override bool PageCalledOnQueryIsModified(VMLPageBase page)
    {
        if (page != null)
        {
            return page.IsModified;
        }
        else
        {
            return false;
        }
    }
    public override bool PageCalledOnQueryCancel(VMLPageBase page)
    {
        return true;
    }
    public override void PageCalledOnCancel(VMLPageBase page)
    {
    }
    public override bool PageCalledOnApply(VMLPageBase page)
    {
         return true;
    }
    public override void PageCalledOnOK(VMLPageBase page)
    {
    }

    
    // =============================================================================================
    public override bool OnRealizePageView(VMLPageBase newPage)      
    {
        return base.OnRealizePageView(newPage);
    }
    public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
    {
        // An empty stack is passed, so the view never shows any back history.
        VPageBackStackInfoStack backstack = new VPageBackStackInfoStack(); // we don't use backstack. Bake a dummy-model

        // update view
        return _vmlMainBase.OnSetStack(backstack, actPage);

    }
    public override void OnRealizeClose(WizCloseState closedState)
    {
        _vmlMainBase.OnRealizeClose(closedState);
    }
    public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
    {
        return _vmlMainBase.OnSetButtonNavigation(id, bpara);
    }
  }



}
