using System;
using System.Net.NetworkInformation;
using System.Windows;
using DlgMisc;
using DlgManagerNS;
using WizConnectionNS;
using WizConnectionNS.Shared.MView;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using MCommon;

namespace WizConnectionNS.Pages.PageWelcome
{
    /// <summary>
    /// Logik für VMLPageWelcome.
    /// </summary>
    public class VMLPageWelcome : VMLPageBaseEx<VMPageWelcome, WizConnectionParameter>
    {
        #region "Verbindungstest"

        /// <summary>
        /// Führt einen Verbindungstest durch.
        /// </summary>
        internal void OnCMDPCAnalyse()
        {
            // Default wait is 40 s; a computed value replaces it but is raised to at least 5 s,
            // e.g. 3 becomes 5.
            var defaultWaitSeconds = 40;
            // Schleife event-basiert
            ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            if (lorravexAppModelMain != null)
            {
                _modelMain = lorravexAppModelMain.GetModelMain();
                if (_modelMain != null)
                {
                    // Both events are subscribed here, with no guard against repeated calls, so
                    // each extra call adds another handler; UnHookEvents removes only one
                    // subscription each, in OnKillActive.
                    _modelMain.INetAvailableStateChanged += modelMain_INetAvailableStateChanged;
                }

                _minfriasClientInfoCB = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
                if (_minfriasClientInfoCB != null)
                {
                    _minfriasClientInfoCB.InfoCMIOB_TR64Router_Changed += _minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed;
                }

                _minfraisClientInfoMain = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (_minfraisClientInfoMain != null)
                {
                    var calcSecs = _minfraisClientInfoMain.CalcReqScanUpTimeWaitSecs(defaultWaitSeconds);
                    if (calcSecs != null)
                    {
                        defaultWaitSeconds = (Int32)calcSecs;
                        if (defaultWaitSeconds < 5)
                        {
                            defaultWaitSeconds = 5;
                        }
                    }
                }
            }

            if (lorravexAppModelMain != null)
            {
                bool directNavigToNextPage = false;
                // If internet or a router in setup mode is already present, the wizard moves on at
                // once without the wait dialog.
                if (lorravexAppModelMain.IsINetAvailable() == true)
                {
                    param.pageWelcomeINetAvailable = true;
                    directNavigToNextPage = true;
                }
                // This check also stores the found router in param.Tr64RouterFound, so it runs
                // even when internet is already available.
                if (IsRouterInAAKModeAvailable())
                {
                    param.pageWelcomeRouterInAAKModeAvailable = true;
                    directNavigToNextPage = true;
                }

                //Schritt zur nächsten Seite ausführen, wenn Test erfolgreich war...
                if (directNavigToNextPage)
                {
                    _PM.OnRealizePageCMDDirectNavig(this);
                    return;
                }
            }

            var dlgTimeOut = false;
            // The wait dialog is shown only for waits above 2 s; because the value is at least 5
            // once computed and 40 otherwise, it is in practice always shown.
            if (defaultWaitSeconds > 2)
            {
                _dlg = new DlgTProgressImpl();
                dlgTimeOut = _dlg.WaitShowProgressDlg(_PM.wnd, defaultWaitSeconds);
            }
            // Navigation happens when the wait ended without a timeout or was cancelled from
            // outside, as the event handlers do; both states are rechecked afresh here.
            if (!dlgTimeOut || (_dlg != null && _dlg.DlgTProgress != null && _dlg.DlgTProgress.CancelledFromExtern))
            {

                bool? isInetAvailable = null;
                if (lorravexAppModelMain != null)
                {
                    isInetAvailable = lorravexAppModelMain.IsINetAvailable();
                }

                param.pageWelcomeINetAvailable = isInetAvailable ?? false;
                var r = IsRouterInAAKModeAvailable();
                param.pageWelcomeRouterInAAKModeAvailable = r;

                //Schritt zur nächsten Seite ausführen, wenn Test erfolgreich war...
                _PM.OnRealizePageCMDDirectNavig(this);
            }

            // Clearing _dlg makes later events find no dialog, so they cannot cancel an old one.
            _dlg = null;

        }

        #endregion //"Verbindungstest"

        #region "Überschreibungen"

        /// <summary>
        /// Wird aufgerufen, wenn die Seite initialisiert wird.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Seite aktiviert wird.
        /// </summary>
        public override Boolean OnSetActive()
        {
            // Only the internet flag is reset here; the router flag stays as the last test left
            // it.
            param.pageWelcomeINetAvailable = false;
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            return PageCalledOnSetActive(this);
        }

        /// <summary>
        /// Wird NACH dem Aktivieren der Seite in Abhängigkeit vom Receipt des OnSetActive aufgerufen.
        /// </summary>
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Seite deaktiviert wird.
        /// </summary>
        public override Boolean OnKillActive()
        {
            UnHookEvents();
            return PageCalledOnKillActive(this);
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
        /// Wird aufgerufen, wenn im Manager-Objekt der Next-Button betätigt wird.
        /// </summary>
        public override Boolean OnNext()
        {
            return PageCalledOnNext(this);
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

        #region "Private Member-Methoden"

        /// <summary>
        /// Wird aufgerufen, wenn sich der Internet-Verfügbarkeitszustand beim Verwendungsobjekt ändert.
        /// </summary>
        void modelMain_INetAvailableStateChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> e)
        {
            if (e != null)
            {
                //Internet ist verfügbar
                bool? b = e.Data;
                if (b == true)
                {
                    // A local copy is taken so a parallel reset of _dlg to null between the check
                    // and Cancel cannot cause a null reference.
                    var lclDlg = _dlg;
                    if (lclDlg != null && lclDlg.DlgTProgress != null)
                    {
                        //Warten unterbrechen
                        lclDlg.DlgTProgress.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for the first active router in setup mode and stores it; later matches are
        /// ignored.
        /// </summary>
        private bool IsRouterInAAKModeAvailable()
        {
            var retVal = false;
            if (_minfraisClientInfoMain != null)
            {
                CMIOB_TR64Router[] try64Router = _minfraisClientInfoMain.GetTR64RouterObjects();
                if (try64Router != null && try64Router.Length != 0)
                {
                    foreach (var router in try64Router)
                    {
                        //Router aktiv und im AAK-Mode?
                        if (TR064RouterHelper.IsRouterActiveAndInAAKMode(router))
                        {
                            //Router ist gefunden worden
                            param.Tr64RouterFound = router;
                            retVal = true;
                            break;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich Eigenschaften der CMIOB-TR64Router-Objektklasse
        /// ändern.
        /// </summary>
        void _minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed(object sender, MCommon.MISCBCustomEventArgs<CMIOB_TR64Router> e)
        {
            if (e != null)
            {
                //Router ist aktiv und im AAK-Mode
                if (TR064RouterHelper.IsRouterActiveAndInAAKMode(e.Data))
                {
                    // Same local-copy pattern as the internet handler: a router switching into
                    // setup mode ends the wait early.
                    var lclDlg = _dlg;
                    if (lclDlg != null && lclDlg.DlgTProgress != null)
                    {
                        //Warten unterbrechen
                        lclDlg.DlgTProgress.Cancel();
                    }
                }
            }
        }
        /// <summary>
        /// Events freigeben
        /// </summary>
        private void UnHookEvents()
        {
            if (_minfriasClientInfoCB != null)
            {
                _minfriasClientInfoCB.InfoCMIOB_TR64Router_Changed -= new EventHandler<MCommon.MISCBCustomEventArgs<CMIOB_TR64Router>>(_minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed);
            }

            if (_modelMain != null)
            {
                _modelMain.INetAvailableStateChanged -= modelMain_INetAvailableStateChanged;
            }
        }

        #endregion //Private Member-Methoden

        #endregion //Überschreibungen

        #region "private Datenbereich"

        /// <summary>
        /// Instanz der DlgLib-Klasse.
        /// </summary>
        private DlgTProgressImpl _dlg;

        /// <summary>
        /// Instanz für den Zugriff auf MInfraISClientInfo-Main-Klasse.
        /// </summary>
        private MInfraISClientInfoMain _minfraisClientInfoMain;
        /// <summary>
        /// Instanz für den Zugriff auf MInfraISClientInfo-CB-Impl-Klasse des Hosts.
        /// </summary>
        private MInfraISClientInfoCBImpl _minfriasClientInfoCB;

        /// <summary>
        /// Instanz der Modelklasse.
        /// </summary>
        private ModelMain _modelMain;

        #endregion //private Datenbereich

        ///<summary>Standardkonstruktor.</summary>
        public VMLPageWelcome()
            : base()
        {
        }
    }
}
