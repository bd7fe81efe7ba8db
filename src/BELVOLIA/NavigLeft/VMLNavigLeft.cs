using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;

using MCommon;
using ObmeRia.Model;
using BELVOLIA.Shared.View.Helper;
using Fendavel.MInfraIS2.Info;
using System.Windows.Threading;
using ObmeRia.MView.BaseClasses;
using System.Threading;

namespace BELVOLIA.NavigLeft
{
  /// <summary>
  ///  View Logic (VM) of the class <see cref="VMNavigLeft"/>.
  /// </summary>
  /// <remarks>
  /// This class is the logic helper of the <see cref="VMNavigLeft"/>-Class. Because the 
  /// class <see cref="GuiControlLogic"/> offers a complete extension of a WPF Window, the 
  /// small modifications for a menu page are defined in this class ! 
  /// </remarks>
  internal class VMLNavigLeft : VMLOM2PageBase<VMLNavigLeft, VMNavigLeft>
  {

    private VMDRouter _router;


    /// <summary>
    /// Initializes a new instance of the  <see cref="VMLNavigLeft"/> class.
    /// </summary>
    public VMLNavigLeft()
      : base(PageIDApp.NavigLeft)
    {
    }

    /// <summary>
    /// After initializing 
    /// </summary>
    public override void OnInitPage()
    {
      base.OnInitPage();
      base.PageCalledOnInitPage(this);
    }

    /// <summary>
    /// Called when the page is set to active.
    /// </summary>
    /// <returns><c>true</c> if the page ist set to active, otherwise <c>false</c>.</returns>
    public override bool OnSetActive()
    {
      // Every handler added here must be removed in OnKillActive with the same target. Otherwise a
      // page activated again would receive each event twice.
      AppParam.currentRealPage.PropertyChanged += new PropertyChangedEventHandler(currentRealPage_PropertyChanged);

      _om2bMM.CBMain((x) => { x.InfoCMIOB_TR64Router_Changed += new EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>>(cb_InfoCMIOB_TR64Router_Changed); });
      _om2bMM.GetMainStateMgmt().MainStateChanged += new EventHandler<ObmeRia.MView.VMDMainStateEventArgs>(VMLNavigLeft_MainStateChanged);

      return base.PageCalledOnSetActive(this);
    }

    private void VMLNavigLeft_MainStateChanged(object sender, VMDMainStateEventArgs e)
    {
      ChangeSpeedportEntryState(e._newState.bestRtrVMD);
    }

    /// <summary>
    /// Called when the page is shown.
    /// </summary>
    public override void OnShowPage()
    {
      MenuEntryActivation();
      base.PageCalledOnShowPage(this);
    }

    /// <summary>
    /// Called when the page is deactivated.
    /// </summary>
    /// <returns><c>true</c> if the kill of the active state is ok, otherwise <c>false</c>.</returns>
    public override bool OnKillActive()
    {
      // Removing with a new delegate works because delegate equality compares the target and
      // method, not the instance.
      AppParam.currentRealPage.PropertyChanged -= new PropertyChangedEventHandler(currentRealPage_PropertyChanged);
      _om2bMM.CBMain((x) => { x.InfoCMIOB_TR64Router_Changed -= new EventHandler<MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router>>(cb_InfoCMIOB_TR64Router_Changed); });
      _om2bMM.GetMainStateMgmt().MainStateChanged -= new EventHandler<ObmeRia.MView.VMDMainStateEventArgs>(VMLNavigLeft_MainStateChanged);

      return base.PageCalledOnKillActive(this);
    }


    /// <summary>
    /// A null router disables the router entry, and any other value enables it. Both paths run
    /// through the GUI dispatcher because callers may be on a worker thread.
    /// </summary>
    internal void ChangeSpeedportEntryState(VMDRouter _router)
    {
      if (_router != null)
      {
        _doOnGuiDispatcher.Invoke(() =>
          {
            if (_router.IsFritzbox)
            {
              // The label is not changed while the router page itself is shown, so the entry of
              // the current page keeps its text.
              if (AppParam.currentRealPage.Value != PageIDApp.PageOM2b_meinSpeedport)
              {
                SetMenuTextOfMenuEntry(OM2MenuItem.MenuEntries.meinSpeedport, BELVOLIA.Strings.Strings.meinFritzBox);
              }
            }
            else
            {
              if (AppParam.currentRealPage.Value != PageIDApp.PageOM2b_meinSpeedport)
              {
                SetMenuTextOfMenuEntry(OM2MenuItem.MenuEntries.meinSpeedport, BELVOLIA.Strings.Strings.meinSpeedport);
              }
            }
            EnableSpeedPortEntry();
          });
      }
      else
      {
        _doOnGuiDispatcher.Invoke(() =>
          {
            DisableSpeedPortEntry();
          });
      }
    }

    private void cb_InfoCMIOB_TR64Router_Changed(object sender, MCommon.MISCBCustomEventArgs<Fendavel.MInfraIS2.Info.CMIOB_TR64Router> e)
    {
      // Runs the refresh on a new thread so the event source is not blocked while the main state
      // snapshot is read and the menu is updated on the GUI dispatcher.
      Thread doit = new Thread(RefreshSpeedportEntryState);
      doit.Start();
    }
    private void DisableSpeedPortEntry()
    {
      // The entry is never disabled while the router page is the current page, so the user is not
      // left on a page whose menu entry is greyed out.
      if (AppParam.currentRealPage.Value != PageIDApp.PageOM2b_meinSpeedport)
        this.SetStateOfmenuEntry(OM2MenuItem.MenuEntries.meinSpeedport, false);
    }

    private void EnableSpeedPortEntry()
    {
      if (AppParam.currentRealPage.Value != PageIDApp.PageOM2b_meinSpeedport)
        this.SetStateOfmenuEntry(OM2MenuItem.MenuEntries.meinSpeedport, true);
    }

    /// <summary>
    /// Sets the state for a menu item.
    /// </summary>
    /// <param name="EntryID">The ID of the <see cref="OM2MenuItem"/> entry.</param>
    /// <param name="state">Use <c>true</c> to enable the item, otherwise use <c>false</c> for disable.</param>
    private void SetStateOfmenuEntry(OM2MenuItem.MenuEntries EntryID, bool state)
    {
      // Iterates over a snapshot copy of the list, so the entries can be changed while looping.
      // Every entry with a matching ID is updated, not only the first.
      var OldMenulist = (from en in vm.MenuEtryList
                         select en).ToList();

      foreach (var en in OldMenulist)
      {
        if (en.Value.ID == EntryID)
        {
          en.Value.isEnabled = state;
        }
      }
    }

    /// <summary>
    /// Sets the text of a menu entry.
    /// </summary>
    /// <param name="EntryID">The ID of the <see cref="OM2MenuItem"/> entry.</param>
    /// <param name="MenuText">The new text of the menu item</param>
    private void SetMenuTextOfMenuEntry(OM2MenuItem.MenuEntries EntryID, string MenuText)
    {
      

      var OldMenulist = (from en in vm.MenuEtryList
                         select en).ToList();

      foreach (var en in OldMenulist)
      {
        if (en.Value.ID == EntryID)
        {
          en.Value.mvMenuText.Value = MenuText;
        }
      }
      
    }

    /// <summary>
    /// Activates or disables menu entries, depending of 
    /// actual states.
    /// </summary>
    private void MenuEntryActivation()
    {
    }

    /// <summary>
    /// Sets <see cref=" vm.SelectedOM2MenuItem"/>  according the real 
    /// <see cref="OM2MenuItem"/>-Entry for the current page in the main window.
    /// </summary>
    internal void SetSelectionForcurrentRealPage()
    {
      vm.SetSelectonForPageID((int)AppParam.currentRealPage.Value);
      this.SetTitleBarTitleForPage((int)AppParam.currentRealPage.Value);
    }

    /// <summary>
    /// Sets the title of the TitleBar acording the <paramref name="PageID"/>.
    /// </summary>
    /// <param name="PageID">The ID of the given <see cref="PageIDApp"/>.</param>
    internal void SetTitleBarTitleForPage(int PageID)
    {
      // Returns quietly before the list box exists, leaving the title bar unchanged.
      if (vm.ListBox == null)
        return;

      // If no entry lists the page ID, the title stays at this default text. If several entries
      // list it, the last one wins.
      string Title = BELVOLIA.Strings.Strings.NotParameterizedType;
      var MenuEntries = vm.ListBox.ItemsSource.GetEnumerator();
      while (MenuEntries.MoveNext())
      {
        // Assumes every item in ItemsSource is a MViewType of OM2MenuItem. Any other item type
        // throws here.
        var x = (MViewType<OM2MenuItem>)MenuEntries.Current;

        if (x.Value.RelatedCardsOrPages == null)
          continue;

        if (x.Value.RelatedCardsOrPages.Contains(PageID))
        {
          Title = x.Value.MenuText.ToUpper();
        }
      }

      TitleBar.self.Title = Title;

    }

    private void currentRealPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      SetSelectionForcurrentRealPage();
    }

    /// <summary>
    /// Closes the app and begins the discoonect.
    /// </summary>
    internal void CMDCloseApp()
    {
      _om2bMM.CloseAppFromMainMenu();
    }

    /// <summary>
    /// Starts the about dialog .
    /// </summary>
    internal void CMDInfoAbout()
    {
      _om2bMM.AboutDlgOnMainWindow();
    }



    /// <summary>
    /// Reaction on a <see cref=" OM2MenuItem"/> click.
    /// </summary>
    internal void HandleMenuCommandForEntry(OM2MenuItem MenuItem)
    {
      // Clicks on disabled entries are ignored for every action type.
      if (MenuItem.isEnabled == false)
        return;

      switch (MenuItem.CommandAction)
      {
        case OM2MenuItem.CommmandActions.NavigateToPage:
          // Clicking the entry of the page already shown does nothing, and the menu stays open.
          if (MenuItem.isCurrentPage)
            return;

          ((IAppXWindowHandling)_om2bMM).TryToSwitchToPage(MenuItem.EntryForPageID);

          ((ITitleBarMenu)TitleBar.self).CloseMenu();

          break;

        case OM2MenuItem.CommmandActions.CloseApplication:
          CMDCloseApp();
          break;

        case OM2MenuItem.CommmandActions.InfoAbout:
          ((ITitleBarMenu)TitleBar.self).CloseMenu();
          this.CMDInfoAbout();
          // The about box does not change pages. Restoring the selection keeps the highlight on
          // the real current page instead of the about entry.
          this.SetSelectionForcurrentRealPage();
          break;
      }
    }

    /// <summary>
    /// Is called directly before the menu opens.
    /// </summary>
    internal void NavigOpend()
    {
      // Syncs the selection before opening, since the page may have changed while the menu was
      // closed.
      vm.SetSelectonForPageID((int)AppParam.currentRealPage.Value);
    }

    /// <summary>
    /// Is called directly before the menu closes.
    /// </summary>
    internal void NavigClosed()
    {
    }

    /// <summary>
    /// Keeps the last known router when the snapshot is null, so a missing snapshot does not
    /// disable the router entry. Any exception is swallowed, so a failed refresh leaves the menu
    /// unchanged.
    /// </summary>
    private void RefreshSpeedportEntryState(object p)
    {
      try
      {
        var v = _om2bMM.MainState_Snap;

        if (v != null)
          _router = v.bestRtrVMD;

        this.ChangeSpeedportEntryState(_router);
      }
      catch (Exception)
      {
      }
    }

  }
}
