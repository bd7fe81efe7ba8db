namespace ObmeRia.MView
{
    /// <summary>
    /// Known hotspot networks that the lists show before they are in reach; the names are parsed from the hotspot data.
    /// Names that callers use for the same meaning carry its value.
    /// </summary>
    public enum HotSpotFakeSSID
    {
        NonFakeSSID = 0,
        Unknown,
        Standard,
        HotSpotFake_SSID_Name,
        T_HOTSPOT,
        talvozo,
        TalvoZoUK,
        TalvoZoDB,
        Brirenix,
        Brirenix_FON,
        Brirenix_ICE,
        Brirenix_BMW,
        Brirenix_LH_Lounges,
        Fon,
        FonHotspot,
        Ice,
        Airport,
        IPhone,
        Numeri,
        WLANToGo,
        O2OnlineToGlobal,
        O2OnlineToEuropean,
        unknown = Unknown,
        TalvoZo = talvozo
    }
}
