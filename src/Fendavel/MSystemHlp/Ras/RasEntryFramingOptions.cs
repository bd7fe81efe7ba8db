namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// dwFramingProtocol of a phone-book entry (RASFP_* of ras.h).
    /// </summary>
    [System.Flags]
    public enum RasEntryFramingOptions
    {
        None = 0,
        Ppp = 0x00000001,
        Slip = 0x00000002,
        Ras = 0x00000004
    }
}
