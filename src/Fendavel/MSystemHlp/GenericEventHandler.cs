namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// An event handler that gets only its event data; raised asynchronously with BeginInvoke by the
    /// scanners and workers.
    /// </summary>
    public delegate void GenericEventHandler<T>(T e);
}
