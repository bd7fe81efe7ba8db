namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// dwType of a phone-book entry (RASET_* of ras.h), and the WLAN connections that the program lists beside them.
    /// </summary>
    public enum RasEntryTypes
    {
        RASET_Phone = 1,
        Phone = RASET_Phone,
        RASET_Vpn = 2,
        RASET_Direct = 3,
        RASET_Internet = 4,
        RASET_Broadband = 5,
        Broadband = RASET_Broadband,
        WifiSpeedportConnection = 100,
        ExternalWifiConnection = 101
    }
}
