namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Result of WlanApiHelper.WlanIsApiAvailable: whether the WLAN API and its service can be used.
    /// Names of the same state share one value.
    /// </summary>
    public enum WlanApiAvailability
    {
        Available = 0,
        IsApiAvailable = Available,
        WlanApiAvivaliable = Available,
        PartiallyAvailable = 1,
        Available_NoAdapter = 2,
        ApiInitializing = 3,
        ErrorNotReady = ApiInitializing,
        WlanApiNotAvailable_TemporarilyUnavailable = ApiInitializing,
        WlanApiMissing = 4,
        WLAN_API_NOT_AVAILABLE = WlanApiMissing,
        WlanApiNotAvailable = WlanApiMissing,
        NotAvailable = WlanApiMissing,
        WlanApiNotAvailable_XpSp2NoWlanApiInstalled = WlanApiMissing,
        WPA2FixMissing = 5,
        WlanApiNotAvailable_XpSp2NoWpa2PatchInstalled = WPA2FixMissing,
        ServiceNotRunning = 6,
        WLAN_SVC_NOT_RUNNING = ServiceNotRunning,
        WlanApiNotAvailable_ZeroConfigNotRunning = ServiceNotRunning,
        CouldNotGetApiAvailability = 7,
        WLAN_API_UNCECKED = CouldNotGetApiAvailability,
        UnknownError = 8,
        ErrorNotApplicable = 9,
        LimitedService = 10,
        ErrorRemoteSessionLimitExceeded = 11,
        WLAN_SVC_ERROR = 12,
        WLAN_SVC_NO_PROCESSID = 13,
        WLAN_API_PROTECTED_API_NOT_AVAILABLE = 14,
        WLAN_SVC_RUN_OR_NOT_UNCLEAR = 15,
        NotSupported = 16
    }
}
