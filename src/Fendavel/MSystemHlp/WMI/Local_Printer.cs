namespace Fendavel.MSystemHlp.WMI
{
    /// <summary>A printer of this PC (Win32_Printer).</summary>
    public class Local_Printer
    {
        public string _Name;
        public string _DeviceID;
        public string _DriverName;
        public string _ShareName;
        public bool _Shared;
        public bool _DefaultPrinter;
        public bool _Local;
        public bool _Network;
    }
}
