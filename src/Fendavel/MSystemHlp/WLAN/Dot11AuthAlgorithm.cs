namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// DOT11_AUTH_ALGORITHM of windot11.h; NONE (0) is a profile without authentication setting.
    /// </summary>
    public enum Dot11AuthAlgorithm : uint
    {
        DOT11_AUTH_ALGO_NONE = 0,
        DOT11_AUTH_ALGO_80211_OPEN = 1,
        Open = DOT11_AUTH_ALGO_80211_OPEN,
        Dot11_Auth_Algo_80211_Open = DOT11_AUTH_ALGO_80211_OPEN,
        DOT11_AUTH_ALGO_80211_SHARED_KEY = 2,
        DOT11_AUTH_ALGO_WPA = 3,
        DOT11_AUTH_ALGO_WPA_PSK = 4,
        WPAPSK = DOT11_AUTH_ALGO_WPA_PSK,
        Dot11_Auth_Algo_WPA_PSK = DOT11_AUTH_ALGO_WPA_PSK,
        DOT11_AUTH_ALGO_WPA_NONE = 5,
        DOT11_AUTH_ALGO_RSNA = 6,
        DOT11_AUTH_ALGO_RSNA_PSK = 7,
        WPA2PSK = DOT11_AUTH_ALGO_RSNA_PSK,
        Dot11_Auth_Algo_RSNA_PSK = DOT11_AUTH_ALGO_RSNA_PSK
    }
}
