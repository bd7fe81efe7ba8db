namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// A WLAN profile as wlanapi stores it (WLANProfile XML, see WlanProfileXMLConverter), with the flags
    /// and the access that WlanGetProfile reports for it.
    /// </summary>
    public class WLanProfile
    {
        public string Name { get; set; }
        public string SSID { get; set; }
        public bool NonBroadcast { get; set; }
        public Dot11BssType ConnectionType { get; set; } = Dot11BssType.Infrastructure;
        public WLanProfileConnectionMode ConnectionMode { get; set; } = WLanProfileConnectionMode.Manual;
        public Dot11AuthAlgorithm Authentication { get; set; }
        public Dot11CipherAlgorithm Encryption { get; set; }
        public string KeyMaterial { get; set; }
        public bool SharedKeyProtected { get; set; }
        public int KeyIndex { get; set; }
        public WlanProfileFlags ProfileFlags { get; set; }
        public WlanAccessFlags AccessFlags { get; set; }
    }
}
