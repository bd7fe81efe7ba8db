/*
 * Verifies the MedienCenter and MeineDienste logins stored in ISelroliaUserLoginConfig. The
 * component is pending while either check is hooked. Start runs the MedienCenter check first,
 * blocking until its asynchronous callback fires. It then always continues with the MeineDienste
 * check, which calls VerifyMeineDiensteStatus synchronously. Each result is written back into the
 * config, and NoError for MedienCenter mounts the WebDAV share. Connection or unknown errors
 * re-hook that check with its status reset, so a later Start retries it. Finally, unauthorized
 * results become one combined or one single notification, tracked by the two _done flags.
 */
#define INETACTION_DEBUG

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Web;

namespace LORRAVEX.Model.INetAvailManager
{
    using System.Threading;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.HSDB;
    using System.ComponentModel;
    using LORRAVEX.Model.INetAvailManager.Components;

    internal class SELROLIAUserLoginComp : ComponentBase, IComponent
    {
        internal static SELROLIAUserLoginComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
            ISelroliaUserLoginConfig iSelroliaUserLoginConfig)
        {
            return new SELROLIAUserLoginComp(context, iINetAvailManagerSignal, iSelroliaUserLoginConfig);
        }

        private readonly ISelroliaUserLoginConfig _iSelroliaUserLoginConfig;
        private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
        /// <summary>
        /// Set only when a MedienCenter request was actually sent, and cleared once its
        /// unauthorized notification is shown, so each request leads to at most one notification.
        /// </summary>
        private bool _doneMedienCenterCheck;
        /// <summary>
        /// Volatile because the callback passed to GetMedienCenterInfo sets it and the worker
        /// thread polls it.
        /// </summary>
        private volatile bool _MC_check_finished;
        /// <summary>
        /// Same role as _doneMedienCenterCheck, for the MeineDienste request.
        /// </summary>
        private bool _doneMeineDiensteCheck;

        private SELROLIAUserLoginComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
            ISelroliaUserLoginConfig iSelroliaUserLoginConfig)
            : base(context, ComponentType.SELROLIAUserLogin)
        {
            _iINetAvailManagerSignal = iINetAvailManagerSignal;
            _iSelroliaUserLoginConfig = iSelroliaUserLoginConfig;
        }

        /// <summary>
        /// Pending while either check is hooked. The finish methods clear their hook and re-hook it
        /// only after connection or unknown errors.
        /// </summary>
        bool IComponent.IsPending()
        {
            return (this.CheckMedienCenterLogin || this.CheckMeineDiensteLogin);
        }

        internal bool CheckMedienCenterLogin
        {
            get;
            set;
        }

        internal bool CheckMeineDiensteLogin
        {
            get;
            set;
        }

        bool IComponent.Start()
        {
            SignalOnline4CheckSELROLIAMedienCenterLogin();
            // Always reports synchronous completion, since both checks have finished when
            // SignalOnline4CheckSELROLIAMedienCenterLogin returns.
            return true;
        }

        void IComponent.Clear()
        { }

        internal void HookMedienCenterCheck()
        {
            this.CheckMedienCenterLogin = true;
        }

        internal void UnHookMedienCenterCheck()
        {
            this.CheckMedienCenterLogin = false;
        }

        internal void HookMeineDiensteCheck()
        {
            this.CheckMeineDiensteLogin = true;
        }

        internal void UnHookMeineDiensteCheck()
        {
            this.CheckMeineDiensteLogin = false;
        }

        //BandbreitenAnalyseDaten
        internal void HookBandbreitenAnalyseDaten()
        {
            // Sets the same flag as HookMeineDiensteCheck, so it schedules the MeineDienste check
            // rather than a separate one.
            this.CheckMeineDiensteLogin = true;
        }

        internal void UnHookBandbreitenAnalyseDaten()
        {
            // Likewise clears the MeineDienste hook.
            this.CheckMeineDiensteLogin = false;
        }

        private void SignalOnline4CheckSELROLIAMedienCenterLogin()
        {
            // Reset before every run so that a finished flag left from an earlier request cannot
            // end the wait below early.
            this._MC_check_finished = false;
            this.DebugOutINETACTION(">>> SignalOnline4CheckSELROLIAMedienCenterLogin()");
            if (this.CheckMedienCenterLogin)
            {
                // Only a status of not-verified-yet triggers a request; with any other status
                // the hook is cleared and the personal services check runs directly.
                if (this._iSelroliaUserLoginConfig.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet)
                {
                    SELROLIAServicesLoginVerificationStatus succ = SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error;
                    WebDAVDriveInfo info = null;
                    // The callback stores the status and info in captured locals before setting
                    // the volatile flag, so the waiting loop reads both once it sees the flag.
                    GetMedienCenterInfoSuccessCall d = delegate(SELROLIAServicesLoginVerificationStatus pSucc, WebDAVDriveInfo pInfo)
                    {
                        info = pInfo;
                        succ = pSucc;
                        this._MC_check_finished = true;
                    };
                    this._iSelroliaUserLoginConfig.GetMedienCenterInfo(this._iSelroliaUserLoginConfig.MedienCenterUser,
                        this._iSelroliaUserLoginConfig.MedienCenterPassword, d);
                    // Recorded before waiting, so the reporting step knows a MedienCenter request
                    // was made.
                    this._doneMedienCenterCheck = true;
                    // Polls every 100 ms with no time limit, so the engine worker stays blocked
                    // until the callback runs. A callback that runs inside GetMedienCenterInfo
                    // skips the loop.
                    while (!this._MC_check_finished)
                    {
                        Thread.Sleep(100);
                    }
                    this.CheckSELROLIAMedienCenterLoginFinished(succ, info);
                    this.DebugOutINETACTION("<<< SignalOnline4CheckSELROLIAMedienCenterLogin()");
                }
                else
                {
                    this.UnHookMedienCenterCheck();
                    this.SignalOnline4CheckSELROLIAMeineDiensteLogin();
                    this.DebugOutINETACTION("<<< SignalOnline4CheckSELROLIAMedienCenterLogin()");
                }
            }
            else
            {
                this.SignalOnline4CheckSELROLIAMeineDiensteLogin();
                this.DebugOutINETACTION("<<< SignalOnline4CheckSELROLIAMedienCenterLogin()");
            }
        }

        private void CheckSELROLIAMedienCenterLoginFinished(SELROLIAServicesLoginVerificationStatus stat, WebDAVDriveInfo info)
        {
            // The hook is cleared first so that only the re-hooking cases below keep the check
            // pending. NoError, Invalid_no_login_data, Invalid_unauthorized_login_data and other
            // unlisted statuses end it.
            this.UnHookMedienCenterCheck();
            this._iSelroliaUserLoginConfig.MedienCenterLoginStatus = stat;
            switch (stat)
            {
                case SELROLIAServicesLoginVerificationStatus.NoError:
                    // Mounts the WebDAV share with the stored MedienCenter credentials and the
                    // MapDrive defaults for location, shell name and drive letter choices.
                    MapDrive.MountSELROLIAWebDAVShare(this._iSelroliaUserLoginConfig.MedienCenterUser, this._iSelroliaUserLoginConfig.MedienCenterPassword, MapDrive.GetDefaultSELROLIAWebDAVLocation(), MapDrive.GetDefaultShellName(), MapDrive.GetDefaultWebDAVDriveLetterChoices(), OutputHelper.WriteLine);
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_connection_error:
                    this.HookMedienCenterCheck();
                    // The status must go back to Invalid_not_verified_yet, because the next Start
                    // sends a request only for that status.
                    this._iSelroliaUserLoginConfig.MedienCenterLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error:
                    this.HookMedienCenterCheck();
                    this._iSelroliaUserLoginConfig.MedienCenterLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
            }

            // The MeineDienste check runs whatever the MedienCenter result was.
            this.SignalOnline4CheckSELROLIAMeineDiensteLogin();
        }

        private void SignalOnline4CheckSELROLIAMeineDiensteLogin()
        {
            if (this.CheckMeineDiensteLogin)
            {
                // As for MedienCenter, only Invalid_not_verified_yet sends a request; otherwise
                // nothing is done and the hook keeps its value.
                if (this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet)
                {
                    // use SELROLIA User Login Config
                    this._doneMeineDiensteCheck = true;
                    SELROLIAServicesLoginVerificationStatus result = this._iSelroliaUserLoginConfig.VerifyMeineDiensteStatus(this._iSelroliaUserLoginConfig.MeineDiensteUser,
                        this._iSelroliaUserLoginConfig.MeineDienstePassword);
                    this.CheckSELROLIAMeineDiensteLoginFinished(result);
                }
            }
            else
            {
                // With the check not hooked, only the reporting step runs. It can still show a
                // notification for a request recorded earlier.
                this.SELROLIAServiceLoginAuthErrorReporting();
            }
        }

        private void CheckSELROLIAMeineDiensteLoginFinished(SELROLIAServicesLoginVerificationStatus stat)
        {
            // Same handling as CheckSELROLIAMedienCenterLoginFinished, without a mount on NoError
            // and with reporting at the end.
            this.UnHookMeineDiensteCheck();
            this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus = stat;
            switch (stat)
            {
                case SELROLIAServicesLoginVerificationStatus.NoError:
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data:
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_connection_error:
                    this.HookMeineDiensteCheck();
                    this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error:
                    this.HookMeineDiensteCheck();
                    this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
            }
            this.SELROLIAServiceLoginAuthErrorReporting();
        }

        private void SELROLIAServiceLoginAuthErrorReporting()
        {
            // Example: both statuses unauthorized with both requests done gives the combined
            // notification and clears both flags. If only the MeineDienste request was done, only
            // the MeineDienste notification appears and _doneMedienCenterCheck keeps its value.
            if (this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data &&
                this._iSelroliaUserLoginConfig.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data &&
                this._doneMeineDiensteCheck && this._doneMedienCenterCheck)
            {
                this._doneMedienCenterCheck = this._doneMeineDiensteCheck = false;
                this._iSelroliaUserLoginConfig.ShowSELROLIAServiceAuthFailedUnauthorizedLoginDataNotification();
            }
            else if (
                this._iSelroliaUserLoginConfig.MeineDiensteLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data &&
                    this._doneMeineDiensteCheck)
            {
                this._doneMeineDiensteCheck = false;
                this._iSelroliaUserLoginConfig.ShowSELROLIAServiceAuthFailedUnauthorizedMeineDiensteNotification();
            }
            else if (
                this._iSelroliaUserLoginConfig.MedienCenterLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data &&
                    this._doneMedienCenterCheck)
            {
                this._doneMedienCenterCheck = false;
                this._iSelroliaUserLoginConfig.ShowSELROLIAServiceAuthFailedUnauthorizedMedienCenterNotification();
            }
        }
    }
    // namespace LORRAVEX.Model.INetAvailManager
}
