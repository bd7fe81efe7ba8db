namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// MBN_PROVIDER_STATE of mbnapi.h.
    /// </summary>
    [System.Flags]
    public enum MbnProviderState
    {
        None = 0,
        Home = 0x1,
        Forbidden = 0x2,
        Preferred = 0x4,
        Visible = 0x8,
        Registered = 0x10
    }
}
