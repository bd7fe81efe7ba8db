/*
 * Drives a wizard page that collects WLAN settings (network name, hidden flag, encryption type,
 * key), validates them, asks for the router's device password and then reports how the transfer to
 * the router went. Setup happens in OnInitPage and OnSetActive, which find the app model, open the
 * WLAN API and look up the router by serial number. ApplyChanges, called from both OnNext and
 * OnFinish, fills _newRouterWlanData, runs DlgProgressWorkerThread inside a progress dialog and
 * reads the result that OnRtrProxyWLANSetData left in _SetWLANConfigCBData. On success it saves or
 * updates a matching WLAN profile on this PC, and the import and generate commands prefill the
 * same shared view-model data.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MCommon;
using MCommon.Helper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.RtrAgent;
using Fendavel.MSystemHlp.WLAN;
using ObmeRia.MView.Helper;
using DlgMisc;
using DlgManagerNS;
using WizConnectionNS.Shared.MView;
using ObmeRia.Model;
using MWindowsFormsHlp;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.View;
using MCommon.Router;

namespace WizConnectionNS.Pages.PageCnfRouterWLAN
{
    /// <summary>
    /// Wizard page logic bound to VMPageCnfRouterWLAN and fed by WizConnectionParameter, which
    /// carries the router serial number, the start mode and the shared page data object.
    /// </summary>
    public class VMLPageCnfRouterWLAN : VMLPageBaseEx<VMPageCnfRouterWLAN, WizConnectionParameter>
    {
        /// <summary>
        /// Router proxy, created lazily inside DlgProgressWorkerThread and set back to null when
        /// that thread ends and in OnKillActive.
        /// </summary>
        private TRtrProxy _rtrproxy = null;

        /// <summary>
        /// Configuration that ApplyChanges and ValidateInputWithErrMsgBoxCreateOutput fill in step
        /// by step (enable flag, SSID, beacon type, key, action flags). OnKillActive and
        /// OnCleanupPage null it, and OnSetActive recreates it when it is null.
        /// </summary>
        private TWLANTransferConfigData _newRouterWlanData = null;

        private ITAHMAppModelMain _lorravexAppModelMain = null;

        /// <summary>
        /// Source of router, adapter and WLAN profile lookups. It stays null when
        /// Application.Current is not an ITAHMAppModelMain.
        /// </summary>
        private MInfraISClientInfoMain _misMain = null;

        /// <summary>
        /// Router chosen by serial number in OnSetActive. The page only stays active if this router
        /// is signaled and detected.
        /// </summary>
        private CMIOB_TR64Router _router = null;

        #region private fields

        // Worker Thread
        private bool _WorkerActive = false;
        /// <summary>
        /// Sender of the running DoWork handler, kept so OnRtrProxyWLANSetData can report progress
        /// on it. It is only non-null while DlgProgressWorkerThread runs.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _worker = null;

        // TRtrAgent Callback
        private TRtrAgentSetWLANConfigEventArgs _SetWLANConfigCBData = null;

        // Wlan Profil zum Export
        private WlanObleNorProfile _ExportWlanRouterXMLProfile = null;

        // helpers
        private VMLWlanHelper _vmlWlanHelper = null;

        /// <summary>
        /// True when the PC reaches the router over WLAN. It picks the subtitle wording and the
        /// success message, because changing the router's WLAN then breaks the current link.
        /// </summary>
        private bool _configStartedViaWLanConnection = false;
        #endregion
        /// <summary>
        /// Display name of the router model, used in the page title and in the device-password
        /// prompt.
        /// </summary>
        private string _ModelName = string.Empty;

        /// <summary>
        /// Title used for nearly every message box on this page. The two WPA key-length and
        /// key-content messages pass the same text as a literal instead.
        /// </summary>
        string _dlgTitle = "Verbindungsassistent";

        #region per-page init / cleanup

        /// <summary>
        /// Each lifecycle override below only forwards to the matching PageCalled... hook of the
        /// base class and passes this page.
        /// </summary>
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }
        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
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
        public override bool OnBack()
        {
            return PageCalledOnBack(this);
        }

        public override void OnInitPage()
        {
            // The base initialisation runs first, and PageCalledOnInitPage runs last so the hook
            // sees the helpers created here.
            base.OnInitPage();

            // finde wizard app model
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

            // finde daten quellen
            if (_lorravexAppModelMain != null)
            {
                // Only queried when the application object implements the app model interface.
                // Otherwise _misMain stays null, and router and profile lookups fall back to their
                // null paths.
                _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            }

            // These objects live for the whole page lifetime and are released again in
            // OnCleanupPage.
            _newRouterWlanData = new TWLANTransferConfigData();
            _ExportWlanRouterXMLProfile = new WlanObleNorProfile();
            _vmlWlanHelper = new VMLWlanHelper();

            PageCalledOnInitPage(this);
        }

        #endregion per-page init / cleanup

        #region next / finish actions

        /// <summary>
        /// Prepares the page each time it becomes active. Returning false keeps the wizard from
        /// showing it. That happens when parameters are missing, when the WLAN API cannot be opened
        /// (param.Result then tells the caller whether to start error assistance) or when the
        /// router is no longer detected.
        /// </summary>
        public override bool OnSetActive()
        {
            // When the wizard was started just for this task, this page is the last one and shows
            // Finish. Otherwise it shows Next.
            if (this.param._startMode == WizConnectionStartMode.CnfRouterWLAN)
            {
                this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
            }
            else
            {
                this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            }

            // The view model and the parameter share the same page data object. Edits made through
            // vm.VMDPageCnfRouterWLAN are therefore visible through param.VMDPageCnfRouterWLAN,
            // which ApplyChanges and the import command rely on.
            vm.VMDPageCnfRouterWLAN = param.VMDPageCnfRouterWLAN;
            vm.PasswordBoxDB = this.param.VMDPageCnfRouterWLAN.InOutSecret;
            vm.DelayedInit();

            if (vm.VMDPageCnfRouterWLAN == null)
            {
                string msg = string.Empty;

                msg = "Interner Programmfehler: Die Seite wurde ohne Parametervorgabe aufgerufen.\n\n" +
                    "Sollte der Fehler wiederholt auch nach Neustart Ihres Computers auftreten, " +
                    "prüfen Sie, ob ein Update auf eine neuere Version vorliegt oder installieren Sie die Software neu.";
                DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            WlanApiAvailability apiAvaili = WlanApiAvailability.Available;
            SystemErrorCodes apiOpenResultWin32Code = SystemErrorCodes.ERROR_SUCCESS;
            bool apiAdditionalErrorAssistance = false;

            // The helper needs an owner window for its own error dialogs, so this must be set
            // before InitWlanApiWithErrorMsg is called.
            _vmlWlanHelper.ParentWindow = this.SafeOwner();

            if (!_vmlWlanHelper.InitWlanApiWithErrorMsg(out apiAvaili, out apiOpenResultWin32Code, out apiAdditionalErrorAssistance))
            {
                // Match4 turns the API availability into the page's error state, with
                // CnfWLANErrorCode.WLAN_NotAvailable as the WLAN error code.
                vm.VMDPageCnfRouterWLAN.Error = vm.VMDPageCnfRouterWLAN.Match4(apiAvaili, CnfWLANErrorHelper.CnfWLANErrorCode.WLAN_NotAvailable);
                if (apiAdditionalErrorAssistance)
                {
                    this.param.Result = WizConnectionResult.StartErrorAssistanceOnWLANError;
                }
                else
                {
                    this.param.Result = WizConnectionResult.Error;
                }
                return false;
            }

            // signal changes in view model
            vm.VMDPageCnfRouterWLAN.EnableWlan.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(vm.EnableWLan_PropertyChanged);

            _router = null;
            // OnKillActive nulls this object, so it is recreated when the user comes back to the
            // page.
            if (_newRouterWlanData == null)
            {
                _newRouterWlanData = new TWLANTransferConfigData();
            }
            if (_misMain != null)
            {
                // Without _misMain the router stays null, and the next check rejects the page with
                // the "router no longer detected" message.
                _router = _misMain.GetTR64Router4SerialNumber(this.param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);
            }
            // The router must exist, be signaled and have Visibility.Detected. Failing any one of
            // these shows the same message and keeps the page inactive.
            if (_router == null || (_router.isSignaled == false) || (_router.Visibility != Fendavel.MInfraIS2.Info.Visibility.Detected))
            {
                string msg = "Der gewählte Router wurde nicht mehr erkannt.\n\n" +
                    "Bitte prüfen Sie die Verbindungen und das Gerät.";
                DlgManagerNS.MessageBox.Show(this.SafeOwner(), _dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            // A known router type gives a friendly name. When the converter returns null, the
            // model name reported by the device is used instead.
            _ModelName = ObmeRia.View.ValueConverter.ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name(_router.RouterType);
            if (_ModelName == null)
            {
                _ModelName = _router.Modelname;
            }
            PageStackTitle = GetResourceString("StackTitle");
            vm.Title.Value = string.Format(GetResourceString("Title"), _ModelName);
            vm.SubTitle.Value = "Ihre Eingaben werden gleichzeitig im Router und auf Ihrem PC gespeichert";
            // This result decides the subtitle ending here and which success message ApplyChanges
            // shows.
            _configStartedViaWLanConnection = this._misMain.IsTR64RouterConnectedViaWLAN(this._router);
            if (_configStartedViaWLanConnection)
            {
                this.vm.SubTitle.Value += ".";
            }
            else
            {
                this.vm.SubTitle.Value += ", damit Sie direkt weitersurfen können.";
            }

            // add order imortant ...
            vm.EncTypeList.Clear();

            // The list order is the order shown to the user. WPA2-PSK is added first and is also
            // the preselected entry, so it is the default encryption.
            VMDWlanEncType newEncType = null;
            newEncType = new VMDWlanEncType();
            newEncType.EncType = WlanHelper.WLanBssidFlatEncType.WPA2_PSK;
            vm.EncTypeList.Add(newEncType);
            vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = newEncType;

            newEncType = new VMDWlanEncType();
            newEncType.EncType = WlanHelper.WLanBssidFlatEncType.WPA_PSK;
            vm.EncTypeList.Add(newEncType);

            newEncType = new VMDWlanEncType();
            newEncType.EncType = WlanHelper.WLanBssidFlatEncType.WEP;
            vm.EncTypeList.Add(newEncType);

            newEncType = new VMDWlanEncType();
            newEncType.EncType = WlanHelper.WLanBssidFlatEncType.Open;
            vm.EncTypeList.Add(newEncType);

            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Releases what OnSetActive set up: the proxy, the router data and the router reference,
        /// then closes the WLAN API that InitWlanApiWithErrorMsg opened.
        /// </summary>
        public override bool OnKillActive()
        {
            _rtrproxy = null;
            _newRouterWlanData = null;
            _router = null;

            _vmlWlanHelper.CloseWlanApi();

            return PageCalledOnKillActive(this);
        }

        /// <summary>
        /// Drops all references created in OnInitPage. After this the page must go through
        /// OnInitPage again before it is used.
        /// </summary>
        public override void OnCleanupPage()
        {
            _lorravexAppModelMain = null;

            _misMain = null;

            _newRouterWlanData = null;
            _ExportWlanRouterXMLProfile = null;
            _vmlWlanHelper = null;

            PageCalledOnCleanupPage(this);
        }

        /// <summary>
        /// OnNext and OnFinish both move on only if ApplyChanges returns true, so a failed or
        /// cancelled transfer keeps the user on this page.
        /// </summary>
        public override bool OnNext()
        {
            if (!ApplyChanges())
            {
                return false;
            }
            return PageCalledOnNext(this);
        }

        public override bool OnFinish()
        {
            if (!ApplyChanges())
            {
                return false;
            }
            return PageCalledOnFinish(this);
        }

        /// <summary>
        /// Runs the whole apply flow: validate input, settle the local profile question, ask for
        /// the device password, run the transfer in a progress dialog, turn the callback result
        /// into messages and, on success, save the local profile. It returns true only when the
        /// router reported ACTIONRESULT_OK. A cancelled dialog, a "no" answer or any validation
        /// failure returns false.
        /// </summary>
        internal bool ApplyChanges()
        {
            bool fResult = false;

            // for wlan profile create we need this
            bool bWlanProfilCreateOrUpdate = true;
            // Interface for the local profile. It comes from an existing profile with the same
            // SSID, or from the first WLAN interface found.
            Guid newWlanProfileInterfaceGuid = new Guid();
            // Despite its name, this receives the network key that validation outputs, which is
            // the hex form for WEP ASCII keys. It is later passed to SaveProfileWithErrorMsg.
            string bssid = string.Empty;
            // Set when no WLAN adapter exists and the user still wants to send the settings. The
            // local profile is then skipped.
            bool bNoWlanProfileNow = false;

            // These checks match those in ValidateInputWithErrMsgBoxCreateOutput and
            // CreateWlanObleNorProfile, so all three give up quietly on the same incomplete state.
            if (vm == null ||
                param == null ||
                param.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                _newRouterWlanData == null)
            {
                return false;
            }

            // check

            string msg = null;

            // if WLAN "Vorhanden" setzten ist ausgewählt
            if (param.VMDPageCnfRouterWLAN.EnableWlan.Value)
            {
                // check wlan ssid and key
                if (!ValidateInputWithErrMsgBoxCreateOutput(ref bssid))
                {
                    // Validation has already shown its own message box, so this simply aborts.
                    return false;
                }

                // note, '...by name' is not guaranteed unique, we assume for Mr. Wizard as user this warning shall prevent error

                // check for profile name existing
                // get profile list
                CMIOB_WLanProfile profileByName = _misMain.GetWLanProfile4Ssid(param.VMDPageCnfRouterWLAN.Ssid.Value, true);
                // An existing profile for this SSID is updated in place after the user agrees. The
                // create-or-update flag becomes false, and the profile's device GUID is reused.
                if (profileByName != null)
                {
                    msg = string.Format("Für den gewählten Netzwerknamen \"{0}\" existiert bereits ein WLAN Verbindungsprofil auf Ihrem Rechner.\n\n" +
                        "Wollen Sie die vorhandenen Verbindungseinstellung entsprechend Ihrer Eingaben ändern?", param.VMDPageCnfRouterWLAN.Ssid.Value);
                    if (DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) !=
                        System.Windows.MessageBoxResult.Yes)
                    {
                        return false;
                    }
                    else
                    {
                        // update ok
                        bWlanProfilCreateOrUpdate = false;
                        newWlanProfileInterfaceGuid = profileByName.DeviceGUID;
                    }
                }
                else
                {
                    // Only reached when no profile with this SSID exists. At this point
                    // bWlanProfilCreateOrUpdate is still true, so sure is passed as false.
                    VMDWlanInterface[] wlanInterfaces = null;
                    // check if WLAN-Interfaces available
                    bool sure = !bWlanProfilCreateOrUpdate;
                    string dumy = string.Empty;
                    wlanInterfaces = _vmlWlanHelper.GetWlanInterfacesWithoutErrorMsg(dumy, sure);
                    // A null result means no adapter. The user can cancel, or send the settings to
                    // the router without a local profile.
                    if (wlanInterfaces == null)
                    {
                        msg = string.Format("Es wurde kein WLAN Adapter erkannt. Es kann kein WLAN Verbindungsprofil ohne WLAN Adapter " +
                            "gespeichert werden.\n\nSie können hier mit <Nein> abbrechen und einen WLAN Adapter bereitstellen.\n\n" +
                            "Wollen Sie Ihre Einstellungen ohne Verbindungsprofil Erstellung zum Router übertragen?");
                        if (DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) !=
                            System.Windows.MessageBoxResult.Yes)
                        {
                            return false;
                        }
                        else
                        {
                            bNoWlanProfileNow = true;
                        }
                    }
                    else
                    {
                        // The first adapter returned is used for the new profile. If that entry is
                        // null, the GUID stays at its default.
                        if (wlanInterfaces[0] != null)
                        {
                            newWlanProfileInterfaceGuid = wlanInterfaces[0].InterfaceGuid.Value;
                        }
                    }
                }

                // With WLAN enabled, the router is told to apply the enable flag, SSID, keys,
                // beacon type and beacon advertisement.
                _newRouterWlanData.m_RTR_CONFIG_ACTIONS =
                    E_TRT_CONFIG_ACTIONS.SET_ENABLE |
                    E_TRT_CONFIG_ACTIONS.SET_SSID |
                    E_TRT_CONFIG_ACTIONS.SET_SECURITYKEYS |
                    E_TRT_CONFIG_ACTIONS.SET_BEACONTYPE |
                    E_TRT_CONFIG_ACTIONS.SET_BEACONTYPE |
                    E_TRT_CONFIG_ACTIONS.SET_BEACONADVERTISEMENT;
                _newRouterWlanData.m_Enable = true;
                // Beacon advertisement is the inverse of the hide-SSID choice. For example,
                // HideSsid true gives m_BeaconAdvertisement false.
                _newRouterWlanData.m_BeaconAdvertisement = !param.VMDPageCnfRouterWLAN.HideSsid.Value;
            }
            else
            {
                // With WLAN disabled, only SET_ENABLE is flagged, so the SSID and key fields are
                // neither validated nor sent.
                _newRouterWlanData.m_Enable = false;

                _newRouterWlanData.m_RTR_CONFIG_ACTIONS =
                    E_TRT_CONFIG_ACTIONS.SET_ENABLE;
            }

            msg = string.Format("Um die Daten zu übernehmen, geben Sie hier das Gerätepasswort Ihres {0} Routers ein.\n" +
                "Das Gerätepasswort finden Sie auf der Rückseite Ihres Gerätes oder im Benutzerhandbuch.", _ModelName);

            string user = string.Empty;
            string password = string.Empty;
            bool rememberUserPassword = false;

            // Any result other than OK from the password dialog aborts without touching the
            // router.
            if (DlgPassword.Show(this.SafeOwner(), "Passworteingabe", msg, out user, out password, out rememberUserPassword) != DlgPasswordResult.OK)
            {
                return false;
            }

            // The progress dialog owns the run of DlgProgressWorkerThread. It runs from 0 to 100,
            // can be cancelled, and RunWorkerThread returns after the worker ends.
            DlgTProgress dlg = new DlgTProgress();
            dlg.SetWndOwnerSafe(_PM.wndOwnable);
            dlg.DialogText = "Informationen werden übertragen ...";
            dlg.CancelAllowed = true;
            DlgProgressSettings settings = new DlgProgressSettings();
            settings.StartIncValue = 0;
            settings.EndIncValue = 100;
            dlg.RunWorkerThread(settings, DlgProgressWorkerThread);

            // A cancelled dialog skips all result handling, and fResult stays false.
            if (!dlg.Cancelled)
            {
                msg = string.Empty;
                // Starts as failed. Only the OK and WEBEXCEPTIONNOSOAPFAULTPACKET results clear
                // it.
                bool applyChangeFailed = true;
                FENLENOR.CTOTR64ActionResult result = null;

                // check results
                if (_SetWLANConfigCBData != null)
                {
                    // The result comes from the last event args that OnRtrProxyWLANSetData stored.
                    // If no callback arrived, result stays null and the generic failure message
                    // with code 0 is shown.
                    result = _SetWLANConfigCBData.m_retTActionResultSetWLANConfigResult;

                    if (result != null)
                    {
                        switch (result.eResult)
                        {
                            // Authorization error means the router rejected the entered device
                            // password.
                            case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_AUTHORIZATION_ERROR:
                                msg = string.Format("Das eingegebene Gerätepasswort wurde nicht aktzeptiert." +
                                    "\n\nSchliessen Sie dieses Fenster mit \"OK\" und starten Sie die Übertragung im nächsten Fenster mit \"Übernehmen\" erneut.");
                                break;

                            case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CPEERROR:
                                // Each recognised TR-64 error code gets its own message: 800 for a
                                // browser configuration session that is open, 804 for an active
                                // automatic configuration, 805 for another configuration in
                                // progress. Any other code leaves msg empty, so the generic
                                // message below is used.
                                if (result.ulTR64Errorcode == 800)
                                {
                                    msg = string.Format("Die Übertragung wurde abgewiesen, weil gerade die Router-Konfiguration in einem Browser Fenster auf diesem " +
                                        "oder von einem anderen PC geöffnet ist." +
                                        "\n\nBeenden Sie die gerade aktive Browser-Konfiguration." +
                                        "Schliessen Sie dieses Fenster mit \"OK\" und starten Sie die Übertragung im nächsten Fenster mit \"Übernehmen\" erneut.");
                                    break;
                                }
                                if (result.ulTR64Errorcode == 804)
                                {
                                    msg = string.Format("Die Übertragung wurde abgewiesen, weil gerade eine automatische Router-Konfiguration aktiv ist." +
                                        "\n\nBitte warten Sie einige Minuten und versuchen es dann noch einmal." +
                                        "Schliessen Sie dieses Fenster mit \"OK\" und starten Sie die Übertragung im nächsten Fenster mit \"Übernehmen\" erneut.");
                                    break;
                                }
                                if (result.ulTR64Errorcode == 805)
                                {
                                    msg = string.Format("Die Übertragung wurde abgewiesen, weil gerade eine andere Router-Konfiguration durchgeführt wird." +
                                        "\n\nBitte warten Sie einen Moment und versuchen es dann noch einmal." +
                                        "Schliessen Sie dieses Fenster mit \"OK\" und starten Sie die Übertragung im nächsten Fenster mit \"Übernehmen\" erneut.");
                                }
                                break;

                            // This result shows no error box, but fResult stays false. The method
                            // therefore returns false and saves no local profile.
                            case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_WEBEXCEPTIONNOSOAPFAULTPACKET:
                                applyChangeFailed = false;
                                break;

                            // The only path that sets fResult to true and goes on to the
                            // local-profile step.
                            case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK:
                                applyChangeFailed = false;
                                fResult = true;
                                break;
                        }
                    }
                }

                if (applyChangeFailed)
                {
                    // The generic text is only used when no specific message was chosen above. It
                    // includes the TR-64 code and description, or 0 and an empty string when
                    // result is null.
                    if (string.IsNullOrEmpty(msg))
                    {
                        msg = string.Format("Die Übertragung ist fehlgeschlagen.\n\n" +
                            "Eventuell ist der Router nicht mehr erreichbar.\n\n" +
                            "Fehlercode {0} - {1}" +
                            "\nSchliessen Sie dieses Fenster mit \"OK\" und starten Sie die Übertragung im nächsten Fenster mit \"Übernehmen\" erneut.",
                            (uint)(result != null ? result.ulTR64Errorcode : 0),
                            result != null && result.strTR64Errordescription != null ? (result.strTR64Errordescription) : (string.Empty));
                    }

                    DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }

                // CreateWlanObleNorProfile runs the input validation again and returns null when
                // WLAN is disabled. That profile object is passed to each success dialog.
                if (fResult)
                {
                    // apply wlan profile config to local machine, if no error occured 
                    WlanObleNorProfile wlanObleNorProfile = CreateWlanObleNorProfile();

                    // The user agreed earlier to go on without a WLAN adapter, so success is only
                    // reported and no profile is saved.
                    if (bNoWlanProfileNow)
                    {
                        msg = string.Format("Die Übertragung Ihrer Einstellungen zum Router wurde erfolgreich abgeschlossen.");
                        DlgManagerNS.DlgMessageRouterCnfWLAN.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, wlanObleNorProfile);
                    }
                    else if (param.VMDPageCnfRouterWLAN.EnableWlan.Value)
                    {
                        bool bConnectProfile = false;

                        // The two messages differ only in whether the current WLAN link was
                        // interrupted. In both, "Yes" sets bConnectProfile so the saved profile
                        // connects automatically.
                        if (_configStartedViaWLanConnection)
                        {
                            msg = string.Format("Die Übertragung war erfolgreich, die bestehende WLAN Verbindung wurde durch die Änderung unterbrochen.\n\n" +
                                "Auf Ihrem PC wird nun ein den neuen Einstellungen entsprechendes WLAN Verbindungsprofil mit dem Namen \"{0}\" erstellt.\n\n" +
                                "Soll sich dieser PC zukünftig automatisch mit den neuen Einstellungen mit dem Router verbinden?",
                               param.VMDPageCnfRouterWLAN.Ssid.Value);
                            if (DlgManagerNS.DlgMessageRouterCnfWLAN.Show(this.SafeOwner(), this._dlgTitle, msg,
                                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, wlanObleNorProfile) ==
                                System.Windows.MessageBoxResult.Yes)
                            {
                                bConnectProfile = true;
                            }
                        }
                        else
                        {
                            msg = string.Format("Die Übertragung war erfolgreich \n\n" +
                                "Auf Ihrem PC wird nun ein den neuen Einstellungen entsprechendes WLAN Verbindungsprofil mit dem Namen \"{0}\" erstellt.\n\n" +
                                "Soll sich dieser PC zukünftig automatisch mit den neuen Einstellungen mit dem Router verbinden?",
                               param.VMDPageCnfRouterWLAN.Ssid.Value);
                            if (DlgManagerNS.DlgMessageRouterCnfWLAN.Show(this.SafeOwner(), this._dlgTitle, msg,
                                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, wlanObleNorProfile) ==
                                System.Windows.MessageBoxResult.Yes)
                            {
                                bConnectProfile = true;
                            }
                        }

                        SystemErrorCodes errcode = SystemErrorCodes.ERROR_SUCCESS;
                        Fendavel.MSystemHlp.WLAN.WlanReasonCode wlanReasonCode = Fendavel.MSystemHlp.WLAN.WlanReasonCode.reason_success;
                        // The SSID serves as profile name and as SSID. The create-or-update flag
                        // and the interface GUID come from the existing-profile check above.
                        _vmlWlanHelper.SaveProfileWithErrorMsg(
                            bWlanProfilCreateOrUpdate,
                            newWlanProfileInterfaceGuid,
                            param.VMDPageCnfRouterWLAN.Ssid.Value,
                            string.Empty,
                            param.VMDPageCnfRouterWLAN.Ssid.Value,
                            bssid,
                            vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType,
                            bConnectProfile,
                            param.VMDPageCnfRouterWLAN.HideSsid.Value,
                            out errcode,
                            out wlanReasonCode);
                    }
                    else
                    {
                        // Reached when the router accepted the change with WLAN turned off.
                        msg = string.Format("Die Übertragung war erfolgreich, das Funknetzwerk im Router wurde ausgeschaltet.");
                        DlgManagerNS.DlgMessageRouterCnfWLAN.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, wlanObleNorProfile);

                    }
                }
            }

            return fResult;
        }

        /// <summary>
        /// Copies the SSID, beacon type and key from the page into _newRouterWlanData and checks
        /// them, showing a message box on the first problem. The final key comes back through
        /// netzwerkschluessel, in hex form for WEP ASCII input. Returns false on a null guard or
        /// any failed check.
        /// </summary>
        private bool ValidateInputWithErrMsgBoxCreateOutput(ref string netzwerkschluessel)
        {
            if (vm == null ||
                param == null ||
                param.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                _newRouterWlanData == null)
            {
                return false;
            }

            // A null Ssid or null value is treated as empty, so the length check below covers both
            // cases.
            if (param.VMDPageCnfRouterWLAN.Ssid != null && param.VMDPageCnfRouterWLAN.Ssid.Value != null)
            {
                _newRouterWlanData.m_SSID = param.VMDPageCnfRouterWLAN.Ssid.Value;
            }
            else
            {
                _newRouterWlanData.m_SSID = string.Empty;
            }

            string msg = string.Empty;
            if (_newRouterWlanData.m_SSID.Length == 0)
            {
                msg = string.Format("Bitte geben Sie einen Netzwerknamen ein.");
                DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                return false;
            }

            // Open and any unknown type need no key. Every other type requires a non-empty key.
            bool bKeyInput = true;

            // check verschlüsselungsmodus and key
            switch (vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
            {
                // Unlisted encryption values fall through to the same handling as Open.
                case WlanHelper.WLanBssidFlatEncType.Open:
                default:
                    _newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.UNKNOWN;
                    bKeyInput = false;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WEP:
                    _newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.BASIC;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    _newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.WPAand11i;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    _newRouterWlanData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA2_11i;
                    break;
            }
            // Both outputs are reset first, so Open always yields an empty key, even if a secret
            // was typed.
            netzwerkschluessel = string.Empty;
            _newRouterWlanData.m_EncryptionKey = string.Empty;
            if (bKeyInput && vm.VMDPageCnfRouterWLAN.Secret != null)
            {
                netzwerkschluessel = _newRouterWlanData.m_EncryptionKey = vm.VMDPageCnfRouterWLAN.Secret;
            }

            if (bKeyInput && _newRouterWlanData.m_EncryptionKey.Length == 0)
            {
                msg = "Für die ausgewählte Verschlüsselungsart wird ein WLAN-Schlüssel benötigt.\n\n" +
                    "Bitte geben Sie den WLAN-Schlüssel ein.";
                DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                return false;
            }

            // WPA keys go through IsWpaOrWpa2Key. TooShort gets the "at least 8 characters"
            // message, the three length states share the "at most 63 characters" message, and
            // InvalidContent gets its own message. Any other state passes.
            if (_newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPAand11i ||
                _newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPA ||
                _newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.WPA2_11i)
            {
                WPAWPA2KeyValidationState validation = WlanKeyConverterValidator.IsWpaOrWpa2Key(_newRouterWlanData.m_EncryptionKey);
                if (validation == WPAWPA2KeyValidationState.TooShort)
                {
                    msg = "Die Eingabe des WLAN-Schlüssels ist zu kurz.\n" +
                        "Für WPA oder WPA2 muss der WLAN-Schlüssel mindestens 8 Zeichen lang sein.\n\nBitte überprüfen und korrigieren Sie Ihre Eingabe.";
                    DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return false;
                }
                else if (validation == WPAWPA2KeyValidationState.TooLong || validation == WPAWPA2KeyValidationState.InvalidLength || validation == WPAWPA2KeyValidationState.InvalidHexLength)
                {
                    msg = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel hat eine falsche Länge.\n" +
                        "Für WPA oder WPA2 darf der WLAN-Schlüssel höchstens 63 Zeichen lang sein.\n\n" +
                        "Bitte überprüfen und korrigieren Sie Ihre Eingabe.\n\n";
                    DlgManagerNS.MessageBox.Show(this.SafeOwner(), "Verbindungsassistent", msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return false;
                }
                else if (validation == WPAWPA2KeyValidationState.InvalidContent)
                {
                    msg = "Das Profil konnte nicht gespeichert werden. Der WLAN-Schlüssel beinhaltet ungültige Zeichen.\n" +
                        "Bitte überprüfen und korrigieren Sie Ihre Eingabe.\n\n";
                    DlgManagerNS.MessageBox.Show(this.SafeOwner(), "Verbindungsassistent", msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return false;
                }
            }

            // WEP must pass IsWepKey128Bit, which the message describes as 13 characters or 26 hex
            // digits.
            if (_newRouterWlanData.m_BeaconType == E_WLAN_BEACON_TYPE.BASIC)
            {
                if (!WlanKeyConverterValidator.IsWepKey128Bit(_newRouterWlanData.m_EncryptionKey))
                {
                    msg = "Die Eingabe des WLAN-Schlüssel ist falsch.\nFür WEP ist eine Eingabe von 13 Zeichen erforderlich.\n" +
                        "Alternativ können Sie auch einen Schlüssel bestehend aus 26 hexadezimalen Zeichen (0-9,A-F) eingeben.\n" +
                        "Bitte überprüfen und korrigieren Sie Ihre Eingabe.\n\n";
                    DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    return false;
                }
                // convert ascii to hex if in correct length limit
                if (WlanKeyConverterValidator.IsWepKeyAscii(_newRouterWlanData.m_EncryptionKey))
                {
                    // An ASCII WEP key is replaced by its hex form in both the router data and the
                    // output. This is why CreateWlanObleNorProfile can store the WEP key in
                    // hexadecimal mode.
                    netzwerkschluessel = _newRouterWlanData.m_EncryptionKey = WlanKeyConverterValidator.AsciiToHex(_newRouterWlanData.m_EncryptionKey);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the profile object passed to the success dialogs from the current page input. It
        /// returns null on missing data, when WLAN is disabled or when validation fails. Because
        /// validation runs again here, its message boxes can appear a second time.
        /// </summary>
        private WlanObleNorProfile CreateWlanObleNorProfile()
        {
            WlanObleNorProfile retProfil = null;

            if (vm == null ||
                param == null ||
                param.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN == null ||
                vm.VMDPageCnfRouterWLAN.EncTypeSel == null ||
                _newRouterWlanData == null)
            {
                return retProfil;
            }

            // A disabled WLAN has no profile to describe, so null is returned and the success
            // dialogs get no profile.
            if (!param.VMDPageCnfRouterWLAN.EnableWlan.Value)
            {
                return retProfil;
            }

            string wlanKeyString = string.Empty;

            // Validation is used here to get the final key string, which is hex for WEP ASCII
            // input.
            if (!ValidateInputWithErrMsgBoxCreateOutput(ref wlanKeyString))
            {
                return retProfil;
            }

            retProfil = new WlanObleNorProfile();

            retProfil.SSID = param.VMDPageCnfRouterWLAN.Ssid.Value;
            retProfil.SSIDHide = param.VMDPageCnfRouterWLAN.HideSsid.Value;

            // The mapping follows the same switch as validation: Open and unknown types become
            // WPA_none, and the other types carry the key in their own key field.
            switch (vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
            {
                case WlanHelper.WLanBssidFlatEncType.Open:
                default:
                    retProfil.Encryption = WLanObleNorEncryption.WPA_none;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WEP:
                    retProfil.Encryption = WLanObleNorEncryption.WEP;

                    // Only key slot 0 is used. It is marked active, and the key is stored as hex
                    // because validation has already converted ASCII keys.
                    int keyIndex = 0;
                    retProfil.KeyIndex = keyIndex;

                    string wepHexKeyString = wlanKeyString;

                    retProfil.WepKeyMode = WlanObleNorWepKeyMode.Hexadecimal;
                    retProfil.WepKeyMaterial[keyIndex] = wepHexKeyString;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    retProfil.Encryption = WLanObleNorEncryption.WPA;
                    retProfil.WpaPskKeyMaterial = wlanKeyString;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    retProfil.Encryption = WLanObleNorEncryption.WPA2;
                    retProfil.Wpa2PskKeyMaterial = wlanKeyString;
                    break;
            }

            return retProfil;
        }

        /// <summary>
        /// Fills the page from a saved profile file. If an SSID or key is already entered, the user
        /// must first confirm that the current values will be overwritten.
        /// </summary>
        internal void OnCMDCnfWLANImport()
        {
            if (vm == null ||
                vm.VMDPageCnfRouterWLAN == null)
            {
                return;
            }

            // The check reads the view model's page data, while the import writes through param.
            // Both refer to the same object that OnSetActive assigned.
            if (vm.VMDPageCnfRouterWLAN.Ssid.Value.Length > 0 || (vm.VMDPageCnfRouterWLAN.Secret != null && vm.VMDPageCnfRouterWLAN.Secret.Length > 0))
            {
                string msg = string.Format("Beim Import von WLAN-Daten gehen die aktuellen Einstellungen verloren.\n\nWollen Sie WLAN-Daten aus einer Datei importieren?");
                if (DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) !=
                    System.Windows.MessageBoxResult.Yes)
                {
                    return;
                }
            }

            string fileName = string.Empty;
            // The file dialog opens in the user's Personal folder and offers .bin files or all
            // files.
            string initialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string title = @"Verbindungsassistent WLAN-Daten importieren";
            string filter = @"Alrevel Router Wlan Profile (*.bin)|*.bin|Alles (*.*)|*.*";
            if (OpenFileDialog.Show(title, initialDir, ref fileName, filter))
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    WlanObleNorProfile obleNorProfile = null;
                    SystemErrorCodes errcode = WlanApiHelper.WlanGetObleNorProfile(fileName, ref obleNorProfile);

                    // Fields are only applied when the read succeeded and returned a profile.
                    // Otherwise the error code is shown and the page is left unchanged.
                    if (errcode == SystemErrorCodes.ERROR_SUCCESS && obleNorProfile != null)
                    {
                        param.VMDPageCnfRouterWLAN.Ssid.Value = obleNorProfile.SSID;
                        param.VMDPageCnfRouterWLAN.HideSsid.Value = obleNorProfile.SSIDHide;
                        // The key is chosen by encryption type, and WEP uses the active key in
                        // ASCII form. WPA_none and unknown types leave the current key as it is.
                        switch (obleNorProfile.Encryption)
                        {
                            case WLanObleNorEncryption.WEP:
                                param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = obleNorProfile.ActiveWepKeyAscii;
                                break;
                            case WLanObleNorEncryption.WPA2:
                                param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = obleNorProfile.Wpa2PskKeyMaterial;
                                break;
                            case WLanObleNorEncryption.WPA_Mis:
                                param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = obleNorProfile.WpaMixPskKeyMaterial;
                                break;
                            case WLanObleNorEncryption.WPA:
                                param.VMDPageCnfRouterWLAN.InOutSecret.Passwd.Value = obleNorProfile.WpaPskKeyMaterial;
                                break;
                            case WLanObleNorEncryption.WPA_none:

                                break;

                            default:
                                break;
                        }
                        if (vm.EncTypeList != null)
                        {
                            foreach (var encType in vm.EncTypeList)
                            {
                                // Finds the list entry for the imported encryption. WPA and mixed
                                // WPA both select WPA-PSK, and WPA_none selects Open. With no
                                // match, the selection stays unchanged.
                                if (obleNorProfile.Encryption == WLanObleNorEncryption.WPA2 && encType.EncType == WlanHelper.WLanBssidFlatEncType.WPA2_PSK ||
                                    (obleNorProfile.Encryption == WLanObleNorEncryption.WPA || obleNorProfile.Encryption == WLanObleNorEncryption.WPA_Mis) && encType.EncType == WlanHelper.WLanBssidFlatEncType.WPA_PSK ||
                                    obleNorProfile.Encryption == WLanObleNorEncryption.WEP && encType.EncType == WlanHelper.WLanBssidFlatEncType.WEP ||
                                     obleNorProfile.Encryption == WLanObleNorEncryption.WPA_none && encType.EncType == WlanHelper.WLanBssidFlatEncType.Open)
                                {
                                    vm.VMDPageCnfRouterWLAN.EncTypeSel.Value = encType;
                                    break;
                                }
                            }

                        }
                        // An imported profile always turns WLAN on for the router, so ApplyChanges
                        // sends the full set of settings.
                        this.param.VMDPageCnfRouterWLAN.EnableWlan.Value = true;
                    }
                    else
                    {
                        string msg = string.Format("Das WLAN-Datenprofil konnte nicht importiert werden.\n\n(Fehlercode {0})", errcode);
                        DlgManagerNS.MessageBox.Show(this.SafeOwner(), this._dlgTitle, msg, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the SSID with a random alphanumeric string of up to 8 characters.
        /// </summary>
        internal void OnCMDGenerateSsid()
        {
            if (vm.VMDPageCnfRouterWLAN.Ssid == null)
            {
                return;
            }

            int rdmLen = 8;
            string ssidString;

            CreateRandomAlNumString(rdmLen, out ssidString);
            vm.VMDPageCnfRouterWLAN.Ssid.Value = ssidString;
        }

        /// <summary>
        /// Generates a key sized for the selected encryption: 13 characters for WEP (the ASCII WEP
        /// length validation expects), 20 for WPA and WPA2, and nothing for Open.
        /// </summary>
        internal void OnCMDGenerateKey()
        {
            if (vm.VMDPageCnfRouterWLAN.EncTypeSel == null)
            {
                return;
            }

            int rdmLen = 0;
            switch (vm.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
            {
                case WlanHelper.WLanBssidFlatEncType.Open:
                    break;
                case WlanHelper.WLanBssidFlatEncType.WEP:
                    rdmLen = 13;
                    break;
                case WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                case WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    rdmLen = 20;
                    break;
            }

            if (rdmLen > 0)
            {
                string keyString;
                CreateRandomAlNumString(rdmLen, out keyString);
                // PasswordBoxDB was set to the page's InOutSecret in OnSetActive, so the generated
                // key appears in the password box.
                vm.PasswordBoxDB.Passwd.Value = keyString;
            }
        }
        #endregion next / finish actions

        /// <summary>
        /// DoWork handler run by the progress dialog on a background thread. While it runs, it
        /// keeps the worker for progress reports and registers OnRtrProxyWLANSetData on the proxy's
        /// agent. It unregisters the handler before it returns.
        /// </summary>
        private void DlgProgressWorkerThread(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DlgProgressSettings settings = (DlgProgressSettings)e.Argument;

            // Stored so the callback can report progress. It is set back to null at the end so
            // later callbacks cannot report on a finished worker.
            _worker = (System.ComponentModel.BackgroundWorker)sender;

            int inc = 0;

            // check parameter
            if (_router.LocalIPAddr == null || _router.LocalIPAddr.Length == 0)
            {
                // A router without a local IP address ends the worker at once, and ApplyChanges
                // then sees no new callback data.
                return;
            }

            if (_rtrproxy == null)
            {
                _rtrproxy = new TRtrProxy();
            }

            if (_rtrproxy == null)
            {
                return;
            }

            // First progress step at 10 of the 0 to 100 range set up in ApplyChanges.
            inc = 10;
            _worker.ReportProgress(inc, "Einstieg in die Konfiguration mit Passwort, bitte warten...");

            // Takes the first IPv4 default gateway of the adapter where the router was last seen,
            // when _misMain and that adapter are available.
            String Blah = string.Empty;

            if (_misMain != null)
            {
                // get and fill target adapter
                CMIOB_Adapter interfaceAdapter = _misMain.GetAdapter4ID(_router.DeviceIDAdapterLastSeen_Ref, true);
                if (interfaceAdapter != null)
                {
                    Blah = interfaceAdapter.DefaultIPGatewayIPv4[0];
                }
            }

            // The handler has to be attached before _WorkerActive is set. Only then are callbacks
            // turned into progress text.
            _rtrproxy.m_trtAgent.m_TRtrAgentSetWLANConfigEventHandler += new TRtrAgent.TRtrAgentSetWLANConfigEventHandler(OnRtrProxyWLANSetData);
            _WorkerActive = true;
            int ret = 0;
            _WorkerActive = false;

            // Unsubscribing with a new delegate for the same target and method removes the earlier
            // subscription, because delegates compare by target and method.
            _rtrproxy.m_trtAgent.m_TRtrAgentSetWLANConfigEventHandler -= new TRtrAgent.TRtrAgentSetWLANConfigEventHandler(OnRtrProxyWLANSetData);
            _rtrproxy = null;

            _worker = null;
        }

        /// <summary>
        /// Callback from the router agent. It stores the event args for ApplyChanges to read after
        /// the dialog closes, and while a worker is active it turns known action names into
        /// progress text.
        /// </summary>
        public void OnRtrProxyWLANSetData(object sender, TRtrAgentSetWLANConfigEventArgs e)
        {
            _SetWLANConfigCBData = e;
            if (_SetWLANConfigCBData != null)
            {
                // if _worker get new progress information from enent
                if (_WorkerActive && _worker != null)
                {
                    // Each known action name maps to a fixed progress text. Unknown names give
                    // empty text, and nothing is reported for them.
                    if (_SetWLANConfigCBData.m_Actionname != null)
                    {
                        string progressText = string.Empty;
                        // is this i state end ?
                        if (string.Compare(_SetWLANConfigCBData.m_Actionname, "SetBeaconAdvertisement") == 0)
                        {
                            progressText = "Setze die Netzwerk-Sichtbarkeit";
                        }
                        else if (string.Compare(_SetWLANConfigCBData.m_Actionname, "SetBeaconType") == 0)
                        {
                            progressText = "Setzte die Verschlüsselungsart";
                        }
                        else if (string.Compare(_SetWLANConfigCBData.m_Actionname, "SetEnable") == 0)
                        {
                            progressText = "Ändere die WLAN Verfügbarkeit";
                        }
                        else if (string.Compare(_SetWLANConfigCBData.m_Actionname, "SetSecurityKeys") == 0)
                        {
                            progressText = "Setze den WLAN-Schlüssel";
                        }
                        else if (string.Compare(_SetWLANConfigCBData.m_Actionname, "SetSSID") == 0)
                        {
                            progressText = "Setze den Netzwerknamen";
                        }
                        else if (string.Compare(_SetWLANConfigCBData.m_Actionname, "ConfigurationFinished") == 0)
                        {
                            progressText = "Veranlasse die Übername der Einstellungen";
                        }

                        if (progressText.Length > 0)
                        {
                            // ReportProgress can throw, for example once the worker no longer
                            // reports progress, so a failed progress update is ignored.
                            try
                            {
                                _worker.ReportProgress(0, progressText);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                if (_SetWLANConfigCBData.m_retTActionResultSetWLANConfigResult != null)
                {
                    FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT actionResult = _SetWLANConfigCBData.m_retTActionResultSetWLANConfigResult.eResult;
                }
            }
        }

        /// <summary>
        /// Builds a random string of the letters A–Z, a–z and the digits 0–9 into strAlNumString.
        /// Callers ignore the return value.
        /// </summary>
        internal bool CreateRandomAlNumString(int iRequiredLen, out string strAlNumString)
        {
            bool fResult = false;

            strAlNumString = string.Empty;

            if (iRequiredLen > 0)
            {
                #region

                // A cryptographic generator is used because the output can become a WLAN key.
                System.Security.Cryptography.RNGCryptoServiceProvider Random = new System.Security.Cryptography.RNGCryptoServiceProvider();
                byte[] randomByte = new byte[1];

                int iLoop = 0;
                int iAnLen = 0;
                // Draws one byte per attempt, with at most five times the requested length. For 20
                // characters that is at most 100 draws, so the string can in rare cases be shorter
                // than requested.
                for (iLoop = 0; iLoop < (iRequiredLen * 5) && (iAnLen < iRequiredLen); iLoop++)
                {
                    // get next char
                    Random.GetBytes(randomByte);
                    // The top bit is masked off, giving values 0 to 127. Of these 128 values, 62
                    // are letters or digits and are accepted. Rejecting the others keeps each
                    // accepted character equally likely.
                    char c = (char)(randomByte[0] &(0x7f));

                    // check if it is in allowed range
                    if ((c >= (int)'0' && c <= (int)'9') ||
                        (c >= (int)'A' && c <= (int)'Z') ||
                        (c >= (int)'a' && c <= (int)'z'))
                    {
                        strAlNumString += c.ToString();
                        iAnLen++;
                    }
                }
                #endregion
            }

            return fResult;
        }
    }
}
