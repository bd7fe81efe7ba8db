namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// The router's own (source-specific) TR-064 error codes that the older router wrapper
    /// (TRTRAgentClientWrapper) tells apart in a CPEERROR result. Their values are not in the repository:
    /// the members take numbers above any code a TR-064 fault carries (at most four digits), so none of
    /// them matches a real reply and such a reply goes the wrapper's general CPEError way until the values
    /// are known.
    /// </summary>
    public enum E_TR64_SOURCESPECIFIC_ERROR : uint
    {
        ST_ACCESS_DENIED = 0x10000,
        ST_ALREADY_CONNECTED,
        ST_MEM_ALLOC,
        ST_NO_SPACE,
        ST_PARAMETER,
        ST_SESSION_BLOCKING,
        ST_SESSION_PENDING,
        ST_SESSION_RUNNING,
        ST_WLAN_MAX_CLIENT_COUNT_REACHED
    }
}
