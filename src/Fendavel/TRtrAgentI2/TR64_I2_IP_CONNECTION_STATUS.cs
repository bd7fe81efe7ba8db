namespace TRtrAgentI2
{
    /// <summary>
    /// Status of the WAN IP interface as the router reports it (TR64I2StatusResult.GetStatus_IP_WAN).
    /// </summary>
    public enum TR64_I2_IP_CONNECTION_STATUS
    {
        Unconfigured,
        Connecting,
        Authenticating,
        Connected,
        Disconnecting,
        Disconnected,
        UNKNOWN,
    }
}
