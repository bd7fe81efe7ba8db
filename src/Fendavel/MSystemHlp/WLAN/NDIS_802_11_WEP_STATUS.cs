namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// NDIS_802_11_WEP_STATUS of ntddndis.h.
    /// </summary>
    public enum NDIS_802_11_WEP_STATUS
    {
        WEPEnabled = 0,
        WEPDisabled = 1,
        WEPKeyAbsent = 2,
        WEPNotSupported = 3,
        Encryption2Enabled = 4,
        Encryption2KeyAbsent = 5,
        Encryption3Enabled = 6,
        Encryption3KeyAbsent = 7
    }
}
