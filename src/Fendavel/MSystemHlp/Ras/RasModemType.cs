namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// Kind of device of a phone-book entry, from its device type.
    /// </summary>
    public enum RasModemType
    {
        Unknown = 0,
        Modem = 1,
        Isdn = 2,
        PPPoE = 3,
        Vpn = 4,
        Other = 5
    }
}
