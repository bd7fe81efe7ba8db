namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// WPS Config Methods attribute (Wi-Fi Simple Configuration) of a visible access point.
    /// </summary>
    [System.Flags]
    public enum WLWpsConfigMethods
    {
        None = 0,
        Usba = 0x0001,
        Ethernet = 0x0002,
        Label = 0x0004,
        Display = 0x0008,
        ExternalNfcToken = 0x0010,
        IntegratedNfcToken = 0x0020,
        NfcInterface = 0x0040,
        PushButton = 0x0080,
        Keypad = 0x0100
    }
}
