/*
 * Opens the connection wizard as a modal dialog and then dials whatever connection the wizard
 * returns. The entry points differ only in how the wizard is started (WLAN list, preselected
 * connection, password-error retry, or a ready-made result with no window). All of them pass a
 * delegate into CallWizOM2b_Connection_WithDial, which runs that delegate and then switches on its
 * result code. WLAN and hotspot dials go through the OM2bDial singleton and hand success, dial
 * errors and profile errors back to the caller's callbacks, with the selected connection and
 * password attached to errors. For hidden networks, each candidate encryption is tried in turn
 * while the calling thread blocks on an AutoResetEvent between attempts.
 */
using System;
using System.Linq;
using System.Windows;
using ObmeRia.MView;
using ObmeRia.Model;
using MCommon.Dialer;

using WizOM2b_ConnectionNS.Shared.MView;
using WizOM2b_ConnectionNS.Main;

using BELVOLIA.Shared.MView;
using ObmeRia.View.Helper;
using System.Security;
using System.Threading;

namespace BELVOLIA.Shared
{
    //class: CallWizOM2b_Wizzard
    public class CallWizOM2b_Wizzard
    {
        /// <summary>
        /// Written by the full wizard call on every open but never read here; the LorravexAppModelMain
        /// property reads Application.Current directly instead.
        /// </summary>
        private static ITAHMAppModelMain _lorravexAppModelMain;       
        /// <summary>
        /// Reads Application.Current on every access; the as-cast yields null when the application
        /// object does not implement ITAHMAppModelMain.
        /// </summary>
        private static ITAHMAppModelMain LorravexAppModelMain
        {
            get { return System.Windows.Application.Current as ITAHMAppModelMain; }
        }


        #region C.1.2     Wizzard Call Internal with Dialing (CallWizOM2b_ConnectionWithDial)



        /// <summary>
        /// Reopens the wizard in an error mode for a connection whose dial failed, then dials the
        /// wizard's new result. The mode is DIAL_ERROR_HIDDEN or DIAL_ERROR_WRONG_WLAN_KEY,
        /// depending on SsidUnknown.
        /// </summary>
        internal static WizOM2b_ConnectionParameter CallWizOM2b_ConnectionPwdErrorWithDial(Window parent, IVMLOM2bMainManagement OMMainManag, LORRAVEXAppParameter app_param,
            Action<DialResult> handleDialSuccess, Action<DialResult, VMDConnection, string> handleDialError, Action<NewErrorDescription, VMDConnection, string> handleProfileError,
                    VMDConnection selectedConnection, NewErrorDescription errorDesc, string pwd)
        {
            return CallWizOM2b_Connection_WithDial((OMMManag) =>
            {
                return CallWizOM2b_ConnectionPwdError(OMMManag, selectedConnection, errorDesc, pwd);
            }, OMMainManag, app_param, handleDialSuccess, handleDialError, handleProfileError);

            
        }
        /// <summary>
        /// Opens the wizard on the key page for a connection the caller has already chosen, then
        /// dials the result.
        /// </summary>
        internal static WizOM2b_ConnectionParameter CallWizOM2b_ConnectionWithDial(Window parent, IVMLOM2bMainManagement OMMainManag, LORRAVEXAppParameter app_param,
            Action<DialResult> handleDialSuccess, Action<DialResult, VMDConnection, string> handleDialError, Action<NewErrorDescription, VMDConnection, string> handleProfileError, 
            VMDConnection selectedConn)
        {
            return CallWizOM2b_Connection_WithDial((OMMManag) => {
                return CallWizOM2b_Connection(OMMManag, selectedConn);
            }, OMMainManag, app_param, handleDialSuccess, handleDialError, handleProfileError);
        }

        /// <summary>
        /// Skips the wizard entirely: the delegate returns the given result unchanged, so dialing
        /// follows its result code as if the wizard had produced it.
        /// </summary>
        internal static WizOM2b_ConnectionParameter CallWizOM2b_DialWithoutWizzard(Window parent, IVMLOM2bMainManagement OMMainManag, LORRAVEXAppParameter app_param,
            Action<DialResult> handleDialSuccess, Action<DialResult, VMDConnection, string> handleDialError, Action<NewErrorDescription, VMDConnection, string> handleProfileError,
            WizOM2b_ConnectionParameter fakeWizzardResult)
        {

            return CallWizOM2b_Connection_WithDial((OMMManag) => { return fakeWizzardResult; }, OMMainManag, app_param, handleDialSuccess, handleDialError, handleProfileError);
        }


        /// <summary>
        /// Opens the wizard with no preselection, so it starts on the WLAN list, then dials the
        /// result.
        /// </summary>
        internal static WizOM2b_ConnectionParameter CallWizOM2b_ConnectionWithDial(Window parent, IVMLOM2bMainManagement OMMainManag, LORRAVEXAppParameter app_param,
            Action<DialResult> handleDialSuccess, Action<DialResult, VMDConnection, string> handleDialError, Action<NewErrorDescription, VMDConnection, string> handleProfileError)
        {
            return CallWizOM2b_Connection_WithDial((OMMManag) =>
            {
                return CallWizOM2b_Connection(OMMManag);
            }, OMMainManag, app_param, handleDialSuccess, handleDialError, handleProfileError);
        }


        /// <summary>
        /// Runs the wizard delegate, then starts the dial that matches the result code. The
        /// delegate must return a non-null parameter, because its result code is read straight
        /// away. Returns the wizard result after dialing has been started or, for hidden networks,
        /// after the retry loop ends.
        /// </summary>
        internal static WizOM2b_ConnectionParameter CallWizOM2b_Connection_WithDial(Func<IVMLOM2bMainManagement, WizOM2b_ConnectionParameter> callWizz,
            IVMLOM2bMainManagement OMMainManag, LORRAVEXAppParameter app_param, Action<DialResult> handleDialSuccess, 
            Action<DialResult, VMDConnection, string> handleDialError, Action<NewErrorDescription, VMDConnection, string> handleProfileError)
        {
            //1. call Wizzard
            WizOM2b_ConnectionParameter ret = null;
            ret = callWizz(OMMainManag);

            //2. evaluate result from Wizzard
            switch (ret._WizOM2b_ConnectionResult)
            {
                // A plain WLAN dial passes no password. The error callbacks are wrapped so the
                // caller also receives the wizard's connection and password.
                case WizOM2b_ConnectionResult.WLAN_Dial:
                    //3. dial WLAN
                    OM2bDial.GetInstace().ConnectWlan(ret.SelectedConnection, handleDialSuccess, (d) =>
                    {
                        handleDialError(d, ret.SelectedConnection, ret.Password);

                    }, (outError) =>
                    {

                        handleProfileError(outError, ret.SelectedConnection, ret.Password);
                    });

                    break;

                // Dials with the password from the wizard, which lets the dialer create a WLAN
                // profile.
                case WizOM2b_ConnectionResult.WLAN_Dial_Create_Profile:
                    // A hidden connection's encryption is not known, so each entry from
                    // GetPossibleHiddenApEncryptions is tried until one attempt succeeds or the
                    // list runs out.
                    if(ret.SelectedConnection.IsHiddenFake) {
                        bool isReTryDial = false;
                        int EncryptionListIndex = 0;

                        // Created unsignaled, so the first WaitOne blocks until one of the
                        // callbacks below calls TriggerNextStep.
                        AutoResetEvent finishedLoopEvent = new AutoResetEvent(false);
                        bool temp = finishedLoopEvent.Reset();
                        
                        // Stores whether another attempt is wanted before calling Set, so the
                        // waiting loop reads the updated flag once it wakes.
                        Action<bool> TriggerNextStep = (handleError) =>
                        {
                            isReTryDial = handleError;
                            finishedLoopEvent.Set();
                        };
                        // On success, stores the password and SSID as SecureStrings for later use;
                        // an empty or null password becomes an empty SecureString instead of being
                        // converted.
                        Action<DialResult> _handleDialSuccess = (dialResult) => 
                        {
                            if (string.IsNullOrEmpty(ret.Password))
                            {
                                app_param._MeinSpeedport_WLANPassword_temp = new SecureString();
                            }
                            else
                            {
                                app_param._MeinSpeedport_WLANPassword_temp = SecureStringHelper.ToSecureString(ret.Password);
                            }
                            app_param._MeinSpeedport_WLANSSID_temp = SecureStringHelper.ToSecureString(ret.SelectedConnection.WLANSSID);

                            handleDialSuccess(dialResult);

                            TriggerNextStep(false);
                        };
                        // Moves on to the next encryption. With three candidates: index 0 fails,
                        // index becomes 1, retry; index 1 fails, index becomes 2, retry; index 2
                        // fails, index becomes 3, which is not below 3, so the caller's
                        // handleDialError runs once and the loop ends.
                        Action<DialResult> _handleDialError = (dialResult) =>
                        {
                            EncryptionListIndex++;

                            if(ret.SelectedConnection.GetPossibleHiddenApEncryptions().Length > EncryptionListIndex)
                            {
                                ret.SelectedConnection.Encrypt = ret.SelectedConnection.GetPossibleHiddenApEncryptions()[EncryptionListIndex];

                                TriggerNextStep(true);

                            }else
                            {
                                handleDialError(dialResult, ret.SelectedConnection, ret.Password);

                                TriggerNextStep(false);
                            }
                        };
                        // A profile error ends the loop at once; no other encryption is tried.
                        Action<NewErrorDescription> _handleProfileError = (outError)=>
                        {
                            handleProfileError(outError, ret.SelectedConnection, ret.Password);

                            TriggerNextStep(false);
                        };

                        // Applies the first candidate before the first attempt; if the list is
                        // empty, the connection keeps its current Encrypt value.
                        if(ret.SelectedConnection.GetPossibleHiddenApEncryptions().Length > EncryptionListIndex)
                        {
                            ret.SelectedConnection.Encrypt = ret.SelectedConnection.GetPossibleHiddenApEncryptions()[EncryptionListIndex];
                        }

                        // If the dial cannot be started (false), the loop is skipped and no
                        // callback is waited for.
                        bool wlanStarted = OM2bDial.GetInstace().ConnectWlan(ret.SelectedConnection, ret.Password, _handleDialSuccess, _handleDialError, _handleProfileError);

                        // WaitOne has no timeout, so each turn waits until one of the three
                        // callbacks fires.
                        while (wlanStarted)
                        {
                            if (finishedLoopEvent.WaitOne())
                            {
                                if(isReTryDial)
                                {
                                    // Encrypt was already set by the error handler for this index;
                                    // it is applied again before the retry.
                                    if (ret.SelectedConnection.GetPossibleHiddenApEncryptions().Length > EncryptionListIndex)
                                    {
                                        ret.SelectedConnection.Encrypt = ret.SelectedConnection.GetPossibleHiddenApEncryptions()[EncryptionListIndex];
                                    }

                                    // Every retry reuses the same callbacks, so
                                    // EncryptionListIndex keeps counting across attempts.
                                    wlanStarted = OM2bDial.GetInstace().ConnectWlan(ret.SelectedConnection, ret.Password, _handleDialSuccess, _handleDialError, _handleProfileError);

                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        } 
                    }else
                    {
                        // A visible network is dialed once, with no encryption retries; success
                        // stores credentials the same way as the hidden path.
                        OM2bDial.GetInstace().ConnectWlan(ret.SelectedConnection, ret.Password, (dialResult) =>
                        {
                            if (string.IsNullOrEmpty(ret.Password))
                            {
                                app_param._MeinSpeedport_WLANPassword_temp = new SecureString();
                            }
                            else
                            {
                                app_param._MeinSpeedport_WLANPassword_temp = SecureStringHelper.ToSecureString(ret.Password);
                            }
                            app_param._MeinSpeedport_WLANSSID_temp = SecureStringHelper.ToSecureString(ret.SelectedConnection.WLANSSID);

                            handleDialSuccess(dialResult);

                        }, (dialResult) =>
                        {

                            handleDialError(dialResult, ret.SelectedConnection, ret.Password);

                        }, (outError) =>
                        {

                            handleProfileError(outError, ret.SelectedConnection, ret.Password);
                        });
                    }

                    break;

                // When the hotspot default config is enabled, the dedicated hotspot connect is
                // used; otherwise the hotspot is dialed as a WLAN. Neither path reports profile
                // errors.
                case WizOM2b_ConnectionResult.TalvoZoHS_Dial:
                    if(OMMainManag.CurrentMainState.HotspotDefaultConfig.UsingEnabled)
                    {
                        OM2bDial.GetInstace().ConnectHotSpot(ret.SelectedConnection, handleDialSuccess, (d) =>
                        {
                            handleDialError(d, ret.SelectedConnection, ret.Password);

                        });
                    }else
                    {
                        OM2bDial.GetInstace().ConnectHotSpotAsWLAN(ret.SelectedConnection, handleDialSuccess, (d) =>
                        {
                            handleDialError(d, ret.SelectedConnection, ret.Password);

                        });
                    }

                    break;

                // Cancelling dials nothing and invokes no callback.
                case WizOM2b_ConnectionResult.Cancelled:
                    break;

                // Any other result code is reported as a profile-not-found dial error, with null
                // connection and password.
                default:
                    handleDialError(new DialResult(MCommon.Dialer.DialerEngineType.invalid) { DialError = MCommon.Dialer.DialError.IFT_E_DIAL_WLANPROFILENOTFOUND },
                        null, null);
                    break;


            }



            // For the hidden-network path, the returned connection's Encrypt holds the last
            // candidate that was applied.
            return ret;
        }

        #endregion

        #region C.2       Wizzard Calls

        /// <summary>
        /// Passes the failed connection, error and password through, so the wizard opens in one of
        /// its error modes.
        /// </summary>
        private static WizOM2b_ConnectionParameter CallWizOM2b_ConnectionPwdError(IVMLOM2bMainManagement OMMainManag, VMDConnection selectedConnection, NewErrorDescription errorDesc, string pwd)
        {
            return CallWizOM2b_Connection(TAHMVMStatic.ViewModelFactory.MainWnd, OMMainManag, selectedConnection, errorDesc, pwd);

        }


        /// <summary>
        /// Opens on the main window from the view model factory, without an error description or
        /// password.
        /// </summary>
        public static WizOM2b_ConnectionParameter CallWizOM2b_Connection(IVMLOM2bMainManagement OMMainManag, VMDConnection selectedConn)
        {
            return CallWizOM2b_Connection(TAHMVMStatic.ViewModelFactory.MainWnd, OMMainManag, selectedConn, null, null);
        }

        /// <summary>
        /// With no connection selected, the wizard opens on the WLAN list.
        /// </summary>
        public static WizOM2b_ConnectionParameter CallWizOM2b_Connection(IVMLOM2bMainManagement OMMainManag)
        {
            return CallWizOM2b_Connection(TAHMVMStatic.ViewModelFactory.MainWnd, OMMainManag, null, null, null);
        }

        /// <summary>
        /// Open the Wizzard Window for the Modem (Connect) process
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="OMMainManag"></param>
        /// <param name="selectedConnection"></param>
        /// <returns></returns>
        public static WizOM2b_ConnectionParameter CallWizOM2b_Connection(Window owner, IVMLOM2bMainManagement OMMainManag,
            VMDConnection selectedConnection, NewErrorDescription errorDesc, string pwd)
        {
            


            // Replaced by the wizard's result parameter if Init succeeds; otherwise the parameter
            // built here is returned.
            WizOM2b_ConnectionParameter param = null;
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;


            // Picks the start page. No connection gives SHOW_WLAN_LIST. A connection plus an error
            // or a non-empty pwd gives DIAL_ERROR_HIDDEN when SsidUnknown is set, else
            // DIAL_ERROR_WRONG_WLAN_KEY. A connection with neither gives
            // WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR or WLAN_KEY_PAGE_WITHOUT_ERROR.
            param = new WizOM2b_ConnectionParameter() { _WizzardMode = selectedConnection != null ? (errorDesc != null || !string.IsNullOrEmpty(pwd) ? (selectedConnection.SsidUnknown ? WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_HIDDEN : WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_WRONG_WLAN_KEY) : (selectedConnection.SsidUnknown ? WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR : WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_WITHOUT_ERROR)) : WizOM2b_ConnectionParameter_WizzardMode.SHOW_WLAN_LIST };

            
            param.ErrorDescription = errorDesc;

            // The remaining inputs are set through wizard_OM2b.Parameter after construction and
            // before Init.
            WizOM2b_Connection wizzard_OM2b = new WizOM2b_Connection(owner, param);
            wizzard_OM2b.Parameter.OMMainManagment = OMMainManag;
            wizzard_OM2b.Parameter.SelectedConnection = selectedConnection;
            wizzard_OM2b.Parameter.lastPwd = pwd;

        
            if (wizzard_OM2b.Init())
            {
                // The dialog result is not used; the outcome is read from GetResultParameter.
                bool? test =wizzard_OM2b.ShowDialog();

                wizzard_OM2b.GetResultParameter(out param);
                

            }
            
            // Cleanup runs whether or not Init succeeded and the dialog was shown.
            wizzard_OM2b.Cleanup();
            wizzard_OM2b = null;


            return param;
        }
        #endregion
    }
}
