namespace ObmeRia.MView
{
    /// <summary>
    /// Detection state of the router.
    /// </summary>
    public enum MVRouterVisibility
    {
        NotInit = 0,
        Error,
        Detected,
        NotDetected,
        Active,
        Standard,
        Editor
    }
}
