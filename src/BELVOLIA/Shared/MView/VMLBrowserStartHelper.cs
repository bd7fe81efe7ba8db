#define DEBUG_OUT

using System;
using System.Windows;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows.Threading;

using System.Diagnostics;


using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Ras;

using DlgManagerNS;
using DlgMisc;

using ObmeRia.Model;

using BELVOLIA.Shared.Model;


using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2;

using ObmeRia;
using System.Windows.Controls;

using ObmeRia.MView;


using A;
using DoDialing = ObmeRia.Model.DoDialing;

namespace BELVOLIA.Shared.MView
{
    public class VMLBrowserStartHelper
    {
        private static ObmeRia.Model.ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
        private static volatile bool _inetNowAvailable = false;

        /// <summary>
        /// Starts the browser without any connectivity check and returns the result of the start
        /// call.
        /// </summary>
        public static bool BrowserOfflineStart(string strURI)
        {
            bool retVal = true;

            retVal = Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(strURI, true);

            return retVal;
        } // BrowserOfflineStart(string strURI)  

        public static bool BrowserStarter(string strURI)
        {
            return BrowserStarter(strURI, null);
        }


        // Tries to start default browser with strURI.
        // returns:  true   if internet or a signaled auto connect entry is available and
        //                  the default browser start was attempted.
        //           false  otherwise.
        public static bool BrowserStarter(string strURI, Window parentWindow)
        {


            string dialEntry = null;
            bool retVal = false;
            bool inetAvDetected = false;

            bool manualDialConnectionExists = false;

            ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            if (lorravexAppModelMain != null)
            {
                bool? isInetAvailVal = lorravexAppModelMain.IsINetAvailable();
                if (isInetAvailVal != null)
                    inetAvDetected = isInetAvailVal.Value; 
            }
            
            if (!inetAvDetected)
            {
                MCommon.MInfraISClientInfoMain mInfraISClientInfo = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (mInfraISClientInfo != null)
                {
                    // Wenn ein bestimmter Eintrag zum automatischen Aufbau gesetzt ist dann gibt es diesen
                    // sonst wird eine leere Zeichenkette geliefert.
                    if (Fendavel.MSystemHlp.Ras.RasHelper.CheckGetAutoConnectRasEntry(out dialEntry))
                    {
                        // einen bestimmten Eintrag auswerten .
                        CMIOB_RASEntry[] myRASEntries = null;
                        myRASEntries = mInfraISClientInfo.GetRASEntryObjects();
                        if (myRASEntries != null && myRASEntries.Length > 0)
                        {
                            foreach (CMIOB_RASEntry myRASEntryObj in myRASEntries)
                            {
                                // An entry qualifies only if it is signaled, visible, and its name
                                // matches the auto-connect entry exactly, using a case-sensitive
                                // ordinal-culture compare.
                                if (myRASEntryObj.isSignaled == true && myRASEntryObj.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected && String.Compare(myRASEntryObj.EntryName, dialEntry) == 0)
                                {
                                    manualDialConnectionExists = true;
                                    break;
                                }
                            }
                        }
                    }
                } // if( mInfraISClientInfo != null )
            } // if (! inetAvDetected )

            // The browser is started even when only a qualifying auto-connect entry exists. The
            // dial is then expected to come from the system when the browser opens the address.
            if (inetAvDetected || manualDialConnectionExists)
            {
                bool offline = true;

                Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(strURI, offline);
                retVal = true;
            
            } // if inetAvDetected || manualDialConnectionExists)
            else
            {
                string strTitle = String.Format(R.B(136845)); // MSG_TITLE_NOINET

                // The no-internet warning appears only with a parent window. Without one, the
                // method just returns false.
                if (parentWindow != null)
                {
                    MessageBoxResult mbResult = DlgManagerNS.MessageBox.Show(parentWindow,
                                                                             R.B(1962), // MSG_NOINET
                                                                             strTitle,
                                                                             MessageBoxButton.OK,
                                                                             MessageBoxImage.Warning
                                                                             );
                }
            }

            return retVal;
        } // BrowserStarter()\





            /// <summary>
            /// Tries to open strURI once the internet is reachable. It waits for the network scan
            /// and may offer or start a dial, and suppressDialog suppresses the implicit connection
            /// wizards.
            /// </summary>
            public static BrowserStartCodes BrowserStarterWithDialing(string strURI, Window parentWindow,
                                                                       bool suppressDialog)
        {

            BrowserStartCodes retVal = BrowserStartCodes.unkwnownResult;

            ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;

            // The callbacks below write retVal, but DoSomethingAfterDialing's return value
            // overwrites it afterwards. The callbacks mainly serve their side effects, such as
            // starting the browser or reporting a failed dial.
            DoDialing.DoOnInetAvail doOnSuccess
                 = delegate ()
                     {
                             // Default Browser starten; wir setzen voraus, es gibt eine Netzwerkverbindung.
                             bool offline = true;
                             bool success = Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(strURI, offline);
                             retVal = BrowserStartCodes.success;
                     };

            DoDialing.DoOnInetNotAvail doOnError
                 = delegate ()
                 {
                     // looks like a dial attemp has been done during op BrowserStarter() and
                     // we have to wait until dial will be finished; BrowserStarter() may be invoked
                     // again to check dial result:
                     lorravexAppModelMain.DialAttemptFailed();

                     retVal = BrowserStartCodes.unkwnownResult;
                 };

            DoDialing.DoOnIsDialing doOnDialing
                = delegate ()
                {
                    retVal = BrowserStartCodes.isDialingStarted;
                };

            DoDialing.DoBeforeDial doOnBeforeDial
               = delegate ()
               {
                  if (lorravexAppModelMain != null)
                   lorravexAppModelMain.AddAfterOnlineStartDefaultBrowserJob(strURI);
              };



              retVal = DoSomethingAfterDialing(doOnSuccess, doOnDialing, doOnError, doOnBeforeDial,
                                                 parentWindow, suppressDialog);

            return retVal;
        } // BrowserStarterWithDialing()






        public static BrowserStartCodes BrowserStarterWithDialing(string strURI, Window parentWindow)
        {
            return BrowserStarterWithDialing(strURI, parentWindow, false);
        }

       

        /// <summary>
        /// Returns true when at least one TR-064 router is reported as visible. A null info object
        /// or router list counts as none.
        /// </summary>
        private static bool ActiveTR64RouterFound()
        {

            bool activeTR64RouterFound = false;

            Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] resTR64RouterArr;

            MCommon.MInfraISClientInfoMain mInfraISClientInfo = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            if (mInfraISClientInfo != null)
            {
                resTR64RouterArr = mInfraISClientInfo.GetTR64RouterObjects();
                if (resTR64RouterArr != null)
                {
                    
        // gibt es einen aktiven TR64-Router?
                    foreach (CMIOB_TR64Router tr64RouterObj in resTR64RouterArr)
                    {
                        if (Fendavel.MInfraIS2.Info.Visibility.Detected == tr64RouterObj._Visibility)
                        {
                            // true zurückliefern, es gibt einen Router, der per TR064 ansprechbar ist:
                            Debugout("Es wurde ein Router sichtbar gefunden: " + tr64RouterObj.ToString());
                            activeTR64RouterFound = true;
                            break;
                        }

                    } // foreach (CMIOB_TR64RouterArr aaa in resTR64RouterArr)


                } // if (resTR64RouterArr != null)

            } // if (mInfraISClientInfo != null)


            return activeTR64RouterFound;
        }


#region DialResults


        /// <summary>
        /// Opens the dial dialog when Check4Dial reports a dialog type, otherwise dials a
        /// preselected connection. success means only that the dial was started.
        /// </summary>
        private static BrowserStartCodes tryDialing(bool suppressImplicitDialogues, DoDialing.DoBeforeDial onBeforeDial,
                                                     Window parentWindow)
        {
        // let's try:
        DlgDialConnectionType dialConnectionType = DlgDialConnectionType.None;

        BrowserStartCodes retVal = BrowserStartCodes.unkwnownResult;

        ObmeRia.MView.VMDConnection selectedVMDConnection = null;

        DialConnection dialConnection = new DialConnection();

        // The before-dial callback runs before any check or dialog, even when no dial follows.
        // BrowserStarterWithDialing uses it to queue the browser start for when the connection
        // comes online.
        onBeforeDial();

        dialConnectionType = dialConnection.Check4Dial(_lorravexAppModelMain,
                                                       out selectedVMDConnection);

        if (dialConnectionType != DlgDialConnectionType.None)
        {
            // einen Verbindungsdialog mit der bestgeeigneststen Kombination öffnen:
            DlgDialConnectionResult dialResult = DlgDialConnection.Show(parentWindow,
                                                                        dialConnectionType,
                                                                        out selectedVMDConnection);

            if (dialResult == DlgDialConnectionResult.Dial && selectedVMDConnection != null)
            {
                // Dialvorgang jetzt durchführen:
                retVal = dialConnection.StartDial(_lorravexAppModelMain, selectedVMDConnection)
                                            ? BrowserStartCodes.success : BrowserStartCodes.errorDialPrecondition;


            }
            else if (dialResult == DlgDialConnectionResult.Cancel)
            {
                retVal = BrowserStartCodes.errorNoInetConnect;
            }
            else
            {
                Fendavel.MSystemHlp.OutputHelper.AssertAndWriteLine("Im ug unbehandelter case-Wert im Dialvorgang: {0}", dialResult);
                retVal = BrowserStartCodes.unkwnownResult; // nicht behandelbarer Fall --> Fehler entsprechend behandeln!                    
            }

        } // if (dialConnectionType != DlgDialConnectionType.None
          // --> wir benutzen den direkten Pfad auch wenn es vielleicht mehrere V-Connections gibt, wir können uns dann 
          // zwar nicht zwischen den konfigurierten Entries entscheiden, aber der W'ard ist bei suppressImplicitDialogues
          // true auf jeden Fall sinnvoll.  
        else if (selectedVMDConnection != null)
        {
            retVal = dialConnection.StartDial(_lorravexAppModelMain, selectedVMDConnection)
                                 ? BrowserStartCodes.success : BrowserStartCodes.errorDialPrecondition;
        }
        else if (suppressImplicitDialogues)
        {
            retVal = BrowserStartCodes.cancelImplRasCreate;
        }

        return retVal;
        } // tryDialing( ... )




#endregion




        /// <summary>
        /// Called through the dispatcher as the progress dialog's cancel check. It sets
        /// _inetNowAvailable to true whenever IsINetAvailable() returns any value, including false,
        /// so the flag means "a result exists" rather than "online".
        /// </summary>
        private static bool isInetAvailAction()
        {
            // is USR-Helper operational?
            _inetNowAvailable =  _lorravexAppModelMain.IsINetAvailable().HasValue ? true // force other thread to loop
                                                                    : false;  // not but USR-Helper operative

            return _inetNowAvailable;

        } // isInetAvailAction()


        /// <summary>
        /// Calls exactly one of onSuccess, onDialing or onError before each return, except that
        /// cancelImplRasCreate from tryDialing and unkwnownResult both go through onError.
        /// </summary>
        public static BrowserStartCodes DoSomethingAfterDialing(
                                        DoDialing.DoOnInetAvail onSuccess,
                                        DoDialing.DoOnIsDialing onDialing,
                                        DoDialing.DoOnInetNotAvail onError,
                                        DoDialing.DoBeforeDial onBeforeDial,
                                        Window parentWindow,
                                        bool suppressImplicitWizards)
        {
            // check necessity for further actions:
            bool? isInetAvail = null;
            isInetAvail = _lorravexAppModelMain.IsINetAvailable();

            // Both an unknown result (null) and false lead to the wait-and-dial path.
            if ((isInetAvail == null) || (isInetAvail == false))
            {
                // fork here, we have to wait for ...
                // in the first try trigger immediatelly, then each second:
                Dispatcher disp = Dispatcher.CurrentDispatcher;


                DlgTProgressImpl.delCancelWaitProgressDlg cancelDelegate
                     = delegate ()
                     {
                         // The cancel check runs on the thread that owns disp, captured before the
                         // wait starts. Invoke blocks until isInetAvailAction has run there and
                         // casts its boolean result back.
                         return (bool)disp.Invoke(DispatcherPriority.Normal, new DlgTProgressImpl.delCancelWaitProgressDlg(isInetAvailAction));
                     };

               // PCAnalyse returns false only when the progress dialog ran and reported success.
               // That is the only path where _inetNowAvailable is tested before falling through; a
               // true result skips straight to the re-check below.
               if (PCAnalyse(parentWindow, cancelDelegate) == false)
                { // we know there is some result from .IsINetAvailable, we maybe already waited there; if not
                 // we can wait here now:
                    if( _inetNowAvailable == false)
                    {
                        // after wait some seconds we got an error

                        onError();
                        return BrowserStartCodes.errorNoInetConnect;
                    }

                } // if( PCAnalyse() == false)

                // now we should have a result, otherwise error is passed:
                if (_inetNowAvailable) // if an action of vmbase.DoPcAnalyse was successfull, then we can be sure
                { // there is another call of lorravex.IsUSRANetAvailable() ; ; we must be sure that we have
                  // a "true" result 

                    isInetAvail = _lorravexAppModelMain.IsINetAvailable();

                    if (isInetAvail == true)
                    {
                        onSuccess();
                        // The flag is static and shared by all calls, so it is cleared here to
                        // keep a later call from seeing a stale result. On the other return paths
                        // it keeps its value.
                        _inetNowAvailable = false; // reset cause2see above
                        return BrowserStartCodes.success;
                    } // if (_lorravexAppModelMain.IsUSRANetAvailable() == true)


                } // if (_inetNowAvailable)



                // if no TR64-Router is existent we may want dial, otherwise assume we have inet, perhaps.
                if (ActiveTR64RouterFound() == false)
                {
                        BrowserStartCodes retVal = tryDialing(suppressImplicitWizards, onBeforeDial, parentWindow);



                        // A successful dial start does not yet mean the internet is up. If the
                        // re-check is not explicitly true, the result is reported as dialing in
                        // progress.
                        if (retVal == BrowserStartCodes.success)
                        {
                             isInetAvail = _lorravexAppModelMain.IsINetAvailable();

                            if( isInetAvail.HasValue && isInetAvail.Value)
                            {

                                Debugout("TR64: GetUSRANetAvail() ergab true! Von Router bekommen oder keiner da!");

                                isInetAvail = true;
                                
                                onSuccess();
                                return BrowserStartCodes.success;
                            }
                            else
                            {
                                isInetAvail = false;
                             
                                onDialing();
                                return BrowserStartCodes.isDialingStarted;
                            }
                           

                        }
                        else
                        {
                            Debugout("TR64: tryDialing() ergab keine Starterlaubnis!");
                            onError();
                            // The tryDialing code is passed through unchanged, after onError, so
                            // the caller can tell a cancelled wizard from a failed dial
                            // precondition.
                            return retVal;
                        }

                } // if (ActiveTR64RouterFound() == false)
                else if (suppressImplicitWizards)
                { // no inet, but want further interaction, router steering is disabled:
                    onError();
                    return BrowserStartCodes.cancelImplRasCreate;
                } // else if (suppressImplicitWizards)


                isInetAvail = _lorravexAppModelMain.IsINetAvailable();
                if (isInetAvail.HasValue && (true == isInetAvail.Value))
                {
                    onSuccess();
                    return BrowserStartCodes.success;
                } // if (_lorravexAppModelMain.IsUSRANetAvailable().HasValue && (true == _lorravexAppModelMain.IsUSRANetAvailable().Value))

                onError();
                return BrowserStartCodes.unkwnownResult;
               


            } //  if( isInetAvail.HasValue == false || isInetAvail.Value == false )
            else
            {
                // Already online, so the success callback runs immediately.
                onSuccess();
                return BrowserStartCodes.success;
            }

        } // DoSomethingAfterDialing





        private static bool PCAnalyse(Window parentWindow, DlgTProgressImpl.delCancelWaitProgressDlg cancelDelegate)
        {
            bool retVal = false;

            // Twenty seconds is the default wait. CalcReqScanUpTimeWaitSecs may replace it, but
            // only when it returns a value.
            int secs = 20;

            ObmeRia.Model.ITAHMAppModelMain lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;

            if (lorravexAppModelMain != null)
            {
                MCommon.MInfraISClientInfoMain mInfraISClientInfo = lorravexAppModelMain.GetMInfraISClientInfoMain();
                if (mInfraISClientInfo != null)
                {
                    int? secsVal = mInfraISClientInfo.CalcReqScanUpTimeWaitSecs(secs);
                    if (secsVal.HasValue)
                        secs = secsVal.Value;
                }
            }

            bool succeeded = false;
            // Waits of 2 seconds or less are not shown at all, and the call then counts as not
            // succeeded.
            if (secs > 2)
            {
                succeeded = new DlgTProgressImpl().WaitShowProgressDlg(parentWindow, secs, R.B(137417)
                                                                 /* WAIT_CONN_SCAN_RES */,
                                                                 cancelDelegate);
            }
            
            // The result is inverted. It is true when the dialog was not shown (secs of 2 or less)
            // or did not succeed, and false only after a successful wait. For example, secs = 2
            // skips the dialog and returns true.
            if (!succeeded)
                retVal = true;

            return retVal;
        } // DoPCAnalyse




        /// <summary>
        /// Compiled in only while DEBUG_OUT is defined, which this file does at its top. Otherwise
        /// calls to it are removed together with their argument evaluation.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        static void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine(R.B(137478) + str);
        }

        
    } // class VMLBrowserStartHelper
} // namespace
