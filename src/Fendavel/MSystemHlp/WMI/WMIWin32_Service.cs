namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A Windows service as WMI describes it (Win32_Service).</summary>
    public class WMIWin32_Service
    {
        public string Name;
        public string DisplayName;
        public WMIWIN32_Service_StartMode StartMode;
        public WMIWIN32_Service_State State;
    }
}
