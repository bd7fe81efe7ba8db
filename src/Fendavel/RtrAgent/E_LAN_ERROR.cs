namespace Fendavel.RtrAgent
{
    /// <summary>
    /// Error codes of the web-UI dialers beside the network/exception codes of CSpeedPortDial.errorHandler.
    /// </summary>
    public enum E_LAN_ERROR
    {
        /// <summary>The status page holds none of the DSL status lines.</summary>
        ERR_NO_DSL_STATUS_ZERO = 1,
    }
}
