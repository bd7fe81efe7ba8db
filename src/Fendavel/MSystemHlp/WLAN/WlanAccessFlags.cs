namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// Granted access of a WLAN profile (WLAN_READ_ACCESS ...).
    /// </summary>
    [System.Flags]
    public enum WlanAccessFlags : uint
    {
        None = 0,
        ReadAccess = 0x00020001,
        RightConnectNetwork = 0x00020021,
        UpdateNetwork = 0x00070023
    }
}
