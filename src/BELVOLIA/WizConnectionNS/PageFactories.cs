/*
 * Three page factories map wizard page IDs to WPF pages and store each page they build in the
 * inherited _cache, keyed by the integer ID. VPages builds the content pages and passes the view
 * model to each page's constructor. VNavigTopFact and VNavigBottomFact each build one navigation
 * page and attach the view model as its DataContext. Callers enter through the int overload, which
 * returns a cached page when there is one and otherwise casts the ID to PageIDWizConnection and
 * builds the page. A page is built once per ID, so a view model passed on a later call is ignored.
 */
using ObmeRia.View.BaseClasses;
using ObmeRia.View.Interfaces;
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using System.Windows.Resources;
using WizConnectionNS.Shared.View.Helper;
using ObmeRia.View.Controls;

namespace WizConnectionNS
{
  class VPages : VPageFactoryBase, IPageFactory
  {

    #region IPageFactory Members

    /// <summary>
    /// The cache is checked first, and a hit returns the stored page even when vm differs from the
    /// one it was built with. A missing entry or a null entry falls through to the typed overload,
    /// which builds the page and caches it.
    /// </summary>
    public Page GetPageInstance(int id, VMPageBase vm)
    {
      Page page = null;
      if (this._cache.TryGetValue(id, out page) && page != null)
      {
        return page;
      }
      return this.GetPageInstance((PageIDWizConnection)id, vm);
    }

    public Page GetPageInstance(PageIDWizConnection id, VMPageBase vm)
    {
      Page page = null;

      // An ID with no case here, such as NavigTop or NavigBottom, leaves page null. The method
      // then returns null and caches nothing, so a later call with that ID goes through the switch
      // again.
      switch (id)
      {
        case PageIDWizConnection.PageWelcome:
          page = new VPageWelcome(vm);
          break;

        case PageIDWizConnection.PageINetAvailable:
          page = new VPageINetAvailable(vm);
          break;

        case PageIDWizConnection.PageWelcome2:
          page = new VPageWelcome2(vm);
          break;
        case PageIDWizConnection.PageINetAvailability:
          page = new VPageINetAvailability(vm);
          break;
        case PageIDWizConnection.PageConnNew:
          page = new VPageConnNew(vm);
          break;
        case PageIDWizConnection.PageConnNewManual:
          page = new VPageConnNewManual(vm);
          break;

        case PageIDWizConnection.PageWLANHSList:
          page = new VPageWLANHSList(vm);
          break;
        case PageIDWizConnection.PageCnfWLANProfileHS:
          page = new VPageCnfWLANProfileHS(vm);
          break;

        case PageIDWizConnection.PageCnfWLANProfileManual:
          page = new VPageCnfWLANProfileManual(vm);
          break;
        case PageIDWizConnection.PageCheckWLANConnection:
          page = new VPageCheckWLANConnection(vm);
          break;
        case PageIDWizConnection.PageCnfTalvoZoHS:
          page = new VPageCnfTalvoZoHS(vm);
          break;
        case PageIDWizConnection.PageCnfDialUp:
          page = new VPageCnfDialUp(vm);
          break;

        case PageIDWizConnection.PageCnfDSL:
          page = new VPageCnfDSL(vm);
          break;
        case PageIDWizConnection.PageCnfRouterMode:
          page = new VPageCnfRouterMode(vm);
          break;

        case PageIDWizConnection.PageCnfRouterWLAN:
          page = new VPageCnfRouterWLAN(vm);
          break;
        case PageIDWizConnection.PageCnfRouterAAKBrowser:
          page = new VPageCnfRouterAAKBrowser(vm);
          break;

        case PageIDWizConnection.PageCnfEMail:
          page = new VPageCnfEMail(vm);
          break;
        case PageIDWizConnection.PageCnfSELROLIAServicesOverview:
          page = new VPageCnfSELROLIAServicesOverview(vm);
          break;
        case PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin:
          page = new VPageCnfSELROLIAServiceMedienCenterLogin(vm);
          break;
        case PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin:
          page = new VPageCnfSELROLIAServiceMeineDiensteLogin(vm);
          break;
        case PageIDWizConnection.PageCnfBandbreitenAnalyseLogin:
          page = new VPageCnfBandbreitenAnalyseLogin(vm);
          break;

        case PageIDWizConnection.PageIDCnfRouterWLANSwitch:
          page = new VPageCnfRouterWLANSwitch(vm);
          break;
        
        case PageIDWizConnection.PageIDCnfRouterPwd:
          page = new VPageCnfRouterPwd(vm);
          break;
        case PageIDWizConnection.PageIDCnfRouterHint:
          page = new VPageCnfRouterHint(vm);
          break;
        case PageIDWizConnection.PageIDCnfRouterResult:
          page = new VPageCnfRouterResult(vm);
          break;

        case PageIDWizConnection.PageCnfRouterWLAN2:
          page = new VPageCnfRouterWLAN2(vm);
          break;

        case PageIDWizConnection.PageCnfWLANWPS:
          page = new VPageCnfWLANWPS(vm);
          break;

        case PageIDWizConnection.PageCnfWLANWPSResult:
          page = new VPageCnfWLANWPSResult(vm);
          break;

        case PageIDWizConnection.PageCnfWLANChannel:
          page = new VPageCnfWLANChannel(vm);
          break;
      }
      // Only built pages are cached. This Add does not check for the key first, so keeping one
      // page per ID depends on callers going through the int overload's cache check.
      if (page != null)
      {
        this._cache.Add((int)id, page);
      }

      return page;
    }



    /// <summary>
    /// Always reports false and takes no focus action.
    /// </summary>
    public bool SetFocus()
    {
      return false;
    }

    #endregion
  }

  /// <summary>
  /// Factory for the top navigation frame. Only PageIDWizConnection.NavigTop yields a page, and
  /// every other ID returns null.
  /// </summary>
  class VNavigTopFact : VPageFactoryBase, IPageFactory
  {

    #region IPageFactory Members

    public Page GetPageInstance(int id, VMPageBase vm)
    {
      Page page = null;
      if (this._cache.TryGetValue(id, out page) && page != null)
      {
        return page;
      }
      return this.GetPageInstance((PageIDWizConnection)id, vm);
    }

    public Page GetPageInstance(PageIDWizConnection id, VMPageBase vm)
    {
      Page page = null;

      // VNavigTop takes no constructor argument, so the view model is bound through DataContext
      // after the page is constructed.
      if (id == PageIDWizConnection.NavigTop)
      {
        page = new VNavigTop();
        page.DataContext = vm;
      }

      if (page != null)
      {
        this._cache.Add((int)id, page);
      }

      return page;
    }

    

    public bool SetFocus()
    {
      return false;
    }

    #endregion
  }

  /// <summary>
  /// Factory for the bottom navigation frame. Only PageIDWizConnection.NavigBottom yields a page,
  /// and any other ID returns null without caching.
  /// </summary>
  class VNavigBottomFact : VPageFactoryBase, IPageFactory
  {

    #region IPageFactory Members

    public Page GetPageInstance(int id, VMPageBase vm)
    {
      Page page = null;
      if (this._cache.TryGetValue(id, out page) && page != null)
      {
        return page;
      }
      return this.GetPageInstance((PageIDWizConnection)id, vm);
    }

    public Page GetPageInstance(PageIDWizConnection id, VMPageBase vm)
    {
      Page page = null;

      if (id == PageIDWizConnection.NavigBottom)
      {
        page = new VNavigBottom();
        page.DataContext = vm;
      }

      if (page != null)
      {
        this._cache.Add((int)id, page);
      }

      return page;
    }

    public bool SetFocus()
    {
      return false;
    }

    #endregion
  }

}
