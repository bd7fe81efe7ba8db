namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WLAN_CONNECTION_ATTRIBUTES (wlan_intf_opcode_current_connection): state and profile of an adapter's connection.
    /// </summary>
    public struct WlanConnectionAttributes
    {
        public WlanInterfaceState isState;
        public WlanConnectionMode wlanConnectionMode;
        public string strProfileName;
        public string dot11Ssid;
        public byte[] dot11Bssid;
    }
}
