/*
 * Static helpers that run WLAN and hotspot connect, disconnect and browser-launch flows for a view
 * model. The connect, disconnect and browser steps each run inside a progress frame from the
 * OM2bDial singleton. The public entry points choose a path from the main state's preferred
 * connection and its flags, and dial through OM2bDial or the connection wizard. They then start
 * the default browser and report through success and error callbacks that the caller supplies.
 * WizzardDialWorker waits on an AutoResetEvent so that a failed dial can reopen the wizard, until
 * a dial succeeds, fails for good, or the wizard closes without dialing. The profile helpers share
 * a static _vmlWlanHelper field, open the WLAN API when it is closed, and close it again before
 * they return.
 */
using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.OS;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Threading;

using ObmeRia.MView;

using MCommon;
using MCommon.Dialer;
using MCommon.Helper;
using Fendavel.MSystemHlp;
using WizOM2b_ConnectionNS.Shared.MView;
using DlgManagerNS;
using ObmeRia.View.Helper;

namespace BELVOLIA.Shared.MView
{
    public static class VMLOM2Helper
    {
        #region WLAN ProfilNotifications

        /// <summary>
        /// Holds ready-made error descriptions for the manual WLAN profile dialog. Every entry
        /// except NoError passes NoError as its first argument and lists only the settings it
        /// changes. Those settings are the key-empty message text, the image element, the waiting
        /// cursor, the error marks and the SSID field mark.
        /// </summary>
        public class WLANProfileManualDialogueNotifications
        {
            /// <summary>
            /// Static initializers run in textual order, so _pageID must stay above the
            /// descriptions that call GetRDEntry. If it were placed below them, it would still be
            /// null when those resource lookups run. The value 51 matches the page ID that
            /// CreateWlanProfile passes to key validation.
            /// </summary>
            static Nullable<int> _pageID = 51;

            /// <summary>
            /// Base state: no key-empty message, no image, waiting cursor off, no error marks and
            /// the SSID field unmarked. It must stay declared before the other entries, because
            /// they read it during their own initialization and would otherwise receive null.
            /// </summary>
            public static NewErrorDescription NoError = new NewErrorDescription
                                        (null, "", new ErrorSetting[] 
                                    {
                                        new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty, null),
                                        new ErrorSetting(NewErrorDescription.CReserveImageElementName, null), 
                                        new ErrorSetting
                                              (NewErrorDescription.CEnableWaitingCursor, false),
                                        new ErrorSetting
                                              (NewErrorDescription.CSetErrorMarks, false),
                                        new ErrorSetting(NewErrorDescription.CMarkFieldSSID, false),
                                    }
                        );

            /// <summary>
            /// Missing key: shows the NeedKey resource text, turns on the error marks and uses the
            /// ok image. Every other setting comes from NoError.
            /// </summary>
            public static NewErrorDescription NoKey = new NewErrorDescription
                                        (NoError,
                                         "noKey",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                            GetRDEntry("Error.NeedKey")),
                                             new ErrorSetting
                                                (NewErrorDescription.CSetErrorMarks, true),
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.ok),
                                        }
                        );

            /// <summary>
            /// CreateWlanProfile returns this entry when the SSID is null or empty. It shows the
            /// NeedSSID text, marks the SSID field and uses the ok image.
            /// </summary>
            public static NewErrorDescription NoSSID = new NewErrorDescription
                                        (NoError,
                                         "noSSID",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                             GetRDEntry("Error.NeedSSID")),
                                             new ErrorSetting
                                                (NewErrorDescription.CMarkFieldSSID, true),
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.ok),
                                        }
                        );

            /// <summary>
            /// Carries the same settings and the same "noSSID" name as NoSSID, but shows the
            /// SSIDNotFound text instead.
            /// </summary>
            public static NewErrorDescription SSIDNotFound = new NewErrorDescription
                                        (NoError,
                                         "noSSID",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                             GetRDEntry("Error.SSIDNotFound")),
                                             new ErrorSetting
                                                (NewErrorDescription.CMarkFieldSSID, true),
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.ok),
                                        }
                        );

            /// <summary>
            /// Shows the error-X image with the WrongSSIDInput text. Unlike NoSSID, it leaves the
            /// SSID field mark at NoError's false.
            /// </summary>
            public static NewErrorDescription WrongSSIDInput = new NewErrorDescription
                                        (NoError,
                                         "noSSID",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                             GetRDEntry("Error.WrongSSIDInput")),
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.errorX),
                                        }
                        );

            /// <summary>
            /// The only entry that switches the waiting cursor on. It shows its text together with
            /// the ok image.
            /// </summary>
            public static NewErrorDescription RouterWrongEncryption = new NewErrorDescription
                                        (NoError,
                                         "RouterWrongEncryption",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                             GetRDEntry("Error.RouterWrongEncryption")),
                                             new ErrorSetting
                                                (NewErrorDescription.CEnableWaitingCursor, true),
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.ok),
                                        }
                        );

            /// <summary>
            /// Sets the same two keys as WrongSSIDInput, the error-X image and a key-empty text,
            /// but with the SSIDMaxChars text.
            /// </summary>
            public static NewErrorDescription SSIDMaxChars = new NewErrorDescription
                                        (NoError, "noSSID",
                                         new ErrorSetting[] 
                                        {
                                             new ErrorSetting(NewErrorDescription.CReserveImageElementName,
                                                            ImagesEnum.errorX),
                                             new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty,
                                                            GetRDEntry("Error.SSIDMaxChars")),
                                        }
                        );

            /// <summary>
            /// Resets only the key-empty message back to null and takes every other setting from
            /// NoError.
            /// </summary>
            public static NewErrorDescription CleanupNotification = new NewErrorDescription
                                        (NoError, "",
                                         new ErrorSetting[] 
                                        {
                                            new ErrorSetting(NewErrorDescription.CReserveWLANProfileKeyEmpty, null),
                                        }
                        );

            /// <summary>
            /// Looks up a localized text for page _pageID through the view-model factory's language
            /// resource manager. It runs during static initialization of this class, so that
            /// factory and manager must be reachable when any entry is first touched.
            /// </summary>
            private static object GetRDEntry(String key)
            {
                return TAHMVMStatic.ViewModelFactory.LanguageResourceManager
                                       .GetRDEntry(_pageID,key);
            }
        }

        #endregion

        #region Browser
        /// <summary>
        /// Starts the default browser on strURI inside an OM2bDial progress frame. The returned
        /// flag is written by the frame's delegate. It reads true only if the browser started and
        /// that delegate ran before ProcessSomeActionsinProgressFrame returned; in every other case
        /// the call returns false. Cancelling the frame runs the empty cancelledHandler.
        /// </summary>
        public static bool Browser_StartDefaultBrowser(string strURI, bool bUseNewInstance,
                                                       System.Windows.Window safeOwner,
                                                       Action<string, object> debugOut, string title)
        {
            bool ret = false;
            OM2bDial.GetInstace().ProcessSomeActionsinProgressFrame
                    (finishEvent =>
                    {
                        try
                        {
                            Process starter = null;
                            // The call fills starter when it has a process object; the waits below
                            // run only after a successful start.
                            if (Fendavel.MSystemHlp.OS.Browser.StartDefaultBrowser(strURI, bUseNewInstance, ref starter))
                            {
                                ret = true;
                                // Waits up to 6000 ms for the new browser process to reach an idle
                                // message loop, then sleeps a fixed 2000 ms. Both delays keep the
                                // progress frame open while the browser comes up.
                                if (starter != null)
                                    starter.WaitForInputIdle(6000); //time for browser to kill drag
                                //and to close ssl issue message
                                Thread.Sleep(2000);
                            }
                            return ret;
                        }
                        finally
                        {
                            // Set in finally so the frame is released even when starting the
                            // browser throws.
                            finishEvent.Set();
                        }
                    },
                    "CMView_ActivateWLAN.Browser_StartBrowser", safeOwner,
                    cancelledHandler, debugOut, title);
            return ret;
        }
        #endregion -Browser

        #region HotSpot

        /// <summary>
        /// Chooses the hotspot path. With a default hotspot configuration present, autologin
        /// enabled and valid data connection values, it dials through ConnectHotSpot and reports
        /// failures to handleWISPrConnectError. In every other case it takes the plain WLAN path,
        /// which reports failures to handleConnectError and does not use mainManager.
        /// </summary>
        public static void StartBrowserAfterHSisConnectedWithOrWithoutWISPr
                                        (VMDMain mainState,
                                         Func<VMDConnection, string> getURI4Conn,
                                         bool bUseNewInstance,
                                         System.Windows.Window safeOwner,
                                         Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                         Action<DialResult,System.Windows.Window> handleConnectSuccess,
                                         Action<DialResult, System.Windows.Window> handleConnectError,
                                         Action<DialResult, System.Windows.Window> handleWISPrConnectError,
                                         Action<string, object> debugOut,
                                         IVMLOM2bMainManagement mainManager)
        {
            // Returns without calling any handler when either argument is null.
            if (mainState == null || mainManager == null)
                return;
            if (mainState.HotspotDefaultConfig != null &&
                mainState.IsHotSpotAutologinEnabled == VMHotSpotAutologinEnabledState.enabled &&
                mainState.HotspotDefaultConfig.AreDataConnectionValid())
            {
                StartBrowserAfterHSisConnected(mainState, getURI4Conn, bUseNewInstance, safeOwner,
                                               doOnGuiDispatcher,
                                               handleConnectSuccess, handleWISPrConnectError,
                                               debugOut, mainManager);
                return;
            }
            StartBrowserAfterHSisConnectedWithOnlyWLan(mainState, getURI4Conn, bUseNewInstance, safeOwner,
                                                       doOnGuiDispatcher,
                                                       handleConnectSuccess, handleConnectError,
                                                       debugOut);
        }

        /// <summary>
        /// Opens the browser for a hotspot and dials first when needed. When a hotspot is already
        /// connected, it builds the URI from mainState.bestConnVMD. Otherwise it dials
        /// PreferredHotspot and builds the URI from that connection. With no hotspot connected and
        /// no preferred hotspot, nothing happens and no handler is called.
        /// </summary>
        private static void StartBrowserAfterHSisConnected(
                               VMDMain mainState,
                               Func<VMDConnection, string> getURI4Conn,
                               bool bUseNewInstance,
                               System.Windows.Window safeOwner,
                               Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                               Action<DialResult, System.Windows.Window> handleConnectSuccess,
                               Action<DialResult, System.Windows.Window> handleConnectError,
                               Action<string, object> debugOut,
                               IVMLOM2bMainManagement mainManager)
        {
            if (mainState == null || mainManager == null)
                return;
            VMDConnection bestConnVMD = mainState.PreferredHotspot;
            if (mainState.IsOneHotSpotConnected == true)
            {
                bool TBD = Browser_StartDefaultBrowser(getURI4Conn(mainState.bestConnVMD), bUseNewInstance,
                                                       safeOwner,
                                                       debugOut,
                                                       "CMView_ActivateWLAN.StartBrowserAfterHSisConnected/1");
            }
            else if (bestConnVMD != null)
                ConnectHotSpot(bestConnVMD, safeOwner, doOnGuiDispatcher,
                               dialResult =>
                               {
                                   // The success handler runs before the browser starts, which is
                                   // the reverse of the WLAN-only and Brirenix paths. The browser
                                   // start then opens a progress frame of its own.
                                   handleConnectSuccess(dialResult, safeOwner);
                                   bool TBDBrowse = VMLOM2Helper.Browser_StartDefaultBrowser(getURI4Conn(bestConnVMD), bUseNewInstance,
                                                                            safeOwner, debugOut,
                                                                            "CMView_ActivateWLAN.StartBrowserAfterHSisConnected/2");
                               }, 
                               dialError => { handleConnectError(dialError, safeOwner); },
                               debugOut, mainManager);
        }

        /// <summary>
        /// Shows the error dialog that matches the dialer engine. WLanHS uses the WLAN texts,
        /// TalvoZoHS uses the hotspot texts, and any other engine shows nothing.
        /// CredentialsErrorGotoConfig runs only when the dialog offers Yes/No/Cancel and the user
        /// picks No.
        /// </summary>
        public static void HandleDialError_HSWLan(DialResult dialResult, System.Windows.Window safeOwner,
                                              System.Action CredentialsErrorGotoConfig)
        {    switch (dialResult.Type)
                {
                    case DialerEngineType.WLanHS:
                        ShowWLANErrorDlgOnly(dialResult, safeOwner,
                            // this method will invoke low level window, CheckAction.Invoke should fire in this low level window context 
                                            dailRes => {CredentialsErrorGotoConfig();});
                        break;
                    case DialerEngineType.TalvoZoHS:
                        ShowHotSpotErrorDlgOnly(dialResult, safeOwner,
                             // this method will invoke low level window, CheckAction.Invoke should fire in this low level window context 
                                               dailRes => {CredentialsErrorGotoConfig();});
                        break;
                }

        }

        #endregion HotSpot

        #region Brirenix free connection - Vorausdial

        /// <summary>
        /// Same flow as the hotspot version for the PreferredBrirenixFree connection. OMMainManag
        /// must not be null.
        /// </summary>
        internal static void StartBrowserAfterBrirenixFreeIsConnected(
                                      IVMLOM2bMainManagement OMMainManag,
                                      Func<VMDConnection, string> getURI4Conn,
                                      bool bUseNewInstance,
                                      System.Windows.Window safeOwner,
                                      Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                      Action<DialResult> handleConnectSuccess,
                                      Func<DialResult, bool> handleConnectError,
                                      Action<WizOM2b_ConnectionResult> handleWizzardNotDialing,
                                      Action<string, object> debugOut,
                                      LORRAVEXAppParameter app_param)
        {
            // When there is no current main state, the call ends without calling any handler.
            VMDMain mainState = OMMainManag.CurrentMainState;
            if (mainState == null)
                return;
            VMDConnection connVMD = mainState.PreferredBrirenixFree;
            // When the connection is already up, the browser opens straight away and
            // handleConnectSuccess is not called.
            if (mainState.IsBrirenixFreeConnected == true)
            {
                Browser_StartDefaultBrowser(getURI4Conn(connVMD), bUseNewInstance,
                                            safeOwner,
                                            debugOut,
                                            "CMView_ActivateWLAN.StartBrowserAfterBrirenixFreeIsConnected/1");
            }
            else if (connVMD != null)
            {
                // Dials through the profile check and the wizard loop. DialWlanWithProfileCheck
                // returns without calling any handler for some connection types and in its
                // already-connected case, so the browser may not open at all. On success the
                // browser starts first, and handleConnectSuccess runs after it.
                DialWlanWithProfileCheck(OMMainManag, safeOwner, doOnGuiDispatcher,
                                         dialResult => {
                                                         Browser_StartDefaultBrowser(getURI4Conn(connVMD), bUseNewInstance,
                                                                                     safeOwner,
                                                                                     debugOut,
                                                                                     "CMView_ActivateWLAN.StartBrowserAfterBrirenixFreeIsConnected/2");
                                                         handleConnectSuccess(dialResult);
                                                        }, 
                                         handleConnectError, handleWizzardNotDialing, debugOut, app_param,
                                         connVMD);
            }

        }

        #endregion

        #region Online only connection - Paid connection

        /// <summary>
        /// Makes the same choice as StartBrowserAfterHSisConnected, but dials the preferred hotspot
        /// as a plain WLAN connection through ConnectHotSpotOnlyWlan. This path does not wait for
        /// an Internet signal and needs no main manager.
        /// </summary>
        public static void StartBrowserAfterHSisConnectedWithOnlyWLan(
                                VMDMain mainState,
                                Func<VMDConnection, string> getURI4Conn,
                                bool bUseNewInstance,
                                System.Windows.Window safeOwner, 
                                Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                Action<DialResult, System.Windows.Window> handleConnectSuccess,
                                Action<DialResult, System.Windows.Window> handleConnectError,
                                Action<string, object> debugOut)
        {
            if (mainState == null)
                return;
            VMDConnection bestConnVMD = mainState.PreferredHotspot;
            if (mainState.IsOneHotSpotConnected == true)
            {
                // As in the WISPr path, an already connected hotspot opens the browser on
                // mainState.bestConnVMD rather than on PreferredHotspot.
                bool TBD = Browser_StartDefaultBrowser(getURI4Conn(mainState.bestConnVMD), bUseNewInstance,
                                                       safeOwner, debugOut,
                                                       "CMView_ActivateWLAN.StartBrowserAfterHSisConnected/11");
            }
            else if (bestConnVMD != null)
                ConnectHotSpotOnlyWlan(bestConnVMD, safeOwner, doOnGuiDispatcher,
                                       (dialResult, owner) =>
                                       {
                                           // The browser starts before the success handler. The
                                           // title literal is reused from the Brirenix path.
                                           Browser_StartDefaultBrowser(getURI4Conn(bestConnVMD), bUseNewInstance,
                                                                       safeOwner, debugOut,
                                                                       "CMView_ActivateWLAN.StartBrowserAfterBrirenixFreeIsConnected/2");
                                           handleConnectSuccess(dialResult, owner);
                                       },
                                       handleConnectError, debugOut);
        }

        /// <summary>
        /// Wraps ConnectHotSpotAsWLAN in a dispatched progress frame. Each outcome callback reports
        /// with safeOwner and then sets finishEvent. The value that ConnectHotSpotAsWLAN returns
        /// becomes the frame's action-started flag.
        /// </summary>
        private static void ConnectHotSpotOnlyWlan(VMDConnection bestVMd,
                                                  System.Windows.Window safeOwner, 
                                                  Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                                  Action<DialResult, System.Windows.Window> handleConnectSuccess,
                                                  Action<DialResult, System.Windows.Window> handleConnectError,
                                                  Action<string, object> debugOut)
        {
            ProcessInProgressFrameDispatched
                (ObmeRia.Messages.InformationMessages.Connect,
                    finishEvent =>
                    {
                        return OM2bDial.GetInstace()
                                .ConnectHotSpotAsWLAN(bestVMd,
                                  dialResult =>
                                    {
                                        handleConnectSuccess(dialResult, safeOwner);
                                        finishEvent.Set(); 
                                    },
                                  dialResult => 
                                    {
                                        handleConnectError(dialResult, safeOwner);
                                        finishEvent.Set(); 
                                    });
                    },
                    doOnGuiDispatcher, safeOwner, cancelledHandler,
                    debugOut, "CMView_ActivateWLAN.ConnectHotSpotOnlyWlan");
        }

        #endregion Online only connection - Paid connection
 
        #region Connect & Disconnect

        /// <summary>
        /// Dials a hotspot inside a dispatched progress frame that shows the Connect message. On
        /// success it first calls Wait4INetSignal, whose callback also sets finishEvent, then
        /// reports success and sets finishEvent itself. Errors go straight to handleConnectError,
        /// followed by finishEvent.
        /// </summary>
        public static void ConnectHotSpot(VMDConnection bestVMd,
                                          System.Windows.Window safeOwner, 
                                          Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                          Action<DialResult> handleConnectSuccess,
                                          Action<DialResult> handleConnectError,
                                          Action<string, object> debugOut,
                                          IVMLOM2bMainManagement mainManager)
        {
            ProcessInProgressFrameDispatched
                (ObmeRia.Messages.InformationMessages.Connect,
                    finishEvent =>
                    {
                        return OM2bDial.GetInstace().ConnectHotSpot(bestVMd,
                                   dialResult =>
                                    {
                                        bool TBD = OM2bDial.GetInstace().
                                                    Wait4INetSignal(mainManager, safeOwner,
                                                                    "CMView_ActivateWLAN.Wait4INetSignal",
                                                                    () => { finishEvent.Set(); },
                                                                    debugOut);
                                        handleConnectSuccess(dialResult);
                                        finishEvent.Set(); 
                                    },
                                   dialResult =>
                                    {
                                        handleConnectError(dialResult);
                                        finishEvent.Set(); 
                                    });
                    },
                    doOnGuiDispatcher, safeOwner, cancelledHandler,
                    debugOut, "CMView_ActivateWLAN.ConnectHotSpot");
        }

        /// <summary>
        /// Disconnects conn inside a progress frame that shows the Disconnect message. Each
        /// callback reports first and then releases the frame.
        /// </summary>
        public static void Disconnect(VMDConnection conn, 
                                      System.Windows.Window safeOwner, 
                                      Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                      Action<DialResult> handleDisconnectSuccess,
                                      Action<DialResult> handleDisconnectError,
                                      Action<string, object> debugOut)
        {
            ProcessInProgressFrameDispatched
                (ObmeRia.Messages.InformationMessages.Disconnect,
                    finishEvent =>
                    {
                        return OM2bDial.GetInstace().Disconnect(conn,
                                   dialResult =>
                                    {
                                        // Pauses the callback's thread for two seconds before
                                        // reporting success; the error path reports without a
                                        // pause.
                                        System.Threading.Thread.Sleep(2000);

                                        handleDisconnectSuccess(dialResult);
                                        finishEvent.Set(); 
                                    },
                                   dialResult =>
                                    {
                                        handleDisconnectError(dialResult);
                                        finishEvent.Set(); 
                                    });
                    },
                    doOnGuiDispatcher, safeOwner, cancelledHandler,
                    debugOut, "CMView_ActivateWLAN.Disconnect");
        }

        #endregion Connect & Disconnect

        #region WLAN Connection

        /// <summary>
        /// Asks the user whether an active or connecting connection may be replaced by the one to connect
        /// </summary>
        public static MessageBoxResult NotificationBeforeConnectWlan(IVMLOM2bMainManagement OMMainManag,
                                                            System.Windows.Window safeOwner,
                                                            VMDConnection vMDToConnect)
        {
            // The result is Yes whenever dialing may go ahead. DialWlanWithProfileCheck treats any
            // other value as a cancel.
            VMDMain mainState = OMMainManag.CurrentMainState;
            VMDConnection bestConnVMD = mainState.bestConnVMD;
            MessageBoxResult messageBoxResult = MessageBoxResult.OK;
            // When there is no active or connecting best connection, nothing would be replaced, so
            // the answer is Yes without a dialog.
            if (bestConnVMD == null ||
                (bestConnVMD.ConnState != VMConnectionState.connected &&
                 bestConnVMD.ConnState != VMConnectionState.connecting)
               )
                return MessageBoxResult.Yes;

            // Builds the display name for the target: its Name, or for a hotspot the fake entry
            // name derived from its SSID. The name stays empty when vMDToConnect is null, and the
            // later branches use that to skip their dialogs.
            string toConnectName = String.Empty;
            if (vMDToConnect != null)
            {
                toConnectName = vMDToConnect.Name; //for WLAN
                if (vMDToConnect.IsHotSpot) //HotSpot
                    toConnectName = VMDConnection.HotSpotFakeEntryName(vMDToConnect.WLANSSID);
            }

            // Speedstick case: with the LTE IV stick the dialog is only a notice and the result is
            // forced to Yes. Without that stick, the OK-only dialog's result is returned, which
            // cancels the dial unless that dialog reports Yes.
            if (bestConnVMD.Type == VMConnectionType.CellSpeedsticky)
            {
                if (mainState.IsConnectionUsingSpeedstickLTEIV())
                {
                    // Worked case: a null target gives an empty name, so no notice is shown and
                    // Yes is returned.
                    if (toConnectName != String.Empty)
                    {
                        messageBoxResult = ShowOK_Error(safeOwner, "Content.Message.Cancellation", 
                                                        "Content.Message.RequestToCellSpeedstickConnectionToTerminate"
                                                        + "Teilnehmer");
                        //just as notification without YesNo
                        messageBoxResult = MessageBoxResult.Yes;
                    }
                    else
                    {
                        messageBoxResult = MessageBoxResult.Yes;
                    }
                }
                else
                {
                    messageBoxResult = ShowOK_Error(safeOwner, "Content.Message.Cancellation",
                                              "Content.Message.4UYouAlreadyHaveAnotherInternetConnection");
                }
            }
            else if (bestConnVMD.Type == VMConnectionType.WLANProfile &&
                     vMDToConnect != null)
            {
                // An active WLAN profile: asks Yes/No and passes the target name as {0} in the
                // message.
                messageBoxResult = ShowYesNo_Error(safeOwner, 
                                                    "Content.Message.Cancellation" + toConnectName + "of the existing/or not/connection?",
                                                    "Content.Message.TheWLANProfileIdsAlreadyActivated"
                                                    + "{0}"
                                                    + "TheWLANProfileIdsAlreadyActivated/if you activate another one/the existing one is lost!",
                                                    toConnectName);
            }
            else if (bestConnVMD.IsHotSpot &&
                     vMDToConnect != null)
            {
                // Compares the raw Name values, not toConnectName. A different hotspot gets a
                // Yes/No question with the old name as {0} and the new name as {1}; the same
                // hotspot only gets an OK notice.
                if (bestConnVMD.Name != vMDToConnect.Name) //we wanner connect al different HotSpot
                    messageBoxResult = ShowYesNo_Error(safeOwner, "Content.Message.Cancellation"
                                             + toConnectName + "of the existing/or not/connection?",
                                             "Content.Message.ThereIsAlreadyAConnectionActive" + "'{0}'" + "Content.Message.ToConnectTo"
                                             + "'{1}'" + "Content.Message.TherforeTheOldConnectionIsCanceled",
                                             bestConnVMD.Name, toConnectName);
                else
                    messageBoxResult = ShowOK_Error(safeOwner, "Content.Message.Cancellation" + toConnectName
                                                             + "of the existing/or not/connection?",
                                             "Content.Message.HotspotConnectionFor" + "{0}"
                                             + "IsAlreadyActive"
                                                            , toConnectName);
            }
            else if (bestConnVMD.Name == toConnectName &&
                     vMDToConnect != null)
            {
                // The target is already active under the same name: shows an OK notice only, so
                // the caller cancels unless that dialog returns Yes.
                messageBoxResult = ShowOK_Error(safeOwner, "Content.Message.Cancellation" + toConnectName +
                                           "of the existing/or not/connection?",
                                            "Content.Message.HotspotConnectionFor"+ "{0}"
                                            + "IsAlreadyActive"
                                                        , toConnectName);
            }
            else
            {
                // Fallback for any other active connection: asks a Yes/No replacement question, or
                // answers Yes outright when there is no target.
                if (vMDToConnect != null)
                    messageBoxResult = ShowYesNo_Error(safeOwner, "Content.Message.Cancellation" + toConnectName +
                                               "of the existing/or not/connection?",
                                                "Content.Message.ThereIsAlreadyAConnectionActive" + "'{0}'" + "Content.Message.ToConnectTo" +
                                                            "'{1}'" + "Content.Message.TherforeTheOldConnectionIsCanceled",
                                                bestConnVMD.Name, toConnectName);
                else
                    messageBoxResult = MessageBoxResult.Yes;
            }
            return messageBoxResult;
        }

        private static MessageBoxResult ShowOK_Error(System.Windows.Window safeOwner,
                                                     string title,
                                                     string message, params object[] args)

        {
            return Show_Error(safeOwner, OM2MessageBoxButton.OK, title, message, args);
        }

        private static MessageBoxResult ShowYesNo_Error(System.Windows.Window safeOwner,
                                                     string title,
                                                     string message, params object[] args)

        {
            return Show_Error(safeOwner, OM2MessageBoxButton.YesNo, title, message, args);
        }

        /// <summary>
        /// Only the message is formatted with args through string.Format; the title is shown as
        /// given, so placeholders belong in the message. Every dialog shown here uses the Error
        /// icon, and only the button set differs between the callers.
        /// </summary>
        private static MessageBoxResult Show_Error(System.Windows.Window safeOwner,
                                                   OM2MessageBoxButton button, 
                                                   string title, 
                                                   string message, params object[] args)

        {
            return DlgManagerNS.MessageBox.Show(safeOwner, title, 
                                   string.Format(message, args),
                                   button, MessageBoxImage.Error);
        }

        /// <summary>
        /// Dials vMDToConnect through WizzardDialWorker. It first asks whether an active connection
        /// may be replaced, then chooses between a direct dial and the connection wizard. It
        /// returns at once, calling no handler, in three cases: a null target; the CellSpeedsticky,
        /// WLANProfile, Generic_Fixed, T4Y or Ethernet types; or a target that is the best
        /// connection by name, is connected or connecting, and Internet is not reported available.
        /// </summary>
        internal static void DialWlanWithProfileCheck
                                        (IVMLOM2bMainManagement OMMainManag,
                                         System.Windows.Window safeOwner, 
                                         Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                         Action<DialResult> handleConnectSuccess,
                                         Func<DialResult, bool> handleConnectErrorOrShowWizzard,
                                         Action<WizOM2b_ConnectionResult> handleWizzardNotDialing,
                                         Action<string, object> debugOut,
                                         LORRAVEXAppParameter app_param,
                                         VMDConnection vMDToConnect)
        {
            VMDMain mainState = OMMainManag.CurrentMainState;

            if (vMDToConnect == null ||
                  vMDToConnect.Type == VMConnectionType.CellSpeedsticky ||
                  vMDToConnect.Type == VMConnectionType.WLANProfile ||
                  vMDToConnect.Type == VMConnectionType.Generic_Fixed ||
                  vMDToConnect.Type == VMConnectionType.T4Y ||
                  vMDToConnect.Type == VMConnectionType.Ethernet ||
                (
                  mainState.bestConnVMD != null &&
                  mainState.INetAvailable != true &&
                  (
                      vMDToConnect.ConnState == VMConnectionState.connected
                      ||
                      vMDToConnect.ConnState == VMConnectionState.connecting
                  )
                  && vMDToConnect.Name == mainState.bestConnVMD.Name
                ))
                return;

            WizzardDialWorker(OMMainManag, safeOwner, doOnGuiDispatcher,
                                handleConnectSuccess, handleConnectErrorOrShowWizzard,
                                handleWizzardNotDialing, debugOut, app_param,
                                (handleDialSuccess, handleDialError, handleProfileError) =>
                                {
                                    // Every branch below assigns this, because WizzardDialWorker
                                    // reads its result field right after this step returns.
                                    WizOM2b_ConnectionParameter param = null;

                                    // Read when the wizard step runs inside the progress frame,
                                    // not when DialWlanWithProfileCheck was called.
                                    VMDConnection bestConnVMD = mainState.bestConnVMD;
                                    MessageBoxResult messageBoxResult = MessageBoxResult.OK;

                                    if (bestConnVMD != null)
                                    {
                                            messageBoxResult = NotificationBeforeConnectWlan(OMMainManag, safeOwner,
                                                                                              vMDToConnect);
                                    }
                                    else
                                    {
                                        messageBoxResult = MessageBoxResult.Yes;
                                    }

                                    // Any answer other than Yes ends with Cancelled. The
                                    // worker then passes that to handleWizzardNotDialing instead
                                    // of dialing.
                                    if (messageBoxResult != MessageBoxResult.Yes)
                                        param = new WizOM2b_ConnectionParameter()
                                        {
                                            _WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.Cancelled
                                        };
                                    else
                                    {
                                        // A true WLanProfileExists flag is checked against the
                                        // system and overwritten with the result; a false flag is
                                        // kept without a check.
                                        if (vMDToConnect.WLanProfileExists)
                                            vMDToConnect.WLanProfileExists = DoesWlanProfileExists
                                            (vMDToConnect.WlanDevGuid.GetValueOrDefault(),
                                             vMDToConnect.WLANProfileName);

                                        // Dials directly, without the wizard, when the profile
                                        // exists or for a WEP network that is not a hidden fake
                                        // entry. Worked case: WEP, not hidden and no profile gives
                                        // WLAN_Dial_Create_Profile; the same network as a hotspot
                                        // gives TalvoZoHS_Dial. Any other missing profile opens
                                        // the wizard on this connection instead.
                                        if (vMDToConnect.WLanProfileExists
                                            ||
                                            (vMDToConnect.Encrypt == WlanHelper.WLanBssidFlatEncType.WEP &&
                                             !vMDToConnect.IsHiddenFake)
                                            )
                                        {
                                            param = new WizOM2b_ConnectionParameter()
                                            {
                                                SelectedConnection = vMDToConnect
                                            };

                                            if (vMDToConnect.WLanProfileExists)
                                            {
                                                param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.WLAN_Dial;

                                                if (vMDToConnect.IsHotSpot)
                                                    param._WizOM2b_ConnectionResult =
                                                        WizOM2b_ConnectionResult.TalvoZoHS_Dial;
                                            }
                                            else
                                            {
                                                param._WizOM2b_ConnectionResult = WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile;
                                                if (vMDToConnect.IsHotSpot)
                                                    param._WizOM2b_ConnectionResult =
                                                       WizOM2b_ConnectionResult.TalvoZoHS_Dial;
                                            }

                                            // The returned parameter replaces the one built here.
                                            // The worker reads its result to decide whether a dial
                                            // is in progress.
                                            param = CallWizOM2b_Wizzard.CallWizOM2b_DialWithoutWizzard
                                                    (safeOwner, OMMainManag, app_param,
                                                     handleDialSuccess, handleDialError, handleProfileError, param);
                                        }
                                        else
                                        {
                                            param = CallWizOM2b_Wizzard.CallWizOM2b_ConnectionWithDial
                                                        (safeOwner, OMMainManag, app_param,
                                                            handleDialSuccess, handleDialError, handleProfileError,
                                                            vMDToConnect);
                                        }
                                    }
                                    return param;
                                }
                    , "CMView_ActivateWLAN.DialWlanWithProfileCheck");
        }

        /// <summary>
        /// Opens the connection wizard with no preselected connection and runs it through the same
        /// dial loop, so a failed dial can reopen the wizard.
        /// </summary>
        internal static void ShowWlanList(
                IVMLOM2bMainManagement OMMainManag,
                System.Windows.Window safeOwner, 
                Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                Action<DialResult> handleConnectSuccess,
                Func<DialResult, bool> handleConnectErrorOrShowWizzard,
                Action<WizOM2b_ConnectionResult> handleWizzardNotDialing,
                Action<string, object> debugOut,
                LORRAVEXAppParameter app_param)
        {

            WizzardDialWorker(OMMainManag, safeOwner, doOnGuiDispatcher,
                                    handleConnectSuccess, handleConnectErrorOrShowWizzard,
                                    handleWizzardNotDialing, debugOut, app_param,
                                    (handleDialSuccess, handleDialError, handleProfileError) => 
                                    {
                                            return CallWizOM2b_Wizzard.CallWizOM2b_ConnectionWithDial
                                                        (safeOwner, OMMainManag, app_param,
                                                            handleDialSuccess, handleDialError, handleProfileError);
                                    }
                      , "CMView_ActivateWLAN.ShowWlanList");
        }

        /// <summary>
        /// Runs the wizard-and-dial loop inside a dispatched progress frame. initialWizzardDial
        /// receives the three callbacks and returns the wizard's parameter. The callbacks record
        /// what happened and signal finishedLoopEvent, and the loop then either reopens the
        /// password-error wizard or ends. The act always reports true as started and sets
        /// finishEvent once the loop ends.
        /// </summary>
        private static void WizzardDialWorker(
                IVMLOM2bMainManagement OMMainManag,
                System.Windows.Window safeOwner, 
                Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                Action<DialResult> handleConnectSuccess,
                Func<DialResult, bool> handleConnectErrorOrShowWizzard,
                Action<WizOM2b_ConnectionResult> handleWizzardNotDialing,
                Action<string, object> debugOut, LORRAVEXAppParameter app_param,
                Func<Action<DialResult>, Action<DialResult, VMDConnection, string>, Action<NewErrorDescription, VMDConnection, string>, WizOM2b_ConnectionParameter> initialWizzardDial,
                string title
                )
            {
            ProcessInProgressFrameDispatched
                (ObmeRia.Messages.InformationMessages.Connect,
                    finishEvent =>
                    {
                        bool actionStarted = true;

                        bool isReShowWizzard = false;
                        // An AutoResetEvent keeps a Set that happens before WaitOne, so a callback
                        // that fires inside initialWizzardDial is not lost. Two Sets before one
                        // wait count as one.
                        AutoResetEvent finishedLoopEvent = new AutoResetEvent(false);
                        finishedLoopEvent.Reset();
                        WizOM2b_ConnectionParameter param = null;

                        // State for reopening the wizard. The error callbacks write it, and the
                        // loop reads it after each signal.
                        VMDConnection reShowConn = null;
                        DialResult reShowRes = null;
                        NewErrorDescription reShowError = null;
                        String rePwd = null;

                        // Records whether the wizard should reopen and wakes the loop. Every path
                        // that ends a step goes through this call.
                        Action<bool> TriggerNextStep =
                        reShowWizzard =>
                            {
                                isReShowWizzard = reShowWizzard;
                                finishedLoopEvent.Set();
                            };


                        // On success, waits for the Internet signal (whose callback sets the
                        // frame's finishEvent), reports success and ends the loop.
                        Action<DialResult> handleDialSuccess = res =>
                            {
                                OM2bDial.GetInstace().
                                         Wait4INetSignal(OMMainManag, safeOwner,
                                                         "CMView_ActivateWLAN.Wait4INetSignal",
                                                         () => { finishEvent.Set(); },
                                                         debugOut); //wait 4 IP
                                handleConnectSuccess(res);
                                TriggerNextStep(false);
                            };
                        // Decides whether a dial failure reopens the wizard. For an existing
                        // profile the caller's handler decides. Otherwise known key and encryption
                        // errors reopen the wizard, and the caller's handler is called only when
                        // they don't. Worked case: a new profile that fails with
                        // WLanProfileKeyAndEncryptionMismatch stores the connection, result and
                        // password, then reopens the wizard.
                        Action<DialResult, VMDConnection, String> handleDialError = (res, conn, pwd) =>
                             {
                                 bool reshowAfterError = false;

                                 debugOut("CMView_ActivateWLAN.handleDialError", res.ToString());

                                 if (conn.WLanProfileExists)  //update for valid profile
                                 {
                                     res.WLanName = conn.Name;
                                     reshowAfterError = handleConnectErrorOrShowWizzard(res);
                                 }
                                 else
                                 {
                                     res.WLanName = conn.Name;
                                     reshowAfterError = VMLOM2Helper.CheckDialError4ReShowWLanPWDChanging(res);
                                     if (!reshowAfterError)
                                     {
                                         bool test = handleConnectErrorOrShowWizzard(res);
                                     }
                                 }

                                 if (!reshowAfterError)
                                 {
                                     TriggerNextStep(false);
                                     return;
                                 }

                                 reShowConn = conn;
                                 reShowRes = res;
                                 // A dial error clears any earlier profile error, so the reopened
                                 // wizard shows the dial result.
                                 reShowError = null;
                                 rePwd = pwd;
                                 TriggerNextStep(true);
                             };
                        // A profile error always reopens the wizard and carries the description
                        // and the password that was entered.
                        Action<NewErrorDescription, VMDConnection, String> handleProfileError =
                            (err, conn, pwd) =>
                            {
                                debugOut("CMView_ActivateWLAN.handleProfileError", err.ToString());
                                reShowConn = conn;
                                reShowError = err;
                                rePwd = pwd;
                                TriggerNextStep(true);
                            };

                        // Runs the first wizard or direct dial. The callbacks may fire before or
                        // after this call returns.
                        param = initialWizzardDial(handleDialSuccess, handleDialError,
                                                   handleProfileError);

                        // Any result other than the three dial kinds means no dial was started, so
                        // no callback will signal. The loop is woken here with false so that it
                        // exits at once.
                        if (param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.TalvoZoHS_Dial &&
                            param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.WLAN_Dial &&
                            param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile
                           )
                        {
                            handleWizzardNotDialing(param._WizOM2b_ConnectionResult);
                            TriggerNextStep(false);
                        }

                        // WaitOne without a timeout blocks the thread running this act until a
                        // callback signals, so the dial callbacks must be able to run while it
                        // waits. It returns true each time it wakes, so the loop ends only through
                        // the break below.
                        while (finishedLoopEvent.WaitOne())
                        {
                            // Ends on success, on an error that does not reopen the wizard, or
                            // when there is nothing to reopen with. That last case means no
                            // connection, or no stored result, error or password.
                            if (!isReShowWizzard || reShowConn == null ||
                                (reShowRes == null && reShowError == null && rePwd == null))
                                break;

                            // Reopens the wizard on the failed connection with the stored error
                            // and password. The new dial reports through the same callbacks, and
                            // the next signal repeats this check.
                            param = CallWizOM2b_Wizzard.CallWizOM2b_ConnectionPwdErrorWithDial
                                            (safeOwner, OMMainManag, app_param,
                                                            handleDialSuccess, handleDialError,
                                                            handleProfileError,
                                                            reShowConn, reShowError, rePwd
                                            );

                            // If the reopened wizard closes without dialing, the caller is told
                            // and the loop is woken so that it exits.
                            if (param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.TalvoZoHS_Dial &&
                                param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.WLAN_Dial &&
                                param._WizOM2b_ConnectionResult != WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile
                               )
                            {
                                handleWizzardNotDialing(param._WizOM2b_ConnectionResult);
                                TriggerNextStep(false);
                           }
                        }
                        // Releases the frame after the loop; ProcessInProgressFrameDispatched sets
                        // it again in its finally.
                        finishEvent.Set();
                        return actionStarted;
                    },
                    doOnGuiDispatcher, safeOwner, cancelledHandler,
                    debugOut,
                    title);
        }


        /// <summary>
        /// Returns true only for WLanHS results that point to a wrong key or encryption setting.
        /// These are a key/encryption mismatch, incompatible WPA settings, or a character-count
        /// error with one of six listed reason codes. TalvoZoHS and every other engine give false.
        /// Worked case: WLanProfileNumberOfCharacters with KEY_MISMATCH falls to the default branch
        /// and matches the inner switch, giving true; the same error with another reason gives
        /// false.
        /// </summary>
        private static bool CheckDialError4ReShowWLanPWDChanging(DialResult dialResult)
        {
            bool ret = false;
            switch (dialResult.Type)
            {
                case DialerEngineType.WLanHS:
                    switch (dialResult.DialError)
                    {
                        case DialError.WLanProfileKeyAndEncryptionMismatch:
                        case DialError.IFT_E_DIAL_WPAX_INCOMPATIBLE_SETTINGS:
                            ret = true;
                            break;
                        case DialError.WLanProfileNumberOfCharacters:
                            switch (dialResult.WLanDialReason)
                            {
                                case WlanReasonCode.PROFILE_NOT_COMPATIBLE:
                                case WlanReasonCode.ASSOCIATION_TIMEOUT:
                                    ret = true;
                                    break;
                                default:
                                    switch (dialResult.WLanDialReason)
                                    {
                                        case WlanReasonCode.KEY_MISMATCH:
                                        case WlanReasonCode.SECURITY_TIMEOUT:
                                        case WlanReasonCode.MSMSEC_KEY_SUCCESS_TIMEOUT:
                                        case WlanReasonCode.MSMSEC_PSK_MISMATCH_SUSPECTED:
                                            ret = true;
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
                case DialerEngineType.TalvoZoHS:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Maps the result to a text, a caption and a button set; an empty text means no dialog is
        /// shown. CheckAction runs only for a Yes/No/Cancel dialog that is answered with No.
        /// </summary>
        internal static void ShowWLANErrorDlgOnly(DialResult dialResult, System.Windows.Window parentWindow,
                                                  Action<DialResult> CheckAction)
        {
            OM2MessageBoxButton msgBoxBut = OM2MessageBoxButton.OK;
            String CaptionText;
            string DlgTexts = VMLOM2MatchDialError.GetWLANErrorCode(dialResult, out msgBoxBut, out CaptionText);

            if (string.IsNullOrEmpty(DlgTexts))
                return;
            MessageBoxResult result = DlgManagerNS.MessageBox.Show(parentWindow,
                                      CaptionText, DlgTexts,
                                      msgBoxBut, MessageBoxImage.Error);
            if (OM2MessageBoxButton.YesNoCancel == msgBoxBut)
                if (MessageBoxResult.No == result)
                    CheckAction(dialResult);
        }

        /// <summary>
        /// Works like the WLAN version, but only Yes/No/Cancel keeps its buttons; any other button
        /// set is shown as OK only. Worked case: a YesNo mapping appears with a single OK button
        /// and never runs CheckAction.
        /// </summary>
        internal static void ShowHotSpotErrorDlgOnly(DialResult dialResult, System.Windows.Window parentWindow,
                                                  Action<DialResult> CheckAction)
        { 
            OM2MessageBoxButton msgBoxBut = OM2MessageBoxButton.OK;
            String CaptionText;
            string DlgTexts = VMLOM2MatchDialError.GetHotSpotErrorCode(dialResult, out msgBoxBut, out  CaptionText);

            if (string.IsNullOrEmpty(DlgTexts))
                return;

            switch (msgBoxBut)
            {
                case OM2MessageBoxButton.YesNoCancel:
                    MessageBoxResult result = DlgManagerNS.MessageBox.Show(parentWindow,
                                              CaptionText, DlgTexts,
                                              msgBoxBut, MessageBoxImage.Error);

                    if (MessageBoxResult.No == result)
                        CheckAction(dialResult);
                    break;
                default:
                case OM2MessageBoxButton.OK:
                    DlgManagerNS.MessageBox.Show(parentWindow,
                                              CaptionText, DlgTexts,
                                              OM2MessageBoxButton.OK, MessageBoxImage.Error);
                    break;
            }
        }

        #endregion WLAN Connection

        #region InProgressWithProcessingAction

        /// <summary>
        /// Runs act through doOnGuiDispatcher inside an OM2bDial progress frame and passes it the
        /// frame's finishEvent. The finally sets finishEvent even if act throws, so the frame is
        /// released. The frame gets act's result only if doOnGuiDispatcher runs the delegate before
        /// returning; otherwise it gets the initial true.
        /// </summary>
        private static void ProcessInProgressFrameDispatched
                                    (string startText,
                                     Func<AutoResetEvent, bool> act,
                                     Common.DoOnDispatcherDelegate doOnGuiDispatcher,
                                     System.Windows.Window safeOwner,
                                     Action cancelledAction, Action<string, object> debugOut,
                                     string title)
        {
            OM2bDial.GetInstace().
                     ProcessSomeActionsinProgressFrame
                     (finishEvent =>
                     {
                         bool actionStarted = true;
                         doOnGuiDispatcher(() =>
                         {
                             try
                             {
                                 actionStarted = act(finishEvent);
                             }
                             finally
                             {
                                 finishEvent.Set();
                             }
                         });
                         return actionStarted;
                     },
                     startText, safeOwner, cancelledAction, debugOut, title);
        }

        /// <summary>
        /// Empty cancel action passed to every progress frame in this class, so a cancel adds no
        /// steps of its own here.
        /// </summary>
        private static void cancelledHandler()
        {
        }

        #endregion InProgressWithProcessingAction


        #region HelperMethods
        /// <summary>
        /// WLAN API session shared by the profile helpers below; null means the session is closed.
        /// Each helper opens it when it is null and closes it before returning, even if it was
        /// already open. The one exception is CreateWlanProfile's early return on an empty SSID.
        /// </summary>
        private static VMLWlanHelper _vmlWlanHelper = null;

        /// <summary>
        /// Replaces the field with a new helper and initializes the API. The field keeps the new
        /// instance whether or not initialization succeeds, so the returned bool is the only sign
        /// of failure.
        /// </summary>
        internal static bool StartWlan()
        {
            _vmlWlanHelper = new VMLWlanHelper();

            WlanApiAvailability wApiStat;
            SystemErrorCodes sError;
            bool isMandatory;
            if (!_vmlWlanHelper.InitWlanApiWithErrorMsg(out wApiStat, out sError,
                                                        out isMandatory))
                return false;
            return true;
        }

        /// <summary>
        /// Closes the API when it is open, then clears the field and returns true in every case.
        /// </summary>
        internal static bool StopWlan()
        {
            if (_vmlWlanHelper !=null)
            {
                SystemErrorCodes sysErr = _vmlWlanHelper.CloseWlanApi();
            }
            _vmlWlanHelper = null;
            return true;
        }

        /// <summary>
        /// Deletes the named profile on the given interface, then closes the API, including when an
        /// earlier StartWlan call had opened it.
        /// </summary>
        internal static bool DeleteWlanProfile(Guid aInterfaceGuid,string ProfileName)
        {
            if (_vmlWlanHelper == null)
            {
                StartWlan();
            }
            SystemErrorCodes sysErr;
            bool ret = _vmlWlanHelper.DeleteProfile(aInterfaceGuid, ProfileName, out sysErr);
            if (_vmlWlanHelper!=null)
            {
                bool stopWlanRes = StopWlan();
            }

            return ret ;
        }

        /// <summary>
        /// Returns true only when reading the profile gives error code 0; any other code counts as
        /// a missing profile. The API is closed afterwards.
        /// </summary>
        internal static bool DoesWlanProfileExists(Guid aInterfaceGuid, string ProfileName)
        {
            bool ret = false;
            if (_vmlWlanHelper == null)
            {
                bool startWlanRes = StartWlan();
            }
            SystemErrorCodes sysErr = 0;
            Fendavel.MSystemHlp.WLAN.WLanProfile xml = new Fendavel.MSystemHlp.WLAN.WLanProfile();
            sysErr = _vmlWlanHelper.WlanGetProfileWithErrorMsg(aInterfaceGuid, ProfileName, out xml);
            if (sysErr == 0) ret = true;

            if (_vmlWlanHelper != null)
            {
                bool stopWlanRes = StopWlan();
            }
                
            return ret;
        }

        /// <summary>
        /// Validates and saves a WLAN profile and reports a NewErrorDescription through aError. An
        /// empty SSID fails at once with NoSSID, without opening the API. A rejected key fails with
        /// the validator's description; otherwise the save result is returned. When the save fails,
        /// the method returns false and aError stays NoError.
        /// </summary>
        internal static bool CreateWlanProfile(string aSsid,
                                             string aPasswd, 
                                             WlanHelper.WLanBssidFlatEncType aEncType,
                                             Guid aInterfaceGuid,
                                             bool aAutoConnect,
                                             bool aNonBroadcast,
                                             bool aCreateNewProfile,
                                             bool aChangPasswd,
                                             out NewErrorDescription aError,
                                             String aProfileName,
                                             bool _profileKeyWasEmptyForceWrite,
                                             String _actOnActivateProfName)
        {
            aError = WLANProfileManualDialogueNotifications.NoError;
            if (String.IsNullOrEmpty(aSsid))
            {
                aError = WLANProfileManualDialogueNotifications.NoSSID;
                return false;
            }

            if (_vmlWlanHelper == null)
            {
                bool startWlanRes = StartWlan();
            }

            String keyValue = String.Empty;
            // Open networks always save an empty key. Encrypted networks take aPasswd only when
            // aChangPasswd is set, or when aPasswd is non-empty and _profileKeyWasEmptyForceWrite
            // is set. Worked case: WPA with aChangPasswd false, a password given and the force
            // flag false gives an empty key.
            if (aEncType !=
                WlanHelper.WLanBssidFlatEncType.Open)
            {
                if (aChangPasswd
                    ||
                    (
                        (aPasswd.Length > 0) && _profileKeyWasEmptyForceWrite
                    )
                   )//make the hard way ,profilekey may have been changeg forcefully - all else would go wrong
                {
                    keyValue = aPasswd;
                }
            }
            NewErrorDescription outErr = null;

            // Validates against page 51 with NoError as the base description. On failure the API
            // is closed here, because the method returns before reaching the final close.
            if (!_vmlWlanHelper.ValidateKeyWithErrorMessage(keyValue,aEncType, 51
                                               , WLANProfileManualDialogueNotifications.NoError, out outErr))
            {
                aError = outErr;
                bool stopWlanRes1 = StopWlan();
                return false;
            }

            SystemErrorCodes setProfileError;
            WlanReasonCode wlRes;
            // The profile name falls back to the SSID, and the activation name falls back to the
            // profile name. Worked case: SSID Home with both names empty saves and activates a
            // profile called Home.
            String profileName = String.IsNullOrEmpty(aProfileName) ? aSsid : aProfileName;
            String activateProfileName = !String.IsNullOrEmpty(_actOnActivateProfName)
                                            ? _actOnActivateProfName
                                            : profileName;

            bool setProfileResult
                = _vmlWlanHelper.SaveProfileWithErrorMsg(
                                                          aCreateNewProfile,
                                                          aInterfaceGuid,
                                                          activateProfileName,
                                                          profileName,
                                                          aSsid,
                                                          keyValue,
                                                          aEncType,
                                                          aAutoConnect,
                                                          aNonBroadcast,
                                                          out setProfileError,
                                                          out wlRes);

            // Closes the API even when it was already open before this call.
            if (_vmlWlanHelper != null)
            {
                bool stopWlanRes = StopWlan();
            }

            return setProfileResult;
        }
        #endregion

    }
}
