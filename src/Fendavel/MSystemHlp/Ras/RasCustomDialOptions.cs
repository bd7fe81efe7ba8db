namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// How the program dials a phone-book entry: through Windows, through its own PPPoE dialer, or not at all because a custom dial DLL owns it.
    /// </summary>
    public enum RasCustomDialOptions
    {
        None = 0,
        UseWin32Dialer = 1,
        UseBuildInNdisUio = 2
    }
}
