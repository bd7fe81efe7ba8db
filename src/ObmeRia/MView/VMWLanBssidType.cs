namespace ObmeRia.MView
{
    /// <summary>
    /// Kind of a WLAN network (BSSID) in the lists.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMWLanBssidType
    {
        WLanBssidTypeNone = 0,
        WLanBssidTypeInfrastructure,
        WLanBssidTypeAdhoc,
        WLanAP,
        WLANPlainBssid,
        Hotspot,
        TMobHS,
        TalvoZoHSBssid,
        UnknownHS,
        Unknown,
        CONNECTED,
        NOTHING = WLanBssidTypeNone,
        VMWLBT_AP_INFRASTRUCTURE = WLanBssidTypeInfrastructure,
        Ap = WLanAP,
        undefined = Unknown
    }
}
