namespace ObmeRia.View.ValueConverter
{
    /// <summary>
    /// The WLAN security of the router from its TR-064 beacon type.
    /// </summary>
    public static class ConverterTR64WLANBeacon2String
    {
        public static string TR64WLANBeacon2String(string beaconType)
        {
            switch (beaconType)
            {
                case null:
                case "":
                    return string.Empty;
                case "None":
                    return "Keine";
                case "Basic":
                    return "WEP";
                case "WPA":
                    return "WPA";
                case "11i":
                    return "WPA2";
                case "WPAand11i":
                    return "WPA/WPA2";
                default:
                    return beaconType;
            }
        }
    }
}
