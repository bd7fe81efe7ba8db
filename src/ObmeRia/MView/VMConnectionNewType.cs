namespace ObmeRia.MView
{
    /// <summary>
    /// Kind of a connection offered for a new setup.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMConnectionNewType
    {
        Undef = 0,
        Dummy,
        WLAN,
        WLansWithWPS,
        WLANAvail,
        HotspotAvail,
        TMhs,
        Router,
        UnknownDefaultGW,
        UnconfSPRouter,
        NonConectedRouter,
        Speedport_AAK,
        Speedport_NoAAK,
        LANDSL,
        XDSL,
        ISDNModem,
        DialUp,
        ConnectionSpecial_Unknown,
        ConnectionManual_ISDNModem,
        ConnectionMADVPN_TalvoZoHS,
        ConnectionCurrent_WLAN,
        ConnectionCurrent_TalvoZoHS,
        ConnectionCurrent_LANDSLRouter,
        ConnectionCurrent_LANDSLPPPoE,
        ConnectionCurrent_ISDNModem,
        ConnectionCurrent_Browser,
        undefined = Undef
    }
}
