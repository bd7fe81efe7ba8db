namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Security level of an Internet Explorer zone: the URLTEMPLATE value of the zone's CurrentLevel
    /// (Zones\n in the Internet Settings), or what SystemInfos reads besides it.
    /// </summary>
    public enum IESecurityLevel
    {
        ZONE_C_CUSTOM = 0x00000,
        ZONE_L_LOW = 0x10000,
        ZONE_M_MEDIUMLOW = 0x10500,
        ZONE_M_MEDIUM = 0x11000,
        ZONE_MH_MEDIUMHIGH = 0x11500,
        ZONE_H_HIGH = 0x12000,
        /// <summary>The zone's settings could not be read.</summary>
        ZONE_D_DISABLED = -1,
        /// <summary>Medium level, but ActiveX controls run without asking (action 1200 allowed).</summary>
        ZONE_M_ACTIVX = -2,
    }
}
