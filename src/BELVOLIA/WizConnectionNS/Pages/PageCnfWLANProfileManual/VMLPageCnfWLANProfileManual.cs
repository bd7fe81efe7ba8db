/*
 * Drives the wizard page that creates or edits a WLAN profile by hand. On activation it picks the
 * wizard buttons from the start mode and checks that a WLAN interface and the WLAN API are usable.
 * It then loads any existing profile with the given name and fills the device and encryption lists
 * of the view model. On Next or Finish, ApplyChanges checks the SSID, compares the chosen
 * encryption with the one the visible network reports, validates the key and saves the profile
 * before the base page continues. Data passes to and from the wizard through param, while
 * _actOnActivateProfName and _profileKeyWasEmptyForceWrite carry facts captured on activation into
 * the save step; most other lifecycle overrides only pass themselves to the matching base routine.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MCommon.Helper;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS.Pages.PageCnfWLANProfileManual {
    public class VMLPageCnfWLANProfileManual : VMLPageBaseEx<VMPageCnfWLANProfileManual, WizConnectionParameter> {
        /// <summary>
        /// Profile name as it stood when the page was activated. ApplyChanges passes it as the
        /// current name next to the edited name, falling back to the edited name when this one is
        /// empty.
        /// </summary>
        private string _actOnActivateProfName = string.Empty;
        /// <summary>
        /// Set in OnSetActive when the stored profile had an empty key, or when no profile was
        /// found and no key was given. ApplyChanges then takes a key typed on the page even if the
        /// key-changed flag is false.
        /// </summary>
        private bool _profileKeyWasEmptyForceWrite { get; set; }

        /// <summary>
        /// Cast once when the page object is created, so the running Application object must
        /// implement this interface or construction throws. ApplyChanges reaches the model through
        /// it to look up the visible BSSID.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain = (ITAHMAppModelMain)Application.Current;

        /// <summary>
        /// Die (LORRAVEX spezifische) Helper-Klasse für WLAN Zugriff
        /// </summary>
        private VMLWlanHelper _vmlWlanHelper;


        #region Initialisation Cleanup

        public override void OnShowPage() {
            PageCalledOnShowPage(this);
        }

        public override void OnHidePage() {
            PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Resets the page notification before the base cleanup, so no message is left over when
        /// the page is shown again.
        /// </summary>
        public override void OnCleanupPage() {
            vm.Error.Value = WLANProfileManualDialogueNotifications.CleanupNotification;
            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified() {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel() {
            return PageCalledOnQueryCancel(this);
        }

        public override void OnCancel() {
            PageCalledOnCancel(this);
        }

        public override bool OnApply() {
            return PageCalledOnApply(this);
        }

        public override void OnOK() {
            PageCalledOnOK(this);
        }

        public override bool OnBack() {
            return PageCalledOnBack(this);
        }

        /// <summary>
        /// Creates a new WLAN helper on each initialisation. OnSetActive, OnKillActive and
        /// ApplyChanges all use it, so this must run before the page is activated.
        /// </summary>
        public override void OnInitPage() {
            base.OnInitPage();

            _vmlWlanHelper = new VMLWlanHelper();
            _profileKeyWasEmptyForceWrite = false;
            PageCalledOnInitPage(this);
        }


        #endregion
        /// <summary>
        /// Returning false stops activation, and param.Result records why. It is Error for a
        /// missing interface or device list, and StartErrorAssistanceOnWLANError when the API check
        /// asks for error assistance.
        /// </summary>
        public override bool OnSetActive() {
            // In the CnfWlanProfManual start mode this is the last page, so only Back and Finish
            // are offered; every other start mode shows only Next.
            if (param._startMode == WizConnectionStartMode.CnfWlanProfManual) {
                _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack|
                                     ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            } else if(param._startMode == WizConnectionStartMode.Welcome_InitalConfig) {
                _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            } else { // WizConnectionStartMode.WLAN_StartConfig
                _PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            }
            // The password box binds to the secret object held in param, and each change of its
            // text clears the notification through MatchingInput.
            vm.PasswordBoxDB = param.VMDPageCnfWLANProfileManual.InOutSecret;

            vm.PasswordBoxDB.Passwd.PropertyChanged += Passwd_PropertyChanged;

            vm.VMDPageCnfWLANProfileManual = param.VMDPageCnfWLANProfileManual;

            
            _vmlWlanHelper.ParentWindow = SafeOwner();



            // Stelle sicher, dass ein Wlan-Device vorhanden ist
            if (!_vmlWlanHelper.IsWLANInterfaceAvailable()) {
                _vmlWlanHelper.ShowWLANInterfaceNotFoundErrorMsg(SafeOwner());
                param.Result = WizConnectionResult.Error;
                return false;
            }



            // und wlanapi.dll und wzcsvc laufen
            WlanApiAvailability wlanApiAvail;
            SystemErrorCodes lErrorCode;
            bool lRetStartErrorAssistance;
            // On failure, the page error is taken from Match4, which is given the API availability
            // that was found and WLAN_NotAvailable.
            if (!_vmlWlanHelper.InitWlanApiWithErrorMsg(out wlanApiAvail, out lErrorCode, out lRetStartErrorAssistance)) {
                vm.VMDPageCnfWLANProfileManual.Error = vm.VMDPageCnfWLANProfileManual
                    .Match4(wlanApiAvail, Shared.MView.CnfWLANErrorHelper.CnfWLANErrorCode.WLAN_NotAvailable);

                if (lRetStartErrorAssistance) {
                    param.Result = WizConnectionResult.StartErrorAssistanceOnWLANError;
                } else {
                    param.Result = WizConnectionResult.Error;
                }

                return false;
            }

            if (vm.VMDPageCnfWLANProfileManual.CreateNewProfile) {
                PageStackTitle = GetResourceString("StackTitleCreate");
            }else {
                PageStackTitle = GetResourceString("StackTitleEdit");
            }

            vm.Title.Value = GetResourceString("Title");


            // Defaults for each activation: the flag is cleared and both auto-connect and
            // connect-now are on. If a profile lookup is made, auto-connect is first reset to
            // false and, when the profile exists, set from its stored connection mode.
            _profileKeyWasEmptyForceWrite = false;
            vm.VMDPageCnfWLANProfileManual.AutoConnect.Value = true;
            vm.VMDPageCnfWLANProfileManual.ConnectNow.Value = true;

            // An empty profile name defaults to the SSID; for example, SSID "Home" with no name
            // gives the profile name "Home". The result is captured in _actOnActivateProfName.
            if (string.IsNullOrEmpty(vm.VMDPageCnfWLANProfileManual.ProfileName.Value)) {
                vm.VMDPageCnfWLANProfileManual.ProfileName.Value = vm.VMDPageCnfWLANProfileManual.Ssid.Value;
            }
            _actOnActivateProfName = vm.VMDPageCnfWLANProfileManual.ProfileName.Value;

            // Starts from the key handed in by the caller; for an existing profile without XML
            // import data it is replaced by the stored key below.
            vm.VMDPageCnfWLANProfileManual.Netzwerkschluessel = param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel;
            // Ist das Profile schon vorhanden?
            bool lProfileFound = false;
            // The lookup runs only when both a profile name and an interface GUID are present. The
            // GUID string must parse, or the Guid constructor throws.
            if (vm.VMDPageCnfWLANProfileManual.ProfileName.Value.Length > 0 &&
                vm.VMDPageCnfWLANProfileManual.DeviceGuidString.Length > 0) {
                WLanProfile w = new WLanProfile();
                lErrorCode = _vmlWlanHelper
                    .WlanGetProfileWithErrorMsg(new Guid(vm.VMDPageCnfWLANProfileManual.DeviceGuidString),
                                 vm.VMDPageCnfWLANProfileManual.ProfileName.Value, out w);

                // Any lookup attempt marks the key as unchanged, so ApplyChanges keeps the given
                // key unless the user edits it or the empty-key flag applies.
                vm.VMDPageCnfWLANProfileManual.changedNetzwerkschluessel = false;
                vm.VMDPageCnfWLANProfileManual.AutoConnect.Value = false;
                if (lErrorCode == SystemErrorCodes.ERROR_SUCCESS) {
                    lProfileFound = true;
                    // Kann nur editieren ein vorhandenes Profil möglich sein wenn kein XML-WLAN-Import aktiv ist
                    if (vm.VMDPageCnfWLANProfileManual.GotXMLImportWLanData) {
                        vm.VMDPageCnfWLANProfileManual.CreateNewProfile = false;
                    } else { // Scenario: WLAN Stick Config
                        vm.VMDPageCnfWLANProfileManual.Netzwerkschluessel = w.KeyMaterial;
                        // Falls der Schlüssel schon im Profil leer ist dann müssen wir zur Sicherheit den Schlüssel beim Speichern auf "" forcen
                        if (w.KeyMaterial.Length == 0) {
                            _profileKeyWasEmptyForceWrite = true;
                        }
                    }
                    if (w.ConnectionMode == WLanProfileConnectionMode.Auto) {
                        vm.VMDPageCnfWLANProfileManual.AutoConnect.Value = true;
                    }else {
                        vm.VMDPageCnfWLANProfileManual.AutoConnect.Value = false;
                    }
                }
            }

            // noch eine Zusatz-Sicherung, der sollte nur greifen, wenn das Geraet kein Schluessel im Profil hat, aber vom Nutzer hinzugefuegt wird!
            if (!lProfileFound && vm.VMDPageCnfWLANProfileManual.Netzwerkschluessel.Length == 0) {
                _profileKeyWasEmptyForceWrite = true;
            }

            // The import flag is used up here, so a later activation no longer treats the data as
            // imported.
            vm.VMDPageCnfWLANProfileManual.GotXMLImportWLanData = false;

            vm.WLanDevList.Clear();

            // holt alle Wlan-Devices + den des letzten Profiles


            VMDWlanInterface[] l = null;
            // Passes the stored GUID and whether a profile was found. A null array aborts
            // activation with NoDeviceFound. When the first entry is set, it becomes the selected
            // device and its GUID replaces the stored one; null entries are left out of the list.
            l = _vmlWlanHelper.GetWlanInterfacesWithErrorMsg(vm.VMDPageCnfWLANProfileManual.DeviceGuidString, lProfileFound);
  
            if (l == null) {
                vm.VMDPageCnfWLANProfileManual.Error = CnfWLANErrorHelper.CnfWLANErrorCode.NoDeviceFound;
                param.Result = WizConnectionResult.Error;
                return false;
            }


            if (l[0] != null) {
                vm.VMDPageCnfWLANProfileManual.DeviceGuidString = l[0].InterfaceGuid.Value.ToString();
                vm.VMDPageCnfWLANProfileManual.WLanDevSel.Value = l[0];
            }
            
            foreach (VMDWlanInterface v in l) {
                if (v != null) {
                    vm.WLanDevList.Add(v);
                }
            }



           

            // Rebuilt in the fixed order WPA2-PSK, WPA-PSK, WEP, Open. The entry that matches the
            // encryption type in param is selected; if none matches, the earlier selection stays.
            vm.EncTypeList.Clear();

            VMDWlanEncType e = new VMDWlanEncType();
            e.EncType = WlanHelper.WLanBssidFlatEncType.WPA2_PSK;
            vm.EncTypeList.Add(e);
            if (param.VMDPageCnfWLANProfileManual.EncType == e.EncType) vm.EncTypeSel.Value = e;

            e = new VMDWlanEncType();
            e.EncType = WlanHelper.WLanBssidFlatEncType.WPA_PSK;
            vm.EncTypeList.Add(e);
            if (param.VMDPageCnfWLANProfileManual.EncType == e.EncType) vm.EncTypeSel.Value = e;
            
            e = new VMDWlanEncType();
            e.EncType = WlanHelper.WLanBssidFlatEncType.WEP;
            vm.EncTypeList.Add(e);
            if (param.VMDPageCnfWLANProfileManual.EncType == e.EncType) vm.EncTypeSel.Value = e;

            e = new VMDWlanEncType();
            e.EncType = WlanHelper.WLanBssidFlatEncType.Open;
            vm.EncTypeList.Add(e);
            if (param.VMDPageCnfWLANProfileManual.EncType == e.EncType) vm.EncTypeSel.Value = e;


            // The non-broadcast option is collapsed on Windows XP.
            if (OSInfo.IsOSWinXP()) {
                param.VMDPageCnfWLANProfileManual.NonBroadcastVisibility.Value = Visibility.Collapsed;
            }

            return PageCalledOnSetActive(this);
        }


        /// <summary>
        /// Any change of the password text clears the notification.
        /// </summary>
        private void Passwd_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            vm.MatchingInput();
        }



        /// <summary>
        /// Closes the WLAN API that the helper initialised during activation, each time the page is
        /// left.
        /// </summary>
        public override bool OnKillActive() {
            _vmlWlanHelper.CloseWlanApi();
            return PageCalledOnKillActive(this);
        }




        /// <summary>
        /// Next and Finish both stay on this page when ApplyChanges fails, which leaves its
        /// notification showing.
        /// </summary>
        public override bool OnNext() {
            if (!ApplyChanges()) {
                return false;
            }
            return PageCalledOnNext(this);
        }


        public override bool OnFinish() {
            if (!ApplyChanges()) {
                return false;
            }
            // dann lassen wie den MViewDataBinding Mechanismus weiterlaufen
            return PageCalledOnFinish(this);
            }

        /// <summary>
        /// Returns true only after a successful save; each failed check leaves its notification in
        /// vm.Error. The checks run in this order: SSID present, key choice, and for broadcast
        /// networks BSSID found, encryption match and key present. Key format and the save come
        /// last.
        /// </summary>
        internal bool ApplyChanges() {
            vm.Error.Value = WLANProfileManualDialogueNotifications.NoError;
            if (string.IsNullOrEmpty(vm.VMDPageCnfWLANProfileManual.Ssid.Value)) {
                vm.Error.Value = WLANProfileManualDialogueNotifications.NoSSID;
            } else {
                // The caller's given key is used unless the encryption is not Open and either the
                // user changed the key or the empty-key flag is set with a key typed. For example,
                // a given key of "" with the flag set and "secret123" typed gives lPSK
                // "secret123".
                string lPSK = param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel;

                if (vm.EncTypeSel.Value.EncType != WlanHelper.WLanBssidFlatEncType.Open) {
                    // das check auf changedNetzwerkschluessel ist aus Defensive Measurement gemacht da will der Nutzer keientwickler bzw. Designer (Populate Key Textfeld) uns ein Fehler
                    if (vm.VMDPageCnfWLANProfileManual.changedNetzwerkschluessel ||
                        (vm.VMDPageCnfWLANProfileManual.Netzwerkschluessel.Length > 0 && _profileKeyWasEmptyForceWrite == true)) {
                        lPSK = vm.VMDPageCnfWLANProfileManual.Netzwerkschluessel;
                    }
                }

                // checken ob die vorhandene Ssid an die vorgegebene Verschlüsselung gebunden ist
                NewErrorDescription errMessage;
                SystemErrorCodes lErrorCode;
                WlanReasonCode lFailReason;

                // For a non-broadcast network the scan-based checks are skipped, and only the key
                // format check below runs.
                if (!param.VMDPageCnfWLANProfileManual.NonBroadcast.Value) {
                    var b = ((IOM2b_ModelMain)_lorravexAppModelMain).GetModelMain().MISClientMain.GetWLanBssid(
                        vm.VMDPageCnfWLANProfileManual.WLanDevSel.Value.InterfaceGuid.Value,
                        vm.VMDPageCnfWLANProfileManual.Ssid.Value);

                    if (b == null) {
                        vm.Error.Value = WLANProfileManualDialogueNotifications.SSIDNotFound;
                        vm.Error.ForcePropertyUpdate();
                        return false;
                    }

                    WlanHelper.WLanBssidFlatEncType lEncType;

                    // The BSSID's reported encryption is mapped to the page's flat type. On a
                    // mismatch, the SSID and the network's encryption text are put into the
                    // RouterWrongEncryption notice.
                    lEncType = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(b.EncryptType);
                    //Pruefung auf stimmigkeit der Verschluesselung Profil zu Bssid
                    if (vm.EncTypeSel.Value.EncType != lEncType) {
                        vm.RouterUsedSSID.Value = vm.VMDPageCnfWLANProfileManual.Ssid.Value;

                        vm.RouterUsedEncryption.Value = ObmeRia.View.ValueConverter.ConverterWLanBssidEncType2Text.ConvertEncType2Text(lEncType);
                        vm.Error.Value = WLANProfileManualDialogueNotifications.RouterWrongEncryption;
                        vm.Error.ForcePropertyUpdate();
                        return false;
                    }

                    // A key is required for WEP, WPA-PSK and WPA2-PSK; for example, WPA2-PSK with
                    // an empty lPSK stops with NoKey.
                    if (vm.EncTypeSel.Value.EncType == WlanHelper.WLanBssidFlatEncType.WEP ||
                        vm.EncTypeSel.Value.EncType == WlanHelper.WLanBssidFlatEncType.WPA_PSK ||
                        vm.EncTypeSel.Value.EncType == WlanHelper.WLanBssidFlatEncType.WPA2_PSK) {
                        if (lPSK == null || lPSK.Length == 0) {
                            vm.Error.Value = WLANProfileManualDialogueNotifications.NoKey;
                            vm.Error.ForcePropertyUpdate();
                            return false;
                        }
                    }

                }

                // Runs for hidden and visible networks alike; on failure, the error description
                // from the helper becomes the notification.
                if (
                    !_vmlWlanHelper.ValidateKeyWithErrorMessage(lPSK, vm.EncTypeSel.Value.EncType, 9, WLANProfileManualDialogueNotifications.NoError, out errMessage)
                    ) {
                    vm.Error.Value = errMessage;
                    vm.Error.ForcePropertyUpdate();
                    return false;
                }

                // The profile name falls back to the SSID when it is empty.
                string lNewProfile = string.Empty;

                if (string.IsNullOrEmpty(vm.VMDPageCnfWLANProfileManual.ProfileName.Value)) {
                    lNewProfile = vm.VMDPageCnfWLANProfileManual.Ssid.Value;
                } else {
                    lNewProfile = vm.VMDPageCnfWLANProfileManual.ProfileName.Value;
                }

                // Example: a profile activated as "Office" and renamed "Office2" passes "Office"
                // as the current name and "Office2" as the new one; with no name captured on
                // activation, both are the new name.
                string lActProfile = string.Empty;
                if (!string.IsNullOrEmpty(_actOnActivateProfName)) {
                    lActProfile = _actOnActivateProfName;
                } else {
                    lActProfile = lNewProfile;
                }

                if (
                    _vmlWlanHelper.SaveProfileWithErrorMsg(vm.VMDPageCnfWLANProfileManual.CreateNewProfile,
                        vm.VMDPageCnfWLANProfileManual.WLanDevSel.Value.InterfaceGuid.Value,
                        lActProfile,
                        lNewProfile,
                        vm.VMDPageCnfWLANProfileManual.Ssid.Value,
                        lPSK,
                        vm.EncTypeSel.Value.EncType,
                        vm.VMDPageCnfWLANProfileManual.AutoConnect.Value,
                        vm.VMDPageCnfWLANProfileManual.NonBroadcast.Value,
                        out lErrorCode,
                        out lFailReason)) {
                    // After a save, the page keeps the saved name and clears CreateNewProfile, so
                    // a later pass saves in edit mode.
                    vm.VMDPageCnfWLANProfileManual.ProfileName.Value = lNewProfile;
                    vm.VMDPageCnfWLANProfileManual.CreateNewProfile = false;
                    // The given key is used until a save succeeds and cleared then, so a later
                    // pass falls back to the key entered on the page; a failed check keeps it
                    // for the next try.
                    param.VMDPageCnfWLANProfileManual.GivenNetzwerkschluessel = string.Empty;
                    // lass uns direkt connecten
                    if (vm.VMDPageCnfWLANProfileManual.ConnectNow.Value) {
                        param.Result = WizConnectionResult.WLAN_Dial;
                        param._resultMode = WizConnectionStartMode.CnfWlanProfManual;
                    }
                    return true;
                }
                // A failed save returns false without setting vm.Error here.
                return false;
            }

            // Reached only when the SSID is empty, with NoSSID already set.
            vm.Error.ForcePropertyUpdate();
            return false;
        }

        /// <summary>
        /// Opens the system device properties dialog for the interface GUID; nothing happens when
        /// no device or GUID is given.
        /// </summary>
        internal void ShowDevicePropoerties(VMDWlanInterface Device) {
            if (Device != null && Device.InterfaceGuid != null) {
                SystemControlPanel.OpenDevicePropertiesDlg(Device.InterfaceGuid.Value.ToString());
            }
        }
    }
}
