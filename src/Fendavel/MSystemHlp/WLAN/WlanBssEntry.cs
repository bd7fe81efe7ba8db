namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_BSS_ENTRY (WlanApiHelper.WlanGetNetworkBssList): one access point an adapter sees.
    /// </summary>
    public struct WlanBssEntry
    {
        public string dot11Ssid;
        public byte[] dot11Bssid;
        public Dot11BssType dot11BssType;
        public int lRssi;
        public uint uLinkQuality;
        public ushort usCapabilityInformation;
        /// <summary>Channel centre frequency in kHz.</summary>
        public uint ulChCenterFrequency;
        /// <summary>Rates in 500 kbit/s units; the high bit marks a basic rate.</summary>
        public ushort[] usRateSet;
    }
}
