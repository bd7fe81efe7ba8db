/*
 * Declares setting, reading and triggering the service scan; ScanMode's default is low, not Auto.
 */
namespace ObmeRia.Model
{
    public interface IServiceScanMode
    {
        void SetScanMode(ScanMode scanMode);
        void SetScanModeFromConfiguration();

        void TriggerScan();
        ScanMode GetScanMode();
    }

    public enum ScanMode
    {
        low = 0,
        medium = 1,
        high = 2,
        Auto = 3,
    }
}
