namespace Fendavel.MSystemHlp.Mbn
{
    /// <summary>
    /// Capabilities of a mobile broadband device (of MBN_INTERFACE_CAPS).
    /// </summary>
    public class MbnInterfaceCaps
    {
        public string DeviceID;
        public string Manufacturer;
        public string Model;
        public string FirmwareInfo;
        public MbnDataClass DataClass;
    }
}
