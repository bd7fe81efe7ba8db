/*
 * Transfers WLAN settings to a TR-64 router from a wizard result page, then shows the outcome,
 * prints it or exports a matching WLAN profile. When the page becomes active, TransferData2Router
 * looks up the router by serial number and finds the gateway address of its adapter. It then
 * starts the local WLAN API, fills a TWLANTransferConfigData and runs one of two background
 * workers inside a progress dialog. The worker leaves the router's answer in _retLastActionResult.
 * Back on the calling side, Check4ErrorResults turns that answer into a message and a Try Again
 * visibility. The page then fills its view-model fields, and OnShowPage later reads
 * _retTransferErrorExists to decide whether Finish is offered. _rtrproxy, _setWLANData,
 * _retLastActionResult and _ProfileToWrite are shared between the page and the worker thread, so
 * each must be set before the worker runs and read only after RunWorkerThread returns.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using System.Timers;

using ObmeRia;
using ObmeRia.View.Helper;
using ObmeRia.Model;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;

using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2;
using Fendavel.RtrAgent;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.OS;

using DlgMisc;

using WizConnectionNS.Shared.MView;

using Visibility = System.Windows.Visibility;



namespace WizConnectionNS.Pages.PageCnfRouterResult
{
    /// <summary>
    /// Page logic for the router-configuration result page, bound to VMPageCnfRouterResult and
    /// reading its inputs from WizConnectionParameter (param.VMDPageCnfRouterWLAN and
    /// param.pageCnfTR64RouterConfigMode). Edit mode writes SSID, beacon type, visibility and key.
    /// SwitchON and SwitchOFF only change the enable flag.
    /// </summary>
    public class VMLPageCnfRouterResult : VMLPageBaseEx<VMPageCnfRouterResult, WizConnectionParameter>
    {
        #region module privates

        /// <summary>
        /// The background worker of the running transfer.
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// An interface to the basic TR-64 transfer engine, and its active configuration host.
        /// </summary>
        private MCommon.Router.TRtrProxy _rtrproxy;

        /// <summary>
        /// If in an router configuration process, an interface what the last failure was and which failed index, else <c>null</c>.
        /// </summary>
        private FENLENOR.CTOTR64ActionResult _retLastActionResult = null;

        /// <summary>
        /// Configuration information saved and transferred to the router.
        /// </summary>
        private TWLANTransferConfigData _setWLANData = null;

        /// <summary>
        /// Client-info source taken from the application model in TransferData2Router. It is used
        /// for router lookup, the adapter list and forcing a refresh of router extended data after
        /// a transfer.
        /// </summary>
        private MCommon.MInfraISClientInfoMain _misMain;

        /// <summary>
        /// If already IPv4 address on router adapter gateway.
        /// </summary>
        private String _GatewayIP = String.Empty;

        /// <summary>
        /// Result of the last Check4ErrorResults call: true means the page shows an error.
        /// OnShowPage reads it, and it stays false (its default) when TransferData2Router leaves
        /// before any transfer, for example when the router is no longer detected.
        /// </summary>
        private bool _retTransferErrorExists;

        /// <summary>
        /// Default error text. Check4ErrorResults starts from it, so it is shown for client errors,
        /// for a missing result and for any result code that no case replaces.
        /// </summary>
        private String _strRouterNotAvailable =
            "Die Übertragung wurde abgebrochen, da der Router nicht mehr zur Verfügung steht.\n\n" +
            "Schließen Sie dieses Fenster mit \"Assistent beenden\" und starten Sie die " +
            "Konfiguration erneut.";

        # endregion


        # region helper objects

        /// <summary>
        /// Selected router info
        /// </summary>
        private CMIOB_TR64Router _router;

        /// <summary>
        /// Helper for old WLAN API
        /// </summary>
        private VMLWlanHelper _vmlWlanHelper;

        #endregion

        #region page stuff

        /// <summary>
        /// Interface entry for initializing the page and their bindings
        /// </summary>
        public override void OnInitPage()
        {
            // The base initialisation runs first so the page manager and bindings exist before
            // this page changes navigation state.
            base.OnInitPage();

            // One helper serves the whole page lifetime. TransferData2Router starts the WLAN API
            // through it and OnKillActive closes it.
            _vmlWlanHelper = new VMLWlanHelper();

            // Going back is blocked on the result page because the router may already hold the new
            // settings.
            this.PageTopNavigBackButtonEnabled = false;
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Interface entry when this page is set into the UI frame
        /// </summary>
        public override bool OnSetActive()
        {
            // The transfer runs synchronously every time the page is activated, before the wizard
            // buttons are set. Its bool result does not change what this method returns; failures
            // show up only through the view-model fields and param.Result.
            TransferData2Router();

            // Next is collapsed and disabled, because this page ends the wizard. OnShowPage shows
            // Finish instead when no transfer error is recorded.
            this._PM.OnRealizeBottomButton(NavigBottomBtnID.NavNext, new NavigBottomParameter(null, Visibility.Collapsed, false));
            this._PM.SetWizardButtons(
                VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack |
                VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);

            return PageCalledOnSetActive(this);
        }


        //------------------------

        private bool Check4ErrorResults(out String str)
        {
            // Returns true when the page must show an error, with str holding the text. It starts
            // from the router-not-available text with Try Again hidden, and the switch only
            // replaces these defaults. Only ACTIONRESULT_OK and ACTIONRESULT_CLIENTEXCEPTION
            // return false. When _setWLANData or _retLastActionResult is null (for example, the
            // worker returned before calling the router), the result is true with the default
            // text.
            str = _strRouterNotAvailable;
            vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;

            bool retbool = true;

            if (_setWLANData != null && _retLastActionResult != null)
            {
                switch (_retLastActionResult.eResult)
                {

                    // A rejected device password cannot be retried with the same input, so Try
                    // Again stays hidden and the user is told to restart the wizard.
                    case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_AUTHORIZATION_ERROR:
                        str = String.Format(
                                "Das eingegebene Gerätepasswort wurde nicht aktzeptiert.\n\n" +
                                "Schliessen Sie dieses Fenster mit \"Assistent beenden\" und starten " +
                                "Sie die Konfiguration erneut.");
                        vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                        break;

                    case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CPEERROR:

                        // TR-64 CPE error codes from the router. 800, 804 and 805 describe a
                        // temporary busy state (browser configuration open, automatic or other
                        // configuration running), so Try Again is shown. 801 to 803 describe SSID
                        // or key input the router rejects, so Try Again is hidden. Any other code
                        // keeps the default text with the button hidden.
                        switch (_retLastActionResult.ulTR64Errorcode)
                        {
                            case 800:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil gerade die Router-Konfiguration in einem Browser " +
                                                    "Fenster auf diesem oder von einem anderen PC geöffnet ist.\n\n" +
                                                    "Beenden Sie die gerade aktive Browser-Konfiguration und starten Sie die Übertragung erneut.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Visible;
                                break;

                            case 801:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil der Netzwerkname (SSID) " +
                                                    "oder der WLAN-Schlüssel zu kurz ist.\n\n" +
                                                    "Prüfen und ändern Sie bitte Ihre Eingabe.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                                break;

                            case 802:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil der Netzwerkname (SSID) " +
                                                    "oder der WLAN-Schlüssel zu lang ist.\n\n" +
                                                    "Prüfen und ändern Sie bitte Ihre Eingabe.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                                break;

                            case 803:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil der Netzwerkname (SSID) " +
                                                    "oder der WLAN-Schlüssel unerlaubte Zeichen enthält.\n\n" +
                                                    "Prüfen und ändern Sie bitte Ihre Eingabe.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                                break;

                            case 804:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil gerade eine automatische " +
                                                    "Router-Konfiguration aktiv ist.\n\n" +
                                                    "Bitte warten Sie einige Minuten und versuchen Sie die Übertragung " +
                                                    "noch einmal.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Visible;
                                break;

                            case 805:
                                str = String.Format("Die Übertragung wurde abgewiesen, weil gerade eine andere " +
                                                    "Router-Konfiguration durchgeführt wird.\n\n" +
                                                    "Bitte warten Sie einen Moment und versuchen es dann noch einmal.");
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Visible;
                                break;

                        }
                        break;

                    // A client-side transfer error is shown as the router being unavailable. It
                    // keeps the hidden Try Again state set at the start.
                    case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTERROR:
                        str = _strRouterNotAvailable;
                        break;

                    case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_CLIENTEXCEPTION:
                        retbool = false;
                        break;

                    case FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK:
                        vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                        retbool = false;
                        break;

                }
            }

            return retbool;
        }

        # region Wlan settings transfer

        /// <summary>
        /// DoWork handler for Edit mode, run on the BackgroundWorker thread of the progress dialog.
        /// It must not touch UI objects directly; progress goes through ReportProgress. The
        /// settings argument is not read.
        /// </summary>
        private void DlgProgressWorkerThreadEdit(object sender, DoWorkEventArgs e)
        {
            DlgProgressSettings settings = e.Argument as DlgProgressSettings;
            _worker = sender as BackgroundWorker;

            int Value = 0;
            
            // Without a local IP address on the router object, the worker returns before
            // contacting the router. _retLastActionResult then keeps its earlier value, or null on
            // the first run, and Check4ErrorResults reports an error.
            if (_router.LocalIPAddr == null || _router.LocalIPAddr.Length == 0) return;

            // TransferData2Router normally creates the proxy before the worker starts. This
            // creates one without Init only if that did not happen.
            if (_rtrproxy == null)
                _rtrproxy = new MCommon.Router.TRtrProxy();

            if (_rtrproxy == null) return;

            //Einloggen
            Value = 10;
            _worker.ReportProgress(Value, "Einstieg in die Konfiguration mit Passwort, bitte warten...");
            // The out parameter writes _retLastActionResult on every call, whatever the result. A
            // local profile is built only when the router accepted the data, so _ProfileToWrite
            // stays unchanged after a failed transfer.
            if (_rtrproxy.SetWLANConfigData(_router.MacAddressRtr, _GatewayIP, _setWLANData, out _retLastActionResult) == true)
            {
                _ProfileToWrite = CreateWlanObleNorProfile();
            }

            // The proxy is dropped after each Edit transfer, so a Try Again builds a fresh one in
            // TransferData2Router.
            _rtrproxy = null;

            _worker = null;
        }


        /// <summary>
        /// Builds the local WLAN profile that Export writes to a file, from the same page data that
        /// was sent to the router. It runs on the worker thread. It returns null when page data is
        /// missing or WLAN was switched off on the settings page.
        /// </summary>
        private Fendavel.MSystemHlp.WLAN.WlanObleNorProfile CreateWlanObleNorProfile()
        {
            Fendavel.MSystemHlp.WLAN.WlanObleNorProfile Profile = null;

            if (vm == null || param == null || param.VMDPageCnfRouterWLAN == null)
                return Profile;

            if (param.VMDPageCnfRouterWLAN.EnableWlan.Value == false)
                return Profile; //wifi was switch off

            // The key from the page data. For WEP it is already held in hexadecimal form.
            string str_flatkey = param.VMDPageCnfRouterWLAN.rtrWLANEncrKey;

            Profile = new WlanObleNorProfile();
            
            Profile.SSID     = param.VMDPageCnfRouterWLAN.Ssid.Value;
            Profile.SSIDHide = param.VMDPageCnfRouterWLAN.HideSsid.Value;

            MCommon.Helper.WlanHelper.WLanBssidFlatEncType encry =
                param.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType;

            // Maps the page's encryption choice onto the profile type. Open and any unknown type
            // both produce WL_802_1x_OFF with no key material set.
            switch (encry)
            {

                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Open:
                    Profile.Encryption = WLanObleNorEncryption.WL_802_1x_OFF;
                    break;

                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP:
                    Profile.Encryption = WLanObleNorEncryption.WEP;
                    // The key always goes into slot 0, and KeyIndex points at that same slot.
                    int wepindex = 0;
                    Profile.KeyIndex = wepindex;
                    // Stored in hexadecimal mode. The page data already holds the key in hex, so
                    // the key mode and the stored material match.
                    string str_hexkey = str_flatkey;
                    Profile.WepKeyMode = WlanObleNorWepKeyMode.HexaDecimal;
                    Profile.WepKeyMaterial[wepindex] = str_hexkey;
                    break;

                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                    Profile.Encryption = WLanObleNorEncryption.WPA_PSK;
                    Profile.WpaPskKeyMaterial = str_flatkey;
                    break;

                case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                    Profile.Encryption = WLanObleNorEncryption.WPA2_PSK;
                    Profile.Wpa2PskKeyMaterial = str_flatkey;
                    break;

                default :
                    Profile.Encryption = WLanObleNorEncryption.WL_802_1x_OFF;
                    break;
            }

            return Profile;
        }

        /// <summary>
        /// DoWork handler for SwitchON and SwitchOFF. Only the enable flag prepared in _setWLANData
        /// is sent. No local profile is built, and the proxy is kept afterwards, so a Try Again
        /// reuses it.
        /// </summary>
        private void DlgProgressWorkerThreadSwitchONOFF(object sender, DoWorkEventArgs e)
        {
            DlgProgressSettings settings = e.Argument as DlgProgressSettings;
            _worker = sender as BackgroundWorker;

            int Value = 0;

            if (_router.LocalIPAddr == null || _router.LocalIPAddr.Length == 0) return;

            // A proxy created here is initialised, matching TransferData2Router, which calls Init
            // for every mode except Edit.
            if (_rtrproxy == null)
            {
                _rtrproxy = new MCommon.Router.TRtrProxy();
                _rtrproxy.Init();
            }
            if (_rtrproxy == null) return;

            //Einloggen
            Value = 10;
            _worker.ReportProgress(Value, "Die Daten werden übertragen, bitte warten...");


            // The boolean result is not used. Success or failure is judged only from
            // _retLastActionResult, which Check4ErrorResults reads after the dialog returns.
            _rtrproxy.SetWLANConfigData(_router.MacAddressRtr, _GatewayIP, _setWLANData, out _retLastActionResult);
        }

        #endregion

        #endregion


        #region module commands

        /// <summary>
        /// Profile produced by the last successful Edit transfer and written by OnCMDCnfWLANExport.
        /// It is null until such a transfer has run, and it stays null when WLAN was disabled on
        /// the settings page.
        /// </summary>
        public WlanObleNorProfile _ProfileToWrite { get; set; }

        public void OnCMDCnfWLANPrint()
        {
            // The printout is built from the current page data, not from what the router reported
            // back.
            String str = InformationToText();
            PrinterHelper.PrintText("Geänderte Funknetzwerk-Einstellungen", 
                                    str, "Online Manager Systemanalyse Protokoll");
        }


        private String InformationToText()
        {

            // Produces the printable summary: SSID, encryption type and network key, each followed
            // by blank lines, then the current local time in the current culture's format. If the
            // page data is missing, the result is an empty string.
            StringBuilder sb = new StringBuilder();
            
            if (vm != null && param != null && param.VMDPageCnfRouterWLAN != null)
            { 

                // Ssid and EncTypeSel are passed as objects, not as their .Value, so the text
                // comes from their own ToString. rtrWLANEncrKey is a plain string and is printed
                // as held; for WEP that is the hexadecimal form.
                sb.AppendFormat("Netzwerkname (SSID): {0}\t\t", param.VMDPageCnfRouterWLAN.Ssid);
                sb.AppendLine();
                sb.AppendLine();

                sb.AppendFormat("Verschlüsselungsart: {0}\t\t", param.VMDPageCnfRouterWLAN.EncTypeSel);
                sb.AppendLine();
                sb.AppendLine();

                sb.AppendFormat("Netzwerkschlüssel: {0}\t\t", param.VMDPageCnfRouterWLAN.rtrWLANEncrKey);
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine();

                sb.AppendFormat("geändert am: {0}", DateTime.Now.ToString());

            }

             return sb.ToString();
        }


        public void OnCMDCnfWLANExport()
        {
            String strOutfilename = String.Empty;

            // The save dialog opens in the user's Documents folder. The filter offers .bin files
            // first and all files second.
            string pathstr = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string title_text = "Verbindungsassistent WLAN-Daten exportieren";

            string strExt = "Speedport Router Wlan Profile (*.bin)|*.bin|Alles (*.*)|*.*";

            bool ret = MWindowsFormsHlp.SaveFileDialog.Show(title_text, pathstr, ref strOutfilename, strExt);
            // Nothing is written when the dialog is cancelled or returns an empty file name.
            if (ret == true && !String.IsNullOrEmpty(strOutfilename) == true)
            {
                // Writes _ProfileToWrite to the chosen file. Any result other than ERROR_SUCCESS
                // is shown to the user with its numeric system error code.
                SystemErrorCodes __Result = WlanApiHelper.WlanSetObleNorProfile(strOutfilename, _ProfileToWrite);
                if (__Result != SystemErrorCodes.ERROR_SUCCESS)
                {
                    String strMessage = String.Format("Das WLAN-Datenprofil konnte nicht erzeugt werden.\n\n" +
                        "(Fehlercode {0})", (int)__Result);

                    DlgManagerNS.MessageBox.Show(SafeOwner(), "Verbindungsassistent", strMessage,
                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);


                }
            }
        }

        /// <summary>
        /// Bound to the Try Again button that Check4ErrorResults shows for temporary router errors.
        /// It repeats the whole sequence, including router lookup, gateway detection and WLAN API
        /// start.
        /// </summary>
        internal void OnBtn_TryAgainRouterTransfer()
        {
            this.TransferData2Router();
        }


        /// <summary>
        /// Runs one complete transfer and writes the outcome into the view model. It returns false
        /// when the router is no longer detected or the WLAN API cannot start. After a transfer
        /// that ran, it returns true even when the router reported an error, because errors are
        /// signalled through _retTransferErrorExists and the page texts.
        /// </summary>
        internal bool TransferData2Router()
        {
            bool ret = true;

            // If the application object does not implement ITAHMAppModelMain, the lookup is
            // skipped. _router and _GatewayIP then keep their values from an earlier call.
            ObmeRia.Model.ITAHMAppModelMain app = Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                _misMain = app.GetMInfraISClientInfoMain();
                // The router chosen on an earlier page is found again by its serial-number key, so
                // this page works on the current state of the client info.
                CMIOB_TR64Router router = _misMain.GetTR64Router4SerialNumber(param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);
                // Only a router whose visibility is Detected is used. Otherwise the page shows the
                // unreachable message and returns false, before the WLAN API is touched or any
                // data is sent.
                if (router.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                {
                    _router = router;
                }
                else
                {
                    vm.VisibilityWLANData.Value = Visibility.Collapsed;
                    vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                    vm.ResultHeaderMvT.Value = vm._ResultHeaderChange;
                    vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_Denied_E);
                    vm.ResultOKMessage1TextMvT.Value = "Der gewählte Router ist nicht mehr erreichbar!";
                    vm.ResultOKMessage2TextMvT.Value =
                        "Die Verbindung zum Router ist unterbrochen. Die Übertragung kann nicht fortgesetzt werden.\n\n" +
                        "Bitte stellen Sie die Verbindung zum gewählten Router erneut her und beginnen Sie die " +
                        "Konfiguration erneut.";
                    ret = false;
                    return ret;
                }

                //den localen Adapteraddresse für nachfolgende actions ermitteln,  falls schon vorhanden
                CMIOB_Adapter[] adpters = _misMain.GetAdapterList();
                if (adpters != null)
                {
                    foreach (CMIOB_Adapter adp in adpters)
                    {
                        if (adp.AdapterState == AdapterStateValues.L3IP_Up &&
                            adp.DeviceID == _router.DeviceIDAdapterLastSeen_Ref)
                        {
                            _GatewayIP = adp.DefaultIPGatewayIPv4[0];
                            break;
                        }
                    }
                }
            }

            # region Network API init, check for possible failures
            // The helper's error dialogs need an owner window, so it is set before the API is
            // started.
            _vmlWlanHelper.ParentWindow = SafeOwner();

            WlanApiAvailability __Availability;
            SystemErrorCodes __LastSysError;
            Boolean NoDialogNoTransferProfile;
            // Short-circuit order matters. When noProfileCreation is true, the WLAN API is not
            // started at all and the transfer goes ahead. Otherwise a failed start sets
            // param.Result and skips the transfer. NoDialogNoTransferProfile chooses
            // StartErrorAssistanceOnWLANError over the plain Error result.
            if ((param.VMDPageCnfRouterWLAN.noProfileCreation == false) &&
                (_vmlWlanHelper.InitWlanApiWithErrorMsg(out __Availability, out __LastSysError, out NoDialogNoTransferProfile) == false))
            {
                if (NoDialogNoTransferProfile == true)
                    this.param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.StartErrorAssistanceOnWLANError;
                else
                    this.param.Result = WizConnectionNS.Shared.MView.WizConnectionResult.Error;
                ret = false;
            }
            else
            #endregion
            {

                // A new config object for each transfer, so flags and values from an earlier
                // attempt, such as the key, never carry over.
                _setWLANData = new TWLANTransferConfigData();

                // Init is called only for the switch modes. An Edit proxy is created without it,
                // which matches the Edit worker creating one the same way.
                if (_rtrproxy == null)
                {
                    _rtrproxy = new MCommon.Router.TRtrProxy();
                    if (param.pageCnfTR64RouterConfigMode != PageCnfTR64RouterConfigMode.Edit)
                        _rtrproxy.Init();
                }

                _rtrproxy.SetRouterCredentials(_router.MacAddressRtr, null, param.VMDPageCnfRouterWLAN.rtrConfigPwd);

                if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.Edit)
                {
                    # region router transfer, modify)
                    // Edit sends enable, SSID, beacon type and SSID advertisement. The
                    // security-keys action is added below only when a key is sent.
                    _setWLANData.m_RTR_CONFIG_ACTIONS = E_TRT_CONFIG_ACTIONS.SET_ENABLE |
                                                        E_TRT_CONFIG_ACTIONS.SET_SSID | E_TRT_CONFIG_ACTIONS.SET_BEACONTYPE | E_TRT_CONFIG_ACTIONS.SET_BEACONADVERTISEMENT;

                    _setWLANData.m_Enable = true;

                    bool SendKey = true;
                    String strOut = @"Keine Verschlüsselung";

                    // Maps the page encryption type onto the router beacon type and a display
                    // label. Unknown types send NONE with no key. For example, WPA2_PSK gives
                    // beacon WPA2_11i, label "WPA2" and SendKey true. The default case is listed
                    // first, but in C# case order does not change which case matches.
                    switch (param.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType)
                    {
                        default:
                            _setWLANData.m_BeaconType = E_WLAN_BEACON_TYPE.NONE;
                            strOut = @"Keine Verschlüsselung";
                            SendKey = false;
                            break;

                        case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP:
                            _setWLANData.m_BeaconType = E_WLAN_BEACON_TYPE.BASIC;
                            strOut = "WEP";
                            break;

                        case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA_PSK:
                            _setWLANData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA;
                            strOut = "WPA";
                            break;

                        case MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2_PSK:
                            _setWLANData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA2_11i;
                            strOut = "WPA2";
                            break;
                    }

                    // The router flag means "advertise the SSID", while the page flag means "hide
                    // it", so the value is inverted.
                    _setWLANData.m_BeaconAdvertisement = !param.VMDPageCnfRouterWLAN.HideSsid.Value;
                    //Router and Wlan Adapter HideSSID in an ambiguous sense

                    {
                        if (SendKey == true)
                        {
                            _setWLANData.m_EncryptionKey = param.VMDPageCnfRouterWLAN.rtrWLANEncrKey;
                            _setWLANData.m_RTR_CONFIG_ACTIONS |= E_TRT_CONFIG_ACTIONS.SET_SECURITYKEYS;
                        }
                    }

                    _rtrproxy.SetRouterCredentials(_router.MacAddressRtr, null,
                        param.VMDPageCnfRouterWLAN.rtrConfigPwd);

                    _setWLANData.m_SSID = param.VMDPageCnfRouterWLAN.Ssid.Value;


                    // The progress dialog runs DlgProgressWorkerThreadEdit on a background thread.
                    // Cancelling is allowed for Edit. All result handling below reads the shared
                    // fields only after RunWorkerThread returns.
                    DlgMisc.DlgTProgress progressDlg = new DlgMisc.DlgTProgress();
                    HelperWindow.SetWndOwnerSafe(progressDlg, _PM.wndOwnable);
                    progressDlg.DialogText = "Informationen werden übertragen ...";
                    progressDlg.CancelAllowed = true;

                    DlgProgressSettings settings = new DlgProgressSettings();
                    settings.StartIncValue = 0;
                    settings.EndIncValue = 100;

                    progressDlg.RunWorkerThread(settings, DlgProgressWorkerThreadEdit);

                    // If the user cancelled, no result is evaluated and the page texts keep their
                    // previous values.
                    if (progressDlg.Cancelled == false)
                    {
                        //neuen Router Adapter (Ip) auffrischen falls WLAN Netz nicht mehr verfügbar bzw. anderes installiert 
                        _misMain.ForceRtrExtData(_router.DeviceIDAdapterLastSeen_Ref);



                        String strWriteMessage;
                        // Turns the router's answer into _retTransferErrorExists and the message
                        // used in the error branch.
                        _retTransferErrorExists = Check4ErrorResults(out strWriteMessage);
                        if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.Edit)
                        {
                            if (_retTransferErrorExists == false)
                            {
                                vm.ResultHeaderMvT.Value = vm._ResultHeaderChange;
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;

                                vm.VisibilityWLANData.Value = Visibility.Visible;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_OK_E);
                                vm.ResultOKMessage1TextMvT.Value = 
                                    "Im Router und auf Ihrem Computer wurden erfolgreich folgende Daten übernommen:" +
                                    "";

                                vm.SSIDMvT.Value = param.VMDPageCnfRouterWLAN.Ssid.Value;
                                vm.EncryptiontypeMvT.Value = strOut;

                                vm.NetKeyMvT.Value = param.VMDPageCnfRouterWLAN.rtrWLANEncrKey;

                                // For WEP the key is held in hexadecimal. If the user typed it as
                                // ASCII, it is converted back so the page shows what was entered.
                                // For example, hex "616263" is shown as "abc".
                                if (param.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WEP)
                                {
                                    if (param.VMDPageCnfRouterWLAN.rtrWLANEncrKeyUserInputIsAscii)
                                        vm.NetKeyMvT.Value = WlanKeyConverterValidator.HexToAscii(param.VMDPageCnfRouterWLAN.rtrWLANEncrKey);
                                    else
                                        vm.NetKeyMvT.Value = param.VMDPageCnfRouterWLAN.rtrWLANEncrKey;
                                }

                                vm.ResultOKMessage2TextMvT.Value =
                                    "Damit weitere Geräte, die dieses Funknetzwerk (WLAN) benutzen, " +
                                    "dies weiterhin können, müssen Sie nun diese Zugangsdaten in den entsprechenden " +
                                    "Geräten ändern. Dazu können Sie die Ex- und Importfunktion des Online Managers verwenden.";
                                vm.ResultOKMessage2ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_Information_E);

                                SystemErrorCodes _Result;
                                WlanReasonCode _WlanReasonCode;
                                // Also stores the new settings as a WLAN profile on this computer,
                                // unless profile creation is switched off. If saving fails, the
                                // helper reports it and the method returns at once with ret still
                                // true.
                                if ((param.VMDPageCnfRouterWLAN.noProfileCreation == false) &&
                                    (_vmlWlanHelper.SaveProfileWithErrorMsg(param.VMDPageCnfRouterWLAN.newProfileCreation,
                                        param.VMDPageCnfRouterWLAN.interfaceGuid,
                                        param.VMDPageCnfRouterWLAN.Ssid.Value,
                                        String.Empty,
                                        param.VMDPageCnfRouterWLAN.Ssid.Value,
                                        param.VMDPageCnfRouterWLAN.rtrWLANEncrKey,
                                        param.VMDPageCnfRouterWLAN.EncTypeSel.Value.EncType,
                                        true, param.VMDPageCnfRouterWLAN.HideSsid.Value, out _Result, out _WlanReasonCode) == false))
                                    return ret;
                            }
                            else
                            {
                                // Edit failure: the WLAN data block is hidden and the message from
                                // Check4ErrorResults is shown. Try Again visibility is left as
                                // Check4ErrorResults set it.
                                vm.VisibilityWLANData.Value = Visibility.Collapsed;
                                vm.ResultHeaderMvT.Value = vm._ResultHeaderChange;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_Denied_E);
                                vm.ResultOKMessage1TextMvT.Value = "Während der Übertragung ist ein Fehler aufgetreten.";
                                vm.ResultOKMessage2TextMvT.Value = strWriteMessage + "\n\n" +
                                    "Falls der Fehler bestehen bleibt, gehen Sie zurück und prüfen Sie Ihre Eingaben.";
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    #region router transfer, switch

                    // Switch modes send only the enable action. SSID, key and beacon settings in
                    // the router stay as they are.
                    _setWLANData.m_RTR_CONFIG_ACTIONS = E_TRT_CONFIG_ACTIONS.SET_ENABLE;

                    DlgMisc.DlgTProgress progressDlg = new DlgMisc.DlgTProgress();
                    HelperWindow.SetWndOwnerSafe(progressDlg, _PM.wndOwnable);
                    // Switching cannot be cancelled, so the Cancelled check below is expected to
                    // pass once the worker has finished.
                    progressDlg.CancelAllowed = false;

                    DlgProgressSettings settings = new DlgProgressSettings();
                    settings.StartIncValue = 0;
                    settings.EndIncValue = 100;

                    _rtrproxy.SetRouterCredentials(_router.MacAddressRtr, null,
                        param.VMDPageCnfRouterWLAN.rtrConfigPwd);

                    if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchOFF)
                    {
                        _setWLANData.m_Enable = false;
                        progressDlg.DialogText = "Das Funknetzwerk (WLAN) wird im Router ausgeschaltet...";
                    }
                    else if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchON)
                    {
                        _setWLANData.m_Enable = true;
                        progressDlg.DialogText = "Das Funknetzwerk (WLAN) wird im Router aktiviert...";
                    }

                    progressDlg.RunWorkerThread(settings, DlgProgressWorkerThreadSwitchONOFF);


                    if (progressDlg.Cancelled == false)
                    {
                        String strWriteMessage;
                        _retTransferErrorExists = Check4ErrorResults(out strWriteMessage);


                        if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchOFF)
                        {
                            if (_retTransferErrorExists == false)
                            {
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                                vm.VisibilityWLANData.Value = Visibility.Collapsed;

                                vm.ResultHeaderMvT.Value = vm._ResultHeaderOFF;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_OK_E);
                                // The SSID in the message comes from the router's status data, not
                                // from page input, because switch modes do not change the SSID.
                                vm.ResultOKMessage1TextMvT.Value = "Das Funknetzwerk (WLAN) \"" +
                                    _router.StatusExtData.WLANSSID + "\" wurde erfolgreich abgeschaltet.";
                                vm.ResultOKMessage2TextMvT.Value = String.Empty;
                            }
                            else
                            {
                                vm.VisibilityWLANData.Value = Visibility.Collapsed;
                                vm.ResultHeaderMvT.Value = vm._ResultHeaderOFF;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_Denied_E);
                                vm.ResultOKMessage1TextMvT.Value = "Beim Versuch das Funknetzwerk (WLAN) \"" +
                                    _router.StatusExtData.WLANSSID + "\" abzuschalten ist ein Fehler aufgetreten.";
                                vm.ResultOKMessage2TextMvT.Value = strWriteMessage;
                            }
                        }
                        else if (param.pageCnfTR64RouterConfigMode == PageCnfTR64RouterConfigMode.SwitchON)
                        {
                            if (_retTransferErrorExists == false)
                            {
                                vm.VisibilityBtn_TryAgain.Value = Visibility.Collapsed;
                                vm.VisibilityWLANData.Value = Visibility.Collapsed;

                                vm.ResultHeaderMvT.Value = vm._ResultHeaderON;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_OK_E);
                                vm.ResultOKMessage1TextMvT.Value = "Das Funknetzwerk (WLAN) \"" +
                                    _router.StatusExtData.WLANSSID + "\" wurde erfolgreich aktiviert.";
                                vm.ResultOKMessage2TextMvT.Value = String.Empty;
                            }
                            else
                            {
                                vm.VisibilityWLANData.Value = Visibility.Collapsed;
                                vm.ResultHeaderMvT.Value = vm._ResultHeaderOFF;
                                vm.ResultOKMessage1ImageMvT.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.P64x64_MessageJSBox_Denied_E);
                                vm.ResultOKMessage1TextMvT.Value = "Beim Versuch das Funknetzwerk (WLAN) \"" +
                                    _router.StatusExtData.WLANSSID + "\" zu aktivieren ist ein Fehler aufgetreten.";
                                vm.ResultOKMessage2TextMvT.Value = strWriteMessage;
                            }
                        }

                        // After a switch, the extended router data is refreshed through the
                        // adapter that is up and last saw this router. If none matches, no refresh
                        // happens.
                        CMIOB_Adapter[] adpters = _misMain.GetAdapterList();
                        if (adpters != null)
                        {
                            foreach (CMIOB_Adapter adp in adpters)
                            {
                                if (adp.AdapterState == AdapterStateValues.L3IP_Up
                                    && adp.DeviceID == _router.DeviceIDAdapterLastSeen_Ref)
                                {
                                    _misMain.ForceRtrExtData(adp.DeviceID);
                                    break;
                                }
                            }
                        }

                    }
                    #endregion
                }
            }
            return ret;
        }

        
        public override void OnShowPage()
        {
            // After a successful transfer the back stack is cleared and Finish is shown, so the
            // wizard cannot return to pages whose data the router already holds. After an error,
            // neither happens.
            if (_retTransferErrorExists == false)
            {
                this._PM.ClearBackStack();
                this._PM.OnRealizeBottomButton(NavigBottomBtnID.NavFinish, new NavigBottomParameter(null, Visibility.Visible, false));
            }

            PageCalledOnShowPage(this);
        }


        #endregion


        # region page call back

        public override bool OnKillActive()
        {
            // Closes the WLAN API that TransferData2Router may have started, each time the page is
            // left, before the base handling runs.
            this._vmlWlanHelper.CloseWlanApi();
            return PageCalledOnKillActive(this);
            
        }

        /// <summary>
        /// The remaining callbacks only forward to the shared page handlers. This page adds no
        /// behaviour of its own for hide, cleanup, modified, cancel, apply, OK, next, back or
        /// finish.
        /// </summary>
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
        /// Finish is reached through the button that OnShowPage shows after a successful transfer.
        /// </summary>
        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }
        #endregion
    }

}
