using System;
using System.Collections.Generic;
using System.Linq;
using Fendavel.MSystemHlp.WLAN;
using MCommon;
using ObmeRia.MView.DatabindingHelper;
using System.Windows;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup;
using Fendavel.MInfraIS2.Info;
using MCommon.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using WizConnectionNS.Shared.MView;
using DatabindingHelper = ObmeRia.MView.DatabindingHelper;
using Visibility = System.Windows.Visibility;

namespace WizConnectionNS.Pages.PageCnfWLANProfileHS
{
    public class VMLPageCnfWLANProfileHS : VMLPageBaseEx<VMPageCnfWLANProfileHS, WizConnectionParameter>
    {
        private VMLWlanHelper _vmlWlanHelper;
        /// <summary>
        /// When true, the stored key was empty on activation in edit mode. ApplyChanges then writes
        /// the entered key even if it is unchanged.
        /// </summary>
        private bool _profileKeyWasEmptyForceWrite
        {
            get
            {
                return _propertyBackingField_ProfileKeyWasEmptyForceWrite;
            }

            set
            {
                _propertyBackingField_ProfileKeyWasEmptyForceWrite = value;
            }
        }

        private bool _propertyBackingField_ProfileKeyWasEmptyForceWrite;

        #region Base Member Calls

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            
            _vmlWlanHelper = new VMLWlanHelper();
            // This is reset on every initialisation so a value from an earlier run of the page
            // cannot force a key write.
            _profileKeyWasEmptyForceWrite = false;
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Find MInfraIS class
            _misMain = null;
            _lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
            if (_lorravexAppModelMain != null)
            {
                _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }

            // Set wizard buttons
            if (param._startMode == WizConnectionStartMode.CnfWlanProfHS)
            {
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinishOK);
            }
            else if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
            {
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            }
            else
            {
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            }

            // Prepare parameters (ViewModel). (VM will be destroyed after dialog / wizard is closed / canceled)
            vm.PasswordBoxDB = param.VMDPageCnfWLANProfileHS.InOutSecret;         // Copy reference to access it from the view via DB          
            vm.VMDPageCnfWLANProfileHS = param.VMDPageCnfWLANProfileHS;
            this._vmlWlanHelper.ParentWindow = base.SafeOwner();

            // Check for valid Netzwerkname set
            if (vm.VMDPageCnfWLANProfileHS.Ssid.Value.Length == 0)
            {
                string errMsg = string.Format("Fehler in der internen Verarbeitung: Für diesen Dialog muss der Netzwerkname übergeben werden.");
                DlgManagerNS.MessageBox.Show(
                    base.SafeOwner(),
                    "Verbindungsassistent",
                    errMsg,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);

                // Error           
                vm.VMDPageCnfWLANProfileHS.Error = CnfWLANErrorHelper.CnfWLANErrorCode.DlgError;
                param.Result = WizConnectionResult.Error;
                return false;
            }



            // if Profilname is empty -> Set Profilname = Netzwerkname (VerknüpfungEditProfileName -> ProfileName.Value)
            if (String.IsNullOrEmpty(vm.VMDPageCnfWLANProfileHS.ProfileName.Value))
            {
                vm.VMDPageCnfWLANProfileHS.ProfileName.Value = vm.VMDPageCnfWLANProfileHS.Ssid.Value;
            }

            // Copy the profile name before edit for later use. the name may have changed
            _actOnActivateProfName = vm.VMDPageCnfWLANProfileHS.ProfileName.Value;

            // Check if any WLANInterface is present at all
            if (!_vmlWlanHelper.IsWLANInterfaceAvailable())
            {
                _vmlWlanHelper.ShowWLANInterfaceNotFoundErrorMsg(base.SafeOwner());
                param.Result = WizConnectionResult.Error;
                return false;
            }

            // init wlan api
            bool startWiFiAssistanceRequired;
            SystemErrorCodes initWlanApiWLAN_OSError;
            WlanApiAvailability initWlanApiWLanAPI;
            bool initWlanApiRes = _vmlWlanHelper.InitWlanApiWithErrorMsg(out initWlanApiWLanAPI, out initWlanApiWLAN_OSError, out startWiFiAssistanceRequired);
            if (!initWlanApiRes)
            {
                vm.VMDPageCnfWLANProfileHS.Error =
                    vm.VMDPageCnfWLANProfileHS.Match4(
                        initWlanApiWLanAPI,
                        CnfWLANErrorHelper.CnfWLANErrorCode.WLAN_NotAvailable);
                // A failed WLAN API start sends the wizard either into the error assistance or
                // into a plain error, as the helper decides.
                if (startWiFiAssistanceRequired)
                {
                    param.Result = WizConnectionResult.StartErrorAssistanceOnWLANError;
                }
                else
                {
                    param.Result = WizConnectionResult.Error;
                }
                return false;
            }


            // Set page title
            base.PageStackTitle = base.GetResourceString(vm.VMDPageCnfWLANProfileHS.CreateNewProfile ? "StackTitleCreate" :"StackTitleEdit");


            // Which title?
            if (vm.VMDPageCnfWLANProfileHS.EncType == WlanHelper.WLanBssidFlatEncType.Open)
            {
                // Network key is not required, because network is unencrypted
                vm.NetzwerkschluesselVisibility.Value = Visibility.Collapsed;

                vm.Title.Value = base.GetResourceString("TitleUnencrypted");
                if (vm.VMDPageCnfWLANProfileHS.ProfileName.Value.Equals(vm.VMDPageCnfWLANProfileHS.Ssid.Value))
                {
                    vm.Intro.Value = String.Format("Unverschlüsseltes Funknetzwerk: „{0}“",
                        vm.VMDPageCnfWLANProfileHS.ProfileName.Value);
                }
                else
                {
                    vm.Intro.Value = String.Format("Unverschlüsseltes Funknetzwerk: „{0}“ (SSID „{1}“)",
                        vm.VMDPageCnfWLANProfileHS.ProfileName.Value, 
                        vm.VMDPageCnfWLANProfileHS.Ssid.Value);
                }
            }
            else
            {
                // Network key is required, because network is encrypted
                vm.NetzwerkschluesselVisibility.Value = Visibility.Visible;

                vm.Title.Value = base.GetResourceString("TitleEncrypted");
                if (vm.VMDPageCnfWLANProfileHS.ProfileName.Value.Equals(vm.VMDPageCnfWLANProfileHS.Ssid.Value))
                {
                    vm.Intro.Value = String.Format("Funknetzwerk: „{0}“ (Typ {1})",
                        vm.VMDPageCnfWLANProfileHS.ProfileName.Value,
                        ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Text.ConvertEncType2Text(vm.VMDPageCnfWLANProfileHS.EncType));
                }
                else
                {
                    vm.Intro.Value = String.Format("Funknetzwerk: „{0}“ (Typ {1}, SSID „{2}“)",
                        vm.VMDPageCnfWLANProfileHS.ProfileName.Value,
                        ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Text.ConvertEncType2Text(vm.VMDPageCnfWLANProfileHS.EncType),
                        vm.VMDPageCnfWLANProfileHS.Ssid.Value);
                }
            }

            // Set some defaults just in case these profile overwrite data can not be read later (e.g.: because no profile exists or config management is not available)
            vm.VMDPageCnfWLANProfileHS.AutoConnect.Value = true;
            vm.VMDPageCnfWLANProfileHS.ConnectNow.Value = true;

            // Some params for the WlanGetProfile call -> Initially if in edit mode and a profile already exists
            bool useErrorOnNoProfileExists = false;

            // Override these values, if a profile name is given (edit profile mode)
            if ((vm.VMDPageCnfWLANProfileHS.ProfileName.Value.Length > 0) && (vm.VMDPageCnfWLANProfileHS.DeviceGuidString.Length > 0))
            {
                WLanProfile profile = new WLanProfile();
                SystemErrorCodes errorProfile = _vmlWlanHelper.WlanGetProfileWithErrorMsg(new Guid(vm.VMDPageCnfWLANProfileHS.DeviceGuidString), vm.VMDPageCnfWLANProfileHS.ProfileName.Value, out profile);
                vm.VMDPageCnfWLANProfileHS.changedNetzwerkschluessel = false;
                if (errorProfile == SystemErrorCodes.ERROR_SUCCESS)
                {

                    // Yes! A profile already exists in edit mode
                    useErrorOnNoProfileExists = true;

                    // A stored profile was found while the page is in create mode. A suffixed name
                    // is chosen so that saving does not overwrite the existing profile.
                    if (vm.VMDPageCnfWLANProfileHS.CreateNewProfile)
                    {
                        // No edit mode, but a profile with the same name while the DB bindings are fresh 
                        //    -> Create a new name
                        string nextProfileName = GenerateFreeProfileName(new Guid(vm.VMDPageCnfWLANProfileHS.DeviceGuidString), vm.VMDPageCnfWLANProfileHS.ProfileName.Value);
                        if (nextProfileName != null)
                        {
                            vm.VMDPageCnfWLANProfileHS.ProfileName.Value = nextProfileName;
                        }
                    }
                    else
                    {
                        // Edit Mode
                        // Only show Netzwerkschluessel if Test profile and selected type are equal. Otherwise clear key 
                        vm.VMDPageCnfWLANProfileHS.NonBroadcast.Value = profile.NonBroadcast;

                        // Database encryption type and selected encryption type
                        WlanHelper.WLanBssidFlatEncType dbEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(profile.Encryption);

                        // Check selected type and DB type
                        if (dbEncType != vm.VMDPageCnfWLANProfileHS.EncType)
                        {
                            // When the stored cipher and the selected type differ across the
                            // WEP/WPA versus Unknown boundary, the stored key cannot apply to the
                            // selected type. It is cleared so it is neither shown nor reused.
                            if ((dbEncType == WlanHelper.WLanBssidFlatEncType.WEP) || (dbEncType == WlanHelper.WLanBssidFlatEncType.WPA))
                            {
                                if (vm.VMDPageCnfWLANProfileHS.EncType == WlanHelper.WLanBssidFlatEncType.Unknown)
                                {
                                    profile.KeyMaterial = String.Empty;
                                }
                            }
                            else if (dbEncType == WlanHelper.WLanBssidFlatEncType.Unknown)
                            {
                                if ((vm.VMDPageCnfWLANProfileHS.EncType == WlanHelper.WLanBssidFlatEncType.WEP) || (vm.VMDPageCnfWLANProfileHS.EncType == WlanHelper.WLanBssidFlatEncType.WPA))
                                {
                                    profile.KeyMaterial = String.Empty;
                                }
                            }
                        }
                        vm.VMDPageCnfWLANProfileHS.Netzwerkschluessel = profile.KeyMaterial;
                        // An empty stored key, whether it was empty already or was just cleared
                        // above, forces ApplyChanges to write the key even if the user never
                        // changed it.
                        if (profile.KeyMaterial.Length == 0)
                        {
                            _profileKeyWasEmptyForceWrite = true;
                        }

                        if (profile.ConnectionMode == WLanProfileConnectionMode.Automatic)
                        {
                            vm.VMDPageCnfWLANProfileHS.AutoConnect.Value = true;
                        }
                        else
                        {
                            vm.VMDPageCnfWLANProfileHS.AutoConnect.Value = false;
                        }
                    }
                }
                else
                {
                    // No profile present
                    vm.VMDPageCnfWLANProfileHS.Netzwerkschluessel = String.Empty;
                }
            }

            // Get available WLAN interfaces
            vm.WLanDevList.Clear();           
            VMDWlanInterface[] wlanInterfaces = null;
            // The flag is true only after a stored profile was found in edit mode. The helper
            // receives it together with the current device GUID.
            wlanInterfaces = _vmlWlanHelper.GetWlanInterfacesWithErrorMsg(vm.VMDPageCnfWLANProfileHS.DeviceGuidString, useErrorOnNoProfileExists);
            if (wlanInterfaces == null)
            {
                vm.VMDPageCnfWLANProfileHS.Error = CnfWLANErrorHelper.CnfWLANErrorCode.NoDeviceFound;
                param.Result = WizConnectionResult.Error;
                return false;
            }
            else
            {
                // The first listed interface always becomes the selection and replaces whatever
                // DeviceGuidString held before.
                if (wlanInterfaces[0] != null)
                {
                    // Set the the available interface as selected by default as a fallback
                    vm.VMDPageCnfWLANProfileHS.DeviceGuidString = wlanInterfaces[0].InterfaceGuid.Value.ToString();
                    // Activate WLANDevice matching StringGUID from vm.VMDPageCnfWLANProfileHS.DeviceGuidString
                    // (could alternatively use vm.VMDPageCnfWLANProfileHS.Active_DeviceIndex)
                    vm.VMDPageCnfWLANProfileHS.WLanDevSel.Value = wlanInterfaces[0];
                }
            }
            // Fill the data bound WLAN devices list to display available WLAN devices in dropdown list
            foreach (var wlanInterface in wlanInterfaces)
            {
                vm.WLanDevList.Add(wlanInterface);
            }

            // Check for Wi-Fi Protected Setup option
            DetermineWPSCapability();

            // Display Wi-Fi Protected Setup Button or not (depending on availability)
            SetUIAccordingToWPSCapability();

            return base.PageCalledOnSetActive(this);
        }

        private void SetUIAccordingToWPSCapability()
        {
            if (_isWPSCapable)
            {
                // WPS Button AND manually adding profile will be displayed
                vm.Title.Value = this.GetResourceString("TitleWPS");
                vm.WPSHintVisibility.Value = Visibility.Visible;
            }
            else
            {
                // Hide WPS Button
                vm.WPSHintVisibility.Value = Visibility.Collapsed;
            }
        }

        private MInfraISClientInfoMain _misMain = null;
        private ITAHMAppModelMain _lorravexAppModelMain = null;
        private string _actOnActivateProfName = String.Empty;

        // Wi-Fi Protected Setup (WPS)
        /// <summary>
        /// Indicates whether WPS is supported or not
        /// </summary>
        private bool _isWPSCapable = false;

        /// <summary>
        /// Determines Wi-Fi Protected Setup (WPS) capability
        /// </summary>
        private void DetermineWPSCapability()
        {
            // No WPS capability on any wlan device
            _isWPSCapable = false;

            // No WiFi Protected Setup possible if OS is XP or Vista
            if ((OSInfo.IsOSWinXP()) || (OSInfo.IsOSWinVista()))
            {
                return;
            }

            List<CMIOB_WLanBssid> foundAPs = GetListOfMatchingBssid();
            // Number of matching APs -> WPS check (yes, no)
            if (foundAPs.Count > 0)
            {
                // Get a single matching AP -> Evaluate signal quality, if there is more than one matching AP
                CMIOB_WLanBssid strongestBssid = foundAPs.Count > 1 ? _misMain.GetStrongestAccesspoint(foundAPs.ToArray()) : foundAPs[0];
                // Modify ViewModel (Apply parameters to enable WPS dialog in own assistant)
                if (PrepareWPSParamsFromBssid(strongestBssid))
                {
                    _isWPSCapable = true;
                }
            }
        }

        /// <summary>
        /// Applies parameters to view model. ViewModel is used to proceed with Wi-Fi Protected Setup (WPS).
        /// </summary>
        /// <param name="withBssid">Data for WPS process</param>
        /// <returns><see langword="true"/>  if WPS is supported for specified BSSID; otherwise <see langword="false "/> .</returns>
        private bool PrepareWPSParamsFromBssid(CMIOB_WLanBssid withBssid)
        {
            bool wpsAvailable = false;

            if (withBssid != null)
            {
                // These parameters are stored on the shared wizard parameter so the WPS page can
                // use them.
                param.VMDPageCnfWLANWPS.DeviceParameter = new WPSDeviceParameter(withBssid.Ssid, withBssid.DeviceID, withBssid.AdapterGuid);
                wpsAvailable = true;
            }

            return wpsAvailable;
        }


        /// <summary>
        /// Get a list of matching Wlan BSSIDs with SSID and WPS availability
        /// </summary>
        /// <returns>List with specific BSSIDs</returns>
        private List<CMIOB_WLanBssid> GetListOfMatchingBssid()
        {
            // Only access points are kept that are visible, have a known SSID equal to the
            // profile's SSID, and report WPS.
            if (_misMain == null)
            {
                return new List<CMIOB_WLanBssid>();
            }
            return new List<CMIOB_WLanBssid>(_misMain.GetWLanBssidObjects(
                delegate(CMIOB_WLanBssid b)
                {
                    return ((b.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected) && 
                        (!b.SsidUnknown) && 
                        (b.Ssid == vm.VMDPageCnfWLANProfileHS.Ssid.Value) &&
                        (b.IsWPSAvailable));
                }));
        }


        public override bool OnKillActive()
        {
            // Close wlan api if open
            this._vmlWlanHelper.CloseWlanApi();

            return base.PageCalledOnKillActive(this);
        }

        /// <summary>
        /// The profile is saved before navigating. A failed save keeps the wizard on this page.
        /// </summary>
        public override bool OnNext()
        {
            // App-Logic
            if (!ApplyChanges())
            {
                // Success == false
                return false;
            }

            return base.PageCalledOnNext(this);
        }

        public override bool OnFinish()
        {
            // App-Logic
            if (!ApplyChanges())
            {
                // Success == false
                return false;
            }

            return base.PageCalledOnFinish(this);
        }

        #endregion

        internal bool ApplyChanges()
        {
            string wlanPlainSecret = string.Empty;

            if (vm.VMDPageCnfWLANProfileHS.EncType != WlanHelper.WLanBssidFlatEncType.Open)
            {
                // Netzwerkschluessel only required on encrypted networks
                if (vm.VMDPageCnfWLANProfileHS.CreateNewProfile || vm.VMDPageCnfWLANProfileHS.changedNetzwerkschluessel || _profileKeyWasEmptyForceWrite)
                {
                    wlanPlainSecret = vm.VMDPageCnfWLANProfileHS.Netzwerkschluessel;
                }
            }

            // The name is trimmed before the empty check, so a name made only of spaces also falls
            // back to the SSID.
            if (!String.IsNullOrEmpty(vm.VMDPageCnfWLANProfileHS.ProfileName.Value))
            {
                vm.VMDPageCnfWLANProfileHS.ProfileName.Value = vm.VMDPageCnfWLANProfileHS.ProfileName.Value.Trim();
            }
            // if Profilname is empty -> Set Profilname = Netzwerkname (VerknüpfungEditProfileName -> ProfileName.Value)
            if (String.IsNullOrEmpty(vm.VMDPageCnfWLANProfileHS.ProfileName.Value))
            {
                vm.VMDPageCnfWLANProfileHS.ProfileName.Value = vm.VMDPageCnfWLANProfileHS.Ssid.Value;
            }

            // take new profile name if original profile name is not defined
            if (string.IsNullOrEmpty(_actOnActivateProfName))
            {
                _actOnActivateProfName = vm.VMDPageCnfWLANProfileHS.ProfileName.Value;
            }

            SystemErrorCodes OSError;
            WlanReasonCode reasonCode;
            bool res = _vmlWlanHelper.SaveProfileWithErrorMsg(
                    vm.VMDPageCnfWLANProfileHS.CreateNewProfile,
                    vm.VMDPageCnfWLANProfileHS.WLanDevSel.Value.InterfaceGuid.Value,
                    _actOnActivateProfName,
                    vm.VMDPageCnfWLANProfileHS.ProfileName.Value,
                    vm.VMDPageCnfWLANProfileHS.Ssid.Value,
                    wlanPlainSecret,
                    vm.VMDPageCnfWLANProfileHS.EncType,
                    vm.VMDPageCnfWLANProfileHS.AutoConnect.Value,
                    vm.VMDPageCnfWLANProfileHS.NonBroadcast.Value,                    
                    out OSError,
                    out reasonCode);
            if (res)
            {
                // Successfully wrote the profile to wlan config mgmt!

                // Reset CreateProfile mode
                vm.VMDPageCnfWLANProfileHS.CreateNewProfile = false;

                // Determine if we should skip the page to check if we have connectivity to the AccessPoint
                if (param._startMode == WizConnectionStartMode.Welcome_InitalConfig)
                {
                    // Transfer the interface description text (those interfaces are arbitrated via this text, not by the GUID!)
                    param.pageCheckWLANConnectionSelectedWLANDevInterfaceDescription = param.VMDPageCnfWLANProfileHS.WLanDevSel.Value.InterfaceDescription.Value;
                    
                    // Transfer the profilename
                    param.pageCheckWLANConnectionProfilename = param.VMDPageCnfWLANProfileHS.ProfileName.Value;

                    // Transfer the interfaceguid
                    param.pageCheckWLANConnectionSelectedWLANDevInterfaceGuid = param.VMDPageCnfWLANProfileHS.WLanDevSel.Value.InterfaceGuid.Value;
                    
                    // Make the wizard skip one step (pageCheckWLANConnection)
                    param.Result = WizConnectionResult.DialWLANCheckAAK;

                    return res;
                }
                else
                {
                    // Determine the AutoConnect checkbox
                    if (vm.VMDPageCnfWLANProfileHS.ConnectNow.Value)
                    {
                        param.Result = WizConnectionResult.WLAN_Dial;

                        // Special: We reset the start mode since the wlan check page depends on the flags of WizConnectionDialCnfWLANProfileHS on the CnfWlanProfHS start mode!
                        param._resultMode = WizConnectionStartMode.CnfWlanProfHS;
                    }
                }
            }

            return res;
        }

        internal void ShowDevicePropoerties(VMDWlanInterface Device)
        {
            if (Device != null)
            {
                // A device without an interface GUID gets no properties dialog.
                if (Device.InterfaceGuid != null)
                {
                    string guidString = Device.InterfaceGuid.Value.ToString();

                    SystemControlPanel.OpenDevicePropertiesDlg(guidString);
                }
            }
        }

        /// <summary>
        /// Looks for a name not yet used on the adapter by appending 1, 2, 3 and so on to profName.
        /// Returns null only when _misMain is null.
        /// </summary>
        private string GenerateFreeProfileName(Guid wlanGuid, string profName)
        {
            int iterator = 1;
            int maxIterations = 50;

            bool search = true;
            string nextProfileName = null;

            // With no MInfraIS client info there is nothing to check names against, so null is
            // returned. The caller then keeps the existing name unchanged.
            if (_misMain == null)
            {
                return nextProfileName;
            }
            else
            {
                // create first overwrite generation
                nextProfileName = CreateNextProfileName(profName, iterator);
                
                while (search)
                {
                    // GetWLanProfile4ProfName returning null is taken to mean no profile of that
                    // name exists on this adapter, so the first free suffix wins.
                    if (_misMain.GetWLanProfile4ProfName(wlanGuid, nextProfileName, true) == null)
                    {
                        // found no match
                        search = false;
                        break;
                    }
                    else
                    {
                        // found match -> create next profile name
                        iterator++;
                        nextProfileName = CreateNextProfileName(profName, iterator);

                        // The limit is checked after the next name is built, so when it is hit the
                        // method returns a candidate that was never tested. With maxIterations =
                        // 50 the last name returned is the base name plus 51, for example
                        // "Home51".
                        if (iterator > maxIterations)
                        {
                            // cancel search
                            search = false;
                        }
                    }
                }
            }

            return nextProfileName;
        }
        private string CreateNextProfileName(string baseName, int appendix)
        {
            // The counter is appended directly with no separator. "Home" with appendix 1 gives
            // "Home1", and with appendix 12 gives "Home12".
            return string.Format(@"{0}{1}", baseName, appendix);
        }
    }


    public class VMPageCnfWLANProfileHS : VMPageBaseEx<VMLPageCnfWLANProfileHS, WizConnectionParameter>
    {
        public VMDPageCnfWLANProfileHS VMDPageCnfWLANProfileHS { get; set; }
        public DatabindingHelper.MViewType<Visibility> NetzwerkschluesselVisibility { get; set; }

        public CustomObservableCollection<VMDWlanInterface> WLanDevList { get; set; }
        public DatabindingHelper.MViewType<string> Intro { get; set; }      // Profile: "TestHS"
        public DatabindingHelper.MViewType<string> Title { get; set; }      // Title is dependent on encryption setting
        public DatabindingHelper.MViewType<Visibility> WPSHintVisibility { get; set; }

        public ObmeRia.View.Controls.PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }


        public VMPageCnfWLANProfileHS()
        {
            NetzwerkschluesselVisibility = new DatabindingHelper.MViewType<Visibility>(Visibility.Visible);
            WLanDevList = new CustomObservableCollection<VMDWlanInterface>();
            Intro = new DatabindingHelper.MViewType<string>(String.Empty);
            // The placeholder is only shown until OnSetActive sets the real title.
            Title = new DatabindingHelper.MViewType<string>(@"Placeholder");
            WPSHintVisibility = new DatabindingHelper.MViewType<Visibility>(Visibility.Collapsed);

            BindingCMDDeviceProperties = new System.Windows.Input.CommandBinding(CMDDeviceProperties);
            this.BindingCMDDeviceProperties.Executed += new System.Windows.Input.ExecutedRoutedEventHandler(BindingCMDDeviceProperties_Executed);

            // Design time -> Some defaults
            if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime)
            {
                // Populate observable wlan list with dummy data!
                VMDWlanInterface wlanInterface = new VMDWlanInterface();
                wlanInterface.InterfaceDescription.Value = "Example WLAN USB Stick";
                wlanInterface.InterfaceGuid.Value = Guid.NewGuid();
                wlanInterface.WLanIfaceState.Value = ObmeRia.MView.VMWlanInterfaceState.wlan_interface_state_disconnected;
                this.WLanDevList.Add(wlanInterface);

                wlanInterface = new VMDWlanInterface();
                wlanInterface.InterfaceDescription.Value = "Intel Centrino WLAN";
                wlanInterface.InterfaceGuid.Value = Guid.NewGuid();
                wlanInterface.WLanIfaceState.Value = ObmeRia.MView.VMWlanInterfaceState.wlan_interface_state_disconnected;
                this.WLanDevList.Add(wlanInterface);

                VMDPageCnfWLANProfileHS = new VMDPageCnfWLANProfileHS();
                VMDPageCnfWLANProfileHS.Ssid.Value = "TestHS";
                VMDPageCnfWLANProfileHS.EncType = WlanHelper.WLanBssidFlatEncType.WPA;
                Intro.Value = String.Format("Geben Sie die Zugangsdaten für das Funknetzwerk „{0}“ (Typ {1}) ein.",
                    VMDPageCnfWLANProfileHS.Ssid.Value,
                    VMDPageCnfWLANProfileHS.EncType.ToString());
                VMDPageCnfWLANProfileHS.Netzwerkschluessel = "123456789012";

                this.PasswordBoxDB = this.VMDPageCnfWLANProfileHS.InOutSecret;
            }
        }

        void PwChanged_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        #region WLanDeviceCommands

        // Device informations
        public static readonly System.Windows.Input.RoutedCommand CMDDeviceProperties =
            new System.Windows.Input.RoutedCommand("CMDDeviceProperties", typeof(VMPageCnfWLANProfileHS));
        public System.Windows.Input.CommandBinding BindingCMDDeviceProperties { get; private set; }

        private void BindingCMDDeviceProperties_Executed(
            object sender,
            System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            vml.ShowDevicePropoerties(this.VMDPageCnfWLANProfileHS.WLanDevSel.Value);
        }

        #endregion
    }    
}
