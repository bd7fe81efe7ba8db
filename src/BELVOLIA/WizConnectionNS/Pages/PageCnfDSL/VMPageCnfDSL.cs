/*
 * Drives the wizard page that creates or edits a PPPoE dial-up entry. VMLPageCnfDSL holds the
 * logic and VMPageCnfDSL holds the bound data and commands. On each activation the logic takes the
 * shared page data from the wizard parameters and fills the device list. It then either loads the
 * stored entry or prepares defaults for a new one. Finish runs ApplyChanges, which saves through
 * VMLRasHelper and writes the outcome into param.Result. Both classes share one credentials
 * object: OnSetActive assigns it, the toggle command edits it and ApplyChanges saves it.
 */
#region Using directives
using System;
using System.Windows;
using System.Windows.Input;

using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.Ras;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;

using WizConnectionNS.Shared.MView;
#endregion Using directives

namespace WizConnectionNS.Pages.PageCnfDSL
{
    #region ViewModelLogic (VML)
    /// <summary>
    /// Every lifecycle override ends in the matching PageCalled* call with this page. Only
    /// OnInitPage, OnSetActive and OnFinish do work of their own first.
    /// </summary>
    public class VMLPageCnfDSL : VMLPageBaseEx<VMPageCnfDSL, WizConnectionParameter>
    {
        #region Member

        #region WindowsAPI

        #endregion WindowsAPI

        #region LokalVar's
        /// <summary>
        /// Created in OnInitPage, so OnSetActive and ApplyChanges depend on OnInitPage having run
        /// first.
        /// </summary>
        VMLRasHelper _vmlRasHelper;
        /// <summary>
        /// Cleared in OnInitPage and raised in OnSetActive for an existing profile. It is passed by
        /// ref to the save call, which may change it, so the value it leaves carries over to the
        /// next save.
        /// </summary>
        private bool _localRASOverrideCheck_Omit = false; // true = Keine override checks der URL
        /// <summary>
        /// Autoconnect state read from the stored entry. ApplyChanges compares the checkbox against
        /// it to decide whether autoconnect is sent at all. For a new profile it stays false unless
        /// an earlier activation set it.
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
            // Reassigned on each activation so the helper always gets the current owner window.
            _vmlRasHelper.ParentWindow = SafeOwner();

            // The page data object comes from the wizard parameters, so changes made on this page
            // land in param.VMDPageCnfDSL as well.
            vm.VMDPageCnfDSL = param.VMDPageCnfDSL;
            // Every start mode ends up with only the Finish button.
            if (param._startMode == WizConnectionStartMode.CnfDSL)
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            else if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            else
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);

            // The stack title depends only on whether an existing profile is being edited.
            PageStackTitle = GetResourceString(vm.VMDPageCnfDSL.UseExistingProfil ? "StackTitleEdit" : "StackTitleCreate");

            vm.Title.Value = GetResourceString("Title");

            // Default link text. An existing entry keeps it when its style flag is null or its
            // load does not return zero.
            vm.ChangeProviderText.Value = vm.strChangeProviderToTHome;

            if (vm.VMDPageCnfDSL.UseExistingProfil)
            {
                _localRASOverrideCheck_Omit = true;
            }

            // On Windows XP without administrator rights the autoconnect option is hidden.
            if (OSInfo.IsOSWinXP() && !OSInfo.IsAdmin())
            {
                vm.VMDPageCnfDSL.AutoConnectVisibility.Value = Visibility.Hidden;
            }

            // Cleared first because OnSetActive can run more than once and would otherwise append
            // the devices again.
            vm.RasDevList.Clear();
            // Only PPPoE devices are requested, and the name filter keeps only PPPoE ones.
            VMDRasDev[] rasDevAvailArr = _vmlRasHelper.GetRasDevicesWithErrorMsg(RasDeviceTypeMask.RASDT_PPPoE, RasDeviceNameFilterOption.FilterRASDT_PPPoEOnly);
            // With no device the page cannot be used. It records NoDeviceFound, closes the wizard
            // with cleanup and returns false, so nothing below runs.
            if (rasDevAvailArr == null || rasDevAvailArr.Length == 0)
            {
                vm.VMDPageCnfDSL.Error = VMDPageCnfRAS.ErrorCode.NoDeviceFound;
                param.Result = WizConnectionResult.Error; // ist unnötig, wird aber trotzdem gesetzt
                _PM.CloseWizWithCleanup(WizCloseState.Error); // Es wurden schon die Instanzen gelöscht, daher müssen wir hier gezwungener massen so verfahren
                return false;
            }
            foreach (VMDRasDev rasDevAvail in rasDevAvailArr)
            {
                vm.RasDevList.Add(rasDevAvail);
            }

            if (vm.VMDPageCnfDSL.UseExistingProfil)
            {
                VMDRasDev rasDevSelected;
                // Reads the stored entry by profile name. It returns its device and fills the
                // shared credentials in place through the ref argument. Only a zero result applies
                // the device, the autoconnect state and the link text. Otherwise those fields keep
                // their previous values.
                RasError retVal = _vmlRasHelper.GetPPPoERasEntryWithErrorMsg(vm.VMDPageCnfDSL.Name.Value, out rasDevSelected, ref vm.VMDPageCnfDSL.InOutCredentials);
                if (retVal == 0)
                {
                    // Looks for the stored device among the available ones, compared with Equals.
                    // If it is missing, the first available device is selected instead. For
                    // example, an entry on a removed adapter opens with device [0].
                    bool isInList = false;
                    foreach (VMDRasDev rasDevAvail in rasDevAvailArr)
                    {
                        if (rasDevAvail.Equals(rasDevSelected))
                        {
                            isInList = true;
                            break;
                        }
                    }
                    if (isInList == false && rasDevAvailArr != null && rasDevAvailArr.Length > 0 && rasDevAvailArr[0] != null)
                    {
                        // HactfixEOI: EOI würde hier eine Exception ausßen, aber es ist nicht verkehrt, in dem Fall wenigsten ein rasdevieheitenhaft auszuwählen
                        rasDevSelected = rasDevAvailArr[0];
                    }
                    vm.VMDPageCnfDSL.RasDevSel.Value = rasDevSelected;

                    // Autoconnect is read for this entry name and remembered as the start state,
                    // so ApplyChanges can tell whether the user changed it.
                    vm.VMDPageCnfDSL.AutoConnect.Value = _vmlRasHelper.CheckRasEntry4AutoConnect(vm.VMDPageCnfDSL.Name.Value);
                    _AutoConnectStartState = vm.VMDPageCnfDSL.AutoConnect.Value;

                    // True offers switching to the other provider and false offers switching back.
                    // A null flag leaves the default text.
                    if (vm.VMDPageCnfDSL.InOutCredentials.IsBrirenixStyle.Value != null)
                    {
                        if (vm.VMDPageCnfDSL.InOutCredentials.IsBrirenixStyle.Value == true)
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
                    vm.VMDPageCnfDSL.RasDevSel.Value = rasDevAvailArr[0];

                // A new profile starts in the Brirenix login style with suffix "0001", unless a
                // suffix is already set, and with the Brirenix profile name.
                vm.VMDPageCnfDSL.InOutCredentials.IsBrirenixStyle.Value = true;
                if (string.IsNullOrEmpty(vm.VMDPageCnfDSL.InOutCredentials.Suffix.Value))
                    vm.VMDPageCnfDSL.InOutCredentials.Suffix.Value = "0001";
                vm.ChangeProviderText.Value = vm.strChangeProviderToOther;

                // A new profile always gets the fixed constant name, overwriting any name from an
                // earlier activation.
                vm.VMDPageCnfDSL.Name.Value = VMPageCnfDSL.strTOnlNameConst;
            }

            // From here on, the credentials control, the toggle command and ApplyChanges all work
            // on the same object as the page data.
            vm.UsernamePwInputDatabinding = vm.VMDPageCnfDSL.InOutCredentials;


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
            // A failed save returns false before PageCalledOnFinish is reached. The error code is
            // left in the page data.
            if (ApplyChanges() == false)
                return false;

            return PageCalledOnFinish(this);
        }
        #endregion Interface PageManag

        #region User

        /// <summary>
        /// Saves the name, device, optional autoconnect setting and credentials in one call.
        /// autoConnectOption is null while the checkbox still equals _AutoConnectStartState, so the
        /// stored autoconnect setting is not sent. For example, a start state of true with the box
        /// unchecked sends false, and true left unchanged sends null.
        /// </summary>
        public bool ApplyChanges()
        {
            bool result = false;

            bool? autoConnectOption = null;
            if (vm.VMDPageCnfDSL.AutoConnect.Value != _AutoConnectStartState)
                autoConnectOption = vm.VMDPageCnfDSL.AutoConnect.Value;

            VMDPageCnfRAS.ErrorCode error = VMDPageCnfRAS.ErrorCode.undefined;
            WizConnectionResult retVal = _vmlRasHelper.SaveProfileWithErrorMsg(
                vm.VMDPageCnfDSL.Name.Value,
                vm.VMDPageCnfDSL.RasDevSel.Value,
                autoConnectOption,
                vm.UsernamePwInputDatabinding,
                ref _localRASOverrideCheck_Omit,
                out error);

            // On success param.Result becomes Ok, or LANDSL_RasDial when ConnectNow is checked. On
            // failure the helper's error code and result are copied out and false is returned.
            if (retVal == WizConnectionResult.Ok)
            {
                result = true;
                param.Result = WizConnectionResult.Ok;
                if (vm.VMDPageCnfDSL.ConnectNow.Value == true)
                    param.Result = WizConnectionResult.LANDSL_RasDial;
            }
            else
            {
                vm.VMDPageCnfDSL.Error = error;
                param.Result = retVal;
            }

            return result;
        }

        /// <summary>
        /// Does nothing unless a device with a non-null name is given. Otherwise it opens the
        /// system device settings dialog for that name.
        /// </summary>
        internal void ShowDevicePropoerties(VMDRasDev Device)
        {
            if (Device != null && Device.DeviceName != null && Device.DeviceName.Value != null)
            {
                string deviceName = Device.DeviceName.Value;
                SystemControlPanel.OpenDeviceSettingsDlg(deviceName);
            }
        }

        #endregion User
    }
    #endregion ViewModelLogic (VML)

    #region ViewModelDaten (VMD)
    /// <summary>
    /// Bound data for the page: page data, credentials, title, device list and link text. It also
    /// holds two routed commands whose CommandBinding objects are exposed as properties.
    /// </summary>
    public class VMPageCnfDSL : VMPageBaseEx<VMLPageCnfDSL, WizConnectionParameter>
    {
        #region TIC
        public WizConnectionNS.Shared.MView.VMDPageCnfDSL VMDPageCnfDSL { get; set; }

        #region Commands
        public static readonly RoutedCommand CMDChangeUsernameInput = new RoutedCommand("CMDChangeUsernameInput", typeof(VMPageCnfDSL));
        public CommandBinding BindingCMDChangeUsernameInput { get; private set; }
        /// <summary>
        /// Flips IsBrirenixStyle; a null flag stays null and nothing else changes. Switching to
        /// true stores the current name in strOtherNameTemp and restores strTOnlNameTemp; switching
        /// to false does the reverse. For example, a new profile starts as true with the constant
        /// name. The first click stores that name, shows the initial strOtherNameTemp and changes
        /// the link text. A second click stores whatever the user typed and brings the constant
        /// name back.
        /// </summary>
        private void BindingCMDChangeUsernameInput_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            UsernamePwInputDatabinding.IsBrirenixStyle.Value = (UsernamePwInputDatabinding.IsBrirenixStyle.Value == null) ? (bool?)null : !UsernamePwInputDatabinding.IsBrirenixStyle.Value.Value;
            if (UsernamePwInputDatabinding.IsBrirenixStyle.Value != null)
            {
                if (UsernamePwInputDatabinding.IsBrirenixStyle.Value == true)
                {
                    strOtherNameTemp = VMDPageCnfDSL.Name.Value;
                    VMDPageCnfDSL.Name.Value = strTOnlNameTemp;
                    ChangeProviderText.Value = strChangeProviderToOther;
                }
                else
                {
                    strTOnlNameTemp = VMDPageCnfDSL.Name.Value;
                    VMDPageCnfDSL.Name.Value = strOtherNameTemp;
                    ChangeProviderText.Value = strChangeProviderToTHome;
                }
            }
        }


        public static readonly RoutedCommand CMDDeviceProperties = new RoutedCommand("CMDDeviceProperties", typeof(VMPageCnfDSL));
        public CommandBinding BindingCMDDeviceProperties { get; private set; }
        private void BindingCMDDeviceProperties_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Passes the currently selected device to the logic. It may be null, which the logic
            // ignores.
            vml.ShowDevicePropoerties(VMDPageCnfDSL.RasDevSel.Value);
        }
        #endregion Commands

        /// <summary>
        /// Together with the two name fields below, this remembers the last name used in each login
        /// style, so toggling swaps names without losing what the user typed.
        /// </summary>
        internal const string strTOnlNameConst = "Deutsche Brirenix DSL";
        internal string strTOnlNameTemp;
        private string strOtherNameTemp = "DSL Verbindung";

        public ObmeRia.View.Controls.UsernamePwInputDatabinding UsernamePwInputDatabinding { get; set; }

        public MViewType<string> Title { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<VMDRasDev> RasDevList { get; set; }
        public MViewType<string> ChangeProviderText { get; set; }

        /// <summary>
        /// Link labels: each names the style the user would switch to, not the current one.
        /// </summary>
        internal string strChangeProviderToTHome = "Deutsche Brirenix als Internetanbieter nutzen";
        internal string strChangeProviderToOther = "Anderen Internetanbieter nutzen";

        /// <summary>
        /// Sets up the title, an empty device list and the command handlers. At run time
        /// VMDPageCnfDSL and UsernamePwInputDatabinding stay null until OnSetActive assigns them.
        /// </summary>
        public VMPageCnfDSL()
        {
            strTOnlNameTemp = strTOnlNameConst;

            Title = new MViewType<string>("Placeholder");
            RasDevList = new System.Collections.ObjectModel.ObservableCollection<VMDRasDev>();
            ChangeProviderText = new MViewType<string>("");

            // #####

            // Assign the executed and cancelexecute event handling methods.
            BindingCMDChangeUsernameInput = new CommandBinding(CMDChangeUsernameInput);
            BindingCMDChangeUsernameInput.Executed += new ExecutedRoutedEventHandler(BindingCMDChangeUsernameInput_Executed);

            BindingCMDDeviceProperties = new CommandBinding(CMDDeviceProperties);
            BindingCMDDeviceProperties.Executed += new ExecutedRoutedEventHandler(BindingCMDDeviceProperties_Executed);
            
            // Only in the designer: fills two sample devices and a sample credential set so the
            // bound controls have values to show.
            if (HelperDesignTime.IsInDesignTime)
            {
                VMDRasDev rasDev = new VMDRasDev();
                rasDev.DeviceType.Value = "pppoe";
                rasDev.DeviceName.Value = "RasDev1";
                RasDevList.Add(rasDev);
                rasDev = new VMDRasDev();
                rasDev.DeviceType.Value = "pppoe";
                rasDev.DeviceName.Value = "RasDev2";
                RasDevList.Add(rasDev);

                VMDPageCnfDSL = new VMDPageCnfDSL();
                VMDPageCnfDSL.Name.Value = strTOnlNameTemp;
                UsernamePwInputDatabinding = VMDPageCnfDSL.InOutCredentials;

                UsernamePwInputDatabinding.IsBrirenixStyle.Value = true;
                UsernamePwInputDatabinding.Kennung.Value = "081508185";
                UsernamePwInputDatabinding.MelroBexNr.Value = "123456789012";
                UsernamePwInputDatabinding.Suffix.Value = "0001";
                UsernamePwInputDatabinding.Kennwort.Value = "123456789012";
                UsernamePwInputDatabinding.Passwd.Value  = "44444444";
                UsernamePwInputDatabinding.PasswordExists.Value = true;
                UsernamePwInputDatabinding.UserName.Value = "000333444555#999444888333#0001@oblenor.de";
            }

            // #####

        }
        #endregion TIC
    }
    #endregion ViewModelDaten (VMD)
}
