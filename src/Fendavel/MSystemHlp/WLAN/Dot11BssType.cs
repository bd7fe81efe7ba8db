namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// DOT11_BSS_TYPE of windot11.h.
    /// </summary>
    public enum Dot11BssType
    {
        Infrastructure = 1,
        INFRASTRUCTURE = Infrastructure,
        DOT11_BSS_TYPE_INFRASTRUCTURE = Infrastructure,
        Independent = 2,
        Any = 3
    }
}
