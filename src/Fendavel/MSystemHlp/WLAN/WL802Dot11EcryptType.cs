namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Encryption of a visible WLAN as the service reports it.
    /// </summary>
    public enum WL802Dot11EcryptType
    {
        None = 0,
        WEP = 1,
        WPA = 2,
        WPA2 = 3,
        WPA_WPA2 = 4,
        Other = 5
    }
}
