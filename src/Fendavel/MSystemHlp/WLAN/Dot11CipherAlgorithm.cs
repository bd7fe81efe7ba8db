namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// DOT11_CIPHER_ALGORITHM of windot11.h.
    /// </summary>
    public enum Dot11CipherAlgorithm : uint
    {
        None = 0,
        DOT11_CIPHER_ALGO_NONE = None,
        Dot11_Cipher_Algo_None = None,
        DOT11_CIPHER_ALGO_WEP40 = 1,
        DOT11_CIPHER_ALGO_TKIP = 2,
        TKIP = DOT11_CIPHER_ALGO_TKIP,
        Dot11_Cipher_Algo_TKIP = DOT11_CIPHER_ALGO_TKIP,
        DOT11_CIPHER_ALGO_CCMP = 4,
        CCMP = DOT11_CIPHER_ALGO_CCMP,
        Dot11_Cipher_Algo_CCMP = DOT11_CIPHER_ALGO_CCMP,
        DOT11_CIPHER_ALGO_WEP104 = 5,
        DOT11_CIPHER_ALGO_WEP = 0x101,
        WEP = DOT11_CIPHER_ALGO_WEP,
        Dot11_Cipher_Algo_WEP = DOT11_CIPHER_ALGO_WEP
    }
}
