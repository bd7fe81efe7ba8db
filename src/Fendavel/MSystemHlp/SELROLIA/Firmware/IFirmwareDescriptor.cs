namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// What the firmware Manager needs of a device to find its firmware: product class, model and the
    /// firmware version it runs.
    /// </summary>
    public interface IFirmwareDescriptor
    {
        string ProductClass { get; }
        string ModelName { get; }
        string FirmwareVersion { get; }
    }
}
