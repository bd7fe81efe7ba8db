/*
 * Serializes dial actions (WLAN, hotspot, hidden hotspot, newly created profile, disconnect,
 * delete) through one shared in-progress flag. The connection work goes to a VMLConnectionHelper
 * that is created once and reused, and outcomes go back through success and error callbacks from
 * the caller. Most connect methods follow one path: dial through the helper, return false on a
 * null result, decode the result, then call the success or the error handler. The class also shows
 * modal progress dialogs. Their background worker runs a caller action and then waits on an
 * AutoResetEvent; one variant waits, with a timeout, for a state change that reports internet.
 */
using System;
using System.Linq;
using Fendavel.MSystemHlp;
using ObmeRia.Model;
using ObmeRia.MView;

using System.IO;     // Using Path


using System.Windows;                            // using Styles
using System.Reflection;                         // using us the autom. Naming of an Assembly.

using System.Diagnostics;                        // using the debugger
using System.ComponentModel;                     // we need it for the event argument


using System.Xml;                                // need it for reading XML-Texts from an ressource

using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.View.Helper;
using MCommon.Helper;
using MCommon.Dialer;
using System.Windows.Controls;
using System.Threading;

using ObmeRia.View;
using ObmeRia.MView.DatabindingHelper;

using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;



using System.Net.NetworkInformation;

using DlgMisc;

using System.Windows.Threading;


namespace BELVOLIA.Shared.MView
{
    class OM2bDial
    {
        /// <summary>
        /// Singleton reference, created by the first GetInstace call and returned by every later
        /// one.
        /// </summary>
        private static OM2bDial Instance = null;
        private ObmeRia.Model.ITAHMAppModelMain _lorravexAppModelMain;

        private OM2bDial()
        {
            // Taken from the running WPF Application with 'as', so it is null when the application
            // does not implement ITAHMAppModelMain. ConnectWlan uses it to request a WLAN refresh.
            _lorravexAppModelMain = Application.Current as ObmeRia.Model.ITAHMAppModelMain;
                 
           
        }

        private VMLConnectionHelper _connhlp = null;
        /// <summary>
        /// True while an action runs through ProcessDialerActionIfAllowed. It is volatile, so reads
        /// on other threads see the latest write.
        /// </summary>
        private volatile bool _connectOrDisconnectInProgress = false;
        /// <summary>
        /// Holds only the most recent handler built by Wait4INetSignal; HookInetEvents and
        /// UnHookInetEvents add it to or remove it from MainStateChanged.
        /// </summary>
        EventHandler<VMDMainStateEventArgs> _onOnline = null;

        /// <summary>
        /// The helper is created on first access and then shared by all dial methods.
        /// </summary>
        private VMLConnectionHelper ConnHlp
        {
            get
            {
                if (_connhlp == null)
                {
                    _connhlp = new VMLConnectionHelper();
                }
                return _connhlp;
            }
        }
      
        public static OM2bDial GetInstace()
        {
            if (Instance == null)
                Instance = new OM2bDial();
            return Instance;
        }


        public bool CanDial(VMDConnection selectedConnEntry)
        {
            return ConnHlp.CanDial(selectedConnEntry);
        }



        /// <summary>
        /// Runs act only when no other dial action is in progress; otherwise it returns false
        /// without running it. The flag is cleared in finally, so an exception from act still
        /// releases it. Example: ConnectWlan called while Disconnect is still running returns
        /// false, and none of its callbacks fire.
        /// </summary>
        bool ProcessDialerActionIfAllowed(Func<bool> act)
        {
            if (this._connectOrDisconnectInProgress)
            {
                return false;
            }
            try
            {
                this._connectOrDisconnectInProgress = true;
                return act(); // einfach helper
            }
            finally
            {
                this._connectOrDisconnectInProgress = false;
            }
        }


        /// <summary>
        /// Same as the overload below, with an empty password.
        /// </summary>
        public bool ConnectWlan(VMDConnection conn, Action<DialResult> handleDialSuccess, Action<DialResult> handleDialError, Action<NewErrorDescription> handleProfileError)
        {
            return ConnectWlan(conn, string.Empty, handleDialSuccess, handleDialError, handleProfileError);
        }

        /// <summary>
        /// Returns false only when another action blocks it or the helper returns null. A profile
        /// error or a dial error still returns true, after the matching handler has been called.
        /// </summary>
        public bool ConnectWlan(VMDConnection conn, string Password, Action<DialResult> handleDialSuccess, Action<DialResult> handleDialError, Action<NewErrorDescription> handleProfileError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                DialResult result;
                // With an existing profile, it dials directly. Otherwise it first creates a
                // profile from the SSID, password, encryption and device GUID, then dials with
                // that profile.
                if (conn.WLanProfileExists)
                {
                    result = ConnHlp.Connect_ExUI(conn);
                }
                else
                {
                    // Starting value only; CreateWlanProfile overwrites it through its out
                    // parameter.
                    NewErrorDescription error = VMLOM2Helper.WLANProfileManualDialogueNotifications.NoError;
                    if (VMLOM2Helper.CreateWlanProfile(
                                                   conn.WLANSSID,
                                                   Password,
                                                   conn.Encrypt,
                                                   conn.WlanDevGuid.Value,
                                                   !conn.IsHotSpot,
                                                   conn.SsidUnknown,
                                                   false,
                                                   true,
                                                   out error,
                                                   conn.WLANSSID,
                                                   true,
                                                   string.Empty))
                    {
                        result = ConnHlp.Connect_DialWLan_ExUI(conn.WLANSSID, conn.WLANSSID, conn.WlanDevGuid.Value,
                            true, conn.DeviceID, conn.Encrypt, conn.SsidUnknown, conn.Type, conn.DeviceName, false, false);
                    }
                    else
                    {
                        handleProfileError(error);
                        // A failed profile creation is reported only through handleProfileError;
                        // nothing is dialed and the method still returns true.
                        return true;
                    }
                }

                if (result == null)
                    return false;

                if (ConnHlp.Decode_ExUI_DialResult(conn, result, false))
                {
                    handleDialSuccess(result);
                }
                else
                {
                    // If the dial fails on a profile created just above, that profile is removed
                    // and a WLAN refresh is requested for this device and SSID, so the failed
                    // attempt leaves no profile behind.
                    if (!conn.WLanProfileExists)
                    {
                        bool deleted = VMLOM2Helper.DeleteWlanProfile(conn.WlanDevGuid.Value, conn.WLANSSID);
                        _lorravexAppModelMain.MisMain(mm => mm.ForceWLanRefreshCommand(conn.DeviceID, conn.WLANSSID));
                    }
                    handleDialError(result);
                }
                return true;
            });
        }

       
       

        /// <summary>
        /// Default overload: both the after-dial action and the GUI are allowed.
        /// </summary>
        public bool ConnectHotSpotAsWLAN(VMDConnection conn,
                                         Action<DialResult> HandleDialSuccess,
                                         Action<DialResult> HandleDialError)
        {
            return ConnectHotSpotAsWLAN(conn,
                                        true,
                                        true,
                                        HandleDialSuccess, HandleDialError);
        }

        public bool ConnectHotSpotAsWLAN(VMDConnection conn,
                                         bool allowTriggerAfterDialAction,
                                         bool allowGui,
                                         Action<DialResult> HandleDialSuccess,
                                         Action<DialResult> HandleDialError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                // The hotspot is dialed as a WLAN with its SSID and the device GUID. WlanDevGuid
                // must have a value, or .Value throws.
                string FakeSSID = conn.WLANSSID;
                Guid hotspot_DevGuid = conn.WlanDevGuid.Value;

                DialResult CreateWLanProfileSilentlyresult = null;

                // With no profile, one is created silently under a name derived from the SSID. A
                // non-null result from CreateProfileSilently aborts with false, and neither
                // handler is called.
                if (!conn.WLanProfileExists)
                {
                    // Erstellen des Profils.
                    string HotSpotFakeEntryName = VMDConnection.HotSpotFakeEntryName(conn.WLANSSID);     // wir nehmen den Anzeigenamen als KEY
                    CreateWLanProfileSilentlyresult = ConnHlp.CreateProfileSilently( HotSpotFakeEntryName 
                                                                                   , FakeSSID
                                                                                   , hotspot_DevGuid
                                                                                   , conn.Encrypt);

                    if (CreateWLanProfileSilentlyresult != null)
                        return false;

                    // Marks the profile as existing, so the dial below and later calls use it.
                    conn.WLanProfileExists = true;
                }

                var result = ConnHlp.Connect_DialWLan_ExUI(conn.Name, // Hier soll eigentlich der Anzeigename rein.
                                                            FakeSSID,
                                                            hotspot_DevGuid,
                                                            conn.WLanProfileExists,
                                                            conn.DeviceID,
                                                            conn.Encrypt,
                                                            conn.SsidUnknown, conn.Type, conn.DeviceName, allowTriggerAfterDialAction, allowGui);

                if (result == null)
                    return false;

                bool erg = ConnHlp.Decode_ExUI_DialResult( conn, result, false);

                if (erg)
                {
                    HandleDialSuccess(result);
                }
                else
                {
                    HandleDialError(result);
                }
                // Unlike ConnectWlan, this returns the decode outcome, so a failed dial gives
                // false after HandleDialError has run.
                return erg;
            });
        }

        /// <summary>
        /// This public overload turns off both the after-dial action and the GUI, the opposite of
        /// ConnectHotSpot's defaults.
        /// </summary>
        public bool HiddenConnectHotSpot(VMDConnection conn,
                                         Action<DialResult> HandleDialSuccess,
                                         Action<DialResult> HandleDialError)
        {
            return HiddenConnectHotSpot(conn,
                                        false,
                                        false,
                                        HandleDialSuccess, HandleDialError);
        }

        bool HiddenConnectHotSpot(VMDConnection conn, 
                                        bool allowTriggerAfterDialAction, 
                                        bool allowGui,
                                        Action<DialResult> HandleDialSuccess, 
                                        Action<DialResult> HandleDialError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                var result = ConnHlp.Connect_ExUI_hidden(conn, allowTriggerAfterDialAction, allowGui, true);
                if (result == null)
                    return false;

                bool erg = ConnHlp.Decode_ExUI_DialResult(conn, result, false);
                if (erg)
                {
                    HandleDialSuccess(result);
                    
                }
                else
                {
                   HandleDialError(result);
                }
                return erg;
            });
        }
      
       
        /// <summary>
        /// Subscribes the current _onOnline handler; does nothing when no handler has been built
        /// yet.
        /// </summary>
        private void HookInetEvents(IVMLOM2bMainManagement mainManager)
        {
            if (_onOnline != null)
            {
                mainManager.MainStateChanged += _onOnline;
            }
        }

        private void UnHookInetEvents(IVMLOM2bMainManagement mainManager)
        {
            if (_onOnline != null)
            {
                mainManager.MainStateChanged -= _onOnline;
            }
        }

        
        /// <summary>
        /// Passed as the worker argument. act starts the work and returns whether the worker should
        /// wait, finishedEvent is what the worker waits on, and debugOut logs exceptions.
        /// </summary>
        public class ProcessSomeActionsinProgressSettings
        {
            public Func<AutoResetEvent, bool> act { get; set; }
            public AutoResetEvent finishedEvent {get; set;}
            public Action<string, Object> debugOut { get; set; }
        }

        /// <summary>
        /// Worker for Wait4INetSignal. If act returns true, it waits up to 10000 ms for the event.
        /// On timeout it asks the worker to cancel. When signalled it sleeps another 3000 ms, so a
        /// successful wait lasts from 3 to about 13 seconds after act. Exceptions go to debugOut
        /// and are not passed on.
        /// </summary>
        private static void DlgProgress_Wait4INetSignal_WorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = (BackgroundWorker)sender;
            ProcessSomeActionsinProgressSettings args 
                    = (ProcessSomeActionsinProgressSettings)e.Argument;

            try
            {
                // Reset clears any leftover signal, so the wait below only sees a Set from this
                // run.
                bool fine = args.finishedEvent.Reset();
                if (args.act(args.finishedEvent))
                {
                    if (!args.finishedEvent.WaitOne(10000))
                    {
                        OutputHelper.WriteLine(string.Format("DlgProgress_Wait4INetSignal_WorkerThread::DoWork: Abbruch-zur체ck nach 10 Sekunden."));
                        w.CancelAsync();
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(3000);
                        OutputHelper.WriteLine(string.Format("DlgProgress_Wait4INetSignal_WorkerThread::DoWork: Durchwarten hat geklappt."));
                    }
                }
            }
            catch (Exception ex)
            {
                args.debugOut("DlgProgress_Wait4INetSignal_WorkerThread::DoWork: Exception aufgetreten, {0}.", ex.ToString());
            }
            finally
            {
            }
        }


        /// <summary>
        /// Returns true at once when the current main state already reports internet. Otherwise it
        /// shows a cancellable modal progress dialog; the dialog's worker subscribes to
        /// MainStateChanged and waits for a state with INetAvailable true. cancelledAction runs if
        /// the dialog ends up cancelled.
        /// </summary>
        public bool Wait4INetSignal(IVMLOM2bMainManagement mainManager, Window safeOwner, 
            string message, Action cancelledAction, Action<string, Object> debugOut)
        {
            Func<AutoResetEvent, bool> act = (AutoResetEvent finEvent) =>
            {
                // On the first new state that reports INetAvailable true, the handler sets the
                // event and unsubscribes itself; other states are ignored.
                _onOnline = (_, __) => {
                    VMDMain newState = __._newState;
                    if ((newState != null) &&  (newState.INetAvailable == true))
                    {
                        debugOut("DlgProgress_Wait4INetSignal_WorkerThread::DoWork(+): INet wurde detektiert von DlgProgress_Wait4INetSignal_WorkerThread::Wait4INet_OnOnline() mit mainState.INetAvailble = {0}", newState.INetAvailable.ToString());
                        finEvent.Set();
                        this.UnHookInetEvents(mainManager);
                    }
                };
                // The handler is subscribed inside act, so it is attached only after the worker
                // has reset the event.
                this.HookInetEvents(mainManager);

                return true;
            };


            VMDMain mainState = mainManager.CurrentMainState;
            // Early exit: no dialog is shown when the app is already online.
            if (mainState.INetAvailable == true)
            {
                return true;
            }
            AutoResetEvent uiAsyncEvent = new AutoResetEvent(false);

            DlgMisc.DlgTProgress dlgProgress = new DlgMisc.DlgTProgress(safeOwner);      
            dlgProgress.Title = "Verbindung wird hergestellt";
            dlgProgress.CancelAllowed = true;
            bool fOwner = HelperWindow.SetWndOwnerSafe(dlgProgress, safeOwner);
            dlgProgress.DialogText = message;

            ProcessSomeActionsinProgressSettings settings = new ProcessSomeActionsinProgressSettings();
            settings.act = act;
            settings.finishedEvent = uiAsyncEvent;
            settings.debugOut = debugOut;

            // Cancelled and the owner cleanup below are read and run after RunWorkerThread
            // returns.
            bool fine = dlgProgress.RunWorkerThread(settings, DlgProgress_Wait4INetSignal_WorkerThread); 

            if (dlgProgress.Cancelled)
            {
                cancelledAction();
            }

            bool fine2 = HelperWindow.RemoveWndOwnerSafe(dlgProgress);

            if (dlgProgress != null)
            {
                dlgProgress = null;
            }

            // The result is read from the mainState object fetched at the start of this method.
            return (mainState.INetAvailable == true);
        }

        /// <summary>
        /// Default overload: both the after-dial action and the GUI are allowed.
        /// </summary>
        public bool ConnectHotSpot(VMDConnection conn,
                                   Action<DialResult> HandleDialSuccess,
                                   Action<DialResult> HandleDialError)
        {
            return ConnectHotSpot(conn,
                                  true,
                                  true,
                                  HandleDialSuccess, HandleDialError);
        }

        public bool ConnectHotSpot(VMDConnection conn,
                                   bool allowTriggerAfterDialAction,
                                   bool allowGui,
                                   Action<DialResult> HandleDialSuccess,
                                   Action<DialResult> HandleDialError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                var result = ConnHlp.Connect_ExUI(conn, allowTriggerAfterDialAction, allowGui);
                if (result == null)
                    return false;

                bool erg = ConnHlp.Decode_ExUI_DialResult(conn, result, false);
                if (erg)
                {
                    HandleDialSuccess(result);
                }
                else
                {
                    HandleDialError(result);
                }
                return erg;
            });
        }

        /// <summary>
        /// Dials with the profile-exists argument set to true and the SSID as both name and SSID,
        /// with SsidUnknown forced to false. Returns the decode outcome.
        /// </summary>
        public bool ConnectToWlanWithNewlyProfile(VMDConnection vmdConnection,
                                                  Action<DialResult> HandleDialSuccess,
                                                  Action<DialResult> HandleDialError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                var result = ConnHlp.Connect_DialWLan_ExUI(vmdConnection.WLANSSID,
                                                           vmdConnection.WLANSSID,
                                                           vmdConnection.WlanDevGuid.Value,
                                                           true,
                                                           vmdConnection.DeviceID,
                                                           vmdConnection.Encrypt,
                                                           false, vmdConnection.Type, vmdConnection.DeviceName, true, false);
                if (result == null)
                    return false;

                bool erg = ConnHlp.Decode_ExUI_DialResult(vmdConnection, result, false);
                if (erg)
                {
                    HandleDialSuccess(result);
                }
                else
                {
                    HandleDialError(result);
                }
                return erg;
            });
        }

        /// <summary>
        /// Success is judged by HasDialError, not by Decode_ExUI_DialResult. Returns true only when
        /// the disconnect reports no error; an error or a null result gives false.
        /// </summary>
        public bool Disconnect(VMDConnection vmdConnection,
                               Action<DialResult> HandleDisconnectSuccess,
                               Action<DialResult> HandleDisconnectError)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                var result = ConnHlp.Disconnect_ExUI(vmdConnection, false);
                if (result == null)
                    return false;

                if (!result.HasDialError)
                {
                    HandleDisconnectSuccess(result);
                    return true;
                }
                HandleDisconnectError(result);
                return false;
            });
        }

        /// <summary>
        /// Deletion goes through the same in-progress guard; it returns false only when another
        /// action is running.
        /// </summary>
        public bool DeleteConn(VMDConnection conn)
        {
            return ProcessDialerActionIfAllowed(() =>
            {
                ConnHlp.Delete(conn);
                return true;
            });
        }

        /// <summary>
        /// General form of Wait4INetSignal's dialog: the caller supplies act, the title and the
        /// text. Nothing is returned, so the caller learns of a cancellation only through
        /// cancelledAction.
        /// </summary>
        public void ProcessSomeActionsinProgressFrame(Func<AutoResetEvent, bool> act, string StartText, Window safeOwner,
            Action cancelledAction, Action<string, Object> debugOut, string title)
        {
            AutoResetEvent uiAsyncEvent = new AutoResetEvent(false);

            DlgMisc.DlgTProgress dlgProgress = new DlgMisc.DlgTProgress(safeOwner);
            dlgProgress.Title = title;
            dlgProgress.CancelAllowed = true;
            bool fOwner = HelperWindow.SetWndOwnerSafe(dlgProgress, safeOwner);
            dlgProgress.DialogText = StartText;

            ProcessSomeActionsinProgressSettings settings = new ProcessSomeActionsinProgressSettings();
            settings.act = act;
            settings.finishedEvent = uiAsyncEvent;
            settings.debugOut = debugOut;

            bool fine = dlgProgress.RunWorkerThread(settings, DlgProgress_DialProcessing_WorkerThread);

            if (dlgProgress.Cancelled)
            {
                cancelledAction();
            }

            bool fine2 = HelperWindow.RemoveWndOwnerSafe(dlgProgress);

            if (dlgProgress != null)
            {
                dlgProgress = null;
            }
        }

        /// <summary>
        /// Built like the Wait4INetSignal worker, but WaitOne has no timeout and there is no extra
        /// sleep. If act returns true, the worker blocks until something sets the event it was
        /// given; if act returns false, the worker finishes at once.
        /// </summary>
        private void DlgProgress_DialProcessing_WorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = (BackgroundWorker)sender;
            ProcessSomeActionsinProgressSettings args
                    = (ProcessSomeActionsinProgressSettings)e.Argument;

            try
            {
                args.finishedEvent.Reset();
                if (args.act(args.finishedEvent))
                {
                    if (!args.finishedEvent.WaitOne())
                    {
                        OutputHelper.WriteLine(string.Format("DlgProgress_DialProcessing_WorkerThread::DoWork: waiting was not signalled."));
                    }
                    else
                    {
                        OutputHelper.WriteLine(string.Format("DlgProgress_DialProcessing_WorkerThread::DoWork: waiting was signalled."));
                    }
                }
            }
            catch (Exception ex)
            {
                args.debugOut("DlgProgress_DialProcessing_WorkerThread::DoWork: exception, {0}.", ex.ToString());
            }
            finally
            {
            }
        }
    

       
    }
}
