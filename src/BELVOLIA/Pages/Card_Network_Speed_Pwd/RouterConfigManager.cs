/*
 * Runs router operations from the UI: WAN reconnect, reboot, credential check and EasySupport
 * switching. Each one runs on a progress dialog's background worker and returns a
 * TR64_ReturnValues code. Each public entry point stores the router, user and password (and for
 * EasySupport the target state) in instance fields, creates a DlgTProgress and runs a private
 * worker. That worker reads the fields, calls the ITRtrAgentClientWrapper chosen by
 * TRtrAgentClientWrapperManagement and writes its outcome into _TR64_ReturnValues, which the entry
 * point returns. After a successful reconnect or reboot the workers poll the application's
 * MainState_Snap until a best router with internet appears or a timeout ends. The OnCMDBtn_
 * methods add password prompts around reconnect and reboot and prompt again while the router
 * answers Authorization_Error.
 */
using System;
using System.ComponentModel;
using System.Windows;

using DlgManagerNS;
using Fendavel.CommonUtils;
using ObmeRia.MView.Helper;
using ObmeRia.View.AttachedProperties;
using ObmeRia.MView;
using MView = ObmeRia.MView;
using static DlgManagerNS.DlgPassword;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    /// <summary>
    /// Holds per-call state in fields shared between a public entry point and the worker it starts.
    /// One instance should therefore drive only one dialog operation at a time, or the second call
    /// would overwrite the first call's router, credentials and result.
    /// </summary>
    public class RouterConfigManager
    {

        #region Members

        /// <summary>
        /// Router the current operation targets. The entry points set it before the worker starts,
        /// and the credential-check worker may replace it with the snapshot's best router while
        /// polling.
        /// </summary>
        private MView.VMDRouter _router;
        /// <summary>
        /// Progress dialog of the running operation. It is null outside an operation, so
        /// BreakRoutermanagementCall only cancels a dialog that is currently open.
        /// </summary>
        private DlgMisc.DlgTProgress _dlg;
        /// <summary>
        /// Outcome written by whichever worker ran last. The entry points read it after
        /// RunWorkerThread returns, and OnCMDBtn_Reboot_Speedport also reads it directly.
        /// </summary>
        public TR64_ReturnValues _TR64_ReturnValues;
        /// <summary>
        /// Credentials passed to the wrapper by the workers. They are copied from the entry point's
        /// arguments before the dialog starts.
        /// </summary>
        private string _routerUser;
        private string _routerPwd;
        /// <summary>
        /// Target EasySupport state, set by SetEasySupportState and read only by its worker.
        /// </summary>
        private bool _newEasysupportState;

        /// <summary>
        /// Application object viewed as the model, used for the MainState_Snap polling, MisMain and
        /// MessageBox calls.
        /// </summary>
        protected readonly ObmeRia.Model.IOM2b_ModelMain _om2bMM;

        /// <summary>
        /// Set by BreakRoutermanagementCall. It is cleared only by a polling loop that sees it, and
        /// that loop then records AbortedBeforeCheck.
        /// </summary>
        private bool _breakPending;
        /// <summary>
        /// Seconds the reconnect worker keeps polling for router and internet after a successful
        /// reconnect call.
        /// </summary>
        private const int TIMEOUTRouterRERECONNECT = 20;
        /// <summary>
        /// Seconds the reboot worker polls for the router to return. A third of it (60 s) is first
        /// spent just waiting for the router to go down.
        /// </summary>
        private const int TIMEOUTBEFOREREBOOT = 180;
        private const int TIMEOUTSetEasySupportState = 20;

        #endregion Members

        #region Ctor and basics

        /// <summary>
        /// The as-cast leaves _om2bMM null if the running application does not implement
        /// IOM2b_ModelMain.
        /// </summary>
        public RouterConfigManager()
        {
            _om2bMM = Application.Current as ObmeRia.Model.IOM2b_ModelMain;
            _breakPending = false;
        }

        public void Dispose()
        {
        }


        /// <summary>
        /// Interrupts a running operation in three ways: it asks the router's wrapper to break its
        /// call, flags the polling loops, and cancels the open progress dialog.
        /// </summary>
        public void BreakRoutermanagementCall(ObmeRia.MView.VMDRouter router)
        {
            // The type pattern also filters out a null wrapper, which GetTRtrWrapper returns only
            // for a null router.
            if (router != null && TRtrAgentClientWrapperManagement.GetTRtrWrapper(router) is ITRtrAgentClientWrapper wrapper)
                wrapper.BreakRouterCall(router);

            // The flag is seen only by the reconnect and reboot polling loops. The
            // credential-check and EasySupport workers do not look at it.
            _breakPending = true;
            // Null-conditional, because _dlg is cleared once an operation finishes.
            _dlg?.Cancel();
        }

        #endregion Ctor and basics

        #region Public methods

        /// <summary>
        /// perform wan reconnect
        /// </summary>
        /// <returns>result of the reconnect</returns>
        public TR64_ReturnValues RouterWANReconnect(Window owner, MView.VMDRouter router, string routerUser, string routerPwd)
        {
            // owner, router and routerPwd are passed to the null check, but routerUser is not part
            // of it.
            ParameterTester.TestObjectArgumentsOnNull(owner, router, routerPwd);

            // These fields must be filled before RunWorkerThread, since the worker reads them
            // rather than receiving them as arguments.
            _routerUser = routerUser;
            _routerPwd = routerPwd;

            _router = router;

            // The dialog allows cancel, so the worker's final CancellationPending check can turn
            // the result into AbortedBeforeCheck.
            _dlg = new DlgMisc.DlgTProgress(owner)
            {
                Title = MViewStrings.ID_NetworkConfiguration
            };
            bool b = HelperWindow.SetWndOwnerSafe(_dlg, owner);

            _dlg.DialogText = MViewStrings.ID_Network_ReconnectWAN;
            _dlg.CancelAllowed = true;
            _dlg.RotateCounterClockwise = true;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings
            {
                StartIncValue = 0,
                EndIncValue = 100
            };

            // The worker writes its result into _TR64_ReturnValues, which is returned below after
            // this call comes back.
            _dlg.RunWorkerThread(progressSettings, RouterReconnect_DlgProgressWorkerThread);

            // Detaching the owner and clearing _dlg ends the operation. A later
            // BreakRoutermanagementCall then has no dialog to cancel.
            bool res = HelperWindow.RemoveWndOwnerSafe(_dlg);
            _dlg.Owner = null;
            _dlg = null;

            // Returns whatever the worker left. If it never got past the wrapper call, this is the
            // Error it preset or the wrapper's own code.
            return _TR64_ReturnValues;
        }

        /// <summary>
        /// Calls the wrapper's RouterReconnect and, only on Success, polls for up to
        /// TIMEOUTRouterRERECONNECT seconds until the model reports a best router with internet.
        /// The result ends as Success, OfflineAfterReboot, RouterNotFoundAfterReboot or
        /// AbortedBeforeCheck.
        /// </summary>
        private void RouterReconnect_DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            DlgMisc.DlgProgressSettings progressSettings = (DlgMisc.DlgProgressSettings)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;
            int progress = 0;

            // Init text
            worker.ReportProgress(progress, MViewStrings.Network_Reconnect);

            // Preset so the field already holds a failure code if the wrapper call throws or never
            // returns a value.
            _TR64_ReturnValues = TR64_ReturnValues.Error;

            ITRtrAgentClientWrapper wrapper = TRtrAgentClientWrapperManagement.GetTRtrWrapper(_router);

            // No wrapper null check is needed here, because the entry point has already passed
            // router through the null test.
            _TR64_ReturnValues = wrapper.RouterReconnect(_routerUser, _routerPwd, _router);

            // A failed reconnect is returned as the wrapper's code without polling. The
            // CancellationPending check at the end is also skipped.
            if (_TR64_ReturnValues is not TR64_ReturnValues.Success)
                return;

            // The deadline is checked before each one-second sleep, so a 20 s window gives roughly
            // 20 polls. The last state seen is the result if internet never appears.
            DateTime start = DateTime.Now;
            while (start.AddSeconds(TIMEOUTRouterRERECONNECT) > DateTime.Now)
            {
                // A break request ends the wait early and is consumed here, so it does not also
                // abort a later operation.
                if (_breakPending)
                {
                    _breakPending = false;
                    _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                    break;
                }

                // router will need more time after reboot until he is detected in network, 
                // so don't set progress to low otherwise LORRAVEX could report timeout error
                System.Threading.Thread.Sleep(1_000);

                VMDRouter bestRouter = null;
                // The snapshot is read once per poll so that the router and internet checks below
                // see the same state.
                MView.VMDMain mainState = _om2bMM.MainState_Snap;
                if (mainState is not null)
                    bestRouter = mainState.bestRtrVMD;

                // router must be found by LORRAVEX and INet must be available
                if (bestRouter is not null)
                {
                    // INet must be detected too
                    if (mainState is not null && mainState.INetAvailable.GetValueOrDefault())
                    {
                        // Router present and INetAvailable true is the only exit that keeps
                        // Success. A null INetAvailable counts as false through GetValueOrDefault.
                        _TR64_ReturnValues = TR64_ReturnValues.Success;
                        break;
                    }

                    // Router found but no internet. Polling goes on, and if the deadline passes in
                    // this state the result stays OfflineAfterReboot.
                    worker.ReportProgress(progress, MViewStrings.Network_RouterFoundButOffline);
                    _TR64_ReturnValues = TR64_ReturnValues.OfflineAfterReboot;
                    continue;
                }

                // Progress stays at 0 throughout, so the dialog only shows changing text while the
                // worker waits.
                worker.ReportProgress(progress, MViewStrings.Network_Reconnect);
                _TR64_ReturnValues = TR64_ReturnValues.RouterNotFoundAfterReboot;
            }
            // A cancel requested through the dialog overrides whatever state the polling reached.
            if (worker.CancellationPending)
            {
                _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                return;
            }
        }

        /// <summary>
        /// perform router restart
        /// </summary>
        /// <returns>result of the restart</returns>
        public TR64_ReturnValues RequestReboot(Window owner, MView.VMDRouter router, string routerUser, string routerPwd)
        {
            // Same setup as RouterWANReconnect, except the title and text differ and
            // RotateCounterClockwise is left untouched.
            ParameterTester.TestObjectArgumentsOnNull(owner, router, routerPwd);

            _routerUser = routerUser;
            _routerPwd = routerPwd;

            _router = router;

            _dlg = new DlgMisc.DlgTProgress(owner)
            {
                Title = MViewStrings.Network_Reboot
            };
            bool b = HelperWindow.SetWndOwnerSafe(_dlg, owner);

            // Only the dialog text depends on IsFritzbox; the worker is the same for both kinds of
            // router.
            if (router.IsFritzbox)
                _dlg.DialogText = MViewStrings.ID_RouterReboot_Fritz;
            else
                _dlg.DialogText = MViewStrings.ID_Network_RouterReboot;

            _dlg.CancelAllowed = true;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings
            {
                StartIncValue = 0,
                EndIncValue = 100
            };
            
            // resDlg is not used. The outcome comes from _TR64_ReturnValues as written by the
            // worker.
            bool resDlg = _dlg.RunWorkerThread(progressSettings, RequestReboot_DlgProgressWorkerThread);
            
            bool res = HelperWindow.RemoveWndOwnerSafe(_dlg);
            _dlg.Owner = null;
            _dlg = null;

            return _TR64_ReturnValues;
        }

        /// <summary>
        /// Reboots through the wrapper, waits 60 s so the router has time to drop off the network,
        /// then polls up to 180 s for it to come back with internet. When the router returns with
        /// internet the result is OnlineAfterReboot rather than Success.
        /// </summary>
        private void RequestReboot_DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            DlgMisc.DlgProgressSettings progressSettings = (DlgMisc.DlgProgressSettings)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;
            int progress = 0;

            _TR64_ReturnValues = TR64_ReturnValues.Error;

            ITRtrAgentClientWrapper wrapper = TRtrAgentClientWrapperManagement.GetTRtrWrapper(_router);

            // Any code other than Success, such as Authorization_Error, is returned immediately.
            // The OnCMDBtn_Reboot_Speedport loop relies on that to prompt again.
            _TR64_ReturnValues = wrapper.RouterReboot(_routerUser, _routerPwd, _router); 

            if (_TR64_ReturnValues is not TR64_ReturnValues.Success)
                return;

            // Init text
            worker.ReportProgress(progress, MViewStrings.Network_RouterReboot);

            // Please do not reduce this timeout, otherwhise this function could not handle communication
            // between menu and agent. When we reduce the timeout, function RequestReboot must also be enhanced
            DateTime start = DateTime.Now;
            // TIMEOUTBEFOREREBOOT/3 is 180/3 = 60 seconds of plain waiting, checking for a break
            // once per second. Without this wait the router could still be seen online before it
            // restarts.
            while (start.AddSeconds(TIMEOUTBEFOREREBOOT/3) > DateTime.Now)
            {
                if (_breakPending)
                {
                    _breakPending = false;
                    _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                    break;
                }

                System.Threading.Thread.Sleep(1_000);
            }

            //
            // router may still be in network
            //
            DateTime begin = DateTime.Now;
            // This unbraced if guards the whole while loop, so an abort during the first wait
            // skips the second phase entirely.
            if (_TR64_ReturnValues is not TR64_ReturnValues.AbortedBeforeCheck)
            while (begin.AddSeconds(TIMEOUTBEFOREREBOOT) > DateTime.Now)
            {
                if (_breakPending)
                {
                    _breakPending = false;
                    _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                    break;
                }

                // router will need more time after reboot until he is detected in network, 
                // so don't set progress to low otherwhise LORRAVEX could report timeout error
                System.Threading.Thread.Sleep(1_500);

                // Each pass sleeps 1.5 s, so the 180 s window allows about 120 checks of the
                // snapshot.
                VMDRouter bestRouter = null;
                MView.VMDMain mainState = _om2bMM.MainState_Snap;
                if (mainState is not null)
                    bestRouter = mainState.bestRtrVMD;

                // router must be found by LORRAVEX and INet must be available
                if (bestRouter is not null)
                {
                    // INet must be detected too
                    if (mainState is not null && mainState.INetAvailable.GetValueOrDefault())
                    {
                        // Exiting here reports OnlineAfterReboot. Success is left behind only if
                        // this loop is skipped, and it never is unless the first wait was aborted.
                        _TR64_ReturnValues = TR64_ReturnValues.OnlineAfterReboot;
                        break;
                    }

                    worker.ReportProgress(progress, MViewStrings.Network_RouterFoundButOffline);
                    _TR64_ReturnValues = TR64_ReturnValues.OfflineAfterReboot; 
                    continue;
                }
                // Progress advances only while no router is found. For example, 40 passes without
                // a router leave the bar at 40.
                progress++;
                worker.ReportProgress(progress, MViewStrings.Network_Reconnect);
                _TR64_ReturnValues = TR64_ReturnValues.RouterNotFoundAfterReboot;
            }

            // A dialog cancel replaces the polling outcome with AbortedBeforeCheck, even after a
            // successful reboot.
            if (worker.CancellationPending)
            {
                _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                return;
            }
        }

        /// <summary>
        /// Perform a WAN reconnect
        /// </summary>
        /// <param name="bsavePWD">true if pwd should stored in ini file</param>
        /// <returns>T64 messages</returns>
        public TR64_ReturnValues OnCMDBtn_Reconnect_WAN(Window owner, ObmeRia.MView.VMDRouter router, string routerUser, string routerPwd, out bool bsavePWD, out string newUser, out string newPWD)
        {
            string user;
            string pwd;
            // Stays Error if the password dialog returns something other than OK, Skip or Cancel.
            TR64_ReturnValues result = TR64_ReturnValues.Error;
            bsavePWD = false;
            // The caller's router is used if given. Otherwise the model's current best router is
            // taken, and RtrNotFound is returned when there is none.
            _router = router;

            // init new strings
            newUser = newPWD = string.Empty;

            // get the best router
            if (_router is null)
            {
                if (_om2bMM.MainState_Snap is MView.VMDMain mainState)
                    _router = mainState.bestRtrVMD;
                if (_router is null)
                    return TR64_ReturnValues.RtrNotFound;
            }
            if (_router is null)
                return TR64_ReturnValues.RtrNotFound;

            // The user is prompted only when no password was passed and the router says it needs
            // credentials. Otherwise the given credentials are used as they are, and the
            // new-credential outputs stay empty.
            if (string.IsNullOrEmpty(routerPwd) && _router.RequiresCredentials)
            {
                bool bShowSavePWD = false;
                DlgPasswordResult dlgResult;
                if (_router.IsFritzbox)
                    dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwdFritzbox,
                        DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out bShowSavePWD);
                else
                    dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwd,
                        DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out bShowSavePWD);
                // A prompted credential is reported back to the caller only if the reconnect ends
                // in one of the four accepted results. After Authorization_Error the outputs
                // remain empty and the loop below prompts again.
                if (dlgResult == DlgManagerNS.DlgPasswordResult.OK)
                {
                    result = RouterWANReconnect(owner, _router, user, pwd);

                    // if the authentication is OK, call the WANReconnect again
                    if (result is TR64_ReturnValues.Success ||
                        result is TR64_ReturnValues.OfflineAfterReboot ||
                        result is TR64_ReturnValues.OnlineAfterReboot ||
                        result is TR64_ReturnValues.RouterNotFoundAfterReboot
                        )
                    {
                        newUser = routerUser = user;
                        newPWD = routerPwd = pwd;

                        // was the savepwd checkbox checked?
                        if (bShowSavePWD)
                            bsavePWD = bShowSavePWD;
                    }
                } 
                else if (dlgResult == DlgManagerNS.DlgPasswordResult.Skip || dlgResult == DlgManagerNS.DlgPasswordResult.Cancel)
                    result = TR64_ReturnValues.AbortedBeforeCheck;
            }
            else
            {
                // user and pwd are set after the call so the retry loop below can test the
                // password that was actually tried.
                result = RouterWANReconnect(owner, _router, routerUser, routerPwd);
                user = routerUser;
                pwd = routerPwd;
            }

            // A separate instance is created only to call PwdContainsSpecialChar; its own fields
            // are not used.
            RouterConfigManager userConfigMgr = new RouterConfigManager();
            if (result is TR64_ReturnValues.Authorization_Error)
            {
                // Repeats prompt and reconnect until the result is no longer Authorization_Error.
                // Declining the dialog leaves the loop with AbortedBeforeCheck. For example, a
                // wrong password then a correct one gives two prompts, and the second sets
                // newUser, newPWD and bsavePWD.
                while (result is TR64_ReturnValues.Authorization_Error)
                {
                    bool showSavePwdEnabled = false;
                    // Reset so that a dialog result other than OK cannot leave Authorization_Error
                    // behind and keep the loop running.
                    result = TR64_ReturnValues.Error;
                    // Check if pwd is valid against TR064
                    if (userConfigMgr.PwdContainsSpecialChar(pwd))
                    {
                        showSavePwdEnabled = _router.IsFritzbox;
                    }

                    // credentials are required but not set
                    DlgPasswordResult dlgResult = DlgPasswordResult.Skip;
                    if (_router.IsFritzbox)
                        dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwdFritzbox,
                            DlgPassword.DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out showSavePwdEnabled);
                    else
                        dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwd,
                            DlgPassword.DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out showSavePwdEnabled);
                    // Any dialog answer except OK, including Skip, ends the retries.
                    if (dlgResult == DlgManagerNS.DlgPasswordResult.OK)
                    {
                        result = RouterWANReconnect(owner, _router, user, pwd);

                        // if the authentication is OK, call the WANReconnect again
                        if (result is TR64_ReturnValues.Success ||
                            result is TR64_ReturnValues.OfflineAfterReboot ||
                            result is TR64_ReturnValues.OnlineAfterReboot ||
                            result is TR64_ReturnValues.RouterNotFoundAfterReboot
                            )
                        {
                            newUser = routerUser = user;
                            newPWD = routerPwd = pwd;

                            // was the savepwd checkbox checked?
                            if (showSavePwdEnabled)
                                bsavePWD = showSavePwdEnabled;
                        }
                    }
                    else
                    {
                        result = TR64_ReturnValues.AbortedBeforeCheck;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Perform router reboot
        /// </summary>
        /// <param name="bsavePWD">true if pwd should stored in ini file</param>
        /// <returns>T64 messages</returns>
        public TR64_ReturnValues OnCMDBtn_Reboot_Speedport(Window owner, ObmeRia.MView.VMDRouter router, string routerUser, string routerPwd, out bool bsavePWD, out string newUser, out string newPWD, Action<bool> enableNotifAndAutologin)
        {
            // Same flow as OnCMDBtn_Reconnect_WAN but using RequestReboot. It also shows the
            // main-window overlay and turns notifications and auto login off through
            // enableNotifAndAutologin while a reboot runs, turning them back on once at the end.
            string user = "";
            string pwd = "";
            TR64_ReturnValues result = TR64_ReturnValues.Error;
            // Records whether enableNotifAndAutologin(false) was called, so that true is sent back
            // exactly once before returning.
            bool bReconnected = false;
            bsavePWD = false;
            _router = router;

            // init new strings
            newUser = newPWD = string.Empty;

            // get the best router
            if (_router is null)
            {
                // The early RtrNotFound returns happen before the overlay is shown or
                // notifications are changed, so there is nothing to restore on those paths.
                if (_om2bMM.MainState_Snap is MView.VMDMain mainState)
                    _router = mainState.bestRtrVMD;
                if (_router is null)
                    return TR64_ReturnValues.RtrNotFound;
            }
            if (_router is null)
                return TR64_ReturnValues.RtrNotFound;
            // The prompt runs only when no password was passed and the router requires
            // credentials. In every other case the reboot starts with the caller's credentials.
            if (string.IsNullOrEmpty(routerPwd) && _router.RequiresCredentials)
            {
                bool bShowSavePWD = false;

                // credentials are required but not set
                DlgPasswordResult dlgResult = DlgPasswordResult.Skip;
                if (_router.IsFritzbox)
                    dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwdFritzbox,
                        DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out bShowSavePWD);
                else
                    dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwd,
                        DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out bShowSavePWD);

                // display overlay
                ShowOverlayWindow(true);

                // The overlay is already shown at this point whatever the dialog answer was, and
                // it is closed at the end of the method.
                if (dlgResult == DlgManagerNS.DlgPasswordResult.OK)
                {
                    // temporary disable the notifications and the auto login
                    bReconnected = true;
                    // Notifications and auto login are turned off before the reboot starts. The
                    // callback is invoked here, so the caller must pass a non-null delegate.
                    enableNotifAndAutologin(false);

                    result = RequestReboot(owner, _router, user, pwd);

                    // display overlay
                    ShowOverlayWindow(true);

                    // save credentials afer they worked
                    // if the authentication is OK, return the res
                    if (result is TR64_ReturnValues.Success ||
                        result is TR64_ReturnValues.OfflineAfterReboot ||
                        result is TR64_ReturnValues.OnlineAfterReboot ||
                        result is TR64_ReturnValues.RouterNotFoundAfterReboot
                        )
                    {
                        // In this first attempt the credentials are reported only if both user and
                        // password are non-empty. The retry loop below checks only the password.
                        if (!string.IsNullOrEmpty(pwd) && !string.IsNullOrEmpty(user))
                        {
                            newUser = routerUser = user;
                            newPWD = routerPwd = pwd;

                            // was the savepwd checkbox checked?
                            if (bShowSavePWD)
                                bsavePWD = bShowSavePWD;
                        }
                    }
                }
                else if (dlgResult == DlgManagerNS.DlgPasswordResult.Skip || dlgResult == DlgManagerNS.DlgPasswordResult.Cancel)
                    result = TR64_ReturnValues.AbortedBeforeCheck;
            }
            else
            {
                // temporary disable the notifications and the auto login
                bReconnected = true;
                // The reboot runs with the caller's credentials, so notifications go off here as
                // well.
                enableNotifAndAutologin(false);

                result = RequestReboot(owner, _router, routerUser, routerPwd);

                // display overlay
                ShowOverlayWindow(true);

                user = routerUser;
                pwd = routerPwd;
            }

            // Only PwdContainsSpecialChar is called on this instance.
            RouterConfigManager userConfigMgr = new RouterConfigManager();
            if (result is TR64_ReturnValues.Authorization_Error)
            {
                while (result is TR64_ReturnValues.Authorization_Error)
                {
                    bool showSavePwdEnabled = false;
                    result = TR64_ReturnValues.Error;
                    // Check if pwd is valid against TR064
                    if (userConfigMgr.PwdContainsSpecialChar(pwd))
                    {
                        showSavePwdEnabled = _router.IsFritzbox;
                    }
                    // credentials are required but not set
                    DlgPasswordResult dlgResult = DlgPasswordResult.Skip;
                    if (_router.IsFritzbox)
                        dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwdFritzbox,
                            DlgPassword.DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out showSavePwdEnabled);
                    else
                        dlgResult = DlgPassword.Show(owner, "", MViewStrings.CaptionEnterRouterPwd,
                            DlgPassword.DlgPassword_Option.OnlyPwd, _router, "", out user, out pwd, out showSavePwdEnabled);

                    // display overlay
                    ShowOverlayWindow(true);

                    // After any dialog answer other than OK the loop ends with AbortedBeforeCheck,
                    // and notifications are restored below if they had been turned off.
                    if (dlgResult == DlgManagerNS.DlgPasswordResult.OK)
                    {
                        // Prevents a second disable when the first reboot attempt had already
                        // switched notifications off.
                        if (!bReconnected)
                        {
                            // temporary disable the notifications and the auto login
                            bReconnected = true;
                            enableNotifAndAutologin(false);
                        }

                        result = RequestReboot(owner, _router, user, pwd);

                        // display overlay
                        ShowOverlayWindow(true);

                        // if the authentication is OK, call the WANReconnect again
                        if (result is TR64_ReturnValues.Success ||
                            result is TR64_ReturnValues.OfflineAfterReboot ||
                            result is TR64_ReturnValues.OnlineAfterReboot ||
                            result is TR64_ReturnValues.RouterNotFoundAfterReboot
                            )
                        {
                            // Unlike the first attempt, an empty user name does not stop the
                            // credentials from being reported.
                            if (!string.IsNullOrEmpty(pwd))
                            {
                                newUser = routerUser = user;
                                newPWD = routerPwd = pwd;

                                // was the savepwd checkbox checked?
                                if (showSavePwdEnabled)
                                    bsavePWD = showSavePwdEnabled;
                            }

                            // RequestReboot returns _TR64_ReturnValues, so this keeps the same
                            // accepted code that was just tested.
                            result = _TR64_ReturnValues;
                        }
                        else if (_TR64_ReturnValues is not TR64_ReturnValues.Authorization_Error && _TR64_ReturnValues is not TR64_ReturnValues.Success)
                        {
                            // A code that is neither an authorization error nor accepted, such as
                            // Error or AbortedBeforeCheck, ends the retries with that code.
                            result = _TR64_ReturnValues;
                            break;
                        }
                    }
                    else
                    {
                        result = TR64_ReturnValues.AbortedBeforeCheck;
                        break;
                    }
                }
            }
            
            // Runs on every path that reached a reboot attempt, including cancelled retries. For
            // example, stored credentials rejected and then a cancelled prompt still ends with
            // enableNotifAndAutologin(true).
            if (bReconnected)
            {
                // re enable notifications and auto login
                bReconnected = false;
                enableNotifAndAutologin(true);
            }

            // close overlay
            ShowOverlayWindow(false);

            return result;
        }

        /// <summary>
        /// Sets the Dialoghelper.showOverlay attached property on the main window. As a WPF
        /// dependency property write, it has to run on the UI thread, which is where the OnCMDBtn_
        /// methods call it.
        /// </summary>
        private void ShowOverlayWindow(bool overlayOpen)
        {
            Application.Current.MainWindow.SetValue(Dialoghelper.showOverlay, overlayOpen);
        }

        public void ShowTR064Errormessage(Window owner, string caption, TR64_ReturnValues tr64Error)
        {
            // Only four kinds of failure get a message box. Every other code, including
            // Authorization_Error, OfflineAfterReboot and AbortedBeforeCheck, shows nothing.
            switch (tr64Error)
            {
                // Two message strings are joined into one text, and every box uses the Hand icon
                // with a single OK button.
                case TR64_ReturnValues.RouterNotFoundAfterReboot:
                    _om2bMM.MessageBox(owner, caption, MViewStrings.RouterNotRespondinBox + MViewStrings.InternetNotReachableBox,
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    break;
                case TR64_ReturnValues.OtherConfigRunning:
                    MessageBoxResult optionButtonMsgResult = _om2bMM.MessageBox(owner, caption, MViewStrings.RouterNotRespondinBox + 
                                        MViewStrings.AnotherConfigStarted + MViewStrings.CloseSetupBoxSpeedport,
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    break;
                // Common error message, Possibilities: 
                //  - Connection to TRtrAgent
                //  - TR64-Error
                //  - CPE-Error
                case TR64_ReturnValues.Error:
                // Error, TRtrAgentError and CPEError share one message.
                case TR64_ReturnValues.TRtrAgentError:
                case TR64_ReturnValues.CPEError:
                    MessageBoxResult optionButtonMsgResult2 = _om2bMM.MessageBox(owner, caption, MViewStrings.RouterNotRespondinBox + MViewStrings.CloseSetupBox,
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    break;
                case TR64_ReturnValues.RtrNotFound:
                    MessageBoxResult optionButtonMsgResult3 = _om2bMM.MessageBox(owner, caption, MViewStrings.RouterNotRespondinBox + MViewStrings.ContinueIfIgnoreCheckBox,
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    break;
                default:
                    break;
            }
        }

        #endregion Public methods

        /// <summary>
        /// check given router pwd
        /// </summary>
        /// <returns>result of the check</returns>
        public TR64_ReturnValues CheckRouterPWD(Window owner, MView.VMDRouter router, string routerUser, string routerPwd)
        {
            // Same setup pattern as the other entry points, but this dialog does not allow cancel.
            ParameterTester.TestObjectArgumentsOnNull(owner, router, routerPwd);

            _routerUser = routerUser;
            _routerPwd = routerPwd;

            _router = router;

            _dlg = new DlgMisc.DlgTProgress(owner)
            {
                Title = MViewStrings.ID_TestRouterCredentialsDialogTitle
            };
            bool b = HelperWindow.SetWndOwnerSafe(_dlg, owner);

            _dlg.DialogText = MViewStrings.ID_TestRouterCredentialsDialogContent;
            // Cancel is disabled, so the worker's CancellationPending branch should not normally
            // change the result here.
            _dlg.CancelAllowed = false;
            _dlg.RotateCounterClockwise = false;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings
            {
                StartIncValue = 0,
                EndIncValue = 100
            };

            _dlg.RunWorkerThread(progressSettings, TestPwd_DlgProgressWorkerThread);

            bool res = HelperWindow.RemoveWndOwnerSafe(_dlg);
            _dlg.Owner = null;
            _dlg = null;

            // Returns the wrapper's check result. For an IsFritzbox router that passed, it returns
            // only after the credential-propagation wait in the worker has ended.
            return _TR64_ReturnValues;
        }

        /// <summary>
        /// This is necessary to check if the Password contains special chars
        /// </summary>
        /// <param name="pwd">Password to check</param>
        /// <returns>true if pwd contains ' or "</returns>
        public bool PwdContainsSpecialChar(string pwd)
        {
            // Reports whether the password contains a single or double quote. For example, ab'c
            // gives true and abc gives false; null gives false.
            bool output = false;
            char[] charForbidden = new char[] { '\'', '\"' };
            if (pwd is not null)
            {
                // IndexOfAny returns -1 when neither quote appears, so any index of 0 or more
                // means a match.
                if (pwd.IndexOfAny(charForbidden) > -1)
                {
                    output = true;
                }
            }
            else
            {
                output = false;
            }
            return output;
        }

        /// <summary>
        /// Checks the credentials through the wrapper. For an IsFritzbox router that passed, it
        /// also hands the credentials to the model and waits until the best router no longer
        /// reports RequiresCredentials.
        /// </summary>
        private void TestPwd_DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            DlgMisc.DlgProgressSettings progressSettings = (DlgMisc.DlgProgressSettings)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;
            int progress = 0;

            // Init text
            if (_router.IsFritzbox)
                worker.ReportProgress(progress, MViewStrings.ID_TestRouterCredentialsDialog_AnalyzeFB);
            else
                worker.ReportProgress(progress, MViewStrings.ID_TestRouterCredentialsDialog_Analyzes);

            _TR64_ReturnValues = TR64_ReturnValues.Error;

            ITRtrAgentClientWrapper wrapper = TRtrAgentClientWrapperManagement.GetTRtrWrapper(_router);

            // The success branch below runs only for IsFritzbox routers. For any other router, or
            // a failed check, the wrapper's code is the result.
            _TR64_ReturnValues = wrapper.CheckRouterPWD(_routerUser, _routerPwd, _router);

            // check if ESupport is enabled, no pwd is needed then
            if (_router.IsFritzbox && _TR64_ReturnValues is TR64_ReturnValues.Success)
            {
                // update user and pwd for EasySupport Detection load page
                _om2bMM.MisMain(delegate (MCommon.MInfraISClientInfoMain mMain)
                {
                    // The credentials are stored under the router's MAC through the model's
                    // MisMain callback.
                    mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials
                    {
                        User = _routerUser,
                        Password = _routerPwd
                    });
                });

                // The loop counts from 10 down to 0 inclusive, giving at most 11 passes of 2 s, so
                // about 22 s, before it gives up. The result stays Success either way.
                int loop = 10;
                while (_router.RequiresCredentials && loop >= 0)
                {
                    // _router is replaced with the snapshot's current best router on each pass, so
                    // RequiresCredentials is re-read from fresh state. The field keeps this new
                    // object after the worker ends.
                    if (_om2bMM.MainState_Snap is MView.VMDMain mainState)
                        _router = mainState.bestRtrVMD;

                    System.Threading.Thread.Sleep(2000);

                    loop--;
                }
            }
            // CheckRouterPWD disables cancel, so this branch applies only if the dialog can still
            // request cancellation.
            if (worker.CancellationPending)
            {
                _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                return;
            }
        }

        /// <summary>
        /// Activate or desactivate the easy support
        /// </summary>
        /// <param name="newEasysupportState">TRUE will enable easysupport, FALSE to disable</param>
        /// <returns>true, if function is executed, false elsewhere</returns>
        public bool SetEasySupportState(Window owner, MView.VMDRouter router, bool newEasysupportState, string routerUser, string routerPwd)
        {
            // _newEasysupportState is stored together with the credentials so that the worker can
            // pass it to the wrapper.
            ParameterTester.TestObjectArgumentsOnNull(owner, router, routerPwd);

            // Must be set before RunWorkerThread, because the worker reads the field rather than
            // an argument.
            _newEasysupportState = newEasysupportState;

            _routerUser = routerUser;
            _routerPwd = routerPwd;

            _router = router;

            _dlg = new DlgMisc.DlgTProgress(owner)
            {
                Title = MViewStrings.EasySupport
            };
            bool b = HelperWindow.SetWndOwnerSafe(_dlg, owner);

            _dlg.DialogText = MViewStrings.ID_ConfigureESupportDialog_Activating;
            _dlg.CancelAllowed = false;
            _dlg.RotateCounterClockwise = false;

            DlgMisc.DlgProgressSettings progressSettings = new DlgMisc.DlgProgressSettings
            {
                StartIncValue = 0,
                EndIncValue = 100
            };

            // resDlg is not used; the outcome is taken from _TR64_ReturnValues below.
            bool resDlg = _dlg.RunWorkerThread(progressSettings, RouterSetEasySupportState_DlgProgressWorkerThread);

            bool res = HelperWindow.RemoveWndOwnerSafe(_dlg);
            _dlg.Owner = null;
            _dlg = null;

            // Both Success and AbortedBeforeCheck count as executed and give true; every other
            // code gives false.
            if (_TR64_ReturnValues is TR64_ReturnValues.Success || _TR64_ReturnValues is TR64_ReturnValues.AbortedBeforeCheck)
                return true;
            return false;
        }

        /// <summary>
        /// Makes a single wrapper call with no polling afterwards. The wait constant for
        /// EasySupport is not used here.
        /// </summary>
        private void RouterSetEasySupportState_DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            DlgMisc.DlgProgressSettings progressSettings = (DlgMisc.DlgProgressSettings)e.Argument;
            BackgroundWorker worker = (BackgroundWorker)sender;
            int progress = 0;

            // Init text
            worker.ReportProgress(progress, MViewStrings.ID_ConfigureESupportDialog_Activation);

            _TR64_ReturnValues = TR64_ReturnValues.Error;

            ITRtrAgentClientWrapper wrapper = TRtrAgentClientWrapperManagement.GetTRtrWrapper(_router);

            // The wrapper is called with the state requested by the caller.
            _TR64_ReturnValues = wrapper.SetEasySupportState(_routerUser, _routerPwd, _router, _newEasysupportState);

            // Turns a cancelled dialog into AbortedBeforeCheck, which SetEasySupportState still
            // reports as true.
            if (worker.CancellationPending)
            {
                _TR64_ReturnValues = TR64_ReturnValues.AbortedBeforeCheck;
                return;
            }
        }
    }

    /// <summary>
    /// Chooses between two shared wrapper instances according to the router's TR-064 variant flag.
    /// </summary>
    internal static class TRtrAgentClientWrapperManagement
    {
        /// <summary>
        /// Both wrappers are static, so every RouterConfigManager instance and every call shares
        /// the same two objects.
        /// </summary>
        static ITRtrAgentClientWrapper wrapper = new TRtrAgentClientWrapper();
        static ITRtrAgentClientWrapper wrapperI2= new TRtrAgentI2ClientWrapper();

        /// <summary>
        /// Routers with IsTR064_I2 set get the I2 wrapper, and all others get the default one.
        /// </summary>
        internal static ITRtrAgentClientWrapper GetTRtrWrapper(VMDRouter router)
        {
            if (router is not null)
            {
                if (!router.IsTR064_I2)
                {
                    return wrapper;
                }
                else
                {
                    return wrapperI2;
                }
            }
            // A null router yields a null wrapper. BreakRoutermanagementCall filters this out,
            // while the workers depend on the entry points having already checked router.
            return null;
        }
    }
}
