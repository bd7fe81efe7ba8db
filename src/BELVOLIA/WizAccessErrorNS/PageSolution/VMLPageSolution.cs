/*
 * Drives the access-error wizard's solution page. Activation chooses the device and LAN or WLAN
 * mode, and may run Check4Problems. Check4Problems blocks on a progress dialog whose worker thread
 * waits for adapter state changes and then starts the diagnosis. It turns the result into an
 * error-code data container in the shared wizard parameter, logs it, and either shows it through
 * DisplayGuiData or jumps to the result page. Adapter change events are queued onto the GUI
 * dispatcher and set one of three AutoResetEvents that the worker threads wait on. The
 * _solveSolutionActive and _isAktivateAdapterActive flags choose which event is set, so the action
 * methods set them before starting their own workers.
 */
#region using

using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using DlgManagerNS;
using DlgMisc;
using MCommon;
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using WizAccessErrorNS.Shared.MView;
using WizAccessErrorNS.Shared.Model;
using WizAccessErrorNS.Shared.View.Helper;
using MCommon.NMNetwAdaptAdminHelper;
using System.Windows.Interop;

#endregion

#region WizAccessErrorNS.PageSolution

namespace WizAccessErrorNS.PageSolution
{
    /// <summary>
    /// Description for VMLPageSolution.
    /// </summary>
    public class VMLPageSolution : VMLPageBaseEx<VMPageSolution, WizAccessErrorParameter>
    {
        /// <summary>
        /// Page indices passed to SetActivePage. 8 is used by OnBack and BtnBacktoResult. 6 is used
        /// when Check4Problems gets a second result without a solution in the same category.
        /// </summary>
        private const int PageIndexSolutions = 8;
        private const int PageIndexResult = 6;

        private ITAHMAppModelMain _lorravexAppModelMain;
        private MInfraISClientInfoMain _misMain;
        private PersistentErrorList<ErrorCode> _persErrorList;
        /// <summary>
        /// All three events start unsignaled. The change handler sets the first when not solving,
        /// and DlgProgressWorkerThread waits on it. It sets the second or third when an adapter
        /// reaches L3IP_Up during an adapter or DHCP activation.
        /// </summary>
        private AutoResetEvent _autresEventadapterstatechanged = new AutoResetEvent(false);
        private AutoResetEvent _autresEventAktivateNetwAdapter = new AutoResetEvent(false);
        private AutoResetEvent _autresEventAktivateDHCPNetwAdapter = new AutoResetEvent(false);
        /// <summary>
        /// Written by the activation worker threads and read on the calling thread after
        /// RunWorkerThread returns. _retActivateNetwAdapter also gates the DHCP worker's waits.
        /// </summary>
        private NMNetwAdaptAdmin_ReturnValues _retActivateDHCPNetwAdapter;
        private NMNetwAdaptAdmin_ReturnValues _retActivateNetwAdapter;
        private MInfraISClientInfoCBImpl _misCB;
        /// <summary>
        /// True while ActivateNetwAdapter or ActivateDHCP4NetwAdapter runs. The change handler then
        /// sets the activation events instead of the state-changed event that Check4Problems waits
        /// on.
        /// </summary>
        private bool _solveSolutionActive;
        /// <summary>
        /// Device whose adapter events are followed. Null lets the change handler adopt an adapter
        /// that leaves the Disabled or WLAN-down state. The worker reloads this field from the
        /// parameter after the additional-solution check.
        /// </summary>
        private string _actDeviceID;
        /// <summary>
        /// Set on the diagnosis worker thread and read by Check4Problems only when the dialog was
        /// not cancelled, because a cancelled worker returns before assigning it.
        /// </summary>
        private bool _errorDiagnosisSuccessfull;
        /// <summary>
        /// Category and code of the last result shown. Check4Problems compares against the category
        /// to decide whether a repeated "no solution" result should go back to the result page.
        /// DisplayGuiData uses the code so a success is reported only on the change from nooblenor
        /// to online.
        /// </summary>
        private string _LastErrorCategory;
        private ErrorCode _LastErrorCode;
        /// <summary>
        /// Chooses which activation event an IP-up change sets: true for ActivateNetwAdapter, false
        /// for ActivateDHCP4NetwAdapter.
        /// </summary>
        private bool _isAktivateAdapterActive;

        #region Methods

        #region VMLPageBaseEx Members

        /// <summary>
        /// Stores a new AccessErrorDiagnosisLogic in the shared parameter so every later diagnosis,
        /// lookup and reset on this page uses that one instance. The callback and info objects are
        /// cached only when the application implements ITAHMAppModelMain. Otherwise _misCB stays
        /// null and no adapter events are subscribed.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();

            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            AccessErrorDiagnosisLogic errorDiagnosisLogic = new AccessErrorDiagnosisLogic();
            GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic = errorDiagnosisLogic;

            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            if (_lorravexAppModelMain != null)
            {
                _misCB = _lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
                _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }

            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Returns false and cancels the page in two cases: there is no device ID and no detected
        /// hybrid router, or the router path runs Check4Problems and it fails. Only a successful
        /// activation subscribes to adapter changes.
        /// </summary>
        public override bool OnSetActive()
        {
            bool success = false;

            // Finish stays disabled while this page is shown.
            _PM.SetWizardButtons(
                VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledFinish |
                VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);

            _actDeviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;

            if (!string.IsNullOrEmpty(_actDeviceID))
            {
                success = true;
                // With a known device, the error log is created from the log path alone.
                _persErrorList = new PersistentErrorList<ErrorCode>(50,
                    _lorravexAppModelMain.GetErrorAssistentErrorLogPath());
            }
            else if (string.IsNullOrEmpty(_actDeviceID))
            {
                // Without a device, the log also gets the directory of the log path: the text
                // before the last backslash. For example, a log path of C:\d\log.xml gives C:\d.
                // The page-open report is queued only in this case.
                string path = _lorravexAppModelMain.GetErrorAssistentErrorLogPath();
                int pos1 = path.LastIndexOf("\\");
                string newPath = path.Substring(0, pos1);
                _persErrorList = new PersistentErrorList<ErrorCode>(50,
                    _lorravexAppModelMain.GetErrorAssistentErrorLogPath(), newPath);
                _lorravexAppModelMain.GetIDorroLorReporting().
                    EnqueueDorroLorFollowRedirects("http://redirect.example/fehlerassistent/index.php?var=" + "FA_Open", "FA");
            }

            Fendavel.MInfraIS2.Info.CMIOB_TR64Router activeTR64Rtr =
                _misMain.GetActiveTR64Router4RouterTyp(InfoRouterType.TR64_SP_Hybrid);

            // A detected hybrid router overrides the device ID with its last-seen adapter and
            // writes it back to the parameter, so the worker and the action methods use that
            // adapter.
            if (activeTR64Rtr != null &&
                activeTR64Rtr._Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
            {
                _actDeviceID = activeTR64Rtr.DeviceIDAdapterLastSeen_Ref;
                GetParam<WizAccessErrorParameter>()._Current_DeviceID = _actDeviceID;

                // The two flags are set as an exclusive pair. DisplayGuiData needs one of them set
                // and throws otherwise.
                if (_misMain.GetAdapter4ID(_actDeviceID, true).IsWlan())
                {
                    GetParam<WizAccessErrorParameter>().Check4WLANProblem = true;
                    GetParam<WizAccessErrorParameter>().Check4LANProblem = false;
                }
                else
                {
                    GetParam<WizAccessErrorParameter>().Check4LANProblem = true;
                    GetParam<WizAccessErrorParameter>().Check4WLANProblem = false;
                }

                // Replaces the success from the device-ID check with the diagnosis outcome.
                success = Check4Problems();
            }
            if (!success)
            {
                PageCalledOnCancel(this);
                return success;
            }

            // The handler is added here and removed in OnKillActive. Delegate removal matches by
            // target and method, so the new delegate there removes this subscription.
            if (_misCB != null)
            {
                _misCB.InfoCMIOB_Adapter_Changed +=
                            new EventHandler<MISCBCustomEventArgs<CMIOB_Adapter>>
                                (misCB_InfoCMIOB_Adaper_Changed);
            }

            _solveSolutionActive = false;

            // Shows the abort button. DisplayGuiData collapses it again when the connection is
            // restored.
            _PM.OnRealizeBottomButton(
                NavigBottomBtnID.NavAbort,
                new NavigBottomParameter(
                    _PM.AbortButtonText,
                    System.Windows.Visibility.Visible,
                    true,
                    false,
                    true
                )
            );


            // When Check4Problems already displayed the data, _LastErrorCode already holds the
            // current code here. An online result is therefore not reported a second time.
            DisplayGuiData();

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Jumps straight to page 8 without the base back handling that OnBack adds.
        /// </summary>
        public void BtnBacktoResult()
        {
            _PM.SetActivePage(PageIndexSolutions, false, true);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Clearing _LastErrorCategory to an empty string ensures the first diagnosis after the
        /// next activation shows its data: its category differs from the empty string, unless
        /// GetErrorCodeCategory itself returns an empty string.
        /// </summary>
        public override bool OnKillActive()
        {
            vm.SolutionDetails.Value = null;
            _solveSolutionActive = false;
            if (_misCB != null)
            {
                _misCB.InfoCMIOB_Adapter_Changed -=
                            new EventHandler<MISCBCustomEventArgs<CMIOB_Adapter>>
                                (misCB_InfoCMIOB_Adaper_Changed);
            }
            _LastErrorCategory = "";
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Clears the solution details from the view model before the base cleanup.
        /// </summary>
        public override void OnCleanupPage()
        {
            vm.SolutionDetails.Value = null;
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
        /// Next reruns the diagnosis. A cancelled or unsuccessful run cancels the page instead of
        /// advancing.
        /// </summary>
        public override bool OnNext()
        {
            bool bresult = Check4Problems();

            if (bresult == true)
            {
                return PageCalledOnNext(this);
            }
            else
            {
                PageCalledOnCancel(this);
                bresult = false;
                return bresult;
            }
        }

        /// <summary>
        /// Moves to the solutions page before the base back handling runs.
        /// </summary>
        public override bool OnBack()
        {
            _PM.SetActivePage(PageIndexSolutions, false, true);
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }

        #endregion VMLPageBaseEx Members

        /// <summary>
        /// Returns false when the dialog is cancelled or the diagnosis did not succeed. Otherwise
        /// it returns true, whether it displayed the new data or switched to the result page. A
        /// successful run stores a LAN or WLAN container in the parameter, adds one entry to the
        /// persistent error list, and compares the result's category with the last one shown.
        /// </summary>
        private bool Check4Problems()
        {
            bool returnValue = false;
            DlgTProgress dlg = new DlgTProgress();
            // Owning the dialog makes it appear over the wizard window.
            HelperWindow.SetWndOwnerSafe(dlg, _PM.wndOwnable);
            dlg.DialogText = "Fehlerdiagnose wird durchgeführt. Dieser Vorgang kann bis zu zwanzig Sekunden dauern.";
            dlg.CancelAllowed = true;
            DlgProgressSettings ps = new DlgProgressSettings();
            ps.StartIncValue = 0;
            ps.EndIncValue = 100;
            //Start blocking operation
            dlg.RunWorkerThread(ps, DlgProgressWorkerThread);

            if (!dlg.Cancelled)
            {
                AccessErrorDiagnosisLogic errorDiagnosisLogic =
                    GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

                if (_errorDiagnosisSuccessfull)
                {
                    ErrorCode errorCode = ErrorCode.INIT;
                    if (GetParam<WizAccessErrorParameter>().Check4LANProblem)
                    {
                        //lan
                        string deviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;
                        string routerModelName = string.Empty;
                        string connectionError = string.Empty;
                        string authError = string.Empty;

                        // The LAN path also stores the gateway IP and the existing PPPoE/DSL
                        // connection and its count in the parameter for later pages and actions.
                        errorCode = errorDiagnosisLogic.GetLanErrorCode(deviceID);
                        int existingPPPoEDSLConnections = 0;
                        routerModelName = errorDiagnosisLogic.GetRouterModelName(deviceID);
                        connectionError = errorDiagnosisLogic.GetRouterLastConnctionError(deviceID);
                        authError = errorDiagnosisLogic.GetRouterLastAuthErrorInfo(deviceID);
                        GetParam<WizAccessErrorParameter>()._Current_GatewayIP = errorDiagnosisLogic.GetGatewayIP(deviceID);
                        GetParam<WizAccessErrorParameter>()._PPPoE_DSL_Connection = errorDiagnosisLogic.GetExistingRASDSLConnection(out existingPPPoEDSLConnections);
                        GetParam<WizAccessErrorParameter>()._icountPPPoE_DSL_Connection = existingPPPoEDSLConnections;


                        // For a hybrid result, the hybrid error code replaces the LAN code. The
                        // container is then built from that code plus the additional code. This
                        // code is what gets logged and categorised below.
                        FADiagnosisErrorClass hybrid = errorDiagnosisLogic.GetErrorFADiagnosisErrorClass(deviceID);
                        if (hybrid._isHybrid)
                        {
                            errorCode = hybrid._Errorcode;
                            GetParam<WizAccessErrorParameter>()
                                .ErrorCodeDataContainerLAN =
                            ErrorCodeDataGenerator.GenerateDataHybrid(
                            hybrid._Errorcode,
                            hybrid._ErrorcodeAdditional, false, routerModelName, connectionError, string.Empty, authError);
                        }
                        else
                        {
                            GetParam<WizAccessErrorParameter>()
                                .ErrorCodeDataContainerLAN =
                                    ErrorCodeDataGenerator.GenerateData(
                                    errorCode, false, routerModelName,
                                    connectionError, string.Empty, authError);
                        }

                        // The auth-error detail is appended only to the logged message, not to the
                        // container. For example, a message "A" and an authError "B" are logged as
                        // "A Details: B".
                        string msg = GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN.ErrorMessage;
                        if (errorCode == ErrorCode.L9421 ||
                            errorCode == ErrorCode.L9422 ||
                            errorCode == ErrorCode.L9423 ||
                            errorCode == ErrorCode.H9421 ||
                            errorCode == ErrorCode.H9422 ||
                            errorCode == ErrorCode.H9423)
                        {
                            msg = msg + " Details: " + authError;
                        }

                        // The entry is timestamped with local time.
                        _persErrorList.Add(new ErrorInformation<ErrorCode>(
                                DateTime.Now, errorCode, msg));
                    }
                    else if (GetParam<WizAccessErrorParameter>().Check4WLANProblem)
                    {
                        //wlan
                        errorCode = errorDiagnosisLogic.GetWLanErrorCode(GetParam<WizAccessErrorParameter>()._Current_DeviceID);
                        string deviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;
                        string routerModelName = string.Empty;
                        string connectionError = string.Empty;
                        string authError = string.Empty;

                        int existingPPPoEDSLConnections = 0;
                        int existingWLANProfiles = 0;
                        routerModelName = errorDiagnosisLogic.GetRouterModelName(deviceID);
                        connectionError = errorDiagnosisLogic.GetRouterLastConnctionError(deviceID);
                        authError = errorDiagnosisLogic.GetRouterLastAuthErrorInfo(deviceID);
                        GetParam<WizAccessErrorParameter>()._PPPoE_DSL_Connection = errorDiagnosisLogic.GetExistingRASDSLConnection(out existingPPPoEDSLConnections);
                        GetParam<WizAccessErrorParameter>()._icountPPPoE_DSL_Connection = existingPPPoEDSLConnections;
                        // Only the WLAN path looks up the best-fitting existing WLAN profile and
                        // the profile count. The profile name is passed to GenerateData only in
                        // the non-hybrid branch.
                        string bestFitWLANProfile = errorDiagnosisLogic.GetExistingWLANProfile(deviceID, out existingWLANProfiles);
                        GetParam<WizAccessErrorParameter>()._bestAvailableWLANProflileName = bestFitWLANProfile;
                        GetParam<WizAccessErrorParameter>()._icountWLANProflile = existingWLANProfiles;

                        FADiagnosisErrorClass hybrid = errorDiagnosisLogic.GetErrorFADiagnosisErrorClass(deviceID);
                        if (hybrid._isHybrid)
                        {
                            errorCode = hybrid._Errorcode;
                            GetParam<WizAccessErrorParameter>()
                                .ErrorCodeDataContainerWLAN =
                            ErrorCodeDataGenerator.GenerateDataHybrid(
                            hybrid._Errorcode,
                            hybrid._ErrorcodeAdditional, false, routerModelName, connectionError, string.Empty, authError);
                        }
                        else
                        {
                            GetParam<WizAccessErrorParameter>()
                                .ErrorCodeDataContainerWLAN =
                                    ErrorCodeDataGenerator.GenerateData(
                                    errorCode, false, routerModelName,
                                    connectionError, bestFitWLANProfile, authError);
                        }

                        string msg = GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN.ErrorMessage;
                        if (errorCode == ErrorCode.W8421 ||
                            errorCode == ErrorCode.W8422 ||
                            errorCode == ErrorCode.W8423 ||
                            errorCode == ErrorCode.H9421 ||
                            errorCode == ErrorCode.H9422 ||
                            errorCode == ErrorCode.H9423)
                        {
                            msg = msg + " Details: " + authError;
                        }

                        _persErrorList.Add(new ErrorInformation<ErrorCode>(
                                DateTime.Now, errorCode, msg));
                    }

                    // The result is displayed when a solution is available, the category differs
                    // from the last one shown, or the code is L0000 or W0000. Only a no-solution
                    // result in the same category goes to the result page. For example, the first
                    // run after activation is compared against an empty category, so it is
                    // displayed. An immediate repeat of the same no-solution category goes to page
                    // 6.
                    string categoryAct = errorDiagnosisLogic.GetErrorCodeCategory(errorCode);

                    if ((!errorDiagnosisLogic._IsNoSolutionAvailable) ||
                        (_LastErrorCategory != categoryAct) ||
                        (errorCode == ErrorCode.L0000) ||
                        (errorCode == ErrorCode.W0000)
                        )
                    {
                        //direct to another state
                        DisplayGuiData();
                        returnValue = true;
                    }
                    else
                    {
                        //no solutions -> return to result
                        dlg.Owner = null;
                        dlg = null;

                        // Returns true, so OnNext still calls PageCalledOnNext after the page
                        // switch.
                        _PM.SetActivePage(PageIndexResult, false, true);
                        return true;
                    }
                }
            }
            else
            {
                returnValue = false;
            }
            // Releases the owner link once the dialog has finished.
            dlg.Owner = null;
            dlg = null;
            return returnValue;
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread started by the progress dialog. It runs the
        /// additional LAN or WLAN check, rereads the device ID that the check may have changed, and
        /// waits for adapter changes according to the current code. It then runs the real or the
        /// test diagnosis. Every wait checks CancellationPending once per second and returns before
        /// the diagnosis when cancellation was requested.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(2, "Bitte warten...");

            AccessErrorDiagnosisLogic errorDiagnosisLogic =
               GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

            ErrorCode errorCode = ErrorCode.INIT;
            if (GetParam<WizAccessErrorParameter>().Check4LANProblem)
            {
                errorDiagnosisLogic.check4additionalLANSolutions(_actDeviceID);
                _actDeviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;
                errorCode = errorDiagnosisLogic.GetErrorCode(_actDeviceID);
            }
            else if (GetParam<WizAccessErrorParameter>().Check4WLANProblem)
            {
                errorDiagnosisLogic.check4additionalWLANSolutions(_actDeviceID);
                _actDeviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;
                errorCode = errorDiagnosisLogic.GetErrorCode(_actDeviceID);
            }

            // For the listed codes, the worker waits up to 15 one-second slices for a state
            // change. If one arrives, L3000, W3000 and W4000 wait up to 2 s for a second change
            // and then sleep 10 s if it came. The other listed codes wait up to another 10
            // one-second slices. For example, for L2000 with a change at about 3 s and none
            // afterwards, the worker spends about 13 s before diagnosing. Any other code gets only
            // the 15-second wait. When no change arrives, the diagnosis runs anyway after about 15
            // s.
            switch (errorCode)
            {
                case ErrorCode.INIT:
                case ErrorCode.L1000:
                case ErrorCode.L4000A:
                case ErrorCode.L2000:
                case ErrorCode.W1000:
                case ErrorCode.W2000:
                case ErrorCode.W4000:
                case ErrorCode.L3000:
                case ErrorCode.L4000B:
                case ErrorCode.W3000:
                    {
                        // The reset discards a signal left from an earlier change, so only changes
                        // after this point end the wait.
                        _autresEventadapterstatechanged.Reset();
                        int i = 0;
                        bool ret = false;
                        for (i = 0; i < 15 && ret == false; i++)
                        {
                            ret = _autresEventadapterstatechanged.WaitOne(1000);

                            if (worker.CancellationPending) return;
                        }

                        // Clears a signal that arrived after the wait ended, so it cannot end the
                        // next wait early.
                        _autresEventadapterstatechanged.Reset();

                        if (ret == true)
                        {
                            switch (errorCode)
                            {
                                case ErrorCode.L3000:
                                case ErrorCode.W3000:
                                case ErrorCode.W4000:
                                case ErrorCode.L5200:
                                    {
                                        if (_autresEventadapterstatechanged.WaitOne(2000) == true)
                                        {
                                            System.Threading.Thread.Sleep(10000);
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        int i1 = 0;
                                        bool ret1 = false;
                                        for (i1 = 0; i1 < 10 && ret1 == false; i1++)
                                        {
                                            ret1 = _autresEventadapterstatechanged.WaitOne(1000);

                                            if (worker.CancellationPending) return;
                                        }

                                        _autresEventadapterstatechanged.Reset();
                                        break;
                                    }
                            }

                        }
                        break;
                    }
                default:
                    {
                        _autresEventadapterstatechanged.Reset();
                        int i = 0;
                        bool ret = false;
                        for (i = 0; i < 15 && ret == false; i++)
                        {
                            ret = _autresEventadapterstatechanged.WaitOne(1000);

                            if (worker.CancellationPending) return;
                        }
                        _autresEventadapterstatechanged.Reset();
                        break;
                    }
            }

            // Test mode takes the next error code from DBGSetNextErrorCode instead of running
            // StartDiagnosis. Either result becomes the flag Check4Problems reads.
            if (!GetParam<WizAccessErrorParameter>().isAccessErrorTestting)
            {
                _errorDiagnosisSuccessfull = errorDiagnosisLogic.StartDiagnosis();
            }
            else
            {
                _errorDiagnosisSuccessfull = errorDiagnosisLogic.DBGSetNextErrorCode(GetParam<WizAccessErrorParameter>()._Current_DeviceID);
            }
        }

        /// <summary>
        /// Shows the LAN or WLAN container. The view model's second argument is true for WLAN. It
        /// then records the shown category and code for the next comparison and stores the code in
        /// the parameter, where OpenTcpIpProperties reads it.
        /// </summary>
        private void DisplayGuiData()
        {
            AccessErrorDiagnosisLogic errorDiagnosisLogic =
                    GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic;

            ErrorCodeDataContainer errorCodeDataContainer = null;

            if (GetParam<WizAccessErrorParameter>().Check4LANProblem)
            {
                errorCodeDataContainer = GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerLAN;
                vm.SetErrorCodeData(errorCodeDataContainer, false);
            }
            else if (GetParam<WizAccessErrorParameter>().Check4WLANProblem)
            {
                errorCodeDataContainer = GetParam<WizAccessErrorParameter>().ErrorCodeDataContainerWLAN;
                vm.SetErrorCodeData(errorCodeDataContainer, true);
            }
            else
            {
                //no wlan and no lan
                throw new NotSupportedException("not set if to solve lan or wlan problem");
            }

            // Success is reported only on the change from a nooblenor code to an online code. The
            // report carries the previous code. After success, Next is disabled and Cancel is
            // hidden.
            if ((_LastErrorCode != ErrorCode.L0000) && (_LastErrorCode != ErrorCode.W0000))
            {
                // H0000 counts as online here too. For example, with last code W3000 and a new
                // W0000, the report carries W3000 with a success suffix, and the result becomes
                // INetAvailable.
                if ((errorCodeDataContainer.ErrorCode == ErrorCode.W0000) ||
                               (errorCodeDataContainer.ErrorCode == ErrorCode.L0000) ||
                               (errorCodeDataContainer.ErrorCode == ErrorCode.H0000)
                               )
                {
                    //we are online so we had a successfull repair
                    //throw event to dorrolor
                    _lorravexAppModelMain.GetIDorroLorReporting().
                        EnqueueDorroLorFollowRedirects("http://redirect.example/fehlerassistent/index.php?var=" + _LastErrorCode.ToString() + "_Success", "FA");
                    GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.INetAvailable;
                    _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledNext);
                    _PM.OnRealizeBottomButton(
                            NavigBottomBtnID.NavAbort, new NavigBottomParameter(
                                null,
                                System.Windows.Visibility.Collapsed, false, false, false));
                }
            }

            // These are updated after the success check, so the check compares against the
            // previously shown code.
            _LastErrorCategory = errorDiagnosisLogic.GetErrorCodeCategory(errorCodeDataContainer.ErrorCode);
            _LastErrorCode = errorCodeDataContainer.ErrorCode;
            GetParam<WizAccessErrorParameter>()._DorrolorErrorCode = errorCodeDataContainer.ErrorCode;
        }

        /// <summary>
        /// The work is queued onto the GUI dispatcher, so the flags and the device ID are read on
        /// that thread. If no dispatcher is set, the event is dropped. The handler reacts to events
        /// for the current device or, with no current device, for an adapter whose last state was
        /// Disabled or WLAN-down.
        /// </summary>
        private void misCB_InfoCMIOB_Adaper_Changed(object sender, MISCBCustomEventArgs<CMIOB_Adapter> e)
        {
            if (_guiDispatcher != null)
            {
                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new DispatcherOperationCallback(
                        delegate
                        {
                            if (_actDeviceID == e.Data.DeviceID ||
                                (_actDeviceID == null &&
                                  e.Data._LastAdapterState == AdapterStateValues.Disabled) ||
                                (_actDeviceID == null &&
                                  e.Data._LastAdapterState == AdapterStateValues.L2MediaWLan_Down))
                            {
                                // During an activation, only a change to L3IP_Up matters. It
                                // releases the activation worker that matches
                                // _isAktivateAdapterActive.
                                if (_solveSolutionActive)
                                {
                                    if (_isAktivateAdapterActive)
                                    {
                                        if (e.Data.AdapterState == AdapterStateValues.L3IP_Up)
                                        {

                                            _autresEventAktivateNetwAdapter.Set();
                                        }
                                    }
                                    else
                                    {
                                        if (e.Data.AdapterState == AdapterStateValues.L3IP_Up)
                                        {
                                            _autresEventAktivateDHCPNetwAdapter.Set();
                                        }
                                    }
                                }
                                else if ((e.Data._LastAdapterState == AdapterStateValues.L3IP_Up &&
                                    e.Data._AdapterState != AdapterStateValues.L3IP_Up) ||
                                    (e.Data._LastAdapterState == AdapterStateValues.L3IP_Up &&
                                    e.Data._AdapterState != AdapterStateValues.L3IP_Up) ||
                                    (e.Data._LastAdapterState == AdapterStateValues.L3IP_Up &&
                                    e.Data._AdapterState != AdapterStateValues.L3IP_Up) ||
                                    (e.Data._LastAdapterState == AdapterStateValues.L3IP_Up &&
                                    e.Data._AdapterState != AdapterStateValues.L3IP_Up) ||
                                    (e.Data._LastAdapterState == AdapterStateValues.L3IP_Up &&
                                    e.Data._AdapterState != AdapterStateValues.L3IP_Up))
                                {
                                    // Losing L3IP_Up ends the diagnosis worker's wait for a state
                                    // change.
                                    _autresEventadapterstatechanged.Set();
                                }
                                else if ((_actDeviceID == null &&
                                      e.Data._LastAdapterState == AdapterStateValues.Disabled &&
                                      e.Data._AdapterState != AdapterStateValues.Disabled) ||
                                      (_actDeviceID == null &&
                                      e.Data._LastAdapterState == AdapterStateValues.L2MediaWLan_Down &&
                                      e.Data._AdapterState != AdapterStateValues.L2MediaWLan_Down))
                                {
                                    // An adapter that leaves Disabled or WLAN-down becomes the
                                    // current device in the parameter. DlgProgressWorkerThread
                                    // reloads _actDeviceID from the parameter, so it picks this
                                    // adapter up.
                                    GetParam<WizAccessErrorParameter>()._Current_DeviceID = e.Data.DeviceID;
                                    _autresEventadapterstatechanged.Set();
                                }
                            }
                            return null;
                        }), null);
            }
        }

        /// <summary>
        /// The flags are set before the worker starts so IP-up events go to
        /// _autresEventAktivateNetwAdapter. On success the diagnosis runs again and, when it
        /// returns true, the data is shown once more. On failure the return value is shown in an
        /// error box. A cancelled dialog skips both.
        /// </summary>
        public void ActivateNetwAdapter()
        {
            _isAktivateAdapterActive = true;
            _solveSolutionActive = true;
            DlgTProgress dlg = new DlgTProgress();
            dlg.CancelAllowed = true;
            dlg.Title = "Netzmanger";
            dlg.DialogText = "Der Adapter wird aktiviert...";
            DlgProgressSettings ps = new DlgProgressSettings();
            ps.StartIncValue = 0;
            ps.EndIncValue = 100;
            //Start blocking operation
            dlg.RunWorkerThread(ps, DlgProgress_ActivateNetwAdapter_WorkerThread);

            if (!dlg.Cancelled)
            {
                if (_retActivateNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success)
                {
                    if (Check4Problems() == true)
                    {
                        DisplayGuiData();
                    }
                }
                else
                {
                    _lorravexAppModelMain.MessageBox(_PM.wndOwnable, "Netzmanger",
                        "Der Adapter konnte nicht aktiviert werden! Fehler " + _retActivateNetwAdapter,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
            _solveSolutionActive = false;
        }

        /// <summary>
        /// Enables the adapter of the current device by its WMI GUID. errorTest is false, so the
        /// first argument is true. On success it waits at most 500 ms for IP-up and continues
        /// either way. It then clears _solveSolutionActive so the following Check4Problems again
        /// receives state-change signals.
        /// </summary>
        private void DlgProgress_ActivateNetwAdapter_WorkerThread(object sender, DoWorkEventArgs e)
        {
            Fendavel.MInfraIS2.Info.CMIOB_Adapter adapt =
                _lorravexAppModelMain.GetMInfraISClientInfoMain().GetAdapter4ID(_actDeviceID, true);
            bool errorTest = false;
            _retActivateNetwAdapter = NMNetwAdaptAdminHelper.EnableNWAdapter(!errorTest, adapt.wmiGUID.ToString());

            if (_retActivateNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success)
            {
                if (_autresEventAktivateNetwAdapter.WaitOne(500))
                {
                    _autresEventAktivateNetwAdapter.Reset();
                }
                _solveSolutionActive = false;
            }
        }

        /// <summary>
        /// Same flow as ActivateNetwAdapter, but _isAktivateAdapterActive is false so IP-up events
        /// set the DHCP event. The flag is cleared before Check4Problems so its worker's waits
        /// receive state-change signals.
        /// </summary>
        public void ActivateDHCP4NetwAdapter()
        {
            _isAktivateAdapterActive = false;
            _solveSolutionActive = true;
            DlgTProgress dlg = new DlgTProgress();
            dlg.CancelAllowed = true;
            dlg.Title = "Netzmanger";
            dlg.DialogText = "\"IP-Adresse automatisch beziehen\" wird aktiviert...";
            DlgProgressSettings ps = new DlgProgressSettings();
            ps.StartIncValue = 0;
            ps.EndIncValue = 100;
            //Start blocking operation
            dlg.RunWorkerThread(ps, DlgProgress_ActivateDHCP4NetwAdapter_WorkerThread);

            if (!dlg.Cancelled)
            {
                if (_retActivateDHCPNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success)
                {
                    _solveSolutionActive = false;

                    if (Check4Problems() == true)
                    {
                        DisplayGuiData();
                    }
                }
                else
                {
                    _lorravexAppModelMain.MessageBox(_PM.wndOwnable, "Netzmanger",
                        "Das automatische Beziehen der IP-Addresse konnte nicht aktiviert werden! Fehler " + _retActivateDHCPNetwAdapter,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
            _solveSolutionActive = false;
        }

        /// <summary>
        /// Waits only when both the DHCP call and the value left by the last ActivateNetwAdapter
        /// run report Success. It then waits up to 10 s for a first IP-up and, if one came, up to
        /// 30 s for a second. For example, a first signal at 4 s with no second one takes about 34
        /// s.
        /// </summary>
        private void DlgProgress_ActivateDHCP4NetwAdapter_WorkerThread(object sender, DoWorkEventArgs e)
        {
            bool errorTest = false;
            _retActivateDHCPNetwAdapter = NMNetwAdaptAdminHelper.EnableNWAdapterDHCP(!errorTest, _actDeviceID);

            if ((_retActivateDHCPNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success) && (_retActivateNetwAdapter == NMNetwAdaptAdmin_ReturnValues.Success))
            {
                if (_autresEventAktivateDHCPNetwAdapter.WaitOne(10000))
                {
                    if (_autresEventAktivateDHCPNetwAdapter.WaitOne(30000))
                    {
                        _autresEventAktivateDHCPNetwAdapter.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the adapter's first IPv4 default gateway when one exists. It then stores the
        /// gateway-UI result and closes the wizard as successful. It does nothing when no
        /// application model was found.
        /// </summary>
        public void OpenGatewayWebUI()
        {
            string deviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;

            if (_lorravexAppModelMain != null)
            {
                Fendavel.MInfraIS2.Info.CMIOB_Adapter adapt =
                    _lorravexAppModelMain.GetMInfraISClientInfoMain().GetAdapter4ID(deviceID, true);

                if ((adapt.DefaultIPGatewayIPv4 != null) &&
                    (adapt.DefaultIPGatewayIPv4.Length > 0))
                {
                    GetParam<WizAccessErrorParameter>()._Current_GatewayIP = adapt.DefaultIPGatewayIPv4[0];
                }

                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartOpenGatewayGUI;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        /// <summary>
        /// Stores the LTE availability result and closes the wizard as successful.
        /// </summary>
        public void OpenLTE_Verfuegbarkeit_UI()
        {
            GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.BrowserStart_w_LTE_Availablity;
            _PM.CloseWizWithCleanup(WizCloseState.Successful);
        }

        /// <summary>
        /// Stores the LTE sender map result and closes the wizard as successful.
        /// </summary>
        public void OpenLTE_Sender_Map_UI()
        {
            GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.BrowserStart_w_LTE_Sender_Map;
            _PM.CloseWizWithCleanup(WizCloseState.Successful);
        }

        /// <summary>
        /// Queues a report carrying the last code shown by DisplayGuiData. It then opens the TCP/IP
        /// properties dialog for the current adapter's WMI GUID, with the wizard window's handle
        /// passed as a string for ownership.
        /// </summary>
        public void OpenTcpIpProperties()
        {
            string prefixVar = "http://redirect.example/fehlerassistent/index.php?var=";
            _lorravexAppModelMain.GetIDorroLorReporting().
                EnqueueDorroLorFollowRedirects(prefixVar + GetParam<WizAccessErrorParameter>()._DorrolorErrorCode.ToString() + "_OpenTCP_IP_Dialog", "FA");
            MInfraISClientInfoMain imiMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            if (imiMain != null)
            {
                string nwGUID = imiMain.GetAdapter4ID(GetParam<WizAccessErrorParameter>()._Current_DeviceID,
                    true).wmiGUID.ToString();
                WindowInteropHelper wih = new WindowInteropHelper(_PM.wndOwnable);
                string handle = wih.Handle.ToString();
                NMNetwAdaptAdminHelper.OpenTCPIPPropertiesDialog(nwGUID, handle);
            }
        }

        /// <summary>
        /// Same gateway lookup as OpenGatewayWebUI, but stores the StartAAK result before closing
        /// the wizard.
        /// </summary>
        public void StartAAK()
        {
            string deviceID = GetParam<WizAccessErrorParameter>()._Current_DeviceID;

            if (_lorravexAppModelMain != null)
            {
                Fendavel.MInfraIS2.Info.CMIOB_Adapter adapt =
                _lorravexAppModelMain.GetMInfraISClientInfoMain().GetAdapter4ID(deviceID, true);

                if ((adapt.DefaultIPGatewayIPv4 != null) &&
                    (adapt.DefaultIPGatewayIPv4.Length > 0))
                {
                    GetParam<WizAccessErrorParameter>()._Current_GatewayIP = adapt.DefaultIPGatewayIPv4[0];
                }

                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartAAK;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        /// <summary>
        /// This method and the three StartWizConnCnf methods each store one result and close the
        /// wizard only when an application model was found.
        /// </summary>
        public void StartRASDialing()
        {
            if (_lorravexAppModelMain != null)
            {
                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.LANDSL_RasDial;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        /// <summary>
        /// Stores the WLAN dial result and closes the wizard without checking for an application
        /// model.
        /// </summary>
        public void StartWLANDialing()
        {
            GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.WLAN_Dial;
            _PM.CloseWizWithCleanup(WizCloseState.Successful);
        }

        public void StartWizConnCnfNew()
        {
            if (_lorravexAppModelMain != null)
            {
                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartWizConnection4New;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        public void StartWizConnCnfNewWLAN()
        {
            if (_lorravexAppModelMain != null)
            {
                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartWizConnection4NewWLAN;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        public void StartWizConnCnfNewDSL()
        {
            if (_lorravexAppModelMain != null)
            {
                GetParam<WizAccessErrorParameter>()._WizAccessErrorResult = WizAccessErrorResult.StartWizConnection4NewDSL;
                _PM.CloseWizWithCleanup(WizCloseState.Successful);
            }
        }

        /// <summary>
        /// Any selector result other than Abort or None resets the current device's error code and
        /// reruns the diagnosis. Its return value is not used here.
        /// </summary>
        public void ShowGrafic(bool bWLAN)
        {
            DlgRouterWiringSelectorResult retval =
                DlgRouterWiringSelector.Show(_PM.wndOwnable, bWLAN);

            if (retval != DlgRouterWiringSelectorResult.Abort && retval != DlgRouterWiringSelectorResult.None)
            {
                GetParam<WizAccessErrorParameter>().AccessErrorDiagnosisLogic.ResetErrorCode(_actDeviceID);
                Check4Problems();
            }
        }

        #endregion Methods
    }
}
#endregion
