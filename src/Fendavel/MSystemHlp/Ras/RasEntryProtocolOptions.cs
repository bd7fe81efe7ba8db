namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// dwfNetProtocols of a phone-book entry (RASNP_* of ras.h).
    /// </summary>
    [System.Flags]
    public enum RasEntryProtocolOptions : uint
    {
        None = 0,
        NetBEUI = 0x00000001,
        Ipx = 0x00000002,
        Ip = 0x00000004,
        Ipv6 = 0x00000008
    }
}
