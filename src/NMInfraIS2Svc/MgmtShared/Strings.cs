namespace MgmtShared
{
    /// <summary>
    /// Plain trace texts of the management layer (prefixes, separators, the key names of the
    /// object types and the places an exception is reported from).
    /// </summary>
    public static class Strings
    {
        public const string StrStart = "START";
        public const string StrEnd = "END";
        public const string StrShortSeparator = " - ";
        public const string ExceptionIn = "Exception in ";
        public const string WatchBusy = "busy: signals overlapped ";

        public const string PCMIOBSignals = "SrvMgmt::ManagMIOBSignalsImpl ";
        public const string PCMIOBSignalsIF = "SrvMgmt::ManagMIOBSignalsIF ";
        public const string PMIOBSignalsCallback = "SrvMgmt::ManagMIOBSignalsCallbackHandler ";
        public const string ePoC_OnDispose = "OnDispose";

        public const string Adapter = "new Adapter: ";
        public const string IPMac = "new IPMac: ";
        public const string ComputerExtendedGUID = "new ComputerExtended GUID: ";
        public const string Connection = "new Connection: ";
        public const string SerialNumber = "new TR64Router serial number: ";
        public const string RasEntry = "new RAS entry: ";
        public const string MedienCenter = "new MedienCenter: ";
        public const string MBDevice = "new MBDevice: ";
        public const string Bssid = "new WLAN BSSID: ";
        public const string DeviceID = "DeviceID: ";
        public const string WlanProfile = "new WLAN profile: ";
        public const string UPnPDevice = "new UPnP device: ";

        public const string MIOB_Signals_Adapter = "InfoCMIOB_AdapterChange";
        public const string MIOB_Signals_IPMac = "InfoCMIOB_IPMacChange";
        public const string MIOB_Signals_ComputerExtended = "InfoCMIOB_ComputerExtendedChange";
        public const string MIOB_Signals_Connection = "InfoCMIOB_ConnectionChange";
        public const string MIOB_Signals_TR64Router = "InfoCMIOB_TR64RouterChange";
        public const string MIOB_Signals_RASEntry = "InfoCMIOB_RASEntryChange";
        public const string MIOB_Signals_MedienCenter = "InfoCMIOB_MedienCenterChange";
        public const string MIOB_Signals_MBDevice = "InfoCMIOB_MBDeviceChange";
        public const string MIOB_Signals_WLanBssid = "InfoCMIOB_WLanBssidChange";
        public const string MIOB_Signals_WLanProfile = "InfoCMIOB_WLanProfileChange";
        public const string MIOB_Signals_UPnPDevice = "InfoCMIOB_UPnPDeviceChange";
    }
}
