namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// MBN_DATA_CLASS of mbnapi.h: the data services of a provider or device.
    /// </summary>
    [System.Flags]
    public enum MbnDataClass
    {
        None = 0,
        Gprs = 0x1,
        Edge = 0x2,
        Umts = 0x4,
        Hsdpa = 0x8,
        Hsupa = 0x10,
        Lte = 0x20,
        OneXRtt = 0x10000,
        OneXEvdo = 0x20000,
        OneXEvdoRevA = 0x40000,
        Custom = unchecked((int)0x80000000)
    }
}
