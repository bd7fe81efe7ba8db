namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// keyType of the sharedKey element of a WLAN profile.
    /// </summary>
    public enum WLanKeyType
    {
        None = 0,
        NetworkKey = 1,
        PassPhrase = 2
    }
}
