namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// Where "dial whenever a network connection is not present" (Internet Settings, EnableAutodial) is switched on.
    /// </summary>
    public enum InetAutodialOptions
    {
        None = 0,
        CurrentUser = 1,
        LocalMachine = 2
    }
}
