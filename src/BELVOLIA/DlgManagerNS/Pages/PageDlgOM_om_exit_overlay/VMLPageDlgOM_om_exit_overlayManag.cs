/*
 * Manages the single page of the discard confirmation overlay. Create registers the page, takes
 * the dialog parameter from the factory, hides all bottom buttons except commit and abort, and
 * activates the page. Commit and abort requests write the chosen outcome into that same parameter
 * object before the base handling. Other page callbacks mostly allow the step, except back
 * navigation, which is always refused. Bottom buttons, closing and the back stack are passed on to
 * the main logic.
 */
using DlgManagerNS.Shared.MView;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgOM_om_exit_overlay
{
   internal class VMLPageDlgOM_om_exit_overlayManag : VMLPageManagBase
    {
       /// <summary>
       /// Dialog parameter from the factory. It is null when the factory's parameter has another
       /// type, and then no outcome is recorded.
       /// </summary>
       private DlgOM_om_exit_overlayParameter _para;

       public VMLPageDlgOM_om_exit_overlayManag() : base()
       {
       }

       public override bool Create()
       {
           VMLPageDlgOM_om_exit_overlay page = new VMLPageDlgOM_om_exit_overlay();
           // The page keeps a back-reference to this manager.
           page._PM = this;
           base.AddPage(page, (int)PageIDDlgManager.PageDlgOM_om_exit_overlay);

           DlgOM_om_exit_overlayParameter para = _ivmFactory.GetParameter() as DlgOM_om_exit_overlayParameter;
           _para = para;

           // Without the parameter the buttons are left as they are. With it, all four are hidden
           // first, so the two following calls leave only commit (labelled for discarding) and
           // abort visible, with next and finish collapsed.
           if (_para != null) //könnten wir einfach machen
           {
               // wir disablen jetzt die Buttons alle
               this.DisableAllButtons();

               // Verwerfen
               this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, new NavigBottomParameter("Verwerfen", Visibility.Visible, true, true, false));

               // Abbrechen
               this.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));
           }

           //diese Seite machen wir auf 
           return base.SetActivePage((int)(PageIDDlgManager.PageDlgOM_om_exit_overlay), false);
       }

       private void DisableAllButtons()
       {
           // One hidden, disabled, text-less parameter object serves all four buttons.
           NavigBottomParameter pHidden = new NavigBottomParameter(null, Visibility.Collapsed, false, false, false);
           this.OnRealizeBottomButton(NavigBottomBtnID.NavNext, pHidden);
           this.OnRealizeBottomButton(NavigBottomBtnID.NavCommit, pHidden);
           this.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, pHidden);
           this.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, pHidden);
       }

       #region IVMLPageManagInterface

       /// <summary>
       /// Commit means the user confirms discarding; the outcome is stored in the parameter object,
       /// then the base apply handling runs.
       /// </summary>
       public override bool ImformCmdReqApplyOK()
       {
           // wir sagen dem VM dass das ok ist jetzt zu verwerfen
           if (_para != null)
           {
               _para._resultDiscarding = DlgOM_om_exit_overlayResult.DiscardingConfirmed;
           }
           return base.ImformCmdReqApplyOK();
       }

       /// <summary>
       /// Abort stores Canceled as the outcome before the base cancel handling.
       /// </summary>
       public override bool ImformCmdReqCancel()
       {
           // wir sagen dem VM dass wir abgebrochen haben
           if (_para != null)
           {
               _para._resultDiscarding = DlgOM_om_exit_overlayResult.Canceled;
           }
           return base.ImformCmdReqCancel();
       }
      

       /// <summary>
       /// Finish goes through the base cancel handling and records no outcome in the parameter.
       /// </summary>
       public override bool ImformCmdReqFinish()
       {
           return base.ImformCmdReqCancel();
       }

       /// <summary>
       /// Direct navigation is treated like a next step: it is allowed for any non-null page.
       /// </summary>
       public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
       {
           return PageCalledOnNext(actPage);
       }
       public override bool PageCalledOnNext(VMLPageBase actPage)
       {
           if (actPage == null)
           {
               return false;
           }

           return true;
       }
       /// <summary>
       /// Back navigation is refused for every page.
       /// </summary>
       public override bool PageCalledOnBack(VMLPageBase page)
       {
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
       /// <summary>
       /// Activation, deactivation, the cancel query and apply are allowed unconditionally by
       /// returning true.
       /// </summary>
       public override bool PageCalledOnSetActive(VMLPageBase page)
       {
           return true;
       }
       public override void PageCalledOnShowPage(VMLPageBase page)
       {
       }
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
       /// <summary>
       /// Reports the page's own modified flag; a missing page counts as unmodified.
       /// </summary>
       public override bool PageCalledOnQueryIsModified(VMLPageBase page)
       {
           return (page != null ? page.IsModified : false);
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

       /// <summary>
       /// eine neue Seite bzw. eine Seite für die View wird aktiviert
       /// </summary>
       /// <param name="newPage"></param>
       /// <returns></returns>
       public override bool OnRealizePageView(VMLPageBase newPage)
       {
           return base.OnRealizePageView(newPage);
       }
       /// <summary>
       /// Rückgabe der PageBackStackInformationen
       /// </summary>
       /// <param name="pageBackStack"></param>
       /// <returns></returns>
       public override bool OnRealizePageBackStackView(System.Collections.Stack pageBackStack, VMLPageBase actPage)
       {
           // A new empty stack is built on each call and passed to the main logic in place of the
           // given page stack.
           VPageBackStackInfoStack vpgeBSInfoStack = new VPageBackStackInfoStack();
           return (_vmlMainBase.OnSetStack(vpgeBSInfoStack, actPage));
       }

       public override void OnRealizeClose(WizCloseState closedState)
       {
           _vmlMainBase.OnRealizeClose(closedState);
       }

       /// <summary>
       /// Bottom button states go through the main logic; this is how Create and DisableAllButtons
       /// reach the bar.
       /// </summary>
       public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
       {
           return _vmlMainBase.OnSetButtonNavigation(id, bpara);
       }

       #endregion

    }
}
