/*
 * Drives the wizard's bottom navigation bar as a page. On init it fetches its view-model. Each
 * time it is shown, it loads localized captions for the Next, Abort, Commit and Finished buttons
 * and makes all four visible. The other lifecycle hooks hand straight to the base class's
 * PageCalled methods, and SetButtonNavigation lets other code change a single button through the
 * view-model.
 */
using System;
using System.Windows;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.NavigBottom
{
  class VMLNavigBottom : VMLPageBase, IVMLWizNavigButton
  {
    VMNavigBottom vm;

    #region PageFunctions
    public override void OnInitPage()
    {
      base.OnInitPage();
      base.PageCalledOnInitPage(this);
      // The view-model is fetched after the base hooks have run; until then vm is null and the
      // button setters are skipped.
      vm = this.GetVM<VMNavigBottom>();
    }

    public override bool OnSetActive()
    {
      return base.PageCalledOnSetActive(this);
    }

    public override void OnShowPage()
    {
      if (vm != null)
      {
        // Captions come from the language resource manager under the NavigBottom page ID; a
        // missing or non-string entry becomes null.
        String nextNavBottomLocStr = Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((Int32)PageIDWizFWUpdate.NavigBottom, "StringBtnNext") as String;
        String abortNavBottomLocStr = Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((Int32)PageIDWizFWUpdate.NavigBottom, "StringBtnAbort") as String;
        String commitNavBottomLocStr = Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((Int32)PageIDWizFWUpdate.NavigBottom, "StringBtnCommit") as String;
        String finishedNavBottomLocStr = Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((Int32)PageIDWizFWUpdate.NavigBottom, "StringBtnFinished") as String;

        // All four buttons get the same visibility and the same three flags; only their captions
        // differ.
        vm.SetBtnAbort(new NavigBottomParameter(abortNavBottomLocStr, Visibility.Visible, true, false, false));
        vm.SetBtnCommit(new NavigBottomParameter(commitNavBottomLocStr, Visibility.Visible, true, false, false));
        vm.SetBtnFinished(new NavigBottomParameter(finishedNavBottomLocStr, Visibility.Visible, true, false, false));
        vm.SetBtnNext(new NavigBottomParameter(nextNavBottomLocStr, Visibility.Visible, true, false, false));
      }
      base.PageCalledOnShowPage(this);
    }

    public override bool OnKillActive()
    {
      return base.PageCalledOnKillActive(this);
    }

    public override void OnHidePage()
    {
      base.PageCalledOnHidePage(this);
    }

    public override void OnCleanupPage()
    {
      base.PageCalledOnCleanupPage(this);
    }

    public override bool OnQueryIsModified()
    {
      return base.PageCalledOnQueryIsModified(this);
    }

    public override bool OnQueryCancel()
    {
      return base.PageCalledOnQueryCancel(this);
    }

    public override void OnCancel()
    {
      base.PageCalledOnCancel(this);
    }
    #endregion

    #region Button
    public bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para)
    {
      // Returns false before OnInitPage has obtained the view-model.
      if (vm == null) { return false; }
      return vm.SetButtonNavigation(id, para);
    }
    #endregion Button
  }
}
