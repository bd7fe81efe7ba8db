/*
 * Runs a wizard welcome page whose Next step decides whether the connection wizard may go on. It
 * checks two conditions: internet availability, and whether a TR64 router that is active and in
 * AAK mode is found. On Next, DoAnalyse gets the model, callback object and info object from the
 * running WPF Application, subscribes to their change events and checks both conditions at once.
 * If either condition holds, it writes the result into the shared wizard parameter and returns
 * true. Otherwise it shows a timed progress dialog, which the two event handlers cancel when
 * either condition becomes true. Leaving the page removes the handlers, and the other page
 * callbacks pass straight through to the base class.
 */
#region Application

using WizConnectionNS.Shared.MView;

using ObmeRia.Model;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.MView.BaseClasses;

using DlgMisc;

using MCommon;
using Fendavel.MInfraIS2.Info;

using System;

using System.Windows;
using Visibility = System.Windows.Visibility;

namespace WizConnectionNS.Pages.PageWelcome2
{
    /// <summary>
    /// Paired with VMPageWelcome2 as its view-model type; results go into WizConnectionParameter
    /// through base.param, where later pages can read them.
    /// </summary>
    public class VMLPageWelcome2 : VMLPageBaseEx<VMPageWelcome2, WizConnectionParameter>
    {
        #region Vars

        /// <summary>
        /// Set only while the wait dialog is in use and reset to null at the end of DoAnalyse, so
        /// the event handlers have nothing to cancel outside that wait.
        /// </summary>
        private DlgTProgressImpl _dlg = null;
        /// <summary>
        /// Source of the wait time and of the TR64 router list read by IsRouterInAAKModeAvailable.
        /// </summary>
        private MInfraISClientInfoMain _minfraisClientInfoMain = null;
        /// <summary>
        /// Kept so UnHookEvents can remove the router handler added in DoAnalyse.
        /// </summary>
        private MInfraISClientInfoCBImpl _minfriasClientInfoCB = null;
        /// <summary>
        /// Kept so UnHookEvents can remove the internet-state handler added in DoAnalyse.
        /// </summary>
        private ModelMain _modelMain = null;

        #region REGION : DoAnalyse

        /// <summary>
        /// Returns true at once if either condition already holds, or after the wait if the dialog
        /// reports not OK or was cancelled from outside; a wait that ends OK without an outside
        /// cancel leaves the result false.
        /// </summary>
        internal bool DoAnalyse()
        {
            bool ret = false;
 
            // Default wait in seconds, kept when there is no Application model, no info object, or
            // the calculation returns null.
            int sec = 40;


            // hole CBack - Interface

            ITAHMAppModelMain modelMainApp = System.Windows.Application.Current as ITAHMAppModelMain;
            if (modelMainApp != null)
            {
                // hole modelMain von der App - Application
                _modelMain = modelMainApp.GetModelMain();
                if (_modelMain != null)
                {
                    _modelMain.INetAvailableStateChanged += new System.EventHandler<MISCBCustomEventArgs<bool?>>(modelMain_INetAvailableStateChanged);
                }


                _minfriasClientInfoCB = modelMainApp.GetMInfraISClientInfoCBImpl();
                if (_minfriasClientInfoCB != null)
                {
                    _minfriasClientInfoCB.InfoCMIOB_TR64Router_Changed += new System.EventHandler<MISCBCustomEventArgs<CMIOB_TR64Router>>(_minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed);
                    
                }

                // hole mInfraIS
                _minfraisClientInfoMain = modelMainApp.GetMInfraISClientInfoMain();


                // hole errechnete Zeit - aus mInfraIS
                if (_minfraisClientInfoMain != null)
                {
                    // Example: a computed value of 3 is raised to the floor of 5 below, 12 is used
                    // as is, and null keeps 40.
                    int? errechneteSchrittMsec = _minfraisClientInfoMain.CalcReqScanUpTimeWaitSecs(sec);
                    if (errechneteSchrittMsec.HasValue)
                    {
                        sec = errechneteSchrittMsec.Value;
                        if (sec < 5)
                        {
                            sec = 5;
                        }
                    }
                   
                }




            }

            bool preAnalyzeSituationSet = false;

            // teste zunaechst VORHER, ob gleich die Bedingungen zum Continue vorliegen

            if (modelMainApp != null)
            {
                // Both checks run even when the first one passes, so both flags, and
                // Tr64RouterFound, are set whenever they apply.
                bool? isAvail = modelMainApp.IsINetAvailable();
                if (isAvail == true)
                {
                    base.param.pageWelcomeINetAvailable = true;
                    preAnalyzeSituationSet = true;
                }

                if (IsRouterInAAKModeAvailable() == true)
                {
                    base.param.pageWelcomeRouterInAAKModeAvailable = true;
                    preAnalyzeSituationSet = true;
                }

            }

            if (preAnalyzeSituationSet)
            {
                // dann kann es gleich weitergehen
                ret = true;
                return ret;
            }


            bool dlgResultIsWaitOk = false;

            // wenn vorher nichts zum Weitergehen gefunden wurde,
            // dann laenger warten bis der Router im Netz reagiert

            if (sec > 2)
            {
                _dlg = new DlgTProgressImpl();
                dlgResultIsWaitOk = _dlg.WaitShowProgressDlg(
                    _PM.wnd
                    , sec
                    );
            }



            // Either a wait that did not end OK or an outside cancel (as the event handlers
            // request) leads here.
            if (    dlgResultIsWaitOk != true
                ||  (   _dlg != null 
                     && _dlg.DlgTProgress != null 
                     && _dlg.DlgTProgress.CancelledFromExtern == true
                    )
                )
            {
                // aufraeumen und alle Zeros (bool) setzen
                bool? isAv = null;
                if (modelMainApp != null)
                {
                    isAv = modelMainApp.IsINetAvailable();
                }
                // Both flags are read again from the current state, because the handlers only
                // cancel the dialog and record nothing themselves.
                base.param.pageWelcomeINetAvailable = (isAv == true);

                bool usable = IsRouterInAAKModeAvailable();
                base.param.pageWelcomeRouterInAAKModeAvailable = usable;


                ret = true;
            }



            // weiter mit der naechsten Seite
            _dlg = null;

            return ret;
        }

        #endregion


        #region Methoden
        // Wird aufgerufen, wenn Initialisierung der Seite durchgeführt wird.
        public override void OnInitPage()
        {
            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        // Wird aufgerufen, wenn diese Seite aktiv wird.
        public override bool OnSetActive()
        {
            // Clears both results so that each visit to the page starts without values left from
            // an earlier analysis.
            base.param.pageWelcomeINetAvailable = false;
            base.param.pageWelcomeRouterInAAKModeAvailable = false;

            // All wizard buttons are hidden, and the bottom NavFinish button is shown with the
            // abort text instead.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            _PM.OnRealizeBottomButton(
                NavigBottomBtnID.NavFinish, 
                new NavigBottomParameter(
                                            _PM.AbortButtonText,
                                            Visibility.Visible, 
                                            true, 
                                            false, 
                                            true
                                        )
                                        );

            return base.PageCalledOnSetActive(this);
        }

        // Wird aufgerufen, wenn Page sichtbar wird.
        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }

        // Wird aufgerufen, wenn eine andere Seite aktiv wird.
        public override bool OnKillActive()
        {
            // Stops the model and callback objects from calling this page's handlers once another
            // page is active.
            UnHookEvents();

            return base.PageCalledOnKillActive(this);
        }

        // Wird aufgerufen, wenn Page unsichtbar wird.
        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        // Wird aufgerufen, wenn Seiteninstanz komplett gelöscht wird.
        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        // Wird aufgerufen, wenn die message DM_QUERYISMODIFIED empfangen wird.
        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        // Wird aufgerufen, wenn die message PSN_QUERYCANCEL empfangen wird.
        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        // Wird aufgerufen, wenn die message PSN_RESET empfangen wird.
        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        // Wird aufgerufen, wenn die message PSN_APPLY empfangen wird.
        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }


        // Wird aufgerufen, wenn die "OK-Butttons" am Fenster gedrueckt wird
        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        // Wird aufgerufen, wenn die message PSN_WIZNEXT empfangen wird.
        public override bool OnNext()
        {
            // A false result from DoAnalyse keeps the wizard on this page.
            if (DoAnalyse() == false)
            {
                return false;
            }

            return base.PageCalledOnNext(this);
        }

        // Wird aufgerufen, wenn die message PSN_WIZBACK empfangen wird.
        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        // Wird aufgerufen, wenn die message PSN_WIZFINISH empfangen wird.
        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }

        #endregion



        #region Eventhandling

        private void modelMain_INetAvailableStateChanged(object sender, MISCBCustomEventArgs<bool?> e)
        {
            // Only a change to true counts; a change to false or null is ignored.
            if (    e != null
                &&  e.Data == true
                )
            {
                // break dlg (speech)
                DlgTProgressImpl tmpDlg = _dlg;
                if (tmpDlg != null && tmpDlg.DlgTProgress != null)
                {
                    tmpDlg.DlgTProgress.Cancel();
                }
            }
        }



        #region REGION : RouterInAAKModeAvailable


        /// <summary>
        /// Scans the routers in order and stops at the first one that is active and in AAK mode,
        /// storing it in Tr64RouterFound. No info object, or a null or empty list, gives false and
        /// leaves Tr64RouterFound unchanged.
        /// </summary>
        private bool IsRouterInAAKModeAvailable()
        {
            bool ret = false;


            if (_minfraisClientInfoMain != null)
            {
                // hole TR64 - Router

                CMIOB_TR64Router[] tr64Routers = _minfraisClientInfoMain.GetTR64RouterObjects();
                if (   tr64Routers != null
                    && tr64Routers.Length > 0
                   )
                {
                    foreach (CMIOB_TR64Router tR64Router in tr64Routers)
                    {
                        if (TR064RouterHelper.IsRouterActiveAndInAAKMode(tR64Router))
                        {
                            base.param.Tr64RouterFound = tR64Router;
                            ret = true;
                            break;
                        }
                    }
                }
            }


            return ret;
        }


        #endregion


        private void _minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed(object sender, MISCBCustomEventArgs<CMIOB_TR64Router> e)
        {
            // Cancels the wait the same way as the internet handler, triggered by a router update
            // that is active and in AAK mode; the router is not stored here, that is left to
            // IsRouterInAAKModeAvailable.
            if (   e != null
                && TR064RouterHelper.IsRouterActiveAndInAAKMode(e.Data)
               )
            {
                // break dlg (speech)
                DlgTProgressImpl tmpDlg = _dlg;
                if (tmpDlg != null && tmpDlg.DlgTProgress != null)
                {
                    tmpDlg.DlgTProgress.Cancel();
                }
            }

        }

        #region UnHookEvents

        private void UnHookEvents()
        {
            if (_minfriasClientInfoCB != null)
            {
                // Removing with a new delegate instance still works, because delegates are equal
                // when their target and method are equal.
                _minfriasClientInfoCB.InfoCMIOB_TR64Router_Changed -= new System.EventHandler<MISCBCustomEventArgs<CMIOB_TR64Router>>(_minfriasClientInfoCB_InfoCMIOB_TR64Router_Changed);
            }
            if (_modelMain != null)
            {
                _modelMain.INetAvailableStateChanged -= new System.EventHandler<MISCBCustomEventArgs<bool?>>(modelMain_INetAvailableStateChanged);
            }
        }

        #endregion 

        #endregion




        #endregion
    }








}
#endregion
