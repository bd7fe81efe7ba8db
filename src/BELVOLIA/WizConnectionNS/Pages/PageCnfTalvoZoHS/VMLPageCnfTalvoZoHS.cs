/*
 * Code-behind logic for the hotspot page of the connection wizard. On activation it prepares the
 * page data and fills the WLAN device list; on Next or Finish it validates the e-mail login,
 * writes it to the application configuration and saves a wireless profile. OnSetActive gets the
 * application model, configuration and client info from Application.Current. It settles an SSID
 * and device, looks up an existing profile, and opens the WLAN API through VMLWlanHelper, which
 * OnKillActive closes again. ApplyChanges reports success through param.Result as Ok or
 * TalvoZoHS_Dial. CnfTalvoZoHSNotifications holds the error descriptions shown through vm.Error.
 */
using System;

using System.Security;
using System.Windows;

using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Fendavel.MInfraIS2.Info;
using ObmeRia.View.Helper;
using Visibility = System.Windows.Visibility;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfTalvoZoHS
{
    public class VMLPageCnfTalvoZoHS : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageCnfTalvoZoHS, WizConnectionNS.Shared.MView.WizConnectionParameter>
    {
        /// <summary>
        /// Created in OnInitPage and used for every WLAN API call of the page, so it must exist
        /// before OnSetActive runs.
        /// </summary>
        private WizConnectionNS.Shared.MView.VMLWlanHelper _vmlWlanHelper;
        /// <summary>
        /// Recomputed on each OnSetActive. When it is false, the page skips the profile lookup, the
        /// device list and the profile save, and ApplyChanges succeeds after the e-mail checks
        /// alone.
        /// </summary>
        private bool _wlanAvailability;
        /// <summary>
        /// Changed only by set_matched_terminally. While it is false, ApplyChanges rejects any
        /// e-mail address with EMailNonMatching.
        /// </summary>
        private bool _is_matched_terminally;

        /// <summary>
        /// True when the password loaded from the configuration was empty. In that case any
        /// non-empty typed password is written, even if the box reports no change.
        /// </summary>
        private bool EMailKennwortWasEmptyForceWrite { get; set; }

        public override void OnInitPage()
        {
            base.OnInitPage();
            _vmlWlanHelper = new WizConnectionNS.Shared.MView.VMLWlanHelper();
            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            IConfiguration cnf = null;
            ITAHMAppModelMain model = System.Windows.Application.Current as ITAHMAppModelMain;
            MCommon.MInfraISClientInfoMain clientInfo = null;
            CMIOB_WLanProfile tmoSsidProfile = null;

            if (model != null)
            {
                clientInfo = model.GetMInfraISClientInfoMain();
                cnf = model.GetIConfiguration();
            }

            // The view model is pointed at the wizard parameter's data object, so values set
            // through vm here are the ones ApplyChanges later reads through param.
            vm.PasswordBoxDB = param.VMDPageCnfTalvoZoHS.InOutSecret;
            vm.VMDPageCnfTalvoZoHS = this.param.VMDPageCnfTalvoZoHS;

            // In the CnfTMobHS start mode the wizard offers Next, otherwise Finish. Both OnNext
            // and OnFinish run ApplyChanges before moving on.
            if (base.param._startMode == WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfTMobHS)
            {
                this._PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            }
            else
            {
                this._PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            }


            // Copies the stored encryption type into the selection that ApplyChanges passes to
            // SaveProfileWithErrorMsg.
            vm.EncTypeSel.Value.EncType = param.VMDPageCnfTalvoZoHS.EncType;
            // Sets the helper's owner window before any of the helper calls below.
            this._vmlWlanHelper.ParentWindow = SafeOwner();
            Fendavel.MSystemHlp.WLAN.WlanApiAvailability avail;
            Fendavel.MSystemHlp.OS.SystemErrorCodes winStatus;
            bool wlanDevFound;

            // An SSID that is already set is kept; only an empty one is replaced. It takes the
            // strongest hotspot's SSID and adapter, or, when none is found, the default hotspot
            // name with no device and open authentication. In both cases the profile name is
            // cleared, so the lookup below goes by SSID.
            if (String.IsNullOrEmpty(vm.VMDPageCnfTalvoZoHS.Ssid.Value))
            {
                CMIOB_WLanBssid tmoSsid = null;

                tmoSsid = clientInfo.GetStrongestHotSpot(null);
                if (tmoSsid != null)
                {
                    vm.VMDPageCnfTalvoZoHS.Ssid.Value = tmoSsid.Ssid;
                    vm.VMDPageCnfTalvoZoHS.DeviceGuidString = tmoSsid.AdapterGuid.ToString();
                    vm.VMDPageCnfTalvoZoHS.ProfileName.Value = null;
                    vm.VMDPageCnfTalvoZoHS.HotspotAuth = tmoSsid.HotspotAuth;
                }
                else
                {
                    vm.VMDPageCnfTalvoZoHS.Ssid.Value = Fendavel.MSystemHlp.WLAN.WlanApiHelper.DefaultHotSpotName;
                    vm.VMDPageCnfTalvoZoHS.DeviceGuidString = null;
                    vm.VMDPageCnfTalvoZoHS.ProfileName.Value = null;
                    vm.VMDPageCnfTalvoZoHS.HotspotAuth = Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication.Open;
                }
            }

            // CreateNewProfile picks between the create and edit titles. ApplyChanges clears it
            // after a successful save, so a later activation shows the edit title.
            this.PageStackTitle = this.GetResourceString(this.vm.VMDPageCnfTalvoZoHS.CreateNewProfile ? "StackTitleCreate" : "StackTitleEdit");
            vm.Title.Value = this.GetResourceString("Title");
            // Availability needs both an interface and a successful API init. For example, an
            // interface that is present but fails init gives false. The out values are not read
            // further here.
            if (!this._vmlWlanHelper.IsWLANInterfaceAvailable())
                _wlanAvailability = false;
            else if (!this._vmlWlanHelper.InitWlanApiWithErrorMsg(out avail, out winStatus, out wlanDevFound))
                _wlanAvailability = false;
            else
                _wlanAvailability = true;

            if (_wlanAvailability && (clientInfo != null))
            {
                var devGuid = Guid.Empty;

                // A malformed GUID string throws in the Guid constructor. The catch leaves devGuid
                // as Guid.Empty, so the lookup falls back to the searches without a device.
                try
                {
                    if (!String.IsNullOrEmpty(vm.VMDPageCnfTalvoZoHS.DeviceGuidString))
                        devGuid = new Guid(vm.VMDPageCnfTalvoZoHS.DeviceGuidString);
                }
                catch (Exception) { }

                // With a known device the profile is looked up on that adapter, otherwise without
                // one. In each case a non-empty profile name takes precedence over the SSID.
                if (devGuid.CompareTo(Guid.Empty) != 0)
                {
                    if (!String.IsNullOrEmpty(vm.VMDPageCnfTalvoZoHS.ProfileName.Value))
                        tmoSsidProfile = clientInfo.GetWLanProfile4ProfName(devGuid, vm.VMDPageCnfTalvoZoHS.ProfileName.Value, true);
                    else
                        tmoSsidProfile = clientInfo.GetWLanProfile4Ssid(devGuid, vm.VMDPageCnfTalvoZoHS.Ssid.Value, true);
                }
                else
                {
                    if (!String.IsNullOrEmpty(vm.VMDPageCnfTalvoZoHS.ProfileName.Value))
                        tmoSsidProfile = clientInfo.GetWLanProfile4ProfName(vm.VMDPageCnfTalvoZoHS.ProfileName.Value, true);
                    else
                        tmoSsidProfile = clientInfo.GetWLanProfile4Ssid(vm.VMDPageCnfTalvoZoHS.Ssid.Value, true);
                }
                // A stored profile overrides the SSID, device, name, broadcast flag and
                // authentication, and marks the e-mail password as unchanged.
                if (tmoSsidProfile != null)
                {
                    vm.VMDPageCnfTalvoZoHS.Ssid.Value = tmoSsidProfile.SSID;
                    vm.VMDPageCnfTalvoZoHS.DeviceGuidString = tmoSsidProfile.DeviceGUID.ToString();
                    vm.VMDPageCnfTalvoZoHS.ProfileName.Value = tmoSsidProfile.Name;
                    vm.VMDPageCnfTalvoZoHS.NonBroadcast.Value = tmoSsidProfile.NonBroadcast;
                    vm.VMDPageCnfTalvoZoHS.HotspotAuth = tmoSsidProfile.HotspotAuth;

                    vm.VMDPageCnfTalvoZoHS.changedEMailKennwort = false;
                }
                else if (String.IsNullOrEmpty(vm.VMDPageCnfTalvoZoHS.ProfileName.Value))
                {
                    // With no stored profile and no name, a name is derived from the SSID, so the
                    // later save has one.
                    vm.VMDPageCnfTalvoZoHS.ProfileName.Value = VMDConnection.HotSpotFakeEntryName(vm.VMDPageCnfTalvoZoHS.Ssid.Value);
                }
            }

            // Configuration values overwrite the page data on every activation. The force-write
            // flag is set after the password is copied, so it reflects the stored password. When
            // cnf is null, the flag keeps its last value.
            if (cnf != null)
            {
                base.param.VMDPageCnfTalvoZoHS.EMailUser.Value = cnf.EMailUser;
                base.param.VMDPageCnfTalvoZoHS.EMailKennwort = cnf.EMailKennwort;
                EMailKennwortWasEmptyForceWrite = (base.param.VMDPageCnfTalvoZoHS.EMailKennwort.Length == 0);
                this.param.VMDPageCnfTalvoZoHS.StartTMobVPN.Value = cnf.StartTMobVPN;
            }

            // AutoConnect is always cleared. ConnectNow is set when client info reports a
            // strongest hotspot, and also when there is no client info. ConnectNow later turns a
            // successful save into TalvoZoHS_Dial.
            if (_wlanAvailability)
            {
                vm.VMDPageCnfTalvoZoHS.AutoConnect.Value = false;
                if (clientInfo != null)
                {
                    if (clientInfo.GetStrongestHotSpot(null) != null)
                        vm.VMDPageCnfTalvoZoHS.ConnectNow.Value = true;
                    else
                        vm.VMDPageCnfTalvoZoHS.ConnectNow.Value = false;
                }
                else
                {
                    vm.VMDPageCnfTalvoZoHS.ConnectNow.Value = true;
                }
            }

            // When the device list fails, activation returns false before the base hook;
            // FillWlanDeviceList has already set the error and param.Result to Error.
            if (_wlanAvailability && !FillWlanDeviceList(tmoSsidProfile))
                return false;

            // The device controls are shown only while WLAN is usable.
            if (_wlanAvailability)
                vm.WLANDeviceVisibility.Value = Visibility.Visible;
            else
                vm.WLANDeviceVisibility.Value = Visibility.Collapsed;

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Rebuilds vm.WLanDevList from the helper, passing the current device GUID and whether a
        /// stored profile was found. A non-null first entry becomes the selection and its GUID
        /// replaces DeviceGuidString, so ApplyChanges works on that device. A null result sets
        /// NoDeviceFound and returns false.
        /// </summary>
        private Boolean FillWlanDeviceList(CMIOB_WLanProfile tmoSsidProfile)
        {
            // WLan Devices evaluieren

            vm.WLanDevList.Clear();
            VMDWlanInterface[] devs = null;
            devs = _vmlWlanHelper.GetWlanInterfacesWithErrorMsg(vm.VMDPageCnfTalvoZoHS.DeviceGuidString, (tmoSsidProfile != null));
            if (devs == null)
            {
                this.vm.VMDPageCnfTalvoZoHS.Error = WizConnectionNS.Shared.MView.CnfWLANErrorHelper.CnfWLANErrorCode.NoDeviceFound;
                this.param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.Error;
                return false;
            }

            if (devs[0] != null)
            {
                vm.VMDPageCnfTalvoZoHS.DeviceGuidString = devs[0].InterfaceGuid.Value.ToString();
                vm.VMDPageCnfTalvoZoHS.WLanDevSel.Value = devs[0];
            }
            foreach (var dv in devs)
                this.vm.WLanDevList.Add(dv);

            return true;
        }

        public override bool OnKillActive()
        {
            // Closes the API that OnSetActive opened. It is called whether or not that init
            // succeeded.
            this._vmlWlanHelper.CloseWlanApi();
            return PageCalledOnKillActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Resets only the notification setting of vm.Error before the base cleanup hook runs.
            this.vm.Error.Value = CnfTalvoZoHSNotifications.CleanupNotification;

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
            // A failed validation or save keeps the wizard on this page; the base hook runs only
            // after ApplyChanges succeeds.
            if (!ApplyChanges())
                return false;

            return PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            // Applies the same gate as OnNext, for start modes that show Finish instead of Next.
            if (!ApplyChanges())
                return false;

            return PageCalledOnFinish(this);
        }

        //
        // Helper methods
        //
        internal Boolean ApplyChanges()
        {
            // result stays false unless the profile save succeeds or WLAN is unavailable. The
            // checks run in this order: e-mail login and password against the configuration, then
            // the selected adapter, then the profile save.
            var result = false;
            String passwd;
            IConfiguration cnf = null;
            ITAHMAppModelMain model = System.Windows.Application.Current as ITAHMAppModelMain;

            if (model != null)
            {
                cnf = model.GetIConfiguration();

                if (cnf != null)
                {
                    // The stored password is the default. The typed one replaces it only when the
                    // box reports a change, or when the stored one was empty and something was
                    // typed. Example: stored "abc" with the box empty and unchanged keeps "abc";
                    // stored empty with the box holding "pw1" takes "pw1".
                    passwd = cnf.EMailKennwort;
                    var eMailUser = this.param.VMDPageCnfTalvoZoHS.EMailUser.Value;

                    if (vm.PasswordBoxDB.Passwd.Value != null)
                    {
                        if ((vm.PasswordBoxDB.ExistingPasswdWasChanged.Value) ||
                            (vm.PasswordBoxDB.Passwd.Value.Length > 0 && EMailKennwortWasEmptyForceWrite))
                            passwd = vm.PasswordBoxDB.Passwd.Value;
                    }

                    // The first failing check sets its notification and returns false, in this
                    // order: empty user, unmatched or invalid address, empty password, wrong
                    // length. Example: a 33-character password fails with
                    // InvalidPasswdWrongLength, while 32 characters pass.
                    if (String.IsNullOrEmpty(eMailUser))
                    {
                        vm.Error.Value = CnfTalvoZoHSNotifications.InvalidEmptyLogin;
                        return false;
                    }
                    else if (!_is_matched_terminally || !Fendavel.CommonUtils.DataValidation.IsValidEMailAddress(eMailUser))
                    {
                        vm.Error.Value = CnfTalvoZoHSNotifications.EMailNonMatching;
                        return false;
                    }
                    else if (String.IsNullOrEmpty(passwd))
                    {
                        vm.Error.Value = CnfTalvoZoHSNotifications.InvalidEmptyPassword;
                        return false;
                    }
                    else if (passwd.Length < 1 || passwd.Length > 32)
                    {
                        vm.Error.Value = CnfTalvoZoHSNotifications.InvalidPasswdWrongLength;
                        return false;
                    }
                    else
                    {
                        // Once all checks pass, the VPN flag and the user are written to the
                        // configuration, and the password too under the same rule used above.
                        cnf.StartTMobVPN = this.param.VMDPageCnfTalvoZoHS.StartTMobVPN.Value;

                        cnf.EMailUser = this.param.VMDPageCnfTalvoZoHS.EMailUser.Value;
                        if (vm.PasswordBoxDB.Passwd.Value != null)
                        {
                            if ((vm.PasswordBoxDB.ExistingPasswdWasChanged.Value) ||
                                (vm.PasswordBoxDB.Passwd.Value.Length > 0 && EMailKennwortWasEmptyForceWrite))

                                cnf.EMailKennwort = vm.PasswordBoxDB.Passwd.Value;
                        }
                    }
                }

                // The configuration may already have been written at this point. A failed adapter
                // check returns false without undoing it.
                if (_wlanAvailability)
                {
                    var clientInfo = model.GetMInfraISClientInfoMain();
                    if (clientInfo != null)
                    {
                        // The selected device is looked up again. It passes only if it is WLAN,
                        // signaled, and in state L3IP_Up, L3IP_Down or L2MediaWLan_Down. Any other
                        // state, or no adapter, shows the not-found message and returns false.
                        var cmioaTmoWLANAdapter = model.GetMInfraISClientInfoMain().GetAdapter(vm.VMDPageCnfTalvoZoHS.WLanDevSel.Value.InterfaceGuid.Value, true);
                        if ((cmioaTmoWLANAdapter == null) || (!cmioaTmoWLANAdapter.IsWlan()) ||
                            (!cmioaTmoWLANAdapter.isSignaled) ||
                            ((cmioaTmoWLANAdapter.AdapterState != AdapterStateValues.L3IP_Up) &&
                            (cmioaTmoWLANAdapter.AdapterState != AdapterStateValues.L3IP_Down) &&
                            (cmioaTmoWLANAdapter.AdapterState != AdapterStateValues.L2MediaWLan_Down)))
                        {
                            this._vmlWlanHelper.ShowWLANInterfaceNotFoundErrorMsg(this._PM.wndOwnable);
                            return false;
                        }
                    }
                }
            }

            if (this._wlanAvailability)
            {
                var key = string.Empty;
                Fendavel.MSystemHlp.OS.SystemErrorCodes winStatus;
                Fendavel.MSystemHlp.WLAN.WlanReasonCode reasonCode;

                // Saves the profile on the selected device with the page's name, SSID, encryption
                // type and AutoConnect value. The status and reason outputs are not read here.
                result = this._vmlWlanHelper.SaveProfileWithErrorMsg(vm.VMDPageCnfTalvoZoHS.WLanDevSel.Value.InterfaceGuid.Value, vm.VMDPageCnfTalvoZoHS.ProfileName.Value, string.Empty,
                                                    vm.VMDPageCnfTalvoZoHS.Ssid.Value, key, vm.EncTypeSel.Value.EncType, vm.VMDPageCnfTalvoZoHS.AutoConnect.Value, false,
                                                    out winStatus, out reasonCode);

                // On success the profile now exists, so CreateNewProfile is cleared. Result
                // becomes Ok, or TalvoZoHS_Dial when ConnectNow is set.
                if (result)
                {
                    vm.VMDPageCnfTalvoZoHS.CreateNewProfile = false;
                    param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    if (vm.VMDPageCnfTalvoZoHS.ConnectNow.Value)
                        param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.TalvoZoHS_Dial;
                }
            }
            else
            {
                // Without WLAN nothing is saved, and the step succeeds with Ok.
                result = true;
                param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
            }

            return result;
        }

        /// <summary>
        /// Does nothing for a null device or a device with a null InterfaceGuid holder; otherwise
        /// it opens the device properties dialog for that GUID.
        /// </summary>
        internal void ShowDevicePropoerties(VMDWlanInterface Device)
        {
            if ((Device != null) && (Device.InterfaceGuid != null))
            {
                Fendavel.MSystemHlp.OS.SystemControlPanel.OpenDevicePropertiesDlg(Device.InterfaceGuid.Value.ToString());
            }
        }

        /// <summary>
        /// Sets the flag that ApplyChanges requires to be true before it accepts an e-mail address.
        /// </summary>
        public void set_matched_terminally(bool b)
        {
            _is_matched_terminally = b;
        }
    }


    /// <summary>
    /// Error descriptions shown through the page's Error property. Each one passes NoError as its
    /// first argument, then a field name (email_address, password or empty), then settings for the
    /// notification text, the image and the two field brushes. Texts come from the language
    /// resources for this page's ID.
    /// </summary>
    public class CnfTalvoZoHSNotifications
    {
        private static object GetRDEntry(string key)
        {
            return WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
        }

        /// <summary>
        /// Static initializers run in text order, so this field must stay above every description
        /// that calls GetRDEntry. Otherwise those calls would see null.
        /// </summary>
        private static int? _pageID = (int)PageIDWizConnection.PageCnfTalvoZoHS;
        /// <summary>
        /// The baseline, with no text, no image and both brushes off. The other descriptions pass
        /// it first, and the view model compares Error.Value against this instance.
        /// </summary>
        public static NewErrorDescription NoError = new NewErrorDescription(null, "", new ErrorSetting[]
                                                                                    {
                                                                                        new ErrorSetting("notification", null),
                                                                                        new ErrorSetting("notification_image", null),
                                                                                        new ErrorSetting("password_brush", false),
                                                                                        new ErrorSetting("email_address_brush", false)
                                                                                    });
        public static NewErrorDescription EMailWrongInputCharacter = new NewErrorDescription(NoError, "", new ErrorSetting[]
                                                                                                          {
                                                                                                              new ErrorSetting("email_address_brush", false),
                                                                                                              new ErrorSetting("notification_image",ImagesEnum.Horn),
                                                                                                              new ErrorSetting("notification", GetRDEntry("EMailWrongCharacterInput")) 
                                                                                                          });
        public static NewErrorDescription EMailNonMatching = new NewErrorDescription(NoError, "email_address", new ErrorSetting[]
                                                                                                               {
                                                                                                                   new ErrorSetting("email_address_brush", true), 
                                                                                                                   new ErrorSetting("notification_image", ImagesEnum.Achtung),
                                                                                                                   new ErrorSetting("notification", GetRDEntry("EMailNonMatching"))
                                                                                                               });
        public static NewErrorDescription VerificationCanceled = new NewErrorDescription(NoError, "", new ErrorSetting[]
                                                                                                      {
                                                                                                          new ErrorSetting("email_address_brush", false),
                                                                                                          new ErrorSetting("password_brush", false),
                                                                                                          new ErrorSetting("notification_image", ImagesEnum.Horn),
                                                                                                          new ErrorSetting("notification", GetRDEntry("VerificationCanceled")) 
                                                                                                      });
        public static NewErrorDescription InvalidLogin = new NewErrorDescription(NoError, "email_address", new ErrorSetting[]
                                                                                                           {
                                                                                                               new ErrorSetting("email_address_brush", true), 
                                                                                                               new ErrorSetting("password_brush", true), 
                                                                                                               new ErrorSetting("notification_image", ImagesEnum.Achtung),
                                                                                                               new ErrorSetting("notification", GetRDEntry("InvalidLogin"))
                                                                                                           });
        public static NewErrorDescription InvalidEmptyPassword = new NewErrorDescription(NoError, "password", new ErrorSetting[]
                                                                                                               {
                                                                                                                   new ErrorSetting("password_brush", true),  
                                                                                                                   new ErrorSetting("notification_image", ImagesEnum.Achtung),
                                                                                                                   new ErrorSetting("notification", GetRDEntry("InvalidLoginEmptyPassword"))
                                                                                                               });
        public static NewErrorDescription InvalidEmptyLogin = new NewErrorDescription(NoError,"email_address", new ErrorSetting[]
                                                                                                                {
                                                                                                                    new ErrorSetting("email_address_brush", true),  
                                                                                                                    new ErrorSetting("notification_image", ImagesEnum.Achtung),
                                                                                                                    new ErrorSetting("notification", GetRDEntry("InvalidEmptyLogin"))
                                                                                                                });
        public static NewErrorDescription InvalidPasswdWrongLength = new NewErrorDescription(NoError, "password", new ErrorSetting[]
                                                                                                                  {
                                                                                                                      new ErrorSetting("password_brush", true),  
                                                                                                                      new ErrorSetting("notification_image", ImagesEnum.Achtung),
                                                                                                                      new ErrorSetting("notification", GetRDEntry("InvalidPassWrongLength"))
                                                                                                                  });
        /// <summary>
        /// Sets only the notification text, to null.
        /// </summary>
        public static NewErrorDescription CleanupNotification = new NewErrorDescription(NoError, "", new ErrorSetting[]
                                                                                                     {
                                                                                                         new ErrorSetting("notification", null),
                                                                                                     });
        /// <summary>
        /// Shows the horn image with the UnknownError text from the language resources.
        /// </summary>
        public static NewErrorDescription UnknownError = new NewErrorDescription(NoError, "", new ErrorSetting[]
                                                                                              {
                                                                                                  new ErrorSetting("notification_image", ImagesEnum.Horn),
                                                                                                  new ErrorSetting("notification", GetRDEntry("UnknownError"))
                                                                                              });
    }
}
