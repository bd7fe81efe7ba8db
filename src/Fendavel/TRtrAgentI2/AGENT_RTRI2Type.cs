namespace TRtrAgentI2
{
    /// <summary>
    /// Kind of router found by DoTR64Detect: UNKNOWN until a detect has read the device info over the RPC service.
    /// </summary>
    public enum AGENT_RTRI2Type
    {
        UNKNOWN,
        TR64I2,
    }
}
