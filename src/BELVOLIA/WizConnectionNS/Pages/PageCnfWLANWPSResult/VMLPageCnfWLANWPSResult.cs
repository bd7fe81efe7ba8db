/*
 * Drives the final page of the WPS flow, which reports the network that was set up and stores its
 * profile. On activation it shows only the Finish button, reads the SSID, adapter GUID and
 * resulting profile from the shared parameter object, and fills in the description and an editable
 * profile name. On Finish it opens the WLAN API through a new helper, saves the profile with the
 * chosen name and auto-connect setting, and closes the API again. It then writes the follow-up
 * result into the parameter object according to the start mode. Cancelling needs the user's
 * confirmation; the remaining hooks pass straight to the base handlers.
 */
using System;
using System.Windows;
using DlgManagerNS;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using WizConnectionNS.Shared.MView;
using ObmeRia.View.Helper;

namespace WizConnectionNS.Pages.PageCnfWLANWPSResult
{
    public class VMLPageCnfWLANWPSResult : VMLPageBaseEx<VMPageCnfWLANWPSResult, WizConnectionParameter>
    {
        #region local handling

        /// <summary>
        /// Profile produced by the WPS step; ProcessParameters fills it, and it gets its name and
        /// connection mode just before saving.
        /// </summary>
        private WLanProfile _profileToSave;
        private static ITAHMAppModelMain _lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
        private Guid _AdapterID;
        private string _SSID;
        /// <summary>
        /// Created anew by each initWlanHelper call and closed in SaveProfile's finally block.
        /// </summary>
        VMLWlanHelper _helper;

        #region local processing params
        private void ProcessParameters()
        {
            // The arguments are evaluated before the test runs, so a null VMDPageCnfWLANWPS
            // already throws at the member access. Either way, OnSetActive catches the exception
            // and refuses activation.
            ParameterTester.TestObjectArgumentsOnNull(param.VMDPageCnfWLANWPS, param.VMDPageCnfWLANWPS.DeviceParameter, param.VMDPageCnfWLANWPS.wpsResultProfile);
            _SSID = param.VMDPageCnfWLANWPS.DeviceParameter.SSID;
            _AdapterID = param.VMDPageCnfWLANWPS.DeviceParameter.AdapterGuid;
            // This is an explicit cast, so a profile of another type throws InvalidCastException,
            // which OnSetActive also catches.
            _profileToSave = (WLanProfile)param.VMDPageCnfWLANWPS.wpsResultProfile;
        }
        #endregion
        
        #region local output dialog functions
        private void SetDialogValues()
        {
            vm.Description.Value = string.Format("Ihr eingerichtetes Funknetzwerk hat den Netzwerknamen (SSID):\n{0}.", _SSID);
            // The SSID is only the default profile name. Whatever the user edits into ProfileName
            // is what SaveProfile and the Finish handling use.
            vm.ProfileName.Value = _SSID;
        }
        #endregion

        #endregion

        #region Local PageModification

        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        private void SetupButtons()
        {
            // Only Finish is offered as a wizard button; the Next bottom button is also collapsed.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);

            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavNext,
                new NavigBottomParameter(null, Visibility.Collapsed, false,
                    false, false));
            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavFinish,
                new NavigBottomParameter("Fertigstellen", Visibility.Visible, true,
                    false, false));
        }

        public override bool OnSetActive()
        {
            try
            {
                SetupButtons();
                // ProcessParameters must run before SetDialogValues, because SetDialogValues reads
                // _SSID.
                ProcessParameters();
                SetDialogValues();
            }
            catch (Exception ex)
            {
                OutputHelper.AssertAndWriteLine("Catched exception in OnSetActive of VMLPageCnfWLANWPSResult: {0}", ex.Message);
                // A failed setup blocks activation without calling the base hook.
                return false;
            }
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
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
            // Answering No returns false and keeps the wizard open.
            if (!AskUserIfHeReallyWantsToLeave())
                return false;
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
            // Short-circuit: the profile is saved only if the WLAN API opened. A false result
            // keeps the page open and leaves param unchanged.
            if (initWlanHelper() && SaveProfile())
            {
                // During initial setup, the device, the saved profile name and the adapter are
                // passed on for a connection check. Otherwise the caller gets a dial result tagged
                // with the WPS mode.
                if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                {
                    param.pageCheckWLANConnectionSelectedWLANDevInterfaceDescription = param.VMDPageCnfWLANWPS.DeviceParameter.DeviceID;
                    param.pageCheckWLANConnectionProfilename = vm.ProfileName.Value;
                    param.pageCheckWLANConnectionSelectedWLANDevInterfaceGuid = param.VMDPageCnfWLANWPS.DeviceParameter.AdapterGuid;
                    param.Result = WizConnectionResult.DialWLANCheckAAK;
                }
                else
                {
                    param.Result = WizConnectionResult.WLAN_Dial;
                    param._resultMode = WizConnectionStartMode.CnfWlanWPS;
                }
                return PageCalledOnFinish(this);
            }
            return false;
        }
        #endregion

        #region Local functions for ensuring buissiness logic

        private bool AskUserIfHeReallyWantsToLeave()
        {
            // Only an explicit Yes returns true; No returns false.
            if (DlgManagerNS.MessageBox.Show(SafeOwner(), "Online Manager", "Ihre Änderungen gehen verloren, wenn Sie den Dialog verlassen." + Environment.NewLine + Environment.NewLine + "Wollen Sie wirklich abbrechen?"
                      , System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == MessageBoxResult.Yes)
                return true;
            return false;
        }

        private bool initWlanHelper()
        {
            _helper = new VMLWlanHelper();
            _helper.ParentWindow = SafeOwner();
            WlanApiAvailability apiavailability;
            SystemErrorCodes apierrorcode;
            bool wppexists;
            // The API availability, the error code and the third flag are discarded; only the
            // overall success counts.
            return _helper.InitWlanApiWithErrorMsg(out apiavailability, out apierrorcode, out wppexists);
        }

        private void deInitWlanHelper()
        {
            // Guards the case where no helper was ever created.
            if (_helper != null)
                _helper.CloseWlanApi();

        }

        private bool SaveProfile()
        {
            WlanReasonCode reason;
            try
            {
                // The nullable checkbox value maps both null and false to Manual; only true gives
                // Auto.
                _profileToSave.ConnectionMode = (vm.AutoConnectWhenAvailable.Value == true) ? WLanProfileConnectionMode.Auto : WLanProfileConnectionMode.Manual;
                _profileToSave.Name = vm.ProfileName.Value;
                return _helper.SaveProfileFromStructureWithErrorMessage(_AdapterID, _profileToSave, true, out reason);
            }
            catch (Exception exc)
            {
                OutputHelper.WriteLine("Catched exception in VMLPageCnfWLANWPSResult: {0}", exc.Message);
            }
            finally
            {
                // Runs on success, failure and exception alike, so the API is closed before
                // OnFinish continues.
                deInitWlanHelper();
            }
            // Reached only after an exception, which is logged rather than shown to the user.
            return false;
        }

        #endregion
    }
}
