namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// DOT11_RADIO_STATE of windot11.h.
    /// </summary>
    public enum WLanDot11RadioState
    {
        Unknown = 0,
        On = 1,
        Off = 2
    }
}
