/*
 * Runs a WPS push-button setup for one Wi-Fi adapter and SSID as a wizard page. Activating the
 * page checks the shared parameters, starts waiting for the router's push button and sets up the
 * UI. A button event or the UI button calls OnNext, and StartConfig then runs WPSConfigWorker on a
 * new thread behind a progress dialog, waiting on either the worker's finish handle or a cancel
 * handle. The worker waits for the push button, finds the access point by SSID, runs the WPS link
 * and converts the returned XML profile, storing result and profile in the shared parameter
 * object. Failures travel as WPSConfigException carrying a WPSResult, which is mapped to an error
 * notification and a WPS button visibility; if the adapter is removed, a device wait rebuilds the
 * push-button wait once it returns.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DlgMisc;
using ObmeRia;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.MView;
namespace WizConnectionNS.Pages.PageCnfWLANWPS
{
  /// <summary>
  /// Most lifecycle overrides only forward to the matching PageCalled method; the WPS logic lives
  /// in OnSetActive, OnNext and the event handlers.
  /// </summary>
  public class VMLPageCnfWLANWPS : VMLPageBaseEx<VMPageCnfWLANWPS, WizConnectionParameter>
  {
    public override void OnInitPage()
    {
      base.OnInitPage();
      PageCalledOnInitPage(this);
    }

    /// <summary>
    /// Any null in the chain from param down to AdapterGuid, DeviceID or SSID ends in an exception,
    /// which OnSetActive catches. DeviceParameter is cached here because the worker thread and the
    /// waits read it.
    /// </summary>
    void PrepareParams()
    {
      WizConnectionParameter param = GetParam<WizConnectionParameter>();
      ParameterTester.TestObjectArgumentsOnNull(param, param.VMDPageCnfWLANWPS, param.VMDPageCnfWLANWPS.DeviceParameter, param.VMDPageCnfWLANWPS.DeviceParameter.AdapterGuid, param.VMDPageCnfWLANWPS.DeviceParameter.DeviceID, param.VMDPageCnfWLANWPS.DeviceParameter.SSID);

      // Starting at Error_Undef means GetConfigResult only reports success after WPSSyncWithDevice
      // explicitly stores Success, and a profile from an earlier run cannot be left behind.
      param.VMDPageCnfWLANWPS.Result = VMDPageCnfWLANWPS.WPSResult.Error_Undef;
      param.VMDPageCnfWLANWPS.wpsResultProfile = null;

      _wpsDeviceParams = param.VMDPageCnfWLANWPS.DeviceParameter;
    }

    void SetupUI()
    {
      // Started directly for WPS, the page realizes a commit button with its own label; otherwise
      // it shows the usual back and next buttons.
      if (param._startMode == WizConnectionStartMode.CnfWlanWPS)
      {
        _PM.OnRealizeBottomButton(NavigBottomBtnID.NavCommit,
          new NavigBottomParameter(
            "WPS aktivieren",
                Visibility.Collapsed, true, false, false));
      }
      else
      {
        _PM.SetWizardButtons(
          VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack
          | VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack
          | VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
      }

      // The TitleWSSID resource is a format string whose {0} receives the SSID.
      vm.TitleWSSID.Value = string.Format(
        (string)VMPageCnfWLANWPS.WPSDialogueNotifications.GetRDEntry("TitleWSSID"), _wpsDeviceParams.SSID);
      vm.Error.Value = VMPageCnfWLANWPS.WPSDialogueNotifications.NoError;
    }

    /// <summary>
    /// The three waits are 15 s for discovery, 20 s for the WPS sync and 120 s for the push button;
    /// their sum is the overall dialog timeout.
    /// </summary>
    const int _time_to_wait_on_single_discovery_in_ms = 15000;
    const int _time_to_wait_for_wps_sync_in_ms = 20000;
    const int _wait_for_push_button_time_out = 120000;

    /// <summary>
    /// Initialised when the page is built, so PBEventHandler marshals push-button events back onto
    /// the thread that created the page.
    /// </summary>
    private Dispatcher _currentDispatcher = Dispatcher.CurrentDispatcher;

    /// <summary>
    /// PrepareParams must come first, because the push-button wait is created from the cached
    /// _wpsDeviceParams. On any exception CleanUp disposes whatever was created and the page
    /// refuses activation by returning false.
    /// </summary>
    public override bool OnSetActive()
    {
      try
      {
        PrepareParams();
        _pbWait = PushButtonWait.CreatePushButtonWait(_wpsDeviceParams.AdapterGuid, _wpsDeviceParams.SSID, OutputHelper.WriteLine);
        HookWaitingForPushButton();
        SetupUI();
      }
      catch (Exception e)
      {
        CleanUp();
        OutputHelper.AssertAndWriteLine("Catched exception in OnSetActive of VMLPageCnfWLANWPS: {0}", e.Message);
        return false;
      }

      return PageCalledOnSetActive(this);
    }
    /// <summary>
    /// Work is posted to the dispatcher because the device wait calls this from its own context.
    /// Events for other adapters are ignored; for the configured adapter the device wait is
    /// disposed and cleared, the push-button wait is re-hooked and the WPS button, hidden after
    /// Error_DeviceRemoved, is shown again.
    /// </summary>
    void DeviceFoundHandler(Guid deviceGuid)
    {
      _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
        {
          if (deviceGuid != param.VMDPageCnfWLANWPS.DeviceParameter.AdapterGuid)
          {
            return;
          }
          vm.Error.Value = VMPageCnfWLANWPS.WPSDialogueNotifications.NoError;
          _deviceWait.Dispose();
          _deviceWait = null;
          HookWaitingForPushButton();
          vm.WPSButtonVisibility.Value = Visibility.Visible;
        }));
    }

    /// <summary>
    /// Used only after Error_DeviceRemoved; the wait is kept in _deviceWait so DeviceFoundHandler
    /// and CleanUp can dispose it.
    /// </summary>
    void HookWaitForDevice()
    {
      _deviceWait = WaitOnWLANDevice.StartWaitingOnDevice(DeviceFoundHandler, _wpsDeviceParams.AdapterGuid);
    }

    /// <summary>
    /// Subscribes on every call but starts a wait only when none is alive, so a running wait is
    /// reused; the returned handle is what WaitOnPushButton blocks on.
    /// </summary>
    void HookWaitingForPushButton()
    {
      _pbWait.ButtonActivated += PBEventHandler;
      if (!_pbWait.Alive())
      {
        _pushButtonWaitHandle = _pbWait.StartWaitingForButton();
      }
    }

    /// <summary>
    /// Unsubscribing first means one press starts at most one configuration run. A non-Ok
    /// LastResult is thrown as a WPSConfigException before OnNext is reached.
    /// </summary>
    void PBEventHandler()
    {
      _currentDispatcher.BeginInvoke(DispatcherPriority.Normal, (DispatcherOperationCallback)delegate(object o)
        {
          _pbWait.ButtonActivated -= PBEventHandler;

          try
          {
            if (_pbWait.LastResult != PushButtonWait.Result.Ok)
            {
              WaitOnPushButtonErrorHandler(_pbWait.LastResult);
            }
            OnNext();
          }
          catch (WPSConfigException e)
          {
            OutputHelper.WriteLine("Catched WPSConfigException with Message: {0}",
                                   string.IsNullOrEmpty(e.Message) ? "<none>" : e.Message);
            setResult(e.Result, null);
            vm.Error.Value = GetMatchingErrorDescription(e.Result);
            AdaptUIToWPSResult(e.Result);
            // Adapter removal hides the WPS button and watches for the adapter to come back.
            if (e.Result == VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved)
            {
              HookWaitForDevice();
            }
          }
          catch (Exception e)
          {
            OutputHelper.AssertAndWriteLine("Catched unexpected error: {0}", e.Message);
            setResult(VMDPageCnfWLANWPS.WPSResult.Error_Undef, null);
            vm.Error.Value = GetMatchingErrorDescription(VMDPageCnfWLANWPS.WPSResult.Error_Undef);
          }

          return null;
        }, null);
    }

    public override void OnShowPage()
    {
      PageCalledOnShowPage(this);
    }

    public override bool OnKillActive()
    {
      CleanUp();
      return PageCalledOnKillActive(this);
    }

    public override void OnHidePage()
    {
      PageCalledOnHidePage(this);
    }

    /// <summary>
    /// Shows the cleanup notification and removes the handler before disposing, so a late button
    /// event no longer reaches this page. Both waits are null-checked, so it also works when
    /// OnSetActive failed early.
    /// </summary>
    public void CleanUp()
    {
      vm.Error.Value = VMPageCnfWLANWPS.WPSDialogueNotifications.CleanupNotification;

      if (_pbWait != null)
      {
        _pbWait.ButtonActivated -= PBEventHandler;
        _pbWait.Dispose();
      }

      if (_deviceWait != null)
      {
        _deviceWait.Dispose();
      }
    }

    public override void OnCleanupPage()
    {
      PageCalledOnCleanupPage(this);
    }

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

    /// <summary>
    /// Because &amp;&amp; short-circuits, the wizard only advances when StartConfig returns true,
    /// i.e. the run was not cancelled and ended with Success.
    /// </summary>
    public override bool OnNext()
    {
      return StartConfig() && PageCalledOnNext(this, false, true);
    }

    public override bool OnBack()
    {
      return PageCalledOnBack(this);
    }

    public override bool OnFinish()
    {
      return PageCalledOnFinish(this);
    }

    private static ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

    /// <summary>
    /// Removing the event handler stops a hardware press from starting a second run. The flag makes
    /// WaitOnPushButton, on the worker thread, actively wait for the press.
    /// </summary>
    public void ActivateByUIButton()
    {
      _pbWait.ButtonActivated -= PBEventHandler;

      _activatedByUserPressingUIButton = true;
      OnNext();
    }

    /// <summary>
    /// Called from both the worker thread and the UI thread; the profile is non-null only on
    /// Success.
    /// </summary>
    private void setResult(VMDPageCnfWLANWPS.WPSResult result, WLanProfile profile)
    {
      base.param.VMDPageCnfWLANWPS.Result = result;
      base.param.VMDPageCnfWLANWPS.wpsResultProfile = profile;
    }

    /// <summary>
    /// Error_Canceled maps to NoError, so a cancelled run shows no error. Any unlisted value, such
    /// as Error_Undef or Error_ProfileError, falls to ErrorUndef.
    /// </summary>
    NewErrorDescription GetMatchingErrorDescription(VMDPageCnfWLANWPS.WPSResult result)
    {
      switch (result)
      {
      case VMDPageCnfWLANWPS.WPSResult.Error_NotSupported:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_NotSupported;
      case VMDPageCnfWLANWPS.WPSResult.Error_DeviceNotFound:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_DeviceNotDiscovered;
      case VMDPageCnfWLANWPS.WPSResult.Error_WPSAPNotDiscovered:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_WPSAPNotDiscovered;
      case VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_DeviceRemoved;
      case VMDPageCnfWLANWPS.WPSResult.Error_WlanApi:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_WlanApi;
      case VMDPageCnfWLANWPS.WPSResult.Error_TimeOut:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_TimeOut;
      case VMDPageCnfWLANWPS.WPSResult.Error_PushButtonNotPressed:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_PushButtonNotPressed;
      case VMDPageCnfWLANWPS.WPSResult.Error_Canceled:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.NoError;
      case VMDPageCnfWLANWPS.WPSResult.Error_ConfigFail:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.Error_ConfigFail;
      default:
        return VMPageCnfWLANWPS.WPSDialogueNotifications.ErrorUndef;
      }
    }

    void AdaptUIToWPSResult(VMDPageCnfWLANWPS.WPSResult result)
    {
      SetMatchingWPSButtonVisibility(result);
    }

    /// <summary>
    /// Only Error_DeviceRemoved hides the button, since there is no adapter left to use; every
    /// other result, Success included, shows it.
    /// </summary>
    void SetMatchingWPSButtonVisibility(VMDPageCnfWLANWPS.WPSResult result)
    {
      if (result == VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved)
      {
        vm.WPSButtonVisibility.Value = Visibility.Hidden;
      }
      else
      {
        vm.WPSButtonVisibility.Value = Visibility.Visible;
      }
    }
    /// <summary>
    /// An unsuccessful query and a TimeoutException both become Error_WPSAPNotDiscovered; other
    /// exceptions propagate to WPSSyncWithDevice.
    /// </summary>
    private WPSDiscovery SearchDevice(WPSDeviceParameter dev_param)
    {
      WPSDiscovery wps = null;

      try
      {
        wps = WPSDiscovery.CreateWPSDiscoveryMatchingSSID(dev_param.SSID, OutputHelper.WriteLine);
        wps.ExecuteDiscovery().WaitOnAny(_time_to_wait_on_single_discovery_in_ms);

        if (!wps.HasQueryBeenSuccessful())
        {
          throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_WPSAPNotDiscovered,
            "Discovery has been unsuccessful for {0}", dev_param);
        }
      }
      catch (TimeoutException)
      {
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_WPSAPNotDiscovered,
          "Discovery for {0}, timed out after: {1}ms", dev_param, _time_to_wait_on_single_discovery_in_ms);
      }

      return wps;
    }

    /// <summary>
    /// The using block disposes the connection object even when an exception is thrown. A connect
    /// that misses the 20 s wait becomes Error_TimeOut. The error handler always throws, so the
    /// profile, an XML string, is read only after a successful connection.
    /// </summary>
    private string EstablishWPSLink(WPSDiscovery wps)
    {
      Fendavel.MSystemHlp.OS.HRESULT hrResult = default(Fendavel.MSystemHlp.OS.HRESULT);
      using (WPSCapableDevice wpsCapDev = WPSCapableDevice.CreateWPSConnectionObject(OutputHelper.WriteLine, wps))
      {
        if (!wpsCapDev.ConnectPushButton().WaitOne(_time_to_wait_for_wps_sync_in_ms, false))
        {
          throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_TimeOut,
            "WPS link timed out after: {0}ms", _time_to_wait_for_wps_sync_in_ms);
        }

        if (!wpsCapDev.wasConnectionSuccessful(ref hrResult))
        {
          EstablishWPSLinkErrorHandler(hrResult);
        }
        OutputHelper.WriteLine("Successfully established WPS sync!");

        return wpsCapDev.GetWlanProfile();
      }
    }
    /// <summary>
    /// One specific HRESULT maps to Error_ConfigFail; any other value is logged with an assert and
    /// maps to Error_Undef. The method never returns normally.
    /// </summary>
    void EstablishWPSLinkErrorHandler(Fendavel.MSystemHlp.OS.HRESULT hResult)
    {
      if ((int)hResult == unchecked((int)0x80004005))
      {
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_ConfigFail);
      }

      OutputHelper.AssertAndWriteLine("Got error: {0}", hResult);
      throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_Undef);
    }

    /// <summary>
    /// A false return from XMLToProfile becomes Error_ProfileError.
    /// </summary>
    private WLanProfile ConvertWlanProfile(string profile)
    {
      WLanProfile profileDesc = new Fendavel.MSystemHlp.WLAN.WLanProfile();
      if (!WlanProfileXMLConverter.XMLToProfile(profile, ref profileDesc))
      {
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_ProfileError,
            "Could not convert XML-Profile.");
      }
      else
      {
        return profileDesc;
      }
    }

    /// <summary>
    /// Success and the profile are stored only when discovery, link and conversion all complete.
    /// WPSConfigException must be caught before ApplicationException because it derives from it;
    /// that way its own result survives, and other application errors become Error_ConfigFail.
    /// </summary>
    private void WPSSyncWithDevice()
    {
      try
      {
        WPSDiscovery wps = SearchDevice(_wpsDeviceParams);
        string profile = EstablishWPSLink(wps);
        WLanProfile wlanProfile = ConvertWlanProfile(profile);

        setResult(VMDPageCnfWLANWPS.WPSResult.Success, wlanProfile);
      }
      catch (WPSConfigException)
      {
        throw;
      }
      catch (ApplicationException)
      {
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_ConfigFail);
      }
    }

    /// <summary>
    /// Started from the UI button, the worker clears the flag, starts a wait if none is alive and
    /// blocks up to 120 s, throwing Error_PushButtonNotPressed on timeout. Started from the button
    /// event, the press has already happened, so only LastResult is checked.
    /// </summary>
    private void WaitOnPushButton()
    {
      if (_activatedByUserPressingUIButton)
      {
        _activatedByUserPressingUIButton = false;

        if (!_pbWait.Alive())
        {
          _pushButtonWaitHandle = _pbWait.StartWaitingForButton();
        }

        if (!_pushButtonWaitHandle.WaitOne(_wait_for_push_button_time_out, false))
        {
          throw new WPSConfigException(
            VMDPageCnfWLANWPS.WPSResult.Error_PushButtonNotPressed,
            "Waited push button timed out after: {0}ms", _wait_for_push_button_time_out);
        }
      }

      if (_pbWait.LastResult != PushButtonWait.Result.Ok)
      {
        WaitOnPushButtonErrorHandler(_pbWait.LastResult);
      }
    }

    /// <summary>
    /// Always throws: DeviceRemoved becomes Error_DeviceRemoved, WlanAPIError becomes
    /// Error_WlanApi, and anything else becomes Error_Undef with the raw result in the message.
    /// </summary>
    void WaitOnPushButtonErrorHandler(PushButtonWait.Result res)
    {
      switch (res)
      {
      case PushButtonWait.Result.DeviceRemoved:
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved,
          "The WLAN adapter was removed while in use.");
      case PushButtonWait.Result.WlanAPIError:
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_WlanApi,
          "Error using the windows WLAN Api");
      default:
        throw new WPSConfigException(VMDPageCnfWLANWPS.WPSResult.Error_Undef,
          "Undefined(unexpected) error: {0}", res);
      }
    }

    /// <summary>
    /// Every exception is turned into a Result with a null profile; the ThreadAbortException raised
    /// by CancelOperation becomes Error_Canceled. The finally block sets _workHandle on every path,
    /// which ends the wait in SpinWaitOnHAndles and lets CancelOperation's WaitOne return.
    /// </summary>
    private void WPSConfigWorker()
    {
      try
      {
        // The text goes to the progress dialog through its dispatcher, because this runs on the
        // worker thread.
        SetDialogueText("Bitte Drücken Sie den WLAN-Taster auf Ihrem Router (SSID: {0})", _wpsDeviceParams.SSID);
        WaitOnPushButton();

        SetDialogueText("Die WLAN Einstellungen des Routers werden abgerufen ...");
        WPSSyncWithDevice();
      }
      catch (WPSConfigException e)
      {
        OutputHelper.WriteLine("Catched WPSConfigException with Message: {0}",
                               string.IsNullOrEmpty(e.Message) ? "<none>" : e.Message);
        setResult(e.Result, null);
      }
      catch (ThreadAbortException)
      {
        OutputHelper.WriteLine("Catched thread abort exception.");
        setResult(VMDPageCnfWLANWPS.WPSResult.Error_Canceled, null);
      }
      catch (ApplicationException e)
      {
        OutputHelper.WriteLine("Catched applicatgion exception: {0}", e.Message);
        setResult(VMDPageCnfWLANWPS.WPSResult.Error_Undef, null);
      }
      catch (Exception e)
      {
        OutputHelper.AssertAndWriteLine("Catched unexpected error: {0}", e.Message);
        setResult(VMDPageCnfWLANWPS.WPSResult.Error_Undef, null);
      }
      finally
      {
        _workHandle.Set();
      }
    }

    /// <summary>
    /// A new thread is made for each run; the reference is kept so CancelOperation can abort it.
    /// </summary>
    private void StartWorkerThread()
    {
      _workerThread = new Thread(WPSConfigWorker);
      _workerThread.Start();
    }

    /// <summary>
    /// Fresh auto-reset handles are made for each run and stored at their Handles indexes, so an
    /// index returned by WaitAny converts straight to a Handles value.
    /// </summary>
    private void PrepareHandles()
    {
      _workHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
      _cancelHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
      _waitHandles[(uint)Handles.Worker] = _workHandle;
      _waitHandles[(uint)Handles.Cancel] = _cancelHandle;
    }

    /// <summary>
    /// A cancel click signals the cancel handle, which ends the wait in SpinWaitOnHAndles with the
    /// Cancel index.
    /// </summary>
    void UserCancelHandler(EventArgs a)
    {
      _cancelHandle.Set();
    }

    void SpinWaitOnHAndles(object o, DoWorkEventArgs e)
    {
      // WaitAny returns the index of the signalled handle, so the order of _waitHandles must match
      // the Handles enum. On timeout the push-button wait is closed, and the run is treated as a
      // cancel, so the worker thread is aborted.
      int hndl = WaitHandle.WaitAny(_waitHandles, _overall_dialog_timeout, false);
      if (hndl == WaitHandle.WaitTimeout)
      {
        _pbWait.Close();
        hndl = (int)Handles.Cancel;
      }

      // Example: the worker finishing first gives index 0, which is Worker; a cancel click gives
      // 1, which is Cancel.
      _handleNo = (Handles)(uint)hndl;
    }

    delegate void Action();
    /// <summary>
    /// Formatting happens on the dialog's dispatcher thread, and the call returns without waiting
    /// for it.
    /// </summary>
    void SetDialogueText(string text, params Object[] args)
    {
      _progressDialog.Dispatcher.BeginInvoke(
        (Action)(() =>
          {
            _progressDialog.DialogText = string.Format(text, args);
          }), DispatcherPriority.Normal);
    }

    /// <summary>
    /// Each run gets a new dialog whose cancel event is wired to UserCancelHandler;
    /// CleanupProgressDialog removes that subscription.
    /// </summary>
    void SetupProgressDialog()
    {
      _progressDialog = new DlgTProgress("Starte WPS Konfiguration ... ");

      _progressDialog.Owner = SafeOwner();
      _progressDialog.CancelClickedEvent.GenericEvent += UserCancelHandler;
    }

    /// <summary>
    /// StartConfig reads _handleNo, which SpinWaitOnHAndles sets, as soon as this call returns.
    /// </summary>
    void StartProgressDialogAndWait()
    {
      _progressDialog.RunWorkerThread(SpinWaitOnHAndles);
    }

    void CleanupProgressDialog()
    {
      if (_progressDialog != null)
      {
        _progressDialog.CancelClickedEvent.GenericEvent -= UserCancelHandler;
      }
    }

    /// <summary>
    /// Returns true only for Success; for any other result it also sets the matching error
    /// notification.
    /// </summary>
    bool GetConfigResult()
    {
      if (VMDPageCnfWLANWPS.WPSResult.Success == param.VMDPageCnfWLANWPS.Result)
      {
        return true;
      }
      else
      {
        vm.Error.Value = GetMatchingErrorDescription(param.VMDPageCnfWLANWPS.Result);
      }

      return false;
    }

    /// <summary>
    /// Waiting on the worker handle, which the worker's finally block sets, lets StartConfig
    /// continue only after the worker has recorded Error_Canceled.
    /// </summary>
    void CancelOperation()
    {
      _workerThread.Abort();
      _waitHandles[(uint)Handles.Worker].WaitOne();
    }

    /// <summary>
    /// While another thread holds configLock, the call returns false at once and no second run
    /// starts. Order matters: the dialog and handles must exist before the worker signals them, and
    /// the wait must finish before _handleNo is read.
    /// </summary>
    bool StartConfig()
    {
      if (!Monitor.TryEnter(configLock))
      {
        return false;
      }
      bool retval = false;

      SetupProgressDialog();
      PrepareHandles();
      StartWorkerThread();
      StartProgressDialogAndWait();

      if (Handles.Cancel == _handleNo)
      {
        retval = false;
        CancelOperation();
      }
      else
      {
        retval = GetConfigResult();
        AdaptUIToWPSResult(param.VMDPageCnfWLANWPS.Result);
      }

      // After a run that ended with Error_DeviceRemoved, the button is hidden and the page watches
      // for the adapter, so DeviceFoundHandler can restore the push-button wait.
      if (!retval && param.VMDPageCnfWLANWPS.Result == VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved)
      {
        AdaptUIToWPSResult(VMDPageCnfWLANWPS.WPSResult.Error_DeviceRemoved);
        HookWaitForDevice();
      }

      // The lock is released before the cancel handler is removed.
      Monitor.Exit(configLock);
      CleanupProgressDialog();
      return retval;
    }
    /// <summary>
    /// The values are indexes into _waitHandles. NumberHandles is the array length and the initial
    /// _handleNo, meaning no wait has finished yet.
    /// </summary>
    private enum Handles : uint
    {
      Worker,
      Cancel,
      NumberHandles
    }

    /// <summary>
    /// Carries the WPSResult that the worker stores as the page result. The message constructor
    /// runs string.Format, so placeholders need matching arguments.
    /// </summary>
    private class WPSConfigException : ApplicationException
    {
      public WPSConfigException(VMDPageCnfWLANWPS.WPSResult result)
      {
        Result = result;
      }

      public WPSConfigException(VMDPageCnfWLANWPS.WPSResult result, string message, params object[] args)
        : base(string.Format(message, args))
      {
        Result = result;
      }

      public VMDPageCnfWLANWPS.WPSResult Result { get; private set; }
    }

    PushButtonWait _pbWait = null;
    WaitOnWLANDevice _deviceWait = null;
    EventWaitHandle _pushButtonWaitHandle = null;
    /// <summary>
    /// Set on the UI thread by ActivateByUIButton, then read and cleared by the worker thread in
    /// WaitOnPushButton.
    /// </summary>
    Boolean _activatedByUserPressingUIButton = false;
    Handles _handleNo = Handles.NumberHandles;

    WPSDeviceParameter _wpsDeviceParams;

    Thread _workerThread = null;
    EventWaitHandle _workHandle = null;
    EventWaitHandle _cancelHandle = null;
    EventWaitHandle[] _waitHandles = new EventWaitHandle[(uint)Handles.NumberHandles];

    /// <summary>
    /// The overall wait is the push-button wait plus the discovery wait plus the WPS sync wait:
    /// 120000 + 15000 + 20000 = 155000 ms.
    /// </summary>
    const int _overall_dialog_timeout = _wait_for_push_button_time_out + _time_to_wait_on_single_discovery_in_ms + _time_to_wait_for_wps_sync_in_ms;

    DlgTProgress _progressDialog = null;

    /// <summary>
    /// Per-instance lock that keeps StartConfig runs from overlapping.
    /// </summary>
    object configLock = new object();
  }
}
