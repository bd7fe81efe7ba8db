namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// MBN_PIN_TYPE of mbnapi.h.
    /// </summary>
    public enum MbnPinType
    {
        none = 0,
        custom = 1,
        pin1 = 2,
        pin2 = 3,
        deviceSimPin = 4,
        deviceFirstSimPin = 5,
        networkPin = 6,
        networkSubsetPin = 7,
        svcProviderPin = 8,
        corporatePin = 9,
        subsidyLock = 10
    }
}
