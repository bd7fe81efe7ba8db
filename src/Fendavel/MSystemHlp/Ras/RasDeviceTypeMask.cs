namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// RAS device types (RASDT_* of ras.h) as a mask for enumerating devices.
    /// </summary>
    [System.Flags]
    public enum RasDeviceTypeMask
    {
        None = 0,
        Modem = 1,
        RASDT_Modem = Modem,
        ISDN = 2,
        RASDT_Isdn = ISDN,
        PPPoE = 4,
        RASDT_PPPoE = PPPoE,
        RAS_DEVICE_TYPE_PPPOE = PPPoE,
        VPN = 8
    }
}
