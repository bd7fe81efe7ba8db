/*
 * Shows a cancellable progress dialog while a background search looks for a folder path, then
 * opens that folder in Explorer or shows why it could not. ExploreFolder fills a settings object
 * and runs DlgProgressWorkerThread on the dialog's worker. That worker starts its own search
 * thread and polls an event the thread sets, bounded by FindTimoutSec and by the dialog's cancel
 * button. The search thread and the worker share the error code and the event through the settings
 * object, guarded by its lock, and ExploreFolder returns the code left there once the dialog ends.
 */
#define DEBUGOUT

namespace BELVOLIA.Shared
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Windows;
    using System.Threading;
    using Fendavel.MSystemHlp.OS;

    using Fendavel.MSystemHlp;
    using ObmeRia.MView.Helper;
    using DlgMisc;

    /// <summary>
    /// a progress dialog for exploring folders (e.g. in network) trying to find the folder and if found
    /// opens an windows-folder-explore window showing the explored content.
    /// Use this Dlg if you need to give feedback until results are ready
    /// Otherwise use ExplorerHelper.ExploreOpenFolder(string path) directly 
    /// </summary>
    static class ExploreFolderDlg
        {
        

        ///////////////////////////////////////////////////
        // intern classes
        ///////////////////////////////////////////////////

        private class ExploreFolderDlgSettings
            :   DlgProgressSettings
            {
            /// <summary>
            /// Lock shared by the search thread and the worker; it guards _EC and the setting of
            /// _EvtFound.
            /// </summary>
            public Object thLock;
            /// <summary>
            /// Starts as ERROR_SUCCESS, is written by the search thread, then overwritten by the
            /// worker with the final outcome that ExploreFolder returns.
            /// </summary>
            public SystemErrorCodes _EC;
            public ExploreFolderDlgParams _Params;
            /// <summary>
            /// Created fresh in each worker run and set once by the search thread when
            /// ExploreFindFolder returns, whatever its result.
            /// </summary>
            public ManualResetEvent _EvtFound;

            }

        ///////////////////////////////////////////////////
        // public methods
        ///////////////////////////////////////////////////

        static public SystemErrorCodes ExploreFolder(Window Owner, ExploreFolderDlgParams param)
            {
            DlgTProgress tprogress = new DlgTProgress();
            HelperWindow.SetWndOwnerSafe(tprogress, Owner);
            // The owner is set before validation, so this early exit must remove it again; a null
            // param or an empty Path yields ERROR_INVALID_PARAMETER without running the dialog.
            if (param == null || string.IsNullOrEmpty(param.Path))
                {
                bool bclean_up1 = HelperWindow.RemoveWndOwnerSafe(tprogress);
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
                }
            Debugout("Starting ExploreFolderDlg\"" + param.Path + "\" finding Timeout with " + param.FindTimoutSec + " seconds");
            tprogress.Title = param.DlgTitle;
            tprogress.DialogText = param.DlgText;
            tprogress.CancelAllowed = true;
            ExploreFolderDlgSettings ssTProgress = new ExploreFolderDlgSettings();
            ssTProgress._EC = SystemErrorCodes.ERROR_SUCCESS;
            ssTProgress._Params = param;
            // _Params refers to this same object, so the worker sees the 5-second default; note
            // that this changes the caller's param.
            if (param.FindTimoutSec == 0)
                param.FindTimoutSec = 5;

            // Blocks until the worker returns, by which time the worker has written the final code
            // into ssTProgress._EC.
            bool success = tprogress.RunWorkerThread(ssTProgress, DlgProgressWorkerThread);
            bool bclean_up = HelperWindow.RemoveWndOwnerSafe(tprogress);

            if (tprogress != null)
                tprogress = null;


            Debugout("ExploreFolderDlg Path: \"" + param.Path + "\" finished with " + ssTProgress._EC);

            return ssTProgress._EC;
            }


        static void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
            {
            Debugout("\"Entry DlgProgressWorkerThread (" + sender.ToString() + e.ToString() + " )");
            try 
                {
                BackgroundWorker backgroundWorker = sender as BackgroundWorker;
                ExploreFolderDlgSettings bgwp = e.Argument as ExploreFolderDlgSettings;

                Debugout("DlgProgressWorkerThread(" + bgwp._Params.Path + ")");

                // The first entry of DlgProgressTexts, if present and non-empty, replaces this
                // default text.
                string sfinding = "Finding \"" + bgwp._Params.Path + "\" ...";
                if (  bgwp._Params.DlgProgressTexts != null && 
                    ( bgwp._Params.DlgProgressTexts.Length > 0 ) &&
                    !string.IsNullOrEmpty(bgwp._Params.DlgProgressTexts[0]) )
                        sfinding = bgwp._Params.DlgProgressTexts[0];

                backgroundWorker.ReportProgress(int.MinValue, sfinding);

                bgwp._EvtFound = new ManualResetEvent(false);
                bgwp.thLock = new object();

                // The search runs on its own thread so the worker can keep polling for cancel and
                // timeout while ExploreFindFolder blocks, for example on a slow network path.
                Thread th = new Thread(
                    delegate(object o) 
                         {
                         Debugout("\"Begin of ExploreFindFolder(" + bgwp._Params.Path + ")");
                         SystemErrorCodes EC = ExplorerHelper.ExploreFindFolder(bgwp._Params.Path);
                         lock (bgwp.thLock)
                            {
                            bgwp._EC = EC;
                            bgwp._EvtFound.Set();
                            }
                        Debugout("\"End of ExploreFindFolder(" + bgwp._Params.Path + ")");
                        } // delegate(object o) 
                    );
                th.IsBackground = true; // allow a clean process termination 
                th.Name = "MLAN_ExpFolderDlg_SearchWorker";
                th.Start();

                // Two 500 ms waits per second: FindTimoutSec 5 gives 10 waits, about 5 seconds; a
                // negative value gives no waits, leaving only the short check below.
                int loopCnt = bgwp._Params.FindTimoutSec * 2;
                while (loopCnt-- > 0)
                    {
                    lock (bgwp.thLock)
                        {
                        bool isEvtFound = bgwp._EvtFound.WaitOne(500, false);
                        if (isEvtFound)
                            break;
                        }
                    if (backgroundWorker.CancellationPending)
                        break;
                    } // while (loopCnt > 0)

                // On cancel everything below is skipped, and _EC keeps whatever the search thread
                // stored, if it stored anything.
                if (!backgroundWorker.CancellationPending) // allow an abortable process termination 
                    {
                    SystemErrorCodes ec;

                    lock (bgwp.thLock)
                        {
                        ec  = bgwp._EC;
                        }
                    
                    // A last 5 ms check catches a search that finished just after the loop; the
                    // folder is opened only if the search finished and reported ERROR_SUCCESS.
                    if ( bgwp._EvtFound.WaitOne(5, false) && ec == SystemErrorCodes.ERROR_SUCCESS )
                        {
                        // the SearchWorker has finished successfully. 
                        // Now start ExploreOpenFolder
                        backgroundWorker.ReportProgress(int.MinValue, "Exploring folder ...");
                        ec = ExplorerHelper.ExploreOpenFolder(bgwp._Params.Path);

                        // allow to bop...
                        bool bReset = bgwp._EvtFound.Reset();

                        // lets user recognize the exploration result
                        loopCnt = 4;
                        // The event was reset after the search thread's only Set, so this loop
                        // normally runs all four 500 ms waits, about 2 seconds, ending early only
                        // on cancel.
                        while (loopCnt-- > 0)
                            {
                            if ( bgwp._EvtFound.WaitOne(500, false))
                                break;
                            if (backgroundWorker.CancellationPending)
                                break;
                            } // while (loopCnt > 0)
                        } // if (IA == wrapped.WaitOne(500) )
                    else
                        {
                        // The search did not finish in time, so a code still at ERROR_SUCCESS
                        // becomes ERROR_TIMEOUT; an error code the search already stored is kept.
                        if (ec == SystemErrorCodes.ERROR_SUCCESS)
                            {
                            ec = SystemErrorCodes.ERROR_TIMEOUT;
                            }
                        // terminate SearchWorker (will indirect terminate pending net activities)
                        Debugout("Abort exploring \"" + bgwp._Params.Path + "\"");
                        // Reached both on timeout and when the search finished with an error.
                        th.Abort();
                        };

                    lock (bgwp.thLock)
                        {
                        // Stored under the lock so that ExploreFolder returns the final code,
                        // including a failure from ExploreOpenFolder.
                        bgwp._EC = ec;
                        }

                    if (ec != SystemErrorCodes.ERROR_SUCCESS) // return with only putting actual error to log 
                        {
                        Debugout("ExploreOpenFolder succeeded with result: " + ec.ToString());
                        string message;
                        // ERROR_FILE_NOT_FOUND and ERROR_TIMEOUT get their own text, and any other
                        // code gets a generic message.
                        switch (ec)
                            {
                            case SystemErrorCodes.ERROR_FILE_NOT_FOUND:
                                message = "Folder not found or unreachable";
                                break;
                            case SystemErrorCodes.ERROR_TIMEOUT:
                                message = "Folder search aborted by timeout";
                                break;
                            default:
                                message = "Exploring Folder failed";
                                break;
                            }
                        backgroundWorker.ReportProgress(int.MinValue, message);
                        // Keeps the message visible for six 500 ms sleeps, about 3 seconds, unless
                        // the user cancels.
                        for (int iSec = 6; iSec > 0; --iSec)
                            {
                            Thread.Sleep(500);
                            if (backgroundWorker.CancellationPending)
                                break;
                            }
                        }// if (ec == SystemErrorCodes.ERROR_TIMEOUT)
                    }

                bool cancelledByCaller = backgroundWorker.CancellationPending;
                }
            catch (Exception ex)
                {
                // Exceptions are only logged; _EC then holds whatever was stored last.
                Debugout("at DlgProgressWorkerThread exception:\n" + ex.ToString());
                }

            }  // void DIalWorkerThread(sender, e)


        ///////////////////////////////////////////////////
        // private static methods
        ///////////////////////////////////////////////////

        /// <summary>
        /// debug output
        /// </summary>
        /// <param name="str"></param>
        [Conditional("DEBUGOUT")]
        private static void Debugout(string str)
            {
            OutputHelper.WriteLine("ExploreFolderDlg: " + str);
            }

        }



    // a reusable class for passing a foldername to ExploreFolderDlg
    public class ExploreFolderDlgParams
    {
        public string Path;
        /// <summary>
        /// Seconds to wait for the search; 0 is replaced by 5 in ExploreFolder.
        /// </summary>
        public int FindTimoutSec;
        public string DlgTitle;
        public string DlgText;
        /// <summary>
        /// Only the first entry is used, as the progress text while searching.
        /// </summary>
        public string[] DlgProgressTexts;

        public static ExploreFolderDlgParams Params(string Path)
            {
            // Defaults are a 5-second timeout, an empty title and fixed dialog and progress texts.
            ExploreFolderDlgParams efdlgp = new
                    ExploreFolderDlgParams
                    {
                    Path = Path,
                    FindTimoutSec = 5,
                    DlgTitle = string.Empty,
                    DlgText = "Trying to find the folder",
                    DlgProgressTexts = new string[1]
                    };

            efdlgp.DlgProgressTexts[0] = "Trying to find the folder there";

            return efdlgp;
            }

        public static ExploreFolderDlgParams Params(string Path, int findTimoutSec)
            {
            ExploreFolderDlgParams efdlgp = Params(Path);
            // Zero keeps the 5-second default; any other value, negative included, replaces it.
            if (findTimoutSec != 0)
                efdlgp.FindTimoutSec = findTimoutSec;
            return efdlgp;
            }
    }
    } // namespace
