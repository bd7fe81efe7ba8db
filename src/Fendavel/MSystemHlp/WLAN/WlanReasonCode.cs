namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_REASON_CODE values of wlanapi.h; the program's own names stand for the wlanapi code of the same meaning,
    /// short names are aliases of the full names.
    /// </summary>
    public enum WlanReasonCode : uint
    {
        WLAN_REASON_CODE_SUCCESS = 0,
        Success = WLAN_REASON_CODE_SUCCESS,
        reason_success = WLAN_REASON_CODE_SUCCESS,
        WLAN_REASON_CODE_UNKNOWN = 0x10001,
        Unknown = WLAN_REASON_CODE_UNKNOWN,
        WLAN_REASON_CODE_PROFILE_NOT_COMPATIBLE = 0x20002,
        PROFILE_NOT_COMPATIBLE = WLAN_REASON_CODE_PROFILE_NOT_COMPATIBLE,
        WLAN_REASON_CODE_KEY_MISMATCH = 0x2800D,
        KEY_MISMATCH = WLAN_REASON_CODE_KEY_MISMATCH,
        WLAN_REASON_CODE_ASSOCIATION_FAILURE = 0x38002,
        WLAN_REASON_CODE_ASSOCIATION_TIMEOUT = 0x38003,
        ASSOCIATION_TIMEOUT = WLAN_REASON_CODE_ASSOCIATION_TIMEOUT,
        /// <summary>SECURITY_FAILURE: the access point refused the association for its security settings.</summary>
        WLAN_REASON_CODE_ASSOCIATION_RESPONSE_802_11 = 0x38006,
        WLAN_REASON_CODE_SECURITY_TIMEOUT = 0x38007,
        SECURITY_TIMEOUT = WLAN_REASON_CODE_SECURITY_TIMEOUT,
        /// <summary>DRIVER_DISCONNECTED: the adapter's driver went away (e.g. unloaded on hang-up or standby).</summary>
        WLAN_REASON_CODE_UNLOAD = 0x3800B,
        /// <summary>INVALID_PROFILE_SCHEMA.</summary>
        WLAN_REASON_CODE_BAD_PROFILE = 0x80001,
        WLAN_REASON_CODE_MSMSEC_MIXED_CELL = 0x40019,
        /// <summary>MSMSEC_AUTH_SUCCESS_TIMEOUT: the peer did not complete the authentication.</summary>
        WLAN_REASON_CODE_MSMSEC_PEER_STA_AUTHEN_FAILURE = 0x48003,
        WLAN_REASON_CODE_MSMSEC_KEY_SUCCESS_TIMEOUT = 0x48005,
        MSMSEC_KEY_SUCCESS_TIMEOUT = WLAN_REASON_CODE_MSMSEC_KEY_SUCCESS_TIMEOUT,
        WLAN_REASON_CODE_MSMSEC_PSK_MISMATCH_SUSPECTED = 0x48014,
        MSMSEC_PSK_MISMATCH_SUSPECTED = WLAN_REASON_CODE_MSMSEC_PSK_MISMATCH_SUSPECTED
    }
}
