using WLanBssidFlatEncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType;

namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The name of a flat encryption type as the lists show it.
    /// </summary>
    public static class ConverterWLanBssidEncType2Text
    {
        public static string ConvertEncType2Text(WLanBssidFlatEncType encType)
        {
            switch (encType)
            {
                case WLanBssidFlatEncType.Open:
                    return "Keine";
                case WLanBssidFlatEncType.WEP:
                    return "WEP";
                case WLanBssidFlatEncType.WEP64:
                    return "WEP (64 Bit)";
                case WLanBssidFlatEncType.WPA:
                    return "WPA";
                case WLanBssidFlatEncType.WPA_PSK:
                    return "WPA-PSK";
                case WLanBssidFlatEncType.WPA2:
                    return "WPA2";
                case WLanBssidFlatEncType.WPA2_PSK:
                    return "WPA2-PSK";
                case WLanBssidFlatEncType.Unknown:
                case WLanBssidFlatEncType.UnknownHS:
                    return "Unbekannt";
                default:
                    return string.Empty;
            }
        }
    }
}
