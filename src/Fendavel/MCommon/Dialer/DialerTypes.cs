using System;


namespace MCommon.Dialer
{
  /// <summary>
  /// Numeric values are part of the contract; from 37 on and from 104 on they are pinned
  /// explicitly, so inserting a member before 36 shifts all unpinned codes after it.
  /// </summary>
  public enum DialError
  {
    undef_IFT = 0,
    /// <summary>
    /// S_OK is 1 here, not 0; 0 means undefined.
    /// </summary>
    S_OK,
    IFT_E_DIAL_MSDUNACCTERROR,
    IFT_E_DIAL_MSDUNAUTHFAILS,
    IFT_E_DIAL_MSDUNDEVSCRIPTERR,
    IFT_E_DIAL_MSDUNNOTNORMAL,
    IFT_E_DIAL_MSDUNPBKINCONSIST,
    IFT_E_DIAL_MSDUNNWCONFWRONG,
    IFT_E_DIAL_MSDUNPBKERROR,
    IFT_E_DIAL_MSDUNCONFFILEINVALID,
    IFT_E_DIAL_MSDUNUSERBREAK,
    IFT_E_DIAL_MSDUNCONFIGINVAL,
    IFT_E_DIAL_MSDUNHWCONFINCONSIST,
    IFT_E_DIAL_MSDUNPORTINUSE,
    IFT_E_DIAL_MSDUNALREADDISCONN,
    IFT_E_DIAL_MSDUNPORTDISCONN,
    IFT_E_DIAL_MSDUNCONNDROPPED,
    IFT_E_DIAL_MSDUNMODEMBPSERROR,
    IFT_E_DIAL_MSDUNSERIALOVERRUN,
    IFT_E_DIAL_MSDUNTOOMANYLINEERR,
    IFT_E_DIAL_MSDUNMDMBUSY,
    IFT_E_DIAL_MSDUNMDMVOCANSW,
    IFT_E_DIAL_MSDUNMDMNOANSWER,
    IFT_E_DIAL_MSDUNMDMNOCARRIER,
    IFT_E_DIAL_MSDUNMDMNODIALTONE,
    IFT_E_DIAL_MSDUNDEVICEERROR,
    IFT_E_DIAL_MSDUNISDNNOLINEACTIV,
    IFT_E_DIAL_MSDUNISDNNOLINEFREE,
    IFT_E_DIAL_MSDUNREMOTEDISCONN,
    IFT_E_DIAL_MSDUNHWERROR,
    IFT_E_DIAL_MSDUNTCPCONFERROR,
    IFT_E_DIAL_MSDUNTCPINSTALL,
    IFT_E_DIAL_MSDUNPPPNOIPADDR,
    IFT_E_DIAL_MSDUNPPPTIMEOUT,
    IFT_E_DIAL_MSDUNPPPREMTERM,
    IFT_E_DIAL_MSDUNPPPNORESP,
    // error code 36 is skipped
    IFT_E_DIAL_MSDUNPPPINVALPAK = 37,
    IFT_E_DIAL_MSDUNPPPPROTNOCONF,
    IFT_E_DIAL_MSDUNPPPNOCONVERG,
    IFT_E_DIAL_MSDUNPPPREMERROR,
    IFT_E_DIAL_MSDUNPPPLOOPBACK,
    IFT_E_DIAL_MSDUNREMSYSERROR,
    IFT_E_DIAL_MSDUNMEMERROR,
    IFT_E_DIAL_MSDUNMISSINGPARAM,
    IFT_E_DIAL_MSDUNALREADYDIALING,
    IFT_E_DIAL_MSDUNSHARING_ERROR,
    IFT_E_DIAL_MSDUNSECURITY_ERROR,
    IFT_E_DIAL_MSDUNLOGON_ERROR,
    IFT_E_PARAMERROR,
    IFT_E_DIAL_OFFLINE,
    IFT_E_DIAL_BREAKREQUEST,
    /// <summary>
    /// Jumps to 104; values between 51 and 103 are unassigned.
    /// </summary>
    IFT_E_DIAL_WLANUNSPECERR = 104,
    //    Invalid assignment of Microsoft Wireless Network Manager internal variable. 
    //
    //  7    This error occurs when you attempt to set an invalid device name for
    // a specific variable.
    //
    // 87    This error should be very rare, but it occurs when you attempt to set
    // an invalid device name for a specific variable.
    //
    //0x80042300    This error value indicates that the device did not support a
    //   certain variable or the request was denied by the driver. For
    // example, when connecting to a socket, the device must support
    // the OID_GEN_PHYSICAL_MEDIUM variable. This error value might also
    // occur if the device was not powered on when the service attempted
    // to connect to each device and the device does not support a required
    // variable.
    //
    //0x80070001    This error occurs when the device is already connected through the
    // Microsoft Wireless Network Manager. Invalid function. This wireless
    // adapter is already connected to a wireless network.  
    IFT_E_DIAL_WLAN_PROFILEERROR = 105,
    IFT_E_DIAL_WLANUSERBREAK = 108,
    IFT_E_DIAL_WLANTIMEOUT = 109,
    IFT_E_DIAL_WLANMEMERROR = 110,
    IFT_E_DIAL_NOIPADDR = 111,
    IFT_E_DIAL_WPAX_INCOMPATIBLE_SETTINGS = 115,
    IFT_E_DIAL_WPAX_AUTHTIMEOUT = 116,
    IFT_E_DIAL_PARSING = 125,
    IFT_E_DIAL_WLANAUTHFAILS = 129,


    IFT_E_DIAL_NAVIGATE_NOTOK = 132,
    IFT_E_DIAL_EXPECTEDREDIRECTIONMISSES = 134,
    IFT_E_DIAL_PROVSESSHANDLERIDNOTSUPP = 139,
    IFT_E_DIAL_PROVIDERHTTPSCERTEXPINVAL = 140,
    IFT_E_DIAL_WLANPROVIDERNAVIGATE = 143,  // kann bei wispr- oder webserver-Problemen auftreten

    IFT_E_DIAL_WLANAPIERROR = 152,

    IFT_E_DIAL_LOGINDATAMISSING = 157,
    IFT_E_DIAL_TALVOZO_WRONGCREDENTIALS = 158,
    IFT_E_DIAL_TALVOZO_ACCESSNOTGRANTED = 159,
    IFT_E_DIAL_TALVOZO_NOMOREACCOUNT = 160,
    IFT_E_DIAL_TALVOZO_SYSERROR = 161,
    IFT_E_DIAL_TALVOZO_OTHER = 162,

    IFT_E_WLANAPI_CONNECTIONATTEMPTFAIL = 165, // "Das Herstellen einer Verbindung mit diesem Wireless LAN ist fehlgeschlagen

    IFT_E_DIAL_TALVOZONOTBESTROUTE = 166,

    IFT_E_DIAL_WLANPROFILENOTFOUND = 167,

    // Installation_und_Testvorbereitung.docx
    // 
    // Anhang: Provider Error Fehler: Code 900-907, 10x
    // 
    // 900 900:  Password correct. Not authorised to login. 
    // 901 901:  Password correct. Not enough credit on account. 
    // 902 902:  Username incorrect. No such user. User does not exist. 
    // 903 903:  Username is blacklisted on the server. Username blacklisted. 
    // 904 904:  No such account. Account specified is incorrect 
    // 905 905:  Cannot connect to authentication server. 
    // 906 906:  Invalid commands sending to authentication server. Request denied
    // 907 907:  Invalid user state to receive this command
    // 101:  The connection to the authentication server failed. 

    IFT_E_DIAL_FON_LOGINFAILED_900_NOT_AUTHORIZED = 168,
    IFT_E_DIAL_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT = 169,
    IFT_E_DIAL_FON_LOGINFAILED_902_USER_NOT_FOUND = 170,
    IFT_E_DIAL_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST = 171,
    IFT_E_DIAL_FON_LOGINFAILED_904_NO_SUCH_USER = 172,
    IFT_E_DIAL_FON_LOGINFAILED_90x = 173,
    IFT_E_DIAL_FON_LOGINFAILED_906_REQUEST_DENIED = 174,
    IFT_E_DIAL_FON_LOGINFAILED_907_REQUEST_DENIED = 175,


    /// <summary>
    /// MBN failures carry either an HRESULT or an API error code, kept apart by these two values.
    /// </summary>
    IFT_E_DIAL_MBNAPI_HRESULT = 176,
    IFT_E_DIAL_MBNAPI_ERRORCODE = 177,

    // results that the main program sets or tells apart itself and the engines above have no code for
    CONNECTION_NOT_READY = 1000,
    ERROR_USE_WIN32_CLIENT = 1001,
    Status_CONNECTION_ESTABLISHMENT_TIMEOUT = 1002,
    Status_CONNECTOR_PSEUDOCOOKIE_REQUEST_ERR = 1003,
    Status_CONNECTOR_PSEUDOCOOKIE_RESPONSE_ERR = 1004,
    Status_DIAL_FAILED = 1005,
    Status_DIAL_HOST_UNREACHABLE = 1006,
    Status_HOME_SPOT_CONNECTION_NOT_ACTIVE = 1007,
    Status_INVALID_AUTH = 1008,
    Status_INVALID_HOTSPOT_URL = 1009,
    Status_OTP_CONFIG_ERROR = 1010,
    Status_OTP_EMPTY_CREDENTIALS = 1011,
    Status_OTP_GENERIC_ERROR = 1012,
    Status_OTP_INVALID_CREDENTIALS = 1013,
    Status_OTP_MOBILE_NUMBER_FAILURE = 1014,
    Status_OTP_NO_PREPASS = 1015,
    Status_OTP_SUBSCRIPTION_FAILURE = 1016,
    Status_OTP_VOUCHERID_FAILURE = 1017,
    Status_Other_Error_CONFIGURE_CONFIRMATIONURL_NOT_PRESENT = 1018,
    Status_Other_Error_CONNECT_DNS_TIMEOUT = 1019,
    Status_Other_Error_CONNECT_TIMEOUT = 1020,
    Status_TARIF_UNKNOWN = 1021,
    Status_TG_PARAMS_ERR = 1022,
    Status_URC_UNKNOWN_ERRORCODE = 1023,
    Status_WZC_CONFIG_PARAM_NOT_FOUND = 1024,
    Status_WZC_FAILED_INVALID_AUTH_MODES = 1025,
    Status_WZC_FAILED_NET_NOT_FOUND = 1026,
    Status_WZC_FAILED_NET_SECURITY_MISMATCH = 1027,
    WIFI_DIAL_NO_AUTHENTIFICATION = 1028,
    WIFI_DIAL_NO_CAPABILITY = 1029,
    WLanProfileKeyAndEncryptionMismatch = 1030,
    WLanProfileNumberOfCharacters = 1031,
    dwError_TalvoZoDirectHSDial_UAM_AdmissionControlFalseFromPhpSite = 1032,
    dwError_TalvoZoDirectHSDial_UAM_CredValidationFailedFromPhpSite = 1033,
    dwError_TalvoZoDirectHSDial_UAM_LoginResultUnknown = 1034,
    dwError_TalvoZoDirectHSDial_UAM_LoginWithUnknownError = 1035,
    dwError_TalvoZoDirectHSDial_UAM_LookupTagsNotInjectedByPhpLogicFile = 1036,
    dwError_TalvoZoDirectHSDial_UAM_LookupTagsNotInjectedByWISPrTags = 1037,
    dwError_TalvoZoDirectHSDial_UAM_Notification_FLOWVIOLATION = 1038,
    dwError_TalvoZoDirectHSDial_UAM_Notification_IPVIOLATION = 1039,
    dwError_TalvoZoDirectHSDial_UAM_Notification_LOGFAILED = 1040,
    dwError_TalvoZoDirectHSDial_UAM_Notification_NOUAMSERVERS = 1041,
    dwError_TalvoZoDirectHSDial_UAM_Notification_PAYGOMSISDN = 1042,
    dwError_TalvoZoDirectHSDial_UAM_Notification_PHYVIOLATION = 1043,
    dwError_TalvoZoDirectHSDial_UAM_Notification_PROXYFAILED = 1044,
    dwError_TalvoZoDirectHSDial_UAM_Notification_RATEVIOLATION = 1045,
    dwError_TalvoZoDirectHSDial_UAM_Notification_SYSTEMFAILURE = 1046,
    dwError_TalvoZoDirectHSDial_UAM_PortalcheckFailedFromInjectedWISPr = 1047,
    dwError_TalvoZoDirectHSDial_UAM_RU3RespCodeWrongState = 1048,
    dwError_TalvoZoDirectHSDial_UAM_RU5RespCodeWrongState = 1049,
    dwError_TalvoZoDirectHSDial_UAM_RU7ForCredFrontAlgWrongState = 1050,
    dwError_TalvoZoDirectHSDial_UAM_RU7RespCodeWrongState = 1051,
    dwError_TalvoZoDirectHSDial_UAM_RU9RespCodeWrongState = 1052,
    dwError_TalvoZoDirectHSDial_UAM_ReasonRU3WrongState = 1053,
    dwError_TalvoZoDirectHSDial_UAM_ReasonUnescapeFailed = 1054,
    dwError_TalvoZoDirectHSDial_UAM_RespNoCredentials = 1055,
    dwError_TalvoZoDirectHSDial_UAM_VPNPasswordFalseFromPhpSite = 1056,
    dwError_TalvoZoDirectHSDial_UAM_WISPrSuccessTickedNodDone = 1057,
    dwError_VPN_PPP_authentication_error = 1058,
    dwError_VPN_The_remote_computer_did_not_respond = 1059,
  }

  /// <summary>
  /// Order follows the dial progress from offline through PPP and IP to online, then the WLAN web
  /// login steps; MAX marks the end and is not a state.
  /// </summary>
  public enum DialState
  {
    UNDEF,
    OFFLINE,
    PPP_START,
    PPP_OK,
    PPP_AUTHNAK,
    IP_ADDR_AVAIL,
    DNS_ADDR_AVAIL,
    ONLINE,
    WLANAUTH_START,
    WLANAUTH_OK,
    WLANAUTH_AUTHNAK,
    WLANAUTH_NAVIGATE,
    MAX
  }

  /// <summary>
  /// Values are explicit; invalid is 4 and sorts after all real engines.
  /// </summary>
  public enum DialerEngineType
  {
    TalvoZoHS = 0,
    WLanHS = 1,
    Ras = 2,
    Mbn = 3,
    invalid = 4,
    Telephony = 5,
    OpenVpn = 6,
    DNLinkResolver = 7,
    BrirenixFON = 8,
    LAN = 9,
    IPSec = 10,
    eMail = 11
  }

  /// <summary>
  /// Bits can be combined, e.g. RETRY | WLANCONFIG gives 5.
  /// </summary>
  [Flags]
  public enum ErrorActionFlags: uint
  {
    NONE = 0,
    RETRY = 1,
    CONFIG = 2,
    WLANCONFIG = 4,
    ErrorWIzzard = 8,
    WISPrManual = 16,
    Hangup_No = 32,
    Hangup_PortalLogin = 64
  }

  public enum ErrorType: uint
  {
    NONE = 0,
    CONFIG,
    ACCESSDATA,
    INSTALL
  }

  /// <summary>
  /// Explicit values; unknown is 0, so a default-initialised field reads as unknown.
  /// </summary>
  public enum HotSpotType
  {
    unknown = 0,
    Brirenix = 1,
    Brirenix_ICE = 2,
    Brirenix_FON = 3,
    talvozo = 4,
    Brirenix_BMW = 5,
    Brirenix_LH_Lounges = 6,
    Brirenix_Service = 7,
    Brirenix_Partner = 8,
    HTPrep = 9,
    HTPost = 10,
    talvozoDB = 11,
    talvozoUK = 12,
    O2European = 13,
    O2Global = 14
  }


  public interface IDialer
  {
    DialerEngineType Type { get; }

    DialResult Start();
    DialResult Stop();

    // for path where UI has to adjust app-parameters before dial is performed in case init of the dial-engine fails.
    DialResult PreCheckDialParam(DialParameter param, IntPtr Owner);

    DialResult Dial(DialParameter param, IDialerCallback callback);

    DialResult Break();

    DialResult Hangup();

    // if withSignal is false, signal cb's are not fired.
    DialResult Hangup(bool withSignal);

    DialResult Hangup(DialParameter param, IDialerCallback callback);

    /// <summary>
    /// Fills description, hint and number for a dial error; the Ex version also returns the error
    /// category and suggested actions.
    /// </summary>
    bool VerboseDialError(DialError DialError, DialParameter param, DialResult dialres, out string TextDesc, out string TextHint, out Int64 RxxNumber);

    bool VerboseDialErrorEx(DialError DialError, DialParameter param, DialResult dialres,
                            out string TextDesc, out string TextHint, out Int64 RxxNumber,
                            out ErrorType eErrType, out ErrorActionFlags eErrActionBitFlags);

    Boolean CreateProtocolElement(String Titel, String Value);
  }


  public interface IDialerCallback
  {
    void OnDialStateChanged(DialState eDialState);

    void OnOnlineStateChanged(OnlineState eOnlineState, DialError lDialError, DialResult DialResult);

    void OnSubentryStateChanged(SubEntryState eSubentryState);

    void OnProgressMsg(String bStatusMsg, String bProgressMsg);

    void OnMessage(String message);

    void OnDialResult(DialResult dialResult);
  }


  /// <summary>
  /// Internal counterpart of IDialer implemented by each dial engine.
  /// </summary>
  interface IDialerEngine
  {
    DialResult Start();

    DialResult Stop();

    DialResult PreCheckDialParam(DialParameter dialParamter, IntPtr Owner);

    DialResult Dial(DialParameter dialParamter);

    DialResult Hangup();

    DialResult Break();

    DialResult Hangup(DialParameter param);

    // called from Dialer core with parameter CB2 ui
    // if withSignal is false, signal cb's are not fired.
    DialResult Hangup(bool withSignal);

    DialerEngineType DialerEngineType { get; }

    Int64 GetLastErrorExtInfo(out System.Net.WebExceptionStatus plExtrror, out String pszBuffer);

    Fendavel.MSystemHlp.OS.SystemErrorCodes GetIPaddresses(out System.Net.IPAddress adapter, out System.Net.IPAddress server);

  } // IDialerEngine


}
