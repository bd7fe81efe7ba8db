using System;
using System.Windows;
using DlgManagerNS;
using WizConnectionNS;
using WizConnectionNS.Shared.MView;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MWindowsFormsHlp;
using MCommon;
using MCommon.Helper;

namespace WizConnectionNS.Pages.PageWLANHSList
{
    /// <summary>
    /// Logik für VMLPageWLANHSList.
    /// </summary>
    public class VMLPageWLANHSList
      : VMLPageBaseEx<VMPageWLANHSList, WizConnectionParameter>
    {
        /// <summary>Instanz der Wlan-API-Wrapper-Klasse.</summary>
        private VMLWlanHelper _vmlWlanHelper;


        #region "Datenbereich"

        /// <summary>Instanz der ITAHM-Anwendungsklasse (bzw. deren Interface) des Hosts.</summary>
        private ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain;

        /// <summary>Instanz der MInfraIS-CB-IO-Klasse des Hosts.</summary>
        private MInfraISClientInfoCBImpl misCB;

        /// <summary>Instanz der MInfraIS-Main-IO-Klasse des Hosts.</summary>
        private MCommon.MInfraISClientInfoMain misMain;

        #endregion //Datenbereich


        #region "Überschreibungen"

        /// <summary>
        /// Wird aufgerufen, wenn die Seite initialisiert wird.
        /// </summary>
        public override void OnInitPage()
        {
            // The base initialisation runs before the refresh timer and the wlan helper are
            // created, so anything the base does cannot yet rely on them.
            base.OnInitPage();
            //Refresh-Timer für CompleteWlanBssidList aufsetzen
            _completeListRefreshTimer = new RefreshTimer(refreshTimerInterval);
            // The handler stays attached for the page's whole lifetime and is removed only in
            // OnCleanupPage, while the timer itself is started and stopped on every activation.
            _completeListRefreshTimer.Refresh += new EventHandler(_completeListRefreshTimer_Refresh);
            //
            _vmlWlanHelper = new VMLWlanHelper();
            // The wlan helper is created once per page init and reused across activations;
            // OnSetActive and OnKillActive open and close its API session around it.
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Seite aktiviert wird.
        /// </summary>
        public override Boolean OnSetActive()
        {
            //Refresh-Timer starten (Auffrischung der WLAN-Liste unabhängig vom Receipt)
            _completeListRefreshTimer.StartRefreshTimer();
            //
            //Ergebnisstruktur zurücksetzen
            param.VMDPageWLANHSList.UseWPS = false;
            // Both result flags are reset on every activation, so a manual or import choice made
            // during an earlier visit never carries over.
            param.pageWLANHSListConnWLANManual = false;
            //Wizard-Buttons setzen
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            //Eigenes Fenster setzen
            _vmlWlanHelper.ParentWindow = SafeOwner();
            //Betriebsbereitschaft des WLAN-Interfaces prüfen
            if (!_vmlWlanHelper.IsWLANInterfaceAvailable())
            {
                // Returning false with Result set to Error refuses activation; the refresh timer
                // was already started above and is left running here.
                _vmlWlanHelper.ShowWLANInterfaceNotFoundErrorMsg(SafeOwner());
                param.Result = WizConnectionResult.Error;
                return false;
            }
            //Wlan-API initialisieren
            WlanApiAvailability wlanApiAvailability;
            // When initialisation fails, errMsgDisplayed decides the result: if a message was
            // already shown the wizard goes on to error assistance, otherwise it ends with a plain
            // error.
            SystemErrorCodes systemErrorCode;
            var errMsgDisplayed = false;
            if (!_vmlWlanHelper.InitWlanApiWithErrorMsg(out wlanApiAvailability, out systemErrorCode, out errMsgDisplayed))
            {
                //(Wlan-API nicht betriebsbereit initialisiert -> Fehlermeldung bereits angezeigt.)
                if (errMsgDisplayed)
                {
                    param.Result = WizConnectionResult.StartErrorAssistanceOnWLANError;
                }
                else
                {
                    param.Result = WizConnectionResult.Error;
                }
                return false;
            }
            //Verwendungsobjekt holen
            lorravexAppModelMain = (System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain);
            if (lorravexAppModelMain != null)
            {
                //Wlan-Status-Callback-Impl-Objekt holen
                misCB = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
                // The subscription made here is undone in OnKillActive; every activation must be
                // paired with a deactivation or handlers pile up on misCB.
                if (misCB != null)
                {
                    //Events für Updates aus dem Callback holen
                    misCB.InfoCMIOB_WLanBssid_Changed += new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_WLanBssid>>(CBImpl_InfoCMIOB_WLanBssid_Changed);
                }
                //Wlan-Status-IO-Objekt holen
                misMain = lorravexAppModelMain.GetMInfraISClientInfoMain();
            }
            //Liste der gefundenen WLanBssid füllen
            FillWLanBssidList();
            // The list is filled once right away; after that it is rebuilt only by the timer
            // callback.
            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Seite deaktiviert wird.
        /// </summary>
        public override Boolean OnKillActive()
        {
            //Refresh-Timer stoppen
            _completeListRefreshTimer.StopRefreshTimer();
            //...die Verbindung freigeben
            if (lorravexAppModelMain != null && misCB != null)
            {
                // Removing a new delegate instance works because delegate equality compares target
                // and method, not the reference.
                misCB.InfoCMIOB_WLanBssid_Changed -= new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_WLanBssid>>(CBImpl_InfoCMIOB_WLanBssid_Changed);
            }
            //
            lorravexAppModelMain = null;
            misCB = null;
            // Fields are cleared so a late timer fill after deactivation finds misMain null and
            // leaves the list empty.
            misMain = null;
            //Wlan-API-Session schließen
            _vmlWlanHelper.CloseWlanApi();
            //
            return PageCalledOnKillActive(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn der 'Weiter'-Schalter betätigt wird.
        /// </summary>
        public override Boolean OnNext()
        {
            //Prüfen, ob bereits Einstellungen für gewähltes WLAN existieren
            if (param.VMDPageWLANHSList.ProfileExists)
            {
                // A Yes/No question is asked only when a profile for the selection already exists;
                // answering No keeps the user on this page.
                var msg = String.Format("Für die gewählte WLAN-Verbindung „{0}“ existieren bereits Einstellungen.\n\nWollen Sie die vorhandenen Einstellungen ändern?",
                                        param.VMDPageWLANHSList.ProfileName);
                if (DlgManagerNS.MessageBox.Show(SafeOwner(),
                                     "Verbindungsassistent",
                                     msg,
                                     MessageBoxButton.YesNo,
                                     MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            return PageCalledOnNext(this);
        }

        /// <summary>
        /// Wird NACH dem Aktivieren der Seite in Abhängigkeit vom Receipt des OnSetActive aufgerufen.
        /// </summary>
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Wird NACH dem Deaktivieren der Seite in Abhängigkeit vom Receipt des OnKillActive aufgerufen.
        /// </summary>
        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Seite deinitialisiert wird.
        /// </summary>
        public override void OnCleanupPage()
        {
            //Refresh-Timer-Handler unhooken
            _completeListRefreshTimer.Refresh -= new EventHandler(_completeListRefreshTimer_Refresh);
            // After cleanup the timer field is null, so OnSetActive or OnKillActive must not be
            // called again without a new OnInitPage.
            _completeListRefreshTimer.Dispose();
            _completeListRefreshTimer = null;
            PageCalledOnCleanupPage(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn das Manager-Objekt zum Schließen das 'IsModified'-Feedback braucht.
        /// </summary>
        /// <returns>True, wenn sich an den Einstellungen etwas geändert hat.</returns>
        public override Boolean OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn das Manager-Objekt wissen will, ob geschlossen werden darf.
        /// Das Schließen wird zugestimmt oder verweigert.
        /// </summary>
        /// <returns>True, wenn das Schließen zugestimmt wird.</returns>
        public override Boolean OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn im Manager-Objekt der Cancel-Button betätigt wird.
        /// </summary>
        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn im Manager-Objekt der Apply-Button betätigt wird.
        /// </summary>
        public override Boolean OnApply()
        {
            return PageCalledOnApply(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn im Manager-Objekt der OK-Button betätigt wird.
        /// </summary>
        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn im Manager-Objekt der Back-Button betätigt wird.
        /// </summary>
        public override Boolean OnBack()
        {
            return PageCalledOnBack(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn im Manager-Objekt der Finish-Button betätigt wird.
        /// </summary>
        public override Boolean OnFinish()
        {
            return PageCalledOnFinish(this);
        }

        #endregion //Überschreibungen


        #region "private Member-Methoden"

        /// <summary>
        /// (Lokale Selektion in der Liste speichern.)
        /// </summary>
        private void SelectionSave()
        {
            // Precondition: SelectedWLanBssid has been created by the view model constructor,
            // otherwise this dereference throws.
            vm.WLanBssid.SaveSelection(vm.SelectedWLanBssid.Value);
        }

        /// <summary>
        /// (Lokale Selektion aus der Liste restaurieren.)
        /// </summary>
        private void SelectionRestore()
        {
            var selectionToRestore = vm.WLanBssid.FindSelectionToRestore();
            if (selectionToRestore != null)
            {
                // If no matching entry is found after a rebuild, the previous selection value is
                // left untouched.
                vm.SelectedWLanBssid.Value = selectionToRestore;
            }
        }

        #endregion //private Member-Methoden


        #region "public Member-Methoden"

        /// <summary>
        /// Diese Methode umfasst das Anlegen neuer bzw. das Updaten
        /// bereits vorhandener Einträge der Liste.
        /// </summary>
        public void FillWLanBssidList()
        {
            // Clear runs before the misMain check, so without an IO object the list shows empty
            // rather than stale entries.
            if (vm == null || vm.WLanBssid == null) return;
            //Liste löschen
            vm.WLanBssid.Clear();
            //IO-Manager geholt?
            if (misMain == null) return;
            //
            var wlanBssidObs = misMain.GetWLanBssidObjects();
            var wlanProfileObs = misMain.GetWLanProfileObjects();
            // A single signalled, publicly accessible hotspot profile is enough to switch this on
            // for the whole pass.
            var hotspotWlanProfilePresent = false;
            if (wlanProfileObs != null)
            {
                foreach (var profile in wlanProfileObs)
                {
                    if (profile.isSignaled
                        && profile.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected
                        && profile.IsHotspot)
                    {
                        hotspotWlanProfilePresent = true;
                        break;
                    }
                }
            }
            //Liste auffrischen
            if (wlanBssidObs != null)
            {
                // Hotspot BSSIDs are dropped when a hotspot profile is present, so the hotspot
                // appears once and not per access point.
                foreach (var wlanBssid in wlanBssidObs)
                {
                    //Liste der APs soll nicht die aus einem vorhandenem Hotspotprofil herrührenden Einträge enthalten
                    if (hotspotWlanProfilePresent && wlanBssid.IsHotspot) continue;
                    //
                    if (wlanBssid.isSignaled && wlanBssid.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                    {
                        VMDWLanBssid vmd = new VMDWLanBssid();
                        vmd.FillFromCMIOB_WLanBssid(wlanBssid);
                        //Hinzufügen zur Liste
                        vm.WLanBssid.Add(new MViewType<VMDWLanBssid>(vmd));
                    }
                }
            }
        }

        /// <summary>
        /// Speichert die Attribute des eingegebenen WLAN-Datenprofils in den Pageparametern
        /// und löst danach den Aufruf von OnRealizePageCMDDirectNavig aus.
        /// </summary>
        internal void OnCMDConnWLANImport()
        {
            //Datendateipfad erfragen
            var inputFileName = String.Empty;
            // The file dialog starts in the user's Documents folder.
            var inputPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var title = "Verbindungsassistent WLAN-Daten importieren";
            var filter = "Speedport Router Wlan Profile (*.bin)|*.bin|Alles (*.*)|*.*";
            var dr = MWindowsFormsHlp.OpenFileDialog.Show(title,//1. param. Title
                            inputPath,         //2. param. Verzeichnisname
                            ref inputFileName, //3. param. Dateiname
                            filter);           //4. param. Datei-Filter
            // A cancelled dialog or an empty file name does nothing, with no message shown.
            if (dr && !String.IsNullOrEmpty(inputFileName))
            {
                WlanObleNorProfile xmlProfile = null;
                var rslt = WlanApiHelper.WlanGetObleNorProfile(inputFileName, ref xmlProfile);
                // Import counts as successful only when the result code is Success and a profile
                // object came back; anything else shows the error code to the user.
                if (rslt == SystemErrorCodes.Success && xmlProfile != null)
                {
                    //Parameter für Fremd-WLan setzen
                    param.ImportedWlanRouterXMLProfile = xmlProfile;
                    // Merker dafür setzen, dass nach definitv nicht vorhandenem WLAN gefragt wurde
                    param.pageWLANHSListConnWLANManual = true;
                    //Seite verlassen
                    _PM.OnRealizePageCMDDirectNavig(this);
                }
                else
                {
                    //Meldung
                    string msg = String.Format("Das WLAN-Datenprofil konnte nicht importiert werden.\n\n(Fehlercode {0})", rslt);
                    DlgManagerNS.MessageBox.Show(SafeOwner(),
                                     "Verbindungsassistent",
                                     msg,
                                     MessageBoxButton.OK,
                                     MessageBoxImage.Hand);
                }
            }
        }

        #endregion //public Member-Methoden

        #region "Timer-Unterstützung für die zyklische WlanBssid-Liste-Aktualisierung"

        /// <summary>
        /// Die Zeit in Millisekunden, nach der der Refresh-Timer ausgelöst wird.
        /// </summary>
        private const int refreshTimerInterval = 2000; //2000 ms = 2 s

        /// <summary>
        /// Der Timer für die zyklische WlanBssid-Liste-Aktualisierung.
        /// </summary>
        private RefreshTimer _completeListRefreshTimer;


        /// <summary>
        /// Wird aufgerufen, wenn das Update der WlanBssid-Liste (per Polling) fällig ist,
        /// und führt das Update durch.
        /// </summary>
        void _completeListRefreshTimer_Refresh(object sender, EventArgs e)
        {
            if (_guiDispatcher != null)
            {
                // The timer may fire off the UI thread, so the rebuild is marshalled to the
                // dispatcher; with no dispatcher the tick is dropped.
                _guiDispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Normal,
                    new System.Windows.Threading.DispatcherOperationCallback(delegate { SelectionSave(); FillWLanBssidList(); SelectionRestore(); _completeListRefreshTimer.RefreshNeeded = false; return null; }),
                    null);
            }
        }

        #endregion //Timer-Unterstützung für die zyklische WlanBssid-Liste-Aktualisierung

        #region "Fremdwlan-Event durch misCB-Callback-Klasse (CMIOB_WLanBssid_Changed) abholen"

        /// <summary>
        /// Eine Änderung im WLANBssid wird hier registriert.
        /// 
        /// Das Update der Liste erfolgt zweckmäßigerweise im Kontext des Refresh-Timers,
        /// um nicht für jede Änderung die Liste neu aufzubauen.
        /// </summary>
        void CBImpl_InfoCMIOB_WLanBssid_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_WLanBssid> e)
        {
            // Only a flag is set here; the actual rebuild happens on the next timer tick, so
            // bursts of changes cause at most one rebuild per 2 s interval.
            _completeListRefreshTimer.RefreshNeeded = true;
        }

        #endregion //Fremdwlan-Event durch misCB-Callback-Klasse (CMIOB_WLanBssid_Changed) abholen
    }
}
