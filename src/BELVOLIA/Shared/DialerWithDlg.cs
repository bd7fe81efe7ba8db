/*
 * Runs connection and disconnection attempts for RAS, mobile broadband (Mbn) and WLAN hotspot
 * profiles, mostly behind a progress dialog owned by the caller's window. Public entry points
 * check the connection type, bump the shared static DialRequestReferer counter, fill a
 * DialParameter with a fresh protocol file path and hand it to subDial. subDial chains three
 * steps: subDialDo runs the worker, DialPostCheck turns engine result codes into ErrorMessage,
 * HasDialError and IsDialFinished, and DialActionAfter notifies the application through
 * ITAHMDialerSignals. The _hidden variants do the same work without a dialog by calling the
 * workers directly, and HangUp chooses between library hangup calls and a dialog-driven hangup
 * worker. The DEBUGOUT symbol defined here keeps the Debugout calls compiled in.
 */
#define DEBUGOUT

using System;
using System.Xml;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Collections.Generic;
using Fendavel.MSystemHlp.Ras;
using Fendavel.MSystemHlp.Mbn;
using MCommon.Dialer;
using DlgMisc;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using Fendavel.MSystemHlp.WLAN;
using System.Diagnostics;




namespace BELVOLIA.Shared
{

    /// <summary>
    /// Static apart from DialRequestReferer. Every public method returns a DialResult: an
    /// invalid-engine result for rejected types, and null from some hangup paths when no branch
    /// matches.
    /// </summary>
    internal class DialerWithDlg
    {
        /// <summary>
        /// Incremented before each dial or hangup request and copied into
        /// DialParameter.DialRequestReferer and the worker prechecks, so each request carries its
        /// own sequence number. Being a UInt32 under C#'s default unchecked arithmetic, it wraps
        /// from 4294967295 back to 0.
        /// </summary>
        private static UInt32 DialRequestReferer = 0;

        /// <summary>
        /// Accepts only ConnectionTypeMbn. Any other Type returns an invalid-engine result before
        /// the counter is touched or a dialog is created.
        /// </summary>
        public static MCommon.Dialer.DialResult DialMBN(System.Windows.Window Owner,
            ObmeRia.MView.VMConnectionType Type,
            string MbnProviderName,
            string MbnInterfaceID,
            MbnReadyState MbnDeviceReadyState,
            bool triggerAfterdialActions)
        {
            string str;
            MCommon.Dialer.DialerEngineType MhsDialerEngineType;
            switch (Type)
            {
                case VMConnectionType.ConnectionTypeMbn:
                    // Becomes the dialog text that subDialDo shows while the worker runs.
                    str = "Dial";
                    MhsDialerEngineType = MCommon.Dialer.DialerEngineType.Mbn;
                    break;
                default:
                    return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }

            // The counter is bumped before DialParameter is built, so the value stored below is
            // the one for this request.
            DialRequestReferer++;
            //setup Argument
            DialParameter param = new DialParameter();
            // May be string.Empty if pruning old protocol files or building the path threw; the
            // worker receives that value as is.
            param.DialProtocolFileName = CreateUniqueProtocolFilename();
            param.ProfileName = MbnProviderName;
            param.DialRequestReferer = DialRequestReferer;
            param.MbnInterfaceID = MbnInterfaceID;
            // The device ready state is passed through to the worker unchanged, so its precheck
            // can use it.
            param.MbnReadyState = MbnDeviceReadyState;
            // From here the Mbn dial follows the same dialog, post-check and notification pipeline
            // as RAS and WLAN.
            return subDial(Owner, MhsDialerEngineType, str, param, triggerAfterdialActions);
        }

        /// <summary>
        /// Goes through the shared Dial with no BSSID type, no WLAN GUID and an empty device name.
        /// Dial rejects every type except RAS and the two WLAN hotspot types, so the Type argument
        /// decides the engine.
        /// </summary>
        public static MCommon.Dialer.DialResult DialRas(System.Windows.Window Owner,
            ObmeRia.MView.VMConnectionType Type,
            string RasProfile,
            bool triggerAfterdialActions)
        {
            return Dial(Owner,
                Type,
                VMWLanBssidType.WLanBssidTypeNone,
                RasProfile,
                null,
                string.Empty,
                triggerAfterdialActions);
        }

        /// <summary>
        /// Given to DlgTProgress.RunWorkerThread as the DoWork handler, with the DialProgressWorker
        /// as the argument. The worker keeps its own last result, which subDialDo reads afterwards
        /// through GetLastResult.
        /// </summary>
        static void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            DialProgressWorker dialProgressWorker = e.Argument as DialProgressWorker;
            // Any argument that is not a DialProgressWorker makes this handler do nothing. The
            // later GetLastResult call then returns whatever the worker already held.
            if (dialProgressWorker != null)
            {
                // The returned result is dropped here. The caller fetches it from the worker
                // object once the dialog returns.
                MCommon.Dialer.DialResult xxx = dialProgressWorker.Dial(worker);
            }
            dialProgressWorker = null;
        }

        /// <summary>
        /// Lets only the two WLAN hotspot types through. Anything else gets an invalid-engine
        /// result, and both accepted types end up on the WLanHS engine inside Dial.
        /// </summary>
        public static MCommon.Dialer.DialResult DialWLan(System.Windows.Window Owner,
            VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid,
            string DeviceName,
            bool triggerAfterdialActions)
        {
            if (Type != VMConnectionType.ConnectionTypeWLanHS &&
                Type != VMConnectionType.ConnectionTypeWLanHSUnknown)
            {
                return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }

            return Dial(Owner,
                Type,
                bssidType,
                ProfileName,
                WLanGuid,
                DeviceName,
                triggerAfterdialActions);
        }

        /// <summary>
        /// Maps the view-model connection type to a dialer engine and builds the DialParameter. RAS
        /// maps to the Ras engine; WLanHS and WLanHSUnknown both map to WLanHS; any other type
        /// returns an invalid-engine result before the counter is touched.
        /// </summary>
        private static MCommon.Dialer.DialResult Dial(System.Windows.Window Owner,
            ObmeRia.MView.VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid,
            string DeviceName,
            bool triggerAfterdialActions)
        {
            string str;
            MCommon.Dialer.DialerEngineType MhsDialerEngineType;
            switch (Type)
            {
                case VMConnectionType.ConnectionTypeRas:
                    str = "Dial";
                    MhsDialerEngineType = MCommon.Dialer.DialerEngineType.Ras;
                    break;
                case VMConnectionType.ConnectionTypeWLanHS:
                case VMConnectionType.ConnectionTypeWLanHSUnknown:
                    str = "Dial";
                    MhsDialerEngineType = MCommon.Dialer.DialerEngineType.WLanHS;
                    break;
                default:
                    return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }

            DialRequestReferer++;
            //setup Argument
            DialParameter param = new DialParameter();
            param.DialProtocolFileName = CreateUniqueProtocolFilename();
            param.ProfileName = ProfileName;
            // Null for RAS calls. DialActionAfter reads WLanGuid.Value on a successful WLanHS
            // dial, so WLAN callers must supply a GUID.
            param.WLanGuid = WLanGuid;
            param.DeviceName = DeviceName;
            param.DialRequestReferer = DialRequestReferer;
            // MbnInterfaceID gets the same DeviceName, so for RAS calls it is string.Empty.
            param.MbnInterfaceID = DeviceName;
            return subDial(Owner, MhsDialerEngineType, str, param, triggerAfterdialActions);
        }

        /// <summary>
        /// Evaluated inside out: subDialDo runs first, then DialPostCheck fills messages and flags
        /// on the returned result, then DialActionAfter signals the application. The same
        /// DialParameter goes through all three, so the profile name, GUID and interface ID in the
        /// notifications match the request.
        /// </summary>
        private static MCommon.Dialer.DialResult subDial(System.Windows.Window Owner,
            MCommon.Dialer.DialerEngineType engineType,
            string Message,
            DialParameter param,
            bool triggerAfterdialActions)
        {
            return DialActionAfter(
                    DialPostCheck(
                        subDialDo(Owner, engineType, Message, param, triggerAfterdialActions)
                    , param),
                param,
                Owner,
                triggerAfterdialActions);
        }

        /// <summary>
        /// Creates a DialProgressWorker and a DlgTProgress dialog. It runs the precheck with the
        /// owner's native window handle and, only if that passes, runs the dial under the dialog.
        /// It then fetches the worker's last result and stops the worker. The
        /// triggerAfterdialActions flag is not used at this stage.
        /// </summary>
        private static MCommon.Dialer.DialResult subDialDo(System.Windows.Window Owner,
            MCommon.Dialer.DialerEngineType engineType,
            string Message,
            DialParameter param,
            bool triggerAfterdialActions)
        {
            MCommon.Dialer.DialResult dialResult;
            // The worker gets the protocol file path, which may be empty when
            // CreateUniqueProtocolFilename failed.
            DialProgressWorker dialProgressWorker = new DialProgressWorker(param.DialProtocolFileName);
            DlgTProgress pWindow = new DlgTProgress(Owner);
            // The title ends with the engine enum name, for example "... -> Mbn" or "... ->
            // TalvoZoHS".
            pWindow.Title = "Verbindung aufbauen -> " + engineType.ToString();
            pWindow.DialogText = Message;
            pWindow.CancelAllowed = true;
            // Stays IntPtr.Zero when the dialog has no owner. WindowInteropHelper.Handle is also
            // zero while the owner window has not been created yet.
            IntPtr myWindowHwnd = IntPtr.Zero;
            if (pWindow.Owner != null)
            {
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(pWindow.Owner);
                myWindowHwnd = helper.Handle;
            }
            // Receives the current counter value along with the parameters. When the precheck
            // returns false the dialog is never shown, but the worker's last result is still read
            // below.
            if (dialProgressWorker.PreCheckDialParams(engineType, param, DialRequestReferer, myWindowHwnd))
            {
                // Ownership is set only around the dialog run. The call below removes it again
                // even when the precheck failed and this block was skipped.
                HelperWindow.SetWndOwnerSafe(pWindow, Owner);
                // The returned dialog result is not evaluated. Cancel and error states arrive
                // through the worker's DialResult instead, for example
                // DialError.IFT_E_DIAL_BREAKREQUEST.
                bool? dialogResult = pWindow.RunWorkerThread(dialProgressWorker, DlgProgressWorkerThread);
                HelperWindow.RemoveWndOwnerSafe(pWindow);
            }
            // Read in both branches, so a failed precheck still yields whatever result the worker
            // holds at that point.
            dialResult = dialProgressWorker.GetLastResult();

            // SetWndOwner must be stopped even if PreCheckDialParams fails
            HelperWindow.RemoveWndOwnerSafe(pWindow);

            if (pWindow != null)
                pWindow = null;
            if (dialProgressWorker != null)
            {
                // Stop is called only after the result has been fetched from the worker.
                dialProgressWorker.Stop();
                dialProgressWorker = null;
            }
            return dialResult;
        }

        /// <summary>
        /// Dialog-free counterpart of subDialDo for the hidden TalvoZoHS connect. It calls the
        /// worker's hotspot-specific precheck and dial directly on the calling thread. The result
        /// defaults to a parameter error, so a failed precheck comes back as a TalvoZoHS result
        /// with HasDialError true.
        /// </summary>
        private static MCommon.Dialer.DialResult subDialDo_hidden(System.Windows.Window Owner,
            MCommon.Dialer.DialerEngineType engineType,
            string Message,
            DialParameter param,
            bool triggerAfterdialActions,
            bool hidden)
        {
            // Pre-typed as TalvoZoHS, so DialPostCheck sends even a failed precheck to
            // DialPostCheck_TalvoZoHS.
            MCommon.Dialer.DialResult dialResult = new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.TalvoZoHS);
            DialProgressWorker dialProgressWorker = new DialProgressWorker(param.DialProtocolFileName);
            
            // init the default dialresult 
            dialResult.DialError = DialError.IFT_E_PARAMERROR;
            dialResult.HasDialError = true;

            // hier noch DialRequestReferer induzieren:
            DialRequestReferer++;
            // Passes the hotspot fields individually instead of the whole DialParameter:
            // credentials, VPN flag, authentication and hotspot type, FON flag, DNS host
            // reference, hotspot name and SSID.
            if (dialProgressWorker.PreCheckDialParams(
                param.ProfileName,
                param.WLanGuid,
                DialRequestReferer,
                param.EMailUser,
                param.EMailKennwort,
                param.VPNClientafterDial,
                param.HotspotAuth,
                param.HotSpotTyp,
                param.IsBrirenix_FON_Hotspot,
                param.DNSHostReference,
                param.HotSpotName,
                param.HotSpotSSID))
            {
                // Dial is called directly rather than through RunWorkerAsync, so this
                // BackgroundWorker is never started. It is only the object Dial receives for
                // progress and cancellation checks, and nothing here ever requests cancellation.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                DialResult result = dialProgressWorker.Dial(worker);

                dialResult = result;
                // hier noch den update von HasDialError einfügen!
                if (result.HasDialError)
                    dialResult.HasDialError = true;
                else
                    dialResult.HasDialError = false;
            }

            return dialResult;
        }

        /// <summary>
        /// Returns the same object it was given, since result and dialResult reference one
        /// DialResult. Branches are checked in order: user cancel, pending, other RAS error, then
        /// success.
        /// </summary>
        private static MCommon.Dialer.DialResult DialPostCheck_RAS(MCommon.Dialer.DialResult dialResult,
            DialParameter param)
        {
            MCommon.Dialer.DialResult result = dialResult;

            // A user cancel is marked finished with an error. DialActionAfter then fires
            // CurrentDialAttemptFailed for RAS.
            if (dialResult.DialError == DialError.IFT_E_DIAL_BREAKREQUEST)
            {
                // User have canceled the dialing progress
                // Only log it
                dialResult.HasDialError = true;
                dialResult.IsDialFinished = true;
            }
            else if (dialResult.RasResult == RasError.PENDING)
            {
                dialResult.IsDialFinished = false;
                // Dial is pending; it's was open but running
                // Check:
                // is the connection already exists?
                // Sometimes the RAS Client doesn't know ever about the disconnect
                // But is connected next time with same pending status
                RasConn[] rasConnectionList;
                // If enumeration fails or no entry matches, IsDialFinished stays false and
                // HasDialError keeps the worker's value. DialActionAfter then fires the failure
                // signal only if that flag was already true.
                if (RasHelper.RasEnumConnections(out rasConnectionList) == RasError.Success)
                {
                    if (rasConnectionList.Length > 0)
                    {
                        foreach (RasConn rasConnection in rasConnectionList)
                        {
                            // string.Equals is ordinal and case-sensitive, so "Office" does not
                            // match an entry named "office".
                            if (rasConnection.szEntryname.Equals(param.ProfileName))
                            {
                                // Profile and connection exist, so it is no dial error
                                dialResult.HasDialError = false;
                                dialResult.IsDialFinished = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (dialResult.RasResult != RasError.Success)
            {
                // Only if no pending
                if (dialResult.RasResult != RasError.PENDING)
                {
                    // A non-zero ErrorRxxNumber selects the descriptive text plus hint. Otherwise
                    // the message shows the raw RasResult enum name. HasDialError is not changed
                    // on this path.
                    if (dialResult.ErrorRxxNumber != 0x00000000)
                        dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}\n\n{2}",
                            param.ProfileName, dialResult.ErrorTextDesc, dialResult.ErrorTextHint);
                    else
                        dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                            param.ProfileName, dialResult.RasResult);
                }
            }
            else
            {
                // Success
                dialResult.HasDialError = false;
                dialResult.IsDialFinished = true;
            }

            // Same instance that was mutated above, so callers see the updated message and flags.
            return result;
        }

        /// <summary>
        /// Checks the HRESULT before the MBN error code, so an HRESULT failure hides any
        /// MbnErrorCode. Both failure branches set ErrorActionFlags to Hangup_No and leave
        /// HasDialError as the worker set it.
        /// </summary>
        private static MCommon.Dialer.DialResult DialPostCheck_Mbn(MCommon.Dialer.DialResult dialResult,
            DialParameter param)
        {
            MCommon.Dialer.DialResult result = dialResult;

            if (dialResult.DialError == DialError.IFT_E_DIAL_BREAKREQUEST)
            {
                // User have canceled the dialing progress
                // Only log it
                dialResult.HasDialError = true;
                dialResult.IsDialFinished = true;
            }
            else if (dialResult.MbnHResult != Fendavel.MSystemHlp.OS.HRESULT.S_OK)
            {
                // HRESULT != S_OK
                dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                    param.ProfileName, dialResult.MbnHResult);
                dialResult.ErrorActionFlags = ErrorActionFlags.Hangup_No;
            }
            else if (dialResult.MbnErrorCode != MbnErrorCode.None)
            {
                // Dial error
                dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                    param.ProfileName, dialResult.MbnErrorCode);
                dialResult.ErrorActionFlags = ErrorActionFlags.Hangup_No;
            }
            else
            {
                // Success
                dialResult.HasDialError = false;
                dialResult.IsDialFinished = true;
            }

            return result;
        }

        /// <summary>
        /// Checks the WLAN system error code before DialError. The ErrorRxxNumber rule for choosing
        /// between descriptive text and raw code is the same as for RAS, but these messages carry
        /// no retry suffix.
        /// </summary>
        private static MCommon.Dialer.DialResult DialPostCheck_WLanHS(MCommon.Dialer.DialResult dialResult,
            DialParameter param)
        {
            MCommon.Dialer.DialResult result = dialResult;

            if (dialResult.DialError == DialError.IFT_E_DIAL_BREAKREQUEST)
            {
                // User have canceled the dialing progress
                // Only log it
                dialResult.HasDialError = true;
                dialResult.IsDialFinished = true;
            }
            else if (dialResult.WLanResult != Fendavel.MSystemHlp.OS.SystemErrorCodes.SUCCESS)
            {
                // WinAPI Error
                if (dialResult.ErrorRxxNumber != 0x00000000)
                    dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}\n\n{2}",
                        param.ProfileName, dialResult.ErrorTextDesc, dialResult.ErrorTextHint);
                else
                    dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}",
                        param.ProfileName, dialResult.WLanResult);
            }
            else if (dialResult.DialError != DialError.S_OK)
            {
                // some other error
                if (dialResult.ErrorRxxNumber != 0x00000000)
                    dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}\n\n{2}",
                        param.ProfileName, dialResult.ErrorTextDesc, dialResult.ErrorTextHint);
                else
                    dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}",
                        param.ProfileName, dialResult.DialError);
            }
            else
            {
                // Success
                dialResult.HasDialError = false;
                dialResult.IsDialFinished = true;
            }

            return result;
        }

        /// <summary>
        /// Unlike WLanHS, this checks DialError before TalvoZoHSResult. A DialError that
        /// IsWhisprError recognises gets a generic no-internet message plus a manual login URI;
        /// other DialErrors get the profile-based message.
        /// </summary>
        private static MCommon.Dialer.DialResult DialPostCheck_TalvoZoHS(MCommon.Dialer.DialResult dialResult,
            DialParameter param)
        {
            MCommon.Dialer.DialResult result = dialResult;

            if (dialResult.DialError == DialError.IFT_E_DIAL_BREAKREQUEST)
            {
                // User have canceled the dialing progress
                // Only log it
                dialResult.HasDialError = true;
                dialResult.IsDialFinished = true;
            }
            else if (dialResult.DialError != DialError.S_OK)
            {
                if (IsWhisprError(dialResult.DialError))
                {
                    // The AND keeps Hangup_PortalLogin only if the worker had already set it, and
                    // clears every other flag. If it was set, DialActionAfter skips the hangup; if
                    // not, the flags become 0 and the connection is hung up.
                    dialResult.ErrorActionFlags &= ErrorActionFlags.Hangup_PortalLogin;
                    StringBuilder sb = new StringBuilder("Es konnte keine Internetverbindung aufgebaut werden.\r\n\r\n");
                    if (dialResult.ErrorRxxNumber != 0x00000000)
                    {
                        sb.AppendFormat("Grund ist {0}", dialResult.ErrorTextDesc);
                        // The hint is appended only when it is longer than 3 characters. A
                        // 3-character hint such as "n/a" is dropped, while "Retry" (5) is kept.
                        if (!string.IsNullOrEmpty(dialResult.ErrorTextHint) &&
                            dialResult.ErrorTextHint.Length > 3)
                            sb.AppendFormat("\r\n{0}", dialResult.ErrorTextHint);
                    }
                    else
                    {
                        sb.AppendFormat("Grund ist {0}", dialResult.TalvoZoHSResult);
                    }
                    dialResult.ErrorMessage = sb.ToString();

                    // Jetzt das WISPrManualLoginURI noch setzen
                    if (dialResult.IsBrirenix_FON_Hotspot)
                        dialResult.WISPrManualLoginURI = @"http://start.hotspot.brirenix.net";
                    else
                        dialResult.WISPrManualLoginURI = @"http://globe.brirenix.net/";
                }
                else
                {
                    if (dialResult.ErrorRxxNumber != 0x00000000)
                        dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}\n\n{2}",
                            param.ProfileName, dialResult.ErrorTextDesc, dialResult.ErrorTextHint);
                    else
                        dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                            param.ProfileName, dialResult.TalvoZoHSResult);
                }
            }
            else if (dialResult.TalvoZoHSResult != MCommon.Dialer.WLANERRES.SUCCESS)
            {
                // TalvoZoHS error
                dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                    param.ProfileName, dialResult.TalvoZoHSResult);
            }
            else
            {
                // Success
                dialResult.HasDialError = false;
                dialResult.IsDialFinished = true;
            }

            return result;
        }

        /// <summary>
        /// A non-zero generic error field wins: the message is set and no engine-specific check
        /// runs. Otherwise the result goes to the checker for its engine type. Any other type, such
        /// as invalid, comes back unchanged.
        /// </summary>
        private static MCommon.Dialer.DialResult DialPostCheck(MCommon.Dialer.DialResult dialResult,
            DialParameter param)
        {
            MCommon.Dialer.DialResult result = dialResult;

            if (dialResult.error != 0)
            {
                dialResult.ErrorMessage = string.Format("Verbindungsaufbau Profil {0} fehlgeschlagen. Grund ist {1}. Bitte versuchen Sie es erneut.",
                    param.ProfileName, dialResult.error);
            }
            else
            {
                switch (dialResult.Type)
                {
                    case DialerEngineType.Ras:
                        result = DialPostCheck_RAS(dialResult, param);
                        break;
                    case DialerEngineType.Mbn:
                        result = DialPostCheck_Mbn(dialResult, param);
                        break;
                    case DialerEngineType.WLanHS:
                        result = DialPostCheck_WLanHS(dialResult, param);
                        break;
                    case DialerEngineType.TalvoZoHS:
                        result = DialPostCheck_TalvoZoHS(dialResult, param);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Hidden counterpart of DialActionAfter that only handles TalvoZoHS; every other engine
        /// type comes back untouched. It sends the same signals but tears down through
        /// HangUp_hidden, so no dialog appears.
        /// </summary>
        private static MCommon.Dialer.DialResult DialActionAfter_hidden(MCommon.Dialer.DialResult dialResult,
            DialParameter param,
            Window DialogOwner2Be,
            bool triggerAfterdialActions)
        {
            switch (dialResult.Type)
            {
                case DialerEngineType.TalvoZoHS:
                    ITAHMDialerSignals signalerT = System.Windows.Application.Current as ITAHMDialerSignals;
                    
                    if (dialResult.IsDialFinished && dialResult.HasDialError == false)
                    {
                        // Dial Successfull, comes from NetManager
                        if (signalerT != null)
                            signalerT.TalvoZoConnectionConnectedFromNM(param.WLanGuid.Value,
                                param.ProfileName,
                                dialResult.ConnectedWLanBssid,
                                dialResult.IsOnlineWithoutWISPr);
                        // Do the actions after the connection while succ.dialing
                        if (triggerAfterdialActions)
                            ActionAfterOnline(VMConnectionType.ConnectionTypeWLanHS,
                                    VMWLanBssidType.WLanBssidTypeInfrastructure,
                                    param.ProfileName);
                    }
                    else if (dialResult.HasDialError == true)
                    {
                        // Dial Error
                        // comes from NetManager
                        if (signalerT != null)
                            signalerT.CurrentDialAttemptFailed(VMConnectionType.ConnectionTypeWLan);
                    }
                    // If Connect-Error? Close connection...
                    if (dialResult.HasDialError &&
                        ((int)dialResult.ErrorActionFlags &
                        (int)ErrorActionFlags.Hangup_PortalLogin) == 0)
                    {
                        // The hangup result is not inspected; the dial result is returned
                        // regardless of whether teardown worked.
                        MCommon.Dialer.DialResult res = HangUp_hidden(
                                        DialogOwner2Be,
                                        VMConnectionType.ConnectionTypeWLanHS,
                                        VMWLanBssidType.WLanBssidTypeInfrastructure,
                                        param.ProfileName,
                                        param.WLanGuid);
                    }
                    break;
            }
            return dialResult;
        }

        /// <summary>
        /// Sends per-engine signals to the application object when it implements
        /// ITAHMDialerSignals. Success requires IsDialFinished and no error flag, so a pending RAS
        /// dial without an error triggers neither signal. After-online actions run only on success
        /// and only when triggerAfterdialActions is set.
        /// </summary>
        private static MCommon.Dialer.DialResult DialActionAfter(MCommon.Dialer.DialResult dialResult,
            DialParameter param,
            Window DialogOwner2Be,
            bool triggerAfterdialActions)
        {
            switch (dialResult.Type)
            {
                case DialerEngineType.Ras:
                    // --------------------------------------------------------------------------
                    if (dialResult.IsDialFinished && dialResult.HasDialError == false)
                    {
                        // Dial Successfull, comes from NetManager
                        ITAHMDialerSignals signalerR = System.Windows.Application.Current as ITAHMDialerSignals;
                        // If the current Application does not implement the interface, no signal
                        // is sent. ActionAfterOnline makes the same cast and likewise does nothing
                        // in that case.
                        if (signalerR != null)
                            signalerR.RasConnectionConnectedFromNM(param.ProfileName);
                        // Do the actions after the connection while succ.dialing
                        if (triggerAfterdialActions)
                            ActionAfterOnline(VMConnectionType.ConnectionTypeRas,
                                    VMWLanBssidType.WLanBssidTypeNone,
                                    param.ProfileName);
                    }
                    else if (dialResult.HasDialError)
                    {
                        // Dial Error
                        // comes from NetManager
                        ITAHMDialerSignals signalerR = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerR != null)
                            signalerR.CurrentDialAttemptFailed(VMConnectionType.ConnectionTypeRas);
                    }
                    break;
                // A successful WLanHS dial needs a non-null WLanGuid because of the .Value access.
                // The after-online call reports the Adhoc BSSID type, while TalvoZoHS reports
                // Infrastructure.
                case DialerEngineType.WLanHS:
                    // --------------------------------------------------------------------------
                    if (dialResult.IsDialFinished && dialResult.HasDialError == false)
                    {
                        // Dial Successfull, comes from NetManager
                        ITAHMDialerSignals signalerWH = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerWH != null)
                            signalerWH.WLanConnectionConnectedFromNM(param.WLanGuid.Value,
                                param.ProfileName,
                                dialResult.ConnectedWLanBssid);
                        // Do the actions after the connection while succ.dialing
                        if (triggerAfterdialActions)
                            ActionAfterOnline(VMConnectionType.ConnectionTypeWLanHS,
                                    VMWLanBssidType.WLanBssidTypeAdhoc,
                                    param.ProfileName);
                    }
                    else if (dialResult.HasDialError)
                    {
                        // Dial Error
                        // comes from NetManager
                        ITAHMDialerSignals signalerWH = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerWH != null)
                            signalerWH.CurrentDialAttemptFailed(VMConnectionType.ConnectionTypeWLanHS);
                    }
                    break;
                // Matches DialActionAfter_hidden, except for debug output and teardown through the
                // dialog-based HangUp path.
                case DialerEngineType.TalvoZoHS:
                    // --------------------------------------------------------------------------
                    if (dialResult.IsDialFinished && dialResult.HasDialError == false)
                    {
                        // Dial Successfull, comes from NetManager
                        Debugout(string.Format("DEBUG: firing the TalvoZo internet connection connected event... details: {0}",
                            dialResult.ToString()));
                        ITAHMDialerSignals signalerT = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerT != null)
                            signalerT.TalvoZoConnectionConnectedFromNM(param.WLanGuid.Value,
                                param.ProfileName,
                                dialResult.ConnectedWLanBssid,
                                dialResult.IsOnlineWithoutWISPr);
                        // Do the actions after the connection while succ.dialing
                        if (triggerAfterdialActions)
                            ActionAfterOnline(VMConnectionType.ConnectionTypeWLanHS,
                                    VMWLanBssidType.WLanBssidTypeInfrastructure,
                                    param.ProfileName);
                    }
                    else if (dialResult.HasDialError == true)
                    {
                        // Dial Error
                        // comes from NetManager
                        Debugout(string.Format("DEBUG: firing the TalvoZo internet connection attempt failed event... details: {0}",
                                dialResult.ToString()));
                        ITAHMDialerSignals signalerT = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerT != null)
                            signalerT.CurrentDialAttemptFailed(VMConnectionType.ConnectionTypeWLan);
                    }
                    // If Connect-Error? Close connection...
                    if (dialResult.HasDialError &&
                        ((int)dialResult.ErrorActionFlags &
                        (int)ErrorActionFlags.Hangup_PortalLogin) == 0)
                    {
                        // The message text mentions a user cancel, but this hangup also runs for
                        // any error whose Hangup_PortalLogin flag is clear.
                        Debugout(string.Format("DEBUG: HandleX.1 user cancel while connecting TalvoZo internet, must perfom hangup... details: {0}",
                                dialResult.ToString()));
                        MCommon.Dialer.DialResult res = HangUp(
                                        DialogOwner2Be,
                                        VMConnectionType.ConnectionTypeWLanHS,
                                        VMWLanBssidType.WLanBssidTypeInfrastructure,
                                        param.ProfileName,
                                        param.WLanGuid);
                    }
                    break;
                // On success the MBN interface ID and profile name are reported. The after-online
                // action is tagged with ConnectionTypeMbn and the Adhoc BSSID type.
                case DialerEngineType.Mbn:
                    // --------------------------------------------------------------------------
                    if (dialResult.IsDialFinished && dialResult.HasDialError == false)
                    {
                        // Dial Successfull, comes from NetManager
                        ITAHMDialerSignals signalerM = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerM != null)
                            signalerM.MbnConnectionConnectedFromNM(param.MbnInterfaceID,
                                param.ProfileName);
                        // Do the actions after the connection while succ.dialing
                        if (triggerAfterdialActions)
                            ActionAfterOnline(VMConnectionType.ConnectionTypeMbn,
                                    VMWLanBssidType.WLanBssidTypeAdhoc,
                                    param.ProfileName);
                    }
                    else if (dialResult.HasDialError)
                    {
                        // Dial Error
                        // comes from NetManager
                        ITAHMDialerSignals signalerM = System.Windows.Application.Current as ITAHMDialerSignals;
                        if (signalerM != null)
                            signalerM.CurrentDialAttemptFailed(VMConnectionType.ConnectionTypeMbn);
                    }
                    break;
            }
            return dialResult;
        }

        /// <summary>
        /// Dialog-free hangup used by HangUp_hidden. The worker is built from an empty XmlDocument
        /// instead of a protocol path, and the result defaults to a TalvoZoHS parameter error. A
        /// failed SetHangupParams therefore comes back as an error.
        /// </summary>
        private static MCommon.Dialer.DialResult progressHangup_hidden(System.Windows.Window Owner,
            ObmeRia.MView.VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid)
        {
            MCommon.Dialer.DialResult dialResult = new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.TalvoZoHS);
            System.Xml.XmlDocument hangupXml = new XmlDocument();
            HangupProgressWorker hangupProgressWorker = new HangupProgressWorker(hangupXml);

            // init the default dialresult 
            dialResult.DialError = DialError.IFT_E_PARAMERROR;
            dialResult.HasDialError = true;

            // hier noch DialRequestReferer induzieren:
            DialRequestReferer++;
            // Parameter:
            DialParameter param = new DialParameter();
            param.ProfileName = ProfileName;
            param.WLanGuid = WLanGuid;
            param.DialRequestReferer = DialRequestReferer;
            // Don't use DialProtocolFileName
            if (hangupProgressWorker.SetHangupParams(dialResult.Type, param, DialRequestReferer))
            {
                // Never started; Hangup is called directly on this thread with the worker only as
                // an argument, as in subDialDo_hidden.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.WorkerSupportsCancellation = true;
                MCommon.Dialer.DialResult result = hangupProgressWorker.Hangup(worker);
                dialResult = result;
                if (result.HasDialError)
                    // Dial done, but error
                    dialResult.HasDialError = true;
                else
                    // Dial done with success
                    dialResult.HasDialError = false;
            }

            return dialResult;
        }


        /// <summary>
        /// Dialog-based hangup for WLAN hotspot profiles. Any BSSID type other than Infrastructure
        /// returns an invalid-engine result at once. A Type outside the two WLAN hotspot types
        /// passes that check but returns null, because dialResult starts as null and the switch has
        /// no other case.
        /// </summary>
        private static MCommon.Dialer.DialResult progressHangup(System.Windows.Window Owner,
            ObmeRia.MView.VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid)
        {
            MCommon.Dialer.DialResult dialResult = null;
            // Called before the BSSID check, so old protocol files are pruned even when the
            // request is then rejected.
            string UniqueProtokollFileName = CreateUniqueProtocolFilename();

            MCommon.Dialer.DialerEngineType MhsDialerEngineType;
            if (VMWLanBssidType.WLanBssidTypeInfrastructure == bssidType)
            {
                MhsDialerEngineType = MCommon.Dialer.DialerEngineType.TalvoZoHS;
            }
            else
            {
                return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }

            // Incremented only after the BSSID check, so rejected requests do not use a sequence
            // number.
            DialRequestReferer++;
            DialParameter param = new DialParameter();
            param.DialProtocolFileName = UniqueProtokollFileName;
            param.ProfileName = ProfileName;
            param.WLanGuid = WLanGuid;
            param.DialRequestReferer = DialRequestReferer;

            switch (Type)
            {
                case VMConnectionType.ConnectionTypeWLanHSUnknown:
                case VMConnectionType.ConnectionTypeWLanHS:
                    // Always true at this point, since any other BSSID type has already returned.
                    if (bssidType == VMWLanBssidType.WLanBssidTypeInfrastructure)
                    {
                        HangupProgressWorker hangupProgressWorker = new HangupProgressWorker(UniqueProtokollFileName);
                        DlgTProgress pWindow = new DlgTProgress(Owner);
                        pWindow.Title = "Verbindung trennen -> " + Type.ToString();
                        pWindow.DialogText = "Bitte warten Sie bis die Verbindung getrennt wird";
                        pWindow.CancelAllowed = true;
                        IntPtr myWindowHwnd = IntPtr.Zero;
                        if (pWindow.Owner != null)
                        {
                            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(pWindow.Owner);
                            myWindowHwnd = helper.Handle;
                        }

                        // The hangup is run under the dialog only when the parameters are
                        // accepted. The last result is read either way, as in subDialDo.
                        if (hangupProgressWorker.SetHangupParams(MhsDialerEngineType, param, DialRequestReferer))
                        {
                            HelperWindow.SetWndOwnerSafe(pWindow, Owner);
                            pWindow.RunWorkerThread(hangupProgressWorker, DlgHangupWorkerThread);
                            HelperWindow.RemoveWndOwnerSafe(pWindow);
                        }
                        dialResult = hangupProgressWorker.GetLastResult();

                        if (pWindow != null)
                            pWindow = null;
                        if (hangupProgressWorker != null)
                        {
                            // Stopped only after its result has been read.
                            hangupProgressWorker.Stop();
                            hangupProgressWorker = null;
                        }
                    }
                    break;
            }
            return dialResult;
        }

        /// <summary>
        /// DoWork handler mirroring DlgProgressWorkerThread. The worker keeps its result, which
        /// progressHangup fetches with GetLastResult after the dialog returns.
        /// </summary>
        static void DlgHangupWorkerThread(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            HangupProgressWorker hangupProgressWorker = e.Argument as HangupProgressWorker;
            if (hangupProgressWorker != null)
            {
                MCommon.Dialer.DialResult xxx = hangupProgressWorker.Hangup(worker);
            }
            hangupProgressWorker = null;
        }

        /// <summary>
        /// Returns null unless Type is one of the two WLAN hotspot types and the BSSID type is
        /// Infrastructure. Only that combination reaches the dialog-free hangup worker.
        /// </summary>
        public static MCommon.Dialer.DialResult HangUp_hidden(System.Windows.Window Owner,
            VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid)
        {
            MCommon.Dialer.DialResult dialResult = null;
            if ((Type == VMConnectionType.ConnectionTypeWLanHS ||
                Type == VMConnectionType.ConnectionTypeWLanHSUnknown))
            {
                if ((Type == VMConnectionType.ConnectionTypeWLanHS ||
                        Type == VMConnectionType.ConnectionTypeWLanHSUnknown) &&
                        bssidType == VMWLanBssidType.WLanBssidTypeInfrastructure)
                {
                    dialResult = progressHangup_hidden(
                        Owner,
                        Type,
                        bssidType,
                        ProfileName,
                        WLanGuid);
                }
            }
            return dialResult;
        }

        /// <summary>
        /// Routes by connection type. Mbn and RAS call the library hangup directly; WLAN hotspot
        /// with Infrastructure BSSID uses the dialog worker; other WLAN BSSID types call
        /// WLanDialHangup. Any other type returns null.
        /// </summary>
        public static MCommon.Dialer.DialResult HangUp(System.Windows.Window Owner,
            VMConnectionType Type,
            VMWLanBssidType bssidType,
            string ProfileName,
            Guid? WLanGuid)
        {
            MCommon.Dialer.DialResult dialResult = null;

            switch (Type)
            {
                case VMConnectionType.ConnectionTypeMbn:
                    // The label is built with the current culture's ToUpper. A null ProfileName
                    // throws NullReferenceException here.
                    dialResult = MCommon.Dialer.Connecting.MbnHangup("LORRAVEX: " + ProfileName.ToUpper() + " hangup");
                    break;
                case VMConnectionType.ConnectionTypeRas:
                    {
                        string EntryRefName = null;
                        // EntryRefName is always null here, so the hangup is identified by the
                        // profile name alone.
                        dialResult = MCommon.Dialer.Connecting.RasHangup(ProfileName, EntryRefName);
                    }
                    break;
                case VMConnectionType.ConnectionTypeWLanHS:
                case VMConnectionType.ConnectionTypeWLanHSUnknown:
                    if (bssidType == VMWLanBssidType.WLanBssidTypeInfrastructure)
                    {
                        dialResult = progressHangup(
                            Owner,
                            Type,
                            bssidType,
                            ProfileName,
                            WLanGuid);
                    }
                    else
                    {
                        // WLanGuid.Value throws InvalidOperationException when the GUID is null,
                        // so non-infrastructure WLAN hangups need it.
                        dialResult = MCommon.Dialer.Connecting.WLanDialHangup(WLanGuid.Value,
                            ProfileName,
                            null);
                    }
                    break;
            }

            return dialResult;

        }

        /// <summary>
        /// One-shot hotspot connect: the worker is called with allInOne true, so dial, post-check
        /// and application signals all run through subDial.
        /// </summary>
        public static MCommon.Dialer.DialResult ConnectTalvoZoHS(System.Windows.Window owner,
            ObmeRia.MView.VMConnectionType type,
            string profileName,
            Guid? wLanGuid,
            string deviceName,
            string eMailUser,
            string eMailKennwort,
            bool startTMobVPN,
            bool triggerAfterdialActions,
            Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication hotspotAuth,
            MCommon.Dialer.HotSpotType typHotSpot)
        {
            return ConnectTalvoZoHS_Worker(owner,
                type,
                profileName,
                wLanGuid,
                deviceName,
                eMailUser,
                eMailKennwort,
                startTMobVPN,
                triggerAfterdialActions,
                hotspotAuth,
                typHotSpot,
                true);
        }

        /// <summary>
        /// Only ConnectionTypeWLanHS passes; RAS and every other type, including WLanHSUnknown, get
        /// an invalid-engine result. It then builds the full hotspot DialParameter and either runs
        /// the whole pipeline or, in two-step mode, stops after DialPostCheck.
        /// </summary>
        private static MCommon.Dialer.DialResult ConnectTalvoZoHS_Worker(System.Windows.Window owner,
            ObmeRia.MView.VMConnectionType type,
            string profileName,
            Guid? wLanGuid,
            string deviceName,
            string eMailUser,
            string eMailKennwort,
            bool startTMobVPN,
            bool triggerAfterdialActions,
            Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication hotspotAuth,
            MCommon.Dialer.HotSpotType typHotSpot,
            bool allInOne)
        {
            if (VMConnectionType.ConnectionTypeRas == type)
            {
                return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }
            if (VMConnectionType.ConnectionTypeWLanHS != type)
            {
                return new MCommon.Dialer.DialResult(MCommon.Dialer.DialerEngineType.invalid);
            }

            DialRequestReferer++;
            DialParameter param = new DialParameter();
            param.DialProtocolFileName = CreateUniqueProtocolFilename();
            param.ProfileName = profileName;
            param.WLanGuid = wLanGuid;
            param.DeviceName = deviceName;
            param.DialRequestReferer = DialRequestReferer;
            param.EMailUser = eMailUser;
            param.EMailKennwort = eMailKennwort;
            param.VPNClientafterDial = startTMobVPN;
            param.HotspotAuth = hotspotAuth;
            param.HotSpotTyp = typHotSpot;
            
            // setup the DNSHostReference
            if(typHotSpot == HotSpotType.Brirenix_FON)
            {   
                param.IsBrirenix_FON_Hotspot = true;
                param.DNSHostReference = HotSpotURL.login_brirenix;
            }
            else if (typHotSpot == HotSpotType.Brirenix_Service ||
                    typHotSpot == HotSpotType.Brirenix_Partner ||
                    typHotSpot == HotSpotType.HTPrep ||
                    typHotSpot == HotSpotType.HTPost)
            {
                param.DNSHostReference = HotSpotURL.web_ssophz_ecit_de;
            }
            else
            {
                param.DNSHostReference = string.Empty;
            }

            string strMsgWaitingFor = string.Format("Verbindungsaufbau {0}",
                                                                param.ProfileName);

            // With allInOne the engine is forced to TalvoZoHS. DialActionAfter then sends the
            // TalvoZo signals and may hang up on error.
            if (allInOne)
                return subDial(owner,
                    MCommon.Dialer.DialerEngineType.TalvoZoHS,
                    strMsgWaitingFor,
                    param,
                    triggerAfterdialActions);

            // From here: Do it in two steps
            MCommon.Dialer.DialResult dialRes = subDialDo(owner,
                MCommon.Dialer.DialerEngineType.TalvoZoHS,
                strMsgWaitingFor,
                param,
                triggerAfterdialActions);
            // The DialParameter is stored on the result so whoever receives it can read the
            // parameters that produced it. In this mode DialActionAfter is not run, so no signals,
            // after-online actions or error hangup happen here.
            dialRes._usedParam = param;
            return DialPostCheck(dialRes, param);
        }


        /// <summary>
        /// Returns true for the listed UAM/WISPr portal codes and two VPN codes, and false for
        /// everything else, including S_OK and IFT_E_PARAMERROR. A true result makes
        /// DialPostCheck_TalvoZoHS build the generic message and set a manual login URI.
        /// </summary>
        private static bool IsWhisprError(DialError err)
        {
            // Dies sind die WISPr (WeBaaS) Fehlermeldungen
            if (err == DialError.dwError_TalvoZoDirectHSDial_UAM_PortalcheckFailedFromInjectedWISPr ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_WISPrSuccessTickedNodDone ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_LookupTagsNotInjectedByPhpLogicFile ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_LookupTagsNotInjectedByWISPrTags ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_ReasonUnescapeFailed ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_ReasonRU3WrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RU3RespCodeWrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RU5RespCodeWrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RU7RespCodeWrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RU9RespCodeWrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RU7ForCredFrontAlgWrongState ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_RespNoCredentials ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_LoginResultUnknown ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_VPNPasswordFalseFromPhpSite ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_AdmissionControlFalseFromPhpSite ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_CredValidationFailedFromPhpSite ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_LoginWithUnknownError||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_PAYGOMSISDN ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_LOGFAILED ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_PROXYFAILED ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_NOUAMSERVERS ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_IPVIOLATION ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_PHYVIOLATION ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_FLOWVIOLATION ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_RATEVIOLATION ||
                err == DialError.dwError_TalvoZoDirectHSDial_UAM_Notification_SYSTEMFAILURE)
            {
                return true;
            }
            if (err == DialError.dwError_VPN_PPP_authentication_error ||
                err == DialError.dwError_VPN_The_remote_computer_did_not_respond)
            {
                return true;
            }

            return false;
        }

        #region ACTIONS AFTER ONLINE

        /// <summary>
        /// Hands the successful dial to the application object's SuccessfullDialOccurred. When the
        /// application does not implement ITAHMDialerSignals, the call is skipped silently.
        /// </summary>
        private static void ActionAfterOnline(VMConnectionType Type, VMWLanBssidType bssidType, string ProfileName)
        {
            ITAHMDialerSignals signaler = System.Windows.Application.Current as ITAHMDialerSignals;
            if (signaler != null)
                signaler.SuccessfullDialOccurred(Type, bssidType, ProfileName);
        }

        #endregion ACTIONS AFTER ONLINE


        /// <summary>
        /// Prunes old protocol files, then returns a new path under the program-data folder, named
        /// by the local time down to milliseconds. Any exception, including access denial, turns
        /// into string.Empty. This function does not create the folder.
        /// </summary>
        private static string CreateUniqueProtocolFilename()
        {
            try
            {
                string FullPath = Settings.Environment.ProgramDataPath + @"\DialProtokolle\";
                // Delete old Protocol-Files
                if (System.IO.Directory.Exists(FullPath))
                {
                    string[] allDialProtokollFiles = System.IO.Directory.GetFiles(FullPath, "DialProtokoll_*.xml");
                    if (allDialProtokollFiles != null)
                    {
                        // Pruning starts only at 10 or more matching files. With 12 files,
                        // listOfFiles.Count - 9 is 3, so the first three in sorted order are
                        // deleted and the remaining nine are kept.
                        if (allDialProtokollFiles.Length > 9)
                        {
                            List<string> listOfFiles = new List<string>(allDialProtokollFiles);
                            // Sorted with the default string comparer. Names carrying a
                            // fixed-width timestamp come out oldest first, so the deletions hit
                            // the oldest files.
                            listOfFiles.Sort();
                            int deletedCount = 0;
                            foreach (string file in listOfFiles)
                            {
                                deletedCount++;
                                // Logs every file visited, including the ones that are kept.
                                Debugout("Löschung_" + deletedCount.ToString() + ":" + file + ".");
                                // deletedCount counts visited files, not deletions. Files past
                                // position Count - 9 are only logged.
                                if (deletedCount <= listOfFiles.Count - 9)
                                {
                                    System.IO.FileInfo infoFile = new System.IO.FileInfo(file);
                                    infoFile.Delete();
                                }
                            }
                        }
                    }
                }

                // Names like 20xxMMdd_HHmmss_fff.xml are unique only to the millisecond. Two calls
                // within the same millisecond return the same path.
                return Settings.Environment.ProgramDataPath + @"\DialProtokolle\"
                    + System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + @".xml";
            }
            catch (System.UnauthorizedAccessException /*exp*/)
            {
                return string.Empty;
            }
            catch (Exception /*exp*/)
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// With the Conditional attribute, calls to this method, including their string.Format
        /// arguments, are compiled only where DEBUGOUT is defined. The #define at the top keeps
        /// them in this file.
        /// </summary>
        [Conditional("DEBUGOUT")]
        static private void Debugout(string str)
        {
            Fendavel.MSystemHlp.OutputHelper.WriteLine("[" + "LORRAVEX" + "] " + str);
        }

        #region ConnectTalvoZoHS

        /// <summary>
        /// First half of a two-step hotspot connect, shown in a dialog. It returns the post-checked
        /// result with _usedParam set, but without application signals or error hangup.
        /// </summary>
        public static MCommon.Dialer.DialResult ConnectTalvoZoHS_Step1(System.Windows.Window owner,
            ObmeRia.MView.VMConnectionType type,
            string profileName,
            Guid? wLanGuid,
            string deviceName,
            string eMailUser,
            string eMailKennwort,
            bool startTMobVPN,
            bool triggerAfterdialActions,
            Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication hotspotAuth,
            MCommon.Dialer.HotSpotType typHotSpot)
        {
            return ConnectTalvoZoHS_Worker(owner,
                type,
                profileName,
                wLanGuid,
                deviceName,
                eMailUser,
                eMailKennwort,
                startTMobVPN,
                triggerAfterdialActions,
                hotspotAuth,
                typHotSpot,
                false);
        }

        /// <summary>
        /// Hidden overload: it skips the connection-type check and calls subDialDo_hidden with no
        /// dialog. It then runs DialPostCheck and DialActionAfter_hidden, so TalvoZo signals and a
        /// dialog-free hangup on error happen here.
        /// </summary>
        public static MCommon.Dialer.DialResult ConnectTalvoZoHS_Step1(System.Windows.Window owner,
            ObmeRia.MView.VMConnectionType type,
            string profileName,
            Guid? wLanGuid,
            string deviceName,
            string eMailUser,
            string eMailKennwort,
            bool startTMobVPN,
            bool triggerAfterdialActions,
            Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication hotspotAuth,
            MCommon.Dialer.HotSpotType typHotSpot,
            bool hidden)
        {
            // Bumped here and again inside subDialDo_hidden, so one hidden connect uses two
            // sequence numbers.
            DialRequestReferer++;
            MCommon.Dialer.DialParameter param = new MCommon.Dialer.DialParameter();
            param.DialProtocolFileName = CreateUniqueProtocolFilename();
            param.ProfileName = profileName;
            param.WLanGuid = wLanGuid;
            param.DeviceName = deviceName;
            param.DialRequestReferer = DialRequestReferer;
            param.EMailUser = eMailUser;
            param.EMailKennwort = eMailKennwort;
            param.VPNClientafterDial = startTMobVPN;
            param.HotspotAuth = hotspotAuth;
            param.HotSpotTyp = typHotSpot;

            // Same hotspot-type mapping as in ConnectTalvoZoHS_Worker, so both copies must be
            // changed together.
            if (typHotSpot == HotSpotType.Brirenix_FON)
            {
                param.IsBrirenix_FON_Hotspot = true;
                param.DNSHostReference = HotSpotURL.login_brirenix;
            }
            else if(typHotSpot == HotSpotType.Brirenix_Service ||
                    typHotSpot == HotSpotType.Brirenix_Partner ||
                    typHotSpot == HotSpotType.HTPrep ||
                    typHotSpot == HotSpotType.HTPost)
            {
                param.DNSHostReference = HotSpotURL.web_ssophz_ecit_de;
            }
            else
            {
                param.DNSHostReference = string.Empty;
            }

            string strMsgWaitingFor = string.Format("Verbindungsaufbau {0}",
                                                                param.ProfileName);

            // From here: Do it in two steps
            MCommon.Dialer.DialResult dialRes = subDialDo_hidden(owner,
                MCommon.Dialer.DialerEngineType.TalvoZoHS,
                strMsgWaitingFor,
                param,
                triggerAfterdialActions,
                hidden);
            // The parameters are stored on the result before the post-check, so they are available
            // whether or not the dial succeeded.
            dialRes._usedParam = param;
            MCommon.Dialer.DialResult dials = DialPostCheck(dialRes, param);
            // The return value is ignored: it is the same object as dials, which is already
            // mutated and returned below.
            DialActionAfter_hidden(dials, param, owner, triggerAfterdialActions);

            return dials;
        }
        #endregion ConnectTalvoZoHS
    }
}
