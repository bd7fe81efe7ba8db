namespace MCommon.Dialer
{
  /// <summary>
  /// MAX marks the end and is not a state.
  /// </summary>
  public enum OnlineState
  {
    UNDEF,
    OFFLINE,
    CONNECTING,
    ONLINE,
    DISCONNECTING,
    TIMEOUT,
    OFFLINE_RETRY,
    MAX
  }

  public enum SubEntryState
  {
    UNDEF,
    ADDED,
    REMOVED,
    MAX
  }

  /// <summary>
  /// undef is -1 so the first real state, STARTSERVICE, is 0.
  /// </summary>
  public enum WLANCONNSTATE
  {
    undef = -1,
    STARTSERVICE,             //0x00000000	Wireless LAN service started.
    SERVICESTARTED,           //0x00000001	Wireless LAN service was not started.
    CONNECTDEVICE,            //0x00000002	Connecting to the device.
    DEVICECONNECTED,          //0x00000003	Connected to the device.
    ALLDEVICESCONNECTED,      //0x00000004	All devices are connected to their configured access points.
    AUTHENTICATE,             //0x00000005	A security or other type of authentication is in progress.
    AUTHNOTIFY,               //0x00000006	Messages may be received on the supplicant_notification member
    AUTHSAMSECURE,            //0x00000007	A specific authentication attempt succeeded.
    AUTHENTICATED,            //0x00000008	Successfully authenticated (with the wireless AP).
    CONNECTED,                //0x00000009	Connected.
    DISCONNECTED,             //0x0000000A	Unable to connect to the network.
    DISCONNECTING             //0x0000000B	Disconnecting (from wireless AP)
  }

  /// <summary>
  /// WISPr2 provisioning process error codes
  /// </summary>
  public enum WLANERRES
  {
    /// <summary>
    /// NONE and SUCCESS share 0 and cannot be told apart.
    /// </summary>
    NONE = 0,
    SUCCESS = 0,
    USERBREAK = 104,
    FAIL = 109,
    NOTCONNECTED = 110,
    STILLCONNECTED = 112,
    TIMEOUT = 113,
    NOMEM = 114,
    /// <summary>
    /// NOIPADDR is 115 and the WPA codes are built as 115 plus an offset, e.g. 115 + 58 = 173.
    /// </summary>
    NOIPADDR = 115,
    UNEXP_NET_ERR = 117,
    WPAX_INCOMPATIBLE_SETTINGS = (115 + 58),  //wireless key might be missing
    WPAX_AUTHTIMEOUT = (115 + 59),
    /// <summary>
    /// 125 + 676 = 801, 125 + 698 = 823, 125 + 705 = 830.
    /// </summary>
    PARSING = (125 + 676),
    NAVIGATE_NOTOK = (125 + 698),
    EXPECTEDREDIRECTIONMISSES = (125 + 705),
    /// <summary>
    /// 945 + 156 = 1101, just before the HTTPS certificate codes starting at 1102.
    /// </summary>
    PROVSESSHANDLERIDNOTSUPP = (945 + 156), // ProvisioningSessionHandlerId not supported: unknown plugin
    PROVIDERHTTPSCERTEXPINVAL = 1102,
    PROVIDERHTTPSCERTINVALID = 1103,
    PROVIDERHTTPDOMAININVALID = 1104,
    WLANAPIERROR = 1252,
    LOGINDATAMISSING = 1320,
    TALVOZO_WRONGCREDENTIALS = 1330,
    TALVOZO_ACCESSNOTGRANTED = 1331,
    TALVOZO_NOMOREACCOUNT = 1332,
    TALVOZO_SYSERROR = 1333,
    TALVOZO_OTHER = 1334,
    WLANAPI_CONNECTIONATTEMPTFAIL = 1403,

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
    //
    // Mapping the FON Error Codes to the Client Error Codes: 90x  --> Bereich:<1500 bis 1507>
    //
    SELROLIA_FON_LOGINFAILED_900_NOT_AUTHORIZED = 1500,
    SELROLIA_FON_LOGINFAILED_901_NOT_ENOUGH_CREDIT = 1501,
    SELROLIA_FON_LOGINFAILED_902_USER_NOT_FOUND = 1502,
    SELROLIA_FON_LOGINFAILED_903_USER_IN_THE_BLACKLIST = 1503,
    SELROLIA_FON_LOGINFAILED_904_NO_SUCH_USER = 1504,
    SELROLIA_FON_LOGINFAILED_90x = 1505,
    SELROLIA_FON_LOGINFAILED_906_REQUEST_DENIED = 1506,
    SELROLIA_FON_LOGINFAILED_907_REQUEST_DENIED = 1507,
  }
}
