namespace ObmeRia.MView
{
    /// <summary>
    /// Dial options of a connection, with the values of the RAS entry's custom dial options
    /// (0: none).
    /// </summary>
    public enum VMCustomDialOptions
    {
        UseWin32Dialer = 1,
        UseBuildInNdisUio = 2
    }
}
