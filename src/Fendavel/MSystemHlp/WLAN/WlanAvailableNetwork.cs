namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_AVAILABLE_NETWORK (WlanApiHelper.WlanGetAvailableNetworkList): a network an adapter sees, with the
    /// profile that matches it and its security.
    /// </summary>
    public struct WlanAvailableNetwork
    {
        public const uint FlagConnected = 1;
        public const uint FlagHasProfile = 2;

        public string strProfileName;
        public string dot11Ssid;
        public Dot11BssType dot11BssType;
        public bool bNetworkConnectable;
        public uint wlanSignalQuality;
        public bool bSecurityEnabled;
        public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
        public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
        public uint dwFlags;
    }
}
