namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// A RAS capable device (RASDEVINFO): its type ("modem", "isdn", "PPPoE", "vpn", ...) and name.
    /// </summary>
    public class RasDevInfo
    {
        public string szDeviceType;
        public string szDeviceName;
    }
}
