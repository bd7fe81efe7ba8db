namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Encryption of a router WLAN profile file (WlanObleNorProfile); names of the same setting share one value.
    /// </summary>
    public enum WLanObleNorEncryption
    {
        None = 0,
        WPA_none = None,
        WL_802_1x_OFF = None,
        WEP = 1,
        Open_WEP = WEP,
        WPA = 2,
        Wpa = WPA,
        WPA_PSK = WPA,
        WPAPSK = WPA,
        WPA2 = 3,
        Wpa2 = WPA2,
        WPA2_PSK = WPA2,
        WPA2PSK = WPA2,
        WPA_Mis = 4,
        Mixed = WPA_Mis,
        WPAPSK_WPA2PSK = WPA_Mis
    }
}
