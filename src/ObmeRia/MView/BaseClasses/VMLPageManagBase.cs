/*
 * Manages the pages of a wizard-like view: pages are registered under unique integer IDs, one of
 * them is active at a time, and pages left behind can be kept on a back stack for a later return.
 * Switching and releasing pages runs each page through its lifecycle hooks in a fixed order (kill
 * active, set active, realize, hide, show, apply/OK or query-cancel/cancel, cleanup), and the
 * boolean hooks can veto a step unless release is forced. Showing pages, back-stack views, bottom
 * buttons and closing is delegated to virtual OnRealize methods that derived classes override,
 * while page views go to the main object set by SetVMLMainBase. A factory set by SetVMFactory
 * supplies the window, the page parameter and view-model instances, so it must be set before pages
 * are added or shown.
 */
using System;
using System.Collections;
using System.Windows;
using Fendavel.MSystemHlp;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;


namespace ObmeRia.MView.BaseClasses {
  public class VMLPageManagBase {
    #region Page management vars
    /// <summary>
    /// Currently shown page; null before the first successful SetActivePage and after the active
    /// page has been released.
    /// </summary>
    private VMLPageBase _ActVMLPage = null;
    /// <summary>
    /// Page that was active just before the last successful switch; SetActivePage pushes it onto
    /// the back stack.
    /// </summary>
    private VMLPageBase _LastActVMLPage = null;

    // list of added pages and stack to store former pages
    private ArrayList _ArrList = new ArrayList(50);
    /// <summary>
    /// Most recently left page is on top; the capacity of 50 is only an initial size, not a limit.
    /// </summary>
    private Stack     _PageStack = new Stack(50);

    /// <summary>
    /// Caption for the abort button, realized once on the first SetWizardButtons call.
    /// </summary>
    protected const string _strAbortButtonText = "Abbrechen";
    public string AbortButtonText { get { return _strAbortButtonText; } }
    #endregion
    #region Extended PageManagement
    /// <summary>
    /// Bits can be combined; each Disabled variant shows the same button as its plain variant but
    /// disabled, e.g. wbuttBack | wbuttDisabledNext (1 | 4 = 5) gives an enabled back button and a
    /// visible but disabled next button.
    /// </summary>
    [Flags]
    public enum PageManagWizButtonsFlags {
      wbuttNone = 0,
      wbuttBack = 1,
      wbuttNext = 2,
      wbuttDisabledNext = 4,
      wbuttFinish = 8,
      wbuttDisabledFinish = 16,
      wbuttFinishOK = 32,
      wbuttDisabledFinishOK = 64,
      wbuttFinishWizzClose = 128
    }

    /// <summary>
    /// Flags of the previous SetWizardButtons call, compared bit by bit so only buttons whose state
    /// changed are realized again; starts as wbuttNone (0).
    /// </summary>
    PageManagWizButtonsFlags lastWizBuFlags;

    /// <summary>
    /// False until the first SetWizardButtons call, which then realizes every button regardless of
    /// change.
    /// </summary>
    bool initWizButtons = false;
    #endregion

    #region VML implementation
    /// <summary>
    /// Must be set through SetVMFactory before the parameter, window or page-view members are used,
    /// since they call it directly.
    /// </summary>
    protected IVMFactory _ivmFactory = null;
    protected VMLMainBase _vmlMainBase=null;

    public virtual void SetVMFactory(IVMFactory ivmFactory) {
      _ivmFactory = ivmFactory;
    }
    public virtual void SetVMLMainBase(VMLMainBase vmlMainBase) {
      _vmlMainBase = vmlMainBase;
    }

    /// <summary>
    /// Fetched from the factory on every access; AddPage hands it to each newly added page.
    /// </summary>
    protected ParameterBase _vmlPageParamBase {
      get {
        return _ivmFactory.GetParameter();
      }
    }

    public Window wnd {
      get {
        return _ivmFactory.GetWindow();
      }
    }
    /// <summary>
    /// Returns the factory window if it is loaded, otherwise its owner if that one is loaded,
    /// otherwise null, so callers get either a loaded window or nothing.
    /// </summary>
    public Window wndOwnable {
      get {
        Window wndown = _ivmFactory.GetWindow();
        if (wndown != null) {
          if (!wndown.IsLoaded) {
            wndown = wndown.Owner;
            if (wndown != null) {
              if (!wndown.IsLoaded) {
                wndown = null;
              }
            }
          }
        }
        return wndown;
      }
    }

    #region Page management
    public bool Init() {
      return true;
    } //Init()

    /// <summary>
    /// Returns false and changes nothing when the active page refuses release, which can only
    /// happen when forceRelease is false. Otherwise the back stack is emptied and reported,
    /// initialized pages are cleaned up and the page list is emptied, so pages must be added again
    /// before reuse.
    /// </summary>
    public virtual bool Cleanup(bool forceRelease) {
      #region Cleanup active page
      // cancel is true here, so the active page goes through OnQueryCancel and OnCancel rather
      // than OnApply and OnOK.
      if (_ActVMLPage != null && !ReleaseActivePage(forceRelease, true)) {
        return false;
      }
      #endregion
      #region Clear page stack and release pages
      ClearBackStack();
      OnRealizePageBackStackView(GetActPageBackStack(), _ActVMLPage);
      // The active page was already cleaned by ReleasePage, which resets InitCalled, so it is
      // skipped here along with pages that were never shown.
      foreach (VMLPageBase page in _ArrList) {
        if (page.InitCalled) {
          page.OnCleanupPage();
        }
      }
      _ArrList.Clear();
      #endregion
      return true;
    } //Cleanup()

    #region ReleasePage: all forms are opt relased to reduce mem usage
    /// <summary>
    /// Clears the active reference only when release succeeds; with no active page it reports
    /// success.
    /// </summary>
    public bool ReleaseActivePage(bool forceRelease, bool cancel) {
      if (_ActVMLPage == null)
        return true;

      if (!ReleasePage(_ActVMLPage, forceRelease, cancel)) {
        OutputHelper.WriteLine("VMLPageManagBase:ReleaseActivePage: could not release active page "+_ActVMLPage);
        return false;
      }
      _ActVMLPage = null;
      return true;
    }

    /// <summary>
    /// Order: OnKillActive, then OnQueryCancel and OnCancel when cancel is set or OnApply and OnOK
    /// otherwise, then OnHidePage and OnCleanupPage. Each hook is evaluated before forceRelease in
    /// the conditions, so every hook still runs when release is forced; forcing only ignores their
    /// vetoes. On a veto the hooks already called are not undone.
    /// </summary>
    public bool ReleasePage(VMLPageBase page, bool forceRelease, bool cancel) {
      if (page == null)
        return true;

      if (!page.OnKillActive() &&  // allow page to decided to deny release
        !forceRelease)
        return false;

      if (cancel) {
        if (!page.OnQueryCancel() &&  // allow page to decided to deny release
         !forceRelease)
          return false;

        page.OnCancel();  // always call
      }
      else {
        if (!page.OnApply() &&  // allow page to decided to deny release
          !forceRelease)
          return false;

        page.OnOK();  // only then call
      }

      page.OnHidePage();   // first mark as inactive
      page.OnCleanupPage();  // realy cleanup page
      // Resetting the flag makes SetActivePage run OnInitPage again if the page is shown later,
      // and keeps Cleanup from cleaning it twice.
      page.InitCalled = false;

      return true;
    }

    /// <summary>
    /// Unlike the page overload, an ID that matches no added page returns false; pages without an
    /// ID compare as -1.
    /// </summary>
    public bool ReleasePage(int id, bool forceRelease, bool cancel) {
      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == id) {
          return ReleasePage(p, forceRelease, cancel);
        }
      }
      return false;
    }
    #endregion

    #region Add, set, get
    /// <summary>
    /// Fails for a null page, a page already in the list, or an ID already used by another page; on
    /// success the ID is assigned and the factory parameter is passed via SetParam. The list keeps
    /// insertion order, which is the order all ID lookups search.
    /// </summary>
    public bool AddPage(VMLPageBase newpage, int id) {
      bool pageOK = false;

      if (newpage != null) {
        if (!_ArrList.Contains(newpage)) {
          pageOK = true;
          // check if id already exists
          foreach (VMLPageBase page in _ArrList) {
            if ((page.ID ?? -1) == id) {
              pageOK = false;
            }
          }

          if (pageOK) {
            newpage.ID = id;
            _ArrList.Add(newpage);
          }
        }
      }
      if (pageOK) {
        newpage.SetParam(_vmlPageParamBase);
      }

      return pageOK;
    }

    #region SetActivePage with specific push of page to back stack
    public bool SetActivePageFromBackStack() {
      return SetActivePageFromBackStack(0);
    }

    /// <summary>
    /// Pops backStackPopCnt + 1 pages and activates the last one popped, without pushing the
    /// current page. Example: with A, B, C pushed in that order and a count of 1, C and B are
    /// popped and B becomes active, leaving A on the stack.
    /// </summary>
    public bool SetActivePageFromBackStack(int backStackPopCnt) {
      bool bChanged = false;

      // The do loop pops once more than the count, so at least count + 1 entries are needed;
      // otherwise nothing happens and false is returned.
      if (_PageStack.Count >= backStackPopCnt + 1) {
        // Clone keeps the entries in the same order, so restoring it after a failed activation
        // undoes the pops.
        Stack pTmpStack = (Stack)_PageStack.Clone();
        bChanged = true;

        VMLPageBase newPage;
        do {
          newPage = (VMLPageBase)_PageStack.Pop();
        } while (--backStackPopCnt >= 0);

        bChanged = SetActivePage(newPage, false);
        if (!bChanged) {
          _PageStack = (Stack)pTmpStack.Clone();
        }
      }
      return bChanged;
    }
    #endregion

    #region SetActivePage with specific push loop prevention
    /// <summary>
    /// Default: push the previous page onto the back stack and keep the rest of the stack.
    /// </summary>
    public bool SetActivePage(VMLPageBase newPage) {
      return SetActivePage(newPage, true, false);
    }

    public bool SetActivePage(VMLPageBase newPage, bool addPrevPage2Stack) {
      return SetActivePage(newPage, addPrevPage2Stack, false);
    }

    /// <summary>
    /// Returns false when the page was not added or the current page vetoes in OnKillActive, and
    /// true at once when the page is already active, without calling any hook. The new page may
    /// then refuse in OnSetActive, and OnRealizePageView must succeed before any manager state
    /// changes.
    /// </summary>
    public virtual bool SetActivePage(VMLPageBase newPage, bool addPrevPage2Stack, bool clearPageStack) {
      bool bChanged = false;

      #region Check and initialize page - maintain visited pages
      if (newPage == null || !_ArrList.Contains(newPage)) {
        OutputHelper.WriteLine("VMLPageManagBase:SetActivePage requested page not added to list: " + (newPage!=null?(newPage.ID != null ? ((int)newPage.ID).ToString(): "<newPage.ID> is null"):"<newPage> is null"));
        return false;
      }
      if (_ActVMLPage == newPage) {
        // no change required
        return true;
      }
      if (_ActVMLPage != null && !_ActVMLPage.OnKillActive()) { // let old page decide about deactivation
        OutputHelper.WriteLine("VMLPageManagBase:SetActivePage act page on kill active denied change: " + (_ActVMLPage.ID!=null? ((int)_ActVMLPage.ID).ToString() : "<_ActVMLPage.ID> is null"));
        return false;
      }
      // Initialization runs before OnSetActive and stays done even if activation fails, so a later
      // attempt skips OnInitPage.
      if (newPage.InitCalled == false) {
        newPage.OnInitPage();      // internally init VM connection
        newPage.InitCalled = true;
      }
      #endregion

      bChanged = newPage.OnSetActive();   // let new page decide about activation
      if (bChanged) {
        bChanged = OnRealizePageView(newPage);  // do page change
      }

      if (bChanged) {
        #region Update back/next buttons
        // The old page is hidden only after the new one has been realized.
        if (_ActVMLPage != null) {
          _ActVMLPage.OnHidePage();
        }
        _LastActVMLPage = _ActVMLPage;
        _ActVMLPage = newPage;
        // Clearing comes before the push, so with both flags set the stack ends up holding just
        // the previous page.
        if (clearPageStack) {
          ClearBackStack();
        }
        if (addPrevPage2Stack) {
          if (_LastActVMLPage != null) {
            PushPageToBackStack(_LastActVMLPage);   // back at end after successful realization
          }
        }
        // The view receives a copy, so it cannot change the real stack.
        OnRealizePageBackStackView(GetActPageBackStack(), _ActVMLPage);

        newPage.OnShowPage();
        #endregion
      }
      else {              // error, reactivate old page
        // The old page stays active and was never hidden; with no old page there is nothing to
        // fall back to and false is returned.
        if (_ActVMLPage == null) {
          OutputHelper.WriteLine("VMLPageManagBase:SetActivePage new page not realized, have no act page to fall back to! new page: " + (newPage.ID!=null?((int)newPage.ID).ToString():"<newPage.ID> is null"));
          return false;
        }

        // Only OnSetActive is repeated for the old page; if it refuses, a message box is shown and
        // false returned, otherwise the call returns true while the old page stays active.
        if (!_ActVMLPage.OnSetActive()) {
          MessageBox.Show(string.Format("Die Initialisierung des Online Managers ist gescheitert: Die „Rückfall“-Seite kann nicht geladen werden.\n\nStarten Sie Ihren Rechner neu. Bei wiederholtem Fehler führen Sie die Installation bitte erneut durch."),
            "Verbindungsassistent", MessageBoxButton.OK, MessageBoxImage.Hand);

            return false;
        }
        else {
          OutputHelper.WriteLine("VMLPageManagBase:SetActivePage new page not realized, act page was re activated! new page: " + (newPage.ID!=null?((int)newPage.ID).ToString():"<newPage.ID> is null"));
        }
      }

      return true;
    } //SetActivePage

    /// <summary>
    /// The ID overloads search the list in insertion order and return false when no page has the
    /// ID.
    /// </summary>
    public bool SetActivePage(int id) {

      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == id) {
          return SetActivePage(p);
        }
      }
      return false;
    }

    public bool SetActivePage(int id, bool addPrevPage2Stack) {
      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == id) {
          return SetActivePage(p, addPrevPage2Stack);
        }
      }
      return false;
    }

    public bool SetActivePage(int id, bool addPrevPage2Stack, bool clearPageStack) {
      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == id) {
          return SetActivePage(p, addPrevPage2Stack, clearPageStack);
        }
      }
      return false;
    }

    #endregion

    #region NotifyPage
    /// <summary>
    /// Notifies every page whose ID equals targetPage; a null targetPage matches none, because
    /// comparing an int with a null int? yields false.
    /// </summary>
    public void NotifyPage(int? targetPage, Object payload) {
      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == targetPage) {
          NotifyPage(p, payload);
        }
      }
    }
    void NotifyPage(VMLPageBase p, Object payload) {
      p.OnNotifyPage(payload);
    }

    #endregion

    /// <summary>
    /// Null when nothing is active or the active page is not in the page list.
    /// </summary>
    public int? GetActivePageID() {
      if (_ActVMLPage != null && _ArrList.Contains(_ActVMLPage)) {
        return _ActVMLPage.ID;
      }
      return null;
    }

    public VMLPageBase GetActivePage() {
      return _ActVMLPage;
    }

    public String GetActivePageName() {
      // Empty string, not null, when no page is active; the short and link name getters behave the
      // same way.
      String strset = "";
      if (_ActVMLPage != null) {
        strset = _ActVMLPage.Name;
      }
      return strset;
    }

    public String GetActivePageShortName() {
      String strset = "";
      if (_ActVMLPage != null) {
        strset = _ActVMLPage.ShortName;
      }
      return strset;
    }

    public String GetActivePageLinkName() {
      String strset = "";
      if (_ActVMLPage != null) {
        strset = _ActVMLPage.LinkName;
      }
      return strset;
    }
    #endregion

    #region BackStack
    public bool IsPageBackStackEmpty() {
      return _PageStack.Count == 0;
    }

    // copy of PageStack, pages in clone arn't cleaned up. all cleaned up elements from _PageStack beside topmost are still in clone too!
    public Stack GetActPageBackStack() {
      return (Stack)_PageStack.Clone();
    }

    public VMLPageBase GetPageObj(int id) {
      foreach (VMLPageBase p in _ArrList) {
        if ((p.ID ?? -1) == id) {
          return p;
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the ID only when this exact instance is in the list; otherwise null.
    /// </summary>
    public int? GetPageID(VMLPageBase page) {
      int? pageid = null;
      if (page != null) {
        foreach (Object obj in _ArrList) {
          if ((VMLPageBase)obj == page) {
            pageid = page.ID;
          }
        }
      }
      return pageid;
    }

    /// <summary>
    /// Re-realizes only the back, next and finish buttons whose flag group changed since the
    /// previous call; the first call realizes all three plus the abort and commit buttons, which
    /// are not touched again here. Example: going from 1 | 2 to 1 | 4 leaves back alone and redraws
    /// next as visible but disabled.
    /// </summary>
    public void SetWizardButtons(PageManagWizButtonsFlags flags) {
      NavigBottomParameter nbuff = new NavigBottomParameter();
      NavigBottomParameter nbuff2 = new NavigBottomParameter();
      NavigBottomParameter nbuff3 = new NavigBottomParameter();

      bool b1Changed = (((flags & PageManagWizButtonsFlags.wbuttBack) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttBack)) ? false : true);
      // Next counts as changed when either its plain or its disabled bit differs.
      bool b2Changed = (((flags & PageManagWizButtonsFlags.wbuttNext) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttNext)) &&
                        ((flags & PageManagWizButtonsFlags.wbuttDisabledNext) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttDisabledNext))) ? false : true;
      bool b3Changed = (((flags & PageManagWizButtonsFlags.wbuttFinish) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttFinish)) &&
                        ((flags & PageManagWizButtonsFlags.wbuttFinishOK) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttFinishOK)) &&
                        ((flags & PageManagWizButtonsFlags.wbuttDisabledFinishOK) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttDisabledFinishOK)) &&
                        ((flags & PageManagWizButtonsFlags.wbuttFinishWizzClose) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttFinishWizzClose)) &&
                        ((flags & PageManagWizButtonsFlags.wbuttDisabledFinish) == (lastWizBuFlags & PageManagWizButtonsFlags.wbuttDisabledFinish))) ? false : true;
      lastWizBuFlags = flags;

      bool wbuttBack = (flags & PageManagWizButtonsFlags.wbuttBack) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttNext = (flags & PageManagWizButtonsFlags.wbuttNext) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttDisabledNext = (flags & PageManagWizButtonsFlags.wbuttDisabledNext) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttFinish = (flags & PageManagWizButtonsFlags.wbuttFinish) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttDisabledFinish = (flags & PageManagWizButtonsFlags.wbuttDisabledFinish) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttFinishOK = (flags & PageManagWizButtonsFlags.wbuttFinishOK) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttDisabledFinishOK = (flags & PageManagWizButtonsFlags.wbuttDisabledFinishOK) != PageManagWizButtonsFlags.wbuttNone;
      bool wbuttFinishWizzClose = (flags & PageManagWizButtonsFlags.wbuttFinishWizzClose) != PageManagWizButtonsFlags.wbuttNone;

      #region Define state
      if (initWizButtons == false) {
        NavigBottomParameter bpara = new NavigBottomParameter(AbortButtonText, Visibility.Visible, true, false, true);
        OnRealizeBottomButton(NavigBottomBtnID.NavAbort, bpara);
      }
      if (b1Changed || initWizButtons == false) {
        nbuff.Text = wbuttBack == true ? "Zurück" : null;
        nbuff.Visi = wbuttBack == true ? Visibility.Visible : Visibility.Collapsed;
        nbuff.Enabled = wbuttBack;
        nbuff.IsDefault = false;
        nbuff.IsCancel = false;
        OnRealizeBottomButton(NavigBottomBtnID.NavPrev, nbuff);
      }
      if (b2Changed || initWizButtons == false) {
        // A disabled next button is still visible and labelled; only Enabled is false.
        nbuff2.Text = (wbuttNext || wbuttDisabledNext) == true ? "Weiter" : null;
        nbuff2.Visi = (wbuttNext || wbuttDisabledNext) == true ? Visibility.Visible : Visibility.Collapsed;
        nbuff2.Enabled = wbuttNext;
        nbuff2.IsDefault = true;
        nbuff2.IsCancel = false;
        OnRealizeBottomButton(NavigBottomBtnID.NavNext, nbuff2);
      }
      if (b3Changed || initWizButtons == false) {
        // Caption priority when several finish bits are set: finish, then OK, then close wizard.
        if (wbuttFinish || wbuttDisabledFinish) {
          nbuff3.Text = "Übernehmen";
        }
        else if (wbuttFinishOK || wbuttDisabledFinishOK) {
          nbuff3.Text = "OK";
        }
        else if (wbuttFinishWizzClose) {
          nbuff3.Text = "Assistent beenden";
        }
        else {
          nbuff3.Text = null;
        }
        nbuff3.Visi = (wbuttFinish || wbuttDisabledFinish || wbuttFinishOK || wbuttFinishWizzClose) == true ? Visibility.Visible : Visibility.Collapsed;
        nbuff3.Enabled = (wbuttFinish || wbuttFinishOK || wbuttFinishWizzClose);
        nbuff3.IsDefault = true;
        nbuff3.IsCancel = false;
        OnRealizeBottomButton(NavigBottomBtnID.NavFinish, nbuff3);
      }
      if (initWizButtons == false) {
        // The commit button is realized hidden and disabled once.
        NavigBottomParameter bpara = new NavigBottomParameter("", Visibility.Hidden, false, false, false);
        OnRealizeBottomButton(NavigBottomBtnID.NavCommit, bpara);
      }

      if (initWizButtons == false) {
        initWizButtons = true;
      }
      #endregion
    }

    /// <summary>
    /// Cleanup is forced, so the active page cannot veto and the close is always realized.
    /// </summary>
    public void CloseWizWithCleanup(WizCloseState closedState) {
      Cleanup(true);
      OnRealizeClose(closedState);
    }

    /// <summary>
    /// Enumerates from top to bottom: pushing A then B gives "B/A/"; a page with an empty short
    /// name appears as "?".
    /// </summary>
    public String GetBackStackShortNameDbgInfoString() {
      String buff = "";
      foreach (VMLPageBase page in _PageStack) {
        if (0 < page.ShortName.Length) {
          buff += page.ShortName;
        }
        else {
          buff += "?";
        }
        buff += "/";
      }
      return buff;
    }
    #region internal
    /// <summary>
    /// Null pages are ignored, so the stack only holds real pages.
    /// </summary>
    void PushPageToBackStack(VMLPageBase page) {
      if (page != null) {
        _PageStack.Push(page);
      }
    }

    public void ClearBackStack() {
      _PageStack.Clear();
    }

    VMLPageBase PopPageFromBackStack() {
      VMLPageBase page = null;
      if (_PageStack.Count > 0) {
        page = (VMLPageBase)_PageStack.Pop();
      }
      return page;
    }

    public bool IsPageInBackStack(VMLPageBase page) {
      bool pagefound = false;
      if (_PageStack.Count > 0) {
        if (_PageStack.Contains(page)) {
          pagefound = true;
        }
      }
      return pagefound;
    }

    /// <summary>
    /// Pops entries until the given page has been popped; if it is not on the stack, the whole
    /// stack is emptied. A null argument leaves the stack unchanged.
    /// </summary>
    public void RemovePagesFromBackStack(VMLPageBase removeUpToThisPageInclusive) {
      if (removeUpToThisPageInclusive != null) {
        while (_PageStack.Count > 0) {
          if (removeUpToThisPageInclusive == (VMLPageBase)_PageStack.Pop()) {
            break;
          }
        }
      }
    }

    #endregion
    #endregion
    #endregion
    #endregion

    #region Notify MainApp about page chg / button state chg
    /// <summary>
    /// Fetches the view model for the page's ID from the factory and passes both to the main
    /// object; returns false when the page has no ID or no main object is set, which makes
    /// SetActivePage fall back to the old page.
    /// </summary>
    public virtual bool OnRealizePageView(VMLPageBase newPage) {
      bool realized = false;
      if (newPage.ID != null) {
        VMPageBase vmPage = _ivmFactory.GetVMInstance((int)newPage.ID) as VMPageBase;
        if (_vmlMainBase != null) {
          realized = _vmlMainBase.OnRealizePageView(newPage, vmPage);
        }
      }

      return realized;
    }

    /// <summary>
    /// Default accepts; derived classes override it to react to the stack copy.
    /// </summary>
    public virtual bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage) {
      return true;
    }

    public virtual void OnRealizeClose(WizCloseState closedState) {
      // implement actions to do on close in derived classes
    }

    public virtual bool OnRealizePageCMDDirectNavig(VMLPageBase actPage) {
      return true;
    }

    /// <summary>
    /// Default ignores the button settings and reports success.
    /// </summary>
    public virtual bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara) {
      return true;
    }

    /// <summary>
    /// With no active page the request counts as handled; otherwise the page's OnNext result is
    /// returned.
    /// </summary>
    public virtual bool ImformCmdReqNext() {
      if (_ActVMLPage == null) {
        return true;
      }
      return _ActVMLPage.OnNext();
    }

    public virtual bool ImformCmdReqBack() {
      if (_ActVMLPage == null) {
        return true;
      }
      return _ActVMLPage.OnBack();
    }

    /// <summary>
    /// Applies the active page through a non-forced release so OnApply can veto; only after it
    /// succeeds are all pages cleaned up and the close realized.
    /// </summary>
    public virtual bool ImformCmdReqApplyOK() {
      if (_ActVMLPage == null) {
        return true;
      }

      if (!ReleaseActivePage(false, false)) { // force release false, cancel false
        return false;
      }
      Cleanup(true);
      OnRealizeClose(WizCloseState.ApplyOK);
      return true;
    }

    /// <summary>
    /// OnFinish can veto; after that the release is forced, so it always succeeds and its hooks
    /// cannot stop the close.
    /// </summary>
    public virtual bool ImformCmdReqFinish() {
      if (_ActVMLPage == null) {
        return true;
      }
      if (!_ActVMLPage.OnFinish()) {
        return false;
      }
      if (!ReleaseActivePage(true, false)) { // force release true, cancel false
        return false;
      }
      Cleanup(true);
      OnRealizeClose(WizCloseState.Finish);
      return true;
    }

    /// <summary>
    /// Cancels through OnQueryCancel and OnCancel; a veto keeps the wizard open.
    /// </summary>
    public virtual bool ImformCmdReqCancel() {
      if (_ActVMLPage == null) {
        return true;
      }
      if (!ReleaseActivePage(false, true)) { // force release false, cancel true
        return false;
      }
      Cleanup(true);
      OnRealizeClose(WizCloseState.Cancel);
      return true;
    }

    public virtual bool InformBackStackChange(VPageBackStackInfoStack pageBackStack, VMLPageBase actPage) {
      return true;
    }
    #endregion

    #region PageCalled-Methods   (update ctor of VMLPageBase to register processing several events in this class)
    // only page will decide about the consequences and how to realize
    public virtual void PageCalledOnInitPage(VMLPageBase page) {
      // Links the page and its view model in both directions using the factory; a page without an
      // ID is left unlinked, and a missing view model is only logged.
      if (page != null) {
        if (page.ID != null) {
          VMPageBase vm = _ivmFactory.GetOrCreateVMInstance((int)page.ID) as VMPageBase;

          if (vm != null) {
            page.SetVM(vm);       // proxy link to VM
            vm.SetVML(page);      // proxy link to VML
          }
          else {
            OutputHelper.WriteLine("Error VMLPageManagWizSettings:PageCalledOnInitPage vm = null");
          }
        }
      }
    }

    /// <summary>
    /// These defaults accept or do nothing; derived managers override them to react to page events.
    /// </summary>
    public virtual bool PageCalledOnSetActive(VMLPageBase page) {
      return true;
    }

    public virtual void PageCalledOnShowPage(VMLPageBase page) {
    }

    public virtual bool PageCalledOnKillActive(VMLPageBase page) {
      return true;
    }

    public virtual void PageCalledOnHidePage(VMLPageBase page) {
    }

    public virtual void PageCalledOnCleanupPage(VMLPageBase page) {
    }

    public virtual bool PageCalledOnQueryIsModified(VMLPageBase page) {
      // True only for a non-null page whose IsModified is set.
      return (page != null) && page.IsModified ? true : false;
    }

    public virtual bool PageCalledOnQueryCancel(VMLPageBase page) {
      return true;
    }

    public virtual void PageCalledOnCancel(VMLPageBase page) {
    }

    public virtual bool PageCalledOnApply(VMLPageBase page) {
      return true;
    }

    public virtual void PageCalledOnOK(VMLPageBase page) {
    }

    public virtual bool PageCalledOnNext(VMLPageBase page) {
      return true;
    }

    public virtual bool PageCalledOnNext(VMLPageBase actPage, bool addPrevPage2Stack, bool clearPageStack) {
      return true;
    }

    public virtual bool PageCalledOnBack(VMLPageBase page) {
      return true;
    }

    public virtual bool PageCalledOnFinish(VMLPageBase page) {
      return true;
    }

    public virtual void PageCalledPostOnLoaded(VMLPageBase page) {
    }

    public virtual void PageCalledOnNotifyPage(VMLPageBase page, Object payload) {
    }
    #endregion

    #region Fct pot. moved to VMU, resources also available in GUI?!
    /// <summary>
    /// Default has no resources: an empty string or null for any page and key.
    /// </summary>
    public virtual string GetResourceString(int? pageid, string key) {
      return string.Empty;
    }

    public virtual Object GetResourceObject(int? pageid, string key) {
      return null;
    }
    #endregion

    #region Lifecycle Objects
    public virtual bool Create() {
      return true;
    }
    #endregion

    public VMLMainBase GetVMLMainBase() {
      return _vmlMainBase;
    }
  }
}
