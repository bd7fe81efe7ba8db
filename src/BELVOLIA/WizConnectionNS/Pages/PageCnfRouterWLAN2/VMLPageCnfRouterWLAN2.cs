/*
 * Page logic for the wizard step where the user enters the router's WLAN settings: network name,
 * encryption type and key. `OnInitPage` gets the infrastructure client and creates working
 * objects. `OnSetActive` binds the shared parameter data into the view model, checks that the
 * router is still detected, sets the titles and rebuilds the encryption list. `OnNext` and
 * `OnFinish` proceed only if `ApplyChanges` accepts the input; it validates the key, resolves a
 * local WLAN profile or adapter and switches the config mode to Edit. Commands import settings
 * from a profile file or generate random names and keys. `OnKillActive` closes the WLAN API and
 * `OnCleanupPage` drops all references.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PrimitivesEx = System.Windows.Controls.Primitives;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MCommon;
using MCommon.Helper;
using Fendavel.RtrAgent;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using DlgManagerNS;
using MWindowsFormsHlp;
using WizConnectionNS.Shared.MView;

using MessageBox = DlgManagerNS.MessageBox;
using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;

namespace WizConnectionNS.Pages.PageCnfRouterWLAN2
{
    public class VMLPageCnfRouterWLAN2 : VMLPageBaseEx<VMPageCnfRouterWLAN2, WizConnectionParameter>
	{
		/// <summary>
		/// These lifecycle overrides, down to `OnBack`, only forward to the matching `PageCalled…`
		/// method with this page.
		/// </summary>
		public override void OnShowPage()
		{
			this.PageCalledOnShowPage(this);
		}

		public override void OnHidePage()
		{
			this.PageCalledOnHidePage(this);
		}

		public override bool OnQueryIsModified()
		{
			return this.PageCalledOnQueryIsModified(this);
		}

		public override bool OnQueryCancel()
		{
			return this.PageCalledOnQueryCancel(this);
		}

		public override void OnCancel()
		{
			this.PageCalledOnCancel(this);
		}

		public override bool OnApply()
		{
			return this.PageCalledOnApply(this);
		}

		public override void OnOK()
		{
			this.PageCalledOnOK(this);
		}

		public override bool OnBack()
		{
			return this.PageCalledOnBack(this);
		}

		public override void OnInitPage()
		{
			base.OnInitPage();

			// If the application object does not implement `ITAHMAppModelMain`, `_misMain` stays
			// null. The router lookup in `OnSetActive` is then skipped, and activation fails with
			// the router-not-detected message.
			this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
			if (this._lorravexAppModelMain != null)
			{
				this._misMain = this._lorravexAppModelMain.GetMInfraISClientInfoMain();
			}

			// New working objects are created on each init; `OnCleanupPage` nulls them again, and
			// `ApplyChanges` refuses to run without `_newRouterWlanData`.
			this._newRouterWlanData      = new TWLANTransferConfigData();
			this._ExportWlanRouterXMLProfile = new WlanObleNorProfile();
			this._vmlWlanHelper          = new VMLWlanHelper();
           
			this.PageCalledOnInitPage(this);
		}

		public override bool OnSetActive()
		{
			// Only the Next button is enabled on this step.
			this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);

			// The view model and the wizard parameter share the same `VMDPageCnfRouterWLAN`
			// object, so edits on the page land in the parameter directly; validation reads from
			// both paths.
			this.vm.VMDPageCnfRouterWLAN = this.param.VMDPageCnfRouterWLAN;
			this.vm.PasswordBoxDB = this.param.VMDPageCnfRouterWLAN.InOutSecret;

			// Any change to the password clears the shown error, through `Passwd_PropertyChanged`.
			this.vm.PasswordBoxDB.Passwd.PropertyChanged += Passwd_PropertyChanged;

			// Force_WLAN_ON; Ausschalten wird hier nicht mehr unterst tzt
			this.vm.VMDPageCnfRouterWLAN.EnableWlan.Value = true;

            this.vm.DelayedInit();

			if (this.vm.VMDPageCnfRouterWLAN == null)
			{
				String strMsg = "Interner Programmfehler: Die Seite wurde ohne Parametervorgabe aufgerufen." + "\n" + "\n" +
					"Sollte der Fehler wiederholt auch nach Neustart Ihres Computers auftreten, " +
					"prüfen Sie, ob ein Update auf eine neuere Version vorliegt oder installieren Sie die Software neu.";
				MessageBox.Show(SafeOwner(), this._dlgTitle, strMsg, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}

			this._router = null;
			if(this._misMain != null)
			{
				// The router is found again by the serial-number key stored in the parameter. Its
				// state is rechecked on every activation because it may have vanished since the
				// previous step.
				this._router = this._misMain.GetTR64Router4SerialNumber(this.param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);
			}

			// Activation goes on only for a router that exists, is signaled and is in Detected
			// state; otherwise the user sees a message and the method returns false.
			if(this._router == null || this._router.isSignaled == false || this._router.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected)
			{
				var strMsg = "Der gewählte Router wurde nicht mehr erkannt.\n\n" +
					"Bitte prüfen Sie die Verbindungen und das Gerät.";
				MessageBox.Show(SafeOwner(), this._dlgTitle, strMsg, MessageBoxButton.OK, MessageBoxImage.Hand);
				return false;
			}
			// A friendly model name comes from the router type; when the converter has none, the
			// device's own model name is used instead, and it fills the `{0}` slot of the Title
			// resource.
			this._ModelName = ObmeRia.View.ValueConverter.ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(this._router.RouterType);
			if (this._ModelName == null)
			{
				this._ModelName = this._router.Modelname;
			}

			this.PageStackTitle = this.GetResourceString("StackTitle");
			this.vm.Title.Value = String.Format(this.GetResourceString("Title"), this._ModelName);
			this.vm.SubTitle.Value = "Ihre Eingaben werden gleichzeitig im Router und auf Ihrem PC gespeichert";

			// The subtitle ending depends on whether this PC reaches the router over WLAN.
			this._configStartedViaWLanConnection = this._misMain.IsTR64RouterConnectedViaWLAN(this._router);
			if (_configStartedViaWLanConnection)
			{
				this.vm.SubTitle.Value += ".";
			}
			else
			{
				this.vm.SubTitle.Value += ", damit Sie direkt weitersurfen können.";
			}

			{
				// The list is rebuilt on each activation, and its first WPA2-PSK entry is
				// preselected, so returning to the page resets the encryption choice.
				this.vm.EncTypeList.Clear();

				VMDWlanEncType encType = new VMDWlanEncType();
				encType.EncType = WLanBssidFlatEncType.WPA2_PSK;
				this.vm.EncTypeList.Add(encType);
				this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = encType;

				encType = new VMDWlanEncType();
				encType.EncType = WLanBssidFlatEncType.WPA2_PSK;
				this.vm.EncTypeList.Add(encType);

				encType = new VMDWlanEncType();
				encType.EncType = WLanBssidFlatEncType.WEP;
				this.vm.EncTypeList.Add(encType);

				encType = new VMDWlanEncType();
				encType.EncType = WLanBssidFlatEncType.Open;
				this.vm.EncTypeList.Add(encType);
            }

			return this.PageCalledOnSetActive(this);
		}
        /// <summary>
        /// Resets the error notification whenever the bound password changes, including when a key
        /// is generated or imported.
        /// </summary>
        private void Passwd_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.vm.Error.Value = CnfRouterWLANDialogueNotifications.NoError;
        }

		public override bool OnKillActive()
		{
			// The router reference is dropped and the WLAN API handle closed each time the page is
			// left; `OnSetActive` looks the router up again.
			this._router = null;
			this._vmlWlanHelper.CloseWlanApi();
			return this.PageCalledOnKillActive(this);
		}

		public override void OnCleanupPage()
		{
			// The cleanup notification is set before the references are released.
			this.vm.Error.Value = CnfRouterWLANDialogueNotifications.CleanupNotification;
			this._lorravexAppModelMain     = null;
			this._misMain              = null;
			this._newRouterWlanData    = null;
			this._ExportWlanRouterXMLProfile   = null;
			this._vmlWlanHelper        = null;
            
            this.PageCalledOnCleanupPage(this);
		}

		public override bool OnNext()
		{
			// `OnNext` and `OnFinish` share one rule: a false result from `ApplyChanges` keeps the
			// user on this page with the error or dialog already shown.
			if (this.ApplyChanges() == false)
			{
				return false;
			}

			return this.PageCalledOnNext(this);
		}

		public override bool OnFinish()
		{
			if (this.ApplyChanges() == false)
			{
				return false;
			}

			return this.PageCalledOnFinish(this);
		}

        /// <summary>
        /// Returns false on missing state, on failed validation, or when the user declines a
        /// dialog. With WLAN enabled, it first validates the input. If a profile for the SSID
        /// already exists on this PC, it asks before changing it and takes over that profile's
        /// interface GUID. Otherwise it uses the first detected WLAN adapter. With no adapter, it
        /// offers to transfer to the router only, which sets `noProfileCreation`. It ends by
        /// setting the config mode to Edit.
        /// </summary>
        internal bool ApplyChanges()
        {
            // This stays true until an existing profile is found; in the no-profile branch it is
            // still true, so false is passed to the interface query.
            var ShowPasswdCheckUnderLenMessage = true;
            string strMessage;
            string newKeyValue = String.Empty;
            if (this.vm == null || this.param == null || this.param.VMDPageCnfRouterWLAN == null ||
                this.vm.VMDPageCnfRouterWLAN == null || this.vm.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                this._newRouterWlanData == null)
            {
                return false;
            }

            if (this.param.VMDPageCnfRouterWLAN.EnableWlan.Value == true)
            {
                // Assumes a new profile; this is reset below only when a matching profile already
                // exists.
                this.param.VMDPageCnfRouterWLAN.newProfileCreation = true;

                if (this.ValidateInputWithErrMsgBoxCreateOutput(ref newKeyValue) == false)
                {
                    return false;
                }
                CMIOB_WLanProfile wlanProfromRouter = this._misMain.GetWLanProfile4Ssid(this.param.VMDPageCnfRouterWLAN.Ssid.Value, true);
                if (wlanProfromRouter != null)
                {
                    strMessage = String.Format("Für den gewählten Netzwerknamen \"{0}\" existiert bereits ein WLAN Verbindungsprofil auf Ihrem Rechner.\n\n" +
                        "Wollen Sie die vorhandenen Verbindungseinstellung entsprechend Ihrer Eingaben ändern?",
                        this.param.VMDPageCnfRouterWLAN.Ssid.Value);
                    if (MessageBox.Show(SafeOwner(), this._dlgTitle, strMessage, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return false;
                    }

                    ShowPasswdCheckUnderLenMessage = false;
                    this.param.VMDPageCnfRouterWLAN.newProfileCreation = false;

                    this.param.VMDPageCnfRouterWLAN.interfaceGuid = wlanProfromRouter.DeviceGUID;
                }
                else
                {
                    VMDWlanInterface[]  interfaces = this._vmlWlanHelper.GetWlanInterfacesWithoutErrorMsg(String.Empty, !ShowPasswdCheckUnderLenMessage);

                    if (interfaces == null)
                    {
                        strMessage = String.Format("Es wurde kein WLAN Adapter erkannt. " +
                            "Es kann kein WLAN Verbindungsprofil ohne WLAN Adapter gespeichert werden.\n\n" +
                            "Sie können hier mit <Nein> abbrechen und einen WLAN Adapter bereitstellen.\n\n" +
                            "Wollen Sie Ihre Einstellungen ohne Verbindungsprofil Erstellung zum Router übertragen?");
                        if (MessageBox.Show(SafeOwner(), this._dlgTitle, strMessage, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return false;
                        }
                        this.param.VMDPageCnfRouterWLAN.noProfileCreation = true; 
                    }
                    else if (interfaces[0] != null)
                    {
                        // With several adapters, only the first returned one is used.
                        this.param.VMDPageCnfRouterWLAN.interfaceGuid = interfaces[0].InterfaceGuid.Value;
                    }
                }
            }

			this.param.pageCnfTR64RouterConfigMode = PageCnfTR64RouterConfigMode.Edit;
			return true;
		}

		/// <summary>
		/// Copies the SSID into `_newRouterWlanData`, then maps the selected encryption type to a
		/// beacon type. It takes the key from `Secret` for every type except Open and checks it per
		/// type. On success it stores the resulting key, hex-converted for ASCII WEP input, in
		/// `rtrWLANEncrKey` and returns true. On any failure it leaves a specific `vm.Error` value
		/// and forces a property update so the view re-shows it even when the value is unchanged.
		/// </summary>
		private bool ValidateInputWithErrMsgBoxCreateOutput(ref String netzwerkschluessel)
		{
			if (this.vm == null || this.param == null || this.param.VMDPageCnfRouterWLAN == null ||
                this.vm.VMDPageCnfRouterWLAN == null || this.vm.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                this._newRouterWlanData == null)
			{
				return false;
			}
          
			if (this.param.VMDPageCnfRouterWLAN.Ssid != null && this.param.VMDPageCnfRouterWLAN.Ssid.Value != null )
			{
				_newRouterWlanData.m_SSID = this.param.VMDPageCnfRouterWLAN.Ssid.Value;
			}
			else
			{
				_newRouterWlanData.m_SSID = String.Empty;
			}

			// An empty or null SSID skips all key checks and falls through to the error return
			// with NoSSID.
			if (_newRouterWlanData.m_SSID.Length == 0)
			{
				vm.Error.Value = CnfRouterWLANDialogueNotifications.NoSSID;
			}
			else
			{
				// validate Passwords with enctype check
				bool wpKeyValidation = true;
				//choosing newly created enctype value
				switch (this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
				{
					// Open and any unlisted value, including Unknown, mean no key. The stored key
					// then stays empty, and `rtrWLANEncrKey` becomes an empty string.
					case WLanBssidFlatEncType.Open:
					default:
						{
							_newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.NONE;
							wpKeyValidation = false;
						}
						break;
					case WLanBssidFlatEncType.WEP:
						{
							_newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.BASIC;
						}
						break;
					case WLanBssidFlatEncType.WPA2_PSK:
						{
							_newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA2_11i;
						}
						break;
					case WLanBssidFlatEncType.WPA_PSK:
						{
							_newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.WPAand11i;
						}
						break;
				}

				// strNetworkshlissel: in case of downgrade from WPA to WEP but still with a WPA key input
				// we use a new empty key in case of future wep function 
				netzwerkschluessel = string.Empty;
				this._newRouterWlanData.m_EncryptionKey = string.Empty;

				 this.param.VMDPageCnfRouterWLAN.rtrWLANEncrKeyUserInputIsAscii = false;
				if (wpKeyValidation && this.vm.VMDPageCnfRouterWLAN.Secret != null)
				{
					netzwerkschluessel = _newRouterWlanData.m_EncryptionKey = this.vm.VMDPageCnfRouterWLAN.Secret;
				}

				// A key is required for every type except Open.
				if (wpKeyValidation && this._newRouterWlanData.m_EncryptionKey.Length == 0)
				{
					this.vm.Error.Value = CnfRouterWLANDialogueNotifications.NoKey;
				}
				else
				{
					bool keyAccepted = true;

					// For the WPA types, the validator's result decides the outcome: too short,
					// too long and non-standard ASCII characters each set their own error, and any
					// other result is accepted.
					if ((_newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPA2_11i)
                        || (_newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPAand11i)
                        || (_newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPAand11i))
					{
						this.param.VMDPageCnfRouterWLAN.rtrWLANEncrKeyUserInputIsAscii = false;

						WPAWPA2KeyValidationState WpaWpa2ConvertResult = WlanKeyConverterValidator.IsWpaOrWpa2Key(
							this._newRouterWlanData.m_EncryptionKey);
						if (WpaWpa2ConvertResult == WPAWPA2KeyValidationState.E_WPA_PSK_TooShort)
						{
							this.vm.Error.Value = CnfRouterWLANDialogueNotifications.KeyTooShort;
							keyAccepted = false;
						}
						else if (WpaWpa2ConvertResult == WPAWPA2KeyValidationState.E_WPA_PSK_TooLong)
						{
							this.vm.Error.Value = CnfRouterWLANDialogueNotifications.KeyTooLong;
							keyAccepted = false;
						}
						else if (WpaWpa2ConvertResult == WPAWPA2KeyValidationState.E_WPA_PSK_AsciiNonStandardChars)
						{
							this.vm.Error.Value = CnfRouterWLANDialogueNotifications.InvalidKey;
							keyAccepted = false;
						}
					}

					// A WEP key must pass the 128-bit check. An ASCII key is then replaced by its
					// hex form, and `rtrWLANEncrKeyUserInputIsAscii` records that the user typed
					// ASCII.
					if (keyAccepted && this._newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.BASIC)
					{
						if (WlanKeyConverterValidator.IsWepKey128Bit(this._newRouterWlanData.m_EncryptionKey) == false)
						{
							this.vm.Error.Value = CnfRouterWLANDialogueNotifications.InvalidWEPKey;
							keyAccepted = false;
						}
						else
						{
							if (WlanKeyConverterValidator.IsWepKeyAscii(this._newRouterWlanData.m_EncryptionKey))
							{
								this.param.VMDPageCnfRouterWLAN.rtrWLANEncrKeyUserInputIsAscii = true;
								netzwerkschluessel = this._newRouterWlanData.m_EncryptionKey = WlanKeyConverterValidator.AsciiToHex(this._newRouterWlanData.m_EncryptionKey);
                            }

						}
					}

					// `netzwerkschluessel` carries the same, possibly converted, key back to
					// `ApplyChanges` through the ref parameter.
					if (keyAccepted)
					{
						this.param.VMDPageCnfRouterWLAN.rtrWLANEncrKey = netzwerkschluessel;
						return true;
					}
				}
			}

			// Network name (Ssid) or password input error
			vm.Error.ForcePropertyUpdate();
			return false;

		}

        /// <summary>
        /// When an SSID or secret is already entered, the user must confirm before the import
        /// overwrites them. The file dialog starts in the user's Documents folder. A profile read
        /// with `ERROR_SUCCESS` fills the SSID, hide flag and key, then selects a matching
        /// encryption type and enables WLAN. Any other result shows the error code.
        /// </summary>
        internal void OnCMDCnfWLANImport()
		{
			if (this.vm == null || this.vm.VMDPageCnfRouterWLAN == null) {
				return;
			}

			if ((this.vm.VMDPageCnfRouterWLAN.Ssid.Value.Length > 0) ||
				((this.vm.VMDPageCnfRouterWLAN.Secret != null) && (this.vm.VMDPageCnfRouterWLAN.Secret.Length > 0))) {
				String strMsg = String.Format("Beim Import von WLAN-Daten gehen die aktuellen Einstellungen verloren.\n\n" +
					"Wollen Sie WLAN-Daten aus einer Datei importieren?");

				if (MessageBox.Show(SafeOwner(), this._dlgTitle, strMsg, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
					return;
				}
			}

			String strWlanConfigFilename = String.Empty;
			String lastUsedFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			String fileDlgTitle = "Verbindungsassistent WLAN-Daten importieren";
			String fileDlgFilter = "Alrevel Router Wlan Profile (*.bin)|*.bin|Alles (*.*)|*.*";
			if (OpenFileDialog.Show(fileDlgTitle, lastUsedFolder, ref strWlanConfigFilename, fileDlgFilter) == true && String.IsNullOrEmpty(strWlanConfigFilename) == false) {
				WlanObleNorProfile profile = null;
				var res = WlanApiHelper.WlanGetObleNorProfile(strWlanConfigFilename, ref profile);
				if (res == SystemErrorCodes.ERROR_SUCCESS && profile != null)
				{
					this.param.VMDPageCnfRouterWLAN.Ssid.Value = profile.SSID;
					this.param.VMDPageCnfRouterWLAN.HideSsid.Value = profile.SSIDHide;

					// The key source depends on the profile encryption; for None or unknown values
					// the password field keeps its previous content.
					switch (profile.Encryption)
					{
						case WLanObleNorEncryption.Open_WEP:
							{
                                this.param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = profile.ActiveWepKeyAscii;
							}
							break;
						case WLanObleNorEncryption.Wpa2:
							{
                                this.param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = profile.Wpa2PskKeyMaterial;
							}
							break;
						case WLanObleNorEncryption.Mixed:
							{
                                this.param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = profile.WpaMixPskKeyMaterial;
							}
							break;
						case WLanObleNorEncryption.Wpa:
							{
                                this.param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = profile.WpaPskKeyMaterial;
                            }
							break;
                        default:
                            break;
					}

                    if (this.vm.EncTypeList != null)
                    {
                        // The first matching entry wins. WPA2, mixed and WPA profiles all select a
                        // WPA2-PSK entry, Open_WEP selects WEP and None selects Open.
                        foreach (VMDWlanEncType encDescription in this.vm.EncTypeList)
                        {
                            if ((profile.Encryption == WLanObleNorEncryption.Wpa2) && (encDescription.EncType == WLanBssidFlatEncType.WPA2_PSK))
                            {
                                this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = encDescription;
                                break;
                            }
                            else if ((profile.Encryption == WLanObleNorEncryption.Mixed || profile.Encryption == WLanObleNorEncryption.Wpa)
                                && (encDescription.EncType == WLanBssidFlatEncType.WPA2_PSK))
                            {
                                this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = encDescription;
                                break;
                            }
                            else if (((profile.Encryption == WLanObleNorEncryption.Open_WEP) && (encDescription.EncType == WLanBssidFlatEncType.WEP)) ||
                                ((profile.Encryption == WLanObleNorEncryption.None) && (encDescription.EncType == WLanBssidFlatEncType.Open)))
                            {
                                this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = encDescription;
                                break;
                            }
                        }
                    }

					this.param.VMDPageCnfRouterWLAN.EnableWlan.Value = true;

				} else {
					String strErr = String.Format("Das WLAN-Datenprofil konnte nicht importiert werden.\n\n(Fehlercode {0})", res);
					MessageBox.Show(SafeOwner(), this._dlgTitle, strErr, MessageBoxButton.OK, MessageBoxImage.Hand);
				}
			}
		}

		/// <summary>
		/// Replaces the SSID with a random alphanumeric name of up to 8 characters.
		/// </summary>
		internal void OnCMDGenerateSsid()
		{
			if (this.vm.VMDPageCnfRouterWLAN.Ssid == null)
			{
				return;
			}

			Int32 nMinimum = 8;
			String strRandomSSID;
			this.CreateRandomAlNumString(nMinimum, out strRandomSSID);
			this.vm.VMDPageCnfRouterWLAN.Ssid.Value = strRandomSSID;
		}

		public void CheckRouterWLANKey()
		{
			if (vm.PasswordBoxDB.Passwd.Value.Length > 0)
			{
				long lKeyLengh = vm.PasswordBoxDB.Passwd.Value.Length;
			} 
		}

		/// <summary>
		/// Key length follows the selected type: WEP gets 13 characters, WPA and WPA2 get 20, and
		/// Open or Unknown generates nothing. Writing to the password box also clears the error
		/// through the change handler.
		/// </summary>
		internal void OnCMDGenerateKey()
		{
			if (this.vm.VMDPageCnfRouterWLAN.EncTypeSel == null)
			{
				return;
			}
			Int32 keyLen = 0;
			switch (this.vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
			{
				case WLanBssidFlatEncType.Open:
					break;
				case WLanBssidFlatEncType.WEP:
					keyLen = 13;
					break;
				case WLanBssidFlatEncType.WPA2_PSK:
				case WLanBssidFlatEncType.WPA_PSK:
					keyLen = 20;
					break;
				case WLanBssidFlatEncType.Unknown:
					break;
				default:
					break;
			}
			if(keyLen > 0)
			{
				String strRandomSSID;
				this.CreateRandomAlNumString(keyLen, out strRandomSSID);
				this.vm.PasswordBoxDB.Passwd.Value = strRandomSSID;
			}
		}

		/// <summary>
		/// Draws random bytes from `RNGCryptoServiceProvider` one at a time and keeps only ASCII
		/// digits and letters. It stops once enough are collected or after five times the required
		/// number of draws, so the result can be shorter than requested. For example, a requested
		/// length of 8 allows at most 40 draws. When `iRequiredLen` is 0 or negative, the output
		/// string is empty.
		/// </summary>
		internal bool CreateRandomAlNumString(Int32 iRequiredLen, out String strAlNumString)
		{
			bool bOk = false;
			strAlNumString = String.Empty;
			if (iRequiredLen > 0)
			{
				using (var rd = new System.Security.Cryptography.RNGCryptoServiceProvider())
				{
					byte[] b = new byte[1];
					for (int iRun = 0, isAlNum = 0; iRun < (iRequiredLen * 5) && (isAlNum < iRequiredLen); iRun++)
					{
						rd.GetBytes(b);

						// Masking to 7 bits maps each byte into 0–127; for example, 193 & 127 =
						// 65, which is 'A'. Of those 128 values, 62 are accepted.
						char c = (char)(b[0] & 127);
						if (((c >= '0') && (c <= '9')) ||
							((c >= 'A') && (c <= 'Z')) ||
							((c >= 'a') && (c <= 'z')))
						{
							//alle Zeichen auberhalb des von Zeichen außerhalb des Kleinerzeichens "0", 
							// des Größerzeichens "9" und der Zeichen "A" bis "Z" und "a" bis "z" ausschliessen. 
							// Da der Loop 5 mal so lange läuft wie nötig iterieren wir, bis wir 
							// die vollständige Anzahl an Buchstaben gefunden haben

							strAlNumString += c.ToString();
		
							isAlNum++;
						}
					}
				}
			}
			return bOk;
		}

        /// <summary>
        /// Called while the SSID is typed; it clears the error, forces a refresh and hides the SSID
        /// notification.
        /// </summary>
        public void SSIDMatchingTextInput(string SSID)
        {
            this.vm.Error.Value = CnfRouterWLANDialogueNotifications.NoError;
            this.vm.Error.ForcePropertyUpdate();
            this.vm.NotifacationSSIDVisibility.Value = System.Windows.Visibility.Collapsed;
        }

		private String _ModelName = String.Empty;

		private String _dlgTitle = "Verbindungsassistent";

		/// <summary>
		/// Holds the SSID, beacon type and key built during validation; it is recreated in
		/// `OnInitPage` and nulled in `OnCleanupPage`.
		/// </summary>
		private TWLANTransferConfigData _newRouterWlanData;
		private ITAHMAppModelMain _lorravexAppModelMain;
		private MInfraISClientInfoMain _misMain;
		/// <summary>
		/// Set in `OnSetActive` only for a detected router, and cleared again in `OnKillActive`.
		/// </summary>
		private CMIOB_TR64Router _router;
        private WlanObleNorProfile _ExportWlanRouterXMLProfile;
		private VMLWlanHelper _vmlWlanHelper;
		/// <summary>
		/// Set on each activation and used only to choose the subtitle ending.
		/// </summary>
		private bool _configStartedViaWLanConnection;
    }
}
