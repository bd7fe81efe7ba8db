namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// How the WEP keys of a router WLAN profile file are written.
    /// </summary>
    public enum WlanObleNorWepKeyMode
    {
        Ascii = 0,
        Hexadecimal = 1,
        HexaDecimal = Hexadecimal
    }
}
