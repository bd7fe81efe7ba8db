/*
 * Drives the wizard page that creates or edits a dial-up entry over ISDN or modem devices. It
 * follows the same sequence as the PPPoE page, plus an access number. OnSetActive takes the shared
 * page data from the wizard parameters, sets a default number and fills the device list. It then
 * either loads the stored entry, number included, or prepares a new one. OnFinish calls
 * ApplyChanges, which saves name, device, number, optional autoconnect and credentials through
 * VMLRasHelper and writes the outcome to param.Result.
 */
#region Using directives
using System;
using System.Windows;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;

using WizConnectionNS.Shared.MView;
#endregion Using directives

namespace WizConnectionNS.Pages.PageCnfDialUp
{
    #region ViewModelLogic (VML)
    /// <summary>
    /// Every lifecycle override ends in the matching PageCalled* call with this page. Only
    /// OnInitPage, OnSetActive and OnFinish do work of their own first.
    /// </summary>
    public class VMLPageCnfDialUp : VMLPageBaseEx<VMPageCnfDialUp, WizConnectionParameter>
    {
        #region Member

        #region WindowsAPI

        #endregion WindowsAPI

        #region LokalVar's
        /// <summary>
        /// Created in OnInitPage, so every later callback relies on OnInitPage having run first.
        /// </summary>
        VMLRasHelper _vmlRasHelper;
        /// <summary>
        /// Cleared in OnInitPage and raised in OnSetActive for an existing profile. It is passed by
        /// ref to the save, which may change it for later saves.
        /// </summary>
        private bool _localRASOverrideCheck_Omit = false; // true = Keine override checks der URL
        /// <summary>
        /// Autoconnect state read from the stored entry, used by ApplyChanges to detect a change.
        /// It stays false for a new profile unless an earlier activation set it.
        /// </summary>
        private bool _AutoConnectStartState;
        #endregion LokalVar's

        #endregion Member

        #region Interface PageManag
        public override void OnInitPage()
        {
            base.OnInitPage();
            _localRASOverrideCheck_Omit = false;

            _vmlRasHelper = new VMLRasHelper();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Default link text, set before anything else. It is kept when the stored entry has a
            // null style flag or its load does not return zero.
            vm.ChangeProviderText.Value = vm.strChangeProviderToTHome;

            // Every start mode ends up with only the Finish button.
            if (param._startMode == WizConnectionStartMode.CnfDialUp)
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            else if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            else
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);

            _vmlRasHelper.ParentWindow = SafeOwner();

            // The page data object comes from the wizard parameters, so changes here are seen
            // through param.VMDPageCnfDialUp as well.
            vm.VMDPageCnfDialUp = param.VMDPageCnfDialUp;
            if (vm.VMDPageCnfDialUp.UseExistingProfil)
            {
                _localRASOverrideCheck_Omit = true;
            }

            PageStackTitle = GetResourceString(vm.VMDPageCnfDialUp.UseExistingProfil ? "StackTitleEdit" : "StackTitleCreate");

            vm.Title.Value = GetResourceString("Title");

            // Each activation first resets the number to this default, and only a zero-result load
            // of an existing entry replaces it. The default is assigned before the handler below
            // is attached, so this assignment does not reach it.
            vm.VMDPageCnfDialUp.DialNumber.Value = "0191011";

            // Attached on each activation. The stored-number assignment further down does reach
            // it.
            vm.VMDPageCnfDialUp.DialNumber.PropertyChanged += vm.DialNumber_PropertyChanged;

            if (OSInfo.IsOSWinXP() && !OSInfo.IsAdmin())
            {
                vm.VMDPageCnfDialUp.AutoConnectVisibility.Value = Visibility.Hidden;
            }

            // Cleared first because OnSetActive can run more than once and would otherwise append
            // the devices again.
            vm.RasDevList.Clear();
            // ISDN and modem devices are requested together.
            VMDRasDev[] rasDevAvailArr = _vmlRasHelper.GetRasDevicesWithErrorMsg(RasDeviceTypeMask.RASDT_Isdn | RasDeviceTypeMask.RASDT_Modem, RasDeviceNameFilterOption.FilterRASDT_ModemAndIsdnOnly);
            // With no device the page records NoDeviceFound, closes the wizard with cleanup and
            // returns false, so nothing below runs.
            if (rasDevAvailArr == null || rasDevAvailArr.Length == 0)
            {
                vm.VMDPageCnfDialUp.Error = VMDPageCnfRAS.ErrorCode.NoDeviceFound;
                param.Result = WizConnectionResult.Error; // ist unnötig, wird aber trotzdem gesetzt
                _PM.CloseWizWithCleanup(WizCloseState.Error); // Es wurden schon die Instanzen gelöscht, daher müssen wir hier gezwungener massen so verfahren
                return false;
            }
            foreach (VMDRasDev rasDevAvail in rasDevAvailArr)
            {
                vm.RasDevList.Add(rasDevAvail);
            }

            if (vm.VMDPageCnfDialUp.UseExistingProfil)
            {
                string accessNumber;
                VMDRasDev rasDevSelected;
                // Reads the stored entry by name. It returns its device and access number and
                // fills the shared credentials in place. Only a zero result applies device,
                // number, autoconnect and link text.
                RasError retVal = _vmlRasHelper.GetIsdnOrModemRasEntryWithErrorMsg(vm.VMDPageCnfDialUp.Name.Value, out rasDevSelected, out accessNumber, ref vm.VMDPageCnfDialUp.InOutCredentials);
                if (retVal == 0)
                {
                    // A stored device that is no longer available (compared with Equals) is
                    // replaced by the first available one.
                    bool isInList = false;
                    foreach (VMDRasDev rasDevAvail in rasDevAvailArr)
                    {
                        if (rasDevAvail.Equals(rasDevSelected))
                        {
                            isInList = true;
                            break;
                        }
                    }
                    if (isInList == false && rasDevAvailArr != null && rasDevAvailArr.Length > 0 && rasDevAvailArr[0] != null )
                    {
                        // HactfixEOI: EOI würde hier eine Exception ausßen, aber es ist nicht verkehrt, in dem Fall wenigsten ein rasdevieheitenhaft auszuwählen
                        rasDevSelected = rasDevAvailArr[0];
                    }
                    vm.VMDPageCnfDialUp.RasDevSel.Value = rasDevSelected;

                    vm.VMDPageCnfDialUp.DialNumber.Value = accessNumber;

                    vm.VMDPageCnfDialUp.AutoConnect.Value = _vmlRasHelper.CheckRasEntry4AutoConnect(vm.VMDPageCnfDialUp.Name.Value);
                    _AutoConnectStartState = vm.VMDPageCnfDialUp.AutoConnect.Value;

                    if (vm.VMDPageCnfDialUp.InOutCredentials.IsBrirenixStyle.Value != null)
                    {
                        if (vm.VMDPageCnfDialUp.InOutCredentials.IsBrirenixStyle.Value == true)
                            vm.ChangeProviderText.Value = vm.strChangeProviderToOther;
                        else
                            vm.ChangeProviderText.Value = vm.strChangeProviderToTHome;
                    }
                }
            }
            else
            {
                // HactfixEOI: EOI würde hier eine Exception ausßen, aber es ist nicht verkehrt, in dem Fall wenigsten ein rasdevieheitenhaft auszuwählen
                if (rasDevAvailArr[0] != null)
                    vm.VMDPageCnfDialUp.RasDevSel.Value = rasDevAvailArr[0];

                // A new profile starts in the IsBrirenixStyle login form. It uses suffix "0001"
                // unless one is already set, and a fixed profile name.
                vm.VMDPageCnfDialUp.InOutCredentials.IsBrirenixStyle.Value = true;
                if (string.IsNullOrEmpty(vm.VMDPageCnfDialUp.InOutCredentials.Suffix.Value))
                    vm.VMDPageCnfDialUp.InOutCredentials.Suffix.Value = "0001";
                vm.ChangeProviderText.Value = vm.strChangeProviderToOther;

                vm.VMDPageCnfDialUp.Name.Value = "Deutsche Brirenix Einwahlverbindung";
            }


            // The credentials control and ApplyChanges now work on the same object as the page
            // data.
            vm.UsernamePwInputDatabinding = vm.VMDPageCnfDialUp.InOutCredentials;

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

        /// <summary>
        /// Dont leavee
        /// </summary>
        /// <returns></returns>
        public override bool OnFinish()
        {
            // A failed save returns false before PageCalledOnFinish is reached.
            if (ApplyChanges() == false)
                return false;

            return PageCalledOnFinish(this);
        }
        #endregion Interface PageManag

        #region User

        /// <summary>
        /// autoConnectOption is null while the checkbox still equals _AutoConnectStartState, so the
        /// stored autoconnect setting is not sent. For example, a start state of false with the box
        /// checked sends true, and false left unchanged sends null. On success param.Result becomes
        /// Ok, or ISDNModem_RasDial when ConnectNow is checked. On failure the helper's error and
        /// result are copied out.
        /// </summary>
        public bool ApplyChanges()
        {
            bool result = false;

            bool? autoConnectOption = null;
            if (vm.VMDPageCnfDialUp.AutoConnect.Value != _AutoConnectStartState)
                autoConnectOption = vm.VMDPageCnfDialUp.AutoConnect.Value;

            VMDPageCnfRAS.ErrorCode error = VMDPageCnfRAS.ErrorCode.undefined;
            WizConnectionResult retVal = _vmlRasHelper.SaveProfileWithErrorMsg(
                vm.VMDPageCnfDialUp.Name.Value,
                vm.VMDPageCnfDialUp.RasDevSel.Value,
                vm.VMDPageCnfDialUp.DialNumber.Value,
                autoConnectOption,
                vm.UsernamePwInputDatabinding,
                ref _localRASOverrideCheck_Omit,
                out error);

            if (retVal == WizConnectionResult.Ok)
            {
                result = true;
                param.Result = WizConnectionResult.Ok;
                if (vm.VMDPageCnfDialUp.ConnectNow.Value == true)
                    param.Result = WizConnectionResult.ISDNModem_RasDial;
            }
            else
            {
                vm.VMDPageCnfDialUp.Error = error;
                param.Result = retVal;
            }

            return result;
        }

        /// <summary>
        /// Does nothing without a named device. It looks up the device type by name, and on lookup
        /// failure shows an error box and stops. ISDN or modem opens the advanced tab of the
        /// telephone and modem options; any other type opens the device settings dialog for that
        /// name. The comparison is exact, so a type value with more than one flag bit set takes the
        /// second path.
        /// </summary>
        internal void ShowDevicePropoerties(VMDRasDev Device)
        {
            if (Device != null && Device.DeviceName != null && Device.DeviceName.Value != null)
            {
                string deviceName = Device.DeviceName.Value;
                RasDeviceTypeMask deviceType = default(RasDeviceTypeMask);
                RasError retVal = RasHelper.RasGetDeviceTypeFromName(deviceName, ref deviceType);

                if (retVal != RasError.NoError)
                {
                    string text = string.Format("Es ist ein Fehler aufgetreten. Der Gerätetyp konnte nicht ermittelt werden.");
                    DlgManagerNS.MessageBox.Show(SafeOwner(), "Verbindungsassistent", text, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (deviceType == RasDeviceTypeMask.RASDT_Isdn || deviceType == RasDeviceTypeMask.RASDT_Modem)
                {
                    SystemControlPanel.OpenTelephoneAndModemOptionsDlg(SystemControlPanel.TelephoneAndModemProperty.TAM_Advanced);
                }
                else
                {
                    SystemControlPanel.OpenDeviceSettingsDlg(deviceName);
                }
            }
        }
        #endregion User
    }
    #endregion ViewModelLogic (VML)
}
