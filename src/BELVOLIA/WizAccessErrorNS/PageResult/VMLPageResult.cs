/*
 * Drives the result page of an access-error wizard. When the page activates, it sorts the network
 * adapters reported by the info object into LAN and WLAN lists ordered by adapter state, puts the
 * active default gateway's adapter first when one is found, and preselects the first entry of each
 * list. When the page is shown, it runs the diagnosis on a worker behind a cancellable progress
 * dialog. It then reads error codes, router details and route info for the selected adapters,
 * stores them in the shared wizard parameter, appends them to a persistent error list and pushes
 * them to the view model. OnInitPage must run before that, since it creates the diagnosis logic
 * object and the error list the later steps use.
 */
namespace WizAccessErrorNS.PageResult
{
  using System;
  using System.ComponentModel;

  using ObmeRia.MView.BaseClasses;
  using MCommon;
  using ObmeRia.MView;
  using Fendavel.MInfraIS2.Info;
  using System.Windows;
  using Fendavel.MInfraIS2;
  using WizAccessErrorNS.Shared.Model;
  using System.Collections;
  using WizAccessErrorNS.Shared.View.Helper;
  using WizAccessErrorNS.Shared.MView;
  using DlgMisc;
  using ObmeRia.Model;
  using ObmeRia.MView.Helper;
  using ObmeRia.View.Helper;
  using Visibility = System.Windows.Visibility;

  public class VMLPageResult : VMLPageBaseEx<VMPageResult, WizAccessErrorParameter>
  {
    /// <summary>
    /// Written by DlgProgressWorkerThread with the result of StartDiagnosis and read by
    /// StartErrorDiagnosis once the progress dialog's RunWorkerThread call has returned.
    /// </summary>
    private bool _errorDiagnosisSuccessfull;
    private MInfraISClientInfoMain _misMain;

    /// <summary>
    /// Created in OnInitPage and given two entries, WLAN then LAN, on every successful diagnosis.
    /// </summary>
    private PersistentErrorList<ErrorCode> _persErrorList;
    private ITAHMAppModelMain _lorravexAppModelMain;

    /// <summary>
    /// Per-state counts of LAN adapters placed so far in the current OnSetActive pass.
    /// GetIndex4AdapterStatePrio adds these up to find where each state's block ends in the LAN
    /// list. They are reset only when an adapter list is returned.
    /// </summary>
    private int _count_LAN_L3IP_Up;
    private int _count_LAN_L3IP_Down;
    private int _count_LAN_L2MediaWLan_Down;
    private int _count_LAN_Disabled;
    private int _count_LAN_Error;
    private int _count_LAN_HardwareRemoved;
    private int _count_LAN_NotFoundButInDB;
    private int _count_LAN_NotInit;

    /// <summary>
    /// WLAN counterparts of the LAN counters above, kept separately so that each list gets its own
    /// ordering.
    /// </summary>
    private int _count_WLAN_L3IP_Up;
    private int _count_WLAN_L3IP_Down;
    private int _count_WLAN_L2MediaWLan_Down;
    private int _count_WLAN_Disabled;
    private int _count_WLAN_Error;
    private int _count_WLAN_HardwareRemoved;
    private int _count_WLAN_NotFoundButInDB;
    private int _count_WLAN_NotInit;

    #region VML-Event Handlers... (see Help for explanation)

    /// <summary>
    /// Handles the Event: Page initialization ( VML->OnInitPage() )
    /// </summary>
    public override void OnInitPage()
    {
      // The base initialization runs first. A new diagnosis logic object is then stored in the
      // wizard parameter, where StartErrorDiagnosis, the worker routine and the Update methods all
      // fetch it from.
      base.OnInitPage();
      AccessErrorDiagnosisLogic logic = new AccessErrorDiagnosisLogic();
      this.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic = logic;
      // The running application must implement ITAHMAppModelMain. Otherwise the as-cast yields
      // null and the call on the next line fails.
      _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

      string fullLogfileName = _lorravexAppModelMain.GetErrorAssistentErrorLogPath();
     
      // The folder is everything before the last backslash, so a path such as a\b\log.txt gives
      // a\b. The path must contain a backslash, because a position of -1 would make Substring
      // throw.
      int pos = fullLogfileName.LastIndexOf("\\");
      string folderPath = fullLogfileName.Substring(0, pos);

      this._persErrorList = new PersistentErrorList<ErrorCode>(50, _lorravexAppModelMain.GetErrorAssistentErrorLogPath(), folderPath);

      // Queues a follow-redirects request through the reporting object each time the page is
      // initialized, tagged with the short key passed as the second argument.
      _lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(
        @"http://redirect.example/fehlerassistent/index.php?var=" + @"FA_Open", @"FA");

      PageCalledOnInitPage(this);
    }

    /// <summary>
    /// Handles the Event: Page activation ( VML->OnSetActive() )
    /// </summary>
    public override bool OnSetActive()
    {
      // Wizard-Buttons setzen
      _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);


      // The result page offers only Finish. The abort button in the bottom navigation is collapsed
      // and disabled here.
      _PM.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new ObmeRia.MView.Helper.NavigBottomParameter(null, Visibility.Collapsed, false, false, false));

      // Both lists and the debug error lists are emptied on every activation, so returning to the
      // page rebuilds them instead of appending duplicates.
      this.vm.LAN_NetworkAdapter.Clear();
      this.vm.WLAN_NetworkAdapter.Clear();

      this.vm.DBG_LAN_ErrorItems.Clear();
      this.vm.DBG_WLAN_ErrorItems.Clear();

      // The app model and the info object are fetched again here, so activation doesn't depend on
      // fields left over from an earlier pass.
      _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
      _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();

      Fendavel.MInfraIS2.Info.CMIOB_Adapter[] adapterLst = this._misMain.GetAdapterList();
      // If no adapter list comes back, both lists stay empty and the zero-count branches below
      // show the default headers.
      if (adapterLst != null)
      {
        // The counters must start at zero on each pass. Otherwise GetIndex4AdapterStatePrio would
        // compute positions beyond the freshly cleared lists and Insert would throw.
        this._count_LAN_L3IP_Up = 0;
        this._count_LAN_L3IP_Down = 0;
        this._count_LAN_L2MediaWLan_Down = 0;
        this._count_LAN_Disabled = 0;
        this._count_LAN_Error = 0;
        this._count_LAN_HardwareRemoved = 0;
        this._count_LAN_NotFoundButInDB = 0;
        this._count_LAN_NotInit = 0;

        this._count_WLAN_L3IP_Up = 0;
        this._count_WLAN_L3IP_Down = 0;
        this._count_WLAN_L2MediaWLan_Down = 0;
        this._count_WLAN_Disabled = 0;
        this._count_WLAN_Error = 0;
        this._count_WLAN_HardwareRemoved = 0;
        this._count_WLAN_NotFoundButInDB = 0;
        this._count_WLAN_NotInit = 0;

        string RouterIP;
        Fendavel.MInfraIS2.Info.CMIOB_Adapter adapter;
        Fendavel.MInfraIS2.Info.CMIOB_Connection connection;
        Fendavel.MInfraIS2.Info.CMIOB_IPMac r0;
        bool isLastActiveRouter;
        // The adapter out value is compared below only when gwFound is true, which needs the
        // gateway's adapter to be reported too.
        bool gwFound = this._misMain.GetActiveDefaultGatewayInfo(out RouterIP, out adapter, out connection, out r0, out isLastActiveRouter) && adapter != null;

        // Adapters in any of the three skipped states never reach the lists, so their counters
        // stay at zero here.
        foreach (Fendavel.MInfraIS2.Info.CMIOB_Adapter adapterRef in adapterLst)
        {
          //ignore some adapter objects
          if (adapterRef.AdapterState == AdapterStateValues.HardwareRemoved ||
            adapterRef.AdapterState == AdapterStateValues.NotFoundButInDB ||
            adapterRef.AdapterState == AdapterStateValues.NotInit)
          {
            continue; 
          }

          VMDAdapter vmda = new VMDAdapter();

          // The view-model entry is filled before insertion, so the list only ever holds complete
          // entries.
          vmda.FillFromCMIOB_Adapter(adapterRef);

          if (adapterRef.IsWlan())
          {
            int insertIndex = 0;
            if (gwFound)
            {
              // The gateway's adapter always goes to the front and is counted as L3IP_Up. Later
              // L3IP_Up adapters therefore land after it, and every lower-priority boundary moves
              // down by one.
              if (adapterRef.DeviceID == adapter.DeviceID)
              {
                insertIndex = 0;
                this._count_WLAN_L3IP_Up++;
              }
              else
              {
                // Any WLAN adapter that isn't the gateway adapter is placed by state priority.
                insertIndex = this.GetIndex4AdapterStatePrio(adapterRef.AdapterState, true);
              }
            }
            else
            {
              insertIndex = this.GetIndex4AdapterStatePrio(adapterRef.AdapterState, true);
            }

            // Insert at a computed index rather than Add keeps the list sorted by state while
            // adapters arrive in any order.
            this.vm.WLAN_NetworkAdapter.Insert(insertIndex, vmda);
          }
          else
          {
            int insertIndex = 0;
            if (gwFound)
            {
              // Same placement rule as for WLAN, applied to the LAN list and its counters.
              if (adapterRef.DeviceID == adapter.DeviceID)
              {
                insertIndex = 0;
                this._count_LAN_L3IP_Up++;
              }
              else
              {
                insertIndex = this.GetIndex4AdapterStatePrio(adapterRef.AdapterState, false);
              }
            }
            else
            {
              insertIndex = this.GetIndex4AdapterStatePrio(adapterRef.AdapterState, false);
            }

            // LAN adapters go into their own list using the LAN counters, independent of the WLAN
            // ordering.
            this.vm.LAN_NetworkAdapter.Insert(insertIndex, vmda);
          }
        }
      }

      //Select LAN-Adapters
      //----------------------------------------------------------------
      //----------------------------------------------------------------
      if (this.vm.LAN_NetworkAdapter.Count == 0)
      {
        // With no LAN adapter, only the default header is shown. Selected_LAN_NetworkAdapter is
        // not assigned in this branch.
        this.vm.LAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Visible;
        this.vm.LAN_NetworkAdapterTextblockVisibility.Value = Visibility.Collapsed;
        this.vm.LAN_NetworkAdapterVisibility.Value = Visibility.Collapsed;

      }
      else if(this.vm.LAN_NetworkAdapter.Count == 1)
      {
        // A single adapter is shown as a plain text block, because there is nothing to choose
        // from.
        this.vm.Selected_LAN_NetworkAdapter.Value = this.vm.LAN_NetworkAdapter[0];
        this.vm.LAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Collapsed; 
        this.vm.LAN_NetworkAdapterTextblockVisibility.Value = Visibility.Visible;
        this.vm.LAN_NetworkAdapterVisibility.Value = Visibility.Collapsed;
      }
      else
      {
        //Set first Adapter as default selection..
        this.vm.Selected_LAN_NetworkAdapter.Value = this.vm.LAN_NetworkAdapter[0];
        // With several adapters, the selectable list is shown. The first entry is preselected,
        // which by the ordering above is the gateway adapter or the one in the best state.
        this.vm.LAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Collapsed;
        this.vm.LAN_NetworkAdapterVisibility.Value = Visibility.Visible;
        this.vm.LAN_NetworkAdapterTextblockVisibility.Value = Visibility.Collapsed;
      }

      //Select WLAN-Adapters
      //----------------------------------------------------------------
      //----------------------------------------------------------------
      if (this.vm.WLAN_NetworkAdapter.Count == 0)
      {
        // The WLAN visibility rules mirror the LAN ones: header for none, text block for one,
        // selectable list for several.
        this.vm.WLAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Visible;
        this.vm.WLAN_NetworkAdapterTextblockVisibility.Value = Visibility.Collapsed;
        this.vm.WLAN_NetworkAdapterVisibility.Value = Visibility.Collapsed;

      }
      else if (this.vm.WLAN_NetworkAdapter.Count == 1)
      {
        // The single WLAN adapter becomes the selection that StartErrorDiagnosis reads later.
        this.vm.Selected_WLAN_NetworkAdapter.Value = this.vm.WLAN_NetworkAdapter[0];
        this.vm.WLAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Collapsed;
        this.vm.WLAN_NetworkAdapterTextblockVisibility.Value = Visibility.Visible;
        this.vm.WLAN_NetworkAdapterVisibility.Value = Visibility.Collapsed;
      }
      else
      {
        //Set first Adapter as default selection..
        this.vm.Selected_WLAN_NetworkAdapter.Value = this.vm.WLAN_NetworkAdapter[0];
        this.vm.WLAN_NetworkAdapterDefaultHeaderVisibility.Value = Visibility.Collapsed;
        this.vm.WLAN_NetworkAdapterVisibility.Value = Visibility.Visible;
        this.vm.WLAN_NetworkAdapterTextblockVisibility.Value = Visibility.Collapsed;
      }

      // The page's own work is done, and the base hook decides the activation result.
      return PageCalledOnSetActive(this);
    }

    /// <summary>
    /// Handles the Event: Page show (is called at the end of VMLPageManag::ShowPage()) ( VML->OnShowPage() )
    /// </summary>
    public override void OnShowPage()
    {
      // Diagnosis runs on show rather than on activation, because it reads the adapter selections
      // that OnSetActive has just made. Its return value is not used here.
      StartErrorDiagnosis();

      PageCalledOnShowPage(this);
    }

    /// <summary>
    /// Handles the Event: Page deactivation ( VML->OnKillActive() )
    /// </summary>
    public override bool OnKillActive()
    {
      return PageCalledOnKillActive(this);
    }

    /// <summary>
    /// Handles the Event: Page hide (is called before OnKillActive, inverse to order of OnShowPage) ( VML->OnHidePage() )
    /// </summary>
    public override void OnHidePage()
    {
      PageCalledOnHidePage(this);
    }

    /// <summary>
    /// Handles the Event: Page cleaning (is called e.g. after PropSheet canceled, or inverse order to OnInitPage) ( VML->OnCleanupPage() )
    /// </summary>
    public override void OnCleanupPage()
    {
      PageCalledOnCleanupPage(this);
    }

    /// <summary>
    /// These overrides, down to OnFinish, forward each remaining wizard event to the matching
    /// PageCalled hook and add no logic of their own.
    /// </summary>
    public override bool OnQueryIsModified()
    {
      return PageCalledOnQueryIsModified(this);
    }

    public override bool OnQueryCancel()
    {
      return PageCalledOnQueryCancel(this);
    }

    public override void OnCancel()
    {
      PageCalledOnCancel(this);
    }

    public override bool OnApply()
    {
      return PageCalledOnApply(this);
    }

    public override void OnOK()
    {
      PageCalledOnOK(this);
    }

    public override bool OnNext()
    {
      return PageCalledOnNext(this);
    }

    public override bool OnBack()
    {
      return PageCalledOnBack(this);
    }

    public override bool OnFinish()
    {
      return PageCalledOnFinish(this);
    }

    /// <summary>
    /// Records in the shared parameter that the wizard should end by starting a connection for a
    /// new WLAN, then asks the page manager to finish.
    /// </summary>
    public bool OnCreateNewWLANConnection()
    {
      this.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartWizConnection4NewWLAN;
      this._PM.ImformCmdReqFinish();

      return true;
    }

    #endregion

    #region Private logic

    /// <summary>
    /// Starts the process of diagnosing what went wrong when accessing the internet
    /// </summary>
    /// <returns></returns>
    private bool StartErrorDiagnosis()
    {
      // Stays false on cancel or on a failed diagnosis, so true means the parameter and the view
      // model were both updated.
      bool returnValue = false;

      // The progress dialog is owned by the wizard window, can be cancelled, and runs over a
      // progress range of 0 to 100.
      DlgTProgress dlgPreparation = new DlgTProgress();
      HelperWindow.SetWndOwnerSafe(dlgPreparation, this._PM.wndOwnable);
      dlgPreparation.DialogText = "Fehlerdiagnose wird durchgeführt...";
      dlgPreparation.CancelAllowed = true;
      DlgProgressSettings dps = new DlgProgressSettings();
      dps.StartIncValue = 0;
      dps.EndIncValue = 100;

      // DlgProgressWorkerThread is the work routine. Its outcome reaches this method only through
      // _errorDiagnosisSuccessfull and the logic object in the parameter.
      dlgPreparation.RunWorkerThread(dps, DlgProgressWorkerThread);

      // A cancelled run skips all reading, so the parameter keeps whatever it held before.
      if (!dlgPreparation.Cancelled)
      {

        if (_errorDiagnosisSuccessfull)
        {
          // One logic object answers both the LAN and the WLAN queries, keyed by the adapter's
          // DeviceID.
          var dataContainerLAN = this.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

          #region get LAN diagnosis

          // These defaults are used when no LAN adapter is selected. GenerateData and the error
          // list still receive them.
          ErrorCode errorCodeLAN = ErrorCode.L1000;
          string RouterModelNameLAN = string.Empty;
          string LastConnctionErrorLAN = string.Empty;
          string ErrorContentLAN = string.Empty;
          int countLan = 0;

          if (this.vm.Selected_LAN_NetworkAdapter.Value != null)
          {
            errorCodeLAN = dataContainerLAN.GetLanErrorCode(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
            RouterModelNameLAN = dataContainerLAN.GetRouterModelName(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
            LastConnctionErrorLAN = dataContainerLAN.GetRouterLastConnctionError(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
            ErrorContentLAN = dataContainerLAN.GetRouterLastAuthErrorInfo(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
            this.GetParam<WizAccessErrorParameter>()._Current_GatewayIP = dataContainerLAN.GetGatewayIP(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
            // The DSL connection lookup is not tied to a device, and its count is returned through
            // countLan.
            this.GetParam<WizAccessErrorParameter>()._PPPoE_DSL_Connection = dataContainerLAN.GetExistingRASDSLConnection(out countLan);
            this.GetParam<WizAccessErrorParameter>()._icountPPPoE_DSL_Connection = countLan;
          }

          #endregion

          #region Get WLAN Diagnosis

          // These defaults are used when no WLAN adapter is selected.
          ErrorCode errorCodeWLAN = ErrorCode.W1000;
          string RouterModelNameWLAN = string.Empty;
          string LastConnctionErrorWLAN = string.Empty;
          string ErrorContentWLAN = string.Empty;
          string bestAvailableWLANProflileName = string.Empty;
          int countWLAN = 0;

          if (this.vm.Selected_WLAN_NetworkAdapter.Value != null)
          {
            errorCodeWLAN = dataContainerLAN.GetWLanErrorCode(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
            RouterModelNameWLAN = dataContainerLAN.GetRouterModelName(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
            LastConnctionErrorWLAN = dataContainerLAN.GetRouterLastConnctionError(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
            ErrorContentWLAN = dataContainerLAN.GetRouterLastAuthErrorInfo(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
            // Returns the best matching WLAN profile name and reports the number of profiles
            // through countWLAN.
            bestAvailableWLANProflileName = dataContainerLAN.GetExistingWLANProfile(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID, out countWLAN);
            // When both adapters are selected, the three assignments from here on replace those
            // made in the LAN block, so the parameter ends up with the WLAN adapter's gateway IP
            // and a fresh DSL lookup.
            this.GetParam<WizAccessErrorParameter>()._Current_GatewayIP = dataContainerLAN.GetGatewayIP(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
            this.GetParam<WizAccessErrorParameter>()._PPPoE_DSL_Connection = dataContainerLAN.GetExistingRASDSLConnection(out countLan);
            this.GetParam<WizAccessErrorParameter>()._icountPPPoE_DSL_Connection = countLan;
          }

          #endregion

          // These values are stored even without a selected WLAN adapter, in which case they are
          // the empty name and zero.
          this.GetParam<WizAccessErrorParameter>()._bestAvailableWLANProflileName = bestAvailableWLANProflileName;
          this.GetParam<WizAccessErrorParameter>()._icountWLANProflile = countWLAN;

          // The second argument marks WLAN. Only the WLAN data gets the profile name, and the LAN
          // data gets an empty string in that position.
          this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN = ErrorCodeDataGenerator.GenerateData(errorCodeLAN, false, RouterModelNameLAN, LastConnctionErrorLAN, string.Empty, ErrorContentLAN);
          this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN = ErrorCodeDataGenerator.GenerateData(errorCodeWLAN, true, RouterModelNameWLAN, LastConnctionErrorWLAN, bestAvailableWLANProflileName, ErrorContentWLAN);

          //add details for severe WLAN errors
          string errMsgWLAN =  this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN.ErrorMessage;
          // For these three WLAN codes, the router's last auth error text is appended to the
          // stored message. For other codes, it goes into GenerateData only.
          if (errorCodeWLAN == ErrorCode.W8421 ||
            errorCodeWLAN == ErrorCode.W8422 || errorCodeWLAN == ErrorCode.W8423)
          {
            errMsgWLAN = errMsgWLAN + " Details: " + ErrorContentWLAN;
          }
          // The list entry is timestamped now, and each diagnosis adds one WLAN entry and then one
          // LAN entry.
          this._persErrorList.Add(new ErrorInformation<ErrorCode>(DateTime.Now, errorCodeWLAN, errMsgWLAN));

          //add details for severe LAN errors
          string errMsgLAN = (this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN.ErrorMessage);
          // The LAN side uses its own three codes for appending the auth error details.
          if (errorCodeLAN == ErrorCode.L9421 ||
            errorCodeLAN == ErrorCode.L9422 ||
            errorCodeLAN == ErrorCode.L9423
            )
          {
            errMsgLAN = errMsgLAN + " Details: " + ErrorContentLAN;
          }
          this._persErrorList.Add(new ErrorInformation<ErrorCode>(DateTime.Now, errorCodeLAN, errMsgLAN));

          // These flags stay null when no adapter of that kind is selected, and SetErrorCodeData
          // receives that null.
          bool? isBestWLANRoute = null;
          bool? isBestLANRoute = null;

          if (this.vm.Selected_LAN_NetworkAdapter.Value != null)
          {
            isBestLANRoute = dataContainerLAN.IsBestRoute(this.vm.Selected_LAN_NetworkAdapter.Value.DeviceID);
          }

          if (this.vm.Selected_WLAN_NetworkAdapter.Value != null)
          {
            isBestWLANRoute = dataContainerLAN.IsBestRoute(this.vm.Selected_WLAN_NetworkAdapter.Value.DeviceID);
          }

          // The view model gets the same data objects that were stored in the parameter, so the
          // page shows what the later wizard steps read.
          this.vm.SetErrorCodeData(this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN, false, isBestLANRoute);
          this.vm.SetErrorCodeData(this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN, true, isBestWLANRoute);

          // Set only after a successful diagnosis, as the last change made to the view model.
          this.vm.expandAlways = true;

          returnValue = true;
        }
        else
        {
          returnValue = false;
        }
      }
      else
      {
        returnValue = false;
      }


      // Detaches the progress dialog from the wizard window once the diagnosis run is over, on
      // every path.
      dlgPreparation.Owner = null;

      return returnValue;
    }


    /// <summary>
    /// Starts the thread to collect information
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
    {
      // The logic object is the one stored by OnInitPage, so OnInitPage must have run before the
      // dialog starts this routine.
      var dataContainer = this.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

      // A fresh list on every run keeps entries from an earlier diagnosis out of the new result.
      dataContainer._FADiagnosisErrorList = new ArrayList();
      _errorDiagnosisSuccessfull = dataContainer.StartDiagnosis();
    }

    /// <summary>
    /// Recomputes the LAN result for the given device alone. It replaces ErrorCodeDataContainerLAN
    /// and refreshes the view, without touching the gateway IP, the DSL values or the error list.
    /// </summary>
    internal void UpdateLANInformation(string DeviceID)
    {
      var dataContainerLAN = this.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

      ErrorCode errorCodeLAN = dataContainerLAN.GetLanErrorCode(DeviceID);
      string RouterModelNameLAN = dataContainerLAN.GetRouterModelName(DeviceID);
      string LastConnctionErrorLAN = dataContainerLAN.GetRouterLastConnctionError(DeviceID);
      string ErrorContentLAN = dataContainerLAN.GetRouterLastAuthErrorInfo(DeviceID);
      // The route flag is asked for directly, so here it is whatever IsBestRoute returns for this
      // device.
      bool? isBestLANRoute = dataContainerLAN.IsBestRoute(DeviceID);

      //Update datacontainer
      this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN = ErrorCodeDataGenerator.GenerateData(errorCodeLAN, false, RouterModelNameLAN, LastConnctionErrorLAN, string.Empty, ErrorContentLAN);

      //Update UI
      this.vm.SetErrorCodeData(this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN, false, isBestLANRoute);
    }

    /// <summary>
    /// Recomputes the WLAN result for the given device. The profile name goes into the generated
    /// data, but the parameter's profile fields and the error list are left as they are.
    /// </summary>
    internal void UpdateWLANInformation(string DeviceID)
    {
      var dataContainerLAN = this.GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

      ErrorCode errorCodeWLAN = dataContainerLAN.GetWLanErrorCode(DeviceID);
      int countWlan = 0;
      string RouterModelNameWLAN = dataContainerLAN.GetRouterModelName(DeviceID);
      string LastConnctionErrorWLAN = dataContainerLAN.GetRouterLastConnctionError(DeviceID);
      string bestAvailableWLANProflileName = dataContainerLAN.GetExistingWLANProfile(DeviceID, out countWlan);
      string ErrorContentWLAN = dataContainerLAN.GetRouterLastAuthErrorInfo(DeviceID);
      bool? isBestWLANRoute = dataContainerLAN.IsBestRoute(DeviceID);

      //Update datacontainer
      this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN = ErrorCodeDataGenerator.GenerateData(errorCodeWLAN, true, RouterModelNameWLAN, LastConnctionErrorWLAN, bestAvailableWLANProflileName, ErrorContentWLAN);

      //Update UI
      this.vm.SetErrorCodeData(this.GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN, true, isBestWLANRoute);
    }

    /// <summary>
    /// Returns where an adapter with the given state belongs in its list and counts it. The
    /// priority order is L3IP_Up, L2MediaWLan_Down, L3IP_Down, Disabled, Error, HardwareRemoved,
    /// NotFoundButInDB, NotInit, and the index is the sum of the counts for that state and all
    /// states before it. For example, LAN adapters arriving as Disabled, L3IP_Up, L3IP_Down get
    /// index 0, then 0, then 1, giving the order Up, Down, Disabled. Any other state gets index 0
    /// and is not counted.
    /// </summary>
    internal int GetIndex4AdapterStatePrio(AdapterStateValues AdapterState, bool wlan)
    {
      int insertIndex = 0;
      

      // Each branch reads the current count before incrementing it, so adapters in the same state
      // keep their arrival order.
      if (AdapterState == AdapterStateValues.L3IP_Up)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up;
          this._count_WLAN_L3IP_Up++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up;
          this._count_LAN_L3IP_Up++;
        }
      }
      else if (AdapterState == AdapterStateValues.L2MediaWLan_Down)
      {
        // Positions of the form sum-of-earlier-blocks plus own count are never larger than the
        // current list length, so Insert stays in range as long as the counters match the list.
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down;
          this._count_WLAN_L2MediaWLan_Down++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down;
          this._count_LAN_L2MediaWLan_Down++;
        }
      }
      else if (AdapterState == AdapterStateValues.L3IP_Down)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down;
          this._count_WLAN_L3IP_Down++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down;
          this._count_LAN_L3IP_Down++;
        }
      }
      else if (AdapterState == AdapterStateValues.Disabled)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down + this._count_WLAN_Disabled;
          this._count_WLAN_Disabled++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down + this._count_LAN_Disabled;
          this._count_LAN_Disabled++;
        }
      }
      else if (AdapterState == AdapterStateValues.Error)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down + this._count_WLAN_Disabled + this._count_WLAN_Error;
          this._count_WLAN_Error++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down + this._count_LAN_Disabled + this._count_LAN_Error;
          this._count_LAN_Error++;
        }
      }
      else if (AdapterState == AdapterStateValues.HardwareRemoved)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down + this._count_WLAN_Disabled + this._count_WLAN_Error + this._count_WLAN_HardwareRemoved;
          this._count_WLAN_HardwareRemoved++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down + this._count_LAN_Disabled + this._count_LAN_Error + this._count_LAN_HardwareRemoved;
          this._count_LAN_HardwareRemoved++;
        }
      }
      else if (AdapterState == AdapterStateValues.NotFoundButInDB)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down + this._count_WLAN_Disabled + this._count_WLAN_Error + this._count_WLAN_HardwareRemoved + this._count_WLAN_NotFoundButInDB;
          this._count_WLAN_NotFoundButInDB++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down + this._count_LAN_Disabled + this._count_LAN_Error + this._count_LAN_HardwareRemoved + this._count_LAN_NotFoundButInDB;
          this._count_LAN_NotFoundButInDB++;
        }
      }
      else if (AdapterState == AdapterStateValues.NotInit)
      {
        if (wlan)
        {
          insertIndex = this._count_WLAN_L3IP_Up + this._count_WLAN_L2MediaWLan_Down + this._count_WLAN_L3IP_Down + this._count_WLAN_Disabled + this._count_WLAN_Error + this._count_WLAN_HardwareRemoved + this._count_WLAN_NotFoundButInDB + this._count_WLAN_NotInit;
          this._count_WLAN_NotInit++;
        }
        else
        {
          insertIndex = this._count_LAN_L3IP_Up + this._count_LAN_L2MediaWLan_Down + this._count_LAN_L3IP_Down + this._count_LAN_Disabled + this._count_LAN_Error + this._count_LAN_HardwareRemoved + this._count_LAN_NotFoundButInDB + this._count_LAN_NotInit;
          this._count_LAN_NotInit++;
        }
      }

      return insertIndex;
    }

    /// <summary>
    /// Records in the shared parameter that the wizard should end by starting the browser, then
    /// asks the page manager to finish.
    /// </summary>
    public bool OnStartInternet()
    {
      this.GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.BrowserStart;
      this._PM.ImformCmdReqFinish();

      return true;
    }

    internal void DBGUpdateLANErrorInformation(string DeviceID, ErrorCode DbgErrorcode)
    {
    }

    internal void DBGUpdateWLANErrorInformation(string DeviceID, ErrorCode DbgErrorcode)
    {
    }

    #endregion
  }
}
