using Fendavel.MSystemHlp.WLAN;
using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// Reduces the encryption of a found network or of a profile to the flat encryption type the
    /// lists show with its lock image.
    /// </summary>
    public static class ConverterWLanBssidEncType2Image
    {
        /// <summary>
        /// The encryption that the service reports for a network (BSSID).
        /// </summary>
        public static WLanBssidFlatEncType ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(WL802Dot11EcryptType encryptType)
        {
            switch (encryptType)
            {
                case WL802Dot11EcryptType.None:
                    return WLanBssidFlatEncType.Open;
                case WL802Dot11EcryptType.WEP:
                    return WLanBssidFlatEncType.WEP;
                case WL802Dot11EcryptType.WPA:
                    return WLanBssidFlatEncType.WPA;
                case WL802Dot11EcryptType.WPA2:
                case WL802Dot11EcryptType.WPA_WPA2:
                    return WLanBssidFlatEncType.WPA2;
                default:
                    return WLanBssidFlatEncType.Unknown;
            }
        }

        /// <summary>
        /// The cipher of a WLAN profile (pre-shared key profiles: TKIP is WPA, CCMP is WPA2).
        /// </summary>
        public static WLanBssidFlatEncType ConvertDot11CipherAlgorithm2FlatEncType(Dot11CipherAlgorithm cipher)
        {
            switch (cipher)
            {
                case Dot11CipherAlgorithm.None:
                    return WLanBssidFlatEncType.Open;
                case Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP40:
                    return WLanBssidFlatEncType.WEP64;
                case Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP104:
                case Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP:
                    return WLanBssidFlatEncType.WEP;
                case Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_TKIP:
                    return WLanBssidFlatEncType.WPA_PSK;
                case Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_CCMP:
                    return WLanBssidFlatEncType.WPA2_PSK;
                default:
                    return WLanBssidFlatEncType.Unknown;
            }
        }
    }
}
