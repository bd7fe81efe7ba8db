namespace ObmeRia.MView
{
    /// <summary>
    /// Kind of a connection in the connection lists and the dialers.
    /// Names that callers use for the same meaning carry its value.
    /// </summary>
    public enum VMConnectionType
    {
        None = 0,
        LAN,
        WLAN,
        WLANProfile,
        WLANBssid,
        WLANThirdParty,
        WLANHOTSPOT,
        HotSpot,
        HotSpotFake,
        TalvozoHS,
        BrirenixHotSpot,
        ConnectionTypeWLanHS,
        ConnectionTypeWLanHSUnknown,
        RAS,
        Rasd,
        VMCT_PPPoE_DSL,
        MBN,
        MbnState,
        Mobile,
        CellSpeedsticky,
        GPRSOverUSB,
        VPN,
        CnfSummaryWLAN,
        CnfSummaryDialUp,
        T4Y,
        TrueLayer3,
        Generic_Fixed,
        BoxNet,
        AdapterPHY,
        ActiveWLAN,
        ActiveVirtual,
        ActiveLAN,
        Wlan = WLAN,
        ConnectionTypeWLan = WLAN,
        VMCT_WLAN = WLAN,
        WlanProfile = WLANProfile,
        ConnectionTypeRas = RAS,
        RASENTRY = RAS,
        ConnectionTypeMbn = MBN,
        WLAN_HotSpotFake = HotSpotFake,
        ThridPartyWifi = WLANThirdParty,
        NETCONFIGURATION_3RD_PARTY = WLANThirdParty,
        Ethernet = LAN
    }
}
