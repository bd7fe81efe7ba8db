namespace ObmeRia.MView
{
    /// <summary>
    /// State of a connection as the views show it.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum VMConnectionState
    {
        None = 0,
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        WaitingForIP,
        Online,
        Offline,
        L2MediaWLanDown,
        Up,
        NotPresent,
        Ethernet,
        Captive,
        connecting = Connecting,
        connected = Connected
    }
}
