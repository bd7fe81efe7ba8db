/*
 * Turns a failed DialResult into German dialog texts for a failed WLAN connection or a failed
 * HotSpot / WLAN TO GO login, and reports the dialog title and button set to show. Three private
 * enums name the text slots of each dialog. Three static dictionaries map each slot to the string
 * that A.R.B returns for a fixed number, and the overloaded GetErrorMsg methods read them.
 * GetWLANErrorCode and GetHotSpotErrorCode first ask IsUserBreakError whether any text is needed,
 * then pick the title. They then switch on DialError, and for WLAN API errors also on the WLAN
 * reason code, to choose the message and the buttons. An empty returned string signals that no
 * message was chosen.
 */
using MCommon.Dialer;
using System.Collections.Generic;

namespace BELVOLIA.Shared.MView
{
    internal class VMLOM2MatchDialError
    {
        private const string WLAN_TITLE_TEMPLATE = "Verbindungsaufbau zu „{0}“ fehlgeschlagen";
        private const string KEY_ov_w_14 = "Die WLAN-Verbindung konnte nicht hergestellt werden. " +
                                           "Bitte pr\x00fcfen Sie den WLAN-Schl\x00fcssel."; 
        private const string TRY_ov_w_15 = "Die WLAN-Verbindung kann momentan nicht hergestellt werden. " +
                                           "Bitte versuchen Sie es sp\x00e4ter erneut.";
        private const string PROFILE_ov_w_16 = "Bitte pr\x00fcfen Sie den WLAN-Schl\x00fcssel und " +
                                               "ggf. den WLAN-Namen (SSID) des Netzwerkes.";
        private const string UNKNOWN_ov_w_17 = "Es kann keine Internet-Verbindung \x00fcber WLAN hergestellt " +
                                               "werden. Es ist ein unbekannter Fehler aufgetreten.";
        private const string HOTSPOT_TITLE = "HotSpot Anmeldung fehlgeschlagen";
        private const string HS_WRONG_ov_h_15 = "Bitte pr\x00fcfen Sie Ihre HotSpot Zugangsdaten.";
        private const string HS_TRY_ov_h_14 = "Der HotSpot ist momentan \x00fcberlastet oder hat keine " +
                                              "Internetverbindung. Bitte versuchen Sie es sp\x00e4ter noch einmal.";
        private const string FON_TITLE = "WLAN TO GO Anmeldung fehlgeschlagen";
        private const string FON_NOT_ov_h_16 = "Sie sind zur Zeit nicht berechtigt, WLAN TO GO zu nutzen.";
        private const string FON_WRONG_ov_h_17 = "Bitte pr\x00fcfen Sie Ihre Zugangsdaten.";
        private const string FON_TRY_ov_h_18 = "Die Verbindung kann momentan nicht hergestellt werden. " +
                                               "Bitte versuchen Sie es sp\x00e4ter noch einmal.";
        private const string FON_TRY_ov_h_19 = "Der HotSpot ist momentan \x00fcberlastet oder hat keine " +
                                               "Internetverbindung. Bitte versuchen Sie es sp\x00e4ter noch einmal.";
        /// <summary>
        /// UC-029c: 
        /// Dialog: 
        ///  Titel: "Verbindungsaufbau zu „{WLAN-0815_MitWirklichLangemNamenWLAN}“ fehlgeschlagen"
        ///  Beschreibung: "<Fehlertext>" (Verwenden Sie eines der folgenden Textmuster:)
        /// 
        ///  ov_w_14: "Die WLAN-Verbindung konnte nicht hergestellt werden. Bitte prüfen Sie den WLAN-Schlüssel."
        ///  ov_w_15: "Die WLAN-Verbindung kann momentan nicht hergestellt werden. Bitte versuchen Sie es später erneut."
        ///  ov_w_16: "Bitte prüfen Sie den WLAN-Schlüssel und ggf. den WLAN-Namen (SSID) des Netzwerkes."
        ///  ov_w_17: "Es kann keine Internet-Verbindung über WLAN hergestellt werden. Es ist ein unbekannter Fehler aufgetreten."
        /// </summary>
        private enum WLANMsgTypes
        {
            /// <summary>
            /// UC_029c_title is the one slot used as a format string: GetWLANErrorCode passes it to
            /// string.Format with the network name as argument {0}.
            /// </summary>
            UC_029c_title,
            UC_029c_Key_ov_w_14,
            UC_029c_Try_ov_w_15,
            UC_029c_Profile_ov_w_16,
            UC_029c_unknown_ov_w_17            
        }

        /// <summary>
        /// UC-029b:
        /// Dialog: 
        ///   Titel: "HotSpot Anmeldung fehlgeschlagen"
        ///   Beschreibung: "<Fehlertext>" (Verwenden Sie eines der folgenden Textmuster:)
        ///  
        /// wrong_ov_h_15: "Bitte prüfen Sie Ihre HotSpot Zugangsdaten."
        /// try_ov_h_14: "Der HotSpot ist momentan überlastet oder hat keine Internetverbindung. Bitte versuchen Sie es später noch einmal."
        /// </summary>
        private enum HSMsgTypes
        {
            UC_029b_title,
            UC_029b_Wrong_ov_h_15,
            UC_029b_Try_ov_h_14            
        }

        /// <summary>
        /// UC029a:
        /// Dialog: 
        ///   Titel: "WLAN TO GO Anmeldung fehlgeschlagen"
        ///   Beschreibung: "<Fehlertext>" (Verwenden Sie eines der folgenden Textmuster:)
        /// 
        /// not_ov_h_16: "Sie sind zur Zeit nicht berechtigt, WLAN TO GO zu nutzen."
        /// wrong_ov_h_17: "Bitte prüfen Sie Ihre Zugangsdaten."
        /// try_ov_h_18: "Die Verbindung kann momentan nicht hergestellt werden. Bitte versuchen Sie es später noch einmal."
        /// try_ov_h_19: "Der HotSpot ist momentan überlastet oder hat keine Internetverbindung. Bitte versuchen Sie es später noch einmal."
        /// </summary>
        private enum FONMsgTypes
        {
            UC_029a_title,
            UC_029a_Not_ov_h_16,
            UC_029a_Wrong_ov_h_17,
            UC_029a_FONTry_ov_h_18,
            UC_029a_Try_ov_h_19
        }
        
        /// <summary>
        /// Each of the five WLANMsgTypes values has an entry here, so the indexer in
        /// GetErrorMsg(WLANMsgTypes) never throws KeyNotFoundException for a declared value; a new
        /// enum member needs a matching entry.
        /// </summary>
        private static Dictionary<WLANMsgTypes, string> WLANErrorMsg =
            new Dictionary<WLANMsgTypes, string>
        {
            // UC-029c: Dialog: Titel: "Verbindungsaufbau zu „{WLAN-0815_MitWirklichLangemNamenWLAN}“ fehlgeschlagen" 
            { WLANMsgTypes.UC_029c_title, A.R.B(149207) },
            { WLANMsgTypes.UC_029c_Key_ov_w_14, A.R.B(149290) },
            { WLANMsgTypes.UC_029c_Try_ov_w_15, A.R.B(149470) },
            { WLANMsgTypes.UC_029c_Profile_ov_w_16, A.R.B(149666) },
            { WLANMsgTypes.UC_029c_unknown_ov_w_17, A.R.B(149832) }
        };

        /// <summary>
        /// Holds an entry for each of the three HSMsgTypes values, read through
        /// GetErrorMsg(HSMsgTypes).
        /// </summary>
        private static Dictionary<HSMsgTypes, string> HSErrorMsg =
            new Dictionary<HSMsgTypes, string>
        {
            // UC-029b: Dialog: Titel: "HotSpot Anmeldung fehlgeschlagen" 
            { HSMsgTypes.UC_029b_title, A.R.B(150046) },
            { HSMsgTypes.UC_029b_Wrong_ov_h_15, A.R.B(150111) },
            { HSMsgTypes.UC_029b_Try_ov_h_14, A.R.B(150198) }
        };

        /// <summary>
        /// Covers all five FONMsgTypes values; UC_029a_Try_ov_h_19 passes the same number to A.R.B
        /// (150198) as UC_029b_Try_ov_h_14 in HSErrorMsg, so both retry slots receive the result of
        /// the same call.
        /// </summary>
        private static Dictionary<FONMsgTypes, string> FONErrorMsg =
            new Dictionary<FONMsgTypes, string>
        {
            // UC-029a: Dialog: Titel: "WLAN TO GO Anmeldung fehlgeschlagen" 
            { FONMsgTypes.UC_029a_title, A.R.B(150426) },
            { FONMsgTypes.UC_029a_Not_ov_h_16, A.R.B(150497) },
            { FONMsgTypes.UC_029a_Wrong_ov_h_17, A.R.B(150612) },
            { FONMsgTypes.UC_029a_FONTry_ov_h_18, A.R.B(150683) },
            { FONMsgTypes.UC_029a_Try_ov_h_19, A.R.B(150198) }
        };
        /// <summary>
        /// Decides whether a result gets no error text. It returns true for the user-break cases
        /// below and also when HasDialError is false, so both public methods treat a result without
        /// any dial error exactly like a user break: empty message, empty title, OK button.
        /// Example: IFT_E_DIAL_WLANAPIERROR with reason WLAN_REASON_CODE_UNLOAD returns true; the
        /// same error with any other reason returns false.
        /// </summary>
        internal static bool IsUserBreakError(DialResult dialResult)
        {
            // A dial error counts as a real failure unless it is one of the two user-break codes,
            // or a WLAN API error paired with the WLAN unload reason.
            if ((dialResult.HasDialError) &&
                (dialResult.DialError != DialError.IFT_E_DIAL_MSDUNUSERBREAK) &&
                (dialResult.DialError != DialError.IFT_E_DIAL_WLANUSERBREAK) &&
                !((dialResult.DialError == DialError.IFT_E_DIAL_WLANAPIERROR) &&
                  (dialResult.WLanDialReason == Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_UNLOAD)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Plain indexer lookup, which throws KeyNotFoundException for a value that has no entry in
        /// WLANErrorMsg.
        /// </summary>
        private static string GetErrorMsg(WLANMsgTypes typ)
        {
            return VMLOM2MatchDialError.WLANErrorMsg[typ];
        }

        /// <summary>
        /// Returns the message for a failed WLAN connection and reports title and button set
        /// through the out parameters. Both outs get their defaults (empty title, OK) before the
        /// early return, so they hold defined values on every path.
        /// </summary>
        internal static string GetWLANErrorCode(DialResult dialResult, out DlgManagerNS.OM2MessageBoxButton selectButton, out string title)
        {
            string errMsg = string.Empty;
            title = string.Empty;
            selectButton = DlgManagerNS.OM2MessageBoxButton.OK;

            // Results with no dial error, or with a user break, stop here with an empty message
            // and an empty title.
            if (IsUserBreakError(dialResult))
            {
                return string.Empty;
            }

            // The title is built before the switch, so every later path returns a title naming
            // dialResult.WLanName, even the unknown-error default.
            title = string.Format(VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_title), dialResult.WLanName);

            // Key-related failures switch the buttons to OKCancel; timeouts and not-found errors
            // keep OK. Example: Status_WZC_FAILED_NET_NOT_FOUND yields the ov_w_15 retry text with
            // OK, while Status_WZC_CONFIG_PARAM_NOT_FOUND yields the ov_w_14 key text with
            // OKCancel.
            switch (dialResult.DialError)
            {
                case DialError.Status_WZC_FAILED_NET_SECURITY_MISMATCH:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_Key_ov_w_14);
                    selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                    break;
                case DialError.Status_WZC_FAILED_INVALID_AUTH_MODES:
                case DialError.Status_WZC_CONFIG_PARAM_NOT_FOUND:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_Key_ov_w_14);
                    selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                    break;
                case DialError.Status_WZC_FAILED_NET_NOT_FOUND:
                case DialError.IFT_E_DIAL_WLANTIMEOUT:
                case DialError.CONNECTION_NOT_READY:
                case DialError.Status_Other_Error_CONNECT_DNS_TIMEOUT:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_Try_ov_w_15);
                    break;
                // A WLAN API error carries no detail of its own, so the WLAN reason code decides the
                // text. The unload reason never gets here because IsUserBreakError has already
                // filtered it out.
                case DialError.IFT_E_DIAL_WLANAPIERROR:
                    switch (dialResult.WLanDialReason)
                    {
                        // Incompatible profiles and association failures ask the user to check
                        // both key and SSID (ov_w_16). The next group asks only for the key
                        // (ov_w_14). Both groups offer OKCancel.
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_PROFILE_NOT_COMPATIBLE:
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_ASSOCIATION_FAILURE:
                            errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_Profile_ov_w_16);
                            selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                            break;
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_BAD_PROFILE:
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_ASSOCIATION_RESPONSE_802_11:
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_MSMSEC_PEER_STA_AUTHEN_FAILURE:
                        case Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_MSMSEC_MIXED_CELL:
                            errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_Key_ov_w_14);
                            selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                            break;
                        // Any reason code not listed above falls back to the unknown-error text,
                        // and the buttons stay OK.
                        default:
                            errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_unknown_ov_w_17);
                            break;
                    }
                    break;
                // Every DialError not named in the cases above gets the generic unknown-error text
                // with OK, under the already formatted title.
                default:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_unknown_ov_w_17);
                    break;
            }
            return errMsg;
        }
        /// <summary>
        /// Same indexer lookup as the WLAN overload, here on HSErrorMsg.
        /// </summary>
        private static string GetErrorMsg(HSMsgTypes typ)
        {
            return VMLOM2MatchDialError.HSErrorMsg[typ];
        }
        /// <summary>
        /// Same indexer lookup, here on FONErrorMsg.
        /// </summary>
        private static string GetErrorMsg(FONMsgTypes typ)
        {
            return VMLOM2MatchDialError.FONErrorMsg[typ];
        }

        /// <summary>
        /// Hotspot counterpart of GetWLANErrorCode, with the same user-break filter and out
        /// defaults. The title depends on IsBrirenix_FON_Hotspot, and several branches take texts
        /// from all three tables.
        /// </summary>
        internal static string GetHotSpotErrorCode(DialResult dialResult, out DlgManagerNS.OM2MessageBoxButton selectButton, out string title)
        {
            string errMsg = string.Empty;
            title = string.Empty;
            selectButton = DlgManagerNS.OM2MessageBoxButton.OK;

            if (IsUserBreakError(dialResult))
            {
                return string.Empty;
            }

            // Unlike the WLAN title, neither hotspot title is formatted with a network name; it is
            // used as stored.
            if (dialResult.IsBrirenix_FON_Hotspot)
            {
                title = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_title);
            }
            else
            {
                title = VMLOM2MatchDialError.GetErrorMsg(HSMsgTypes.UC_029b_title);
            }
            switch (dialResult.DialError)
            {
                case DialError.IFT_E_DIAL_WLANUSERBREAK:
                    return string.Empty;
                // These three WZC codes leave errMsg empty, so the method returns an empty string
                // while title already holds the hotspot title and the buttons stay OK.
                case DialError.Status_WZC_FAILED_INVALID_AUTH_MODES:
                case DialError.Status_WZC_FAILED_NET_NOT_FOUND:
                case DialError.Status_WZC_CONFIG_PARAM_NOT_FOUND:
                    break;
                // Connection, timeout and URL problems map to a "try again later" text;
                // IsBrirenix_FON_Hotspot picks the table, and the buttons stay OK.
                case DialError.CONNECTION_NOT_READY:
                case DialError.Status_DIAL_FAILED:
                case DialError.Status_INVALID_HOTSPOT_URL:
                case DialError.IFT_E_DIAL_WLANTIMEOUT:
                case DialError.Status_CONNECTION_ESTABLISHMENT_TIMEOUT:
                case DialError.Status_CONNECTOR_PSEUDOCOOKIE_REQUEST_ERR:
                case DialError.Status_CONNECTOR_PSEUDOCOOKIE_RESPONSE_ERR:
                case DialError.Status_DIAL_HOST_UNREACHABLE:
                case DialError.Status_Other_Error_CONNECT_TIMEOUT:
                case DialError.Status_HOME_SPOT_CONNECTION_NOT_ACTIVE:
                case DialError.Status_Other_Error_CONFIGURE_CONFIRMATIONURL_NOT_PRESENT:
                case DialError.Status_Other_Error_CONNECT_DNS_TIMEOUT:
                    if (dialResult.IsBrirenix_FON_Hotspot)
                    {
                        errMsg = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_Try_ov_h_19);
                    }
                    else
                    {
                        errMsg = VMLOM2MatchDialError.GetErrorMsg(HSMsgTypes.UC_029b_Try_ov_h_14);
                    }

                    break;
                // Credential-type failures ask the user to check the login data and switch the
                // buttons to OKCancel, whichever table supplies the text.
                case DialError.Status_INVALID_AUTH:
                case DialError.Status_TG_PARAMS_ERR:
                case DialError.Status_URC_UNKNOWN_ERRORCODE:
                    if (dialResult.IsBrirenix_FON_Hotspot)
                    {
                        errMsg = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_Wrong_ov_h_17);
                    }
                    else
                    {
                        errMsg = VMLOM2MatchDialError.GetErrorMsg(HSMsgTypes.UC_029b_Wrong_ov_h_15);
                    }

                    selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                    break;
                // Takes the WLAN unknown-error text even in a hotspot dialog, so a hotspot title
                // is paired with a WLAN message.
                case DialError.Status_TARIF_UNKNOWN:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_unknown_ov_w_17);
                    break;
                // The OTP codes always read the WLAN TO GO table, whatever IsBrirenix_FON_Hotspot
                // says. A plain HotSpot result with, say, Status_OTP_EMPTY_CREDENTIALS therefore
                // shows the ov_h_17 text under the HotSpot title.
                case DialError.Status_OTP_INVALID_CREDENTIALS:
                case DialError.Status_OTP_EMPTY_CREDENTIALS:
                case DialError.Status_OTP_NO_PREPASS:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_Wrong_ov_h_17);
                    selectButton = DlgManagerNS.OM2MessageBoxButton.OKCancel;
                    break;
                case DialError.Status_OTP_VOUCHERID_FAILURE:
                case DialError.Status_OTP_CONFIG_ERROR:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_Not_ov_h_16);
                    break;
                case DialError.Status_OTP_GENERIC_ERROR:
                case DialError.Status_OTP_SUBSCRIPTION_FAILURE:
                case DialError.Status_OTP_MOBILE_NUMBER_FAILURE:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(FONMsgTypes.UC_029a_FONTry_ov_h_18);
                    break;
                // A WLAN API error whose reason is anything other than the unload reason gets the
                // WLAN unknown-error text with OK.
                case DialError.IFT_E_DIAL_WLANAPIERROR:
                    Fendavel.MSystemHlp.WLAN.WlanReasonCode reason = dialResult.WLanDialReason;
                    if (reason == Fendavel.MSystemHlp.WLAN.WlanReasonCode.WLAN_REASON_CODE_UNLOAD)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_unknown_ov_w_17);
                    }
                    break;
                // Codes not listed fall back to the WLAN unknown-error text, keeping the hotspot
                // title and OK.
                default:
                    errMsg = VMLOM2MatchDialError.GetErrorMsg(WLANMsgTypes.UC_029c_unknown_ov_w_17);
                    break;
            }
            return errMsg;
        }
    }
}
