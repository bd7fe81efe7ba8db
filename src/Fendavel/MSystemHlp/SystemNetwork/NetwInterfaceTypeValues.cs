namespace Fendavel.MSystemHlp.SystemNetwork
{
    /// <summary>
    /// Kind of a network interface: the IANA ifType of the adapter (as Win32_NetworkAdapter and
    /// GetAdaptersAddresses report it), plus the program's own kinds above 0x10000.
    /// </summary>
    public enum NetwInterfaceTypeValues
    {
        Other = 1,
        Ethernet = 6,
        FastEther = 62,
        FastEtherFX = 69,
        IEEE80211 = 71,
        Ieee80211 = IEEE80211,
        GigabitEthernet = 117,
        IEEE80216WMAN = 237,
        WWANPP = 243,
        Wwanpp = WWANPP,
        WWANPP2 = 244,
        Wwanpp2 = WWANPP2,
        /// <summary>A mobile broadband adapter known through the Mobile Broadband API.</summary>
        Mbn = 0x10001,
        /// <summary>A WLAN adapter that reports itself as Ethernet (802.3 emulation of older WLAN drivers).</summary>
        Ethernet80211 = 0x10002,
        /// <summary>The router's WLAN, configured over TR-064.</summary>
        WLANBasedTR64 = 0x10003,
    }
}
