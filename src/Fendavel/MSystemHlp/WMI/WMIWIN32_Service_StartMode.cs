namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>Win32_Service.StartMode (with DelayedAutoStart).</summary>
    public enum WMIWIN32_Service_StartMode
    {
        WIN32_SERVICE_START_MODE_UNKNOWN,
        WIN32_SERVICE_START_MODE_BOOT,
        WIN32_SERVICE_START_MODE_SYSTEM,
        WIN32_SERVICE_START_MODE_AUTO,
        WIN32_SERVICE_START_MODE_AUTO_DELAYED,
        WIN32_SERVICE_START_MODE_MANUAL,
        WIN32_SERVICE_START_MODE_DISABLED,
    }
}
