namespace ObmeRia.MView
{
    /// <summary>
    /// Device kind found over HTTP.
    /// Names that callers use for the same state carry its value.
    /// </summary>
    public enum MVNetworkDeviceHTTPDeviceType
    {
        none = 0,
        Speedport_Router,
        Speedport_W_100_Bridge,
        Speedport_W_100_Bridge_RouterAdapter,
        Speedport_W_100_Bridge_MediaReceiverAdapter,
        FRITZ_Box,
        NOT_ASSIGNED = none
    }
}
