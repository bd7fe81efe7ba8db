namespace ObmeRia.MView
{
    /// <summary>
    /// Detection state of a network device or share.
    /// </summary>
    public enum MVNetworkDeviceVisibility
    {
        NotInit = 0,
        Error,
        Detected,
        NotDetected,
        Visible,
        NotVisible,
        Hidden,
        InActive,
        Complete,
        IPMacVisibilityAvailable,
        MOUNTABLE,
        EXISTENT,
        Unreachable
    }
}
