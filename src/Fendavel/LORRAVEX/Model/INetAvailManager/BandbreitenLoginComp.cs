/*
 * Verifies the BandbreitenAnalyse login stored in ISelroliaUserLoginConfig as one step of the
 * component chain run by ComponentListEngine. HookBandbreitenAnalyseDaten sets DoCheck, which
 * makes the component pending. Start then calls verifyBandbreitenAnalyseDaten synchronously when
 * the stored status is Invalid_not_verified_yet, and writes the result back into the config.
 * Connection and unknown errors re-hook the check with the status reset, so a later Start retries
 * it; other results leave it unhooked. After a check, or when DoCheck is false, an
 * Invalid_unauthorized_login_data status shows the config's BandbreitenDaten notification.
 */
using Fendavel.MSystemHlp.OS;
using LORRAVEX.Model.INetAvailManager.Components;

namespace LORRAVEX.Model.INetAvailManager
{
    internal class BandbreitenLoginComp : ComponentBase, IComponent
    {
        internal static BandbreitenLoginComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
            ISelroliaUserLoginConfig iSelroliaUserLoginConfig)
        {
            return new BandbreitenLoginComp(context, iINetAvailManagerSignal, iSelroliaUserLoginConfig);
        }

        private readonly ISelroliaUserLoginConfig _iSelroliaUserLoginConfig;
        private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;

        private BandbreitenLoginComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
            ISelroliaUserLoginConfig iSelroliaUserLoginConfig)
            : base(context, ComponentType.BandbreitenLogin)
        {
            _iINetAvailManagerSignal = iINetAvailManagerSignal;
            _iSelroliaUserLoginConfig = iSelroliaUserLoginConfig;
        }

        /// <summary>
        /// The engine treats this component as pending exactly while DoCheck is true, so clearing
        /// DoCheck when the check finishes is what lets the chain move past it.
        /// </summary>
        bool IComponent.IsPending()
        {
            return (this.DoCheck);
        }

        internal bool DoCheck { get; set; }

        /// <summary>
        /// Returns true in every case because verifyBandbreitenAnalyseDaten returns its status
        /// directly, so the engine never waits for a SignalFinishedAction from this component.
        /// </summary>
        bool IComponent.Start()
        {
            this.SignalOnline4CheckSELROLIABandbreitenAnalyseLogin();
            return true;
        }

        void IComponent.Clear()
        { }

        internal void HookBandbreitenAnalyseDaten()
        {
            this.DoCheck = true;
        }

        internal void UnHookBandbreitenAnalyseDaten()
        {
            this.DoCheck = false;
        }

        private void SignalOnline4CheckSELROLIABandbreitenAnalyseLogin()
        {
            if (this.DoCheck)
            {
                if (this._iSelroliaUserLoginConfig.BandbreitenAnalyseLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet)
                {
                    SELROLIAServicesLoginVerificationStatus result = this._iSelroliaUserLoginConfig.verifyBandbreitenAnalyseDaten(
                        this._iSelroliaUserLoginConfig.BandbreitenAnalyseUser, this._iSelroliaUserLoginConfig.BandbreitenAnalysePassword);
                    this.CheckSELROLIABandbreitenAnalyseLoginFinished(result);
                }
            }
            else
            {
                // When the check is not hooked, Start only repeats the unauthorized notification
                // for a status stored earlier.
                this.SELROLIAServiceLoginAuthErrorReporting();
            }
        }

        private void CheckSELROLIABandbreitenAnalyseLoginFinished(SELROLIAServicesLoginVerificationStatus stat)
        {
            // DoCheck is cleared before the switch so that only the re-hooking cases below leave
            // the component pending; NoError, Invalid_no_login_data and any status not listed end
            // the check until it is hooked again.
            this.UnHookBandbreitenAnalyseDaten();
            this._iSelroliaUserLoginConfig.BandbreitenAnalyseLoginStatus = stat;
            switch (stat)
            {
                case SELROLIAServicesLoginVerificationStatus.NoError:
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data:
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_connection_error:
                    this.HookBandbreitenAnalyseDaten();
                    // Putting the status back to Invalid_not_verified_yet is required for the
                    // retry, since the next Start sends a request only for that status.
                    this._iSelroliaUserLoginConfig.BandbreitenAnalyseLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
                case SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error:
                    this.HookBandbreitenAnalyseDaten();
                    this._iSelroliaUserLoginConfig.BandbreitenAnalyseLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;
                    break;
            }
            this.SELROLIAServiceLoginAuthErrorReporting();
        }

        private void SELROLIAServiceLoginAuthErrorReporting()
        {
            // Reads the stored status, so the notification appears on each call while it stays
            // Invalid_unauthorized_login_data.
            if (this._iSelroliaUserLoginConfig.BandbreitenAnalyseLoginStatus == SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data)
            {
                this._iSelroliaUserLoginConfig.ShowSELROLIAServiceAuthFailedUnauthorizedBandbreitenDatenNotification();
            }
        }
    }
}
