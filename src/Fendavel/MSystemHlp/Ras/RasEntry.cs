namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// The properties of a phone-book entry that the program reads and sets (of RASENTRY).
    /// </summary>
    public struct RasEntry
    {
        public RasEntry(string deviceType, string deviceName, string localPhoneNumber, string customDialDll)
        {
            szDeviceType = deviceType;
            szDeviceName = deviceName;
            szLocalPhoneNumber = localPhoneNumber;
            szCustomDialDll = customDialDll;
            dwType = RasEntryTypes.RASET_Phone;
            dwfOptions = RasEntryOptions.None;
            guidId = System.Guid.Empty;
            dwCountryID = 0;
            dwCountryCode = 0;
            szAreaCode = null;
            dwfNetProtocols = RasEntryProtocolOptions.None;
            dwFramingProtocol = RasEntryFramingOptions.None;
            dwFrameSize = 0;
            dwTcpWindowSize = 0;
        }

        public string szDeviceType;
        public string szDeviceName;
        public string szLocalPhoneNumber;
        public string szCustomDialDll;
        public RasEntryTypes dwType;
        public RasEntryOptions dwfOptions;

        // read only (RasGetEntryProperties): the entry's own Guid and its dialing and network settings
        public System.Guid guidId;
        public uint dwCountryID;
        public uint dwCountryCode;
        public string szAreaCode;
        public RasEntryProtocolOptions dwfNetProtocols;
        public RasEntryFramingOptions dwFramingProtocol;
        public uint dwFrameSize;
        public uint dwTcpWindowSize;
    }
}
