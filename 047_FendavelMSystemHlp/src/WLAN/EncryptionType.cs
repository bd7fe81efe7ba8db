namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Flat encryption type of a WLAN.
    /// </summary>
    public enum EncryptionType
    {
        none = 0,
        wep = 1,
        wpa = 2,
        wpa2 = 3
    }
}
